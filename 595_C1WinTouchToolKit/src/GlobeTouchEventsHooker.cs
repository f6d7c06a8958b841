/*
 * Intercepts Windows pointer messages application-wide for a set of registered controls and
 * forwards the relevant ones to an IWndProcHooker. Attaching the first control that has a handle
 * installs this object as an application message filter, and detaching the last one removes it.
 * When SystemVersionHelper.UpToWindows8 is true, PreFilterMessage tracks pointer IDs that went
 * down inside a registered control, fixes one capture control for the gesture, and hands down and
 * up messages to the nested MessageManager, which hooks the pressed window and makes sure an up or
 * update seen on both paths is forwarded once. A 300 ms timer polls the tracked pointers and sends
 * a synthetic cancel message for any that lifted unseen or whose control was disposed. Releasing
 * the last pointer clears the capture control and MessageManager's tables.
 */
namespace C1.Win.TouchToolKit
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal class GlobeTouchEventsHooker : IMessageFilter, IDisposable
    {
        #region message constants
        /// <summary>
        /// Message numbers compared with Message.Msg; the two mouse ranges are forwarded to the
        /// subscriber even when no pointer is captured.
        /// </summary>
        private const int WM_NCMOUSEMOVE = 0x00A0;
        private const int WM_NCXBUTTONDBLCLK = 0x00AD;
        private const int WM_GESTURENOTIFY = 0x011A;
        private const int WM_MOUSEFIRST = 0x0200;
        private const int WM_MOUSELAST = 0x020E;
        private const int WM_POINTERDEVICECHANGE = 0x0238;
        private const int WM_NCPOINTERUPDATE = 0x0241;
        private const int WM_NCPOINTERDOWN = 0x0242;
        private const int WM_NCPOINTERUP = 0x0243;
        private const int WM_POINTERUPDATE = 0x0245;
        private const int WM_POINTERDOWN = 0x0246;
        private const int WM_POINTERUP = 0x0247;
        private const int WM_POINTERENTER = 0x0249;
        private const int WM_POINTERLEAVE = 0x024A;
        private const int WM_POINTERCAPTURECHANGED = 0x024C;
        private const int WM_TABLET_QUERYSYSTEMGESTURESTATUS = 0x02CC;
        #endregion message constants

        #region events
		/// <summary>
		/// Polls pointer state while tracked pointers exist; a new instance is created on each
		/// accepted pointer down.
		/// </summary>
		private Timer _touchCheckTimer;
		private MessageManager _messageHandler;
        #endregion events

        #region fields

        /// <summary>
        /// Controls whose handles existed when attached; the message filter is installed only while
        /// this list is non-empty.
        /// </summary>
        private List<Control> _bindedControls = new List<Control>();
        /// <summary>
        /// IDs of pointers that went down inside a registered control and have not yet been
        /// released or canceled; a down for an ID already present is rejected.
        /// </summary>
        private List<int> _pointerIds = new List<int>();
        private Control _pointerCaptureControl;
        /// <summary>
        /// Receives forwarded messages; a true result from its PreProcessWndProc makes
        /// PreFilterMessage return true, which stops normal dispatch of that message.
        /// </summary>
        private IWndProcHooker _subscriber;

        #endregion fields

        #region constructors

        public GlobeTouchEventsHooker(IWndProcHooker hooker)
        {
            _subscriber = hooker;

		    // MessageManager keeps a back reference so it can forward through SendMessage.
		    _messageHandler = new MessageManager(this);
		}

        #endregion constructors

        #region properties

        internal Control PointerCaptureControl { get => _pointerCaptureControl;
			private set => _pointerCaptureControl = value; }

		#endregion properties

		#region methods


		#region events
		private void Platform_HandleDestroyed(object sender, EventArgs e)
        {
            // Detaching also unsubscribes both handle events, so a handle created later is not
            // re-attached through Platform_HandleCreated.
            DetachControl(sender as Control);
        }

        private void Platform_HandleCreated(object sender, EventArgs e)
        {
            // Passing false avoids subscribing the handle events a second time.
            AttachControl(sender as Control, false);
        }

        #endregion events

        #region IMessageFilter

        public bool PreFilterMessage(ref Message m)
        {
			if (SystemVersionHelper.UpToWindows8)
			{

				if (m.Msg == WM_NCPOINTERDOWN ||
					m.Msg == WM_NCPOINTERUP ||
					m.Msg == WM_NCPOINTERUPDATE)
				{
					// Non-client pointer messages whose resolved control is a Form are passed
					// through untouched.
					if (FindTopControl(m.HWnd) is Form)
						return false;
				}

				// hit starts true while a gesture has a capture control, so the rest of that
				// gesture is forwarded even when it arrives at other windows.
				bool hit = PointerCaptureControl != null;
				int pointerId;
				switch (m.Msg)
				{
					case WM_NCPOINTERDOWN:
					case WM_POINTERDOWN:
						pointerId = User32.GetPointerID(m.WParam);
						// A down is accepted only for a new pointer ID inside a registered
						// control; HitTest stores the capture control as a side effect, and a
						// rejected down is not forwarded.
						if (!_pointerIds.Contains(pointerId) && HitTest(m.HWnd))
						{
							_messageHandler.PointerDown(m);
							hit = true;

							AddPointerId(pointerId);

							// Each accepted down starts a fresh 300 ms poll timer.
							ResetTimer();
						}
						else
							return false;
						break;

					case WM_NCPOINTERUP:
					case WM_POINTERUP:
						if (!hit)
							return false;

						pointerId = User32.GetPointerID(m.WParam);
						if (!_pointerIds.Contains(pointerId))
							return false;
						// PointerUp returns true when this window and ID were already marked
						// released; the message is then dropped and the ID is kept.
						if (_messageHandler.PointerUp(m))
							return false;

						RemovePointerId(pointerId);
						break;

					case WM_POINTERUPDATE:
						_messageHandler.PointerUpdate(m);
						break;

					case WM_POINTERDEVICECHANGE:
					case WM_POINTERCAPTURECHANGED:
						if (!hit)
							return false;
						pointerId = User32.GetPointerID(m.WParam);
						// Device changes and lost capture drop the pointer ID; the message is
						// still forwarded below because hit is true.
						RemovePointerId(pointerId);
						break;

					case WM_POINTERENTER:
					case WM_POINTERLEAVE:
						// Enter and leave over a registered control are forwarded even before any
						// pointer is down.
						if (!hit && FindTopControl(m.HWnd) != null)
							hit = true;
						break;

					default:
						break;
				}
				// A message that was not hit is forwarded only if it falls in the client or
				// non-client mouse range; otherwise false lets normal dispatch continue.
				if (hit ||
					(m.Msg >= WM_MOUSEFIRST &&
					m.Msg <= WM_MOUSELAST) ||
					(m.Msg >= WM_NCMOUSEMOVE &&
					m.Msg <= WM_NCXBUTTONDBLCLK))
				{
					return _subscriber.PreProcessWndProc(ref m);
				}
			}

            return false;
        }

        private void AddPointerId(int pointerId)
        {
            _pointerIds.Add(pointerId);
        }

		private void RemovePointerId(int pointerId)
		{
			_pointerIds.Remove(pointerId);
			// Releasing the last pointer ends the gesture: the capture control is cleared and
			// MessageManager detaches its native windows and empties its tables.
			if (_pointerIds.Count == 0)
			{
				_pointerCaptureControl = null;
				_messageHandler.ClearCatches();
			}
		}

		private bool HitTest(IntPtr hwnd)
        {
            PointerCaptureControl = FindTopControl(hwnd);
            return PointerCaptureControl != null;
        }

        /// <summary>
        /// While a gesture runs, any handle that maps to a control resolves to the capture control;
        /// otherwise the owning control is returned only if it is, or lies inside, a registered
        /// control.
        /// </summary>
        private Control FindTopControl(IntPtr hwnd)
        {
            var target = Control.FromChildHandle(hwnd);
            if (target != null)
            {
                if (PointerCaptureControl != null)
                    return PointerCaptureControl;

                foreach (var c in _bindedControls)
                {
                    if (ChildControlContainsParent(c.Handle, target.Handle))
                        return target;
                }
            }

            return null;
        }

        /// <summary>
        /// True when the handles are equal or IsChild reports child as a descendant window of
        /// parent.
        /// </summary>
        private bool ChildControlContainsParent(IntPtr parent, IntPtr child)
        {
            if (parent == child)
                return true;

            if (User32.IsChild(parent, child))
                return true;

            return false;
        }
        #endregion IMessageFilter

        internal bool SendMessage(ref Message m)
        {
            // Ups arriving through this path release their pointer ID before forwarding, the same
            // bookkeeping PreFilterMessage does for the ups it accepts.
            if (m.Msg == WM_POINTERUP || m.Msg == WM_NCPOINTERUP)
            {
                int pointerId = User32.GetPointerID(m.WParam);
                RemovePointerId(pointerId);
            }

            return _subscriber.PreProcessWndProc(ref m);
		}

        internal void SendMessage(Message m, bool handled)
        {
            _subscriber.PostProcessWndProc(m, handled);
		}

		public void AttachControl(Control control, bool addEvents = true)
		{
			// Null and already registered controls are ignored, so attaching twice subscribes the
			// events only once.
			if (control == null || _bindedControls.Contains(control))
				return;

			bool addFilter = _bindedControls.Count == 0;

			// A control without a handle is not listed yet; its HandleCreated event adds it later.
			if (control.IsHandleCreated)
				_bindedControls.Add(control);

			if (addEvents)
			{
				control.HandleCreated += Platform_HandleCreated;
				control.HandleDestroyed += Platform_HandleDestroyed;
			}

			// The filter is added only on the change from zero listed controls to at least one.
			if (addFilter && _bindedControls.Count > 0)
				Application.AddMessageFilter(this);
		}

		public void DetachControl(Control control)
        {
            // Detaching the control that owns the current gesture sends a synthetic cancel for
            // every tracked pointer to the subscriber before the IDs are cleared.
            if (PointerCaptureControl == control)
            {
                foreach (var id in _pointerIds)
                {
                    var cancelMsg = MessageHelper.CreatePointerCanceledMessage(IntPtr.Zero, id);
                    SendMessage(ref cancelMsg);
                }
                PointerCaptureControl = null;
                _pointerIds.Clear();
            }

            // With no listed controls the filter is already removed.
            if (_bindedControls.Count == 0)
                return;

            if (control != null)
            {
                control.HandleCreated -= Platform_HandleCreated;
                control.HandleDestroyed -= Platform_HandleDestroyed;
                _bindedControls.Remove(control);
            }

            if (_bindedControls.Count == 0)
                Application.RemoveMessageFilter(this);
        }
		#endregion methods

		#region check Invoke
		private void OnCheckTouchTimer(object sender, EventArgs e)
		{
			var t = sender as Timer;
			// A tick from a timer whose field StopTimer has already cleared stops and disposes
			// that timer.
			if (_touchCheckTimer == null && t != null)
			{
				t.Stop();
				t.Dispose();
			}
			else
				StopTimerIfTouchUp();
		}

		private void ResetTimer()
		{
			_touchCheckTimer = new Timer();
			_touchCheckTimer.Interval = 300;
			_touchCheckTimer.Tick += OnCheckTouchTimer;
			_touchCheckTimer.Start();
		}

		private void StopTimer()
		{
			if (_touchCheckTimer != null)
			{
				_touchCheckTimer.Tick -= OnCheckTouchTimer;
				_touchCheckTimer.Stop();
				_touchCheckTimer.Dispose();
				_touchCheckTimer = null;
			}
		}
		private void StopTimerIfTouchUp()
		{
			for (int i = 0; i < _pointerIds.Count; i++)
			{
				var pid = this._pointerIds[i];
				var info = new User32.POINTER_INFO();
				User32.GetPointerInfo((uint)pid, out info);
				// A pointer counts as gone when it is a touch no longer in contact, when
				// GetPointerInfo reports no pointer type, or when the capture control is disposed.
				// The index steps back after RemoveAt so the next ID is not skipped.
				if ((info.pointerType == User32.POINTER_INPUT_TYPE.PT_TOUCH && (info.pointerFlags & User32.PointerFlags.POINTER_FLAG_INCONTACT) == 0) ||
					info.pointerType == User32.POINTER_INPUT_TYPE.PT_NONE ||
					_pointerCaptureControl.IsDisposed)
				{
					this._pointerIds.RemoveAt(i);
					i--;

					// The cancel targets the capture control's window, or a zero handle once that
					// control is disposed.
					var m = MessageHelper.CreatePointerCanceledMessage(_pointerCaptureControl.IsDisposed ? IntPtr.Zero : _pointerCaptureControl.Handle, pid);
					SendMessage(ref m);
				}
			}

			// With no IDs left the gesture ends and polling stops.
			if (this._pointerIds.Count == 0)
			{
				PointerCaptureControl = null;
				_messageHandler.ClearCatches();
				StopTimer();
			}
		}
		#endregion

		#region IDisposable Support
		public void Dispose()
        {
            // Removes the filter and unsubscribes the handle events of every listed control.
            Application.RemoveMessageFilter(this);
            foreach (var c in _bindedControls)
            {
                c.HandleCreated -= Platform_HandleCreated;
                c.HandleDestroyed -= Platform_HandleDestroyed;
            }
        }
		#endregion

		/// <summary>
		/// Per-gesture bookkeeping: counts pointers down per control, keeps a ControlNativeWindow
		/// for the first pointer on each window, and marks pointers whose up was already handled so
		/// an up seen on both the filter path and the native-window path is forwarded once.
		/// </summary>
		private class MessageManager : IWndProcHooker
		{
			private GlobeTouchEventsHooker _owner;
			private int _updateCount;
			private int _handledUpdateCount;
			private Dictionary<PointerID, ControlNativeWindow> _nativeWindows = new Dictionary<PointerID, ControlNativeWindow>();
			private Dictionary<Control, int> _controlPointerCounts = new Dictionary<Control, int>();
			private List<PointerID> _releasedPointers = new List<PointerID>();

			public MessageManager(GlobeTouchEventsHooker owner)
			{
				_owner = owner;
			}

			public void ClearCatches()
			{
				foreach (var window in _nativeWindows.Values)
				{
					window.DetachHandle();
				}
				_nativeWindows.Clear();
				_controlPointerCounts.Clear();
				_releasedPointers.Clear();
			}

			public void PointerDown(Message msg)
			{
				var control = Control.FromChildHandle(msg.HWnd);
				int id = User32.GetPointerID(msg.WParam);
				var pointer = new PointerID(msg.HWnd, id);

				if (!_controlPointerCounts.ContainsKey(control))
					_controlPointerCounts[control] = 1;
				else
					_controlPointerCounts[control]++;

				// A native window is created only for the first pointer on a window handle; later
				// pointers on that handle use the existing one.
				if (CountHandles(msg.HWnd) <= 0)
				{
					var window = new ControlNativeWindow(msg.HWnd, this);
					_nativeWindows[pointer] = window;
				}

				_handledUpdateCount = 0;
				// A new down for the same window and ID clears a stale released mark.
				if (_releasedPointers.Contains(pointer))
					_releasedPointers.Remove(pointer);
			}

			public void PointerUpdate(Message msg)
			{
				_updateCount++;
			}

			private int CountHandles(IntPtr handle)
			{
				int count = 0;
				foreach (var pointer in _nativeWindows.Keys)
				{
					if (pointer.Handle == handle)
						count++;
				}
				return count;
			}

			private void DetachNativeWindow(PointerID pointer)
			{
				ControlNativeWindow window;
				if (_nativeWindows.TryGetValue(pointer, out window))
					window.DetachHandle();
			}

			private void Release(PointerID pointer)
			{
				DetachNativeWindow(pointer);
				var control = Control.FromChildHandle(pointer.Handle);
				if (control != null && _controlPointerCounts.ContainsKey(control))
				{
					// The entry is removed instead of kept at zero, so ContainsKey means the
					// control still has pointers down.
					if (_controlPointerCounts[control] == 1)
					{
						_controlPointerCounts.Remove(control);
						return;
					}
					_controlPointerCounts[control]--;
				}
			}

			public bool PointerUp(Message msg)
			{
				int id = User32.GetPointerID(msg.WParam);
				var pointer = new PointerID(msg.HWnd, id);
				if (_releasedPointers.Contains(pointer))
				{
					_releasedPointers.Remove(pointer);
					return true;
				}

				_releasedPointers.Add(pointer);
				Release(pointer);
				return false;
			}

			public bool PreProcessWndProc(ref Message m)
			{
				if (m.Msg == WM_NCPOINTERDOWN || m.Msg == WM_NCPOINTERUP || m.Msg == WM_NCPOINTERUPDATE)
				{
					// Non-client pointer messages on a single-line TextBox are rewritten to their
					// client equivalents first, so they follow the client branches below.
					var textBox = Control.FromChildHandle(m.HWnd) as TextBox;
					if (textBox != null && !textBox.Multiline)
					{
						if (m.Msg == WM_NCPOINTERDOWN)
							m.Msg = WM_POINTERDOWN;
						else if (m.Msg == WM_NCPOINTERUPDATE)
							m.Msg = WM_POINTERUPDATE;
						else if (m.Msg == WM_NCPOINTERUP)
							m.Msg = WM_POINTERUP;
					}
				}

				int id = User32.GetPointerID(m.WParam);
				var pointer = new PointerID(m.HWnd, id);

				if (m.Msg == WM_POINTERUP || m.Msg == WM_NCPOINTERUP)
				{
					var control = Control.FromChildHandle(m.HWnd);
					if (_releasedPointers.Contains(pointer))
					{
						_releasedPointers.Remove(pointer);
					}
					else if (_nativeWindows.ContainsKey(pointer) || _controlPointerCounts.ContainsKey(control))
					{
						_releasedPointers.Add(pointer);
						Release(pointer);
						return _owner.SendMessage(ref m);
					}
				}
				else if (m.Msg == WM_POINTERUPDATE)
				{
					// Forwards only updates PreFilterMessage did not count; e.g. with both
					// counters at 5, a filter update makes 6 and the increment here also gives 6,
					// so it is not forwarded, while an update seen only here gives 6 against 5, is
					// forwarded and resets this counter to 5.
					_handledUpdateCount++;
					if (_handledUpdateCount != _updateCount)
					{
						_handledUpdateCount = _updateCount;
						return _owner.SendMessage(ref m);
					}
				}
				else
				{
					// Gesture-status queries and gesture notifications are always forwarded.
					if (m.Msg == WM_TABLET_QUERYSYSTEMGESTURESTATUS)
						return _owner.SendMessage(ref m);

					if (m.Msg == WM_GESTURENOTIFY)
						return _owner.SendMessage(ref m);

					if (m.Msg == WM_POINTERDOWN || m.Msg == WM_NCPOINTERDOWN)
					{
						if (_releasedPointers.Contains(pointer))
							_releasedPointers.Remove(pointer);
					}
				}

				return false;
			}

			public void PostProcessWndProc(Message m, bool handled)
			{
				// Only gesture notifications are reported back after processing.
				if (m.Msg == WM_GESTURENOTIFY)
					_owner.SendMessage(m, handled);
			}

			/// <summary>
			/// Key for the tables: equal when both window handle and pointer ID match; the hash
			/// XORs the handle converted by IntPtrHelper.ToInt32Unsafe with the ID.
			/// </summary>
			private class PointerID
			{
				private IntPtr _handle;
				private int _id;

				public PointerID(IntPtr handle, int pointerID)
				{
					Handle = handle;
					ID = pointerID;
				}

				public IntPtr Handle
				{
					get { return _handle; }
					private set { _handle = value; }
				}

				public int ID
				{
					get { return _id; }
					private set { _id = value; }
				}

				public override bool Equals(object obj)
				{
					var other = obj as PointerID;
					return other != null && Handle == other.Handle && ID == other.ID;
				}

				public override int GetHashCode()
				{
					return IntPtrHelper.ToInt32Unsafe(Handle) ^ ID;
				}

				public override string ToString()
				{
					return "Handle: " + Handle.ToString() + ", Id: " + ID;
				}
			}
		}
	}

    internal static class MessageHelper
    {
		/// <summary>
		/// Message number of the synthetic cancel; the pointer ID travels in WParam and
		/// GetPointerIdByPointerCanceled reads it back.
		/// </summary>
		public const int WM_UserPointerCanceled = 0x04fa;

		public static Message CreatePointerCanceledMessage(IntPtr handle, int id)
		{
			var m = new Message();
			m.HWnd = handle;
			m.Msg = WM_UserPointerCanceled;
			m.WParam = (IntPtr)id;
			return m;
		}

        public static int GetPointerIdByPointerCanceled(Message m)
        {
            return m.WParam.ToInt32Unsafe();
        }
    }
}
