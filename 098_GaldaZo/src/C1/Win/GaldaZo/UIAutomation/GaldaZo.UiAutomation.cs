/*
 * Base provider that maps a WinForms Control onto the UI Automation fragment and simple provider
 * interfaces. Attach subscribes to the control's focus, visibility and enabled events and turns
 * each into an automation event or property change; Detach removes them. GetPropertyValue answers
 * the shared properties from the live control, while subclasses answer ControlType and patterns
 * before deferring to it. Navigation, runtime id, fragment root and embedded roots default to null
 * unless a subclass overrides them.
 */
using System;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using System.Windows.Forms;
using System.Windows;
using System.ComponentModel;
using C1.Win.Accessibility;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo.UIAutomation
{
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class UiaControl :
        IRawElementProviderFragment, 
        IRawElementProviderSimple
    {
        private Control _ctrl;
        /// <summary>
        /// A null control is rejected here with a plain Exception carrying
        /// Strings.MiscStrings.NullParameter, so _ctrl is set for the provider's whole life.
        /// </summary>
        internal UiaControl(Control ctrl)
        {
            if (ctrl == null)
            {
                throw new Exception(Strings.MiscStrings.NullParameter);
            }

            _ctrl = ctrl;
        }
        /// <summary>
        /// The flag is set before subscribing. Subclasses check it, add their own handlers, and
        /// then call this method. The flag is never cleared, so Attach subscribes at most once per
        /// provider, even after Detach.
        /// </summary>
        internal virtual void Attach()
        {
            if (isAttached)
            {
                return;
            }

            isAttached = true;

            _ctrl.LostFocus += OnFocusHandler;
            _ctrl.GotFocus += OnFocusHandler;
            _ctrl.VisibleChanged += OnVisibleChanged;
            _ctrl.EnabledChanged += OnEnabledChanged;

            // raise name property
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.NameProperty, null, _ctrl.Name));
        }
        /// <summary>
        /// Removes the same four handlers Attach added and then marks the provider detached. Any
        /// later call returns early.
        /// </summary>
        internal virtual void Detach()
        {
            if (isDetached)
            {
                return;
            }

            _ctrl.LostFocus -= OnFocusHandler;
            _ctrl.GotFocus -= OnFocusHandler;
            _ctrl.VisibleChanged -= OnVisibleChanged;
            _ctrl.EnabledChanged -= OnEnabledChanged;

            isDetached = true;
        }
        /// <summary>
        /// The old value is taken as the negation of the new one. For example, a control that
        /// becomes disabled reports IsEnabled going from true to false.
        /// </summary>
        private void OnEnabledChanged(object sender, EventArgs e)
        {
            var value = (sender as Control).Enabled;
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(
                AutomationElementIdentifiers.IsEnabledProperty, 
                !value, 
                value));
        }
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            // IsOffscreen is the inverse of Visible, so the old value equals the new visibility.
            var value = (sender as Control).Visible;
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(
                AutomationElementIdentifiers.IsOffscreenProperty, 
                value, 
                !value));
        }

        /// <summary>
        /// Gaining and losing focus both raise the same AutomationFocusChangedEvent, with null
        /// arguments.
        /// </summary>
        private void OnFocusHandler(object sender, EventArgs e)
        {
            this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
        }

        #region ** IRawElementProviderFragment
        /// <summary>
        /// Unknown ids return null, which tells UI Automation the provider does not supply that
        /// property. IsOffscreen is simply the inverse of Visible, and ControlType is left to
        /// subclasses.
        /// </summary>
        public virtual object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
            {
                return BoundingRectangle;
            }
            else if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
            {
                return _ctrl.GetType().ToString();
            }
            else if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id
                || propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
            {
                return true;
            }
            else if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
            {
                return _ctrl.Enabled;
            }
            else if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            {
                return _ctrl.CanFocus;
            }
            else if (propertyId == AutomationElementIdentifiers.IsOffscreenProperty.Id)
            {
                return !_ctrl.Visible;
            }
            else if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return _ctrl.Name;
            }
            return null;
        }
        public abstract object GetPatternProvider(int patternId); 

        /// <summary>
        /// Moves WinForms focus to the control. If that succeeds, the resulting GotFocus raises the
        /// focus-changed event while attached.
        /// </summary>
        public virtual void SetFocus()
        {
            _ctrl.Focus();
        }

        /// <summary>
        /// These null defaults mean no embedded roots, runtime id or neighbours. NavigatorProvider
        /// overrides only GetEmbeddedFragmentRoots.
        /// </summary>
        public virtual IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }

        public virtual int[] GetRuntimeId()
        {
            return null;
        }

        public virtual IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            return null;
        }

        /// <summary>
        /// Control.Bounds is relative to the parent's client area, so the parent converts it to
        /// screen coordinates. Bounds (10,20,80,24) in a parent whose client origin is at screen
        /// (100,200) give (110,220,80,24). A control with no parent yields an empty rectangle at
        /// 0,0.
        /// </summary>
        public virtual Rect BoundingRectangle
        {
            get
            {
                if (_ctrl == null || _ctrl.Parent == null)
                {
                    return new Rect(0, 0, 0, 0);
                }
                var rc = _ctrl.Parent.RectangleToScreen(_ctrl.Bounds);
                var ret = new Rect(rc.X, rc.Y, rc.Width, rc.Height);
                return ret;
            }
        }

        /// <summary>
        /// Returns null once the control is disposed; otherwise it wraps the control's window
        /// handle. Reading Handle creates the window if it does not exist yet.
        /// </summary>
        public virtual IRawElementProviderSimple HostRawElementProvider
        {
            get
            {
                if (_ctrl == null || _ctrl.IsDisposed)
                {
                    return null;
                }

                return AutomationInteropProvider.HostProviderFromHandle(_ctrl.Handle);
            }
        }

        public virtual IRawElementProviderFragmentRoot FragmentRoot
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region ** IRawElementProviderSimple
        /// <summary>
        /// These are separate one-way flags: Attach sets isAttached, Detach sets isDetached, and
        /// neither is ever reset.
        /// </summary>
        private bool isAttached = false;
        private bool isDetached = false;
        internal bool IsAttached
        {
            get { return isAttached; }
            private set { isAttached = value; }
        }

        internal bool IsDetached
        {
            get { return isDetached; }
            private set { isDetached = value; }
        }

        /// <summary>
        /// Declares a server-side provider and asks UI Automation to follow COM threading rules
        /// when calling it.
        /// </summary>
        public virtual ProviderOptions ProviderOptions
        {
            get
            {
                return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
            }
        }
        #endregion
    }
}
