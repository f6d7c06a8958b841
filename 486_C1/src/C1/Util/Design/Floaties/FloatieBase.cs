/*
 * Small borderless tool windows that float above an owner control and show or hide themselves as
 * focus, cursor and designer state change. Every floatie built with an owner is added to a static
 * list and shares one timer; each tick calls every floatie's OnTimerTick, where subclasses call
 * CanShow to decide visibility. The static tracking field records which floatie the user is
 * working in, so the other floaties can step aside. Showing, painting and activation are routed to
 * the owner and to ShadowWindow. ShadowWindow draws a soft drop shadow as a separate layered
 * window that is rebuilt on each paint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using System.Collections;
using C1.Win;
using C1.Util.Win;
using System.ComponentModel;
using System.Collections.Generic;


namespace C1.Util.Design.Floaties
{
	/// <summary>
	/// Floatie is a Form that is a small tool window (without decoration)
	/// Its an owner-tracking window that gets all events passed to its parent Ribbon's Default floatie
	/// </summary>
	internal class FloatieBase : Form, IShadowSource 
    {
        /// <summary>
        /// A null owner leaves the floatie inert: it is not registered with the timer, gets no
        /// extra style bit, never reports tracking, and its WndProc passes every message straight
        /// through.
        /// </summary>
        private IFloatieOwner _owner;
        private IFloatieOwnerExtension _ownerExt;
        private IDesignerEventService _des;

        /// <summary>
        /// Set from outside when the owner's drop-down is open; _isTracking treats it as tracking
        /// before checking the cursor or item selection.
        /// </summary>
        private bool _inOwnerDropDown = false;

        /// <summary>
        /// One timer serves all floaties. It starts when the first floatie registers and stops when
        /// the last registered one is disposed.
        /// </summary>
        static Timer s_timer = null;
        /// <summary>
        /// Registry of live floaties that have an owner. The timer iterates it, and CanShow scans
        /// it to keep a second non-main floatie from appearing while another is tracking.
        /// </summary>
        static List<FloatieBase> s_floaties = new List<FloatieBase>();
        /// <summary>
        /// Last floatie whose IsTracking getter returned true. It is cleared when that floatie
        /// stops tracking or is disposed.
        /// </summary>
        static FloatieBase s_trackingFloatie = null;

        private const int TimerInterval = 100; // every TimerInterval milisec system basically checks if smth changes

        /// <summary>
        /// The timer is only created and wired here; the instance constructor starts it, so no
        /// ticks occur while no floatie exists.
        /// </summary>
        static FloatieBase()
        {
            s_timer = new Timer();
            s_timer.Interval = TimerInterval;
            s_timer.Tick += new EventHandler(s_timer_Tick);
        }

		/// <summary>
		/// Style and font are set for every floatie. The owner-dependent steps (designer-change
		/// hook and timer registration) run only when an owner is given.
		/// </summary>
		public FloatieBase(IFloatieOwner owner) 
		{
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);

            _owner = owner;
            if (_owner == null)
                return;

            _ownerExt = _owner as IFloatieOwnerExtension;

            // (0) Designtime check
            _des = _owner.DesignerEventService;
            if (_des != null)
                _des.ActiveDesignerChanged += new ActiveDesignerEventHandler(_des_ActiveDesignerChanged);

            // Registering the first floatie starts the timer. For example, with an empty list the
            // count becomes 1 and ticks begin.
            s_floaties.Add(this);
            if (s_floaties.Count == 1)
                s_timer.Start();
        }

        /// <summary>
        /// Undoes the constructor's registration: it stops the timer if this is the last floatie,
        /// drops the tracking reference and the designer handler, and clears the tool strip items
        /// so their drop-down handlers no longer fire.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Checked before Remove, so a count of one that includes this floatie means it is
                // the last registered floatie.
                if (s_floaties.Count == 1 && s_floaties.Contains(this))
                    s_timer.Stop();

                // This is cleared before removal so the static TrackingFloatie never points to a
                // disposed window.
                if (s_trackingFloatie == this)
                    s_trackingFloatie = null;
                s_floaties.Remove(this);

                // Unsubscribing releases the designer service's reference to this form; removing a
                // new delegate works because delegates compare by target and method.
                if (_des != null)
                {
                    _des.ActiveDesignerChanged -= new ActiveDesignerEventHandler(_des_ActiveDesignerChanged);
                    _des = null;
                }
                if (ToolStrip != null)
                    ToolStrip.Items.Clear();
            }

			base.Dispose (disposing);
		}

        /// <summary>
        /// Subclasses must call this at the end of their constructor, once ToolStrip returns the
        /// built strip. It hooks the items already present and then subscribes so that later
        /// additions and removals are hooked and unhooked too.
        /// </summary>
        protected void FloatieConstructed()
        {
            if (ToolStrip == null)
                return;

            // (1) There's no constructor wau to call this. If called earlier (e.g., in constructor), this
            // event handler will be trapped in constructing process and will not be called.
            foreach (ToolStripItem item in ToolStrip.Items)
                _itemAdded(item);

            ToolStrip.ItemAdded += new ToolStripItemEventHandler(ToolStrip_ItemAdded);
            ToolStrip.ItemRemoved += new ToolStripItemEventHandler(ToolStrip_ItemRemoved);
        }
        private void ToolStrip_ItemAdded(object sender, ToolStripItemEventArgs e)
        {
            _itemAdded(e.Item);
        }
        private void ToolStrip_ItemRemoved(object sender, ToolStripItemEventArgs e)
        {
            _itemRemoved(e.Item);
        }
        /// <summary>
        /// Only drop-down items are hooked. Plain buttons have no DropDownClosed event to follow.
        /// </summary>
        private void _itemAdded(ToolStripItem item)
        {
            if (item is ToolStripDropDownItem)
                ((ToolStripDropDownItem)item).DropDownClosed += new EventHandler(_dropDownClosed);
        }
        private void _itemRemoved(ToolStripItem item)
        {
            if (item is ToolStripDropDownItem)
                ((ToolStripDropDownItem)item).DropDownClosed -= new EventHandler(_dropDownClosed);
        }
        /// <summary>
        /// When a drop-down item reports its menu closed, Close is called on that drop-down with
        /// the CloseCalled reason.
        /// </summary>
        private void _dropDownClosed(object sender, EventArgs e)
        {
            if (sender is ToolStripDropDownItem)
                ((ToolStripDropDownItem)sender).DropDown.Close(ToolStripDropDownCloseReason.CloseCalled);
        }

        #region Overrides
        /// <summary>
        /// When there is an owner, an extra window style bit is ORed in. The tool-window extended
        /// style is always added.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (_owner != null)
                    cp.Style |= unchecked((int)0x80000000);

                cp.ExStyle |= 0x00000080; // WS_EX_TOOLWINDOW
                return cp;
            }
        }
        /// <summary>
        /// Setting Owner ties z-order and lifetime to the ribbon. When there is no owner or ribbon,
        /// Owner stays null, and SetVisibleCore then forces the window topmost instead.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (_owner != null && _owner.Ribbon != null)
                this.Owner = _owner.Ribbon; // Bind floatie lifetime to ribbon's lifetime
        }
        #endregion

        #region Fields and props
        public IFloatieOwner FloatieOwner
        {
            get { return _owner; }
        }
        /// <summary>
        /// Lets Show display the floatie without stealing focus from the owner control. CanShow
        /// relies on that focus when it checks the focused window.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
        /// <summary>
        /// The base class has no strip. Subclasses return their own strip, and the tracking, item
        /// hooking and shadow code depend on it.
        /// </summary>
        public virtual NonActivatingToolStrip ToolStrip
        {
            get { return null; }
        }

        /// <summary>
        /// The main floatie may stay visible while another floatie is tracking; CanShow skips that
        /// exclusion for it.
        /// </summary>
        protected virtual bool IsMain
        {
            get { return false; }
        }
        protected virtual bool HasShadow
        {
            get { return true; }
        }

        /// <summary>
        /// Read by _isTracking and by MainFloatie's timer and click handlers to tell whether the
        /// user is inside the owner's drop-down.
        /// </summary>
        public bool InOwnerDropDown
        {
            get { return _inOwnerDropDown; }
            set { _inOwnerDropDown = value; }
        }
        #endregion

        #region Visibility check
        /// <summary>
        /// A floatie counts as tracking when it is visible and has an owner and a strip, and any of
        /// these holds: the owner drop-down flag is set, the cursor is over its bounds, an item is
        /// selected, or an item's drop-down is open.
        /// </summary>
        private bool _isTracking()
        {
            if (_owner == null || ToolStrip == null || !this.Visible)
                return false;

            // 0 ) In popup?
            if (InOwnerDropDown)
                return true;

            // (1) Mouse over?
            if (Bounds.Contains(Cursor.Position))
                return true;

            // (2) Any item selected?
            foreach (ToolStripItem item in ToolStrip.Items)
            {
                if (item.Selected)
                    return true;
                // An open submenu keeps the floatie tracking even when the cursor has left the
                // floatie's bounds to move over the submenu.
                if (item is ToolStripDropDownItem && ((ToolStripDropDownItem)item).DropDown.Visible)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// This getter has a side effect: it sets or clears the shared tracking field. Reading it
        /// on several floaties therefore leaves the field on the last one that reported true.
        /// </summary>
        public bool IsTracking
        {
            get 
            { 
                bool tr = _isTracking();
                if (tr)
                    s_trackingFloatie = this;
                else if (s_trackingFloatie == this)
                    s_trackingFloatie = null;
                return tr;
            }
        }
        protected static FloatieBase TrackingFloatie
        {
            get { return s_trackingFloatie;  }
        }
        #region IShadowSource Members

        /// <summary>
        /// Returning null makes ShadowWindow build the shadow shape from GetRectangles instead of
        /// from a region.
        /// </summary>
        Region IShadowSource.GetDisposableRegion()
        {
            return null;
        }

        Rectangle[] IShadowSource.GetRectangles()
        {
            return GetRectangles();
        }

        #endregion

        /// <summary>
        /// The default shadow outline is the tool strip's bounds, so subclasses with a strip get a
        /// shadow shaped like it.
        /// </summary>
        protected virtual Rectangle[] GetRectangles()
        {
            return new Rectangle[] { ToolStrip.Bounds };
        }

        /// <summary>
        /// The ribbon's handle is preferred. Otherwise the root owner of the owner control's window
        /// is used. Zero is returned when there is no handle yet or a call throws, and callers skip
        /// their work on zero.
        /// </summary>
        protected IntPtr GetRootWindow()
        {
            try
            {
                if (_owner == null || _owner.Control == null)
                    return IntPtr.Zero;

                if (_owner.Ribbon != null && _owner.Ribbon.IsHandleCreated)
                    return _owner.Ribbon.Handle;
                else if (_owner.Control.IsHandleCreated)
                    return Win32.GetAncestor(_owner.Control.Handle, 3 /* GA_ROOTOWNER */);
                else
                    return IntPtr.Zero;
            }
            catch
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Walks the owner control's parents looking for a designer overlay control, matched by
        /// type name. If one is found, the point must fall inside its client area; if none is
        /// found, the position counts as visible. The caller must ensure the owner control is not
        /// null.
        /// </summary>
        private bool IsFloatiePositionVisible(Point p)
        {
            // Visibility check
            Control ctl = _owner.Control.Parent;
            while (ctl != null)
            {
                if (ctl.GetType().FullName.Contains("DesignerFrame+OverlayControl"))
                    return ctl.ClientRectangle.Contains(ctl.PointToClient(p));
                ctl = ctl.Parent;
            }
            return true;
        }

        /// <summary>
        /// Checks, in order: this process is in the foreground, the owner control has a handle, a
        /// designer is active (in design time), and the floatie is tracking. The floatie is then
        /// refused if focus lies elsewhere, if another floatie is tracking, if the popup point is
        /// off the design surface, or if the owner is not part of the active designer. Finally the
        /// cursor must be over the floatie or the owner. Any exception yields false.
        /// </summary>
        public bool CanShow()
        {
            try
            {
                if (!ForegroundProcess.IsOwnProcessForeground)
                    return false;

                // Without a created handle the focus walk below has no starting window, so the
                // floatie stays hidden.
                if (_owner == null || _owner.Control == null || !_owner.Control.IsHandleCreated)
                    return false;
                // When a designer event service exists but no designer is active, the floatie
                // stays hidden.
                if (_des != null && _des.ActiveDesigner == null)
                    return false;

                // A floatie the user is working in stays up regardless of focus or cursor
                // position.
                if (IsTracking)
                    return true;

                // (0) Parent/child AAA
                IntPtr focusedHandle = Win32.GetFocus();
                Control focusCtl =  Control.FromHandle(focusedHandle);
                // When focus is in any floatie, this check is skipped. Otherwise the focused
                // window must be the owner control or one of its ancestors, or the extension's
                // container control or one of its ancestors.
                if (!(focusCtl is FloatieBase))
                {
                    IntPtr ctrHandle = _owner.Control.Handle;
                    bool inOrig = false;
                    // The walk goes upward from the owner control's handle. A focused child window
                    // of the owner therefore does not match.
                    while (ctrHandle != IntPtr.Zero)
                    {
                        if (ctrHandle == focusedHandle)
                        {
                            inOrig = true;
                            break;
                        }
                        ctrHandle = Win32.GetParent(ctrHandle);
                    }
                    // The container control gets a second chance only when the owner's own chain
                    // did not match.
                    if (!inOrig && _ownerExt != null && _ownerExt.FloatieContainerControl != null)
                    {
                        ctrHandle = _ownerExt.FloatieContainerControl.Handle;
                        while (ctrHandle != IntPtr.Zero)
                        {
                            if (ctrHandle == focusedHandle)
                            {
                                inOrig = true;
                                break;
                            }
                            ctrHandle = Win32.GetParent(ctrHandle);
                        }
                    }
                    if (!inOrig)
                        return false;
                }

                // (1) No other floatie already visible? (should not applies to Main window)
                if (!IsMain)
                {
                    // Only one non-main floatie may appear at a time. If any other registered
                    // floatie is tracking, this one is refused.
                    foreach (FloatieBase fb in s_floaties)
                        if (fb != this && fb.IsTracking)
                            return false;
                }
                
                // (2) Visible & in same parent?
                Point offset = _owner.PopupLocation;
                // The popup location must lie inside the designer overlay, so a floatie is not
                // shown for a control that is scrolled out of view.
                if (!IsFloatiePositionVisible(offset))
                    return false;

                // (3) DesignMode check
                bool bContained = false;
                // In design time the control, or the extension's container when it has one, must
                // be a component of the active designer. This hides floaties whose owner belongs
                // to a designer that is not active.
                if (_des != null)
                {
                    // The extension's container takes precedence over the owner control when it is
                    // set.
                    object obj = (_ownerExt != null && _ownerExt.FloatieContainer != null) ? _ownerExt.FloatieContainer : (object)_owner.Control;
                    foreach (object comp in _des.ActiveDesigner.Container.Components)
                    {
                        if (comp == obj)
                        {
                            bContained = true;
                            break;
                        }
                    }
                    if (!bContained)
                        return false;
                }

                // (4) Cursor Inside?
                bContained = Visible && Bounds.Contains(Cursor.Position) || IsTracking;
                // Otherwise the owner must report the cursor inside, and the cursor must also be
                // within the owner control's client rectangle.
                if (!bContained)
                    bContained = _owner.CursorInside && _owner.Control.ClientRectangle.Contains(_owner.Control.PointToClient(Cursor.Position));

                // (5) We are done - lets return
                return bContained;
            }
            catch (Exception)
            {
                // Failures such as a handle destroyed mid-check count as "do not show".
                return false;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns null when the subclass has no strip, so callers must check the result.
        /// </summary>
        public ToolStripItemCollection Items
        {
            get { return ToolStrip == null ? null : ToolStrip.Items; }
        }
        #endregion

        #region Events Handling
        /// <summary>
        /// A designer switch re-runs CanShow and hides the floatie when it no longer qualifies.
        /// Exceptions are swallowed because this runs inside a designer service event.
        /// </summary>
        private void _des_ActiveDesignerChanged(object sender, ActiveDesignerEventArgs e)
        {
            try
            {
                if (!CanShow())
                    Hide();
            }
            catch { ;}
        }

        /// <summary>
        /// Exceptions thrown by any floatie are swallowed so they do not escape the timer tick.
        /// </summary>
        static private void s_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                foreach (FloatieBase fl in s_floaties)
                    fl.OnTimerTick();
            }
            catch { ;}
        }

        /// <summary>
        /// No-op by default. Subclasses put their show and hide logic here.
        /// </summary>
        protected virtual void OnTimerTick()
        {
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Called before the window becomes visible, so the location and opacity are applied before
        /// it appears and the owner is told to keep showing.
        /// </summary>
        protected virtual void OnShowing()
        {
            if (_owner != null)
            {
                Location = _owner.PopupLocation;
                Opacity = _owner.FloatieOpacity;
                _owner.KeepShowing();
            }
        }
        /// <summary>
        /// Runs after the window is hidden and tells the owner it may take focus again.
        /// </summary>
        protected virtual void OnHidden()
        {
            if (_owner != null)
                _owner.AllowFocus();
        }

        /// <summary>
        /// Forces shadow to be really painted when the window is actually updated
        /// (should be called in OnPaintNonClient)
        /// </summary>
        protected void DrawShadow()
        {
            // Attach discards any existing shadow window for this form and creates a fresh one
            // sized to the current bounds.
            if (this.Visible && HasShadow)
                ShadowWindow.Attach(this);
        }
        protected void HideShadow()
        {
            ShadowWindow.Detach(this);
        }

        #region Visibility control
        /// <summary>
        /// The order matters. OnShowing runs before the base call so it can position the window,
        /// and OnHidden runs after the window is actually hidden.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (value)
                OnShowing();

            base.SetVisibleCore(value);
            if (!value)
                OnHidden();

            // Weird things happen occasionally..this is a workaround
            if (value && this.Owner == null)
            {
                Win32.SetWindowPos(Handle, Win32.SWP_HWND.HWND_TOPMOST, 0, 0, 0, 0, Win32.SWP_NOSIZE | Win32.SWP_NOMOVE | Win32.SWP_NOACTIVATE);
            }
        }
        #endregion

        #endregion
        /// <summary>
        /// Message handling applies only to floaties with an owner. It keeps the shadow fresh on
        /// paint, hides the floatie when the application is deactivated, keeps the root window's
        /// frame drawn active, and refuses mouse activation.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (_owner == null)
            {
                base.WndProc (ref m);
                return;
            }

            switch (m.Msg)
            {
                case 0x000F: // WM_PAINT
                    DrawShadow(); // default wndproc will reset SPF_FRAMECHANGED so do it later
                        // using SPF_FRAMECHANGED causes flicks and doesn't work so well );
                    base.WndProc(ref m);
                    break;
                case Win32.WM_ACTIVATEAPP:
                    base.WndProc(ref m); /* let it to work (bug when the window is drawin twice - double border. Or clicking on the Floatie minimize hosting form if floatie is in top-level window)*/
                    if ((int)m.WParam == 0 /*app deactivated*/)
                    {
                        // Protect the ribbon like this
                        Hide();
                    }
                    break;
                // When the activation test passes, WM_NCACTIVATE with 1 is sent to the root window
                // so its frame keeps the active look while the floatie is involved.
                case Win32.WM_ACTIVATE:
                    if (((int)m.WParam & 0x1111) != 0)
                    {
                        IntPtr ribbonForm = GetRootWindow();
                        if (ribbonForm != IntPtr.Zero)
                            Win32.SendMessage(ribbonForm, Win32.WM_NCACTIVATE, (IntPtr)0x1, IntPtr.Zero);
                    }
                    base.WndProc(ref m);
                    break;
                // The base procedure is not called, so clicking the floatie does not activate it
                // and focus stays with the owner.
                case Win32.WM_MOUSEACTIVATE:
                    m.Result = (IntPtr)Win32.MA_NOACTIVATE;
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}

/// <summary>
/// Creates a standalone layered window with shaded gradient borders for the given form
/// </summary>
internal class ShadowWindow : NativeWindow
{
    /// <summary>
    /// The shadow window is this many pixels wider and taller than the form. It is also the number
    /// of shading passes in UpdateBorder.
    /// </summary>
    internal const int ShadowWidth = 4;

    /// <summary>
    /// How far the shadow is offset down and right from the form's outline before it is cut away.
    /// </summary>
    internal const int ShadowInset = 3;
    #region standalone
    // form -> parent form

    private static Hashtable formToBorder = new Hashtable();

    /// <summary>
    /// Detach runs first, so a form has at most one entry in the table and repeated paints replace
    /// the shadow window instead of stacking new ones.
    /// </summary>
    public static void Attach(Form fm)
    {
        Detach(fm);
        for (int i=0; i < 1; i++)
            formToBorder[fm] = new ShadowWindow(fm);
    }
    /// <summary>
    /// Forms without an entry are ignored. With an entry, this tears the shadow down the same way a
    /// close, resize or visibility change does.
    /// </summary>
    public static void Detach(Form fm)
    {
        ShadowWindow sb = formToBorder[fm] as ShadowWindow;
        if (sb != null)
            sb.formClosed(fm, null);
    }
    #endregion

    /// <summary>
    /// Screen rectangle of the shadow window: the form's top-left corner and size, plus ShadowWidth
    /// in each dimension.
    /// </summary>
    Rectangle wndPos = Rectangle.Empty;
    Form parentForm;

    /// <summary>
    /// The form's close, visibility and size events are subscribed so that any of them destroys the
    /// shadow. The form's next paint creates a new one through Attach.
    /// </summary>
    private ShadowWindow(Form parentform)
    {
        parentForm = parentform;
        parentForm.Closed += new EventHandler(formClosed);
        parentForm.VisibleChanged += new System.EventHandler(form_VisibleChanged);
        parentForm.SizeChanged += new EventHandler(form_SizeChanged);

        // Get our position from the parent window
        wndPos = new Rectangle(
            parentForm.Left,
            parentForm.Top,
            parentForm.Width + ShadowWidth,
            parentForm.Height + ShadowWidth
        );

        // Create our own window
        CreateParams cp = new CreateParams();
        // Setting the form as parent ties the shadow window to the form.
        cp.Parent = parentForm.Handle;
        cp.X = wndPos.X;
        cp.Y = wndPos.Y;
        cp.Width = wndPos.Width;
        cp.Height = wndPos.Height;
        cp.Style = (unchecked((int)0x80000000));
        cp.ExStyle = (int)(Win32.WS_EX_LAYERED | Win32.WS_EX_NOACTIVATE | 0x00000080 /* WS_EX_TOOLWINDOW */);

        CreateHandle(cp);

        // Inserting after the form's handle places the shadow directly below the form in z-order,
        // and the window is shown without activating it.
        Win32.SetWindowPos(Handle, parentForm.Handle, cp.X, cp.Y, cp.Width, cp.Height,
            Win32.SWP_NOACTIVATE | 0x0040 /* SWP_SHOWWINDOW */);

        // Set it's region to fit the form and paint it
        UpdateBorder();
    }

    /// <summary>
    /// Each of these three handlers tears the shadow down, because its bitmap was rendered for the
    /// old size or visibility.
    /// </summary>
    private void formClosed(object sender, EventArgs e)
    {
        Dispose();
    }

    private void form_SizeChanged(object sender, EventArgs e)
    {
        Dispose();
    }
    private void form_VisibleChanged(object sender, System.EventArgs e)
    {
        Dispose();
    }
    /// <summary>
    /// Removes the handlers and the table entry before hiding and destroying the handle, so events
    /// raised later do not reach a shadow whose parent form is null.
    /// </summary>
    private void Dispose()
    {
        // unsubscribe
        this.parentForm.Closed -= new EventHandler(formClosed);
        this.parentForm.VisibleChanged -= new System.EventHandler(form_VisibleChanged);
        this.parentForm.SizeChanged -= new EventHandler(form_SizeChanged);

        // are we even in the list anymore?
        formToBorder.Remove(this.parentForm);

		// don't call us anymore
        this.parentForm = null;

        // Remove our region and hide our window
        Win32.ShowWindow(this.Handle, 0); // SW_HIDE

        // Destroy our handle
        this.DestroyHandle();
    }

    /// <summary>
    /// Builds the shadow band for one pass. The form shape is intersected with a copy shifted by
    /// ShadowInset, shifted again by border, and then the original shape is cut away. For a 100x20
    /// rectangle with border 2, this leaves a 2-pixel strip along the right and bottom edges,
    /// starting 5 pixels in from the far corners.
    /// </summary>
    private Region FormRegionWithoutShadow(int border)
    {
        Region rgn;
        IShadowSource irp = parentForm as IShadowSource;

        // Check for coher classes first
        if (irp == null)
            rgn = parentForm.Region.Clone(); // just our form
        else
        {
            rgn = irp.GetDisposableRegion();
            if (rgn == null)
            {
                Rectangle[] rectangles = irp.GetRectangles();
                rgn = new Region();
                rgn.MakeEmpty();
                foreach (Rectangle rc in rectangles)
                {
                    rgn.Union(rc);
                }
            }
        }

        Region notInner = rgn.Clone();
        Region dropShadow = rgn.Clone();

        dropShadow.Translate(ShadowInset, ShadowInset);
        rgn.Intersect(dropShadow);
        dropShadow.Dispose();

        // Translate the region into our client coords
        rgn.Translate(border, border);

        // Subtract the inner region..
        rgn.Exclude(notInner);
        notInner.Dispose();

        return rgn;
    }

    private void UpdateBorder()
    {
        // A form that is not an IShadowSource is cloned through its Region, so a null Region would
        // fail. No shadow is drawn in that case.
        if (this.parentForm.Region == null && !(this.parentForm is IShadowSource))
            return;

        // Create a DIB to draw into
        Bitmap dib = new Bitmap(wndPos.Width, wndPos.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        Graphics dibGraphics = Graphics.FromImage(dib);
        SolidBrush brush = new SolidBrush(Color.FromArgb(25, 0, 0, 16));

        // Strips are filled from widest (4) to narrowest (1) with a faint translucent brush.
        // Pixels next to the form are covered four times and the outermost pixels once, which
        // produces the fade.
        for (int i = ShadowWidth; i > 0; i--)
        {
            Region rgn = FormRegionWithoutShadow(i);
            dibGraphics.FillRegion(brush, rgn);
            rgn.Dispose();
        }
        brush.Dispose();

        // Create and setup the memory DC we're going to be drawing into
        IntPtr dc = Win32.GetDC(IntPtr.Zero);
        IntPtr memDc = Win32.CreateCompatibleDC(dc);
        IntPtr pOld;

        // The bitmap keeps its per-pixel alpha. UpdateLayeredWindow uses that alpha because of the
        // blend settings below.
        IntPtr bitmap = dib.GetHbitmap(Color.FromArgb(0));
        pOld = Win32.SelectObject(memDc, bitmap);

        // These are needed for the UpdateLayeredWindow call..
        Win32.SIZE pSize; pSize.cx = wndPos.Width; pSize.cy = wndPos.Height;
        Win32.POINT pPos; pPos.x = wndPos.Left; pPos.y = wndPos.Top;
        Win32.POINT pZero; pZero.x = 0; pZero.y = 0;

        // Setup Alpha channel info..
        Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();
        blend.BlendOp = Win32.AC_SRC_OVER;
        blend.BlendFlags = 0;
        // A constant alpha of 255 leaves the bitmap's own alpha values unchanged.
        blend.SourceConstantAlpha = 255;
        blend.AlphaFormat = Win32.AC_SRC_ALPHA;

        Win32.UpdateLayeredWindow(
            this.Handle,
            dc,
            ref pPos,
            ref pSize,
            memDc,
            ref pZero,
            0,
            ref blend,
            Win32.ULW_ALPHA
        );

        // Delete GDI stuff
        Win32.SelectObject(memDc, pOld);
        // The old object is selected back into the memory DC before the bitmap is deleted, because
        // a bitmap still selected into a DC cannot be freed.
        Win32.ReleaseDC(IntPtr.Zero, dc);
        Win32.DeleteObject(bitmap);
        Win32.DeleteDC(memDc);
        dib.Dispose();
        dibGraphics.Dispose();
    }

    /// <summary>
    /// Background erasing is skipped because the layered window's content comes only from
    /// UpdateLayeredWindow. Mouse activation is refused and the click is discarded.
    /// </summary>
    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
        switch (m.Msg)
        {
            case 0x0014: // WM_ERASEBKGND
                // Ignore teh message..
                break;
            case Win32.WM_MOUSEACTIVATE:
                m.Result = (System.IntPtr)4; // MA_NOACTIVATEANDEAT
                break;
            default:
                base.WndProc(ref m);
                break;
        }
    }
}
/// <summary>
/// ToolStrip that not activates its window
/// </summary>
internal class NonActivatingToolStrip : ToolStrip
{
    /// <summary>
    /// Refuses activation on click, so pressing a strip item inside a floatie leaves focus where it
    /// was.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
        if (m.Msg == Win32.WM_MOUSEACTIVATE)
        {
            m.Result = (IntPtr)Win32.MA_NOACTIVATE;
        }
        else
        {
            base.WndProc(ref m);
        }
    }
}
