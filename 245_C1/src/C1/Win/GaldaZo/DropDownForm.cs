/*
 * Implements a borderless tool-window form that a C1DropDownControl shows as its dropdown panel,
 * places below or above the owner, and closes when clicks, keys or activation leave it.
 * ShowDropDown hooks an application message filter and the owner's parent MouseDown, positions the
 * form with PositionDropDown, raises Open and shows it. PreFilterMessage, OnDeactivate, the key
 * handlers, WndProc and the owning form's Move and Resize then decide when to close, mostly
 * through CloseDropDownCore, which unhooks and hands over to the owner's CloseDropDownInternal.
 * CommitOrCancel raises PostChanges or CancelChanges before hiding the form and any nested
 * dropdown. Options flags drive window styles, resize hit-testing and focus, while BorderStyle and
 * Corners decide the custom frame and window region.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;

using C1.Util.Win;
using C1.Framework;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// While open, the form is also its own IMessageFilter, so every message the application pumps
    /// passes through PreFilterMessage; it is added in HookOwnerEvents and removed in
    /// UnhookOwnerEvents.
    /// </summary>
    public class DropDownForm : Form, IMessageFilter, IComparerProvider
    {
        #region Events
        /// <summary>
        /// Occurs when the VisualStyle property has changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), C1Category("Property Changed"), C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        public event EventHandler VisualStyleChanged
        {
            add { Events.AddHandler(EVENT_VISUALSTYLECHANGED, value); }
            remove { Events.RemoveHandler(EVENT_VISUALSTYLECHANGED, value); }
        }

        /// <summary>
        /// Occurs when Value property of the OwnerControl is updated.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("DropDownForm.PostChanges", "Occurs when Value property of the OwnerControl is updated.")]
        public event EventHandler PostChanges
        {
            add { Events.AddHandler(EVENT_POSTCHANGES, value); }
            remove { Events.RemoveHandler(EVENT_POSTCHANGES, value); }
        }

        /// <summary>
        /// Occurs when changes made by dropdown form are cancelled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("DropDownForm.CancelChanges", "Occurs when changes made by dropdown form are cancelled.")]
        public event EventHandler CancelChanges
        {
            add { Events.AddHandler(EVENT_CANCELCHANGES, value); }
            remove { Events.RemoveHandler(EVENT_CANCELCHANGES, value); }
        }

        /// <summary>
        /// Occurs when dropdown form is opened.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("DropDownForm.Open", "Occurs when dropdown form is opened.")]
        public event EventHandler Open
        {
            add { Events.AddHandler(EVENT_OPEN, value); }
            remove { Events.RemoveHandler(EVENT_OPEN, value); }
        }

        /// <summary>
        /// Occurs when OwnerControl.Text property is changed.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("DropDownForm.OwnerControlTextChanged", "Occurs when OwnerControl.Text property is changed.")]
        public event EventHandler OwnerControlTextChanged
        {
            add { Events.AddHandler(EVENT_OWNERCONTROLTEXTCHANGED, value); }
            remove { Events.RemoveHandler(EVENT_OWNERCONTROLTEXTCHANGED, value); }
        }

        /// <summary>
        /// Occurs when OwnerControl.Value property is changed.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("DropDownForm.OwnerControlValueChanged", "Occurs when OwnerControl.Value property is changed.")]
        public event EventHandler OwnerControlValueChanged
        {
            add { Events.AddHandler(EVENT_OWNERCONTROLVALUECHANGED, value); }
            remove { Events.RemoveHandler(EVENT_OWNERCONTROLVALUECHANGED, value); }
        }

        /// <summary>
        /// Unlike the public events, this one is a plain field-backed event rather than an entry in
        /// the Events list; OnTooltipShowing raises it with a null-conditional call, so nothing
        /// happens when no handler is attached.
        /// </summary>
        internal event EventHandler<TooltipShowingEventArgs> TooltipShowingEvent;

        /// <summary>
        /// Raises the TooltipShowing event.
        /// </summary>
        /// <param name="e">A TooltipShowingEventArgs that contains the event data.</param>
        protected virtual void OnTooltipShowing(TooltipShowingEventArgs e)
        {
            TooltipShowingEvent?.Invoke(this, e);
        }
        #endregion

        #region IComparerProvider
        /// <summary>
        /// The name argument is ignored: every request gets the same validator that the constructor
        /// builds for the Options property, which the Options setter also uses.
        /// </summary>
        IValueComparer IComparerProvider.GetComparer(string name)
        {
            return _objHandlerOptions;
        }
        #endregion

        #region Ambient values
        /// <summary>
        /// Gets an ambient value by the property name.
        /// </summary>
        /// <param name="propertyName">The name of property.</param>
        /// <returns>Returns the ambient value, or null if the property is not supported.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object IC1GetAmbientValue(string propertyName)
        {
            // Only the exact, case-sensitive name "VisualStyle" is answered; any other name
            // returns null.
            if (propertyName == "VisualStyle")
                return this.VisualStyle;
            else
                return null;
        }
        #endregion

        #region Colors
        #region VisualStyle
        /// <summary>
        /// Raises the VisualStyleChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected virtual void OnVisualStyleChanged(EventArgs e)
        {
            // Handlers are looked up in the inherited Events list by a static key declared near
            // the end of the class; the other public events use the same pattern.
            EventHandler eh = Events[EVENT_VISUALSTYLECHANGED] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Private, so outside callers reach it only through IC1GetAmbientValue; without an owner
        /// control it falls back to VisualStyle.System.
        /// </summary>
        private VisualStyle VisualStyle
        {
            get { return (OwnerControl != null) ? OwnerControl.VisualStyleBaseStyle : VisualStyle.System; }
        }
        #endregion
        #endregion Colors

        #region Win32 constants
        /// <summary>
        /// Window message numbers from the Win32 API that WndProc and PreFilterMessage compare
        /// against Message.Msg.
        /// </summary>
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_SHOWWINDOW = 0x0018;
        private const int WM_CANCELMODE = 0x001F;
        private const int WM_MOUSEACTIVATE = 0x0021;
        private const int WM_NCCALCSIZE = 0x0083;
        private const int WM_NCHITTEST = 0x0084;
        private const int WM_NCPAINT = 0x0085;
        private const int WM_NCACTIVATE = 0x0086;
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int WM_NCLBUTTONDBLCLK = 0x00A3;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONDBLCLK = 0x0203;

        /// <summary>
        /// System-menu command values carried in the WParam of WM_SYSCOMMAND; WndProc consumes
        /// close, keyboard-menu, minimize and maximize.
        /// </summary>
        private const int SC_MINIMIZE = 0xF020;
        private const int SC_MAXIMIZE = 0xF030;
        private const int SC_CLOSE = 0xF060;
        private const int SC_KEYMENU = 0xF100;

        /// <summary>
        /// Virtual-key codes checked in PreFilterMessage when WM_SYSKEYDOWN arrives, that is, while
        /// Alt is held.
        /// </summary>
        private const int VK_RETURN = 0x0D;
        private const int VK_SPACE = 0x20;

        /// <summary>
        /// GWL_EXSTYLE reads a window's extended style, GA_ROOT asks GetAncestor for the top-level
        /// window, and MA_NOACTIVATE is the answer WndProc gives to WM_MOUSEACTIVATE.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const uint GA_ROOT = 2;
        private const int MA_NOACTIVATE = 3;

        /// <summary>
        /// Hit-test codes returned by WM_NCHITTEST; NCCalc remaps edge and corner codes to turn off
        /// resizing along fixed edges and the edge that faces the owner control.
        /// </summary>
        private const int HTCLIENT = 1;
        private const int HTLEFT = 10;
        private const int HTRIGHT = 11;
        private const int HTTOP = 12;
        private const int HTTOPLEFT = 13;
        private const int HTTOPRIGHT = 14;
        private const int HTBOTTOM = 15;
        private const int HTBOTTOMLEFT = 16;
        private const int HTBOTTOMRIGHT = 17;
        #endregion

        #region Misc
        /// <summary>
        /// Returns true only when both windows' screen rectangles can be read and they overlap; if
        /// either GetWindowRect call fails the answer is false, which PreFilterMessage treats like
        /// a click away from the dropdown.
        /// </summary>
        bool MessageKeyMatch(IntPtr h, IntPtr m)
        {
            C1.Util.Win.Win32.RECT r1 = new Win32.RECT();
            C1.Util.Win.Win32.RECT r2 = new Win32.RECT();
            if (!C1.Util.Win.Win32.GetWindowRect(h, ref r1))
            {
                return false;
            }

            if (!C1.Util.Win.Win32.GetWindowRect(m, ref r2))
            {
                return false;
            }

            Rectangle rh = r1.ToRectangle(), rm = r2.ToRectangle();
            return rh.IntersectsWith(rm);
        }

        /// <summary>
        /// Filters out a message before it is dispatched.
        /// </summary>
        [SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
        public bool PreFilterMessage(ref Message m)
        {
            // pass is the IMessageFilter result: returning true removes the message from dispatch,
            // so a closing click is swallowed unless the owner allows pass-through. willClose
            // collects whether the dropdown must close once all checks are done.
            bool pass = false;
            bool willClose = false;
            // Only left-button presses and double-clicks, in client or non-client areas, can close
            // the dropdown; other mouse messages pass through untouched.
            if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_LBUTTONDBLCLK || m.Msg == WM_NCLBUTTONDOWN || m.Msg == WM_NCLBUTTONDBLCLK)
            {
                // Clicks on this form or on any of its child windows are ignored, as is every
                // message before the handle exists.
                if (IsHandleCreated && m.HWnd != Handle && !C1.Util.Win.Win32.IsChild(Handle, m.HWnd))
                {
                    // A click counts as outside when the clicked window does not overlap the
                    // dropdown, when there is no owner control, or when the clicked window lies
                    // inside the owner control's top-level window; an overlapping window elsewhere
                    // is left alone.
                    if (!MessageKeyMatch(this.Handle, m.HWnd) || OwnerControl == null
                        || (OwnerControl.IsHandleCreated && C1.Util.Win.Win32.IsChild(C1.Util.Win.Win32.GetAncestor(OwnerControl.Handle, GA_ROOT), m.HWnd)))
                    {
                        // The clicked window's top-level root and its extended style drive the
                        // last check; a root that is this form, or a child of it, still counts as
                        // inside.
                        IntPtr root = C1.Util.Win.Win32.GetAncestor(m.HWnd, GA_ROOT);
                        int ws = C1.Util.Win.Win32.GetWindowLong(root, GWL_EXSTYLE);
                        if (root != Handle && !C1.Util.Win.Win32.IsChild(Handle, root))
                        {
                            // Bits 8 and 128 are the WS_EX_TOPMOST and WS_EX_TOOLWINDOW values
                            // that CreateParams can set on a dropdown. A click on a root window
                            // carrying both bits keeps this dropdown open, unless that root is the
                            // parent dropdown form or the parent has no handle yet.
                            if ((ws & 8) != 8 || (ws & 128) != 128
                                || (parentDropDownForm != null && (!parentDropDownForm.IsHandleCreated || parentDropDownForm.Handle == root)))
                            {
                                willClose = true;
                                // The click is swallowed unless the owner control sets
                                // MouseClickPassThrough, in which case the clicked window still
                                // receives it after the dropdown has closed.
                                pass = (OwnerControl == null || !OwnerControl.MouseClickPassThrough);
                            }
                        }
                    }
                }
            }

            // With Alt held, Enter is swallowed without closing, and Space closes the dropdown
            // while the key still goes on to dispatch.
            if (m.Msg == WM_SYSKEYDOWN)
            {
                if ((int)m.WParam == VK_RETURN)
                {
                    pass = true;
                }
                else if ((int)m.WParam == VK_SPACE)
                {
                    pass = false;
                    willClose = true;
                }
            }

            // This filter sees every message while the dropdown is open, so setting DialogResult
            // on the form closes it at the next message: Cancel or No cancels the changes, and any
            // other non-None result posts them. ShowDropDown resets DialogResult to None so an old
            // value cannot close a freshly opened dropdown.
            if (willClose)
            {
                CloseDropDown();
            }
            else if (!(this.DialogResult == DialogResult.None))
            {
                if (this.DialogResult == DialogResult.Cancel || this.DialogResult == DialogResult.No)
                {
                    CloseDropDown(false);
                }
                else
                {
                    CloseDropDown(true);
                }
            }

            return pass;
        }

        /// <summary>
        /// Override this property to enable or disable form theming.
        /// (Default is True).
        /// </summary>
        [Browsable(false)]
        public virtual bool ShouldApplyTheme
        {
            // Derived forms override this getter to turn theming off.
            get
            {
                return true;
            }
        }
        #endregion

        #region Form members
        /// <summary>
        /// <para>Indicates the border style for the dropdown form.</para>
        /// </summary>
        [DefaultValue(BorderStyle.FixedSingle), Localizable(true)]
        [C1Category("Behavior"), C1Description("DropDownForm.BorderStyle", "Determines the style of the control's border.")]
        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    // The client size is captured before the handle is recreated and then
                    // reapplied through the ClientSize setter, which adds the new frame from
                    // GetNCSize, so switching styles keeps the content area the same size.
                    Size now = base.ClientSize;
                    // NOTE: we have to recreate the handle to switch between WS_BORDER and WS_EX_NCCLIENTEDGE
                    RecreateHandle();
                    ClientSize = now;
                }
            }
        }

        /// <summary>
        /// Gets or sets the height and width of the client area.
        /// </summary>
        public new Size ClientSize
        {
            get
            {
                return base.ClientSize;
            }
            set
            {
                Size old = base.ClientSize;
                Size oldSize = Size;
                // In design mode a changed value goes straight to the base setter; at run time the
                // outer Size is derived from the requested client size plus the custom frame on
                // both sides.
                if (DesignMode)
                {
                    if (value.Width != old.Width || value.Height != old.Height)
                    {
                        base.ClientSize = value;
                        return;
                    }
                }
                // Example: with BorderStyle.FixedSingle and no rounded corners GetNCSize returns 1
                // by 1, so a requested 200 by 100 client area sets Size to 202 by 102; Fixed3D
                // would give 204 by 104. Size is assigned only when it differs, so an unchanged
                // value triggers no resize.
                Size borders = GetNCSize();
                Size newSize = new Size(value.Width + borders.Width * 2,
                    value.Height + borders.Height * 2);
                if (newSize.Width != oldSize.Width || newSize.Height != oldSize.Height)
                    Size = newSize;
            }
        }

        /// <summary>
        /// Gets or sets options of the dropdown form.
        /// </summary>
        /// <value><see cref="DropDownFormOptionsFlags"/></value>
        [DefaultValue(DropDownFormOptionsFlags.Focusable | DropDownFormOptionsFlags.FixedWidth | DropDownFormOptionsFlags.FixedHeight), Localizable(true)]
        [C1Category("Behavior"), C1Description("DropDownForm.Options", "Determine various behavioral options of the dropdown form.")]
        public DropDownFormOptionsFlags Options
        {
            get { return _options; }
            set
            {
                // The validator created in the constructor gates the change; when its Compare
                // returns false the setter leaves the options and the handle untouched.
                if (!_objHandlerOptions.Compare(_options, value))
                {
                    return;
                }

                // XOR isolates the flags that differ. The handle is recreated in both branches
                // because CreateParams derives window styles from the options; when FixedWidth or
                // FixedHeight change, the client size is also saved and reapplied. Example: going
                // from FixedWidth|FixedHeight to FixedHeight alone leaves FixedWidth in the XOR,
                // so the size-preserving branch runs.
                bool recreateHandle = ((_options ^ value) & (DropDownFormOptionsFlags.FixedWidth | DropDownFormOptionsFlags.FixedHeight)) != 0;
                _options = value;

                if (!recreateHandle)
                {
                    RecreateHandle();
                }
                else
                {
                    Size now = base.ClientSize;
                    RecreateHandle();
                    ClientSize = now;
                }
            }
        }

        /// <summary>
        /// Gets or sets a control which will have focus when dropdown form is shown.
        /// </summary>
        [DefaultValue(null)]
        [C1Category("Behavior"), C1Description("DropDownForm.FocusControl", "Determines the control on the form that gets input focus when the form is shown.")]
        [TypeConverter(typeof(C1.Win.GaldaZo.Design.FocusControlConverter))]
        public Control FocusControl
        {
            get { return _focusControl; }
            set
            {
                if (_focusControl != value)
                {
                    // Only null or a control nested inside this form is accepted; anything else
                    // throws with the localized errInvalidFocusControl message and keeps the old
                    // value.
                    if (value != null && !TextHelper.IsDescendantOf(this, value))
                        throw new Exception(GaldaZoStrings.errInvalidFocusControl);
                    _focusControl = value;
                }
            }
        }

        /// <summary>
        /// Determines the drop down alignment.
        /// </summary>
        [DefaultValue(DropDownFormAlignmentEnum.Default), Localizable(true)]
        [C1Category("Appearance"), C1Description("DropDownForm.DropDownAlign", "Alignment of the dropdown form relative to the owner control.")]
        public DropDownFormAlignmentEnum DropDownAlign
        {
            get { return _dropDownAlign; }
            set
            {
                if (_dropDownAlign != value)
                {
                    _dropDownAlign = value;
                    // The value is mirrored to the owner control because PositionDropDown reads
                    // the control's DropDownFormAlign first and falls back to this form's setting
                    // only when that is Default.
                    if (!DesignMode && _activeControl != null)
                        _activeControl.DropDownFormAlign = value;
                }
            }
        }

        /// <summary>
        /// Gets the owner control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1DropDownControl OwnerControl
        {
            // Set only through SetOwnerControl; many members check it for null before use.
            get { return _activeControl; }
        }

        /// <summary>
        /// Gets the required creation parameters when the control handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams cp = base.CreateParams;
                // Styles are altered only outside design mode.
                if (!DesignMode)
                {
                    const int WS_CHILD = 0x40000000;
                    const int WS_CLIPSIBLINGS = 0x04000000;
                    const int WS_CLIPCHILDREN = 0x02000000;
                    const int WS_THICKFRAME = 0x00040000;
                    const int WS_EX_TOOLWINDOW = 0x00000080;
                    const int WS_EX_TOPMOST = 0x00000008;
                    const int CS_SAVEBITS = 0x00000800;

                    cp.Style |= WS_CLIPSIBLINGS;
                    // A non-focusable dropdown clips its children and, when Opacity is exactly
                    // 1.0, also gets WS_CHILD; CreateHandle then detaches the window from any
                    // parent with SetParent.
                    if (!HasOption(DropDownFormOptionsFlags.Focusable))
                    {
                        cp.Style |= WS_CLIPCHILDREN;

                        if (Opacity == 1.0)
                            cp.Style |= WS_CHILD;
                    }
                    // Without the FixedSize option the thick frame makes the window resizable;
                    // NCCalc later narrows which edges actually respond.
                    if (!HasOption(DropDownFormOptionsFlags.FixedSize))
                    {
                        cp.Style |= WS_THICKFRAME;
                    }

                    // WS_EX_TOOLWINDOW keeps the window off the taskbar and the Alt+Tab list, and
                    // the topmost bit is added only when TopMost is set, which ShowDropDown may
                    // do. These two bits are what PreFilterMessage tests on clicked root windows.
                    cp.ExStyle |= WS_EX_TOOLWINDOW;
                    if (TopMost == true)
                        cp.ExStyle |= WS_EX_TOPMOST;

                    // CS_SAVEBITS asks the system to save the pixels under the window so they can
                    // be restored when it hides.
                    cp.ClassStyle |= CS_SAVEBITS;
                }
                return cp;
            }
        }
        #region Restricted properties
        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new FormStartPosition StartPosition
        {
            // These restricted properties forward to the base Form and are hidden from the
            // property grid and serialization; the constructor sets StartPosition,
            // FormBorderStyle, KeyPreview and ShowInTaskbar through them.
            get { return base.StartPosition; }
            set { base.StartPosition = value; }
        }

        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new FormBorderStyle FormBorderStyle
        {
            get { return base.FormBorderStyle; }
            set { base.FormBorderStyle = value; }
        }

        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Drawing.Point Location
        {
            get { return base.Location; }
            set { base.Location = value; }
        }

        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new FormWindowState WindowState
        {
            get { return base.WindowState; }
            set { base.WindowState = value; }
        }

        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool KeyPreview
        {
            get { return base.KeyPreview; }
            set { base.KeyPreview = value; }
        }

        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool ControlBox
        {
            get { return base.ControlBox; }
            set { base.ControlBox = value; }
        }

        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool HelpButton
        {
            get { return base.HelpButton; }
            set { base.HelpButton = value; }
        }

        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Icon Icon
        {
            get { return base.Icon; }
            set { base.Icon = value; }
        }

        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool IsMdiContainer
        {
            get { return base.IsMdiContainer; }
            set { base.IsMdiContainer = value; }
        }

        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool MaximizeBox
        {
            get { return base.MaximizeBox; }
            set { base.MaximizeBox = value; }
        }

        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool MinimizeBox
        {
            get { return base.MinimizeBox; }
            set { base.MinimizeBox = value; }
        }

        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool ShowInTaskbar
        {
            get { return base.ShowInTaskbar; }
            set { base.ShowInTaskbar = value; }
        }

        /// <summary>
        /// This property is used in C1DropDownControl.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new SizeGripStyle SizeGripStyle
        {
            get { return base.SizeGripStyle; }
            set { base.SizeGripStyle = value; }
        }
        #endregion

        /// <summary>
        /// Gets or sets the corners of the dropdown form.
        /// </summary>
        protected Corners Corners
        {
            get { return _corners; }
            set
            {
                if (_corners != value)
                {
                    // A new value drops the cached mask and the current region before UpdateRegion
                    // rebuilds the shape; an equal value changes nothing.
                    _corners = value;
                    if (_backMask != null)
                        _backMask.Dispose();
                    _backMask = null;
                    if (Region != null)
                        Region.Dispose();
                    Region = null;
                    UpdateRegion();
                }
            }
        }
        #endregion

        #region Internals
        private bool _reopenPending;
        private bool _closePending;

        /// <summary>
        /// These pending flags are only stored here and exposed to the rest of the assembly.
        /// </summary>
        internal bool ReopenPending
        {
            get { return _reopenPending; }
            set { _reopenPending = value; }
        }
        /// <summary>
        /// The enclosing dropdown form in a nested chain: PreFilterMessage closes on clicks in it,
        /// and CloseDropDownCore returns focus to it and walks up through it to the outermost form.
        /// </summary>
        internal DropDownForm parentDropDownForm;
        internal bool ClosePending
        {
            get { return _closePending; }
            set { _closePending = value; }
        }
        /// <summary>
        /// Updated by OnVisibleChanged on every visibility change, shown or hidden, and exposed as
        /// LastVisibleTime.
        /// </summary>
        private DateTime _whenOpened;

        internal DateTime LastVisibleTime
        {
            get { return _whenOpened; }
            private set { _whenOpened = value; }
        }
        /// <summary>
        /// Set by CloseDropDownCore while it focuses the parent dropdown, so the deactivation that
        /// this causes on this form does not start a second close.
        /// </summary>
        internal bool focusingParent = false;
        #endregion Internals

        #region Privates
        /// <summary>
        /// Initializes a new instance of the DropDownForm class.
        /// </summary>
        public DropDownForm()
        {
            // The validator is bound to the Options property and is also the comparer returned by
            // IComparerProvider.GetComparer.
            this._objHandlerOptions = FlagsConverter.NewUpdateValidator(this, "Options");

            // KeyPreview lets OnKeyDown and OnKeyPress see keys before the focused child control,
            // so Enter, Escape, F4 and Alt+Up or Alt+Down close the dropdown from anywhere inside
            // it. A manual start position lets PositionDropDown place the form, and with no Form
            // border the frame is drawn by NCPaint.
            this.KeyPreview = true;
            this.StartPosition = FormStartPosition.Manual;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The container and the region mask are released only when disposing is true; the
                // base form then disposes its controls.
                if (_container != null)
                    _container.Dispose();
                if (_backMask != null)
                    _backMask.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// These defaults match the DefaultValue attribute on Options.
        /// </summary>
        private DropDownFormOptionsFlags _options = DropDownFormOptionsFlags.Focusable |
            DropDownFormOptionsFlags.FixedWidth | DropDownFormOptionsFlags.FixedHeight;
        private BorderStyle _borderStyle = BorderStyle.FixedSingle;
        private IContainer _container = null;
        private IValueComparer _objHandlerOptions;

        // C1DropDownControl that owns this dropdown form
        C1DropDownControl _activeControl = null;

        // displayed under the dropdown form (main window)
        private Form _owningForm = null;

        /// <summary>
        /// A nested dropdown control whose dropdown Close shuts first, and whose form's Focusable
        /// option OnDeactivate consults before closing this one.
        /// </summary>
        internal C1DropDownControl ownerDropDown = null;
        // our control that will have input focus after dropdown form opens
        private Control _focusControl = null;

        private DropDownFormAlignmentEnum _dropDownAlign = DropDownFormAlignmentEnum.Default;

        /// <summary>
        /// True only while OnDeactivate runs, telling Close to hide through CloseParent.
        /// </summary>
        private bool _inDeactivate = false;

        /// <summary>
        /// Set by PositionDropDown when the form is placed above the owner control; NCCalc and
        /// UpdateRegion flip their top and bottom handling on it.
        /// </summary>
        private bool _nearBottom = false;

        private Corners _corners = Corners.Empty;

        /// <summary>
        /// Holds the last region built by UpdateRegion; it is disposed in Dispose and when Corners
        /// change.
        /// </summary>
        Region _backMask = null;

        void UpdateRegion()
        {
            if (Region != null)
                Region.Dispose();
            Region = null;

            // A shaped region is built only for non-empty corners on a fixed-size form; otherwise
            // Region stays null and the window is rectangular.
            if (!Corners.IsEmpty && HasOption(DropDownFormOptionsFlags.FixedSize))
            {
                C1.Util.Win.Win32.RECT backRect = new Win32.RECT(0, 0, 0, 0);
                if (C1.Util.Win.Win32.GetWindowRect(Handle, ref backRect))
                {
                    // The rectangle starts at 0,0 and covers the full outer size, because a window
                    // region is relative to the window's top-left corner rather than its client
                    // area. When the form sits above the control, the corners are swapped top for
                    // bottom.
                    Rectangle r = new Rectangle(0, 0, backRect.right - backRect.left, backRect.bottom - backRect.top);
                    using (System.Drawing.Drawing2D.GraphicsPath gp = DrawUtil.CreatePath(_nearBottom ? Corners.SwapTopBottom() : Corners, false, r))
                    {
                        Region = new Region(gp);
                    }
                    _backMask = Region;
                }
            }
        }
        #endregion Private

        #region Messages
        /// <summary>
        /// The WM_ACTIVATE message is sent to both the window being activated and the window being 
        /// deactivated. If the windows use the same input queue, the message is sent synchronously, 
        /// first to the window procedure of the top-level window being deactivated, then to the window 
        /// procedure of the top-level window being activated. If the windows use different input queues, 
        /// the message is sent asynchronously, so the window is activated immediately.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            // When a focusable dropdown takes activation, TransferActivation redraws the owning
            // form's caption as active so the main window does not look deactivated while the
            // dropdown has focus.
            if (HasOption(DropDownFormOptionsFlags.Focusable) && _activeControl != null)
            {
                TransferActivation();
            }
        }

        /// <summary>
        /// Raises the Deactivate event.
        /// This member overrides Control.OnDeactivate(System.EventArgs).
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnDeactivate(EventArgs e)
        {
            // The flag stays set for the whole base call and close below, so Close, if reached
            // during this call, hides through CloseParent.
            _inDeactivate = true;
            base.OnDeactivate(e);

            // Losing activation closes only a focusable dropdown that has an owner, while no focus
            // hand-off to a parent is running and the owner does not use MouseClickPassThrough.
            if (!focusingParent &&
                HasOption(DropDownFormOptionsFlags.Focusable)
                && _activeControl != null && !OwnerControl.MouseClickPassThrough)
            {
                // The close is also skipped when the owner has both AutoOpen and BorderHeight set,
                // or when a nested dropdown's form exists and is not focusable. It posts only if
                // AlwaysPostChanges is set, and passes false for updateFocus because focus is
                // already moving elsewhere.
                if ((!OwnerControl.AutoOpen || !OwnerControl.BorderHeight)
                    && (ownerDropDown == null || ownerDropDown.DropDownForm == null || ownerDropDown.DropDownForm.HasOption(DropDownFormOptionsFlags.Focusable)))
                {
                    CloseDropDownCore(HasOption(DropDownFormOptionsFlags.AlwaysPostChanges), false);
                }
            }
            _inDeactivate = false;
        }

        /// <summary>
        /// Called when the form is first shown.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // OnShown fires only on the first show, so the owning form's Move and Resize handlers
            // are attached once; OnClosed detaches them.
            CacheOwningForm();
            AttachOwningForm();
        }

        /// <summary>
        /// Raises the Closed event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Detaching must come before clearing the reference, since DetachOwningForm can no
            // longer unhook once _owningForm is null.
            DetachOwningForm();
            _owningForm = null;
        }

        /// <summary>
        /// Overridden to hack parent-child relationship.
        /// </summary>
        [SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
        protected override void CreateHandle()
        {
            base.CreateHandle();

            if (!DesignMode)
            {
                // Clearing the parent window makes the dropdown a top-level window even when
                // CreateParams asked for WS_CHILD; a non-focusable form also clears its WinForms
                // Parent.
                C1.Util.Win.Win32.SetParent(Handle, IntPtr.Zero);

                if (HasOption(DropDownFormOptionsFlags.Focusable))
                {
                    // This prevents nasty black rectangle when dropdown window is first shown
                    Message m = Message.Create(Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
                    // DefWndProc hands the synthetic WM_SETFOCUS straight to the default window
                    // procedure, bypassing WndProc and WinForms focus handling.
                    DefWndProc(ref m);
                }
                else
                {
                    Parent = null;
                }
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // The timestamp is taken on every show and every hide.
            _whenOpened = DateTime.Now;
            if (_activeControl != null && _activeControl.IsHandleCreated && Visible && !DesignMode)
            {
                // With AutoResize the dropdown takes the owner control's width before UpdateBounds
                // refreshes the cached bounds and PositionDropDown places it, so the alignment
                // math uses the new width.
                if (HasOption(DropDownFormOptionsFlags.AutoResize))
                    Width = _activeControl.Width;

                UpdateBounds();
                PositionDropDown(false);
            }
            // The region is refreshed even when the form is hidden or has no owner.
            UpdateRegion();
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // In design mode every message goes straight to the base handler, with none of the
            // custom frame, hit-testing or close handling.
            if (DesignMode)
            {
                base.WndProc(ref m);
                return;
            }

            switch (m.Msg)
            {
                // Any WM_SHOWWINDOW while the owner still reports DroppedDown triggers a close
                // with the default post rule, after which the message continues to the base.
                case WM_SHOWWINDOW:
                    {
                        if (_activeControl != null && _activeControl.DroppedDown) {
                            CloseDropDown();
                        }
                    }
                    break;
                case WM_SYSCOMMAND:
                    {
                        int command = m.WParam.ToInt32();
                        if (command == SC_CLOSE || command == SC_KEYMENU)
                        {
                            // Close requests are forwarded to the owner control's form, so Alt+F4
                            // on the dropdown closes that window instead; both close and
                            // keyboard-menu commands are then consumed with a zero result, which
                            // also keeps Alt from opening the dropdown's system menu.
                            if (command == SC_CLOSE)
                            {
                                Form f = _activeControl?.FindForm();
                                if (f != null)
                                {
                                    C1.Util.Win.Win32.SendMessage(f.Handle, (uint)(m.Msg), m.WParam, IntPtr.Zero);
                                }
                            }
                            m.Result = (IntPtr)0;
                            return;
                        }
                        // Minimize and maximize are consumed, so the dropdown keeps its window
                        // state.
                        if (command == SC_MINIMIZE || command == SC_MAXIMIZE)
                        {
                            m.Result = (IntPtr)0;
                            return;
                        }
                    }
                    break;
                // The frame is painted entirely by NCPaint and sized by AdjustRect; returning
                // without calling the base keeps Windows from drawing or sizing its own frame.
                case WM_NCPAINT:
                    NCPaint();
                    return;
                case WM_NCCALCSIZE:
                    AdjustRect(ref m);
                    return;
                // WM_CANCELMODE, which Windows sends to cancel modes such as mouse capture, closes
                // without posting and still reaches the base.
                case WM_CANCELMODE:
                    CloseDropDown(false);
                    break;
            }

            base.WndProc(ref m);

            // These results are set after the base handler: mouse clicks never activate the
            // dropdown, and the base hit-test result is remapped by NCCalc to restrict resizing.
            switch (m.Msg)
            {
                case WM_MOUSEACTIVATE:
                    m.Result = (IntPtr)MA_NOACTIVATE;
                    return;
                case WM_NCHITTEST:
                    NCCalc(ref m);
                    return;
            }
        }
        #endregion

        #region User keys and mouse events hooking

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Alt+Up, Alt+Down or F4 closes the dropdown and posts changes, marking the key
            // handled.
            if (IsDropDownKey(e))
            {
                e.Handled = true;
                CloseDropDown(true);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled)
                return;

            // An unhandled Enter first copies the owner's current text into its value when the
            // owner is auto-opening and dropped down, so the post that follows sees it.
            // OwnerControl must be set here, since it is dereferenced after the option check.
            if (e.KeyChar == '\r' && !HasOption(DropDownFormOptionsFlags.NoPostOnEnter) && this.OwnerControl.AutoOpen && this.OwnerControl.DroppedDown)
            {
                this.OwnerControl.UpdateValueWithCurrentText();
            }
            // Enter posts and Escape cancels, each unless NoPostOnEnter or NoCancelOnEscape turns
            // it off. Example: with NoCancelOnEscape set, Escape stays unhandled and the dropdown
            // remains open.
            if ((e.KeyChar == '\r' && !HasOption(DropDownFormOptionsFlags.NoPostOnEnter))
                || (e.KeyChar == (char)Keys.Escape && !HasOption(DropDownFormOptionsFlags.NoCancelOnEscape))
                )
            {
                e.Handled = true;
                CloseDropDown((e.KeyChar == '\r'));
            }
        }
        #endregion

        #region Resizing
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Repositioning with onResize true keeps a dropdown that sits above the control above
            // it while its height changes; the shaped region is then rebuilt for the new size and
            // the form repainted.
            if (Visible && _activeControl != null && _activeControl.IsHandleCreated)
            {
                PositionDropDown(true);
                UpdateRegion();
                Invalidate();
            }
        }
        #endregion


        internal bool IsDropDownKey(KeyEventArgs e)
        {
            // Modifiers must equal Alt exactly, so Ctrl+Alt+Down or Shift+Alt+Up do not match, and
            // F4 counts only with no modifiers. Keys already handled never match.
            return (!e.Handled &&
                (
                (e.Modifiers == Keys.Alt && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
                || (e.Modifiers == 0 && e.KeyCode == Keys.F4)
                )
                );
        }

        internal bool HasOption(DropDownFormOptionsFlags opts)
        {
            // Every bit of opts must be present: HasOption(FixedWidth | FixedHeight) is false when
            // only FixedWidth is set, and passing no flags always returns true.
            return (_options & opts) == opts;
        }
        #region Helpers

        #region Focus Control
        /// <summary>
        /// Closes the dropdown form.
        /// </summary>
        public void CloseDropDown()
        {
            // Whether this close posts depends only on the AlwaysPostChanges option; without it
            // the changes are cancelled.
            CloseDropDown(HasOption(DropDownFormOptionsFlags.AlwaysPostChanges));
        }
        /// <summary>
        /// Closes the dropdown form with possible "cancel" of changes made in the dropdown.
        /// </summary>
        /// <param name="doPost">If true, developer should handle PostChanges event and update the value of the owner control. Otherwise the dropdown control will revert any changes that could be made in the oper window.</param>
        [SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
        public void CloseDropDown(bool doPost)
        {
            // Public closes pass true for updateFocus; only OnDeactivate passes false.
            CloseDropDownCore(doPost, true);
        }

        internal void CloseDropDownCore(bool doPost, bool updateFocus)
        {
            // A form with no owner ignores close requests.
            if (_activeControl == null)
            {
                return;
            }
            // Unhooking first removes the message filter and the parent MouseDown handler, so no
            // further message can start a second close while this one runs.
            UnhookOwnerEvents();

            // When this nested dropdown is the active form, focus moves back to the parent
            // dropdown before the owner closes; focusingParent is true only during that Focus
            // call, and the finally clears it even if focusing throws.
            if (Form.ActiveForm == this && parentDropDownForm != null)
            {
                focusingParent = true;
                try
                {
                    if (parentDropDownForm.CanFocus)
                        parentDropDownForm.Focus();
                }
                finally
                {
                    focusingParent = false;
                }
                _activeControl.CloseDropDownInternal(doPost, updateFocus);
            }
            else
            {
                // Otherwise the chain of parent dropdowns is walked up to the outermost one, whose
                // owner's parent control is remembered before closing.
                DropDownForm chld = this;
                while (chld.parentDropDownForm != null)
                    chld = chld.parentDropDownForm;

                Control parent = null;

                if (chld._activeControl != null)
                {
                    parent = chld._activeControl.Parent;
                }
                _activeControl.CloseDropDownInternal(doPost, updateFocus);
                // Posting WM_NCACTIVATE with zero applies only when no form of the application is
                // active and the remembered parent is still visible.
                if (Form.ActiveForm == null && parent != null && parent.Visible)
                    // Force refresh
                    C1.Util.Win.Win32.PostMessage(parent.Handle, WM_NCACTIVATE, IntPtr.Zero, IntPtr.Zero);
            }
        }

        internal void HookOwnerEvents()
        {
            // From here until UnhookOwnerEvents, PreFilterMessage sees every message in the
            // application's message loop, and a mouse press on the owner control's parent closes
            // the dropdown.
            if (_activeControl != null && _activeControl.Parent != null)
                _activeControl.Parent.MouseDown += new MouseEventHandler(Parent_MouseDown);
            Application.AddMessageFilter(this);
        }

        private void Parent_MouseDown(object sender, MouseEventArgs e)
        {
            // The owner's CloseDropDown receives false, so changes are not posted.
            _activeControl.CloseDropDown(false);
        }

        internal void UnhookOwnerEvents()
        {
            // Removal uses a new delegate for the same method and instance, which matches the one
            // added in HookOwnerEvents; both CloseDropDownCore and Close call this, so it may run
            // more than once per close.
            if (_activeControl != null && _activeControl.Parent != null)
                _activeControl.Parent.MouseDown -= new MouseEventHandler(Parent_MouseDown);
            Application.RemoveMessageFilter(this);
        }

        [SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
        private void CacheOwningForm()
        {
            if (_activeControl == null)
                return;

            // When the owner sits on another dropdown form, the loop climbs through each
            // dropdown's owner to the first ordinary form, so Move and Resize are watched on the
            // outer window. It stops at a dropdown without an owner, and a null FindForm leaves
            // _owningForm null.
            Form currentOwningForm = _activeControl.FindForm();
            if (currentOwningForm != null)
            {
                while (currentOwningForm is DropDownForm)
                {
                    DropDownForm parent = currentOwningForm as DropDownForm;
                    if (parent._activeControl == null)
                        break;
                    currentOwningForm = parent._activeControl.FindForm();
                }
            }
            _owningForm = currentOwningForm;
        }

        private void AttachOwningForm()
        {
            if (_owningForm != null)
            {
                _owningForm.Move += new EventHandler(OwningFormChanged);
                _owningForm.Resize += new EventHandler(OwningFormChanged);
            }
        }

        private void DetachOwningForm()
        {
            if (_owningForm != null)
            {
                _owningForm.Move -= new EventHandler(OwningFormChanged);
                _owningForm.Resize -= new EventHandler(OwningFormChanged);
            }
        }

        private void OwningFormChanged(object sender, EventArgs e)
        {
            // Any move or resize of the owning form closes the dropdown with the default post
            // rule, since its screen position no longer matches the owner control.
            CloseDropDown();
        }

        [SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
        private void TransferActivation()
        {
            // The owning form is looked up again on each call. Sending WM_NCACTIVATE with wParam 1
            // makes it, or its MDI parent for an MDI child, draw its caption as active while the
            // dropdown holds real activation.
            CacheOwningForm();

            Form mainWnd = _owningForm;
            if (mainWnd != null && mainWnd.Visible)
            {
                if (mainWnd.IsMdiChild && mainWnd.MdiParent != null)
                    C1.Util.Win.Win32.SendMessage(mainWnd.MdiParent.Handle, WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
                else
                    C1.Util.Win.Win32.SendMessage(mainWnd.Handle, WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
            }
        }
        #endregion Focus Control

        internal void SetOwnerControl(C1DropDownControl ctrl)
        {
            // Derived forms in the assembly can react through OnOwnerControlChanged, which does
            // nothing here.
            _activeControl = ctrl;
            OnOwnerControlChanged();
        }
        internal virtual void OnOwnerControlChanged()
        {
        }

        internal void ShowDropDown(Control parentControl = null, bool setParentTopMost = false)
        {
            // Everything except the final UpdateRegion runs only when the form is hidden and has
            // an owner, so calling this on an open dropdown just refreshes the region.
            if (!Visible && _activeControl != null)
            {
                Corners = _activeControl.HasFloatingPlaceholder;
                // A DropDownBackColor with a zero ARGB value or equal to Transparent leaves the
                // form's BackColor as it is.
                if (_activeControl.DropDownBackColor.ToArgb() != 0 && _activeControl.DropDownBackColor != System.Drawing.Color.Transparent)
                    BackColor = _activeControl.DropDownBackColor;
                // Reset states
                this.DialogResult = System.Windows.Forms.DialogResult.None;

                // Position on active control and display
                HookOwnerEvents();
                // Positioning before the show needs a handle; otherwise OnVisibleChanged positions
                // the form once Visible becomes true.
                if (IsHandleCreated)
                {
                    PositionDropDown(false);
                }
                // Open and VisualStyleChanged fire before the form becomes visible, so handlers
                // can prepare its contents; VisualStyleChanged fires again after focus is set.
                OnOpen(EventArgs.Empty);
                OnVisualStyleChanged(EventArgs.Empty);
                Visible = true;

                // The form is brought to front and the owning form's caption kept active before
                // focus moves to FocusControl or, failing that, to the form itself, and only when
                // the form is focusable.
                this.BringToFront();
                TransferActivation();

                if (HasOption(DropDownFormOptionsFlags.Focusable))
                {
                    FocusOnControl();
                }


                OnVisualStyleChanged(EventArgs.Empty);

                // setParentTopMost takes effect only when parentControl is a Form; both that form
                // and this dropdown then become topmost.
                if (parentControl != null && setParentTopMost && parentControl is Form)
                {
                    ((Form)parentControl).TopMost = true;
                    TopMost = true;
                }
            }
            UpdateRegion();
        }

        /// <summary>
        /// </summary>
        /// <param name="doPost">
        /// true if you want Value property to be updated immediately after the dropdown form is closed;
        /// false otherwise.
        /// </param>
        internal void CommitOrCancel(bool doPost)
        {
            // PostChanges or CancelChanges is raised while the form is still visible, so handlers
            // can read the dropdown's state before Close hides it.
            if (doPost)
                OnPostChanges(EventArgs.Empty);
            else
                OnCancelChanges(EventArgs.Empty);

            Close(doPost);
        }

        /// <summary>
        /// Hides alla dropdown windows
        /// </summary>
        private void Close(bool doPost)
        {
            // A hidden form is left alone. A nested dropdown is closed first with the same post
            // decision, and then this form unhooks its filter and handler.
            if (this.Visible)
            {
                // Close child drop down
                if (ownerDropDown != null)
                {
                    ownerDropDown.CloseDropDown(doPost);
                }
                UnhookOwnerEvents();
                // During OnDeactivate, hiding goes through CloseParent instead of setting Visible
                // directly.
                if (_inDeactivate)
                {
                    CloseParent();
                    return;
                }
                {
                    Visible = false;
                }
            }
        }


        private void CloseParent()
        {
            // With no owning form the dropdown is simply hidden; OwnerControl itself must be set.
            Form parent = this.OwnerControl.FindForm();
            if (parent == null)
            {
                this.Visible = false;
                return;
            }
            // The owner form's box and border settings are saved. A tool-window border is switched
            // to FixedDialog with no control box, minimize or maximize button while the dropdown
            // hides, and everything is restored afterwards only if the style was changed, with
            // layout suspended and resumed inside those same branches.
            bool minbox = parent.MinimizeBox, maxbox = parent.MaximizeBox;
            bool cb = parent.ControlBox;
            FormBorderStyle formB = parent.FormBorderStyle;
            if (parent.FormBorderStyle == FormBorderStyle.FixedToolWindow
                || parent.FormBorderStyle == FormBorderStyle.SizableToolWindow)
            {
                parent.SuspendLayout();
                parent.MinimizeBox = false;
                parent.MaximizeBox = false;
                parent.ControlBox = false;
                parent.FormBorderStyle = FormBorderStyle.FixedDialog;
            }
            this.Visible = false;
            if (formB != parent.FormBorderStyle)
            {
                parent.FormBorderStyle = formB;
                parent.MinimizeBox = minbox;
                parent.MaximizeBox = maxbox;
                parent.ControlBox = cb;
                parent.ResumeLayout();
            }
        }

        private void FocusOnControl()
        {
            // If FocusControl is unset or cannot take focus, the form itself is focused and
            // ActiveControl cleared, so no child control shows focus.
            if (_focusControl != null && _focusControl.CanFocus)
            {
                _focusControl.Focus();
            }
            else if (this.CanFocus)
            {
                this.Focus();
                this.ActiveControl = null;
            }
        }
        private void AdjustRect(ref Message m)
        {
            // For WM_NCCALCSIZE the LParam points at a RECT for the proposed window; it is read,
            // deflated by the frame size from GetNCSize and written back in place, so the client
            // area is what remains inside the custom frame.
            C1.Util.Win.Win32.RECT border = (C1.Util.Win.Win32.RECT)m.GetLParam(typeof(C1.Util.Win.Win32.RECT));
            Size borders = GetNCSize();
            border.Deflate(borders.Width, borders.Height);
            Marshal.StructureToPtr(border, m.LParam, true);
        }
        bool HasBordersRound
        {
            get
            {
                // True only for non-empty corners on a FixedSingle, fixed-size form; GetNCSize
                // then reserves a 2-pixel frame and NCPaint draws a border path instead of a flat
                // border.
                return !Corners.IsEmpty && BorderStyle == BorderStyle.FixedSingle && HasOption(DropDownFormOptionsFlags.FixedSize);
            }
        }
        private Size GetNCSize()
        {
            // Frame width per side: 2 for Fixed3D or rounded borders, 1 for FixedSingle or any
            // resizable form, otherwise 0. Example: BorderStyle.None without FixedSize still
            // reserves a 1-pixel frame, which NCPaint fills with BackColor.
            if (_borderStyle == BorderStyle.Fixed3D || HasBordersRound)
                return new Size(2, 2);
            else if (_borderStyle == BorderStyle.FixedSingle || !HasOption(DropDownFormOptionsFlags.FixedSize))
                return new Size(1, 1);
            return new Size(0, 0);
        }
        private void NCPaint()
        {
            // The window DC covers the whole window including the frame; the finally block
            // disposes the Graphics and releases the DC even if drawing throws.
            IntPtr hdc = C1.Util.Win.Win32.GetWindowDC(Handle);

            Graphics graphics = null;

            try
            {
                graphics = Graphics.FromHdc(hdc);

                C1.Util.Win.Win32.RECT backRect = new Win32.RECT(0, 0, 0, 0);
                if (C1.Util.Win.Win32.GetWindowRect(Handle, ref backRect))
                {
                    // Coordinates are relative to the window's top-left corner, matching the
                    // window DC.
                    Rectangle rc = new Rectangle(0, 0, backRect.right - backRect.left, backRect.bottom - backRect.top);
                    switch (BorderStyle)
                    {
                        // None draws a solid border in BackColor so the reserved frame blends with
                        // the client area; with rounded borders nothing is drawn here.
                        case BorderStyle.None:
                            if (HasBordersRound)
                                break;
                            ControlPaint.DrawBorder(graphics, rc, BackColor, ButtonBorderStyle.Solid);
                            break;
                        case BorderStyle.FixedSingle:
                            // FixedSingle draws a flat 3D border, or, for rounded borders, fills
                            // the whole window with BackColor and then the path from
                            // CreateBorderPath with the owner's DropDownBorderColor, which
                            // requires OwnerControl to be set.
                            if (!HasBordersRound)
                            {
                                ControlPaint.DrawBorder3D(graphics, rc, Border3DStyle.Flat);
                            }
                            else
                            {
                                using (SolidBrush sBrush = new SolidBrush(BackColor))
                                    graphics.FillRectangle(sBrush, rc);
                                using (SolidBrush sBrush = new SolidBrush(OwnerControl.DropDownBorderColor))
                                using (System.Drawing.Drawing2D.GraphicsPath gp = DrawUtil.CreateBorderPath(Corners, false, rc, 1))
                                    graphics.FillPath(sBrush, gp);
                            }
                            break;
                        case BorderStyle.Fixed3D:
                            // Fixed3D draws a raised 3D border inside the 2-pixel frame.
                            ControlPaint.DrawBorder3D(graphics, rc, Border3DStyle.Raised);
                            break;
                    }
                }
            }
            finally
            {
                if (graphics != null)
                    graphics.Dispose();
                C1.Util.Win.Win32.ReleaseDC(Handle, hdc);
            }
        }

        private void NCCalc(ref Message m)
        {
            // m.Result already holds the base hit-test code, and each block rewrites it in turn:
            // FixedHeight removes top and bottom resizing, FixedWidth removes left and right, and
            // corners fall back to the remaining edge. Example: with both flags, HTTOPLEFT becomes
            // HTLEFT in the first block and HTCLIENT in the second.
            if (HasOption(DropDownFormOptionsFlags.FixedHeight))
            {
                switch ((int)m.Result)
                {
                    case HTTOP:
                    case HTBOTTOM:
                        m.Result = (IntPtr)HTCLIENT;
                        break;
                    case HTTOPLEFT:
                    case HTBOTTOMLEFT:
                        m.Result = (IntPtr)HTLEFT;
                        break;
                    case HTTOPRIGHT:
                    case HTBOTTOMRIGHT:
                        m.Result = (IntPtr)HTRIGHT;
                        break;
                }
            }

            if (HasOption(DropDownFormOptionsFlags.FixedWidth))
            {
                switch ((int)m.Result)
                {
                    case HTLEFT:
                    case HTRIGHT:
                        m.Result = (IntPtr)HTCLIENT;
                        break;
                    case HTTOPLEFT:
                    case HTTOPRIGHT:
                        m.Result = (IntPtr)HTTOP;
                        break;
                    case HTBOTTOMLEFT:
                    case HTBOTTOMRIGHT:
                        m.Result = (IntPtr)HTBOTTOM;
                        break;
                }
            }

            // The edge facing the owner control never resizes: a dropdown above it loses the
            // bottom edge, one below loses the top. Example: a resizable dropdown below the
            // control maps HTTOPRIGHT to HTRIGHT, leaving the right and bottom edges active.
            if (_nearBottom)
            {
                switch ((int)m.Result)
                {
                    case HTBOTTOM:
                        m.Result = (IntPtr)HTCLIENT;
                        break;
                    case HTBOTTOMLEFT:
                        m.Result = (IntPtr)HTLEFT;
                        break;
                    case HTBOTTOMRIGHT:
                        m.Result = (IntPtr)HTRIGHT;
                        break;
                }
            }
            else
            {
                switch ((int)m.Result)
                {
                    case HTTOP:
                        m.Result = (IntPtr)HTCLIENT;
                        break;
                    case HTTOPLEFT:
                        m.Result = (IntPtr)HTLEFT;
                        break;
                    case HTTOPRIGHT:
                        m.Result = (IntPtr)HTRIGHT;
                        break;
                }
            }
        }
        #endregion Helpers

        #region Positioning
        internal void PositionDropDown(bool onResize = false)
        {
            // Alignment comes from the owner control first, then from this form's DropDownAlign,
            // and defaults to Left; right-to-left owners swap Left and Right, while Center stays.
            // OwnerControl must be set on entry.
            DropDownFormAlignmentEnum align = _activeControl.DropDownFormAlign;
            if (align == DropDownFormAlignmentEnum.Default)
            {
                align = this._dropDownAlign;
                if (align == DropDownFormAlignmentEnum.Default)
                    align = DropDownFormAlignmentEnum.Left;
            }
            if (_activeControl.RightToLeft == RightToLeft.Yes)
            {
                if (align == DropDownFormAlignmentEnum.Left)
                    align = DropDownFormAlignmentEnum.Right;
                else if (align == DropDownFormAlignmentEnum.Right)
                    align = DropDownFormAlignmentEnum.Left;
            }

            Rectangle wa = Screen.GetWorkingArea(_activeControl);
            Control parent = _activeControl.Parent;
            // Without a parent control the owner's screen bounds cannot be computed, so the
            // dropdown is cancelled through CommitOrCancel(false).
            if (parent == null)
            {
                CommitOrCancel(false);
                return;
            }
            // The owner's bounds are converted to screen coordinates, since this form is placed on
            // screen.
            Rectangle bounds = parent.RectangleToScreen(_activeControl.Bounds);
            Point newPos = Point.Empty;

            // Example: an owner at screen X 100 and 300 wide with a 200-wide form gives X 100 for
            // Left, 150 for Center and 200 for Right.
            switch (align)
            {
                case DropDownFormAlignmentEnum.Center:
                    newPos.X = bounds.Left + (bounds.Width - Width) / 2;
                    break;
                case DropDownFormAlignmentEnum.Right:
                    newPos.X = bounds.Right - Width;
                    break;
                default:
                    newPos.X = bounds.Left;
                    break;
            }
            // The result is clamped to the working area of the owner's screen. Example: X 900 with
            // width 200 and a working-area right edge of 1000 becomes 800.
            if (newPos.X < wa.Left)
                newPos.X = wa.Left;
            else if ((newPos.X + Width) > wa.Right)
                newPos.X = wa.Right - Width;


            // Both candidates keep GapHeight between control and form. The form goes above when it
            // would overflow the working area's bottom and the above position starts below its
            // top, or during a resize while it is already above. Example: owner top 680, bottom
            // 700, gap 2, height 200, working area 0 to 800: 702 plus 200 exceeds 800, so Y
            // becomes 478.
            int newYbelow = bounds.Bottom + this._activeControl.GapHeight;
            int newYabove = bounds.Top - Height - _activeControl.GapHeight;
            if ((onResize && _nearBottom) || (newYbelow + Height > wa.Bottom && newYabove > wa.Top))
            {
                // near bottom
                _nearBottom = true;
                newPos.Y = newYabove;
            }
            else
            {
                _nearBottom = false;
                newPos.Y = newYbelow;
            }
            // Location is assigned only when it changes, so an unchanged position causes no move.
            if (!this.Location.Equals(newPos))
                Location = newPos;
        }
        #endregion Positioning

        #region External forwardings
        internal void RaiseKeyPress(KeyPressEventArgs e)
        {
            // These forwarders let the owner control route its key events into this form's
            // handlers, so the close keys of OnKeyDown and OnKeyPress also apply to keys the owner
            // receives.
            OnKeyPress(e);
        }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        internal void RaiseKeyUp(KeyEventArgs e)
        {
            this.OnKeyUp(e);
        }

        internal void RaiseOwnerControlTextChanged(EventArgs e)
        {
            // Owner text and value changes are relayed as this form's OwnerControlTextChanged and
            // OwnerControlValueChanged events.
            OnOwnerControlTextChanged(e);
        }

        internal void RaiseOwnerControlValueChanged(EventArgs e)
        {
            OnOwnerControlValueChanged(e);
        }
        #endregion External forwardings

        #region Events firing
        /// <summary>
        /// Static key objects identify the public events in the inherited Events list; only
        /// reference identity matters, so each event needs its own instance.
        /// </summary>
        static readonly object EVENT_VISUALSTYLECHANGED = new object();
        static readonly object EVENT_POSTCHANGES = new object();
        static readonly object EVENT_CANCELCHANGES = new object();
        static readonly object EVENT_OPEN = new object();
        static readonly object EVENT_OWNERCONTROLTEXTCHANGED = new object();
        static readonly object EVENT_OWNERCONTROLVALUECHANGED = new object();

        /// <summary>
        /// Raises the PostChanges event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected virtual void OnPostChanges(EventArgs e)
        {
            // Raised by CommitOrCancel when doPost is true.
            EventHandler eh = Events[EVENT_POSTCHANGES] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Raises the CancelChanges event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected virtual void OnCancelChanges(EventArgs e)
        {
            // Raised by CommitOrCancel when doPost is false.
            EventHandler eh = Events[EVENT_CANCELCHANGES] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Raises the Open event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected virtual void OnOpen(EventArgs e)
        {
            // Raised by ShowDropDown before the form becomes visible.
            EventHandler eh = Events[EVENT_OPEN] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Raises the OwnerControlTextChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected virtual void OnOwnerControlTextChanged(EventArgs e)
        {
            // Raised through RaiseOwnerControlTextChanged.
            EventHandler eh = Events[EVENT_OWNERCONTROLTEXTCHANGED] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Raises the OwnerControlValueChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected virtual void OnOwnerControlValueChanged(EventArgs e)
        {
            // Raised through RaiseOwnerControlValueChanged.
            EventHandler eh = Events[EVENT_OWNERCONTROLVALUECHANGED] as EventHandler;
            if (eh != null)
                eh(this, e);
        }
        #endregion Events firing
    }
}
