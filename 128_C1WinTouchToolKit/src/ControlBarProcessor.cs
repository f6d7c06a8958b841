/*
 * Builds and manages the control bars of one form. After the form is shown, a 300 ms timer builds,
 * for each bar with Content, a ControlBarForm and a new content instance, registers their handles
 * with a WindowsActivateManager, turns off Selectable on leaf controls, then attaches and shows
 * the bar. Closing the form, or DetachToControl, stops the timer, releases the activation manager
 * and detaches the bars. It also keeps the list of pressed pointer ids that bars check before a
 * drag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.TouchToolKit;

namespace C1.Win.TouchToolKit
{
    class ControlBarProcessor
    {
        private Form _ownerForm;
        private WindowsActivateManager _activateManager;
        private Timer _showControlBarTimer;

        private List<ControlBar> _controlBars = new List<ControlBar>();
        /// <summary>
        /// These are the pointer ids currently pressed on any bar of this form. AddFinger does not
        /// check for duplicates.
        /// </summary>
        private List<uint> _fingerIdList = new List<uint>();

        public ControlBarProcessor()
        {
        }

        public void AttachToControl(Form ownerForm)
        {
            _ownerForm = ownerForm;
            if (_ownerForm != null)
            {
                // A form that is already visible has already raised Shown, so the handler is
                // called directly instead of waiting for the event.
                if (_ownerForm.Visible)
                {
                    _ownerForm_Shown(this, new EventArgs());
                }
                else
                {
                    _ownerForm.Shown += new EventHandler(_ownerForm_Shown);
                }
                _ownerForm.FormClosing += new FormClosingEventHandler(_ownerForm_FormClosing);
            }
        }

        public void DetachToControl()
        {
            StopShowControlBarTimer();

            // Only bars with Content were built and attached, so only those are detached.
            foreach (ControlBar controlBar in _controlBars)
            {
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
                // Removing a handler that was never added does nothing, so this also covers a form
                // that was visible at attach time.
                _ownerForm.Shown -= new EventHandler(_ownerForm_Shown);
                _ownerForm.FormClosing -= new FormClosingEventHandler(_ownerForm_FormClosing);
                _ownerForm = null;
            }
        }

        public List<ControlBar> ControlBars
        {
            get { return _controlBars; }
        }

        public void AddFinger(uint id)
        {
            _fingerIdList.Add(id);
        }

        public void RemoveFinger(uint id)
        {
            // Every copy of the id is removed. The i-- checks the same index again after the list
            // shifts. For example, removing 3 from [3,5,3] leaves [5].
            for (int i = 0; i < _fingerIdList.Count; i++)
            {
                if (_fingerIdList[i] == id)
                {
                    _fingerIdList.RemoveAt(i);
                    i--;
                }
            }
        }

        public bool CheckFinger(uint id)
        {
            // This is true only when exactly one pointer is down, whatever the id passed in.
            if (_fingerIdList.Count == 1)
                return true;

            return false;
        }

        private void _ownerForm_Shown(object sender, EventArgs e)
        {
            // The delay is needed because the bars cannot be shown right when the form loads. The
            // timer runs only once, because its Tick stops and disposes it first.
            _showControlBarTimer = new Timer();
            //when form load, ControlBar cant show immediately
            _showControlBarTimer.Interval = 300;
            _showControlBarTimer.Tick += new EventHandler(_showControlBarTimer_Tick);
            _showControlBarTimer.Start();
        }

        private void _showControlBarTimer_Tick(object sender, EventArgs e)
        {
            StopShowControlBarTimer();

            // A new manager is created on each build and the owner handle is registered with it.
            // Each bar window handle is added in the loop below.
            _activateManager = new WindowsActivateManager();
            _activateManager.Register(_ownerForm.Handle);
            foreach (ControlBar controlBar in _controlBars)
            {
                if (controlBar.Content != null)
                {

                    controlBar.Form = new ControlBarForm();
                    // Each build creates a fresh content instance from the Content type.
                    // DetachToControl disposes it again.
                    controlBar.UserControl = (UserControl)Activator.CreateInstance(controlBar.Content);
                    _activateManager.Register(controlBar.Form.Handle);
                    // Focus styles are changed before the bar is attached and shown.
                    SetStyle(controlBar.UserControl);
                    controlBar.AttachToControl(this, _ownerForm);
                    controlBar.Show();
                }
            }
        }

        private void StopShowControlBarTimer()
        {
            if (_showControlBarTimer != null)
            {
                _showControlBarTimer.Stop();
                _showControlBarTimer.Dispose();
                _showControlBarTimer = null;
            }
        }

        /// <summary>
        /// Tears down the timer, manager and bars like DetachToControl, but keeps the form's Shown
        /// and FormClosing handlers and the _ownerForm reference.
        /// </summary>
        private void _ownerForm_FormClosing(object sender, EventArgs e)
        {
            StopShowControlBarTimer();

            if (_activateManager != null)
            {
                _activateManager.UnregisterAll();
                _activateManager.Dispose();
                _activateManager = null;
            }

            foreach (ControlBar controlBar in _controlBars)
            {
                if (controlBar.Content != null)
                {
                    controlBar.DetachToControl();
                }
            }
        }

        /// <summary>
        /// Walks the control tree recursively. On each control without children it calls the
        /// protected Control.SetStyle through reflection to turn off ControlStyles.Selectable, so
        /// those controls cannot take focus. Containers are walked into but not changed themselves,
        /// and any failure of the reflection call is skipped.
        /// </summary>
        private void SetStyle(Control owner)
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            foreach (Control c in owner.Controls)
            {
                if (c.HasChildren)
                {
                    SetStyle(c);
                }
                else
                {
                    try
                    {
                        c.GetType().GetMethod("SetStyle", flags).Invoke(c, new object[] { ControlStyles.Selectable, false });
                    }
                    catch
                    { }
                }
            }
        }
    }
}
