/*
 * A design-time variant of MenuPopup that shows a menu drop-down inside a form designer and keeps
 * it in step with designer state. The constructor takes the designer host, selection,
 * component-change and designer-event services from the owner bar's site. A selection change away
 * from the menu, removal of the owner bar, or a switch of active designer each lead to closing the
 * popup. Unplug both closes it and detaches every handler. Most mouse, key and activation
 * overrides are emptied or routed to BarDesignerUtil so runtime menu behaviour does not run, while
 * MenuPopup's window-message handling still applies.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix.Design
{
    internal class MenuPopupDesign : MenuPopup
    {
        #region Variables
        private ISelectionService _selectionService = null;
        private IComponentChangeService _ccs = null;
        private IDesignerEventService _des = null;

        private Control _designedControl = null;
        private IBarHost _bar = null;
        #endregion

        /// <summary>
        /// constructor for popups in menubars
        /// </summary>
        public MenuPopupDesign(CommandBarController barAddIn, CalviNixLink cl, Point pscreen)
            : base(barAddIn, cl, pscreen)
        {
            // Relies on the owner bar being sited. The master form and Owner come from the form
            // that contains the designed root control.
            _bar = _barAddIn.OwnerBar;
            IDesignerHost dh = _bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (dh != null)
            {
                _designedControl = dh.RootComponent as Control;
                if (_designedControl != null)
                {
                    _barAddIn.OwnerBar.MasterForm = _designedControl.FindForm();

                    Owner = _barAddIn.OwnerBar.MasterForm;

                    // A root control with no containing form leaves Owner null, so TopMost is set
                    // instead.
                    if (Owner == null)
                    {
                        TopMost = true;
                    }
                }
            }

            _selectionService = _bar.Site.GetService(typeof(ISelectionService)) as ISelectionService;
            if (_selectionService != null)
                _selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);

            _ccs = _bar.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService;
            if (_ccs != null)
                _ccs.ComponentRemoving += new System.ComponentModel.Design.ComponentEventHandler(OnComponentRemoving);

            _des = _bar.Site.GetService(typeof(System.ComponentModel.Design.IDesignerEventService)) as System.ComponentModel.Design.IDesignerEventService;
            if (_des != null)
                _des.ActiveDesignerChanged += new ActiveDesignerEventHandler(OnActiveDesignerChanged);
        }

        protected override void Dispose(bool disposing)
        {
            // Unplug runs before the base dispose, so handlers are detached before the form itself
            // is released.
            Unplug();
            base.Dispose(disposing);
        }

        private void Unplug()
        {
            // A popup that is already closing is not closed again. If the owner bar is still in
            // the popup stack, its controller closes child popups and deactivates the bar;
            // otherwise the popup closes itself.
            if (!this.IsClosing)
            {
                if (PopupStack.Instance.Contains2(_barAddIn.OwnerBar))
                {
                    _barAddIn.CloseOwnChildren();
                    _barAddIn.OwnerBar.SetActive(false);
                }
                else
                    Close();
            }

            // Handlers are detached in every case and the service fields cleared, so a later
            // Unplug finds nothing left to unhook.
            if (_selectionService != null)
                _selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);

            _selectionService = null;

            if (_ccs != null)
                _ccs.ComponentRemoving -= new System.ComponentModel.Design.ComponentEventHandler(OnComponentRemoving);
            _ccs = null;

            if (_des != null)
                _des.ActiveDesignerChanged -= new ActiveDesignerEventHandler(OnActiveDesignerChanged);
            _des = null;

        }

        #region Override

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Clears the same extended-style bits that MenuPopup's CreateParams may add,
                // including the one it labels WS_EX_TOPMOST.
                cp.ExStyle &= ~0x08000008;
                return cp;
            }
        }

        protected override bool DrawShadow
        {
            get
            {
                // Shadows are off at design time, so neither the layered shadow window nor the
                // shadow region is used.
                return false;
            }
        }

        protected override bool ShowTab
        {
            get
            {
                // At design time no tab joins the drop-down to its parent link.
                return false;
            }
        }

        #endregion

        #region Handled events
        private void OnComponentRemoving(object sender, ComponentEventArgs e)
        {
            // Unplugs when the owner bar itself is about to be removed from the design.
            if (e.Component == _barAddIn.OwnerBar)
                Unplug();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // While the bar's designer holds the primary selection, the popup stays open and
            // nothing changes.
            IBarDesigner d = _barAddIn.OwnerBar.BarDesigner;
            if (d != null && d.BarHasPrimarySelection)
                return;

            if (_selectionService != null)
            {
                // Selecting the link that opened this popup, or that link's command, keeps the
                // popup open but clears the controller's selected link.
                if (_selectionService.PrimarySelection == _parentCommandLink ||
                    _selectionService.PrimarySelection == _parentCommandLink.Command)
                {
                    _barAddIn.SelectedLink = null;
                    return;
                }
            }

            // it means that we should close the window
            Unplug();
        }

        private void OnActiveDesignerChanged(object sender, ActiveDesignerEventArgs e)
        {
            // A switch to another designer closes every open bar.
            CommandBarController.CloseAllBars(false);
        }


        #endregion

        #region Events
        /// <summary>
        /// These empty overrides replace the base behaviour: deactivation no longer closes all
        /// bars, and enter, hover, wheel and leave are not forwarded to the controller.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.Handled = false;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
        }

        protected override void OnMouseHover(EventArgs e)
        {
        }

        /// <summary>
        /// Presses go to the designer helper, and only when the owner bar is sited.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (_barAddIn.OwnerBar.Site != null)
                BarDesignerUtil.HandleMouseDown(_barAddIn.OwnerBar, e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_barAddIn.OwnerBar.Site == null)
                return;

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // The right-click point is converted to screen coordinates for the designer
                // context menu.
                Point absP = PointToScreen(new Point(e.X, e.Y));
                BarDesignerUtil.ShowContextMenu(_barAddIn.OwnerBar, absP);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
        }
        #endregion


        #region WndProc
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x001C: //WM_ACTIVATEAPP
                    // clicked on another application, we need to close
                    if ((int)m.WParam == 0)
                    {
                        Close();
                    }
                    base.WndProc(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        } 
        #endregion
    }
}
