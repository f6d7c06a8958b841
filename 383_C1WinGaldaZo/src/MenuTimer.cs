/*
 * Delays opening a menu item's drop-down until the system menu show delay has passed, so that
 * hovering across menu items does not open each submenu at once. Transition records the target
 * item and starts the timer. The tick, or a Transition(null) call, runs EndTransition, which
 * closes every popup stacked above the item's own popup form unless the item is a menu that is
 * already dropped down. The tick then opens the item's drop-down if the item is a menu that is
 * visible and enabled and is hosted in a live, visible control.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
    internal class MenuTimer : IDisposable
    {
        #region Constructor
        private Timer _timer = new Timer();
        private XInputElement _currentItem;
        /// <summary>
        /// Set by Transition; EndTransition closes popups only while this is set, and then clears
        /// it.
        /// </summary>
        private bool _inTransition;

        public MenuTimer()
        {
            _timer.Tick += new EventHandler(OnTick);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Tick -= new EventHandler(OnTick);
                _timer.Dispose();
                _timer = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Timer
        /// <summary>
        /// A null target ends the wait at once and closes popups above the current item's form.
        /// Passing the same item again leaves the running timer untouched.
        /// </summary>
        public void Transition(XInputElement toItem)
        {
            if (toItem == null)
            {
                EndTransition();
                return;
            }
            if (_currentItem != toItem)
                StartCore(toItem);
            _inTransition = true;
        }

        private void StartCore(XInputElement item)
        {
            CancelCore();
            if (item != null)
            {
                _currentItem = item;
                // Uses the system menu delay with a 100 ms floor: a 400 ms setting gives 400, and
                // a 0 setting gives 100.
                _timer.Interval = Math.Max(100, SystemInformation.MenuShowDelay);
                _timer.Enabled = true;
            }
        }

        private void CancelCore()
        {
            _timer.Enabled = false;
            _currentItem = null;
        }

        private XInputElement EndTransition()
        {
            XInputElement item = _currentItem;
            CancelCore();
            if (_inTransition)
            {
                _inTransition = false;
                XInputMenu menu = item as XInputMenu;
                if (item != null && (menu == null || !menu.DroppedDown))
                {
                    BasePopupForm popup = item.HostPopupForm;
                    // Closes the topmost popup again and again until the item's own host form, or
                    // no form at all, is on top.
                    while (true)
                    {
                        BasePopupForm top = BasePopupForm.TopForm;
                        if (top == null || top == popup)
                            break;
                        top.ClosePopup();
                    }
                }
            }
            return item;
        }

        private void OnTick(object sender, EventArgs e)
        {
            XInputElement item = EndTransition();
            if (item != null)
            {
                if (item.IsVisible && item.Enabled)
                {
                    Control control = item.HostControl;
                    if (control != null && !control.IsDisposed && control.Visible)
                    {
                        XInputMenu menu = item as XInputMenu;
                        if (menu != null && !menu.DroppedDown)
                            menu.ClickDropDown();
                    }
                }
            }
        }
        #endregion
    }
}
