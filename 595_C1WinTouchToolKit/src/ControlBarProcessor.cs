/*
 * Owns the list of control bars for one form and creates their windows once that form has been
 * shown. When the form is shown, or immediately if it is already visible, a one-shot 300 ms timer
 * runs InitializeControlSizes. That method registers the form and each bar window with an
 * activation manager, creates each bar's content, makes its leaf controls non-focusable, then
 * attaches and shows the bar. FormClosing and DetachToControl both stop the timer, tear down the
 * manager and detach every bar that has content. The finger list lets each bar's drag react only
 * to single-finger touches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class ControlBarProcessor
    {
        #region Fields

        private List<ControlBar> c1ControlBars = new List<ControlBar>();

        /// <summary>
        /// Gets the control bars to process.
        /// </summary>
        public List<ControlBar> ControlBars
        {
            get { return c1ControlBars; }
        }

        private Form _ownerForm;
        private WindowsActivateManager _activateManager;
        private Timer controlBarInitializationTimer;
        List<uint> fingerIds = new List<uint>();

        #endregion

        #region Constructors

        public ControlBarProcessor()
        {
        }
        #endregion

        #region Public API
        /// <summary>
        /// Attaches.
        /// </summary>
        public void AttachToControl(Form ownerForm)
        {
            _ownerForm = ownerForm;

            if (_ownerForm != null)
            {
                // An already visible form will not raise Shown again, so initialization is started
                // directly.
                if (_ownerForm.Visible)
                {
                    Window_Shown(this,new EventArgs());
                }
                else
                {
                    _ownerForm.Shown += Window_Shown;
                }

                // Closing the form tears the bars down even if DetachToControl is never called.
                _ownerForm.FormClosing += _window_Closed;
            }
        }

        /// <summary>
        /// Dettaches.
        /// </summary>
        public void DetachToControl()
        {
            // The pending timer is stopped first, so bars are not created after detaching.
            CloseTimer();

            foreach (ControlBar controlBar in c1ControlBars)
            {
                // Only bars with content were created and attached, so only those are detached.
                if (controlBar.Content != null)
                {
                    controlBar.DetachToControl();
                }
            }

            if (_activateManager != null)
            {
                _activateManager.UnregisterAll();
                _activateManager.Dispose();
                _activateManager = null;
            }

            if (_ownerForm != null)
            {
                _ownerForm.Shown -= Window_Shown;
                _ownerForm.FormClosing -= _window_Closed;
                _ownerForm = null;
            }
        }

        public void AddFinger(uint id)
        {
            // Duplicates are kept; RemoveFinger removes all copies of an ID.
            fingerIds.Add(id);
        }

        public void RemoveFinger(uint id)
        {
            // Stepping k back after RemoveAt re-checks the element that moved into that slot; for
            // example, [3,3,5] with ID 3 becomes [5].
            for (int k = 0; k < fingerIds.Count; k++)
            {
                if (fingerIds[k] == id)
                {
                    fingerIds.RemoveAt(k);
                    k--;
                }
            }
        }

        public bool CheckFinger(uint id)
        {
            // True only when exactly one finger is down, regardless of which ID is asked about.
            if (fingerIds.Count == 1)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Private Implementation
        void Window_Shown(object sender, EventArgs e)
        {
            // The timer closes itself on its first tick, so the bars are built once, 300 ms after
            // the form is shown.
            controlBarInitializationTimer = new Timer();
            controlBarInitializationTimer.Interval = 300;
            controlBarInitializationTimer.Tick += InitializeControlSizes;
            controlBarInitializationTimer.Start();
        }

        void InitializeControlSizes(object sender, EventArgs e)
        {
            CloseTimer();
            
            // The owner form's handle is registered before the bar windows' handles.
            _activateManager = new WindowsActivateManager();
            _activateManager.Register(_ownerForm.Handle);

            Type type;

            foreach (ControlBar controlBar in c1ControlBars)
            {
                if (controlBar.Content == null)
                {
                    continue;
                }

                #region ControlBarForm
                controlBar.Form = new ControlBarForm();
                #endregion

                //create an instance of the content user control.
                type = controlBar.Content;
                // Relies on the UserControl type and parameterless constructor that the Content
                // setter checks.
                controlBar.UserControl = (UserControl)Activator.CreateInstance(type);
                _activateManager.Register(controlBar.Form.Handle);

                // Focus changes are removed before the content is shown, so tapping bar buttons
                // does not take focus from the owner form.
                ProcessControlBarControl(controlBar.UserControl);

                //initialize the controlBarControl.
                controlBar.AttachToControl(this, _ownerForm);
                // Must follow AttachToControl, because Show uses the owner form set there.
                controlBar.Show();
            }
        }
        private void CloseTimer()
        {
            if (controlBarInitializationTimer != null)
            {
                controlBarInitializationTimer.Stop();
                controlBarInitializationTimer.Dispose();
                controlBarInitializationTimer = null;
            }
        }

        void _window_Closed(object sender, EventArgs e)
        {
            CloseTimer();

            if (_activateManager != null)
            {
                _activateManager.UnregisterAll();
                _activateManager.Dispose();
                _activateManager = null;
            }

            foreach (ControlBar controlBar in c1ControlBars)
            {
                if (controlBar.Content != null)
                {
                    controlBar.DetachToControl();
                }
            }
        }

        /// <summary>
        /// Only leaf controls are changed; containers that have children are recursed into but keep
        /// their own styles.
        /// </summary>
        private void ProcessControlBarControl(Control owner)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            foreach (Control control in owner.Controls)
            {
                if (control.HasChildren)
                {
                    ProcessControlBarControl(control);
                }
                else
                {
                    try
                    {
                        // SetStyle is protected on Control, so it is called through reflection;
                        // clearing Selectable stops the control from taking focus, and any failure
                        // leaves that control unchanged.
                        control.GetType().GetMethod("SetStyle", flags).Invoke(control, new object[] { ControlStyles.Selectable, false });
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion

    }
}
