/*
 * Opens a drop-down item's popup after the system menu-show delay, the way cascading menus open on
 * hover. RequestOpen records the target and starts one timer. A later request for the same target
 * keeps the running countdown, while a request for another target restarts it. When the timer
 * fires, or when RequestOpen(null) is called, TakePending stops the timer and closes stacked
 * popups above the target's own popup. The tick then opens the target, but only if it is still
 * visible, enabled and hosted in a live, visible control.
 */
namespace C1.Win.GaldaZo { using System; using System.Windows.Forms;


    internal class DropDownOpenTimer : IDisposable {
        private DropDownElement2 pendingButton;
        private bool openRequested;
        private Timer timer = new Timer();

        public DropDownOpenTimer() {
            timer.Tick += new EventHandler(this.Timer_Tick);
        }

        public void RequestOpen(DropDownElement2 button) {
            if (button == null) {
                this.TakePending();
            }
            else {
                // A repeat request for the target already waiting does not restart the countdown,
                // so continued hovering still opens it on time.
                if (this.pendingButton != button)
                    this.StartTimer(button);
                this.openRequested = true;
            }
        }

        private void StartTimer(DropDownElement2 button) {
            this.StopTimer();
            
            if (button != null) {
                this.pendingButton = button;
                
                // Never shorter than 100 ms: a MenuShowDelay of 400 gives 400 ms, and a delay of 0
                // gives 100 ms.
                this.timer.Interval = Math.Max(100, SystemInformation.MenuShowDelay);
                
                this.timer.Enabled = true;
            }
        }

        private void StopTimer() {
            this.timer.Enabled = false;
            this.pendingButton = null;
        }

        private DropDownElement2 TakePending() {
            DropDownElement2 t = this.pendingButton;
            
            this.StopTimer();
            
            // Popups are closed only if an open was requested, and the target must not already be
            // dropped down. Each pass closes the active popup until none is left or the target's
            // own popup is active; the loop relies on CloseDefault changing ActivePopup.
            if (this.openRequested) {
                this.openRequested = false;
                DropDownItemElement z = t as DropDownItemElement;
                if (t != null) {
                    if (z == null || !z.DroppedDown) {
                        DropDownPopupForm dock = t.Popup;

                        while (true) {
                            DropDownPopupForm d = DropDownPopupForm.ActivePopup;
                            
                            if (d == null || d == dock)
                                break;
                            else
                                d.CloseDefault();
                        }
                    }
                }
            }
            return t;
        }

        private void Timer_Tick(object sender, EventArgs e) {
            DropDownElement2 t = this.TakePending();
            
            if (t != null && t.IsVisible && t.Enabled) {
                Control h = t.HostControl;
                if (h != null && !h.IsDisposed && h.Visible) {
                    DropDownItemElement z = t as DropDownItemElement;
                    
                    if (z != null) {
                        // A target that is already dropped down is not clicked again.
                        if (!z.DroppedDown) {
                            z.ClickDropDown();
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Unhooks the tick handler before disposing the timer, so a pending tick cannot reach this
        /// object afterwards.
        /// </summary>
        protected virtual void  Dispose(bool disposing) {

            if( disposing ) {
                //  Dispose of managed resources here
                timer.Tick -= new EventHandler(this.Timer_Tick);
                timer.Dispose();
                timer = null;
            }
        }       

        public  void    Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
