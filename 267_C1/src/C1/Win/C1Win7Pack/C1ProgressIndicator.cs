/*
 * Mirrors a taskbar button's progress bar by keeping state, value and maximum locally and pushing
 * them to the native progress API through the owner's window handle. Pushes happen only while the
 * indicator is shown and the owner reports it is registered. Show and Hide toggle visibility,
 * while the owner calls Reapply when its window starts working and ResetTaskbarState when it
 * stops, so the native bar is rebuilt from the stored fields after a handle change.
 */
namespace C1.Win.C1Win7Pack
{
    using System;
    using System.ComponentModel;
    using C1.Win.C1Win7Pack.Localization;

    /// <summary>
    /// Represents a progress indicator in the taskbar button.
    /// </summary>
    public class C1ProgressIndicator
    {
        private C1TaskbarButton _owner;
        private int _value;
        private bool _visible;
        private TaskbarProgressState _state = TaskbarProgressState.Normal;
        private int _maximum = 100;

        internal C1ProgressIndicator(C1TaskbarButton owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets a value indicating the <see cref="C1TaskbarButton"/> that owns this instance.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1TaskbarButton Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the progress indicator is displayed in the taskbar button.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Visible
        {
            get 
            {
                return _visible;
            }
        }

        /// <summary>
        /// Gets or sets the type and state of the progress indicator.
        /// </summary>
        [C1Description("C1ProgressIndicator.State", "Specifies the type and state of the progress indicator.")]
        [DefaultValue(TaskbarProgressState.Normal)]
        [NotifyParentProperty(true)]
        public TaskbarProgressState State
        {
            get
            {
                return _state;
            }
            set
            {
                ValidationHelper.ThrowIfNotDefined(value, typeof(TaskbarProgressState));
                if (_state != value)
                {
                    // Captured before overwriting because SetValue sends nothing while the state
                    // is Indeterminate; leaving that state needs the stored value resent, e.g.
                    // Indeterminate to Normal with Value 40 and Maximum 100 sends the state, then
                    // 40/100.
                    bool indeterminate = _state == TaskbarProgressState.Indeterminate;
                    _state = value;
                    if (_visible && _owner.IsRegistered)
                    {
                        SetState((Mode)_state);
                        if (indeterminate)
                            SetValue();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the current value of the progress indicator.
        /// </summary>
        [C1Description("C1ProgressIndicator.Value", "Specifies the current value of the progress indicator.")]
        [DefaultValue(0)]
        [NotifyParentProperty(true)]
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (value < 0) ValidationHelper.ThrowIfBelowMinimum("Value", value, 0);
                // Value is not clamped against Maximum; both are stored and sent as given, so
                // Value may exceed Maximum.
                if (_value != value)
                {
                    _value = value;
                    if (_visible && _owner.IsRegistered)
                        SetValue();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value the progress indicator will have when the operation is complete.
        /// </summary>
        [C1Description("C1ProgressIndicator.Maximum", "The value the progress indicator will have when the operation is complete.")]
        [DefaultValue(100)]
        [NotifyParentProperty(true)]
        public int Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                if (value < 0) ValidationHelper.ThrowIfBelowMinimum("Maximum", value, 0);
                if (_maximum != value)
                {
                    // A changed Maximum resends the current Value with it, so the fraction shown
                    // follows at once, e.g. Value 30 goes from 30/100 to 30/60.
                    _maximum = value;
                    if (_visible && _owner.IsRegistered)
                        SetValue();
                }
            }
        }

        /// <summary>
        /// Shows the progress indicator on the taskbar button.
        /// </summary>
        public void Show()
        {
            // On an unsupported platform Show does nothing and Visible stays false. If the owner
            // is not registered yet, only the flag is set and the owner's later Reapply pushes
            // state and value.
            if (!_visible && C1TaskbarButton.IsPlatformSupported)
            {
                _visible = true;
                if (_owner.IsRegistered)
                {
                    SetState((Mode)_state);
                    SetValue();
                }
            }
        }
        
        /// <summary>
        /// Hides the progress indicator on the taskbar button.
        /// </summary>
        public void Hide()
        {
            if (_visible)
            {
                // The stored state, value and maximum are kept, so a later Show restores the same
                // bar.
                _visible = false;
                if (_owner.IsRegistered)
                    SetState(Mode.Zero);
            }
        }

        /// <summary>
        /// No IsRegistered check here: the owner sets its working flag before calling this.
        /// </summary>
        internal void Reapply()
        {
            if (_visible)
            {
                SetState((Mode)_state);
                SetValue();
            }
        }

        /// <summary>
        /// Clears only the native bar and leaves _visible set, so the next Reapply after a new
        /// handle shows the bar again.
        /// </summary>
        internal void ResetTaskbarState()
        {
            if (_visible)
                SetState(Mode.Zero);
        }

        private void SetState(Mode state)
        {
            IntPtr hwnd = _owner.WindowHandle;
            // Without a window handle the call is skipped and only the fields keep the setting.
            if (hwnd != IntPtr.Zero)
            {
                TaskbarNative.NativeProgressApi.SetProgressState(hwnd, state);
            }
        }

        private void SetValue()
        {
            if (_state != TaskbarProgressState.Indeterminate)
            {
                IntPtr hwnd = _owner.WindowHandle;
                if (hwnd != IntPtr.Zero)
                {
                    // Both fields are non-negative here because the setters check for values below
                    // zero.
                    TaskbarNative.NativeProgressApi.SetProgressValue(hwnd, Convert.ToUInt32(_value), Convert.ToUInt32(_maximum));
                }
            }
        }
    }
}
