using System;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Nativewindow used by InputPanelControl. This class supports hidden control (Owner?)
    /// and control in another process(Handle?)
    /// </summary>
    internal class ControlNativeWindow : NativeWindow
    {
        private Control _owner;
        private IWndProcHooker _hooker;
        /// <summary>
        /// Set only when hooking a raw handle; stays zero when an owner control is used.
        /// </summary>
        private IntPtr _handle = IntPtr.Zero;
        private bool _detached;
        /// <summary>
        /// Tick count at detach time, used to give up waiting after 500 milliseconds.
        /// </summary>
        private int _tick;
        static FieldInfo _windowProcPtrField;

        // true: The native window is trying to re-attach the control,
        // but the new control object has not been created yet.
        private bool _waiting;

        /// <summary>
        /// Gets the control attached to this native window
        /// </summary>
        internal Control Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets the IWndProcHooker implementation attached to this native window
        /// </summary>
        internal IWndProcHooker Hooker
        {
            get { return _hooker; }
        }

        internal ControlNativeWindow(Control control, IWndProcHooker hooker)
        {
            _owner = control;
            _hooker = hooker;

            _handle = IntPtr.Zero;
            // If the handle already exists the event has passed, so attach right away before
            // subscribing.
            if (_owner.IsHandleCreated)
                OnOwnerHandleCreated(_owner, EventArgs.Empty);
            _owner.HandleCreated += new EventHandler(OnOwnerHandleCreated);
            _owner.HandleDestroyed += new EventHandler(OnOwnerHandleDestroyed);
        }

        internal ControlNativeWindow(IntPtr handle, IWndProcHooker hooker)
        {
            _owner = null;
            _handle = handle;
            _hooker = hooker;

            // No owner events exist for a raw handle, so attach once at construction.
            OnOwnerHandleCreated(this, EventArgs.Empty);
        }

        static FieldInfo WindowProcPtrField
        {
            get
            {
                if (_windowProcPtrField == null)
                    _windowProcPtrField = typeof(NativeWindow).GetField("windowProcPtr", BindingFlags.NonPublic | BindingFlags.Instance);
                return _windowProcPtrField;
            }
        }

        IntPtr WindowProcPtr
        {
            get
            {
                if (WindowProcPtrField != null)
                {
                    try
                    {
                        return (IntPtr)_windowProcPtrField.GetValue(this);
                    }
                    catch { }
                }
                return IntPtr.Zero;
            }
        }

        // Indicates the target control is attached by us.
        //  -- The GWPP(GWL_WNDPROC) is changed by us,
        bool IsWindowHooked()
        {
            IntPtr handle;

            if (this._owner != null && this._owner.IsHandleCreated && !this._owner.IsDisposed)
                handle = this._owner.Handle;
            else
                handle = this._handle;
            IntPtr currentWindowProc = User32.GetWindowLong(new HandleRef(this, handle), User32.GWL.WNDPROC);

            // Hooked only when the window's current procedure is this instance's own procedure; if
            // another hook was installed on top, releasing now would break that chain.
            return (WindowProcPtr != IntPtr.Zero) && (WindowProcPtr == currentWindowProc);
        }

        // This is typically called to detach the input panel from the control because the 'InputPanel' property changed.
        // The control may still live in the same process
        internal virtual void DetachHandle()
        {
            _detached = true;
            // Recorded so the idle handler can stop waiting after a timeout.
            _tick = Environment.TickCount;

            if (IsWindowHooked())
            {
                ReleaseWindowHandle();
            }
            else
            {
                // If the target control is not attached, we register a call back to check window status.
                // We need to know when the window's status meets this condition:
                // The window is not attached, and we are able to attach it.
                Application.Idle += new EventHandler(OnApplicationIdle);
            }
        }

        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // For WPF-Host, the AppWindow.WndProc is changed after the window is activated.
            if (IsWindowHooked() || Environment.TickCount - _tick > 500)
            {
                Application.Idle -= new EventHandler(OnApplicationIdle);
                ReleaseWindowHandle();

                // A new handle arrived while detached, so attach it now that the old one is
                // released.
                if (_waiting)
                {
                    _waiting = false;
                    AssignWindowHandle();
                }
            }
        }

        // called inside framework source
        internal virtual void OnOwnerHandleCreated(object sender, EventArgs e)
        {
            // While the old handle is still held, a new handle is only marked for later
            // attachment.
            if (_detached)
            {
                // We're waiting for the window to be released
                _waiting = true;
                return;
            }

            AssignWindowHandle();
        }

        // Try to create a native window for the target control.
        void AssignWindowHandle()
        {
            if (_owner != null)
                AssignHandle(_owner.Handle);
            else
                AssignHandle(_handle);
        }

        // Release the native window
        void ReleaseWindowHandle()
        {
            // Reset state
            _detached = false;

            try
            {
                ReleaseHandle();
            }
            catch { }
        }

        // called inside framework source
        internal virtual void OnOwnerHandleDestroyed(object sender, EventArgs e)
        {
            DetachHandle();
        }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // After detaching, messages pass straight through without reaching the hooker.
            if (_detached)
            {
                base.WndProc(ref m);
                return;
            }

            bool handled = _hooker.PreProcessWndProc(ref m);
            if (!handled)
                base.WndProc(ref m);
            // Post-processing runs for every message and is told whether the pre-processing
            // handled it.
            _hooker.PostProcessWndProc(m, handled);
        }
    }
}
