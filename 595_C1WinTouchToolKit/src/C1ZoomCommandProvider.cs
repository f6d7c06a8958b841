/*
 * Lets buttons on a UserControl run zoom, scroll, full-screen, pan-window and focus-navigation
 * commands against the C1Zoom of the form that owns the control bar. Buttons are mapped to a
 * command through the extender property, and each mapped button's Click goes to OnClick. At design
 * time, setting Site finds the root UserControl and stores it as Target; any other root is
 * refused. OnClick walks from Target to its hosting ControlBarForm, then to that form's Owner, and
 * looks up the C1Zoom for that owner before dispatching the single command mapped to the clicked
 * button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TouchToolKit.Design;
using C1.Win.TouchToolKit.Resources;
using C1.Util.Licensing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Represents a group of zoom commands.
    /// </summary>
    [LicenseProvider(typeof(LicenseProvider))]
    [ProvideProperty("ZoomCommands", typeof(IButtonControl))]
    [DesignerAttribute("C1.Win.TouchToolKit.Design.ControlBarCommandsDesigner,C1.Win.C1TouchToolKit.2, Version=2.0.20203.457, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
    [SRDescription("td:GcZoomCommandProvider")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(Resource), "ControlBarCommands.png")]
    [ToolboxItemFilter("System.Windows.Forms.UserControl", ToolboxItemFilterType.Require)]
    public class C1ZoomCommandProvider : Component, System.ComponentModel.IExtenderProvider
    {
        #region Private Fields
        /// <summary>
        /// Set through Target, normally by the Site setter at design time; OnClick, OwnerForm and
        /// Dispose read it. It stays null until then, so OwnerForm returns null.
        /// </summary>
        private UserControl _ownerControlBarControl;
        /// <summary>
        /// Holds one command value per extended button; a button is only in this map while its
        /// value is not None, and every key has OnClick subscribed to its Click event.
        /// </summary>
        private Dictionary<IButtonControl, ZoomCommands> buttons = new Dictionary<IButtonControl, ZoomCommands>();
        #endregion

        /// <summary>
        /// Initializes the <see cref="C1ZoomCommandProvider"/> object.
        /// </summary>
        public C1ZoomCommandProvider()
            : base()
        {
            // Every construction path runs this, because the container overload chains to this
            // constructor before adding itself.
            ProviderInfo.Validate(typeof(C1ZoomCommandProvider), this);
        }

        /// <summary>
        /// Initializes <see cref="C1ZoomCommandProvider"/> and adds it to the specified container.
        /// </summary>
        public C1ZoomCommandProvider(System.ComponentModel.IContainer container)
            : this()
        {
            // The component joins the container only after the parameterless constructor has run.
            container.Add(this);
        }

        #region Public Interface

        /// <summary>
        /// Gets a value indicating whether the specified object can be extended.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            // Only button controls get the ZoomCommands property in the designer; other controls
            // are not offered it.
            return extendee is IButtonControl;
        }

        /// <summary>
        /// Sets a value indicates which zoom commands are used by the button control.
        /// </summary>
        /// <remarks>
        /// Multiple-selection is supported. If none is selected, you can set this property in designer.
        /// </remarks>
        [SRDescription("pd:GcZoomCommand")]
        [SRCategory("cd:Behavior")]
        [DefaultValue(ZoomCommands.None)]
        public ZoomCommands GetZoomCommands(IButtonControl control)
        {
            ZoomCommands result;

            // A button that was never assigned, or was reset to None, is not in the map and reads
            // as None.
            if (buttons.TryGetValue(control, out result))
            {
                return result;
            }

            return ZoomCommands.None;
        }

        /// <summary>
        /// Sets the zoom commands used by the button control.
        /// </summary>
        public void SetZoomCommands(IButtonControl control, ZoomCommands value)
        {
            // Setting None removes the entry and its Click subscription; setting None on a button
            // that has no entry does nothing.
            if (value == ZoomCommands.None)
            {
                if (buttons.ContainsKey(control))
                {
                    if (control != null)
                    {
                        (control as Control).Click -= OnClick;
                    }

                    buttons.Remove(control);
                    return;
                }
            }
            else
            {
                // Assigning again overwrites the previous command; each button keeps one command
                // value.
                buttons[control] = value;
                // The handler is removed before it is added, so assigning the same button twice
                // still leaves one subscription and a click runs the command only once.
                if (control != null)
                {
                    (control as Control).Click -= OnClick;
                    (control as Control).Click += OnClick;
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ControlBar.UserControl"/> containing the C1ZoomCommandProvider.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UserControl Target
        {
            get
            {
                return _ownerControlBarControl;
            }

            set
            {
                _ownerControlBarControl = value;
            }
        }

        /// <summary>
        /// Gets or sets the site of the <see cref="C1ZoomCommandProvider"/>.
        /// </summary>
        public override ISite Site
        {
            set
            {
                base.Site = value;

                if (value != null)
                {
                    // A designer host is only present at design time; at run time this block is
                    // skipped and Target keeps whatever value was deserialized.
                    IDesignerHost iDH = value.GetService(typeof(IDesignerHost)) as IDesignerHost;

                    if (iDH != null)
                    {
                        try
                        {
                            // The provider must sit on a UserControl being designed, matching the
                            // toolbox filter on the class.
                            UserControl userControl1 = iDH.RootComponent as UserControl;

                            if (userControl1 != null)
                            {
                                this.Target = userControl1;
                            }
                            else
                            {
                                throw new InvalidOperationException(SR<Resource>.GetString("ControlBarCommands.AddToNonUserControl"));
                            }
                        }
                        catch (InvalidOperationException)
                        {
                            // The component is taken back out of the container before rethrowing,
                            // so the designer is not left holding a provider on a non-UserControl
                            // root.
                            value.Container.Remove(this);

                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the form that owns the control bar containing the <see cref="C1ZoomCommandProvider"/>.
        /// </summary>
        [Browsable(false)]
        public Form OwnerForm
        {
            get
            {
                if (_ownerControlBarControl != null)
                {
                    // The UserControl is hosted in a control bar form whose Owner is the
                    // application form, so two steps lead from Target to the form being zoomed.
                    Form _form = _ownerControlBarControl.FindForm();

                    if (_form != null)
                    {
                        return _form.Owner;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets a <see cref="C1.Win.TouchToolKit.C1Zoom"/> instance on which works.
        /// </summary>
        [Browsable(false)]
        public C1Zoom OwnerGcZoom
        {
            get{
                // With no owner form there is no C1Zoom to look up, so null is returned instead of
                // calling GetGcZoom.
                if(OwnerForm == null){
                    return null;
                }

                return C1ApplicationZoom.GetGcZoom(OwnerForm);
            }
        }
        #endregion

        #region Event Handling

        private void OnClick(object sender, EventArgs e)
        {
            // Clicks are ignored unless Target is hosted in a ControlBarForm, and while MoveFlag
            // is set, which the control bar sets during a one-finger drag, so ending a drag is not
            // taken as a button press.
            ControlBarForm form = _ownerControlBarControl.FindForm() as ControlBarForm;
            if ( form!=null && !form.MoveFlag )
            {
                // The owner form is brought to the front first, because the focus commands send
                // keystrokes to the foreground window.
                if (User32.GetForegroundWindow() != OwnerForm.Handle)
                {
                    User32.SetForegroundWindow(OwnerForm.Handle);
                }

                if (OwnerGcZoom != null)
                {
                    // The sender's own command is looked up, so one handler serves every mapped
                    // button.
                    DoZoomCommand(GetZoomCommands(sender as IButtonControl));
                }
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="Component"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Every subscribed Click is detached, so disposed providers are no longer reached from
            // the buttons.
            foreach (IButtonControl button in buttons.Keys)
            {
                if (button is Control)
                {
                    ((Control)button).Click -= OnClick;
                }
            }

            if (_ownerControlBarControl != null)
            {
                // Target is cleared, so OwnerForm and OwnerGcZoom return null afterwards.
                Target = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the extended component's About Box at design time.
        /// </summary>
        public void AboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }
        #endregion

        #region Zoom Command
        /// <summary>
        /// Runs exactly one action for a value equal to one of the listed cases; any other value,
        /// including None, falls through and does nothing.
        /// </summary>
        private void DoZoomCommand(ZoomCommands command)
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
            C1Zoom _zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);

            // Steps up by 0.1 and clamps at MaxZoomFactor; for example, 1.95 with a maximum of 2
            // gives 2.05, which is above 2, so the factor becomes 2.
            _zoom.SetZoomFactor(_zoom.ZoomFactor + 0.1f > _zoom.MaxZoomFactor ? _zoom.MaxZoomFactor : _zoom.ZoomFactor + 0.1f, true);
        }

        private void ZoomOut()
        {
            C1Zoom _zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);

            // Steps down by 0.1 with a floor of 1; for example, 1.05 gives 0.95, which is below 1,
            // so the factor becomes 1.
            _zoom.SetZoomFactor(_zoom.ZoomFactor - 0.1f < 1 ? 1 : _zoom.ZoomFactor - 0.1f, true);
        }

        private void ResetZoom()
        {
            C1Zoom _zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);

            // Returns the zoom factor to 1, the same floor that ZoomOut uses.
            _zoom.SetZoomFactor(1, true);
        }

        private void ScrollLeft()
        {
            C1Zoom _zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);

            Size s = OwnerForm.ClientSize;
            Point p = _zoom.ScrollLocation;

            // The step is a third of the owner's client width using integer division; a width of
            // 900 moves X by 300, and a width of 2 moves it by 0.
            p.X += s.Width / 3;

            _zoom.SetScrollLocation(p, true);
        }

        private void ScrollRight()
        {
            C1Zoom _zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);

            Size s = OwnerForm.ClientSize;
            Point p = _zoom.ScrollLocation;

            // Same step as ScrollLeft with the opposite sign.
            p.X -= s.Width / 3;

            _zoom.SetScrollLocation(p, true);
        }

        private void ScrollUp()
        {
            C1Zoom _zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);

            Size s = OwnerForm.ClientSize;
            Point p = _zoom.ScrollLocation;

            // The vertical step is a third of the client height; a height of 600 moves Y by 300
            // divided by 1.5, that is 200.
            p.Y += s.Height / 3;

            _zoom.SetScrollLocation(p, true);
        }

        private void ScrollDown()
        {
            C1Zoom _zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);

            Size s = OwnerForm.ClientSize;
            Point p = _zoom.ScrollLocation;

            // Same step as ScrollUp with the opposite sign.
            p.Y -= s.Height / 3;

            _zoom.SetScrollLocation(p, true);
        }

        private void SwitchFullScreen()
        {
            C1Zoom _zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);

            // Either full-screen variant switches back to None; any other mode switches to
            // FullScreen, never to FullScreenWithTaskBar.
            if (FullScreenMode.FullScreen == _zoom.FullScreenMode
                || FullScreenMode.FullScreenWithTaskBar == _zoom.FullScreenMode)
            {
                _zoom.FullScreenMode = FullScreenMode.None;
            }
            else
            {
                _zoom.FullScreenMode = FullScreenMode.FullScreen;
            }
        }

        private void ShowOrHidePreviewWindow()
        {
            C1Zoom _zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);

            // Toggles the pan window: shown windows are hidden, and otherwise ShowPanWindow is
            // called.
            if (_zoom.IsPanWindowShown == true)
            {
                _zoom.PanWindow.Hide();
            }
            else
            {
                _zoom.ShowPanWindow();
            }
        }

        private void SelectNextControl()
        {
            // SendKeys types into the active window, which is why OnClick brings the owner form to
            // the front before dispatching.
            SendKeys.Send("{TAB}");
        }

        private void SelectPreviousControl()
        {
            // The plus sign adds Shift, so focus moves backwards through the tab order.
            SendKeys.Send("+{TAB}");
        }
        #endregion
    }
}
