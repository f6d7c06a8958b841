/*
 * Turns Windows touch, gesture and touch-promoted mouse messages for one WinForms control into
 * events in logical coordinates and into per-target gesture handlers. A host forwards each window
 * message to ProcessWindowMessage, which routes it by message id and OS version. Before Windows 8,
 * touch messages go through OnTouch; from Windows 8, pointer messages go through OnPointer; both
 * sort contacts into GestureHandler entries chosen by the hitTest delegate. Mouse button-ups that
 * carry the touch signature become Tap, Hold, Drag or Swipe events. Panning feedback and a 5 ms
 * feedback timer share a window handle tracked through the control's handle events, and boolean
 * state lives as bits in one flags field.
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

namespace Win.Touch
{
	/// <summary>
	/// Below Windows 7 the constructor stores nothing and hooks no events, and the message and
	/// gesture entry points check IsWindows7OrLater before using the control.
	/// </summary>
	internal class TouchProcessor
	{
		internal static class TouchTypes
		{
			/// <summary>
			/// Sequential field order forms the native record that GetTouchInputInfo fills. X and Y
			/// arrive in hundredths of a screen pixel, which is why OnTouch divides them by 100,
			/// and Flags is tested against the TouchEvent constants.
			/// </summary>
			internal struct TouchInput
			{
				public int X;

				public int Y;

				public IntPtr SourceDevice;

				public int ContactId;

				public int Flags;

				public int Mask;

				public int Time;

				public IntPtr ExtraInfo;

				public int ContactWidth;

				public int ContactHeight;
			}

			/// <summary>
			/// Two ints laid out like a native point, with conversions to and from
			/// System.Drawing.Point so pointer locations can be passed to Control.PointToClient.
			/// </summary>
			internal struct NativePoint
			{
				public int X;

				public int Y;

				public NativePoint(int x, int y)
				{
					X = x;
					Y = y;
				}

				public NativePoint(Point point)
				{
					X = point.X;
					Y = point.Y;
				}

				public Point ToPoint()
				{
					return new Point(X, Y);
				}
			}

			/// <summary>
			/// Passed by ref and filled in place; Size must hold CursorInfoSize before the call.
			/// </summary>
			internal struct CursorInfo
			{
				public int Size;

				public int Flags;

				public IntPtr CursorHandle;

				public int X;

				public int Y;
			}

			/// <summary>
			/// GetPointerFrameInfo fills an array of these, one per pointer in the frame; only
			/// InputType, PointerId, Flags and Location are read. Marshalling depends on field
			/// order and width, so moving or resizing a field shifts every field after it.
			/// </summary>
			internal struct PanningArgs
			{
				public PointerInputType InputType;

				public int PointerId;

				public int FrameId;

				public PointerFlags Flags;

				public IntPtr SourceDevice;

				public IntPtr Window;

				[MarshalAs(UnmanagedType.Struct)]
				public NativePoint Location;

				[MarshalAs(UnmanagedType.Struct)]
				public NativePoint PreviousLocation;

				[MarshalAs(UnmanagedType.Struct)]
				public NativePoint RawLocation;

				[MarshalAs(UnmanagedType.Struct)]
				public NativePoint OriginalLocation;

				public uint Timestamp;

				public uint Reserved1;

				public uint Reserved2;

				public HitTestHandler FeedbackFlags;

				public long Counter;

				public int Reserved3;
			}

			/// <summary>
			/// Values count upward from 1, so Touch is 2; OnPointer skips every element whose
			/// InputType is not Touch.
			/// </summary>
			internal enum PointerInputType
			{
				Pointer = 1,
				Touch,
				Pen,
				Mouse
			}

			[Flags]
			internal enum GesturePoint
			{
				TimeFromSystem = 1,
				ExtraInfo = 2,
				ContactArea = 4,
				Orientation = 0x10,
				Pressure = 0x20,
				Mask64 = 0x40,
				Mask128 = 0x80,
				Mask256 = 0x100,
				Mask8192 = 0x2000,
				Mask16384 = 0x4000,
				Mask32768 = 0x8000
			}

			/// <summary>
			/// Bits tested in OnPointer: Primary picks the contact whose position becomes
			/// lastX/lastY, and Update, Up and Down are checked in that order, so an element
			/// carrying several of them is handled by the first match.
			/// </summary>
			[Flags]
			internal enum PointerFlags
			{
				None = 0,
				New = 1,
				InRange = 2,
				InContact = 4,
				FirstButton = 0x10,
				SecondButton = 0x20,
				ThirdButton = 0x40,
				FourthButton = 0x80,
				FifthButton = 0x100,
				Primary = 0x2000,
				Confidence = 0x4000,
				Canceled = 0x8000,
				Down = 0x10000,
				Update = 0x20000,
				Up = 0x40000,
				Wheel = 0x80000,
				HorizontalWheel = 0x100000,
				CaptureChanged = 0x200000
			}

			[Flags]
			internal enum HitTestHandler
			{
				None = 0,
				Horizontal = 1,
				Vertical = 2,
				Flag4 = 4,
				Flag8 = 8,
				Flag16 = 0x10,
				Flag32 = 0x20,
				Flag64 = 0x40
			}

			internal const int WantPalmFlag = 2;

			internal const int TouchSignatureMask = -11446528;

			internal const int FineTouchFlag = 1;

			internal const int SignatureFlag = 8;

			internal const int ContactFlag = 16;

			internal const int HighWordOffset = 65536;

			/// <summary>
			/// Message ids matching the numeric case labels in ProcessWindowMessage; the switch
			/// uses literals, so changing a constant here does not change the routing.
			/// </summary>
			internal const int WmLButtonDown = 513;

			internal const int WmLButtonUp = 514;

			internal const int WmRButtonUp = 517;

			internal const int WmGesture = 716;

			internal const int WmTouch = 576;

			internal const int WmPointerDown = 581;

			internal const int WmPointerUp = 582;

			internal const int WmPointerUpdate = 583;

			internal const int WmPointerCaptureChanged = 588;

			/// <summary>
			/// Bits of TouchInput.Flags; OnTouch tests the same values as the literals 1, 2, 4 and
			/// 0x10.
			/// </summary>
			internal const int TouchEventMove = 1;

			internal const int TouchEventDown = 2;

			internal const int TouchEventUp = 4;

			internal const int TouchEventPrimary = 16;

			internal const int MaskTimeFlag = 1;

			internal const int MaskExtraInfoFlag = 2;

			internal static readonly int CursorInfoSize;

			internal static readonly int TouchInputSize;

			/// <summary>
			/// Computes the marshalled sizes once, so GetTouchInputInfo and GetCursorInfo get the
			/// byte counts they expect on every call.
			/// </summary>
			static TouchTypes()
			{
				CursorInfoSize = Marshal.SizeOf(typeof(CursorInfo));
				TouchInputSize = Marshal.SizeOf(typeof(TouchInput));
			}
		}

		/// <summary>
		/// SuppressUnmanagedCodeSecurity skips the per-call security stack walk for these user32
		/// and uxtheme imports.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		internal static class NativeMethods
		{
			[DllImport("user32.dll", EntryPoint = "CloseTouchInputHandle")]
			internal static extern void CloseTouchInputHandle(IntPtr touchInput);

			[DllImport("user32.dll", EntryPoint = "GetCursorInfo")]
			internal static extern bool GetCursorInfo(ref TouchTypes.CursorInfo cursorInfo);

			[DllImport("user32.dll", EntryPoint = "GetMessageExtraInfo")]
			internal static extern IntPtr GetMessageExtraInfo();

			/// <summary>
			/// Two overloads of one entry point. The IntPtr one is called with IntPtr.Zero to learn
			/// the pointer count, and the array one fills the buffer. SetLastError lets
			/// ThrowLastWin32Error read the failure code.
			/// </summary>
			[DllImport("user32.dll", EntryPoint = "GetPointerFrameInfo", SetLastError = true)]
			internal static extern bool GetPointerFrameInfo(int pointerId, ref int pointerCount, [In][Out][MarshalAs(UnmanagedType.LPArray)] TouchTypes.PanningArgs[] pointerInfo);

			[DllImport("user32.dll", EntryPoint = "GetPointerFrameInfo", SetLastError = true)]
			internal static extern bool GetPointerFrameInfo(int pointerId, ref int pointerCount, IntPtr pointerInfo);

			[DllImport("user32.dll", EntryPoint = "SkipPointerFrameMessages", SetLastError = true)]
			internal static extern bool SkipPointerFrameMessages(int pointerId);

			[DllImport("user32.dll", EntryPoint = "GetTouchInputInfo")]
			internal static extern bool GetTouchInputInfo(IntPtr touchInput, int inputCount, [In][Out] TouchTypes.TouchInput[] inputs, int size);

			[DllImport("user32.dll", EntryPoint = "RegisterTouchWindow")]
			internal static extern bool RegisterTouchWindow(IntPtr window, int flags);

			[DllImport("user32.dll", EntryPoint = "UnregisterTouchWindow")]
			internal static extern bool UnregisterTouchWindow(IntPtr window);

			[DllImport("uxtheme.dll", EntryPoint = "BeginPanningFeedback")]
			internal static extern bool BeginPanningFeedback(IntPtr window);

			[DllImport("uxtheme.dll", EntryPoint = "UpdatePanningFeedback")]
			internal static extern bool UpdatePanningFeedback(IntPtr window, int offsetX, int offsetY, bool inInertia);

			[DllImport("uxtheme.dll", EntryPoint = "EndPanningFeedback")]
			internal static extern bool EndPanningFeedback(IntPtr window, bool animateBack);
		}

		/// <summary>
		/// 2,000,000 ticks of 100 ns each is 200 ms, the window in which a mouse event is still
		/// treated as coming from touch.
		/// </summary>
		private const long PromotedMouseInterval = 2000000L;

		public static readonly bool IsWindows7OrLater;

		public static readonly bool IsWindows8OrLater;

		/// <summary>
		/// Multiplier from Stopwatch timestamps to 100 ns ticks, set once by the static
		/// constructor.
		/// </summary>
		private static double tickScale;

		private Control control;

		private System.Threading.Timer feedbackTimer;

		private IntPtr handle;

		/// <summary>
		/// Tick time of the most recent touch or promoted mouse input; IsMouseFromTouch and
		/// IsRecentTouchInput compare against it.
		/// </summary>
		private long lastInputTime;

		/// <summary>
		/// Position of the last primary contact or promoted button-up, in pixels before DPI
		/// scaling.
		/// </summary>
		private int lastX;

		private int lastY;

		/// <summary>
		/// Set by OnGestureNotify. OnLButtonUp measures tap duration from this time and compares
		/// the release point with gestureX/gestureY, which hold the notification's point in logical
		/// units.
		/// </summary>
		private long gestureStartTime;

		private float gestureX;

		private float gestureY;

		/// <summary>
		/// Maps a logical point to the ITouchWindow under it, or to null when no target should
		/// receive the contact.
		/// </summary>
		private PanHandler hitTest;

		/// <summary>
		/// 96 divided by the DPI given to SetDpiScale. Multiplying a pixel value by it gives
		/// logical units, and dividing a logical value by it gives pixels.
		/// </summary>
		private float dpiScaleX = 1f;

		private float dpiScaleY = 1f;

		/// <summary>
		/// Ratios applied by ScaleX/ScaleY to screen coordinates before PointToClient; the
		/// denominators must not be zero, because integer division by zero throws.
		/// </summary>
		private int scaleXNumerator = 1;

		private int scaleXDenominator = 1;

		private int scaleYNumerator = 1;

		private int scaleYDenominator = 1;

		/// <summary>
		/// One handler per target. Each tracks its contact ids and, for the current message, the
		/// contact positions; lookups search from the end.
		/// </summary>
		private List<GestureHandler> gestures = new List<GestureHandler>();

		/// <summary>
		/// Handlers driven by the feedback timer; the timer runs while this list is non-empty.
		/// </summary>
		private List<GestureHandler> feedbackGestures = new List<GestureHandler>();

		/// <summary>
		/// Reused buffers that only grow, sized to the largest count seen so far.
		/// </summary>
		private TouchTypes.TouchInput[] touchInputs;

		private int touchInputCapacity;

		private TouchTypes.PanningArgs[] pointerInfos;

		private int pointerInfoCapacity;

		/// <summary>
		/// Last offsets sent to UpdatePanningFeedback, in pixels, so ContinuePanning can skip
		/// unchanged updates.
		/// </summary>
		private int panX;

		private int panY;

		private float panningThreshold = 20f;

		private float dragThreshold = 8f;

		/// <summary>
		/// tapMoveTolerance is in logical units, and tapTimeout is in milliseconds.
		/// </summary>
		private float tapMoveTolerance = 5f;

		private int tapTimeout = 1000;

		private bool isDisposed;

		/// <summary>
		/// Bits of the flags field, read with GetFlag and changed with SetFlag.
		/// </summary>
		private const uint FlagTouchEnabled = 1u;

		private const uint FlagPanningEnabled = 2u;

		private const uint FlagAnimateBack = 4u;

		private const uint FlagPanning = 8u;

		private const uint FlagLButtonDown = 16u;

		private const uint FlagHasActiveContacts = 32u;

		private const uint FlagFeedbackTimer = 64u;

		private const uint FlagTouchWindowRegistered = 128u;

		private uint flags;

		public event EventHandler<PointerOffsetEventArgs> Touched;

		public event EventHandler<PointerOffsetEventArgs> TouchDown;

		public event EventHandler<PointerOffsetEventArgs> Tap;

		public event EventHandler<PointerOffsetEventArgs> Hold;

		public event EventHandler<PointerOffsetEventArgs> Drag;

		public event EventHandler<PointerOffsetEventArgs> Swipe;

		public bool IsTouchEnabled
		{
			get
			{
				return GetFlag(FlagTouchEnabled);
			}
			set
			{
				SetFlag(FlagTouchEnabled, value);
			}
		}

		public bool IsPanningEnabled
		{
			get
			{
				return GetFlag(FlagPanningEnabled);
			}
			set
			{
				SetFlag(FlagPanningEnabled, value);
			}
		}

		public bool AnimateBack
		{
			get
			{
				return GetFlag(FlagAnimateBack);
			}
			set
			{
				SetFlag(FlagAnimateBack, value);
			}
		}

		public float DragThreshold
		{
			get
			{
				return dragThreshold;
			}
			set
			{
				dragThreshold = value;
			}
		}

		public float TapMoveTolerance
		{
			get
			{
				return tapMoveTolerance;
			}
			set
			{
				tapMoveTolerance = value;
			}
		}

		public int TapTimeout
		{
			get
			{
				return tapTimeout;
			}
			set
			{
				tapTimeout = value;
			}
		}

		public float PanningThreshold
		{
			get
			{
				return panningThreshold;
			}
			set
			{
				panningThreshold = value;
			}
		}

		public bool IsFeedbackTimerEnabled
		{
			get
			{
				return GetFlag(FlagFeedbackTimer);
			}
			set
			{
				// SetFlag returns true only on a real change, so the timer is disposed once, when
				// the flag goes from set to clear. While the flag stays clear,
				// RegisterFeedbackGesture will not recreate the timer.
				if (SetFlag(FlagFeedbackTimer, value) && !value && feedbackTimer != null)
				{
					feedbackTimer.Dispose();
					feedbackTimer = null;
				}
			}
		}

		public bool IsTouchWindowRegistered
		{
			get
			{
				return GetFlag(FlagTouchWindowRegistered);
			}
			set
			{
				// Nothing happens below Windows 7 or when the value does not change.
				if (!IsWindows7OrLater || !SetFlag(FlagTouchWindowRegistered, value))
				{
					return;
				}
				// From Windows 8 pointer messages need no registration, so only turning the flag
				// off has an effect: active gestures are reset.
				if (IsWindows8OrLater)
				{
					if (!value)
					{
						UpdateGestures();
					}
				}
				else if (!(handle == IntPtr.Zero))
				{
					// Before Windows 8, registration needs a live handle. With no handle the flag
					// is still stored, and OnHandleCreated registers later if it is set.
					if (value)
					{
						RegisterForTouch();
					}
					else
					{
						NativeMethods.UnregisterTouchWindow(handle);
						UpdateGestures();
					}
				}
			}
		}

		internal bool IsPanning
		{
			get
			{
				return GetFlag(FlagPanning);
			}
			set
			{
				SetFlag(FlagPanning, value);
			}
		}

		internal long LastInputTime
		{
			get
			{
				return lastInputTime;
			}
		}

		static TouchProcessor()
		{
			OperatingSystem oSVersion = Environment.OSVersion;
			if (oSVersion.Platform == PlatformID.Win32NT)
			{
				// Versions 6.1 and 6.2 are the NT version numbers of Windows 7 and Windows 8; on
				// other platforms both stay false.
				IsWindows7OrLater = oSVersion.Version.CompareTo(new Version(6, 1)) >= 0;
				IsWindows8OrLater = oSVersion.Version.CompareTo(new Version(6, 2)) >= 0;
			}
			// Without a high-resolution counter, Stopwatch timestamps are already DateTime ticks
			// and need no scaling. Otherwise a 3,000,000 Hz counter gives a scale of 3.333,
			// turning 3,000,000 counts into 10,000,000 ticks, which is one second.
			if (!Stopwatch.IsHighResolution)
			{
				tickScale = 1.0;
			}
			else
			{
				tickScale = 1E+07 / (double)Stopwatch.Frequency;
			}
		}

		public static bool IsCursorShowing
		{
			get
			{
				TouchTypes.CursorInfo cursorInfo = default(TouchTypes.CursorInfo);
				// The size field must be filled in before the call. Only a flags value of exactly
				// 1 counts as showing.
				cursorInfo.Size = TouchTypes.CursorInfoSize;
				if (NativeMethods.GetCursorInfo(ref cursorInfo) && cursorInfo.Flags == 1)
				{
					return true;
				}
				return false;
			}
		}

		public static long GetTicks()
		{
			// Returns time in 100 ns ticks whatever the counter frequency, so all interval math in
			// the class uses one unit.
			return (long)((double)Stopwatch.GetTimestamp() * tickScale);
		}

		/// <summary>
		/// Both arguments are required even on older systems, where they are then ignored. On
		/// Windows 7 or later the handle events keep the handle field current, and the
		/// feedback-timer and touch-registration flags start set.
		/// </summary>
		public TouchProcessor(Control control, PanHandler hitTest)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}
			if (hitTest == null)
			{
				throw new ArgumentNullException("hitTest");
			}
			if (IsWindows7OrLater)
			{
				this.control = control;
				this.hitTest = hitTest;
				control.HandleCreated += OnHandleCreated;
				control.HandleDestroyed += OnHandleDestroyed;
				control.Disposed += OnControlDisposed;
				SetFlag(FlagFeedbackTimer | FlagTouchWindowRegistered, true);
			}
		}

		/// <summary>
		/// Example: a dpiX of 144 gives a dpiScaleX of 0.667, so a client X of 300 pixels becomes
		/// 200 logical units.
		/// </summary>
		public void SetDpiScale(float dpiX, float dpiY)
		{
			dpiScaleX = 96f / dpiX;
			dpiScaleY = 96f / dpiY;
		}

		public void SetScaleFactors(int xNumerator, int xDenominator, int yNumerator, int yDenominator)
		{
			scaleXNumerator = xNumerator;
			scaleXDenominator = xDenominator;
			scaleYNumerator = yNumerator;
			scaleYDenominator = yDenominator;
		}

		/// <summary>
		/// Returns true when the message is fully handled and the caller should not pass it on;
		/// false lets default processing continue.
		/// </summary>
		public bool ProcessWindowMessage(ref Message message)
		{
			if (IsWindows7OrLater)
			{
				switch (message.Msg)
				{
				// A gesture notification always counts as handled.
				case 716:
					OnGestureNotify(ref message);
					return true;
				// Records that a button-down followed the gesture notification; OnLButtonUp uses
				// this to choose between tap/hold and drag.
				case 513:
					SetFlag(FlagLButtonDown, true);
					break;
				// Events raised by the button-up handlers may dispose the control. In that case
				// the message is ended here, so no further processing touches the control.
				case 514:
					OnLButtonUp(ref message);
					if (control.IsDisposed)
					{
						message.Result = IntPtr.Zero;
						return true;
					}
					break;
				case 517:
					OnRButtonUp(ref message);
					if (control.IsDisposed)
					{
						message.Result = IntPtr.Zero;
						return true;
					}
					break;
				// Before Windows 8 a touch message is consumed only if OnTouch could read the
				// input; on failure, default processing sees the message.
				case 576:
					if (!IsWindows8OrLater && OnTouch(ref message))
					{
						return true;
					}
					break;
				// From Windows 8, down, up and update pointer messages feed OnPointer but are
				// still reported as unhandled.
				case 581:
				case 582:
				case 583:
					if (IsWindows8OrLater)
					{
						OnPointer(ref message);
					}
					break;
				// A capture change resets every gesture.
				case 588:
					if (IsWindows8OrLater)
					{
						UpdateGestures();
					}
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// True when the current message's extra info carries the touch signature, or when the
		/// point equals the last touch point and under 200 ms have passed. Example: a touch at
		/// 5,000,000 ticks and a click at the same point at 6,500,000 ticks are 150 ms apart, so
		/// the click counts.
		/// </summary>
		public bool IsMouseFromTouch(Point point)
		{
			if (IsWindows7OrLater)
			{
				// The extra info belongs to the message currently being processed, so this test is
				// meaningful only while a mouse message is being handled.
				int extraInfo = (int)NativeMethods.GetMessageExtraInfo().ToInt64();
				if ((extraInfo & -11446528) == -11446528 && (extraInfo & 0x80) != 0)
				{
					return true;
				}
				if (point.X == lastX && point.Y == lastY && GetTicks() - lastInputTime < PromotedMouseInterval)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsRecentTouchInput()
		{
			if (IsWindows7OrLater)
			{
				int extraInfo = (int)NativeMethods.GetMessageExtraInfo().ToInt64();
				if ((extraInfo & -11446528) == -11446528 && (extraInfo & 0x80) != 0)
				{
					return true;
				}
				// Unlike IsMouseFromTouch there is no position check: any input within 200 ms
				// counts.
				if (GetTicks() - lastInputTime < PromotedMouseInterval)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Advances inertia on every feedback handler. Iterating from the end lets a handler remove
		/// itself during its own update without others being skipped.
		/// </summary>
		public void UpdateFeedback(long time)
		{
			if (isDisposed)
			{
				return;
			}
			for (int i = feedbackGestures.Count - 1; i >= 0; i--)
			{
				feedbackGestures[i].UpdateInertia(time);
			}
		}

		/// <summary>
		/// Resets only the most recently added handler for the target; the lookup compares by
		/// reference.
		/// </summary>
		public void EndGesture(ITouchWindow target)
		{
			if (IsWindows7OrLater)
			{
				long time = GetTicks();
				List<GestureHandler> list = gestures;
				for (int i = list.Count - 1; i >= 0; i--)
				{
					GestureHandler gesture = list[i];
					if (gesture.Listener == target)
					{
						gesture.Reset(time);
						break;
					}
				}
			}
		}

		public void UpdateGestures()
		{
			if (IsWindows7OrLater)
			{
				long time = GetTicks();
				List<GestureHandler> list = gestures;
				for (int i = list.Count - 1; i >= 0; i--)
				{
					list[i].Reset(time);
				}
			}
		}

		private void OnTouched(PointerOffsetEventArgs e)
		{
			if (Touched != null)
			{
				Touched(this, e);
			}
		}

		private void OnTouchDown(PointerOffsetEventArgs e)
		{
			if (TouchDown != null)
			{
				TouchDown(this, e);
			}
		}

		private void OnTap(PointerOffsetEventArgs e)
		{
			if (Tap != null)
			{
				Tap(this, e);
			}
		}

		private void OnHold(PointerOffsetEventArgs e)
		{
			if (Hold != null)
			{
				Hold(this, e);
			}
		}

		private void OnDrag(PointerOffsetEventArgs e)
		{
			if (Drag != null)
			{
				Drag(this, e);
			}
		}

		private void OnSwipe(PointerOffsetEventArgs e)
		{
			if (Swipe != null)
			{
				Swipe(this, e);
			}
		}

		/// <summary>
		/// Starts native panning feedback only when panning is enabled, a handle exists, no pan is
		/// running and BeginPanningFeedback succeeds. The values from Scale() and Rotation() are
		/// divided by the DPI factors to get pixels: 30 with a dpiScaleX of 0.5 sends 60.
		/// </summary>
		internal bool BeginPanning(GestureInfo gesture)
		{
			bool result = false;
			if (IsPanningEnabled && handle != IntPtr.Zero && !IsPanning && NativeMethods.BeginPanningFeedback(handle))
			{
				IsPanning = true;
				panX = (int)Math.Round((float)gesture.Scale() / dpiScaleX);
				panY = (int)Math.Round((float)gesture.Rotation() / dpiScaleY);
				NativeMethods.UpdatePanningFeedback(handle, panX, panY, gesture.IsUpdate());
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Returns true while a pan is running, even when the rounded offset is unchanged. The
		/// native update is sent only when either pixel offset differs from the last one sent.
		/// </summary>
		internal bool ContinuePanning(GestureInfo gesture)
		{
			bool result = false;
			if (handle != IntPtr.Zero && IsPanning)
			{
				int offsetX = (int)Math.Round((float)gesture.Scale() / dpiScaleX);
				int offsetY = (int)Math.Round((float)gesture.Rotation() / dpiScaleY);
				if (offsetX != panX || offsetY != panY)
				{
					NativeMethods.UpdatePanningFeedback(handle, offsetX, offsetY, gesture.IsUpdate());
					panX = offsetX;
					panY = offsetY;
				}
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Always clears IsPanning, even without a handle, so a later BeginPanning can start again.
		/// </summary>
		internal void EndPanning()
		{
			if (handle != IntPtr.Zero && IsPanning)
			{
				NativeMethods.EndPanningFeedback(handle, AnimateBack);
			}
			IsPanning = false;
		}

		/// <summary>
		/// Runs on a thread-pool thread and posts to the captured context, so UpdateFeedback runs
		/// on that context's thread. If no context was captured the state is null and ticks do
		/// nothing. A null timer means it was disposed while a callback was pending. Failures of
		/// Post are swallowed.
		/// </summary>
		private void OnTimerTick(object state)
		{
			if (state == null || feedbackTimer == null)
			{
				return;
			}
			try
			{
				((SynchronizationContext)state).Post(OnTimerPost, null);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Starts the 5 ms timer only when the list goes from empty to one entry and the timer flag
		/// is set. An existing timer is restarted; otherwise a new one captures
		/// SynchronizationContext.Current, so the posts reach whichever thread made this call. A
		/// handler added twice is stored twice.
		/// </summary>
		internal void RegisterFeedbackGesture(GestureHandler gesture)
		{
			feedbackGestures.Add(gesture);
			if (!GetFlag(FlagFeedbackTimer) || feedbackGestures.Count != 1)
			{
				return;
			}
			if (feedbackTimer != null)
			{
				feedbackTimer.Change(5, 5);
			}
			else if (control != null && !control.IsDisposed)
			{
				feedbackTimer = new System.Threading.Timer(OnTimerTick, SynchronizationContext.Current, 5, 5);
			}
		}

		/// <summary>
		/// Removes one occurrence, searching from the end, and stops the timer without disposing it
		/// when the list becomes empty. A handler not in the list is ignored.
		/// </summary>
		internal void UnregisterFeedbackGesture(GestureHandler gesture)
		{
			List<GestureHandler> list = feedbackGestures;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i] == gesture)
				{
					list.RemoveAt(i);
					if (feedbackTimer != null && list.Count == 0)
					{
						feedbackTimer.Change(-1, -1);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Multiplying before dividing keeps precision in integer math: 150 with a ratio of 3/2
		/// gives 450 / 2 = 225.
		/// </summary>
		private int ScaleX(int value)
		{
			return value * scaleXNumerator / scaleXDenominator;
		}

		private int ScaleY(int value)
		{
			return value * scaleYNumerator / scaleYDenominator;
		}

		/// <summary>
		/// Caches the handle for the native panning and touch calls. Before Windows 8, this is
		/// where registration happens if the flag was set before the handle existed.
		/// </summary>
		private void OnHandleCreated(object sender, EventArgs e)
		{
			handle = control.Handle;
			if (!IsWindows8OrLater && IsTouchWindowRegistered)
			{
				RegisterForTouch();
			}
		}

		/// <summary>
		/// A zero handle makes the panning methods and touch registration skip their native calls.
		/// </summary>
		private void OnHandleDestroyed(object sender, EventArgs e)
		{
			handle = IntPtr.Zero;
		}

		/// <summary>
		/// Makes UpdateFeedback return at once and releases the timer; the feedback list itself is
		/// left as it is.
		/// </summary>
		private void OnControlDisposed(object sender, EventArgs e)
		{
			isDisposed = true;
			if (feedbackTimer != null)
			{
				feedbackTimer.Dispose();
				feedbackTimer = null;
			}
		}

		/// <summary>
		/// Called from OnHandleCreated and from the IsTouchWindowRegistered setter, in both cases
		/// before Windows 8 and with a handle present.
		/// </summary>
		private void RegisterForTouch()
		{
			NativeMethods.RegisterTouchWindow(handle, 3);
		}

		/// <summary>
		/// Set by ProcessGestures when any handler received positions in the last processed
		/// message.
		/// </summary>
		private bool HasActiveContacts
		{
			get
			{
				return GetFlag(FlagHasActiveContacts);
			}
			set
			{
				SetFlag(FlagHasActiveContacts, value);
			}
		}

		/// <summary>
		/// Converts the screen point in LParam to client and then to logical coordinates, and
		/// raises Touched. It answers the notification with a fixed result value, adding bits 8 and
		/// 1 when touch is disabled.
		/// </summary>
		private void OnGestureNotify(ref Message message)
		{
			Point point = control.PointToClient(new Point(ScaleX(GetX(message.LParam)), ScaleY(GetY(message.LParam))));
			gestureX = dpiScaleX * (float)point.X;
			gestureY = dpiScaleY * (float)point.Y;
			OnTouched(new PointerOffsetEventArgs(gestureX, gestureY));
			int result = 65552;
			if (!IsTouchEnabled)
			{
				result |= 8;
				result |= 1;
			}
			message.Result = new IntPtr(result);
			// Starts the tap timer and clears the button-down bit; a WM_LBUTTONDOWN arriving after
			// this sets the bit again.
			gestureStartTime = GetTicks();
			SetFlag(FlagLButtonDown, false);
			// From Windows 8, gesture processing starts here when no contacts are active;
			// OnPointer continues it only while HasActiveContacts is set.
			if (IsWindows8OrLater && !HasActiveContacts)
			{
				ProcessGestures();
			}
		}

		/// <summary>
		/// Handles only button-ups whose extra info has the touch signature; others return at once.
		/// If a button-down was seen since the last gesture notification, the release is a tap or a
		/// hold; otherwise it is a drag.
		/// </summary>
		private void OnLButtonUp(ref Message message)
		{
			int extraInfo = (int)NativeMethods.GetMessageExtraInfo().ToInt64();
			if ((extraInfo & -11446528) != -11446528 || (extraInfo & 0x80) == 0)
			{
				return;
			}
			lastX = GetX(message.LParam);
			lastY = GetY(message.LParam);
			float x = dpiScaleX * (float)lastX;
			float y = dpiScaleY * (float)lastY;
			PointerOffsetEventArgs args = new PointerOffsetEventArgs(x, y);
			if (GetFlag(FlagLButtonDown))
			{
				// A tap needs elapsed time up to tapTimeout ms and movement under tapMoveTolerance
				// on both axes. Example: 12,000,000 ticks is 1200 ms, over the 1000 ms default, so
				// Hold is raised even without movement.
				if (ToMilliseconds(GetTicks() - gestureStartTime) <= tapTimeout && Math.Abs(x - gestureX) < tapMoveTolerance && Math.Abs(y - gestureY) < tapMoveTolerance)
				{
					OnTap(args);
				}
				else
				{
					OnHold(args);
				}
			}
			else
			{
				OnDrag(args);
			}
			// Stamps the time after the events, so IsMouseFromTouch treats the following mouse
			// messages at this point as promoted.
			lastInputTime = GetTicks();
		}

		/// <summary>
		/// A touch-signed right button-up is reported as Swipe and recorded the same way as a left
		/// release.
		/// </summary>
		private void OnRButtonUp(ref Message message)
		{
			int extraInfo = (int)NativeMethods.GetMessageExtraInfo().ToInt64();
			if ((extraInfo & -11446528) == -11446528 && (extraInfo & 0x80) != 0)
			{
				lastX = GetX(message.LParam);
				lastY = GetY(message.LParam);
				OnSwipe(new PointerOffsetEventArgs(dpiScaleX * (float)lastX, dpiScaleY * (float)lastY));
				lastInputTime = GetTicks();
			}
		}

		/// <summary>
		/// Reads the touch inputs named by the message and splits them among the handlers. If the
		/// inputs cannot be read, it returns false and leaves the input handle open.
		/// </summary>
		private bool OnTouch(ref Message message)
		{
			// The low word of WParam holds the input count.
			int count = GetLowWord(message.WParam);
			if (count > touchInputCapacity)
			{
				touchInputs = new TouchTypes.TouchInput[count];
				touchInputCapacity = count;
			}
			if (!NativeMethods.GetTouchInputInfo(message.LParam, count, touchInputs, TouchTypes.TouchInputSize))
			{
				return false;
			}
			// The handle is closed only after a successful read.
			NativeMethods.CloseTouchInputHandle(message.LParam);
			lastInputTime = GetTicks();
			List<GestureHandler> list = gestures;
			// Stays true only if no handler tracks a contact before this message. Each handler's
			// position list is cleared, so afterwards it holds only this message's contacts.
			bool noContacts = true;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				GestureHandler gesture = list[i];
				noContacts &= gesture.pointerIds.Count == 0;
				gesture.pointers.Clear();
			}
			for (int i = 0; i < count; i++)
			{
				TouchTypes.TouchInput input = touchInputs[i];
				// Raw coordinates are hundredths of a screen pixel: 123456 becomes 1234 before the
				// scale ratio and the client conversion.
				Point point = control.PointToClient(new Point(ScaleX(input.X / 100), ScaleY(input.Y / 100)));
				int inputFlags = input.Flags;
				int contactId = input.ContactId;
				// The primary contact's position is remembered for IsMouseFromTouch. A down on it
				// raises TouchDown only when no contact was active before.
				if ((inputFlags & 0x10) != 0)
				{
					lastX = point.X;
					lastY = point.Y;
					if (noContacts && (inputFlags & 2) != 0)
					{
						OnTouchDown(new PointerOffsetEventArgs(dpiScaleX * (float)lastX, dpiScaleY * (float)lastY));
					}
				}
				// Move, up and down are tested in this order, so only the first matching bit
				// decides. A move adds the position to the handler that owns the id; an id that no
				// handler owns is dropped.
				if ((inputFlags & 1) != 0)
				{
					bool found = false;
					for (int j = list.Count - 1; j >= 0 && !found; j--)
					{
						GestureHandler gesture = list[j];
						List<int> ids = gesture.pointerIds;
						for (int idIndex = ids.Count - 1; idIndex >= 0; idIndex--)
						{
							if (ids[idIndex] == contactId)
							{
								gesture.pointers.Add(new TouchContact(contactId, dpiScaleX * (float)point.X, dpiScaleY * (float)point.Y));
								found = true;
								break;
							}
						}
					}
				}
				else if ((inputFlags & 4) != 0)
				{
					// Up: forget the id in the first handler that owns it, so later inputs with
					// that id are ignored.
					bool found = false;
					for (int j = list.Count - 1; j >= 0 && !found; j--)
					{
						List<int> ids = list[j].pointerIds;
						for (int idIndex = ids.Count - 1; idIndex >= 0; idIndex--)
						{
							if (ids[idIndex] == contactId)
							{
								ids.RemoveAt(idIndex);
								found = true;
								break;
							}
						}
					}
				}
				else if ((inputFlags & 2) != 0)
				{
					// Down: hit-test in logical units. A null target drops the contact. Otherwise
					// the target's existing handler is reused, or a new one is appended, and the
					// id and first position are added to it.
					float x = dpiScaleX * (float)point.X;
					float y = dpiScaleY * (float)point.Y;
					ITouchWindow target = hitTest(x, y);
					if (target != null)
					{
						GestureHandler gesture = null;
						for (int j = list.Count - 1; j >= 0; j--)
						{
							GestureHandler candidate = list[j];
							if (candidate.Listener == target)
							{
								gesture = candidate;
								break;
							}
						}
						if (gesture == null)
						{
							gesture = new GestureHandler(this, target);
							list.Add(gesture);
						}
						gesture.pointerIds.Add(contactId);
						gesture.pointers.Add(new TouchContact(contactId, x, y));
					}
				}
			}
			// Every handler is updated with this message's time, including handlers that received
			// no positions.
			for (int i = list.Count - 1; i >= 0; i--)
			{
				list[i].UpdateTime(lastInputTime);
			}
			message.Result = IntPtr.Zero;
			lastInputTime = GetTicks();
			return true;
		}

		private void OnPointer(ref Message message)
		{
			// The pointer id is the low word of WParam. The first call, with a null buffer, only
			// returns the frame's pointer count.
			int pointerId = GetPointerId(message.WParam);
			int count = 0;
			if (!NativeMethods.GetPointerFrameInfo(pointerId, ref count, IntPtr.Zero))
			{
				ThrowLastWin32Error();
			}
			if (count > pointerInfoCapacity)
			{
				pointerInfos = new TouchTypes.PanningArgs[count];
				pointerInfoCapacity = count;
			}
			if (!NativeMethods.GetPointerFrameInfo(pointerId, ref count, pointerInfos))
			{
				ThrowLastWin32Error();
			}
			// Marks the rest of this frame as processed, so its other pointer messages are not
			// handled separately. ThrowLastWin32Error throws only when the last error is non-zero,
			// so a failure that reports zero continues.
			if (!NativeMethods.SkipPointerFrameMessages(pointerId))
			{
				ThrowLastWin32Error();
			}
			lastInputTime = GetTicks();
			List<GestureHandler> list = gestures;
			bool noContacts = true;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				GestureHandler gesture = list[i];
				noContacts &= gesture.pointerIds.Count == 0;
				gesture.pointers.Clear();
			}
			for (int i = 0; i < count; i++)
			{
				TouchTypes.PanningArgs info = pointerInfos[i];
				// Pen and mouse pointers are skipped. Location is already in screen pixels, unlike
				// touch input, so there is no division by 100.
				if (info.InputType != TouchTypes.PointerInputType.Touch)
				{
					continue;
				}
				Point point = info.Location.ToPoint();
				point.X = ScaleX(point.X);
				point.Y = ScaleY(point.Y);
				point = control.PointToClient(point);
				TouchTypes.PointerFlags pointerFlags = info.Flags;
				int contactId = info.PointerId;
				if ((pointerFlags & TouchTypes.PointerFlags.Primary) != 0)
				{
					lastX = point.X;
					lastY = point.Y;
					if (noContacts && (pointerFlags & TouchTypes.PointerFlags.Down) != 0)
					{
						OnTouchDown(new PointerOffsetEventArgs(dpiScaleX * (float)lastX, dpiScaleY * (float)lastY));
					}
				}
				// The same dispatch as OnTouch, driven by pointer flags: Update adds a position,
				// Up releases the id, and Down hit-tests and assigns a handler.
				if ((pointerFlags & TouchTypes.PointerFlags.Update) != 0)
				{
					bool found = false;
					for (int j = list.Count - 1; j >= 0 && !found; j--)
					{
						GestureHandler gesture = list[j];
						List<int> ids = gesture.pointerIds;
						for (int idIndex = ids.Count - 1; idIndex >= 0; idIndex--)
						{
							if (ids[idIndex] == contactId)
							{
								gesture.pointers.Add(new TouchContact(contactId, dpiScaleX * (float)point.X, dpiScaleY * (float)point.Y));
								found = true;
								break;
							}
						}
					}
				}
				else if ((pointerFlags & TouchTypes.PointerFlags.Up) != 0)
				{
					bool found = false;
					for (int j = list.Count - 1; j >= 0 && !found; j--)
					{
						List<int> ids = list[j].pointerIds;
						for (int idIndex = ids.Count - 1; idIndex >= 0; idIndex--)
						{
							if (ids[idIndex] == contactId)
							{
								ids.RemoveAt(idIndex);
								found = true;
								break;
							}
						}
					}
				}
				else if ((pointerFlags & TouchTypes.PointerFlags.Down) != 0)
				{
					float x = dpiScaleX * (float)point.X;
					float y = dpiScaleY * (float)point.Y;
					ITouchWindow target = hitTest(x, y);
					if (target != null)
					{
						GestureHandler gesture = null;
						for (int j = list.Count - 1; j >= 0; j--)
						{
							GestureHandler candidate = list[j];
							if (candidate.Listener == target)
							{
								gesture = candidate;
								break;
							}
						}
						if (gesture == null)
						{
							gesture = new GestureHandler(this, target);
							list.Add(gesture);
						}
						gesture.pointerIds.Add(contactId);
						gesture.pointers.Add(new TouchContact(contactId, x, y));
					}
				}
			}
			// Handlers are updated here only while contacts are active; OnGestureNotify starts
			// processing when they are not.
			if (HasActiveContacts)
			{
				ProcessGestures();
			}
		}

		/// <summary>
		/// Updates every handler's time and sets HasActiveContacts when any handler has positions
		/// from the last message. Example: after a frame whose only pointer went up, no handler has
		/// positions. The flag clears, and later pointer frames skip this method until the next
		/// gesture notification.
		/// </summary>
		private void ProcessGestures()
		{
			List<GestureHandler> list = gestures;
			bool hasContacts = false;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				GestureHandler gesture = list[i];
				hasContacts |= gesture.pointers.Count > 0;
				gesture.UpdateTime(lastInputTime);
			}
			HasActiveContacts = hasContacts;
			lastInputTime = GetTicks();
		}

		/// <summary>
		/// Detaches the listener and removes only the last handler found for the target, so its
		/// contacts stop being routed there.
		/// </summary>
		internal void RemoveTarget(ITouchWindow target)
		{
			List<GestureHandler> list = gestures;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				GestureHandler gesture = list[i];
				if (gesture.Listener == target)
				{
					gesture.Listener = null;
					list.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// Casting to short sign-extends the 16-bit value.
		/// </summary>
		private static int GetLowWord(IntPtr value)
		{
			return (short)(value.ToInt64() & 0xFFFF);
		}

		private static int GetX(IntPtr value)
		{
			return (short)(value.ToInt64() & 0xFFFF);
		}

		/// <summary>
		/// The high word, sign-extended: an LParam of 0xFFFB0010 gives X 16 and Y -5, which is how
		/// negative screen coordinates on a monitor left of or above the primary arrive.
		/// </summary>
		private static int GetY(IntPtr value)
		{
			return (short)((value.ToInt64() >> 16) & 0xFFFF);
		}

		private static int GetPointerId(IntPtr value)
		{
			return GetLowWord(value);
		}

		private static void ThrowLastWin32Error()
		{
			int lastWin32Error = Marshal.GetLastWin32Error();
			if (lastWin32Error != 0)
			{
				throw new Win32Exception(lastWin32Error);
			}
		}

		/// <summary>
		/// With a multi-bit mask, returns true only if every bit is set.
		/// </summary>
		private bool GetFlag(uint flag)
		{
			return (flags & flag) == flag;
		}

		/// <summary>
		/// Returns true only when the stored bits change. Example: with flags at 0x09, SetFlag(8,
		/// true) returns false, while SetFlag(8, false) clears flags to 0x01 and returns true.
		/// Clearing a multi-bit mask removes all of its bits.
		/// </summary>
		private bool SetFlag(uint flag, bool value)
		{
			if (value)
			{
				if ((flags & flag) != flag)
				{
					flags |= flag;
					return true;
				}
			}
			else if ((flags & flag) != 0)
			{
				flags &= ~flag;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Converts 100 ns ticks to milliseconds, clamped at int.MaxValue; negative input stays
		/// negative. Example: 15,000,000 ticks gives 1500.
		/// </summary>
		private static int ToMilliseconds(long ticks)
		{
			long milliseconds = ticks / 10000;
			if (milliseconds < int.MaxValue)
			{
				return (int)milliseconds;
			}
			return int.MaxValue;
		}

		/// <summary>
		/// Runs on the context that OnTimerTick posted to and advances feedback to the current
		/// time.
		/// </summary>
		private void OnTimerPost(object state)
		{
			UpdateFeedback(GetTicks());
		}
	}
}
