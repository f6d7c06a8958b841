namespace C1.Framework
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Util.Win;
    using C1.Win.C1Themes;
    using C1.Win.Util;

    /// <summary>
    /// Base implementation of dropdown windows.
    /// </summary>
    public abstract class DropDownFormBase : System.Windows.Forms.Form, IDropDownForm, IMessageFilter
    {
        /// <summary>
        /// The drop-down that currently holds the application message filter. It is shared by all
        /// instances, so at most one filter registration is tracked at a time.
        /// </summary>
        private static DropDownFormBase _topForm;
        /// <summary>
        /// The nested drop-down opened from this one. It is closed first whenever this one closes.
        /// </summary>
        private DropDownFormBase _childForm;
        /// <summary>
        /// Forms that already had InternalFocusMovement set before SetInternalFocusMovement ran.
        /// ResetInternalFocusMovement leaves those forms set.
        /// </summary>
        private List<Form> _formsWithIFC;
        private Control _control;

        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownFormBase"/> class.
        /// </summary>
        protected DropDownFormBase(IDropDownOwner owner)
            : base()
        {
            DropDownOwner = owner;
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Key preview lets OnKeyPress see Enter and Esc before the hosted control does.
            KeyPreview = true;
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            ShowIcon = false;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/>
        /// and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }
            // The message filter must be removed before disposal, or the application would keep
            // calling PreFilterMessage on a disposed form.
            if (_topForm == this)
            {
                DetachMessageFilter();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Opens the dropdown form, closing other open dropdown forms that are not its ancestors.
        /// </summary>
        public void OpenForm()
        {
            Form parent = GetParentForm();
            // A local copy is used because the static field changes while the forms are closing.
            DropDownFormBase topForm = _topForm;
            // When the current top drop-down belongs to another UI thread, it is closed on that
            // thread and then not touched from here again.
            if (topForm != null && topForm.InvokeRequired)
            {
                topForm.Invoke(new Action(() => topForm.CloseAllFormsInt()));
                topForm = null;
            }
            if (parent != null)
            {
                // In a terminal server session the host form is set as the owner, which keeps the
                // drop-down above it.
                if (SystemInformation.TerminalServerSession)
                {
                    Owner = parent;
                }
                // Open drop-downs that are not the parent are closed. The loop stops at the parent
                // or one of its ancestors, so a nested drop-down keeps its chain open.
                if (topForm != null && topForm != parent)
                {
                    topForm.CloseAllForms(parent);
                }
                DropDownFormBase dd = parent as DropDownFormBase;
                if (dd != null)
                {
                    // The parent records this form as its child, so that closing the parent closes
                    // it too. The parent gives up the message filter, because ActivateForm
                    // attaches the filter to this form instead.
                    dd._childForm = this;
                    if (dd == _topForm)
                    {
                        dd.DetachMessageFilter();
                    }
                }
            }
            else if (topForm != null)
            {
                topForm.CloseAllFormsInt();
            }
            // PreFilterMessage uses a result other than None as the signal to close, so any result
            // left from an earlier use is cleared here.
            DialogResult = DialogResult.None;
            try
            {
                // The flag is raised over the whole chain before the form is shown. This way the
                // focus changes that showing causes are not treated as the user leaving.
                if (Focusable)
                {
                    SetInternalFocusMovement();
                }
                Visible = true;
                // Showing the form can close and dispose it through event handlers, so the form is
                // checked before it is activated.
                if (!IsDisposed)
                {
                    ActivateForm(false /*we have already set the IFM!*/);
                }
            }
            finally
            {
                // The finally block clears the flags even if showing throws. Forms that already
                // had the flag keep it.
                if (Focusable)
                {
                    ResetInternalFocusMovement();
                }
            }
        }

        /// <summary>
        /// Closes the dropdown form.
        /// </summary>
        public void CloseForm()
        {
            // Closing through this path posts changes only when AlwaysPostChanges is set.
            CloseDropDown(AlwaysPostChanges);
        }

        /// <summary>
        /// Gets or sets the flag that indicates whether the owner posts changes whenever the form is closed.
        /// </summary>
        protected bool AlwaysPostChanges
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the flag that indicates whether the form is being closed.
        /// </summary>
        protected bool ClosingUp
        {
            // Guards against re-entry. While it is set, CloseFormInt does nothing and OnDeactivate
            // does not close the whole chain.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the flag that indicates whether form can get focus or not.
        /// </summary>
        public bool Focusable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the flag that indicates whether to display a shadow under the form.
        /// </summary>
        protected bool HasShadow
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the flag that indicates whether to ignore the next deactivate message
        /// received from the operating system.
        /// </summary>
        protected bool IgnoreNextDeactivate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that shows whether the focus change is within a focusable form or from a focusable form
        /// to a non-focusable form.
        /// </summary>
        public bool InternalFocusMovement
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ability of form to cancel itself by pressing Esc.
        /// </summary>
        protected bool NoCancelOnEscape { get; set; }

        /// <summary>
        /// Gets or sets the flag that indicates whether form stays visible upon clicking on child item.
        /// </summary>
        protected bool NoHideOnItemClick
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the flag that indicates whether the detection of Enter key switch should be ignored.
        /// </summary>
        protected bool NoPostOnEnter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the dropdown control of the dropdown form base.
        /// </summary>
        public Control Control
        {
            get { return _control; }
            set
            {
                if (_control != value)
                {
                    // Only one hosted control is kept. The control is placed at the origin,
                    // because RefreshBounds later sizes it to the whole client area.
                    Controls.Clear();
                    _control = value;
                    if (_control != null)
                    {
                        _control.Location = Point.Empty;
                        _control.Visible = true;
                        _control.Dock = DockStyle.None;
                        _control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        // The font is inherited from the host, so the drop-down text matches the
                        // owner.
                        if (DropDownOwner.HostControl != null)
                        {
                            _control.Font = DropDownOwner.HostControl.Font;
                        }
                        Controls.Add(_control);
                    }
                }
            }
        }

        /// <summary>
        /// Gets owner of the dropdown window.
        /// </summary>
        public IDropDownOwner DropDownOwner
        {
            get;
        }

        /// <summary>
        /// Gets the device DPI, which is the scaling factor from a logical representation of pixels to the device pixels.
        /// </summary>
        protected virtual int DeviceDpi
        {
            get { return Win.Util.DpiHelper.SystemDpi; }
        }

        /// <summary>
        /// Handles notification when the visibility of a popup window changes from false to true.
        /// Calls the owner's <see cref="IDropDownOwner.HandleDropDownOpened"/>.
        /// </summary>
        protected virtual void OnOwnerDropDownOpened()
        {
            DropDownOwner.HandleDropDownOpened();
        }

        /// <summary>
        /// Handles notification when the visibility of a popup window changes from true to false.
        /// Calls the owner's <see cref="IDropDownOwner.HandleDropDownClosed"/>.
        /// </summary>
        protected virtual void OnOwnerDropDownClosed()
        {
            DropDownOwner.HandleDropDownClosed();
        }

        /// <summary>
        /// Resizes and repositions the form upon every opening of the form.
        /// </summary>
        /// <param name="x">The x-coordinate of the upper-left corner of the control.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the control.</param>
        /// <param name="width">The width of the control.</param>
        /// <param name="height">The height of the control.</param>
        /// <param name="ownerBounds">Screen coordinates of the bounding rectangle of the owner.</param>
        /// <returns>True if the location has been prepared; otherwise false.</returns>
        protected virtual bool PrepareDropDownLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds) // default implementation returns false.
        {
            // Returning false makes RefreshBounds use the default size and placement.
            return false;
        }

        /// <summary>
        /// Gets the bounds of the control inside its parent plus some offset for borders that are not part of the control.
        /// </summary>
        /// <returns>The offset bounds of the control.</returns>
        protected virtual Rectangle GetOwnerBounds()
        {
            Control hostControl = DropDownOwner.HostControl;
            IView view = hostControl as IView;
            // The view is expected to exist; a host that is not an IView fails here.
            Element element = view.Element;
            IDropDownOwnerExtended ownerEx = DropDownOwner as IDropDownOwnerExtended;
            if (ownerEx != null)
            {
                element = ownerEx.ContentElement;
            }
            // The owner bounds are read from the layout, so a dirty element is laid out first. The
            // layout runs on the view's root element, which also covers a content element from an
            // extended owner.
            if (element.IsDirty)
            {
                using (Graphics graphics = hostControl.CreateGraphics())
                {
                    view.Element?.Layout(graphics);
                }
            }
            Rectangle rect = view.GetBounds(element);
            if (element.Style != null)
            {
                // Margins are removed, so the drop-down lines up with the visible part of the
                // element and not its outer box.
                rect = element.Style.MarginsRtl.Deflate(rect);
            }
            return rect;
        }

        /// <summary>
        /// Sets bounds, then calls <see cref="PrepareDropDownLocation"/>.
        /// </summary>
        protected virtual void RefreshBounds()
        {
            Rectangle rect = DropDownOwner.HostControl.RectangleToScreen(GetOwnerBounds());

            // The form is moved to the owner's screen before sizing. This places it on the right
            // monitor before the final bounds are set.
            SetBounds(rect.X, rect.Y, Width, Height);

            int x = 0;
            int y = 0;
            int width = 0;
            int height = 0;

            if (!PrepareDropDownLocation(ref x, ref y, ref width, ref height, rect)) // If this returns false, inherited class is not overriding this method.
            {
                var size = GetContentSize();
                width = size.Width;
                height = size.Height;
                UpdateDropDownLocation(ref x, ref y, ref width, ref height, rect);
                // Unless the drop-down sticks to the side border, alignment runs after the default
                // placement and overwrites x and y, so the final position is decided here.
                if (!DropDownOwner.StickDropDownToSideBorder)
                {
                    ApplyDropDownAlign(ref x, ref y, ref width, ref height, rect);
                }
            }

            SetBounds(x, y, width, height);

            // The hosted control always fills the form.
            Control?.SetBounds(0, 0, width, height);

            UpdateBounds();
        }

        /// <summary>
        /// Gets the size of the form content.
        /// </summary>
        /// <returns>The size of the content.</returns>
        protected abstract System.Drawing.Size GetContentSize();

        /// <summary>
        /// Check whether the position of the mouse pointer in the form is over the corresponding item, if it is, then the item would be painted with hover style.
        /// </summary>
        protected virtual void CheckHover()
        {
        }

        /// <summary>
        /// Applies style to the form. This function is used when there is no regular form styling architecture.
        /// </summary>
        /// <param name="style">The style applied to the form.</param>
        /// <param name="dpi">The DPI used to scale the style.</param>
        public abstract void ApplyStyle(BaseStyle style, int dpi);

        /// <summary>
        /// Closes drop-down window.
        /// </summary>
        /// <param name="doPost">The flag that indicates whether the owner should post changes.</param>
        protected void CloseDropDown(bool doPost)
        {
            // IsClosing is set for the whole close, parent focusing and reactivation, so the owner
            // can tell this close apart from one the user starts.
            DropDownOwner.IsClosing = true;
            Form parentForm = GetParentForm();
            DropDownFormBase parentDD = parentForm as DropDownFormBase;
            DropDownFormBase nonFocusableFormToHide = null;
            // Focus moves back to the parent before hiding, so that hiding does not hand focus to
            // an unrelated window. A parent drop-down that cannot take focus is dealt with after
            // hiding instead.
            if (parentForm != null && parentForm.CanFocus && (parentDD == null || parentDD.Focusable))
            {
                parentForm.Focus();
            }
            else if (parentDD != null && !parentDD.Focusable)
            {
                // let it deactivate once we have hidden everything before setting the focus, see below...
                nonFocusableFormToHide = parentDD;
            }
            CloseFormInt(null, doPost, nonFocusableFormToHide);
            if (parentDD != null)
            {
                parentDD._childForm = null;
                // The parent drop-down takes back the message filter and focus.
                parentDD.ActivateForm(true);
            }
            DropDownOwner.IsClosing = false;
        }

        /// <summary>
        /// Closes all the forms in their Dropdown mode and the parent forms.
        /// </summary>
        protected void CloseAllForms()
        {
            if (!InvokeRequired)
            {
                CloseAllFormsInt();
                return;
            }
            // The close is marshalled to the thread that owns the form handle.
            Invoke(new Action(() => CloseAllFormsInt()));
        }

        /// <summary>
        /// Handles the item's click notification.
        /// </summary>
        /// <param name="clickedElement">The element clicked on.</param>
        /// <param name="doPost">The flag that indicates whether the owner should post changes.</param>
        /// <param name="forceToCloseThis">Override to close dropdown.</param>
        protected void ItemClicked(Element clickedElement, bool doPost, bool forceToCloseThis)
        {
            // When NoHideOnItemClick is set, clicks keep the form open unless the caller forces
            // the close.
            if (!forceToCloseThis && NoHideOnItemClick)
            {
                return;
            }
            Form parent = GetMainForm();
            if (parent != null && parent.CanFocus)
            {
                SetInternalFocusMovement();
                parent.Focus();
                ResetInternalFocusMovement();
            }
            // Closes upward from this form. The walk stops at the first parent that keeps itself
            // open on item clicks, or at the top of the chain.
            DropDownFormBase dropDown = this;
            do
            {
                dropDown.CloseFormInt(clickedElement, doPost, null);
                clickedElement = null;
                dropDown = dropDown.GetParentForm() as DropDownFormBase;
                if (dropDown == null)
                {
                    break;
                }
                dropDown._childForm = null;
                // Only the clicked form reports the element and the caller's post flag. Each
                // parent posts only when it has AlwaysPostChanges set.
                doPost = dropDown.AlwaysPostChanges;
            }
            while (!dropDown.NoHideOnItemClick);
            if (dropDown == null)
            {
                ActivateMainForm(true);
            }
            else
            {
                dropDown.ActivateForm(true);
            }
        }

        /// <summary>
        /// Gets the parent of the dropdown window.
        /// </summary>
        /// <returns>The Form object that is the parent of the dropdown window.</returns>
        protected Form GetParentForm()
        {
            return DropDownOwner.HostControl?.FindForm();
        }

        /// <summary>
        /// Sets the setting of the dropdown window alignment.
        /// </summary>
        /// <param name="x">The x-coordinate of the upper-left corner of the control.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the control</param>
        /// <param name="width">The width of the control</param>
        /// <param name="height">The height of the control</param>
        /// <param name="rect">Screen coordinates of the bounding rectangle of the owner.</param>
        protected void ApplyDropDownAlign(ref int x, ref int y, ref int width, ref int height, Rectangle rect)
        {
            // Bounds are clamped to the working area of the monitor that holds the owner, so the
            // taskbar is avoided.
            Rectangle workingArea = Screen.FromRectangle(rect).WorkingArea;
            bool isRightToLeft = DropDownOwner.IsRightToLeft;

            switch (DropDownOwner.DropDownAlign)
            {
                case DropDownAlignment.Default:
                    // Default alignment: a drop-down narrower than the owner lines up with the
                    // owner's far edge, and a wider one with the near edge. Right-to-left mirrors
                    // both.
                    if (width < rect.Width)
                    {
                        x = isRightToLeft ? rect.X : rect.Right - width;
                    }
                    else
                    {
                        x = isRightToLeft ? rect.Right - width : rect.X;
                    }
                    break;
                case DropDownAlignment.Left:
                    x = isRightToLeft ? rect.Right - width : rect.X;
                    break;
                case DropDownAlignment.Right:
                    x = isRightToLeft ? rect.X : rect.Right - width;
                    break;
                case DropDownAlignment.Center:
                    // Example: an owner at X = 100 with width 200 and a drop-down of width 120
                    // gives x = 100 + 40 = 140.
                    x = rect.X + (rect.Width - width) / 2;
                    break;
            }
            // The right edge is clamped first and the left edge last, so for a drop-down wider
            // than the screen the left edge wins.
            if (x + width > workingArea.Right)
            {
                x = workingArea.Right - width;
            }
            y = rect.Bottom + DropDownOwner.GapHeight;
            // When there is no room below, the drop-down opens above the owner. When there is no
            // room above either, it stays below and is cut to the space that remains, so height
            // can shrink here.
            if (y + height > workingArea.Bottom)
            {
                y = rect.Top - height;
                if (y < workingArea.Top)
                {
                    y = rect.Bottom;
                    height = workingArea.Bottom - y;
                }
            }
            if (x < workingArea.Left)
            {
                x = workingArea.Left;
            }
        }

        /// <summary>
        /// When overridden in a derived class, provides creation parameters for the form.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams @params = base.CreateParams;
                @params.ClassStyle |= 0x800;
                if (HasShadow)
                {
                    @params.ClassStyle |= 0x20000;
                }
                @params.Style |= 0x4000000;
                if (!Focusable)
                {
                    @params.Style |= 0x2000000 | 0x40000000;
                    @params.ExStyle |= 0x8000000;
                }
                @params.ExStyle |= 0x80;
                return @params;
            }
        }

        /// <summary>
        /// Creates the Windows Handle for the win32 form normally.
        /// If the form is not set focusable sets its parent to HWND_DESKTOP and its visibility to false to prevent focus setting.
        /// </summary>
        protected override void CreateHandle()
        {
            if (IsDisposed)
            {
                return;
            }
            base.CreateHandle();
            // The handle is attached to the desktop, so the drop-down is a top-level window and is
            // not clipped by the host form.
            Win32.SetParent(Handle, (IntPtr)0);
            if (Focusable && !IsDisposed)
            {
                // A default set-focus message is sent to the new handle of a focusable form.
                Message msg = Message.Create(Handle, 7/*WM_SETFOCUS*/, IntPtr.Zero, IntPtr.Zero);
                DefWndProc(ref msg);
            }
            else
            {
                // A form that cannot take focus has no parent control.
                Parent = null;
            }
        }   

        /// <summary>
        /// Handles the notification when visibility getting changed.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (IsDisposed)
            {
                return;
            }
            // Bounds are recomputed on every show, because the owner may have moved since the last
            // time.
            if (!Visible)
            {
                OnOwnerDropDownClosed();
            }
            else
            {
                if (Control != null)
                {
                    // The hosted control takes its reading direction from the owner each time the
                    // form opens.
                    Control.RightToLeft = DropDownOwner.IsRightToLeft ? RightToLeft.Yes : RightToLeft.No;
                }
                RefreshBounds();
                CheckHover();
                OnOwnerDropDownOpened();
            }
        }

        const int WM_ACTIVATEAPP = 0x001C;
        const int WM_CANCELMODE = 0x001F;
        const int WM_MOUSEACTIVATE = 0x0021;
        const int MA_NOACTIVATE = 0x0003;
        const int WM_NCHITTEST = 0x0084;
        const int HTTRANSPARENT = -1;
        const int WM_NCACTIVATE = 0x0086;
        const int WM_SYSCOMMAND = 0x0112;
        const int SC_MINIMIZE = 0xF020;
        const int SC_MAXIMIZE = 0xF030;
        const int SC_CLOSE = 0xF060;
        const int SC_KEYMENU = 0xF100;
        const int WM_PAINT = 0x000F;
        const int WM_RBUTTONDOWN = 0x0204;
        const int WS_EX_TOPMOST = 0x0008;
        const int WS_EX_TOOLWINDOW = 0x0080;

        /// <summary>
        /// Processes windows messages
        /// </summary>
        /// <param name="m">The Windows Message to process.</param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_NCACTIVATE:
                    // A single deactivate is swallowed when asked for, so the caption does not
                    // show as inactive after a planned focus switch.
                    if (m.WParam.ToInt32() == 0 && IgnoreNextDeactivate)
                    {
                        IgnoreNextDeactivate = false;
                        m.Result = (IntPtr)0;
                        return;
                    }
                    break;
                case WM_SYSCOMMAND:
                    int n = m.WParam.ToInt32();
                    // Close is forwarded to the main form, and the menu key is ignored, so the
                    // drop-down never handles either itself.
                    if (n == SC_CLOSE || n == SC_KEYMENU)
                    {
                        if (n == SC_CLOSE)
                        {
                            Form parent = GetMainForm();
                            if (parent != null)
                            {
                                Win32.SendMessage(parent.Handle, m.Msg, m.WParam, (IntPtr)0);
                            }
                        }
                        m.Result = (IntPtr)0;
                        return;
                    }
                    else if (n == SC_MINIMIZE || n == SC_MAXIMIZE)
                    {
                        m.Result = (IntPtr)0;
                        return;
                    }
                    break;
                case WM_ACTIVATEAPP:
                    // All drop-downs close when the application loses activation.
                    if (m.WParam == IntPtr.Zero)
                    {
                        CloseAllFormsInt();
                    }
                    break;
                case WM_CANCELMODE:
                    CloseAllFormsInt();
                    break;
                case WM_NCHITTEST:
                    // The hit test result is set before and after default processing, so the
                    // result is always transparent.
                    m.Result = (IntPtr)HTTRANSPARENT;
                    break;
            }

            base.WndProc(ref m);

            switch (m.Msg)
            {
                case WM_MOUSEACTIVATE:
                    // Mouse clicks do not activate the drop-down, so focus stays with the main
                    // form.
                    m.Result = (IntPtr)MA_NOACTIVATE;
                    return;
                case WM_NCHITTEST:
                    m.Result = (IntPtr)HTTRANSPARENT;
                    return;
            }
        }

        /// <summary>
        /// Closes all dropdown forms when another form than the main form or a dropdown form gets activated.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (!ClosingUp)
            {
                Form mainForm = GetMainForm();
                if (mainForm != null)
                {
                    Form activeForm = Form.ActiveForm;
                    // Only another drop-down or the main form may take activation without closing
                    // the chain.
                    if (!(activeForm is DropDownFormBase) && activeForm != mainForm)
                    {
                        CloseAllFormsInt();
                    }
                }
            }
        }

        /// <summary>
        /// Posts changes on Enter and cancels the dropdown on Esc.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled)
            {
                // Enter posts the changes and closes through the item-click path. Esc closes this
                // form only, without posting.
                if (e.KeyChar == '\r' && !NoPostOnEnter)
                {
                    e.Handled = true;
                    ItemClicked(null, true, false);
                }
                if (e.KeyChar == (char)27 && !NoCancelOnEscape)
                {
                    e.Handled = true;
                    CloseDropDown(false);
                }
            }
        }

        /// <summary>
        /// Calculates the default location of the dropdown window relative to its owner.
        /// </summary>
        /// <param name="x">The x-coordinate of the upper-left corner of the control.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the control.</param>
        /// <param name="width">The width of the control.</param>
        /// <param name="height">The height of the control.</param>
        /// <param name="ownerBounds">Screen coordinates of the bounding rectangle of the owner.</param>
        private void UpdateDropDownLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
        {
            Rectangle workingArea = Screen.FromRectangle(ownerBounds).WorkingArea;
            bool stickToSide = DropDownOwner.StickDropDownToSideBorder;
            if (!DropDownOwner.IsRightToLeft)
            {
                if (stickToSide)
                {
                    // Side placement: the drop-down goes to the right of the owner with a 1-pixel
                    // gap. If it does not fit, it goes to the left. If neither side fits, it is
                    // pushed against the right edge of the screen.
                    x = ownerBounds.Right + 1;
                    if (x + width > workingArea.Right)
                    {
                        x = ownerBounds.Left - width - 1;
                        if (x < workingArea.Left)
                        {
                            x = workingArea.Right - width;
                        }
                    }
                }
                else if (width >= ownerBounds.Width)
                {
                    x = ownerBounds.X;
                }
                else
                {
                    x = ownerBounds.Right - width;
                }
            }
            else if (stickToSide)
            {
                // In right-to-left mode, side placement tries the left side first.
                x = ownerBounds.Left - width - 1;
                if (x < workingArea.Left)
                {
                    x = ownerBounds.Right + 1;
                    if (x + width > workingArea.Right)
                    {
                        x = workingArea.Left;
                    }
                }
            }
            else if (width >= ownerBounds.Width)
            {
                x = ownerBounds.Right - width;
            }
            else
            {
                x = ownerBounds.X;
            }

            if (stickToSide)
            {
                // A side-placed drop-down is aligned with the owner's top and kept on the screen,
                // with the top edge winning.
                y = ownerBounds.Top;
                if (y + height > workingArea.Bottom)
                {
                    y = workingArea.Bottom - height;
                }
                if (y < workingArea.Top)
                {
                    y = workingArea.Top;
                }
            }
            else
            {
                if (x + width > workingArea.Right)
                {
                    x = workingArea.Right - width;
                }
                if (x < workingArea.Left)
                {
                    x = workingArea.Left;
                }
                y = ownerBounds.Bottom;
                if (y + height > workingArea.Bottom)
                {
                    y = ownerBounds.Top - height;
                    // When the drop-down fits neither below nor above, it is pinned to the bottom
                    // of the screen.
                    if (y < workingArea.Top)
                    {
                        y = workingArea.Bottom - height;
                    }
                }
            }
        }

        /// <summary>
        /// Closes all the forms or associated windows.
        /// </summary>
        /// <param name="formToBeActivated">The form to be activated after the form is closed.</param>
        private void CloseAllForms(Form formToBeActivated)
        {
            if (_topForm == this)
            {
                DetachMessageFilter();
            }
            DropDownFormBase form = formToBeActivated as DropDownFormBase; 
            // The target form is activated first, so it takes back the message filter before
            // anything else closes.
            if (formToBeActivated != null && form != null)
            {
                form.ActivateForm(true);
            }
            DropDownFormBase dropDown = this;
            bool stop;
            do
            {
                stop = false;
                // The parent is read before closing, because the lookup still needs the form open.
                DropDownFormBase next = dropDown.GetParentForm() as DropDownFormBase;
                dropDown.CloseFormInt(null, dropDown.AlwaysPostChanges, null);
                dropDown = next;
                if (dropDown != null)
                {
                    dropDown._childForm = null;
                    // Closing stops at the first parent that is the target form or one of the
                    // target's parent drop-downs, so the target's chain stays open.
                    for (DropDownFormBase ancestor = form; ancestor != null; ancestor = ancestor.GetParentForm() as DropDownFormBase)
                    {
                        if (dropDown == ancestor)
                        {
                            stop = true;
                            break;
                        }
                    }
                }
                else
                {
                    stop = true;
                }
            }
            while (!stop);
        }

        private void CloseFormInt(Element clickedElement, bool doPost, DropDownFormBase nonFocusableForm)
        {
            if (!ClosingUp)
            {
                ClosingUp = true;
                if (_childForm != null)
                {
                    // Children close first, each posting according to its own AlwaysPostChanges
                    // setting.
                    _childForm.CloseFormInt(null, _childForm.AlwaysPostChanges, null);
                    _childForm = null;
                }
                if (_topForm == this)
                {
                    DetachMessageFilter();
                }
                if (nonFocusableForm == null)
                {
                    Visible = false;
                }
                else
                {
                    // The parent that cannot take focus is flagged while this form hides, so the
                    // loss of focus is not read as leaving the chain.
                    nonFocusableForm.SetInternalFocusMovement();
                    Visible = false;
                    nonFocusableForm.ResetInternalFocusMovement();
                }
                if (doPost)
                {
                    // Changes are posted after the form is hidden, so the owner sees a closed
                    // drop-down.
                    DropDownOwner.OnPostChanges(clickedElement);
                }

                // The flag is not reset in a finally block, so an exception from posting leaves it
                // set.
                ClosingUp = false;
            }
        }

        /// <summary>
        /// Closes this form and all its parent dropdown forms.
        /// </summary>
        private void CloseAllFormsInt()
        {
            DropDownFormBase dropDown = this; // Close this first.
            do
            {
                dropDown.CloseFormInt(null, dropDown.AlwaysPostChanges, null);
                DropDownFormBase next = dropDown.GetParentForm() as DropDownFormBase;
                if (next == null)
                {
                    break;
                }
                next._childForm = null;
                dropDown = next;
            }
            while (true);
        }

        /// <summary>
        /// Sets internal focus movement flag.
        /// </summary>
        private void SetInternalFocusMovement()
        {
            // Walks from this form to the topmost drop-down and remembers which forms already had
            // the flag, so nested set and reset calls do not undo each other.
            _formsWithIFC = new List<Form>();
            DropDownFormBase dropDown = this;
            do
            {
                if (dropDown.InternalFocusMovement)
                {
                    _formsWithIFC.Add(dropDown);
                }
                else
                {
                    dropDown.InternalFocusMovement = true;
                }
                dropDown = dropDown.GetParentForm() as DropDownFormBase;
            }
            while (dropDown != null);
        }

        /// <summary>
        /// Resets internal focus movement flag.
        /// </summary>
        private void ResetInternalFocusMovement()
        {
            if (_formsWithIFC != null)
            {
                DropDownFormBase dropDown = this;
                do
                {
                    // keep settings of our childs
                    if (!_formsWithIFC.Contains(dropDown))
                    {
                        // A form in the chain may have been disposed while focus moved, so it is
                        // checked before the flag is written.
                        if (!dropDown.IsDisposed)
                        {
                            dropDown.InternalFocusMovement = false;
                        }
                    }
                    dropDown = dropDown.GetParentForm() as DropDownFormBase;
                }
                while (dropDown != null);
                _formsWithIFC = null;
            }
        }

        private void ActivateForm(bool setIFM)
        {
            AttachMessageFilter();
            BringToFront();
            // The main form keeps an active-looking caption while the drop-down is in front.
            ActivateMainForm(false);
            if (Focusable && Control != null && Control.CanFocus)
            {
                if (setIFM)
                {
                    SetInternalFocusMovement();
                }
                Control.Focus();
                if (setIFM)
                {
                    ResetInternalFocusMovement();
                }
            }
        }

        /// <summary>
        /// Activates the main form of the host control.
        /// </summary>
        /// <param name="doFocus">The flag that indicates whether the main form has to be focused again.</param>
        private void ActivateMainForm(bool doFocus)
        {
            Form parent = GetMainForm();
            if (parent != null)
            {
                if (parent != null && parent != Form.ActiveForm)
                {
                    // The message draws the main form's caption as active without activating it.
                    Win32.SendMessage(parent.Handle, Win32.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
                }
                if (doFocus && parent.CanFocus)
                {
                    SetInternalFocusMovement();
                    parent.Focus();
                    ResetInternalFocusMovement();
                }
                if (parent != null && parent.AllowTransparency)
                {
                    // A main form that allows transparency is repainted after the change in
                    // activation.
                    parent.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the main form associated with the control.
        /// </summary>
        /// <returns>The first form up the hierarchy that is not a dropdown form.</returns>
        private Form GetMainForm()
        {
            Form parent = GetParentForm();
            DropDownFormBase parentDD = parent as DropDownFormBase;
            // Climbs past every drop-down to the first ordinary form. The result can be null.
            while (parentDD != null)
            {
                parent = parentDD.GetParentForm();
                parentDD = parent as DropDownFormBase;
            }
            return parent;
        }

        /// <summary>
        /// Gets the closest form in the form hierarchie that can be focused.
        /// </summary>
        /// <returns>The form that can be focused.</returns>
        private Form GetFocusableForm()
        {
            Form form = this;
            do
            {
                DropDownFormBase dropDown = form as DropDownFormBase;
                // Ordinary forms always count as focusable; drop-downs count only when Focusable
                // is set.
                if (dropDown == null || dropDown.Focusable)
                {
                    return form;
                }
                form = dropDown.GetParentForm();
            }
            while (form != null);
            return null;
        }

        /// <summary>
        /// Attaches the current form to the message-filter interface.
        /// </summary>
        private void AttachMessageFilter()
        {
            // Attaching again moves the filter to this form. Each drop-down adds only itself, and
            // the static field holds the newest one.
            Application.AddMessageFilter(this);
            _topForm = this;
        }

        /// <summary>
        /// Detaches the current form from the message-filter interface.
        /// </summary>
        private void DetachMessageFilter()
        {
            Application.RemoveMessageFilter(this);
            _topForm = null;
        }

        #region IMessageFilter Members

        /// <summary>
        /// Filters out a message before it is delivered to the message pump of the application.
        /// </summary>
        /// <param name="m">The message to filter, which can be modified.</param>
        /// <returns>
        /// True to filter the message and stop it from being dispatched;
        /// false to allow the message to continue to the next filter or control.
        /// </returns>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if (!IsDisposed)
            {
                bool handled = false;

                // Paint messages are used as a regular check of where focus is. If focus has left
                // the focusable form, the chain may need to close.
                if (m.Msg == WM_PAINT)
                {
                    Form form = GetFocusableForm();
                    IntPtr focus = Win32.GetFocus();
                    if (form != null && !Win32.IsChild(form.Handle, focus))
                    {
                        CloseDropDownIfOtherWindowHasFocus(focus);
                    }
                }
                else if (m.Msg == Win32.WM_LBUTTONDOWN || m.Msg == Win32.WM_LBUTTONDBLCLK || m.Msg == WM_RBUTTONDOWN || m.Msg == Win32.WM_NCLBUTTONDOWN || m.Msg == Win32.WM_NCLBUTTONDBLCLK)
                {
                    handled = CloseDropDownIfOtherWindowHasFocus(m.HWnd);
                    if (!handled)
                    {
                        // The flag value 2 selects the root window of the clicked window. Clicks
                        // inside other windows that are both topmost and tool windows are treated
                        // as other drop-downs and left alone.
                        int wl = Win32.GetWindowLong(Win32.GetAncestor(m.HWnd, 2), Win32.GWL_EXSTYLE);
                        if ((wl & WS_EX_TOPMOST) != WS_EX_TOPMOST || (wl & WS_EX_TOOLWINDOW) != WS_EX_TOOLWINDOW) //We don't care about non dropdowns
                        {
                            CloseAllFormsInt();
                            handled = true;
                        }
                    }
                } 

                // A result set by a derived form closes the chain on the next message. OK and Yes
                // post changes; any other result does not.
                if (!handled && DialogResult != DialogResult.None) // take action only if not yet handled
                {
                    ItemClicked(null, (DialogResult == DialogResult.OK || DialogResult == DialogResult.Yes), true);
                }
            }
            // Messages are never consumed, so clicks still reach their targets.
            return false;
        }

        /// <summary>
        /// Closes the dropdown if the given window has the focus.
        /// Also closes if focus is in one of our ancestors that are not
        /// dropdown forms.
        /// </summary>
        /// <param name="focusedWindow">The window to check the focus of.</param>
        /// <returns>True if the DropDown was closed, false otherwise.</returns>
        private bool CloseDropDownIfOtherWindowHasFocus(IntPtr focusedWindow)
        {
            bool handled = false;

            // Determine if we are talking about one of our descendants or foreigners
            if (focusedWindow != IntPtr.Zero)
            {
                // Only windows of this process map to a control. Foreign windows return false
                // here, and the click test in PreFilterMessage then decides.
                Control control = Control.FromChildHandle(focusedWindow);
                if (control != null)
                {
                    Form form = control.FindForm();
                    if (form == this)
                    {
                        handled = true; // We are talking about ourselves, don't close.
                    }
                    else if (form is DropDownFormBase || form == GetMainForm())
                    {
                        // Closing goes as far as the form that got the focus. Focus on the owner's
                        // focusable control in the focusable form keeps everything open.
                        if (form != GetFocusableForm() || control != DropDownOwner.GetFocusableControl())
                        {
                            if (!handled)
                            {
                                CloseAllForms(form);
                            }
                        }
                        handled = true; // We previously closed everything above.
                    }
                }
            }

            return handled;
        }

        #endregion
    }
}
