using C1.Win.Util;
using C1.Util.Win;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Size = System.Drawing.Size;
using C1.Win.StyleEngine;
using C1.Win.Accessibility;

namespace C1.Framework
{
    /// <summary>
    /// Represents the form that contains a dropdown item
    /// </summary>
    public abstract class DropDownFormBase : Form, IDropDownForm, IMessageFilter, ISupportUia, ISupportUiaContainer
    {
        #region Members
        /// <summary>
        /// The one drop-down that currently has the application message filter registered; set by
        /// RegisterFilter and cleared by UnregisterFilter, so at most one form in a chain filters
        /// messages at a time.
        /// </summary>
        private static DropDownFormBase _dropDownForm;

        /// <summary>
        /// The nested drop-down opened from this one; cleared whenever the nested form is hidden,
        /// so hiding this form can hide the whole chain above it.
        /// </summary>
        private DropDownFormBase _innerDropDown;

        /// <summary>
        /// Forms in the parent chain that already had InternalFocusMovement set when
        /// StartFocusMovement ran; StopFocusMovement leaves their flag untouched so nested focus
        /// moves do not clear an outer one.
        /// </summary>
        private List<Form> _focusMovementIgnore;
        private Control _control;

        /// <summary>
        /// Corners used to build the window region; starts as Corners and is swapped top for bottom
        /// when the form flips above its owner.
        /// </summary>
        private Corners _ownerCorners;
        private Corners _corners;

        private readonly DropDownSizing _sizing;
        /// <summary>
        /// Content size before the grip is added; restored onto Control when the form hides so the
        /// next measurement starts from the unstretched size.
        /// </summary>
        private Rectangle _contentRect;
        #endregion

        /// <summary>
        /// Occurs when the form has changed its' boundaries
        /// </summary>
        internal event System.EventHandler<BoundsChangedEventArgs> BoundsChanged;

        #region ctor
        /// <summary>
        /// Create a new form to contain a dropdown item
        /// </summary>
        /// <param name="owner">A component which should contain the <see cref="DropDownFormBase"/></param>
        protected DropDownFormBase(IDropDownOwner owner) : base()
        {
            // Created before anything else because the style setters below and the property
            // accessors read sizing state.
            _sizing = new DropDownSizing(this);

            DropDownOwner = owner;

            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // Lets the form see Enter and Escape in OnKeyPress before the hosted control consumes
            // them.
            KeyPreview = true;
            // Bounds are computed in RefreshBounds, so Windows must not place the form itself.
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            ShowIcon = false;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Disposes the object
        /// </summary>
        /// <param name="disposing">Is it explicit call to dispose method</param>
        protected override void Dispose(bool disposing)
        {
            // Dispose can be reached more than once, so a second call returns without touching the
            // region or the filter again.
            if (IsDisposed)
                return;

            Region?.Dispose();

            // Only the registered form owns the static filter slot; unregistering from another
            // form would clear the slot for the wrong one.
            if (_dropDownForm == this)
                UnregisterFilter();

            base.Dispose(disposing);
        }
        #endregion

        #region Public abstract members
        /// <summary>
        /// Method which applies the style properties for the form and it's contents. Called once per theme change.
        /// </summary>
        /// <param name="style">Style object used to apply the style</param>
        /// <param name="dpi">Current DPI used to apply the style</param>
        public abstract void ApplyStyle(C1.Win.Themes.BaseStyle style, int dpi);
        #endregion

        #region Abstract & Virtual members
        /// <summary>
        /// When overriden, calculate the content size of the form
        /// </summary>
        protected abstract Size GetContentSize();
        #endregion

        #region SubForm methods
        /// <summary>
        /// Prepares the dropdown form and shows it
        /// </summary>
        public void OpenForm()
        {
            // Opening proceeds in a fixed order: close or hand over any drop-down that is already
            // open, link into the parent chain, then show. Showing first would leave two unrelated
            // chains registered at once.
            Form parentForm = GetParentForm();
            DropDownFormBase topForm = _dropDownForm;

            if (topForm != null)
            {
                // A drop-down opened on another UI thread cannot be hidden from here, so it is
                // cancelled on its own thread and then treated as if none were open.
                if(topForm.InvokeRequired)
                {
                    topForm.Invoke(new Action(() => { topForm.CancelDropDownInternal(); }));
                    topForm = null;
                }
            }
            
            if (parentForm != null)
            {
                // In a remote session the form is made owned by the parent so it stays with it in
                // z-order.
                if (SystemInformation.TerminalServerSession)
                    Owner = parentForm;

                // Another chain is open: hide every drop-down in it that is not an ancestor of
                // this one.
                if (topForm != null && topForm != parentForm)
                    topForm.HideOtherSubForms(parentForm);

                // Opening from inside a drop-down makes this form its nested child and takes the
                // message filter away from the parent, because ShowDropDownInternal registers this
                // form instead.
                if (parentForm is DropDownFormBase dropDownForm)
                {
                    dropDownForm._innerDropDown = this;
                    if (dropDownForm == _dropDownForm)
                        dropDownForm.UnregisterFilter();
                }
            }
            else if (topForm != null)
                topForm.CancelDropDownInternal();

            // Reset so that PreFilterMessage does not take a stale result as a request to close.
            DialogResult = DialogResult.None;

            try
            {
                // While a focusable form is shown, focus passes between forms of the chain; the
                // flag keeps OnDeactivate in the ancestors from treating that as leaving the
                // drop-down.
                if (Focusable)
                    StartFocusMovement();

                // Setting Visible raises OnVisibleChanged, which lays out the bounds and notifies
                // the owner before the filter is registered.
                Visible = true;

                // A handler during showing may have disposed the form; registering a filter for it
                // would leave a dead form receiving messages.
                if (!IsDisposed)
                    ShowDropDownInternal(false);
            }
            finally
            {
                // In finally so that the focus flags are cleared even if showing throws.
                if (Focusable)
                    StopFocusMovement();
            }
        }

        /// <summary>
        /// Closes the form
        /// </summary>
        public void CloseForm()
        {
            // Uses AlwaysPostChanges so a form that must always post still posts when closed from
            // outside.
            CloseDropDown(AlwaysPostChanges);
        }

        /// <summary>
        /// Force dropdown to post changes after closing even in DropDown mode
        /// </summary>
        protected bool AlwaysPostChanges
        {
            get;
            set;
        }

        /// <summary>
        /// Is the form being closed
        /// </summary>
        protected bool ClosingUp
        {
            get;
            set;
        }

        /// <summary>
        /// Can the form get focus or is it only a popup tool-window
        /// </summary>
        public bool Focusable
        {
            get;
            set;
        }

        /// <summary>
        /// Will the drop-down form have a system-provided drop shadow
        /// </summary>
        protected bool HasShadow
        {
            get;
            set;
        }

        /// <summary>
        /// Is activation of the very next deactivation going to be ignored
        /// </summary>
        protected bool IgnoreNextDeactivate
        {
            get;
            set;
        }

        /// <summary>
        /// Is the focus been moved between dropdown forms
        /// </summary>
        public bool InternalFocusMovement
        {
            get;
            set;
        }

        /// <summary>
        /// Can the form be closed via Esc key
        /// </summary>
        protected bool NoCancelOnEscape
        {
            get;
            set;
        }

        /// <summary>
        /// Ignore dropdown closing by item click
        /// </summary>
        protected bool NoHideOnItemClick
        {
            get;
            set;
        }

        /// <summary>
        /// Can the form be closed via Enter key
        /// </summary>
        protected bool NoPostOnEnter
        {
            get;
            set;
        }
        #endregion

        #region Protected members
        /// <summary>
        /// Corners of the window
        /// </summary>
        protected Corners Corners
        {
            // Changing the corners drops the current region; SetRegion rebuilds it from the new
            // value on the next bounds refresh.
            get
            {
                return _corners;
            }
            set
            {
                if (_corners != value)
                {
                    _corners = value;

                    // The old region is disposed here because assigning null leaves the previous
                    // object alive.
                    Region?.Dispose();
                    Region = null;
                }
            }
        }

        /// <summary>
        /// Are the borders rounded or not
        /// </summary>
        protected bool PlainBorders
        {
            get
            {
                return _sizing.PlainBorders;
            }
            set
            {
                _sizing.PlainBorders = value;
            }
        }

        /// <summary>
        /// Color of the borders of the form
        /// </summary>
        protected Color BorderColor
        {
            get
            {
                return _sizing.BorderColor;
            }
            set
            {
                _sizing.BorderColor = value;
            }
        }

        /// <summary>
        /// Can the form be resized and in what way
        /// </summary>
        protected FormSizingMode FormSizingMode
        {
            get
            {
                return _sizing.Grip.Mode;
            }
            set
            {
                _sizing.Grip.Mode = value;
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// The content of the dropdown
        /// </summary>
        public Control Control
        {
            get
            {
                return _control;
            }
            set
            {
                // Assigning the same control again would clear and re-add it; the check avoids
                // that.
                if (_control != value)
                {
                    // The form hosts exactly one control, so any previous one is removed first.
                    Controls.Clear();

                    _control = value;

                    if (_control != null)
                    {
                        // Placement is fixed at the origin and sized explicitly by RefreshBounds
                        // and resizing, so docking and right or bottom anchors would fight those
                        // calls.
                        _control.Location = Point.Empty;
                        _control.Visible = true;
                        _control.Dock = DockStyle.None;
                        _control.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                        // Content takes the host control's font so the popup matches the control
                        // it drops from.
                        if (DropDownOwner.HostControl != null)
                            _control.Font = DropDownOwner.HostControl.Font;
                        

                        Controls.Add(_control);
                    }
                }
            }
        }

        /// <summary>
        /// The current owner of the drop-down
        /// </summary>
        public IDropDownOwner DropDownOwner { get; }
        #endregion

        #region Protected events
        /// <summary>
        /// When overriden, implements the drop down opened event for the short of the project
        /// </summary>
        protected virtual void OnOwnerDropDownOpened()
        {
            DropDownOwner.HandleDropDownOpened();
        }

        /// <summary>
        /// When overriden, implements the drop down closed event for the short of the project
        /// </summary>
        protected virtual void OnOwnerDropDownClosed()
        {
            DropDownOwner.HandleDropDownClosed();
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// When overriden allows the user to position the drop-down form manually, prior
        /// to DropDownAlign property being applied
        /// </summary>
        /// <returns>False to apply the style</returns>
        protected virtual bool PrepareDropDownLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
        {
            // The base class never positions the form itself, so the content size and alignment
            // rules always apply unless overridden.
            return false;
        }

        /// <summary>
        /// Calculate the bounds of the owner
        /// </summary>
        protected virtual Rectangle GetOwnerBounds()
        {
            // Requires the host control to implement IView; a host without it fails on the next
            // line.
            Control ownerControl = DropDownOwner.HostControl;
            IView view = ownerControl as IView;
            Element contentElement = view.Element;

            // An extended owner can name a narrower element, such as the editable part, as the
            // anchor instead of the whole view.
            if (DropDownOwner is IDropDownOwnerExtended ownerExtended)
                contentElement = ownerExtended.ContentElement;

            // Bounds of an element awaiting layout are stale, so the view is laid out first with a
            // temporary Graphics.
            if(contentElement.IsDirty)
            {
                using (Graphics g = ownerControl.CreateGraphics())
                    view.Element?.Layout(g);
            }

            var result = view.GetBounds(contentElement);
            if (contentElement.Style != null)
            {
                // Margins are removed so the popup aligns with the drawn element rather than its
                // outer margin box.
                result = contentElement.Style.MarginsRtl.Deflate(result);
            }

            return result;
        }

        /// <summary>
        /// Calculate the bounds and set them for this drop-down form, prepare them on top for it to display
        /// </summary>
        protected virtual void RefreshBounds()
        {
            // Restores the unflipped corners; SetBoundsAsDropDown swaps them again only if the
            // form ends up above the owner.
            _ownerCorners = Corners;

            var rect = DropDownOwner.HostControl.RectangleToScreen(GetOwnerBounds());

            /* Later after measuring some parts of the drop-down form we'll call set bounds, but prior to that,
             the form will not know it's width, and an additional measurements will be done to fit the content to
            fill the width. Call here to base class width.
            */
            SetBounds(rect.X, rect.Y, Width, Height);

            // Zero start values: an override of PrepareDropDownLocation fills them in, otherwise
            // the content size is used.
            int x = 0;
            int y = 0;
            int width = 0;
            int height = 0;

            if (!PrepareDropDownLocation(ref x, ref y, ref width, ref height, rect))
            {
                Size contentSize = GetContentSize();

                width = contentSize.Width;
                height = contentSize.Height;
                // Remembered without the grip, so the grip height is added once per refresh and
                // not accumulated on reopen.
                _contentRect = new Rectangle(0, 0, width, height);
                // Example: with a 10 pixel grip at 96 dpi, content 200 high gives a form 210 high;
                // at 144 dpi the grip scales to 15.
                height = _sizing.Grip.CalculateNewHeight(height);

                // The side-aware placement runs first; unless the drop-down sticks to the side
                // border, the alignment rules then override x and y and decide the final position.
                SetBoundsAsDropDown(ref x, ref y, ref width, ref height, rect);
                if (!DropDownOwner.StickDropDownToSideBorder)
                {
                    ApplyDropDownAlign(ref x, ref y, ref width, ref height, rect);
                }
            }

            // Client-relative rectangle of the full form, reduced below to the area inside borders
            // and grip.
            var rc = new Rectangle(0, 0, width, height);

            // We need to actually set bounds twice, as it should be to calculations for right to left
            SetBounds(x, y, width, height);
            // Makes Windows send WM_NCCALCSIZE again so the client area matches the new border and
            // grip layout.
            Win32.FrameChanged(this.Handle);

            // The hosted control fills only the client area; sizing it to the whole form would let
            // it cover the border and grip.
            rc = _sizing.CalculateCenterRect(rc);
            Control?.SetBounds(0, 0, rc.Width, rc.Height);

            // Region is built last because it uses the window rectangle as actually set.
            SetRegion();
        }

        /// <summary>
        /// Calculate the graphical size of the border
        /// </summary>
        protected Size GetBorderSize()
        {
            return _sizing.GetBorderSize();
        }
        #endregion

        #region IDropDownForm interface members
        /// <summary>
        /// Make sure the form has focus (if needed) prior to closing
        /// </summary>
        protected virtual void CheckHover()
        {
        }

        /// <summary>
        /// Close the drop-down form and then post changes
        /// </summary>
        /// <param name="doPost">Allow posting of changes</param>
        protected void CloseDropDown(bool doPost)
        {
            // IsClosing is held true across the hide so the owner can ignore focus and value
            // events raised by the closing itself.
            DropDownOwner.IsClosing = true;

            var parentForm = GetParentForm();
            var parentDropDown = parentForm as DropDownFormBase;
            DropDownFormBase forceFocusHere = null;

            // Focus must go back to the parent before this form hides, or Windows hands activation
            // to an unrelated window.
            if (parentForm != null && parentForm.CanFocus)
            {
                if (parentDropDown == null || parentDropDown.Focusable)
                    parentForm.Focus();
                else
                    forceFocusHere = parentDropDown;
            }
            else if (parentDropDown != null && !parentDropDown.Focusable)
                forceFocusHere = parentDropDown;

            // Hides this form and any nested forms, posting only if doPost is true.
            HideSubForm(null, doPost, forceFocusHere);

            if (parentDropDown != null)
            {
                parentDropDown._innerDropDown = null;
                // The parent becomes the active drop-down again: it registers the filter and
                // regains focus.
                parentDropDown.ShowDropDownInternal(true);
            }
            DropDownOwner.IsClosing = false;
        }

        /// <summary>
        /// Close all open drop-down forms without posting the changes
        /// </summary>
        protected void CloseAllForms()
        {
            // Cross-thread calls are marshalled because hiding a form touches its window handle.
            if (!InvokeRequired)
                CancelDropDownInternal();
            else
            {
                Invoke(new Action(() =>
                {
                    CancelDropDownInternal();
                }));
            }
        }

        /// <summary>
        /// Close the form after clicking an item, allow post of the items
        /// </summary>
        /// <param name="clickedElement">The element to post</param>
        /// <param name="doPost">Post the changes or not</param>
        /// <param name="forceToCloseThis">Block and ignore NoHideOnItemClick check</param>
        protected void ItemClicked(Element clickedElement, bool doPost, bool forceToCloseThis)
        {
            // A form that stays open on item click ignores the click unless the caller forces it
            // closed.
            if (!forceToCloseThis && NoHideOnItemClick)
                return;

            // Focus returns to the bottom ordinary form first so hiding the drop-downs does not
            // activate another application.
            var lowerForm = FindTopParent();
            if (lowerForm != null && lowerForm.CanFocus)
            {
                StartFocusMovement();
                lowerForm.Focus();
                StopFocusMovement();
            }

            // Walks down from this form, hiding each one until reaching a parent that keeps itself
            // open on item clicks. Only the first form posts the clicked element; later forms post
            // with no element and only if AlwaysPostChanges is set.
            DropDownFormBase fromTop = this;

            do
            {
                fromTop.HideSubForm(clickedElement, doPost, null);

                clickedElement = null;
                fromTop = fromTop.GetParentForm() as DropDownFormBase;

                if (fromTop == null)
                    break;

                fromTop._innerDropDown = null;
                doPost = fromTop.AlwaysPostChanges;
            } while (!fromTop.NoHideOnItemClick);

            // The whole chain was closed, so focus and active drawing go back to the host form.
            if (fromTop == null)
            {
                CancelTopForm(true);
                return;
            }

            // A parent that stays open becomes the active drop-down again.
            fromTop.ShowDropDownInternal(true);
        }

        /// <summary>
        /// Get parent form of the drop-down form
        /// </summary>
        protected Form GetParentForm()
        {
            // Returns null when the owner has no host control or the host is not yet on a form.
            Control parent = DropDownOwner.HostControl;

            return parent?.FindForm();
        }
        #endregion

        #region Private methods - bounds
        /// <summary>
        /// Apply the DropDownAlign property
        /// </summary>
        protected void ApplyDropDownAlign(ref int x, ref int y, ref int width, ref int height, Rectangle rect)
        {
            // Placement is clamped to the working area of the screen holding the owner, which
            // excludes the taskbar.
            Rectangle screen = Screen.FromRectangle(rect).WorkingArea;
            var isRightToLeft = DropDownOwner.IsRightToLeft;

            switch (DropDownOwner.DropDownAlign)
            {
                case DropDownAlignment.Left:
                    // In right-to-left layout, left alignment means aligning the right edges.
                    x = !isRightToLeft ? rect.X : rect.Right - width;
                    break;
                case DropDownAlignment.Center:
                    // Example: owner at x 100, 200 wide, popup 120 wide gives x = 100 + 40 = 140.
                    x = rect.X + (rect.Width - width) / 2;
                    break;
                case DropDownAlignment.Right:
                    x = isRightToLeft ? rect.X : rect.Right - width;
                    break;
                case DropDownAlignment.Default:
                    {
                        // A dropdown narrower than the owner aligns to the owner's far side,
                        // a wider one to its near side.
                        if ((width < rect.Width && !isRightToLeft) ||
                            (width >= rect.Width && isRightToLeft))
                        {
                            x = rect.Right - width;
                        }
                        else
                        {
                            x = rect.X;
                        }
                    }
                    break;
            }
            // Right edge is clamped first; the later left clamp then wins if the popup is wider
            // than the screen.
            if (x + width > screen.Right)
                x = screen.Right - width;

            // The popup goes below the owner with the owner's gap.
            y = rect.Bottom + DropDownOwner.GapHeight;
            if (y + height > screen.Bottom)
            {
                // It does not fit below, so it is flipped above the owner.
                y = rect.Top - height;

                if (y < screen.Top)
                {
                    // It fits neither above nor below: it stays below and is shortened to the
                    // space left. The gap is not added here.
                    y = rect.Bottom;
                    height = screen.Bottom - y;
                }
            }

            if (x < screen.Left)
                x = screen.Left;
        }
        #endregion

        #region Form members overrides
        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // A color that is not opaque is accepted only if transparent back colors are supported
                if (value.Equals(Color.Empty) || GetStyle(ControlStyles.SupportsTransparentBackColor) || value.A == 0xFF)
                {
                    base.BackColor = value;
                }
            }
        }

        /// <summary>
        /// Gets the CreateParams for this form
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                // Class and window styles are decided here because many of them cannot be changed
                // after the handle exists.
                CreateParams result = base.CreateParams;
                // CS_SAVEBITS
                result.ClassStyle |= 0x800;

                if (HasShadow)
                    result.ClassStyle |= Win32.CS.CS_DROPSHADOW;

                // Keeps painting of overlapping sibling windows from drawing over this one.
                result.Style |= 0x04000000;            // WS_CLIPSIBLINGS

                // Remove the sizing frame and the minimize and maximize boxes
                result.Style &= ~0x70000;

                // Make sure that this drop-down is always on top
                result.ExStyle |= (int)Win32.WS_EX.WS_EX_TOPMOST;

                // If we don't want focus, then set the WS_CHILD | WS_CLIPCHILDREN style and WS_EX_NOACTIVATE style
                if (!Focusable)
                {
                    // Adds the child and clip-children style bits; together with NOACTIVATE the
                    // popup never takes activation from the form that opened it.
                    result.Style |= 0x42000000;
                    result.ExStyle |= (int)Win32.WS_EX.WS_EX_NOACTIVATE;
                }

                // The drop-down is a tool window
                result.ExStyle |= (int)Win32.WS_EX.WS_EX_TOOLWINDOW;

                return result;
            }
        }

        /// <summary>
        /// Creates the handle for this Control. DO NOT override this in your derived class.
        /// </summary>
        protected override void CreateHandle()
        {
            // A handle is not created for a disposed form, since recreation during disposal would
            // leak a window.
            if (!IsDisposed)
            {
                base.CreateHandle();

                // Detaches the window from any parent so it is a top-level popup and positioned in
                // screen coordinates.
                Win32.SetParent(this.Handle, IntPtr.Zero);
                if (Focusable && !IsDisposed)
                {
                    // Runs the default focus handling directly so the window gets its initial
                    // focus state without WinForms focus events.
                    var m = Message.Create(this.Handle, Win32.WM.WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
                    this.DefWndProc(ref m);
                }
                else
                    Parent = null;
            }
        }

        /// <summary>
        /// Fires when the form is being shown or hidden
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // The base call runs first so Visible handlers see the new state before bounds are
            // touched.
            base.OnVisibleChanged(e);

            if (IsDisposed)
                return;

            if (!Visible)
            {
                OnOwnerDropDownClosed();

                // The control is returned to its unstretched content size, so the next
                // GetContentSize measures from it and not from a size the user dragged.
                Control?.SetBounds(_contentRect.X, _contentRect.Y, _contentRect.Width, _contentRect.Height);
            }
            else
            {
                // Right-to-left is copied on every show because the owner's setting may have
                // changed since the last one.
                if (Control != null)
                    Control.RightToLeft = DropDownOwner.IsRightToLeft ? RightToLeft.Yes : RightToLeft.No;

                // Bounds are recomputed on every show, because the owner may have moved or changed
                // size.
                RefreshBounds();
                CheckHover();

                OnOwnerDropDownOpened();
            }
        }

        /// <summary>
        /// Override to take care of window styles / messages applying to the form
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case Win32.WM.WM_NCACTIVATE:
                {
                    // A WParam of zero means the caption is to be drawn inactive.
                    bool isDeactivate = m.WParam.ToInt32() == 0;

                    // A single deactivation can be swallowed so the frame does not flash inactive
                    // while focus moves between forms.
                    if (isDeactivate && IgnoreNextDeactivate)
                    {
                        IgnoreNextDeactivate = false;

                        m.Result = IntPtr.Zero;
                        return;
                    }

                    break;
                }

                case Win32.WM.WM_SYSCOMMAND:
                {
                    switch (m.WParam.ToInt32())
                    {
                        // Pass the closing to the top parent form
                        case Win32.WM_SYSCOMMAND.SC_CLOSE:
                        // Prevent key-selection of the control menu
                        case Win32.WM_SYSCOMMAND.SC_KEYMENU:
                        {
                            // Close is passed to the bottom ordinary form, so Alt+F4 on the popup
                            // closes the application window rather than just this popup.
                            if ((m.WParam.ToInt32() == Win32.WM_SYSCOMMAND.SC_CLOSE))
                            {
                                var focusableParent = FindTopParent();
                                if (focusableParent != null)
                                    Win32.SendMessage(focusableParent.Handle, m.Msg, m.WParam, IntPtr.Zero);
                            }

                            m.Result = IntPtr.Zero;
                            return;
                        }

                        // The form can't be minimized or maximized
                        case 0xF020: // SC_MINIMIZE
                        case 0xF030: // SC_MAXIMIZE
                        {
                            m.Result = IntPtr.Zero;
                            return;
                        }
                    }

                    break;
                }

                // WParam zero means the application is losing activation, and the whole chain is
                // cancelled.
                case 0x001C: // WM_ACTIVATEAPP
                {
                    if (m.WParam == IntPtr.Zero)
                        CancelDropDownInternal();

                    break;
                }

                // Sent by Windows when modal mouse tracking must end, such as when a message box
                // appears.
                case Win32.WM.WM_CANCELMODE:
                {
                    CancelDropDownInternal();

                    break;
                }

                case Win32.WM.WM_NCHITTEST:
                {
                    // Only a hit on the grip is claimed; anything else falls through to the base
                    // and then the second switch.
                    if (_sizing.NCHitTest(ref m))
                        return;

                    break;
                }

                // Borders and grip are painted here, so the default frame painting is skipped.
                case Win32.WM.WM_NCPAINT:
                {
                    _sizing.NCPaint();
                    return;
                }

                // The client area is shrunk by the borders and grip; the default calculation would
                // give a frameless full client area.
                case Win32.WM.WM_NCCALCSIZE:
                {
                    _sizing.NCCalcSize(ref m);
                    return;
                }

                case Win32.WM.WM_LBUTTONDOWN:
                {
                    // A press on the grip starts a resize and is not passed on to the form.
                    if (_sizing.MouseDown(ref m))
                        return;
                    break;
                }
            }

            // Messages that reach here get default handling; the switch below then overrides some
            // results.
            base.WndProc(ref m);

            switch(m.Msg)
            {
                // These aid in the dragging of the form while avoiding activation
                case Win32.WM.WM_MOUSEACTIVATE:
                {
                    // Clicks do not activate the popup, so the owner keeps its active state and
                    // caret.
                    m.Result = (IntPtr)Win32.MA.MA_NOACTIVATE;
                    return;
                }

                case Win32.WM.WM_NCHITTEST:
                {
                    // The rest of the form is transparent for hit testing
                    m.Result = new IntPtr(-1);
                    return;
                }
            }
        }

        /// <summary>
        /// Fires when the form is being deactivated
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);

            // Deactivation caused by this form closing must not start a second cancel.
            if (ClosingUp)
                return;

            var top = FindTopParent();
            if (top != null)
            {
                var active = Form.ActiveForm;

                // The chain survives only when activation moves to another drop-down or to the
                // bottom ordinary form; any other window closes it.
                if (!(active is DropDownFormBase) && active != top)
                    CancelDropDownInternal();
            }
        }

        /// <summary>
        /// Fires when a key is being pressed
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            if (!e.Handled)
            {
                // Enter acts as a click with no element: it posts changes and closes up the chain
                // as ItemClicked allows.
                if (e.KeyChar == '\r' && !NoPostOnEnter)
                {
                    e.Handled = true;
                    ItemClicked(null, true, false);
                }

                // Escape closes only this form without posting; parent drop-downs stay open.
                if (e.KeyChar == (char)27 && !NoCancelOnEscape)
                {
                    e.Handled = true;
                    CloseDropDown(false);
                }
            }
        }

        /// <summary>
        /// Fires when the form bounds change
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            var oldBounds = Bounds;

            // The old bounds are read first so listeners, such as accessibility, can see the
            // change.
            base.SetBoundsCore(x, y, width, height, specified);

            BoundsChanged?.Invoke(this, new BoundsChangedEventArgs(oldBounds, Bounds));
        }
        #endregion

        #region Private members
        private void SetRegion()
        {
            // Forces the stored bounds to match the window before the region is sized from them.
            UpdateBounds(); // WinForms may sometimes neglect to apply region, call this once more

            Region?.Dispose();
            Region = null;

            // Without corners the form stays rectangular, so no region is set.
            if (Corners.IsEmpty)
                return;

            var rect = new Win32.RECT(0, 0, 0, 0);

            if (Win32.GetWindowRect(Handle, ref rect))
            {
                // The region is in window coordinates, so only the window's size is needed.
                var actualRect = new Rectangle(0, 0, rect.right - rect.left, rect.bottom - rect.top);

                // Uses _ownerCorners so a form flipped above the owner rounds the opposite edge.
                using (var path = DrawUtil.CreatePath(
                    _ownerCorners,
                    DropDownOwner.IsRightToLeft,
                    actualRect))
                {
                    Region = new Region(path);
                }
            }
        }

        /// <summary>
        /// Translate the 1st 4 arguments to be where the drop-down
        /// should display
        /// </summary>
        /// <param name="x">X location</param>
        /// <param name="y">Y location</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="bounds">Owner's bounds</param>
        private void SetBoundsAsDropDown(ref int x, ref int y, ref int width, ref int height, Rectangle bounds)
        {
            // Assumes the form goes below the owner; reset below if it has to be flipped above.
            _sizing.Grip.IsInsideDropDown = true;

            // Get the work area in which we'll try to fit the bounds
            var workArea = Screen.FromRectangle(bounds).WorkingArea;
            bool stickToSides = DropDownOwner.StickDropDownToSideBorder;

            // Calculate horizontal position
            if (!DropDownOwner.IsRightToLeft)
            {
                if (stickToSides)
                {
                    // Side placement puts the popup right of the owner with a one pixel gap, and
                    // to the left if it does not fit.
                    x = bounds.Right + 1;

                    if (x + width > workArea.Right)
                    {
                        x = bounds.Left - width - 1;

                        if (x < workArea.Left)
                            x = workArea.Right - width;
                    }
                }
                else
                {
                    // A dropdown wider than the owner aligns left, otherwise right
                    if (width >= bounds.Width)
                        x = bounds.X;
                    else
                        x = bounds.Right - width;
                }
            }
            else
            {
                if (stickToSides)
                {
                    x = bounds.Left - width - 1;

                    if (x < workArea.Left)
                    {
                        x = bounds.Right + 1;

                        if (x + width > workArea.Right)
                            x = workArea.Left;
                    }
                }
                else
                {
                    // A dropdown wider than the owner aligns right, otherwise left
                    if (width >= bounds.Width)
                        x = bounds.Right - width;
                    else
                        x = bounds.X;
                }
            }

            // Calculate vertical position
            if (stickToSides)
            {
                y = bounds.Top;

                if (y + height > workArea.Bottom)
                {
                    // The form is raised to end at the bottom of the work area, so the corners and
                    // grip use the flipped layout.
                    _ownerCorners = Corners.SwapTopBottom();
                    _sizing.Grip.IsInsideDropDown = false;
                    y = workArea.Bottom - height;
                }

                // Taller than the work area: the top wins and the bottom is cut.
                if (y < workArea.Top)
                    y = workArea.Top;
            }
            else
            {
                // Keep the form within the work area horizontally
                if (x + width > workArea.Right)
                    x = workArea.Right - width;
                if (x < workArea.Left)
                    x = workArea.Left;

                y = bounds.Bottom;

                if (y + height > workArea.Bottom)
                {
                    _sizing.Grip.IsInsideDropDown = false;
                    // Flipped above the owner: the round corners move to the other edge and the
                    // grip moves to the top.
                    _ownerCorners = Corners.SwapTopBottom();

                    // Try to fit the dropdown above the control to not cut its' lower part
                    y = bounds.Top - height;

                    // If it doesn't fit above either, align it to the bottom of the work area
                    if (y < workArea.Top)
                        y = workArea.Bottom - height;
                }
            }
        }

        /// <summary>
        /// Decides whether a click on the given window belongs to this drop-down chain. Returns
        /// true when the window is inside this form, another drop-down, or the bottom ordinary
        /// form, so the caller does not cancel the chain.
        /// </summary>
        private bool HideOtherSubForms(IntPtr wndHandle)
        {
            var foundInOtherForm = false;

            if (wndHandle != IntPtr.Zero)
            {
                // winhandle belongs to a managed control
                Control control = Control.FromChildHandle(wndHandle);

                if (control != null)
                {
                    Form form = control.FindForm();

                    // A tool strip drop-down has no form of its own, so the form of the menu it
                    // came from is used.
                    if (form == null &&
                        control is ToolStripDropDown dropDown)
                        form = dropDown.OwnerItem?.Owner?.FindForm();

                    if (form == this)
                        foundInOtherForm = true;
                    else if (form is DropDownFormBase || form == FindTopParent())
                    {
                        // Clicking the owner's own focusable control on the focusable form keeps
                        // the chain open; any other click there hides drop-downs above that form.
                        if (form != FindSingleFocusableForm() || control != DropDownOwner.GetFocusableControl())
                        {
                            if (!foundInOtherForm)
                                HideOtherSubForms(form);
                        }

                        foundInOtherForm = true;
                    }
                }
            }

            return foundInOtherForm;
        }

        /// <summary>
        /// Hides this form and every drop-down below it down to the ordinary form, each posting
        /// only if its AlwaysPostChanges is set.
        /// </summary>
        private void CancelDropDownInternal()
        {
            // Just cancel them all
            DropDownFormBase fromTop = this;

            while (true)
            {
                fromTop.HideSubForm(null, fromTop.AlwaysPostChanges, null);

                var parent = fromTop.GetParentForm() as DropDownFormBase;

                if (parent == null)
                    break;

                parent._innerDropDown = null;
                fromTop = parent;
            }
        }

        /// <summary>
        /// Hides drop-downs from this one downward until reaching an ancestor of the given form,
        /// leaving that form's chain open.
        /// </summary>
        private void HideOtherSubForms(Form form)
        {
            // Stop filtering the messages for this form
            if (_dropDownForm == this)
                UnregisterFilter();

            // Show the target drop-down on top
            var dropDown = form as DropDownFormBase;
            // The target becomes the active drop-down first, so hiding the others does not move
            // activation out of the application.
            if (dropDown != null)
                dropDown.ShowDropDownInternal(true);

            DropDownFormBase fromTop = this;
            bool foundActiveForm;

            do
            {
                foundActiveForm = false;
                var parentForm = fromTop.GetParentForm() as DropDownFormBase;

                fromTop.HideSubForm(null, fromTop.AlwaysPostChanges, null);

                fromTop = parentForm;
                if (fromTop != null)
                {
                    fromTop._innerDropDown = null;

                    // Stops once the form just reached is the target or one of its ancestors.
                    for (var parent = dropDown; parent != null; parent = parent.GetParentForm() as DropDownFormBase)
                    {
                        if (fromTop == parent)
                        {
                            foundActiveForm = true;
                            break;
                        }
                    }
                }
                else
                    foundActiveForm = true;
            } while (!foundActiveForm);
        }

        private void HideSubForm(Element clickedElement, bool doPost, DropDownFormBase forceFocusHere)
        {
            // Re-entry guard: hiding raises events that can call back here for the same form.
            if (ClosingUp)
                return;

            ClosingUp = true;

            // Nested forms are hidden first so no child is left showing above a hidden parent.
            if (_innerDropDown != null)
            {
                _innerDropDown.HideSubForm(null, _innerDropDown.AlwaysPostChanges, null);
                _innerDropDown = null;
            }

            // A hidden form must stop filtering, or it would still react to clicks.
            if (_dropDownForm == this)
                UnregisterFilter();

            if (forceFocusHere == null)
                Visible = false;
            else
            {
                // A non-focusable parent is marked as moving focus internally so hiding this form
                // does not start its deactivation cancel.
                forceFocusHere.StartFocusMovement();

                Visible = false;

                forceFocusHere.StopFocusMovement();
            }

            // Posting comes after hiding so the owner sees a closed popup when it applies the
            // value.
            if (doPost)
                DropDownOwner.OnPostChanges(clickedElement);

            ClosingUp = false;
        }

        private void StartFocusMovement()
        {
            // Marks this form and all its drop-down parents. Forms already marked are recorded so
            // a nested start and stop pair does not clear their flag early.
            _focusMovementIgnore = new List<Form>();

            var fromTop = this;

            do
            {
                if (fromTop.InternalFocusMovement)
                    _focusMovementIgnore.Add(fromTop);
                else
                    fromTop.InternalFocusMovement = true;

                fromTop = fromTop.GetParentForm() as DropDownFormBase;
            } while (fromTop != null);
        }

        private void StopFocusMovement()
        {
            // Without a matching start there is nothing to undo.
            if (_focusMovementIgnore != null)
            {
                DropDownFormBase topmost = this;

                do
                {
                    // Disposed forms are skipped because the chain may have been torn down while
                    // focus moved.
                    if (!_focusMovementIgnore.Contains(topmost) &&
                        !topmost.IsDisposed)
                        topmost.InternalFocusMovement = false;

                    topmost = topmost.GetParentForm() as DropDownFormBase;
                } while (topmost != null);

                _focusMovementIgnore = null;
            }
        }

        private void ShowDropDownInternal(bool forceFocus)
        {
            // Each show registers the filter again and takes the static slot; the form that was
            // filtering must already have unregistered.
            RegisterFilter();

            BringToFront();

            // Keeps the bottom form drawn as active, since the popup took the caption highlight.
            CancelTopForm(false);

            if (Focusable && Control != null && Control.CanFocus)
            {
                // Focus is forced only when returning to a parent; the flags then keep ancestors
                // from cancelling on the focus change.
                if (forceFocus)
                    StartFocusMovement();

                Control.Focus();

                if (forceFocus)
                    StopFocusMovement();
            }
        }

        private void CancelTopForm(bool forceFocus)
        {
            Form parentForm = FindTopParent();

            if (parentForm != null)
            {
                // Keep the top parent form drawn as active
                if (parentForm != null && parentForm != Form.ActiveForm)
                    Win32.SendMessage(parentForm.Handle, Win32.WM.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);

                // Move the focus to the top parent form
                if (forceFocus && parentForm.CanFocus)
                {
                    StartFocusMovement();

                    parentForm.Focus();

                    StopFocusMovement();
                }

                // Update paint (some of the transparent borders might have partially disappared)
                if (parentForm != null &&
                    parentForm.AllowTransparency)
                    parentForm.Invalidate();
            }
        }

        /// <summary>
        /// Returns the first form below this chain that is not a drop-down, or null if the chain
        /// has no host form.
        /// </summary>
        private Form FindTopParent()
        {
            var parentForm = GetParentForm();
            DropDownFormBase dropDownForm = parentForm as DropDownFormBase;

            while (dropDownForm != null)
            {
                parentForm = dropDownForm.GetParentForm();
                dropDownForm = parentForm as DropDownFormBase;
            }

            return parentForm;
        }

        /// <summary>
        /// Returns this form or its nearest parent that can take focus; an ordinary form always
        /// counts.
        /// </summary>
        private Form FindSingleFocusableForm()
        {
            var parentForm = this as Form;

            while (parentForm != null)
            {
                if (!(parentForm is DropDownFormBase dropDownForm) ||
                    dropDownForm.Focusable)
                    return parentForm;

                parentForm = dropDownForm.GetParentForm();
            }

            return null;
        }

        private Size ScaleToDpi(Size size)
        {
            return DpiHelper.ScaleToDPI(size, DeviceDpi);
        }

        private int ScaleToDpi(int size)
        {
            return DpiHelper.ScaleToDPI(size, DeviceDpi);
        }
        #endregion

        #region IMessageFilter members
        // Register this message filter.
        private void RegisterFilter()
        {
            // The filter sees messages for all windows in the thread, which is how outside clicks
            // are caught.
            Application.AddMessageFilter(this);
            _dropDownForm = this;
        }

        // Unregister this message filter.
        private void UnregisterFilter()
        {
            Application.RemoveMessageFilter(this);
            _dropDownForm = null;
        }

        // Hide on click
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            // A disposed form can still be in the filter list briefly, and must not act on
            // messages.
            if (IsDisposed)
                return false;

            bool foundInOtherForm = false;

            switch (m.Msg)
            {
                case Win32.WM.WM_NCMOUSEMOVE:
                case Win32.WM.WM_MOUSEMOVE:
                {
                    // Mouse moves anywhere in the thread drive the resize, so a drag continues
                    // outside the form.
                    _sizing.MouseMove(m);
                    break;
                }
                case Win32.WM.WM_NCLBUTTONUP:
                case Win32.WM.WM_LBUTTONUP:
                {
                    _sizing.MouseUp(ref m);
                    break;
                }

                // A paint is used as a cue to check where focus went; if it left the focusable
                // form, drop-downs not holding it are hidden.
                case 0x000F: // WM_PAINT
                {
                    var focusableParent = FindSingleFocusableForm();
                    var globalFocus = Win32.GetFocus();
                    if (focusableParent != null &&
                        !Win32.IsChild(focusableParent.Handle, globalFocus))
                        HideOtherSubForms(globalFocus);

                    break;
                }

                case 0x00A1: // WM_NCLBUTTONDOWN
                case 0x00A3: // WM_NCLBUTTONDBLCLK
                case Win32.WM.WM_LBUTTONDOWN:
                case 0x0203: // WM_LBUTTONDBLCLK
                case Win32.WM.WM_RBUTTONDOWN:
                {
                    // Any mouse press first checks whether it landed inside this chain.
                    foundInOtherForm = HideOtherSubForms(m.HWnd);

                    if (!foundInOtherForm)
                    {
                        // The clicked window's root ancestor (GA_ROOT) decides whether it is
                        // another popup.
                        var globalStyle = Win32.GetWindowLong(Win32.GetAncestor(m.HWnd, 2), Win32.GWL.GWL_EXSTYLE);

                        // Close unless the clicked window is a topmost tool window
                        if ((globalStyle & (int)Win32.WS_EX.WS_EX_TOPMOST) != (int)Win32.WS_EX.WS_EX_TOPMOST ||
                            (globalStyle & (int)Win32.WS_EX.WS_EX_TOOLWINDOW) != (int)Win32.WS_EX.WS_EX_TOOLWINDOW)
                        {
                            CancelDropDownInternal();
                            // Marked found so the DialogResult check below does not act on a chain
                            // already closed.
                            foundInOtherForm = true;
                        }
                    }

                    break;
                }
            }

            // A form of the chain can set DialogResult to ask for closing; OK or Yes posts the
            // changes, other results close without posting.
            if (foundInOtherForm == false)
            {
                // Some of the member forms (but not the parent or ourselves) have signalled that we should close the forms up
                if (DialogResult != DialogResult.None)
                {
                    ItemClicked(null, DialogResult == System.Windows.Forms.DialogResult.OK ||
                        DialogResult == System.Windows.Forms.DialogResult.Yes, true);
                }
            }

            // Messages are never consumed, so clicks still reach their targets after the chain
            // closes.
            return false;
        }
        #endregion

        #region ISupportUia
        string ISupportUia.UiaName => (DropDownOwner as ISupportUia)?.UiaName;

        /// <summary>
        /// The popup is reported on screen whenever it exists, so accessibility tools do not skip
        /// it.
        /// </summary>
        bool ISupportUia.IsOffscreen => false;

        bool ISupportUia.Visible => Visible;
        bool ISupportUia.Enabled => Enabled;
        /// <summary>
        /// The accessibility tree puts the popup under its owner and not under the parent form.
        /// </summary>
        ISupportUia ISupportUia.Parent => DropDownOwner as ISupportUia;

        Point ISupportUia.Location => Location;
        Size ISupportUia.Size => Size;

        event EventHandler ISupportUia.VisibleChanged
        {
            add => VisibleChanged += value;
            remove => VisibleChanged -= value;
        }

        event EventHandler ISupportUia.EnabledChanged
        {
            add => EnabledChanged += value;
            remove => EnabledChanged -= value;
        }

        event EventHandler<BoundsChangedEventArgs> ISupportUia.BoundsChanged
        {
            add => BoundsChanged += value;
            remove => BoundsChanged -= value;
        }

        event EventHandler ISupportUia.GotFocus
        {
            add => GotFocus += value;
            remove => GotFocus -= value;
        }

        event EventHandler ISupportUia.LostFocus
        {
            add => LostFocus += value;
            remove => LostFocus -= value;
        }
        void ISupportUia.SetFocus()
        {
            Focus();
        }
        #endregion

        #region ISupportUiaContainer
        IEnumerable<UiaItem> ISupportUiaContainer.GetInnerItems(UiaItem parent)
        {
            // A copy is returned, so callers cannot change what the override produced.
            var result = new List<UiaItem>();
            result.AddRange(GetInnerItems(parent));
            return result;
        }

        /// <summary>
        /// Gets inner children of the DropDownFormBase class.
        /// </summary>
        protected virtual IEnumerable<UiaItem> GetInnerItems(UiaItem uiaObject)
        {
            return new UiaItem[0];
        }
        #endregion

        #region IDropDownForm
        bool IDropDownForm.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        bool IDropDownForm.IsDisposed
        {
            get
            {
                return IsDisposed;
            }
        }

        void IDropDownForm.Close()
        {
            Close();
        }
        #endregion

        #region Sizing
        /// <summary>
        /// Draws the borders of the drop-down form and resizes it by the sizing grip
        /// </summary>
        private class DropDownSizing
        {
            private readonly DropDownFormBase _dropDown;
            private bool _isResizing;
            private Point _startPoint;
            private Rectangle _startBounds;
            private readonly SizingGrip _grip;

            public DropDownSizing(DropDownFormBase dropDown)
            {
                _dropDown = dropDown;
                _grip = new SizingGrip(dropDown, this);
            }

            /// <summary>
            /// The sizing grip of the form
            /// </summary>
            internal SizingGrip Grip
            {
                get
                {
                    return _grip;
                }
            }

            /// <summary>
            /// Color of the borders
            /// </summary>
            public Color BorderColor { get; set; }

            /// <summary>
            /// Are the borders drawn
            /// </summary>
            public bool PlainBorders { get; set; }

            /// <summary>
            /// Calculate the graphical size of the border
            /// </summary>
            public Size GetBorderSize()
            {
                // Rounded corners need a 2 pixel border at 96 dpi so the curve is not cut; square
                // plain borders use 1.
                if (!_dropDown.Corners.IsEmpty && PlainBorders)
                    return _dropDown.ScaleToDpi(new Size(2, 2));

                if (PlainBorders)
                    return _dropDown.ScaleToDpi(new Size(1, 1));

                // Without drawn borders the client area is the whole window.
                return new Size(0, 0);
            }

            /// <summary>
            /// Paint the non-client area: background, sizing grip and border
            /// </summary>
            public void NCPaint()
            {
                if (!PlainBorders)
                    return;

                Corners corners = _dropDown.Corners;
                IntPtr handle = _dropDown.Handle;
                // The window DC covers the non-client area; it is always released in finally.
                IntPtr hdc = Win32.GetWindowDC(handle);
                Graphics g = null;

                try
                {
                    g = Graphics.FromHdc(hdc);
                    Region oldClip = g.Clip;

                    var rect = new Win32.RECT(0, 0, 0, 0);
                    if (Win32.GetWindowRect(handle, ref rect))
                    {
                        var bounds = new Rectangle(0, 0, rect.right - rect.left, rect.bottom - rect.top);

                        g.SetClip(bounds);
                        // Only the border and grip area are painted; the client area is excluded
                        // so the hosted control is not drawn over.
                        g.ExcludeClip(CalculateCenterRect(bounds));

                        int borderWidth = _dropDown.ScaleToDpi(1);

                        using (var backBrush = new SolidBrush(_dropDown.BackColor))
                            g.FillRectangle(backBrush, bounds);

                        Grip.Paint(g);

                        if (_dropDown.Corners.IsEmpty)
                        {
                            // The width is taken off so the pen stroke stays inside the window.
                            using (var pen = new Pen(BorderColor, borderWidth))
                                g.DrawRectangle(pen, 0, 0, bounds.Width - borderWidth, bounds.Height - borderWidth);
                        }
                        else
                        {
                            using (var borderBrush = new SolidBrush(BorderColor))
                            using (var path = DrawUtil.CreateBorderPath(corners, false, bounds, (Thickness)borderWidth))
                                g.FillPath(borderBrush, path);
                        }
                    }

                    g.Clip = oldClip;
                }
                finally
                {
                    g?.Dispose();
                    Win32.ReleaseDC(handle, hdc);
                }
            }

            /// <summary>
            /// Reduce the client area by the borders and the sizing grip
            /// </summary>
            public void NCCalcSize(ref Message m)
            {
                var rect = (Win32.RECT)m.GetLParam(typeof(Win32.RECT));
                rect.CopyFrom(CalculateCenterRect(rect.ToRectangle()));
                // Writes the reduced rectangle back; Windows uses it as the new client area.
                Marshal.StructureToPtr(rect, m.LParam, true);
            }

            /// <summary>
            /// Start resizing if the mouse is pressed on the sizing grip
            /// </summary>
            public bool MouseDown(ref Message m)
            {
                int x = Win32.GET_X_LPARAM(m.LParam);
                int y = Win32.GET_Y_LPARAM(m.LParam);
                // In right-to-left layout the grip is mirrored, so x is mirrored before testing.
                int gripX = _dropDown.DropDownOwner.IsRightToLeft ? _dropDown.Width - x : x;

                // The extended bounds also take presses just outside the grip when it sits at the
                // top.
                if (Grip.Glyph.GetBounds(true).Contains(gripX, y))
                {
                    _isResizing = true;
                    // Start point and bounds are kept so each move resizes from the drag start and
                    // rounding does not accumulate.
                    _startPoint = _dropDown.PointToScreen(new Point(x, y));
                    _startBounds = _dropDown.Bounds;
                    UpdateCursor();

                    m.Result = IntPtr.Zero;
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Stop resizing
            /// </summary>
            public bool MouseUp(ref Message m)
            {
                // Called from the filter for every button release in the thread, so it acts only
                // while a resize is running.
                if (_isResizing && Grip.Mode != FormSizingMode.None)
                {
                    _isResizing = false;
                    UpdateCursor();

                    m.Result = IntPtr.Zero;
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Set the cursor according to the sizing state
            /// </summary>
            public void UpdateCursor()
            {
                if (!_isResizing)
                {
                    _dropDown.Cursor = null;
                    return;
                }

                switch (Grip.Mode)
                {
                    case FormSizingMode.Height:
                        _dropDown.Cursor = Cursors.SizeNS;
                        break;
                    case FormSizingMode.Both:
                        bool isRightToLeft = _dropDown.DropDownOwner.IsRightToLeft;
                        if (Grip.IsInsideDropDown)
                            _dropDown.Cursor = isRightToLeft ? Cursors.SizeNESW : Cursors.SizeNWSE;
                        else
                            _dropDown.Cursor = isRightToLeft ? Cursors.SizeNWSE : Cursors.SizeNESW;
                        break;
                    case FormSizingMode.None:
                        _dropDown.Cursor = null;
                        break;
                }
            }

            /// <summary>
            /// Hit test the sizing grip
            /// </summary>
            public bool NCHitTest(ref Message m)
            {
                if (!PlainBorders)
                {
                    // Without borders there is no grip, so the area is reported transparent.
                    m.Result = new IntPtr(-1);
                    return false;
                }

                int x = Win32.GET_X_LPARAM(m.LParam);
                int y = Win32.GET_Y_LPARAM(m.LParam);

                Rectangle gripBounds = Grip.Glyph.GetBounds(false);
                // Hit test coordinates are screen based, so the grip is moved by the form
                // location.
                gripBounds.Offset(_dropDown.Location);

                if (gripBounds.Contains(x, y))
                {
                    // HTCLIENT, so the press arrives as WM_LBUTTONDOWN and MouseDown starts the
                    // resize.
                    m.Result = new IntPtr(1);
                    return true;
                }

                m.Result = new IntPtr(-1);
                UpdateCursor();
                return false;
            }

            /// <summary>
            /// Resize the form while the left button is held
            /// </summary>
            public void MouseMove(Message m)
            {
                if (!_isResizing)
                    return;

                // MK_LBUTTON alone must be set; once the button is released or another is added,
                // resizing stops.
                if (m.WParam.ToInt32() != 1)
                {
                    UpdateCursor();
                    _isResizing = false;
                    return;
                }

                int x = Win32.GET_X_LPARAM(m.LParam);
                int y = Win32.GET_Y_LPARAM(m.LParam);
                // Coordinates are relative to the window under the mouse, which may be any
                // control, so they are made screen based.
                Control source = Control.FromHandle(m.HWnd);
                Point screenPoint = source != null ? source.PointToScreen(new Point(x, y)) : Control.MousePosition;

                int deltaY = screenPoint.Y - _startPoint.Y;
                int deltaX = screenPoint.X - _startPoint.X;
                Rectangle bounds = _startBounds;

                int maxHeight = _dropDown.MaximumSize.Height;
                int minHeight = _dropDown.MinimumSize.Height;
                int maxWidth = _dropDown.MaximumSize.Width;
                int minWidth = _dropDown.MinimumSize.Width;
                bool isRightToLeft = _dropDown.DropDownOwner.IsRightToLeft;

                // With the grip on top, dragging up must make the form taller.
                if (!Grip.IsInsideDropDown)
                    deltaY *= -1;
                if (isRightToLeft)
                    deltaX *= -1;

                if (Grip.Mode == FormSizingMode.Height || Grip.Mode == FormSizingMode.Both)
                {
                    // Zero maximum means no limit; the minimum is always applied.
                    if (maxHeight > 0 && bounds.Height + deltaY > maxHeight)
                        deltaY = maxHeight - bounds.Height;
                    if (bounds.Height + deltaY < minHeight)
                        deltaY = minHeight - bounds.Height;

                    bounds.Height += deltaY;
                    // A top grip moves the top edge, so y shifts by the same amount and the bottom
                    // stays fixed.
                    if (!Grip.IsInsideDropDown)
                        bounds.Y -= deltaY;
                }

                if (Grip.Mode == FormSizingMode.Both)
                {
                    if (maxWidth > 0 && bounds.Width + deltaX > maxWidth)
                        deltaX = maxWidth - bounds.Width;
                    if (bounds.Width + deltaX < minWidth)
                        deltaX = minWidth - bounds.Width;

                    // In right-to-left layout the grip is on the left, so the left edge moves and
                    // the right edge stays fixed.
                    if (isRightToLeft)
                        bounds.X -= deltaX;
                    bounds.Width += deltaX;
                }

                _dropDown.SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                // Same order as RefreshBounds: bounds, frame recalculation, hosted control, then
                // region.
                Win32.FrameChanged(_dropDown.Handle);

                var rc = CalculateCenterRect(new Rectangle(0, 0, bounds.Width, bounds.Height));
                _dropDown.Control?.SetBounds(0, 0, rc.Width, rc.Height);

                _dropDown.SetRegion();
                _dropDown.Invalidate();
            }

            /// <summary>
            /// Calculate the client rectangle inside the borders and the sizing grip
            /// </summary>
            public Rectangle CalculateCenterRect(Rectangle rect)
            {
                if (!PlainBorders)
                    return rect;

                Size borderSize = GetBorderSize();
                // Example: at 96 dpi with rounded plain borders a 200 by 100 form gives 196 by 96,
                // and a grip makes it 196 by 86.
                rect.Inflate(-borderSize.Width, -borderSize.Height);

                return Grip.ExcludeGrip(rect);
            }

            /// <summary>
            /// The sizing grip at the bottom (or top) edge of the form
            /// </summary>
            internal class SizingGrip
            {
                private const int GripSize = 10;

                private readonly DropDownFormBase _dropDown;
                private readonly DropDownSizing _sizing;
                private readonly GripGlyph _glyph;

                public SizingGrip(DropDownFormBase dropDown, DropDownSizing sizing)
                {
                    _dropDown = dropDown;
                    _sizing = sizing;
                    _glyph = new GripGlyph(this);
                }

                private DropDownFormBase DropDown
                {
                    get
                    {
                        return _dropDown;
                    }
                }

                private DropDownSizing Sizing
                {
                    get
                    {
                        return _sizing;
                    }
                }

                /// <summary>
                /// The glyph drawn on the grip
                /// </summary>
                internal GripGlyph Glyph
                {
                    get
                    {
                        return _glyph;
                    }
                }

                /// <summary>
                /// Is the form shown below the owner, so that the grip is at the bottom
                /// </summary>
                public bool IsInsideDropDown { get; set; } = true;

                /// <summary>
                /// Can the form be resized and in what way
                /// </summary>
                public FormSizingMode Mode { get; set; }

                /// <summary>
                /// Bounds of the grip area
                /// </summary>
                public Rectangle GetBounds(bool extended = false)
                {
                    if (!Sizing.PlainBorders)
                        return Rectangle.Empty;

                    int gripSize = DropDown.ScaleToDpi(GripSize);
                    Size borderSize = Sizing.GetBorderSize();

                    // Bottom grip sits above the bottom border; a top grip starts at the window's
                    // top.
                    int y = IsInsideDropDown ? DropDown.Height - gripSize - borderSize.Height : 0;
                    if (extended && !IsInsideDropDown)
                        y -= gripSize + borderSize.Height;

                    return new Rectangle(0, y, DropDown.Width, gripSize + borderSize.Height);
                }

                /// <summary>
                /// Paint the grip area
                /// </summary>
                public void Paint(Graphics g)
                {
                    if (Mode == FormSizingMode.None)
                        return;

                    using (var brush = new SolidBrush(DropDown.BackColor))
                        g.FillRectangle(brush, GetBounds(false));

                    Glyph.Paint(g);
                }

                /// <summary>
                /// Remove the grip area from the rectangle
                /// </summary>
                public Rectangle ExcludeGrip(Rectangle rect)
                {
                    if (Mode == FormSizingMode.None)
                        return rect;

                    int gripSize = DropDown.ScaleToDpi(GripSize);
                    // Only the grip height is removed; its border share was already removed by the
                    // inflate in CalculateCenterRect.
                    rect.Height -= gripSize;
                    if (!IsInsideDropDown)
                        rect.Y += gripSize;

                    return rect;
                }

                /// <summary>
                /// Add the grip height to the content height
                /// </summary>
                public int CalculateNewHeight(int height)
                {
                    // Added before placement so the flip test in SetBoundsAsDropDown uses the full
                    // form height.
                    if (Mode != FormSizingMode.None)
                        return DropDown.ScaleToDpi(GripSize) + height;

                    return height;
                }

                /// <summary>
                /// The dots drawn on the sizing grip
                /// </summary>
                internal class GripGlyph
                {
                    private readonly SizingGrip _grip;

                    public GripGlyph(SizingGrip grip)
                    {
                        _grip = grip;
                    }

                    /// <summary>
                    /// Bounds of the glyph
                    /// </summary>
                    public Rectangle GetBounds(bool extended = false)
                    {
                        int gripSize = _grip.DropDown.ScaleToDpi(GripSize);
                        Size borderSize = _grip.Sizing.GetBorderSize();
                        Rectangle gripBounds = _grip.GetBounds(extended);

                        if (_grip.Mode == FormSizingMode.Both)
                        {
                            // The corner glyph is square, grip height on each side, in the corner
                            // away from the owner's start side.
                            int x = _grip.DropDown.DropDownOwner.IsRightToLeft
                                ? borderSize.Width
                                : _grip.DropDown.Width - gripSize - borderSize.Width;

                            return new Rectangle(x, gripBounds.Y, gripBounds.Height, gripBounds.Height);
                        }

                        return gripBounds;
                    }

                    /// <summary>
                    /// Paint three dots on the grip
                    /// </summary>
                    public void Paint(Graphics g)
                    {
                        Color color = _grip.DropDown.ForeColor;
                        Rectangle bounds = GetBounds(false);

                        int onePixel = _grip.DropDown.ScaleToDpi(1);
                        int dotSize = _grip.DropDown.ScaleToDpi(2);
                        // Example: at 96 dpi dots are 2 pixels with a 4 pixel step.
                        int gap = dotSize * 2;

                        Rectangle first, second, third;

                        if (_grip.Mode == FormSizingMode.Both)
                        {
                            bounds.X += gap + onePixel;
                            bounds.Height -= gap + onePixel;

                            // For a bottom grip the outer dots are on the bottom row; for a top
                            // grip the rows change places.
                            int outerY = _grip.IsInsideDropDown ? bounds.Bottom : bounds.Bottom - gap;
                            int innerY = _grip.IsInsideDropDown ? bounds.Bottom - gap : bounds.Bottom;
                            int innerX = _grip.DropDown.DropDownOwner.IsRightToLeft ? bounds.X - gap : bounds.X;

                            first = new Rectangle(bounds.X, outerY, dotSize, dotSize);
                            second = new Rectangle(innerX, innerY, dotSize, dotSize);
                            third = new Rectangle(bounds.X - gap, outerY, dotSize, dotSize);
                        }
                        else
                        {
                            // Height-only grip: three dots in a row centered on the half-width.
                            bounds.Width /= 2;
                            bounds.Height -= onePixel + gap + dotSize;

                            first = new Rectangle(bounds.Width, bounds.Bottom, dotSize, dotSize);
                            second = new Rectangle(bounds.Width + gap + dotSize, bounds.Bottom, dotSize, dotSize);
                            third = new Rectangle(bounds.Width - gap - dotSize, bounds.Bottom, dotSize, dotSize);
                        }

                        using (var brush = new SolidBrush(color))
                        {
                            g.FillRectangle(brush, first);
                            g.FillRectangle(brush, second);
                            g.FillRectangle(brush, third);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
