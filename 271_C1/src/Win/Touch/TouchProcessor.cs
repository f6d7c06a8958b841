/*
 * Turns Windows touch, pen and pointer messages for one WinForms control into tap events and
 * multi-finger manipulations. The host passes each window message to HandleMessage, which sends it
 * down the WM_TOUCH path before Windows 8 or the WM_POINTER path from Windows 8 on, and turns
 * touch-sourced button messages into tap events. Raw contacts are grouped by the destination the
 * hit-test delegate returns into TouchContext objects in _contexts, then each context's Process is
 * called with the frame's timestamp. Contexts that coast after release join _inertia and are
 * driven by a 5 ms timer that posts ProcessTimerTick back to the creating thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Threading.Timer;

namespace C1.Win.Touch
{
	public class TouchProcessor
	{
		/// <summary>
		/// Threshold in 100-ns GetTimestamp units: 2,000,000 ticks is 200 ms, used to link a mouse
		/// message or query to a recent touch or pen event.
		/// </summary>
		private const long TickThreshold = 2000000L;

		private Control _control;

		private Timer _timer;

		private IntPtr _handle;

		/// <summary>
		/// Timestamp of the latest touch activity; GuessFromTouch compares against it, and a pen
		/// frame resets it to 0 so pen input never counts as recent touch.
		/// </summary>
		private long _lastTouchTick;

		private int _lastTouchX;

		private int _lastTouchY;

		private long _lastPenTick;

		private int _penX;

		private int _penY;

		/// <summary>
		/// Press point and time captured on each system-gesture query; the tap tests measure
		/// duration and movement from here.
		/// </summary>
		private long _buttonDownTick;

		private int _downX;

		private int _downY;

		/// <summary>
		/// Scale factors from pixels to 96-DPI device-independent units, set by SetDpi; manipulator
		/// coordinates and tap displacement both use them.
		/// </summary>
		private float _dipKX = 1f;

		private float _dipKY = 1f;

		private HitTestDelegate _hitTest;

		/// <summary>
		/// Reusable native buffer that only ever grows, so repeated frames of the same size
		/// allocate nothing.
		/// </summary>
		private Win32.TOUCHINPUT[] _inputs;

		private int _inputCapacity;

		private Win32.POINTER_INFO[] _pointers;

		private int _pointerCapacity;

		/// <summary>
		/// One context per hit-test destination, created on the first down contact that lands on
		/// it; RevokeDestination removes it.
		/// </summary>
		private List<TouchContext> _contexts = new List<TouchContext>();

		/// <summary>
		/// Subset of contexts currently receiving timer ticks; empty means the timer is paused.
		/// </summary>
		private List<TouchContext> _inertia = new List<TouchContext>();

		private int _lastOverpanX;

		private int _lastOverpanY;

		private volatile bool _inertiaIsRunning;

		private bool _activePanning;

		private bool _buttonDownOccurred;

		/// <summary>
		/// Set by ProcessWin8Contexts when any context got manipulators; lets later pointer frames
		/// be processed directly instead of waiting for the next query-status message.
		/// </summary>
		private bool _queryStatusOccurred;

		private bool _controlDisposed;

		/// <summary>
		/// Largest movement, in device-independent units, that still counts as a tap.
		/// </summary>
		private float _maxTapDisplacement = 5f;

		/// <summary>
		/// Longest press, in milliseconds, that still counts as a tap.
		/// </summary>
		private int _maxTapDuration = 1000;

		private bool _useTimerForInertia = true;

		private bool _enabled = true;

		public static readonly bool IsSupported;

		public static readonly bool IsWindows8;

		private static double _timestampCoef;

		public static bool IsCursorSuppressed
		{
			get
			{
				// cbSize must be set before the call, or the native function cannot tell which
				// struct size it was given.
				Win32.CURSORINFO ci = default(Win32.CURSORINFO);
				ci.cbSize = Win32.CursorInfoSize;
				// Only an exact match with CURSOR_SUPPRESSED (2) counts; any other flag
				// combination reports false.
				if (NativeMethods.GetCursorInfo(ref ci) && ci.flags == 2)
				{
					return true;
				}
				return false;
			}
		}

		public float MaxTapDisplacement
		{
			get
			{
				return _maxTapDisplacement;
			}
			set
			{
				_maxTapDisplacement = value;
			}
		}

		public int MaxTapDuration
		{
			get
			{
				return _maxTapDuration;
			}
			set
			{
				_maxTapDuration = value;
			}
		}

		public bool UseTimerForInertia
		{
			get
			{
				return _useTimerForInertia;
			}
			set
			{
				if (_useTimerForInertia != value)
				{
					_useTimerForInertia = value;
					// Turning the timer off disposes it at once; turning it back on creates a new
					// one only when the next inertia subscription arrives.
					if (!value && _timer != null)
					{
						_timer.Dispose();
						_timer = null;
					}
				}
			}
		}

		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				// On an unsupported OS the value can never change and stays true.
				if (IsSupported && _enabled != value)
				{
					_enabled = value;
					// Windows 8 pointer messages need no registration, so disabling only ends the
					// running gestures; HandleMessage then ignores pointer messages while
					// disabled.
					if (IsWindows8)
					{
						if (!value)
						{
							CompleteAll();
						}
					}
					else if (_handle != IntPtr.Zero)
					{
						if (value)
						{
							RegisterTouchWindow();
						}
						else
						{
							NativeMethods.UnregisterTouchWindow(_handle);
							CompleteAll();
						}
					}
				}
			}
		}

		public bool InertiaIsRunning => _inertiaIsRunning;

		public event EventHandler<TouchEventArgs> Touch;

		private void RaiseTouch(TouchEventArgs e)
		{
			if (this.Touch != null)
			{
				this.Touch(this, e);
			}
		}

		public event EventHandler<QueryStatusEventArgs> QueryStatus;

		private void RaiseQueryStatus(QueryStatusEventArgs e)
		{
			if (this.QueryStatus != null)
			{
				this.QueryStatus(this, e);
			}
		}

		public event EventHandler<TouchEventArgs> Tap;

		private void RaiseTap(TouchEventArgs e)
		{
			if (this.Tap != null)
			{
				this.Tap(this, e);
			}
		}

		public event EventHandler<TouchEventArgs> MissedTap;

		private void RaiseMissedTap(TouchEventArgs e)
		{
			if (this.MissedTap != null)
			{
				this.MissedTap(this, e);
			}
		}

		public event EventHandler<TouchEventArgs> SecondaryTap;

		private void RaiseSecondaryTap(TouchEventArgs e)
		{
			if (this.SecondaryTap != null)
			{
				this.SecondaryTap(this, e);
			}
		}

		public event EventHandler<TouchEventArgs> DoubleTap;

		private void RaiseDoubleTap(TouchEventArgs e)
		{
			if (this.DoubleTap != null)
			{
				this.DoubleTap(this, e);
			}
		}

		static TouchProcessor()
		{
			OperatingSystem osVersion = Environment.OSVersion;
			if (osVersion.Platform == PlatformID.Win32NT)
			{
				// Windows 7 (NT 6.1) is the minimum for touch; NT 6.2 and later take the
				// pointer-message path. On other platforms both flags stay false.
				IsSupported = ((osVersion.Version.CompareTo(new Version(6, 1)) >= 0) ? true : false);
				IsWindows8 = ((osVersion.Version.CompareTo(new Version(6, 2)) >= 0) ? true : false);
			}
			// The coefficient maps Stopwatch ticks to 100-ns units; when the stopwatch is not high
			// resolution its ticks are already 100-ns units, so the factor is 1.
			if (!Stopwatch.IsHighResolution)
			{
				_timestampCoef = 1.0;
			}
			else
			{
				_timestampCoef = 1E+07 / (double)Stopwatch.Frequency;
			}
		}

		public static long GetTimestamp()
		{
			// With a 3,000,000 Hz stopwatch the coefficient is 10/3, so 3,000,000 raw ticks become
			// 10,000,000, one second.
			return (long)((double)Stopwatch.GetTimestamp() * _timestampCoef);
		}

		public TouchProcessor(Control control, HitTestDelegate hitTest)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}
			if (hitTest == null)
			{
				throw new ArgumentNullException("hitTest");
			}
			// When touch is unsupported, no handlers are attached and _control stays null;
			// HandleMessage also returns early in that case, so it never dereferences it.
			if (IsSupported)
			{
				_control = control;
				_hitTest = hitTest;
				control.HandleCreated += control_HandleCreated;
				control.HandleDestroyed += control_HandleDestroyed;
				control.Disposed += control_Disposed;
				_controlDisposed = control.IsDisposed;
			}
		}

		public void SetDpi(float dpiX, float dpiY)
		{
			// At 144 DPI the factor is 0.667, so a 6-pixel finger movement counts as 4 units and
			// is still within the default 5-unit tap limit.
			_dipKX = 96f / dpiX;
			_dipKY = 96f / dpiY;
		}

		/// <summary>
		/// Returns true only when the message was fully handled here and the caller should not pass
		/// it on; for most messages it records state and returns false.
		/// </summary>
		public bool HandleMessage(ref Message m)
		{
			if (IsSupported)
			{
				switch (m.Msg)
				{
				// WM_TABLET_QUERYSYSTEMGESTURESTATUS: the reply flags are set in m.Result.
				case 716:
					HandleQueryStatus(ref m);
					return true;
				// WM_LBUTTONDOWN only marks that a press followed the last gesture query;
				// HandleLeftClick reads the mark.
				case 513:
					_buttonDownOccurred = true;
					break;
				// WM_LBUTTONUP: if a Tap handler disposed the control, the message is swallowed so
				// nothing else runs on the dead control.
				case 514:
					HandleLeftClick(ref m);
					if (!_control.IsDisposed)
					{
						break;
					}
					m.Result = IntPtr.Zero;
					return true;
				case 517:
					HandleRightClick(ref m);
					if (!_control.IsDisposed)
					{
						break;
					}
					m.Result = IntPtr.Zero;
					return true;
				// WM_TOUCH arrives only before Windows 8; if the touch data cannot be read, false
				// lets the default handling run.
				case 576:
					if (!IsWindows8 && HandleTouch(ref m))
					{
						return true;
					}
					break;
				// WM_POINTERUPDATE, WM_POINTERDOWN and WM_POINTERUP; the message is still passed
				// on (false) after processing.
				case 581:
				case 582:
				case 583:
					if (IsWindows8 && _enabled)
					{
						HandlePointer(ref m);
					}
					break;
				// WM_POINTERCAPTURECHANGED: losing capture ends every gesture in progress.
				case 588:
					if (IsWindows8)
					{
						CompleteAll();
					}
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// Guesses whether a mouse message at p came from touch: either the current message's extra
		/// info carries the MOUSEEVENTF_FROMTOUCH signature with bit 0x80 set, or p equals the last
		/// touch point and under 200 ms have passed.
		/// </summary>
		public bool GuessFromTouch(Point p, long timestamp = 0L)
		{
			// A zero timestamp means "now"; callers can pass an earlier message time instead.
			if (timestamp == 0)
			{
				timestamp = GetTimestamp();
			}
			if (IsSupported)
			{
				int num = (int)NativeMethods.GetMessageExtraInfo().ToInt64();
				if ((num & -11446528) == -11446528 && (num & 0x80) != 0)
				{
					return true;
				}
				if (p.X == _lastTouchX && p.Y == _lastTouchY && timestamp - _lastTouchTick < 2000000)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same as the point-based overload but accepts any touch activity in the last 200 ms
		/// regardless of position.
		/// </summary>
		public bool GuessFromTouch(long timestamp = 0L)
		{
			if (timestamp == 0)
			{
				timestamp = GetTimestamp();
			}
			if (IsSupported)
			{
				int num = (int)NativeMethods.GetMessageExtraInfo().ToInt64();
				if ((num & -11446528) == -11446528 && (num & 0x80) != 0)
				{
					return true;
				}
				if (timestamp - _lastTouchTick < 2000000)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Drives inertia; stamping _lastTouchTick keeps coasting movement looking like recent
		/// touch to GuessFromTouch.
		/// </summary>
		public void ProcessTimerTick(long timestamp)
		{
			if (_inertiaIsRunning)
			{
				_lastTouchTick = timestamp;
				// Walks backwards so a context that ends its inertia and unsubscribes during its
				// callback does not shift the entries still to be visited.
				for (int num = _inertia.Count - 1; num >= 0; num--)
				{
					_inertia[num].OnInertiaTimerElapsed(timestamp);
				}
			}
		}

		/// <summary>
		/// Ends the gesture of the context bound to destination, searching from the newest context
		/// and stopping at the first match; no match does nothing.
		/// </summary>
		public void Complete(ITouchDestination destination)
		{
			if (IsSupported)
			{
				long timestamp = GetTimestamp();
				List<TouchContext> contexts = _contexts;
				for (int num = contexts.Count - 1; num >= 0; num--)
				{
					TouchContext touchContext = contexts[num];
					if (touchContext.Destination == destination)
					{
						touchContext.Complete(timestamp);
						break;
					}
				}
			}
		}

		public void CompleteAll()
		{
			if (IsSupported)
			{
				long timestamp = GetTimestamp();
				List<TouchContext> contexts = _contexts;
				for (int num = contexts.Count - 1; num >= 0; num--)
				{
					contexts[num].Complete(timestamp);
				}
			}
		}

		/// <summary>
		/// Starts system boundary feedback at most once per panning run, only when the
		/// configuration allows it, a window exists and the native call succeeds; true means
		/// feedback began.
		/// </summary>
		internal bool StartPanning(TouchManipulation mp)
		{
			bool result = false;
			if (mp.Configuration.AllowPanningFeedback && _handle != IntPtr.Zero && !_activePanning && NativeMethods.BeginPanningFeedback(_handle))
			{
				_activePanning = true;
				_lastOverpanX = mp.OverpanOffsetX;
				_lastOverpanY = mp.OverpanOffsetY;
				// Seeds the native window offset with the current overpan so the first frame
				// matches the manipulation.
				NativeMethods.UpdatePanningFeedback(_handle, _lastOverpanX, _lastOverpanY, mp.Inertia);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Returns true while panning feedback is active even when the offset is unchanged; the
		/// native call is made only when either overpan offset differs from the last one sent.
		/// </summary>
		internal bool UpdatePanning(TouchManipulation mp)
		{
			bool result = false;
			if (_handle != IntPtr.Zero && _activePanning)
			{
				int overpanOffsetX = mp.OverpanOffsetX;
				int overpanOffsetY = mp.OverpanOffsetY;
				if (overpanOffsetX != _lastOverpanX || overpanOffsetY != _lastOverpanY)
				{
					NativeMethods.UpdatePanningFeedback(_handle, overpanOffsetX, overpanOffsetY, mp.Inertia);
					_lastOverpanX = overpanOffsetX;
					_lastOverpanY = overpanOffsetY;
				}
				result = true;
			}
			return result;
		}

		internal void StopPanning(TouchManipulation mp)
		{
			if (_handle != IntPtr.Zero && _activePanning)
			{
				NativeMethods.EndPanningFeedback(_handle, mp.Configuration.PanningAnimateBack);
			}
			// Cleared even without a handle so a new panning run can start after the window is
			// recreated.
			_activePanning = false;
		}

		/// <summary>
		/// Runs on a thread-pool thread; state is the SynchronizationContext captured when the
		/// timer was created, so the tick is posted back to that thread. With no captured context
		/// nothing happens.
		/// </summary>
		private void TimerElapsed(object state)
		{
			if (state == null || _timer == null)
			{
				return;
			}
			try
			{
				((SynchronizationContext)state).Post(delegate
				{
					ProcessTimerTick(GetTimestamp());
				}, null);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The first subscriber starts the 5 ms timer: an existing timer is restarted, and a new
		/// one is created only if the control is not disposed and timers are enabled.
		/// </summary>
		internal void SubscribeToTimer(TouchContext context)
		{
			_inertia.Add(context);
			if (_inertia.Count == 1)
			{
				// After disposal the flag stays false, so ProcessTimerTick does nothing even if a
				// subscription arrives.
				_inertiaIsRunning = !_controlDisposed;
				if (_useTimerForInertia)
				{
					if (_timer != null)
					{
						_timer.Change(5, 5);
					}
					else if (_inertiaIsRunning)
					{
						// Must run on the UI thread so SynchronizationContext.Current is the
						// context TimerElapsed posts to.
						_timer = new Timer(TimerElapsed, SynchronizationContext.Current, 5, 5);
					}
				}
			}
		}

		/// <summary>
		/// Removes one occurrence of context; when the list empties, the timer is paused with
		/// infinite due time and period rather than disposed, for reuse.
		/// </summary>
		internal void UnsubscribeFromTimer(TouchContext context)
		{
			List<TouchContext> inertia = _inertia;
			for (int num = inertia.Count - 1; num >= 0; num--)
			{
				if (inertia[num] == context)
				{
					inertia.RemoveAt(num);
					if (inertia.Count == 0)
					{
						_inertiaIsRunning = false;
						if (_timer != null)
						{
							_timer.Change(-1, -1);
						}
					}
					break;
				}
			}
		}

		internal long LastTouchTick => _lastTouchTick;

		private void control_HandleCreated(object sender, EventArgs e)
		{
			// Kept so native calls still work while the control tears down; reset to zero when the
			// handle is destroyed.
			_handle = _control.Handle;
			if (!IsWindows8 && Enabled)
			{
				// Pre-Windows 8 windows must be registered to receive WM_TOUCH.
				RegisterTouchWindow();
			}
		}

		private void control_HandleDestroyed(object sender, EventArgs e)
		{
			_handle = IntPtr.Zero;
		}

		/// <summary>
		/// Runs its body once only: it stops inertia and frees the timer so no more ticks are
		/// posted to the disposed control.
		/// </summary>
		private void control_Disposed(object sender, EventArgs e)
		{
			if (!_controlDisposed)
			{
				_controlDisposed = true;
				_inertiaIsRunning = false;
				if (_timer != null)
				{
					_timer.Dispose();
					_timer = null;
				}
			}
		}

		private void RegisterTouchWindow()
		{
			// Flags 3 combine TWF_FINETOUCH and TWF_WANTPALM.
			NativeMethods.RegisterTouchWindow(_handle, 3);
		}

		/// <summary>
		/// Runs when the system asks which gestures to allow at a press. It records the press point
		/// and time for tap tests, lets handlers veto press-and-hold, and on Windows 8 processes
		/// the first frame of a touch gesture.
		/// </summary>
		private void HandleQueryStatus(ref Message m)
		{
			_buttonDownTick = GetTimestamp();
			// Reset here so WM_LBUTTONDOWN can prove that a button press followed this query.
			_buttonDownOccurred = false;
			// The lParam holds screen coordinates as two signed 16-bit halves.
			Point point = _control.PointToClient(new Point(GET_X(m.LParam), GET_Y(m.LParam)));
			_downX = point.X;
			_downY = point.Y;
			// A press at the exact pen position within 200 ms of the last pen frame is reported as
			// synthetic.
			bool isSyntheticEvent = _buttonDownTick - _lastPenTick < 2000000 && point.X == _penX && point.Y == _penY;
			QueryStatusEventArgs queryStatusEventArgs = new QueryStatusEventArgs(_downX, _downY, isSyntheticEvent);
			RaiseQueryStatus(queryStatusEventArgs);
			// 65552 is TABLET_DISABLE_FLICKS plus TABLET_DISABLE_PENBARRELFEEDBACK; vetoing
			// press-and-hold adds TABLET_DISABLE_PENTAPFEEDBACK and TABLET_DISABLE_PRESSANDHOLD.
			int num = 65552;
			if (!queryStatusEventArgs.AllowPressAndHold)
			{
				num |= 8;
				num |= 1;
			}
			m.Result = new IntPtr(num);
			// Pointer frames before this query were collected without processing, because
			// _queryStatusOccurred was false; this call processes them now.
			if (!isSyntheticEvent && IsWindows8 && !_queryStatusOccurred)
			{
				_lastTouchTick = _buttonDownTick;
				ProcessWin8Contexts();
			}
		}

		/// <summary>
		/// Classifies a touch-generated left-button release. If a press followed the last query, it
		/// is a Tap when the press lasted at most MaxTapDuration and moved under MaxTapDisplacement
		/// on each axis, else a MissedTap. With no press since the query it is a DoubleTap.
		/// </summary>
		private void HandleLeftClick(ref Message m)
		{
			int num = (int)NativeMethods.GetMessageExtraInfo().ToInt64();
			if ((num & -11446528) == -11446528 && (num & 0x80) != 0)
			{
				_lastTouchX = GET_X(m.LParam);
				_lastTouchY = GET_Y(m.LParam);
				TouchEventArgs e = new TouchEventArgs(_lastTouchX, _lastTouchY);
				if (_buttonDownOccurred)
				{
					// Example at 96 DPI: down at (100,100), up at (104,103) after 300 ms gives 4
					// and 3 units, both under 5, so Tap; up at (106,100) gives 6 and is a
					// MissedTap.
					if (ToMilliseconds(GetTimestamp() - _buttonDownTick) <= _maxTapDuration && Math.Abs((float)(_lastTouchX - _downX) * _dipKX) < _maxTapDisplacement && Math.Abs((float)(_lastTouchY - _downY) * _dipKY) < _maxTapDisplacement)
					{
						RaiseTap(e);
					}
					else
					{
						RaiseMissedTap(e);
					}
				}
				else
				{
					RaiseDoubleTap(e);
				}
				// Stamped after the handlers run, so time spent in them still counts as recent
				// touch.
				_lastTouchTick = GetTimestamp();
			}
		}

		/// <summary>
		/// A touch-generated right-button release becomes a SecondaryTap when within the
		/// displacement limit; duration is not checked here.
		/// </summary>
		private void HandleRightClick(ref Message m)
		{
			int num = (int)NativeMethods.GetMessageExtraInfo().ToInt64();
			if ((num & -11446528) == -11446528 && (num & 0x80) != 0)
			{
				_lastTouchX = GET_X(m.LParam);
				_lastTouchY = GET_Y(m.LParam);
				TouchEventArgs e = new TouchEventArgs(_lastTouchX, _lastTouchY);
				if (Math.Abs((float)(_lastTouchX - _downX) * _dipKX) < _maxTapDisplacement && Math.Abs((float)(_lastTouchY - _downY) * _dipKY) < _maxTapDisplacement)
				{
					RaiseSecondaryTap(e);
				}
				else
				{
					RaiseMissedTap(e);
				}
				_lastTouchTick = GetTimestamp();
			}
		}

		/// <summary>
		/// Reads one WM_TOUCH batch and routes each contact by its flags: move adds a manipulator
		/// to the context owning that id, up removes the id from its context, and down hit-tests
		/// and joins or creates that destination's context. Each context then processes the frame.
		/// </summary>
		private bool HandleTouch(ref Message m)
		{
			// The low word of wParam holds the number of contacts in the batch.
			int inputCount = LOWORD(m.WParam);
			if (inputCount > _inputCapacity)
			{
				_inputs = new Win32.TOUCHINPUT[inputCount];
				_inputCapacity = inputCount;
			}
			// On failure the handle is left open and false lets default handling run.
			if (!NativeMethods.GetTouchInputInfo(m.LParam, inputCount, _inputs, Win32.TouchInputSize))
			{
				return false;
			}
			NativeMethods.CloseTouchInputHandle(m.LParam);
			_lastTouchTick = GetTimestamp();
			List<TouchContext> contexts = _contexts;
			// True only when no context holds an active contact, so the Touch event fires only for
			// the first down of a new gesture.
			bool flag = true;
			for (int num = contexts.Count - 1; num >= 0; num--)
			{
				TouchContext touchContext = contexts[num];
				if (touchContext.ActivePoints.Count != 0)
				{
					flag = false;
				}
				// Manipulators hold only this frame's points; they are rebuilt from the batch
				// below.
				touchContext.Manipulators.Clear();
			}
			Win32.TOUCHINPUT[] array = _inputs;
			for (int i = 0; i < inputCount; i++)
			{
				Win32.TOUCHINPUT input = array[i];
				// TOUCHINPUT coordinates are in hundredths of a screen pixel.
				Point point = _control.PointToClient(new Point(input.X / 100, input.Y / 100));
				int dwFlags = input.dwFlags;
				int dwID = input.dwID;
				// Flag 16 is TOUCHEVENTF_PRIMARY.
				if ((dwFlags & 0x10) != 0)
				{
					_lastTouchX = point.X;
					_lastTouchY = point.Y;
					if (flag && (dwFlags & 2) != 0)
					{
						RaiseTouch(new TouchEventArgs(_lastTouchX, _lastTouchY));
					}
				}
				// Flags are tested in the order move, up, down, and each branch skips the rest, so
				// a contact takes at most one of them.
				if ((dwFlags & 1) != 0)
				{
					bool found = false;
					// Only the first context holding the id gets the point; ids unknown to every
					// context, such as downs that hit nothing, are dropped.
					for (int num = contexts.Count - 1; num >= 0 && !found; num--)
					{
						TouchContext touchContext = contexts[num];
						List<int> activePoints = touchContext.ActivePoints;
						for (int num2 = activePoints.Count - 1; num2 >= 0; num2--)
						{
							if (activePoints[num2] == dwID)
							{
								touchContext.Manipulators.Add(new Manipulator(dwID, _dipKX * (float)point.X, _dipKY * (float)point.Y));
								found = true;
								break;
							}
						}
					}
					continue;
				}
				if ((dwFlags & 4) != 0)
				{
					bool found = false;
					for (int num = contexts.Count - 1; num >= 0 && !found; num--)
					{
						List<int> activePoints = contexts[num].ActivePoints;
						for (int num2 = activePoints.Count - 1; num2 >= 0; num2--)
						{
							if (activePoints[num2] == dwID)
							{
								activePoints.RemoveAt(num2);
								found = true;
								break;
							}
						}
					}
					continue;
				}
				if ((dwFlags & 2) == 0)
				{
					continue;
				}
				// A null destination means nothing accepts the contact, so it is ignored for the
				// whole gesture.
				ITouchDestination touchDestination = _hitTest(point.X, point.Y);
				if (touchDestination != null)
				{
					TouchContext touchContext = null;
					for (int num = contexts.Count - 1; num >= 0; num--)
					{
						TouchContext touchContext2 = contexts[num];
						if (touchContext2.Destination == touchDestination)
						{
							touchContext = touchContext2;
							break;
						}
					}
					if (touchContext == null)
					{
						touchContext = new TouchContext(this, touchDestination);
						contexts.Add(touchContext);
					}
					// The id stays active until its up flag arrives and is only then removed.
					touchContext.ActivePoints.Add(dwID);
					touchContext.Manipulators.Add(new Manipulator(dwID, _dipKX * (float)point.X, _dipKY * (float)point.Y));
				}
			}
			for (int num = contexts.Count - 1; num >= 0; num--)
			{
				// Every context processes, including those with no manipulators this frame, so one
				// whose contacts all lifted can still see the end.
				contexts[num].Process(_lastTouchTick);
			}
			m.Result = IntPtr.Zero;
			// Restamped after processing, since handlers may run long.
			_lastTouchTick = GetTimestamp();
			return true;
		}

		/// <summary>
		/// Windows 8 counterpart of HandleTouch: reads the whole pointer frame for the message's
		/// pointer, skips the rest of that frame's messages, and sorts touch and touchpad pointers
		/// into contexts the same way. A pen pointer aborts the frame.
		/// </summary>
		private void HandlePointer(ref Message m)
		{
			int pointerId = GET_POINTER_ID(m.WParam);
			int pointerCount = 0;
			// First call with no buffer only returns the frame's pointer count; a failure throws
			// only when a Win32 error code is set.
			if (!NativeMethods.GetPointerFrameInfo(pointerId, ref pointerCount, IntPtr.Zero))
			{
				CheckLastError();
			}
			if (pointerCount > _pointerCapacity)
			{
				_pointers = new Win32.POINTER_INFO[pointerCount];
				_pointerCapacity = pointerCount;
			}
			if (!NativeMethods.GetPointerFrameInfo(pointerId, ref pointerCount, _pointers))
			{
				CheckLastError();
			}
			// The whole frame is handled now, so later messages for the same frame are skipped.
			if (!NativeMethods.SkipPointerFrameMessages(pointerId))
			{
				CheckLastError();
			}
			_lastTouchTick = GetTimestamp();
			List<TouchContext> contexts = _contexts;
			bool flag = true;
			for (int num = contexts.Count - 1; num >= 0; num--)
			{
				TouchContext touchContext = contexts[num];
				if (touchContext.ActivePoints.Count != 0)
				{
					flag = false;
				}
				touchContext.Manipulators.Clear();
			}
			Win32.POINTER_INFO[] pointers = _pointers;
			for (int i = 0; i < pointerCount; i++)
			{
				Win32.POINTER_INFO pointerInfo = pointers[i];
				Point point = _control.PointToClient(pointerInfo.PtPixelLocation.ToPoint());
				Win32.POINTER_FLAGS pointerFlags = pointerInfo.PointerFlags;
				switch (pointerInfo.pointerType)
				{
				case Win32.POINTER_INPUT_TYPE.TOUCHPAD:
				case Win32.POINTER_INPUT_TYPE.TOUCH:
				{
					int pointerID = pointerInfo.PointerID;
					if ((pointerFlags & Win32.POINTER_FLAGS.PRIMARY) != 0)
					{
						_lastTouchX = point.X;
						_lastTouchY = point.Y;
						if (flag && (pointerFlags & Win32.POINTER_FLAGS.DOWN) != 0)
						{
							RaiseTouch(new TouchEventArgs(_lastTouchX, _lastTouchY));
						}
					}
					// UPDATE, UP and DOWN are exclusive here, in that order; a pointer with none
					// of them only affects the primary-point tracking above.
					if ((pointerFlags & Win32.POINTER_FLAGS.UPDATE) != 0)
					{
						bool found = false;
						for (int num = contexts.Count - 1; num >= 0 && !found; num--)
						{
							TouchContext touchContext = contexts[num];
							List<int> activePoints = touchContext.ActivePoints;
							for (int num2 = activePoints.Count - 1; num2 >= 0; num2--)
							{
								if (activePoints[num2] == pointerID)
								{
									touchContext.Manipulators.Add(new Manipulator(pointerID, _dipKX * (float)point.X, _dipKY * (float)point.Y));
									found = true;
									break;
								}
							}
						}
					}
					else if ((pointerFlags & Win32.POINTER_FLAGS.UP) != 0)
					{
						bool found = false;
						for (int num = contexts.Count - 1; num >= 0 && !found; num--)
						{
							List<int> activePoints = contexts[num].ActivePoints;
							for (int num2 = activePoints.Count - 1; num2 >= 0; num2--)
							{
								if (activePoints[num2] == pointerID)
								{
									activePoints.RemoveAt(num2);
									found = true;
									break;
								}
							}
						}
					}
					else if ((pointerFlags & Win32.POINTER_FLAGS.DOWN) != 0)
					{
						ITouchDestination touchDestination = _hitTest(point.X, point.Y);
						if (touchDestination != null)
						{
							TouchContext touchContext = null;
							for (int num = contexts.Count - 1; num >= 0; num--)
							{
								TouchContext touchContext2 = contexts[num];
								if (touchContext2.Destination == touchDestination)
								{
									touchContext = touchContext2;
									break;
								}
							}
							if (touchContext == null)
							{
								touchContext = new TouchContext(this, touchDestination);
								contexts.Add(touchContext);
							}
							touchContext.ActivePoints.Add(pointerID);
							touchContext.Manipulators.Add(new Manipulator(pointerID, _dipKX * (float)point.X, _dipKY * (float)point.Y));
						}
					}
					break;
				}
				// Pen input stores the primary pen position and time for HandleQueryStatus, zeroes
				// _lastTouchTick so GuessFromTouch stops matching, and returns without processing
				// any context.
				case Win32.POINTER_INPUT_TYPE.PEN:
					if ((pointerFlags & Win32.POINTER_FLAGS.PRIMARY) != 0)
					{
						_penX = point.X;
						_penY = point.Y;
					}
					_lastPenTick = _lastTouchTick;
					_lastTouchTick = 0L;
					return;
				}
			}
			// Until a query-status message has started the gesture, frames only collect
			// manipulators; HandleQueryStatus processes them.
			if (_queryStatusOccurred)
			{
				ProcessWin8Contexts();
			}
		}

		/// <summary>
		/// Processes every context and records whether any had manipulators, so direct processing
		/// continues only while a gesture is moving or held.
		/// </summary>
		private void ProcessWin8Contexts()
		{
			List<TouchContext> contexts = _contexts;
			bool queryStatusOccurred = false;
			for (int num = contexts.Count - 1; num >= 0; num--)
			{
				TouchContext touchContext = contexts[num];
				queryStatusOccurred |= touchContext.Manipulators.Count > 0;
				touchContext.Process(_lastTouchTick);
			}
			_queryStatusOccurred = queryStatusOccurred;
			_lastTouchTick = GetTimestamp();
		}

		/// <summary>
		/// Detaches the newest context bound to destination and drops it without completing it, so
		/// it gets no further frames.
		/// </summary>
		internal void RevokeDestination(ITouchDestination destination)
		{
			List<TouchContext> contexts = _contexts;
			for (int num = contexts.Count - 1; num >= 0; num--)
			{
				TouchContext touchContext = contexts[num];
				if (touchContext.Destination == destination)
				{
					touchContext.Destination = null;
					contexts.RemoveAt(num);
					break;
				}
			}
		}

		/// <summary>
		/// Casting to short sign-extends, so 0xFFFF becomes -1; screen coordinates left of or above
		/// the primary monitor come out negative.
		/// </summary>
		private static int HIWORD(IntPtr ip)
		{
			return unchecked((short)((ip.ToInt64() >> 16) & 0xFFFF));
		}

		private static int LOWORD(IntPtr ip)
		{
			return unchecked((short)(ip.ToInt64() & 0xFFFF));
		}

		private static int GET_X(IntPtr lParam)
		{
			return unchecked((short)(lParam.ToInt64() & 0xFFFF));
		}

		private static int GET_Y(IntPtr lParam)
		{
			return unchecked((short)((lParam.ToInt64() >> 16) & 0xFFFF));
		}

		/// <summary>
		/// The pointer id is in the low word of wParam.
		/// </summary>
		private static int GET_POINTER_ID(IntPtr wParam)
		{
			return LOWORD(wParam);
		}

		/// <summary>
		/// Throws only when a Win32 error code is set; a failed call with error 0 carries on with
		/// the data it has.
		/// </summary>
		private static void CheckLastError()
		{
			int lastWin32Error = Marshal.GetLastWin32Error();
			if (lastWin32Error != 0)
			{
				throw new Win32Exception(lastWin32Error);
			}
		}

		/// <summary>
		/// Converts a 100-ns tick delta to milliseconds, clamped at int.MaxValue; 3,000,000 ticks
		/// gives 300. Negative deltas pass through as negative.
		/// </summary>
		private static int ToMilliseconds(long delta)
		{
			long num = delta / 10000;
			if (num < int.MaxValue)
			{
				return (int)num;
			}
			return int.MaxValue;
		}

		/// <summary>
		/// Native structures and constants; field order and types must keep the native layout,
		/// since they are marshaled by position.
		/// </summary>
		internal static class Win32
		{
			internal struct POINT
			{
				public int X;

				public int Y;

				public POINT(int x, int y)
				{
					X = x;
					Y = y;
				}

				public POINT(Point pt)
				{
					X = pt.X;
					Y = pt.Y;
				}

				public Point ToPoint()
				{
					return new Point(X, Y);
				}
			}

			internal struct CURSORINFO
			{
				public int cbSize;

				public int flags;

				public IntPtr hCursor;

				public int X;

				public int Y;
			}

			internal enum POINTER_INPUT_TYPE
			{
				POINTER = 1,
				TOUCH,
				PEN,
				MOUSE,
				TOUCHPAD
			}

			[Flags]
			internal enum POINTER_FLAGS
			{
				NONE = 0x0,
				NEW = 0x1,
				INRANGE = 0x2,
				INCONTACT = 0x4,
				FIRSTBUTTON = 0x10,
				SECONDBUTTON = 0x20,
				THIRDBUTTON = 0x40,
				FOURTHBUTTON = 0x80,
				FIFTHBUTTON = 0x100,
				PRIMARY = 0x2000,
				CONFIDENCE = 0x4000,
				CANCELED = 0x8000,
				DOWN = 0x10000,
				UPDATE = 0x20000,
				UP = 0x40000,
				WHEEL = 0x80000,
				HWHEEL = 0x100000,
				CAPTURECHANGED = 0x200000
			}

			[Flags]
			internal enum POINTER_MESSAGE_FLAG
			{
				NEW = 0x1,
				INRANGE = 0x2,
				INCONTACT = 0x4,
				FIRSTBUTTON = 0x10,
				SECONDBUTTON = 0x20,
				THIRDBUTTON = 0x40,
				FOURTHBUTTON = 0x80,
				FIFTHBUTTON = 0x100,
				PRIMARY = 0x2000,
				CONFIDENCE = 0x4000,
				CANCELED = 0x8000
			}

			/// <summary>
			/// Filled by GetPointerFrameInfo; the code reads only the type, id, flags and pixel
			/// location.
			/// </summary>
			internal struct POINTER_INFO
			{
				public POINTER_INPUT_TYPE pointerType;

				public int PointerID;

				public int FrameID;

				public POINTER_FLAGS PointerFlags;

				public IntPtr SourceDevice;

				public IntPtr WindowTarget;

				[MarshalAs(UnmanagedType.Struct)]
				public POINT PtPixelLocation;

				[MarshalAs(UnmanagedType.Struct)]
				public POINT PtPixelLocationRaw;

				[MarshalAs(UnmanagedType.Struct)]
				public POINT PtHimetricLocation;

				[MarshalAs(UnmanagedType.Struct)]
				public POINT PtHimetricLocationRaw;

				public uint Time;

				public uint HistoryCount;

				public uint InputData;

				public VIRTUAL_KEY_STATES KeyStates;

				public long PerformanceCount;

				public int ButtonChangeType;
			}

			internal struct TOUCHINPUT
			{
				public int X;

				public int Y;

				public IntPtr hSource;

				public int dwID;

				public int dwFlags;

				public int dwMask;

				public int dwTime;

				public IntPtr dwExtraInfo;

				public int cxContact;

				public int cyContact;
			}

			[Flags]
			internal enum VIRTUAL_KEY_STATES
			{
				NONE = 0x0,
				LBUTTON = 0x1,
				RBUTTON = 0x2,
				SHIFT = 0x4,
				CTRL = 0x8,
				MBUTTON = 0x10,
				XBUTTON1 = 0x20,
				XBUTTON2 = 0x40
			}

			internal const int CURSOR_SUPPRESSED = 2;

			internal const int MOUSEEVENTF_FROMTOUCH = -11446528;

			internal const int TABLET_DISABLE_PRESSANDHOLD = 1;

			internal const int TABLET_DISABLE_PENTAPFEEDBACK = 8;

			internal const int TABLET_DISABLE_PENBARRELFEEDBACK = 16;

			internal const int TABLET_DISABLE_FLICKS = 65536;

			internal const int WM_LBUTTONDOWN = 513;

			internal const int WM_LBUTTONUP = 514;

			internal const int WM_RBUTTONUP = 517;

			internal const int WM_TABLET_QUERYSYSTEMGESTURESTATUS = 716;

			internal const int WM_TOUCH = 576;

			internal const int WM_POINTERUPDATE = 581;

			internal const int WM_POINTERDOWN = 582;

			internal const int WM_POINTERUP = 583;

			internal const int WM_POINTERCAPTURECHANGED = 588;

			internal const int TOUCHEVENTF_MOVE = 1;

			internal const int TOUCHEVENTF_DOWN = 2;

			internal const int TOUCHEVENTF_UP = 4;

			internal const int TOUCHEVENTF_PRIMARY = 16;

			internal const int TWF_FINETOUCH = 1;

			internal const int TWF_WANTPALM = 2;

			/// <summary>
			/// Sizes the native calls require in cbSize parameters, computed once from the
			/// marshaled layouts.
			/// </summary>
			internal static readonly int CursorInfoSize;

			internal static readonly int TouchInputSize;

			static Win32()
			{
				CursorInfoSize = Marshal.SizeOf(typeof(CURSORINFO));
				TouchInputSize = Marshal.SizeOf(typeof(TOUCHINPUT));
			}
		}

		/// <summary>
		/// P/Invoke declarations. The pointer functions set the last error so CheckLastError can
		/// read it; the others do not.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		internal static class NativeMethods
		{
			[DllImport("user32.dll", EntryPoint = "CloseTouchInputHandle")]
			internal static extern void CloseTouchInputHandle(IntPtr lParam);

			[DllImport("user32.dll", EntryPoint = "GetCursorInfo")]
			internal static extern bool GetCursorInfo(ref Win32.CURSORINFO ci);

			[DllImport("user32.dll", EntryPoint = "GetMessageExtraInfo")]
			internal static extern IntPtr GetMessageExtraInfo();

			/// <summary>
			/// Array overload fills the caller's buffer; pointerCount passes the buffer size in and
			/// returns the frame's count.
			/// </summary>
			[DllImport("user32.dll", EntryPoint = "GetPointerFrameInfo", SetLastError = true)]
			[return: MarshalAs(UnmanagedType.Bool)]
			internal static extern bool GetPointerFrameInfo(int pointerID, ref int pointerCount, [In][Out][MarshalAs(UnmanagedType.LPArray)] Win32.POINTER_INFO[] pointerInfo);

			[DllImport("user32.dll", EntryPoint = "GetPointerFrameInfo", SetLastError = true)]
			[return: MarshalAs(UnmanagedType.Bool)]
			internal static extern bool GetPointerFrameInfo(int pointerID, ref int pointerCount, IntPtr pointerInfo);

			[DllImport("user32.dll", EntryPoint = "SkipPointerFrameMessages", SetLastError = true)]
			[return: MarshalAs(UnmanagedType.Bool)]
			internal static extern bool SkipPointerFrameMessages(int pointerID);

			[DllImport("user32.dll", EntryPoint = "GetTouchInputInfo")]
			[return: MarshalAs(UnmanagedType.Bool)]
			internal static extern bool GetTouchInputInfo(IntPtr hTouchInput, int cInputs, [Out][In] Win32.TOUCHINPUT[] pInputs, int cbSize);

			[DllImport("user32.dll", EntryPoint = "RegisterTouchWindow")]
			internal static extern bool RegisterTouchWindow(IntPtr hWnd, int ulFlags);

			[DllImport("user32.dll", EntryPoint = "UnregisterTouchWindow")]
			internal static extern bool UnregisterTouchWindow(IntPtr hWnd);

			[DllImport("uxtheme.dll", EntryPoint = "BeginPanningFeedback")]
			[return: MarshalAs(UnmanagedType.Bool)]
			internal static extern bool BeginPanningFeedback(IntPtr hWnd);

			[DllImport("uxtheme.dll", EntryPoint = "UpdatePanningFeedback")]
			[return: MarshalAs(UnmanagedType.Bool)]
			internal static extern bool UpdatePanningFeedback(IntPtr hWnd, int lTotalOverpanOffsetX, int lTotalOverpanOffsetY, bool fInInertia);

			[DllImport("uxtheme.dll", EntryPoint = "EndPanningFeedback")]
			[return: MarshalAs(UnmanagedType.Bool)]
			internal static extern bool EndPanningFeedback(IntPtr hWnd, bool fAnimateBack);
		}
	}
}
