/*
 * Lets each button on a user control carry a zoom command, and runs that command against the zoom
 * object of the application form when the button is clicked. SetZoomCommands stores one command
 * per button in a dictionary and hooks the button's Click event only when the button is first
 * added. Setting None unhooks the event and removes the entry. At design time, setting Site makes
 * the designer's root user control the Target and rejects any root that is not a UserControl. On a
 * click, the handler requires a ControlBarForm that is not being dragged, brings the owner form to
 * the front, and dispatches through BuildInCommandsProc. Dispose unhooks every Click handler and
 * clears Target.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.TouchToolKit.Resources;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// ProvideProperty makes the designer show a ZoomCommands property on each IButtonControl. The
    /// property is backed by GetZoomCommands and SetZoomCommands below.
    /// </summary>
    [ProvideProperty("ZoomCommands", typeof(IButtonControl))]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(Resource), "ControlBarCommands.png")]
    [Designer("C1.Win.TouchToolKit.Design.ControlBarCommandsDesigner,C1.Win.C1TouchToolKit.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
    [ToolboxItemFilter("System.Windows.Forms.UserControl", ToolboxItemFilterType.Require)]
    [SRDescription("td:GcZoomCommandProvider")]
    [LicenseProvider(typeof(LicenseProvider))]
    public class C1ZoomCommandProvider : Component, IExtenderProvider
    {
        /// <summary>
        /// This is the user control that hosts the buttons, and it is set through Target. FindForm
        /// on it gives the ControlBarForm, and that form's Owner is the application form the
        /// commands act on.
        /// </summary>
        private UserControl _owner;
        /// <summary>
        /// A button is a key here exactly while it has a command other than None, and that is also
        /// exactly when its Click event is hooked to ButtonControl_Click.
        /// </summary>
        private Dictionary<IButtonControl, ZoomCommands> _supportControls
            = new Dictionary<IButtonControl, ZoomCommands>();
        
        public C1ZoomCommandProvider()
        {
            // Both constructors run this license check, because the container overload chains to
            // this one.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ZoomCommandProvider), this);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="container"></param>
        public C1ZoomCommandProvider(IContainer container)
            :this()
        {
            // Adding the component to the container lets the container dispose it together with
            // its other components.
            container.Add(this);
        }

        #region IExtenderProvider Members

        /// <summary>
        /// Only buttons receive the extended ZoomCommands property.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            return extendee is IButtonControl;
        }

        [DefaultValue(ZoomCommands.None)]
        [SRDescription("pd:GcZoomCommand")]
        [SRCategory("cd:Behavior")]
        public ZoomCommands GetZoomCommands(IButtonControl control)
        {
            ZoomCommands result;
            // A button that was never assigned a command, or was reset to None, is not in the map
            // and reads as None. This matches the DefaultValue above.
            if (_supportControls.TryGetValue(control, out result))
            {
                return result;
            }

            return ZoomCommands.None;
        }

        public void SetZoomCommands(IButtonControl control, ZoomCommands value)
        {
            // None means the button has no command. Its entry is dropped and Click is unhooked, so
            // clicking it no longer reaches this provider.
            if (value == ZoomCommands.None)
            {
                if (_supportControls.ContainsKey(control))
                {
                    if (control != null)
                    {
                        (control as Control).Click -= new EventHandler(ButtonControl_Click);
                    }
                    _supportControls.Remove(control);
                }
            }
            else
            {
                // This records whether Click is already hooked before the value is overwritten.
                // Changing ZoomIn to ZoomOut then only replaces the stored value and adds no
                // second handler, which would run the command twice per click.
                bool attached = _supportControls.ContainsKey(control);
                _supportControls[control] = value;
                if (control != null && !attached)
                {
                    (control as Control).Click += new EventHandler(ButtonControl_Click);
                }
            }
        }

        #endregion

        /// <summary>
        /// Hidden from the property grid and from IntelliSense, but still serialized, so the
        /// designer writes the owning user control into the generated code.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public UserControl Target
        {
            get { return _owner; }
            set { _owner = value; }
        }

        //设置this.Site的时候会调用此属性的set访问器，即调用了Target属性的设置
        //相对于控件而言，相当于在OnHandleCreated里设置了Parent属性
        public override ISite Site
        {
            // Outside a designer no IDesignerHost service is returned, and Target keeps whatever
            // code assigned. Inside a designer, a root that is not a UserControl makes the
            // component remove itself from the container and fail.
            set
            {
                base.Site = value;

                if (value != null)
                {
                    IDesignerHost designer = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    if (designer != null)
                    {
                        try
                        {
                            UserControl control = designer.RootComponent as UserControl;
                            if (control != null)
                            {
                                this.Target = control;
                            }
                            else
                            {
                                // The exception is thrown only so the catch below can remove the
                                // component from the container before it is rethrown.
                                throw new System.InvalidOperationException(
                                    SR<Resource>.GetString("ControlBarCommands.AddToNonUserControl"));
                            }
                        }
                        catch (System.InvalidOperationException)
                        {
                            //Remove this component
                            value.Container.Remove(this);
                            // The exception is rethrown after removal so the designer still
                            // reports the message.
                            throw;
                        }
                    }
                }
            }
        }

        [Browsable(false)]
        public Form OwnerForm
        {
            get
            {
                if (_owner != null)
                {
                    Form form = _owner.FindForm();
                    if (form != null)
                    {
                        // This returns the Owner of the hosting form, not the hosting form. The
                        // user control lives on a ControlBarForm, and ControlBar.Show sets that
                        // form's Owner to the application form.
                        return form.Owner;
                    }
                }
                return null;
            }
        }

        [Browsable(false)]
        public C1Zoom OwnerGcZoom
        {
            get
            {
                if (OwnerForm == null)
                    return null;

                // The result is null when there is no owner form. Otherwise it is whatever
                // C1ApplicationZoom has associated with that form.
                return C1ApplicationZoom.GetGcZoom(OwnerForm);
            }
        }

        private void ButtonControl_Click(object sender, EventArgs e)
        {
            // Clicks only count when the user control sits on a ControlBarForm. ControlBar sets
            // MoveFlag while a floating bar is dragged with a finger, and that blocks the command
            // here.
            ControlBarForm bar = _owner.FindForm() as ControlBarForm;
            if (bar == null || bar.MoveFlag)
                return;

            // The owner form is activated first. SelectNextControl and SelectPreviousControl send
            // keystrokes to the active window, and they must reach the owner form, not the bar.
            if (User32.GetForegroundWindow() != this.OwnerForm.Handle)
            {
                User32.SetForegroundWindow(this.OwnerForm.Handle);
            }

            if (this.OwnerGcZoom != null)
            {
                // sender is the clicked button, so its own stored command is looked up. Each
                // command fetches the zoom again through OwnerForm.
                BuildInCommandsProc(GetZoomCommands(sender as IButtonControl));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Every registered button has its Click handler removed, so the buttons no longer call
            // into this disposed provider.
            foreach (IButtonControl control in _supportControls.Keys)
            {
                if (control is Control)
                {
                    (control as Control).Click -= new EventHandler(ButtonControl_Click);
                }
            }

            if (_owner != null)
            {
                // Clearing Target drops the reference to the owning user control.
                this.Target = null;
            }

            base.Dispose(disposing);
        }

        public void AboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// Maps one command to its action. None and any value not listed here do nothing.
        /// </summary>
        private void BuildInCommandsProc(ZoomCommands command)
        {
            switch (command)
            {
                case ZoomCommands.ZoomIn:
                    ZoomIn();
                    break;
                case ZoomCommands.ZoomOut:
                    ZoomOut();
                    break;
                case ZoomCommands.ResetZoom:
                    ResetZoom();
                    break;
                case ZoomCommands.ScrollLeft:
                    ScrollLeft();
                    break;
                case ZoomCommands.ScrollRight:
                    ScrollRight();
                    break;
                case ZoomCommands.ScrollUp:
                    ScrollUp();
                    break;
                case ZoomCommands.ScrollDown:
                    ScrollDown();
                    break;
                case ZoomCommands.SwitchFullScreen:
                    SwitchFullScreen();
                    break;
                case ZoomCommands.ShowOrHidePreviewWindow:
                    ShowOrHidePreviewWindow();
                    break;
                case ZoomCommands.SelectNextControl:
                    SelectNextControl();
                    break;
                case ZoomCommands.SelectPreviousControl:
                    SelectPreviousControl();
                    break;
            }
        }

        private void ZoomIn()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(this.OwnerForm);
            // Zoom rises by 0.1 but is capped at MaxZoomFactor. For example, with factor 1.95 and
            // max 2.0, 2.05 exceeds 2.0, so 2.0 is set.
            zoom.SetZoomFactor(zoom.ZoomFactor + 0.1f > zoom.MaxZoomFactor ?
                zoom.MaxZoomFactor : zoom.ZoomFactor + 0.1f, true);
        }

        private void ZoomOut()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(this.OwnerForm);
            // Zoom falls by 0.1 but never below 1. For example, 1.05 gives 0.95, which is below 1,
            // so 1 is set.
            zoom.SetZoomFactor(zoom.ZoomFactor - 0.1f < 1 ?
                1f : zoom.ZoomFactor - 0.1f, true);
        }

        private void ResetZoom()
        {
            // Sets the zoom factor straight back to 1.0.
            C1ApplicationZoom.GetGcZoom(this.OwnerForm).SetZoomFactor(1.0f, true);
        }

        private void ScrollLeft()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(this.OwnerForm);
            Size size = this.OwnerForm.ClientSize;
            System.Drawing.Point scrollLocation = zoom.ScrollLocation;
            // Scrolls by a third of the owner form's client width, using integer division: a width
            // of 900 adds 300 to X. ScrollLeft adds and ScrollRight subtracts.
            scrollLocation.X += (size.Width / 3);
            zoom.SetScrollLocation(scrollLocation, true);
        }

        private void ScrollRight()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(this.OwnerForm);
            Size size = this.OwnerForm.ClientSize;
            System.Drawing.Point scrollLocation = zoom.ScrollLocation;
            // This mirrors ScrollLeft: it subtracts a third of the client width from X.
            scrollLocation.X -= (size.Width / 3);
            zoom.SetScrollLocation(scrollLocation, true);
        }

        private void ScrollUp()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(this.OwnerForm);
            Size size = this.OwnerForm.ClientSize;
            System.Drawing.Point scrollLocation = zoom.ScrollLocation;
            // Scrolls by a third of the client height: a height of 600 adds 200 to Y. ScrollUp
            // adds and ScrollDown subtracts.
            scrollLocation.Y += (size.Height / 3);
            zoom.SetScrollLocation(scrollLocation, true);
        }

        private void ScrollDown()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(this.OwnerForm);
            Size size = this.OwnerForm.ClientSize;
            System.Drawing.Point scrollLocation = zoom.ScrollLocation;
            // This mirrors ScrollUp: it subtracts a third of the client height from Y.
            scrollLocation.Y -= (size.Height / 3);
            zoom.SetScrollLocation(scrollLocation, true);
        }

        private void SwitchFullScreen()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(this.OwnerForm);
            // Both full-screen variants count as full screen and switch to None. Any other mode
            // switches to plain FullScreen, never to FullScreenWithTaskBar.
            if (zoom.FullScreenMode == FullScreenMode.FullScreen
                || zoom.FullScreenMode == FullScreenMode.FullScreenWithTaskBar)
            {
                zoom.FullScreenMode = FullScreenMode.None;
            }
            else
            {
                zoom.FullScreenMode = FullScreenMode.FullScreen;
            }
        }

        private void ShowOrHidePreviewWindow()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(this.OwnerForm);
            // Toggles the pan window: an open one is hidden, otherwise it is shown.
            if (zoom.IsPanWindowShown)
            {
                zoom.PanWindow.Hide();
            }
            else
            {
                zoom.ShowPanWindow();
            }
        }

        private void SelectNextControl()
        {
            // Tab moves focus to the next control of the active window. ButtonControl_Click made
            // the owner form active just before this.
            SendKeys.Send("{TAB}");
        }

        private void SelectPreviousControl()
        {
            // In SendKeys "+" means Shift, so Shift+Tab moves focus to the previous control.
            SendKeys.Send("+{TAB}");
        }
    }
}
