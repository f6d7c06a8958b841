/*
 * Implements borderless popup windows for a split button's drop-down: a base form that lays out,
 * shows and closes chains of nested popups, and a menu variant with keyboard and mouse item
 * highlighting. Each popup finds its owner as the form holding its host control, so popups opened
 * from popups form a chain. The chain is linked downward by childPopup and walked upward with
 * GetOwnerForm to the root owner form. The popup stored in the static activePopup is registered as
 * an application message filter and closes the chain when clicks or focus leave it. Showing runs
 * the layout in OnVisibleChanged, and hiding is done only in ClosePopup, which closes children
 * first and then reports commit or cancel.
 */
using C1.Win.GaldaZo;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// Subclasses supply the content view and may override framing, custom layout, the host control and
/// the commit/cancel hooks.
/// </summary>
internal abstract class DropDownPopupForm : Form, IMessageFilter
{
    /// <summary>
    /// Single slot shared by all popups, holding the popup whose message filter is registered.
    /// RegisterFilter sets it and UnregisterFilter clears it, so only the most recently activated
    /// popup gets filtered messages.
    /// </summary>
    static DropDownPopupForm activePopup;
    IDropDownController dropDownController;
    /// <summary>
    /// Popup opened from this one. The child's ShowPopup sets it and the close paths clear it, so
    /// ClosePopup can close descendants before this window.
    /// </summary>
    DropDownPopupForm childPopup;
    /// <summary>
    /// Owner form whose TopMost is set to true again when this popup closes; it is only set
    /// together with FlagRestoreOwnerTopMost.
    /// </summary>
    Form topMostOwner;
    /// <summary>
    /// Popups that were already hot when BeginFocusTransfer ran; the list only exists between
    /// BeginFocusTransfer and EndFocusTransfer.
    /// </summary>
    ArrayList preservedHotPopups;
    C1.Framework.XView contentView;
    /// <summary>
    /// Bit masks into flags. Indexing a BitVector32 with a mask reads or writes that bit, and the
    /// properties below use the same values as literals, so a mask changed here must also change
    /// there.
    /// </summary>
    const int FlagCommitted = 1;
    const int FlagClosing = 2;
    const int FlagNativeHandle = 4;
    const int FlagHot = 8;
    const int FlagHoverSuppressed = 16;
    const int FlagLayoutBusy = 32;
    const int FlagEscapeIgnored = 64;
    const int FlagModal = 128;
    const int FlagEnterIgnored = 256;
    const int FlagRestoreOwnerTopMost = 512;
    const int FlagUsesRegion = 1024;
    const int FrameSize = 4;
    internal abstract C1.Framework.XView CreateContentView();
    /// <summary>
    /// Size that the current Region was built for; starting at -1 makes the first RefreshRegion
    /// always build one.
    /// </summary>
    int lastRegionWidth = -1;
    int lastRegionHeight = -1;
    System.Collections.Specialized.BitVector32 flags = new System.Collections.Specialized.BitVector32(0);
    /// <summary>
    /// The content view comes from the abstract CreateContentView, called from this base
    /// constructor, so a subclass override runs before the subclass constructor body. The view is
    /// neither docked nor sized here. OnVisibleChanged sets its bounds, and its later size changes
    /// drive OnContentSizeChanged.
    /// </summary>
    public DropDownPopupForm(IDropDownController a)
    {
        this.dropDownController = a;
        this.Font = this.dropDownController.Font;
        base.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.Opaque, true);
        this.KeyPreview = true;
        this.StartPosition = FormStartPosition.Manual;
        this.FormBorderStyle = FormBorderStyle.None;
        this.ShowInTaskbar = false;
        this.UsesRegion = true;
        this.contentView = this.CreateContentView();
        this.contentView.BorderStyle = BorderStyle.None;
        this.contentView.Cursor = Cursors.Default;
        this.contentView.ScrollBars = ScrollBars.None;
        this.contentView.Element = this.dropDownController.DropDownPane;
        this.contentView.Dock = DockStyle.None;
        this.contentView.Anchor = AnchorStyles.Top | AnchorStyles.Left;
        this.contentView.SizeChanged += new EventHandler(this.OnContentSizeChanged);
        this.Controls.Add(this.contentView);
    }
    /// <summary>
    /// Only the active popup holds the registered filter, so only then is it removed; disposing any
    /// other popup leaves activePopup as it is.
    /// </summary>
    protected override void Dispose(bool a)
    {
        if (object.ReferenceEquals(DropDownPopupForm.activePopup, this))
        {
            this.UnregisterFilter();
        }
        base.Dispose(a);
    }
    internal static DropDownPopupForm ActivePopup
    {
        get
        {
            return DropDownPopupForm.activePopup;
        }
        set
        {
            DropDownPopupForm.activePopup = value;
        }
    }
    internal IDropDownController DropDownController
    {
        get
        {
            return this.dropDownController;
        }
    }
    internal C1.Framework.XView ContentView
    {
        get
        {
            return this.contentView;
        }
    }
    /// <summary>
    /// Result used when a popup is closed without an explicit one, as in CloseDefault, CloseChain,
    /// CloseQuietly and for ancestors in ClosePopups.
    /// </summary>
    internal bool IsCommitted
    {
        get
        {
            return this.flags[1];
        }
        set
        {
            this.flags[1] = value;
        }
    }
    /// <summary>
    /// Re-entrancy guard for ClosePopup; OnDeactivate also checks it so that hiding during a close
    /// does not start a second close.
    /// </summary>
    internal bool IsClosing
    {
        get
        {
            return this.flags[2];
        }
        set
        {
            this.flags[2] = value;
        }
    }
    /// <summary>
    /// CreateParams and CreateHandle read this flag, so a change recreates the window handle;
    /// setting the current value does nothing.
    /// </summary>
    internal bool IsNativeHandle
    {
        get
        {
            return this.flags[4];
        }
        set
        {
            if (value != this.IsNativeHandle)
            {
                this.flags[4] = value;
                this.RecreateHandle();
            }
        }
    }
    /// <summary>
    /// BeginFocusTransfer sets this on every popup of the chain for the length of a focus change.
    /// </summary>
    internal bool IsHot
    {
        get
        {
            return this.flags[8];
        }
        set
        {
            this.flags[8] = value;
        }
    }
    internal bool IsHoverSuppressed
    {
        get
        {
            return this.flags[16];
        }
        set
        {
            this.flags[16] = value;
        }
    }
    /// <summary>
    /// Set during OnVisibleChanged's layout and inside OnContentSizeChanged so that content size
    /// changes made by that code are not handled again.
    /// </summary>
    internal bool IsLayoutBusy
    {
        get
        {
            return this.flags[32];
        }
        set
        {
            this.flags[32] = value;
        }
    }
    internal bool IsEscapeIgnored
    {
        get
        {
            return this.flags[64];
        }
        set
        {
            this.flags[64] = value;
        }
    }
    /// <summary>
    /// A modal popup ignores unforced ClosePopups calls on itself and stops ClosePopups from
    /// closing past it.
    /// </summary>
    internal bool IsModal
    {
        get
        {
            return this.flags[128];
        }
        set
        {
            this.flags[128] = value;
        }
    }
    internal bool IsEnterIgnored
    {
        get
        {
            return this.flags[256];
        }
        set
        {
            this.flags[256] = value;
        }
    }
    bool RestoreOwnerTopMost
    {
        get
        {
            return this.flags[512];
        }
        set
        {
            this.flags[512] = value;
        }
    }
    internal bool UsesRegion
    {
        get
        {
            return this.flags[1024];
        }
        set
        {
            this.flags[1024] = value;
        }
    }
    SplitButtonTheme GetTheme()
    {
        return this.dropDownController.SplitButton.Theme;
    }
    /// <summary>
    /// With no theme nothing changes. Otherwise the clipping Region is used only when the theme
    /// uses default styles, and the back color and the drop-down pane follow the theme.
    /// </summary>
    internal virtual void ApplyTheme()
    {
        SplitButtonTheme a = this.GetTheme();
        bool floatingEffect;
        if (a != null)
        {
            floatingEffect = a.UseDefaultStyles;
            this.UsesRegion = floatingEffect;
            Color backColor = a.BackgroundColor;
            this.BackColor = backColor;
            this.dropDownController.DropDownPane.ApplyTheme(a);
        }
    }
    /// <summary>
    /// Hook for subclasses: return true after filling x, y, width and height to skip content
    /// measurement and PositionPopup in OnVisibleChanged. e is the anchor rectangle in screen
    /// coordinates.
    /// </summary>
    protected virtual bool TryLayoutCustom(ref int a, ref int b, ref int c, ref int d, Rectangle e)
    {
        return false;
    }
    protected virtual Image FrameImage
    {
        get
        {
            return null;
        }
    }
    /// <summary>
    /// Turns the measured content size (c, d) into a screen position (a, b) next to the anchor e,
    /// staying inside the working area of the host's screen; d may also be reduced. With a frame
    /// image both sizes grow by 4 for a 2-pixel border on each side.
    /// </summary>
    protected virtual void PositionPopup(ref int a, ref int b, ref int c, ref int d, Rectangle e)
    {
        bool rightToLeft = this.dropDownController.SplitButton.RightToLeft;
        if (this.FrameImage != null)
        {
            c = c + 4;
            d = d + 4;
        }
        Control bh = this.GetHostControl();
        Rectangle workingArea = Screen.FromControl(bh).WorkingArea;
        // Side mode places the popup beside the anchor, top-aligned. Left-to-right example: work
        // area 0..1920, anchor 1700..1800, c=200. Then a=1801, and 1801+200 passes 1920, so
        // a=1700-200-1=1499. Had that fallen below 0, the popup would be pinned to the right edge.
        if (this.dropDownController.StickPopupToSideBorder)
        {
            if (!rightToLeft)
            {
                a = e.Right + 1;
                if (a + c > workingArea.Right)
                {
                    a = e.Left - c - 1;
                    if (a < workingArea.Left)
                    {
                        a = workingArea.Right - c;
                    }
                }
            }
            else
            {
                a = e.Left - 1 - c;
                if (a < workingArea.Left)
                {
                    a = e.Right + 1;
                    if (a + c > workingArea.Right)
                    {
                        a = workingArea.Right - c;
                    }
                }
            }
            // Shifts up to fit the bottom and then down to fit the top, so the top clamp wins when
            // d is taller than the work area.
            b = e.Top;
            if (b + d > workingArea.Bottom)
            {
                b = workingArea.Bottom - d;
            }
            if (b < workingArea.Top)
            {
                b = workingArea.Top;
            }
            return;
        }
        // Below mode: a popup at least as wide as the anchor shares its left edge, or its right
        // edge in right-to-left; a narrower one shares the opposite edge. The result is then
        // clamped into the work area, with the left edge winning.
        if (!rightToLeft)
        {
            if (c >= e.Width)
            {
                a = e.X;
            }
            else
            {
                a = e.Right - c;
            }
        }
        else
        {
            if (c >= e.Width)
            {
                a = e.Right - c;
            }
            else
            {
                a = e.X;
            }
        }
        if (a + c > workingArea.Right)
        {
            a = workingArea.Right - c;
        }
        if (a < workingArea.Left)
        {
            a = workingArea.Left;
        }
        // The popup goes below the anchor first. On overflow it goes above when the space there is
        // strictly more than d; otherwise it keeps the larger side and cuts d to fit. Example:
        // work 0..1080, anchor 900..930, d=300. 930+300 passes 1080 and 900>300, so b=600. With
        // d=1000, 150 below is less than 900 above, so b=0 and d=900.
        b = e.Bottom;
        if (b + d > workingArea.Bottom)
        {
            if (e.Top - workingArea.Top > d)
            {
                b = e.Top - d;
                return;
            }
            if (workingArea.Bottom - e.Bottom > e.Top - workingArea.Top)
            {
                d = workingArea.Bottom - e.Bottom;
                return;
            }
            b = workingArea.Top;
            d = e.Top - workingArea.Top;
        }
    }
    /// <summary>
    /// Re-fits the window after the content view resizes. The top-left stays unless the new size
    /// would cross the right or bottom edge; then it shifts back, but never past the left or top
    /// edge. The region is refreshed for the new size.
    /// </summary>
    private void OnContentSizeChanged(object a, EventArgs b)
    {
        if (!this.IsLayoutBusy)
        {
            this.IsLayoutBusy = true;
            int x = this.Bounds.X;
            int y = this.Bounds.Y;
            int width = this.contentView.Width;
            int height = this.contentView.Height;
            if (this.FrameImage != null)
            {
                width = width + 4;
                height = height + 4;
            }
            Rectangle workingArea = Screen.FromControl(this.GetHostControl()).WorkingArea;
            if (x + width > workingArea.Right)
            {
                x = workingArea.Right - width;
                if (x < workingArea.Left)
                {
                    x = workingArea.Left;
                }
            }
            if (y + height > workingArea.Bottom)
            {
                y = workingArea.Bottom - height;
                if (y < workingArea.Top)
                {
                    y = workingArea.Top;
                }
            }
            this.SetBounds(x, y, width, height);
            this.RefreshRegion();
            this.IsLayoutBusy = false;
        }
    }
    /// <summary>
    /// Host control used for the screen, the anchor rectangle and the owner form; subclasses may
    /// return another control.
    /// </summary>
    protected virtual Control GetHostControl()
    {
        return this.dropDownController.HostControl;
    }
    /// <summary>
    /// Runs as the last step of showing, after bounds and region are final.
    /// </summary>
    protected virtual void NotifyDroppedDown()
    {
        this.dropDownController.OnDroppedDown();
    }
    /// <summary>
    /// Receives the element passed to ClosePopup, which may be null. OnCommitted and OnCancelled
    /// run after the window is hidden.
    /// </summary>
    protected virtual void OnCommitted(C1.Framework.Element a)
    {
    }
    protected virtual void OnCancelled()
    {
    }
    /// <summary>
    /// Runs whenever the window becomes hidden, from OnVisibleChanged.
    /// </summary>
    protected virtual void NotifyCloseUp()
    {
        this.dropDownController.OnCloseUp();
    }
    /// <summary>
    /// Window style bits for the popup. A window created while IsNativeHandle is false gets extra
    /// Style and ExStyle bits, and another class-style bit is added when SystemFeatures.z is true.
    /// The IsNativeHandle setter recreates the handle, so these are read again when it changes.
    /// </summary>
    protected override CreateParams CreateParams
    {
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        get
        {
            CreateParams createParams = base.CreateParams;
            createParams.ClassStyle |= 2048;
            if (SystemFeatures.z)
            {
                createParams.ClassStyle |= 131072;
            }
            createParams.Style |= 67108864;
            if (!this.IsNativeHandle)
            {
                createParams.Style |= 1107296256;
                createParams.ExStyle |= 134217728;
            }
            createParams.ExStyle |= 128;
            return createParams;
        }
    }
    /// <summary>
    /// After creation the window is detached from any parent window. Native-handle popups then pass
    /// message 7 to the default window procedure, while the others clear the WinForms Parent.
    /// </summary>
    protected override void CreateHandle()
    {
        base.CreateHandle();
        C1.Util.Win.Win32.SetParent(base.Handle, IntPtr.Zero);
        if (this.IsNativeHandle)
        {
            Message msg = Message.Create(this.Handle, 7, IntPtr.Zero, IntPtr.Zero);
            this.DefWndProc(ref msg);
            return;
        }
        this.Parent = null;
    }
    /// <summary>
    /// The frame image and the full window size go to BorderMetrics.c after base painting; the
    /// content view sits 2 pixels inside it.
    /// </summary>
    protected override void OnPaint(PaintEventArgs a)
    {
        base.OnPaint(a);
        Image frameImage = this.FrameImage;
        if (frameImage != null)
        {
            BorderMetrics.c(a.Graphics, frameImage, 0, 0, this.Width, this.Height);
        }
    }
    /// <summary>
    /// Showing works out the anchor rectangle in screen coordinates, caps the content height,
    /// measures and positions, and then sets the window and content bounds. Hiding only notifies
    /// close-up.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs a)
    {
        base.OnVisibleChanged(a);
        if (!this.Visible)
        {
            this.NotifyCloseUp();
            return;
        }
        Control bh = this.GetHostControl();
        Rectangle rectangle;
        // For a split-button host the anchor is its client area, shrunk by one pixel per side
        // under the System visual style. Any other host is cast to XView, and the anchor is the
        // bounds of the controller element within it.
        C1SplitButton c1SplitButton = bh as C1SplitButton;
        if (c1SplitButton != null)
        {
            rectangle = c1SplitButton.ClientRectangle;
            if (c1SplitButton.VisualStyleBaseStyle == VisualStyle.System)
            {
                rectangle.Inflate(-1, -1);
            }
        }
        else
        {
            rectangle = bh.Bounds;
            rectangle = (bh as C1.Framework.XView).GetBounds((C1.Framework.Element)this.dropDownController);
        }
        rectangle = bh.RectangleToScreen(rectangle);
        int x = 0;
        int y = 0;
        int width = 0;
        int height = 0;
        // IsLayoutBusy stays set until bounds and region are final, so OnContentSizeChanged
        // ignores the size changes made by this layout.
        this.IsLayoutBusy = true;
        this.LimitContentHeight(rectangle);
        if (!this.TryLayoutCustom(ref x, ref y, ref width, ref height, rectangle))
        {
            // The element is laid out with a Graphics from the content view, and its resulting
            // Width and Height are the size handed to PositionPopup.
            C1.Framework.Element element = this.contentView.Element;
            using (Graphics graphics = this.contentView.CreateGraphics())
            {
                element.Layout(graphics);
            }
            width = element.Width;
            height = element.Height;
            this.PositionPopup(ref x, ref y, ref width, ref height, rectangle);
        }
        this.SetBounds(x, y, width, height);
        // With a frame the content sits 2 pixels in from each edge, using the 4 pixels
        // PositionPopup added. A 204x104 window gives content of 200x100 at (2,2).
        if (this.FrameImage != null)
        {
            int num = 2;
            this.contentView.SetBounds(num, num, width - 4, height - 4);
        }
        else
        {
            this.contentView.SetBounds(0, 0, width, height);
        }
        this.RefreshRegion();
        this.IsLayoutBusy = false;
        // Hover is checked and listeners are notified only after the bounds and region are final.
        this.contentView.CheckHover();
        this.NotifyDroppedDown();
    }
    /// <summary>
    /// Message 31 closes the whole chain before default handling. For message 274, wParam 61536 and
    /// 61696 are swallowed, and 61536 is first forwarded to the root owner; 61472 and 61488 are
    /// swallowed outright. After default handling, messages 33 and 132 get fixed results of 3 and
    /// 1.
    /// </summary>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message a)
    {
        int msg = a.Msg;
        if (msg != 31)
        {
            if (msg == 274)
            {
                int num = a.WParam.ToInt32();
                if (num == 61536 || num == 61696)
                {
                    if (num == 61536)
                    {
                        Form form = this.GetRootOwner();
                        if (form != null)
                        {
                            C1.Util.Win.Win32.SendMessage(form.Handle, (uint)a.Msg, a.WParam, IntPtr.Zero);
                        }
                    }
                    a.Result = IntPtr.Zero;
                    return;
                }
                if (num == 61472 || num == 61488)
                {
                    a.Result = IntPtr.Zero;
                    return;
                }
            }
        }
        else
        {
            this.CloseChain();
        }
        base.WndProc(ref a);
        msg = a.Msg;
        switch (msg)
        {
            case 33:
                a.Result = (IntPtr)3;
                return;
            case 132:
                a.Result = (IntPtr)1;
                return;
        }
    }
    /// <summary>
    /// Losing activation closes the chain unless activation moved to another popup or to the root
    /// owner, or a close is already running.
    /// </summary>
    protected override void OnDeactivate(EventArgs a)
    {
        base.OnDeactivate(a);
        if (!this.IsClosing)
        {
            Form activeForm = Form.ActiveForm;
            Form form = this.GetRootOwner();
            if (!(activeForm is DropDownPopupForm) && activeForm != form)
            {
                this.CloseChain();
            }
        }
    }
    /// <summary>
    /// Enter, unless IsEnterIgnored, commits and closes this popup and its ancestors up to a modal
    /// one through ClosePopups. Escape, unless IsEscapeIgnored, cancels this popup and its children
    /// through CloseWithResult. Keys already marked handled are left alone.
    /// </summary>
    protected override void OnKeyPress(KeyPressEventArgs a)
    {
        base.OnKeyPress(a);
        if (!a.Handled)
        {
            if (a.KeyChar == '\r' && !this.IsEnterIgnored)
            {
                a.Handled = true;
                this.ClosePopups(null, true, false);
            }
            if (a.KeyChar == '\u001b' && !this.IsEscapeIgnored)
            {
                a.Handled = true;
                this.CloseWithResult(false);
            }
        }
    }
    /// <summary>
    /// Caps content height at the larger of the spaces above and below the anchor, less 4 with a
    /// frame; a width of 0 in MaximumSize leaves width unlimited. Example: work 0..1080, anchor
    /// 900..930, gives 150 below against 900 above, so the cap is 900, or 896 with a frame.
    /// </summary>
    void LimitContentHeight(Rectangle a)
    {
        int width = 0;
        int num = 0;
        Rectangle workingArea = Screen.FromControl(this.GetHostControl()).WorkingArea;
        if (workingArea.Bottom - a.Bottom > a.Top - workingArea.Top)
        {
            num = workingArea.Bottom - a.Bottom;
        }
        else
        {
            num = a.Top - workingArea.Top;
        }
        if (this.FrameImage != null)
        {
            num -= 4;
        }
        this.contentView.MaximumSize = new Size(width, num);
    }
    /// <summary>
    /// Popups outside the owner's chain close first; if the owner itself is the active popup it
    /// stays open. This popup is then linked as the owner's child and takes over the filter from
    /// it. A TopMost ordinary owner is recorded so that ClosePopup can set TopMost again. Setting
    /// Visible runs the layout before ActivatePopup registers the filter.
    /// </summary>
    internal void ShowPopup()
    {
        Form form = this.GetOwnerForm();
        if (DropDownPopupForm.activePopup != null && DropDownPopupForm.activePopup != form)
        {
            DropDownPopupForm.activePopup.CloseUntil(form);
        }
        DropDownPopupForm ownerPopup = form as DropDownPopupForm;
        if (ownerPopup != null)
        {
            ownerPopup.childPopup = this;
            if (ownerPopup == DropDownPopupForm.activePopup)
            {
                ownerPopup.UnregisterFilter();
            }
        }
        else if (form != null && form.TopMost)
        {
            this.RestoreOwnerTopMost = true;
            this.topMostOwner = form;
        }
        base.DialogResult = DialogResult.None;
        this.Visible = true;
        this.ActivatePopup();
        base.TopMost = true;
    }
    /// <summary>
    /// Closes using the result already stored in IsCommitted.
    /// </summary>
    internal void CloseDefault()
    {
        this.CloseWithResult(this.IsCommitted);
    }
    /// <summary>
    /// Closes this popup and its children with the given result, with ClosingUp set for the whole
    /// call. Focus first goes to the owner form when it is an ordinary form or a native-handle
    /// popup. A non-native owner popup is instead passed as focus keeper, which keeps its chain hot
    /// while this window hides. Afterwards an owner popup is unlinked and reactivated; for an
    /// ordinary owner, the root owner is refreshed and focused.
    /// </summary>
    internal void CloseWithResult(bool a)
    {
        this.dropDownController.ClosingUp = true;
        Form form = this.GetOwnerForm();
        DropDownPopupForm ownerPopup = form as DropDownPopupForm;
        DropDownPopupForm focusKeeper = null;
        if (form != null && form.CanFocus && (ownerPopup == null || ownerPopup.IsNativeHandle))
        {
            form.Focus();
        }
        else if (ownerPopup != null && !ownerPopup.IsNativeHandle)
        {
            focusKeeper = ownerPopup;
        }
        this.ClosePopup(null, a, focusKeeper);
        if (ownerPopup != null)
        {
            ownerPopup.childPopup = null;
            ownerPopup.ActivatePopup();
        }
        else
        {
            this.RefreshOwner(true);
        }
        this.dropDownController.ClosingUp = false;
    }
    /// <summary>
    /// Decides whether a window handle from a filtered message concerns the popup chain. This
    /// popup's own windows give true. Another popup or the root owner also gives true, after
    /// closing down to that form unless it is already the focus target. A handle with no WinForms
    /// control closes the chain and gives true. A zero handle or a control on an unrelated form
    /// gives false.
    /// </summary>
    bool HandleWindowActivity(IntPtr a)
    {
        bool result = false;
        if (a != IntPtr.Zero)
        {
            Control control = Control.FromChildHandle(a);
            if (control != null)
            {
                Form form = control.FindForm();
                if (object.ReferenceEquals(form, this))
                {
                    result = true;
                }
                else if (form is DropDownPopupForm || form == this.GetRootOwner())
                {
                    if (form != this.GetFocusTarget())
                    {
                        this.CloseUntil(form);
                    }
                    result = true;
                }
            }
            else
            {
                this.CloseChain();
                result = true;
            }
        }
        return result;
    }
    /// <summary>
    /// Closes only this popup and its children with the stored result; focus, ancestors and links
    /// are left as they are.
    /// </summary>
    internal void CloseQuietly()
    {
        this.dropDownController.ClosingUp = true;
        this.ClosePopup(null, this.IsCommitted, null);
        this.dropDownController.ClosingUp = false;
    }
    /// <summary>
    /// Closes this popup and every ancestor popup up to the root owner, each with its own
    /// IsCommitted. childPopup links are cleared on the way; no focus or activation change follows.
    /// </summary>
    internal void CloseChain()
    {
        DropDownPopupForm popup = this;
        do
        {
            popup.ClosePopup(null, popup.IsCommitted, null);
            popup = (popup.GetOwnerForm() as DropDownPopupForm);
            if (popup == null)
            {
                break;
            }
            popup.childPopup = null;
        }
        while (popup != null);
    }
    /// <summary>
    /// Focus first moves to the root owner, with hot flags kept. Then this popup and its ancestors
    /// close until reaching a popup that is a or one of a's owners. A non-popup a matches nothing,
    /// so the whole chain closes. For a non-null a, the surviving popup is reactivated, or the root
    /// owner is refreshed when none is left.
    /// </summary>
    void CloseUntil(Form a)
    {
        Form form = this.GetRootOwner();
        if (form != null && form.CanFocus)
        {
            this.BeginFocusTransfer();
            form.Focus();
            this.EndFocusTransfer();
        }
        DropDownPopupForm popup = this;
        do
        {
            bool flag = false;
            popup.ClosePopup(null, popup.IsCommitted, null);
            popup = (popup.GetOwnerForm() as DropDownPopupForm);
            if (popup != null)
            {
                popup.childPopup = null;
                for (DropDownPopupForm target = (a as DropDownPopupForm); target != null; target = (target.GetOwnerForm() as DropDownPopupForm))
                {
                    if (popup == target)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            else
            {
                flag = true;
            }
            if (flag)
            {
                break;
            }
        }
        while (true);
        if (a != null)
        {
            if (popup == null)
            {
                this.RefreshOwner(true);
                return;
            }
            popup.ActivatePopup();
        }
    }
    /// <summary>
    /// Core close. IsClosing makes repeated or re-entrant calls on the same popup do nothing.
    /// Order: children close first, the filter is dropped if held, and the window hides, which
    /// raises NotifyCloseUp. Then the owner's TopMost is restored, and commit with element a or
    /// cancel is reported. c, when given, keeps its chain hot while this window hides.
    /// </summary>
    void ClosePopup(C1.Framework.Element a, bool b, DropDownPopupForm c)
    {
        if (!this.IsClosing)
        {
            this.IsClosing = true;
            if (this.childPopup != null)
            {
                this.childPopup.ClosePopup(null, this.childPopup.IsCommitted, null);
                this.childPopup = null;
            }
            if (DropDownPopupForm.activePopup == this)
            {
                this.UnregisterFilter();
            }
            if (c == null)
            {
                this.Visible = false;
            }
            else
            {
                c.BeginFocusTransfer();
                this.Visible = false;
                c.EndFocusTransfer();
            }
            if (this.RestoreOwnerTopMost)
            {
                if (this.topMostOwner.IsHandleCreated)
                {
                    this.topMostOwner.TopMost = true;
                }
                this.topMostOwner = null;
                this.RestoreOwnerTopMost = false;
            }
            if (b)
            {
                this.OnCommitted(a);
            }
            else
            {
                this.OnCancelled();
            }
            this.IsClosing = false;
        }
    }
    /// <summary>
    /// A non-null element always commits; without one the stored IsCommitted decides.
    /// </summary>
    internal void CloseFromElement(C1.Framework.Element a)
    {
        this.ClosePopups(a, a != null || this.IsCommitted, false);
    }
    /// <summary>
    /// Unless c forces it, a modal popup ignores the request. Popups close from this one upward and
    /// stop below the first modal ancestor, which is then reactivated. Only this popup gets element
    /// a and result b; each ancestor uses its own IsCommitted. If a's host control has focus, focus
    /// moves to the root owner first. When the whole chain is gone and that control still has
    /// focus, the owner is refreshed.
    /// </summary>
    internal void ClosePopups(C1.Framework.Element a, bool b, bool c)
    {
        if (!c && this.IsModal)
        {
            return;
        }
        Form form = this.GetRootOwner();
        Control hostControl = a != null ? a.HostControl : null;
        if (form != null && form.CanFocus && hostControl != null && hostControl.Focused)
        {
            this.BeginFocusTransfer();
            form.Focus();
            this.EndFocusTransfer();
        }
        DropDownPopupForm popup = this;
        do
        {
            popup.ClosePopup(a, b, null);
            b = popup.IsCommitted;
            a = null;
            popup = (popup.GetOwnerForm() as DropDownPopupForm);
            if (popup == null)
            {
                break;
            }
            popup.childPopup = null;
        }
        while (popup != null && !popup.IsModal);
        if (popup == null)
        {
            if (hostControl != null && hostControl.Focused)
            {
                this.RefreshOwner(true);
                return;
            }
        }
        else
        {
            popup.ActivatePopup();
        }
    }
    /// <summary>
    /// UpdateBounds syncs the cached bounds first. The region is rebuilt only when UsesRegion is on
    /// and the size differs from the last one built, so two calls at 200x100 build it once.
    /// </summary>
    internal void RefreshRegion()
    {
        this.UpdateBounds();
        if (this.UsesRegion)
        {
            int width = this.Width;
            int height = this.Height;
            if (width != this.lastRegionWidth || height != this.lastRegionHeight)
            {
                this.lastRegionWidth = width;
                this.lastRegionHeight = height;
                this.Region = InputUtil.CreatePopupRegion(width, height);
            }
        }
    }
    /// <summary>
    /// Must be paired with EndFocusTransfer on the same popup. Every popup in the chain is marked
    /// hot for a focus change, and the ones already hot are recorded, so EndFocusTransfer clears
    /// only the flags set here. Calling End without Begin would find the list null.
    /// </summary>
    void BeginFocusTransfer()
    {
        this.preservedHotPopups = new ArrayList();
        DropDownPopupForm popup = this;
        do
        {
            if (popup.IsHot)
            {
                this.preservedHotPopups.Add(popup);
            }
            else
            {
                popup.IsHot = true;
            }
            popup = (popup.GetOwnerForm() as DropDownPopupForm);
        }
        while (popup != null);
    }
    /// <summary>
    /// Clears only the hot flags that BeginFocusTransfer set, skipping disposed popups, and then
    /// drops the list.
    /// </summary>
    void EndFocusTransfer()
    {
        DropDownPopupForm popup = this;
        do
        {
            if (!this.preservedHotPopups.Contains(popup) && !popup.IsDisposed)
            {
                popup.IsHot = false;
            }
            popup = (popup.GetOwnerForm() as DropDownPopupForm);
        }
        while (popup != null);
        this.preservedHotPopups = null;
    }
    /// <summary>
    /// Makes this the active popup by registering the filter and bringing the window to the front.
    /// The owner is refreshed without taking focus. Native-handle popups also put focus in the
    /// content view, with hot flags kept.
    /// </summary>
    void ActivatePopup()
    {
        this.RegisterFilter();
        this.BringToFront();
        this.RefreshOwner(false);
        if (this.IsNativeHandle && this.contentView.CanFocus)
        {
            this.BeginFocusTransfer();
            this.contentView.Focus();
            this.EndFocusTransfer();
        }
    }
    /// <summary>
    /// When the visible root owner is not the active form, it is sent message 134 with wParam 1.
    /// When flag is true it is also focused, with hot flags kept, and a transparent owner is
    /// repainted.
    /// </summary>
    void RefreshOwner(bool flag)
    {
        Form form = this.GetRootOwner();
        if (form != null && form.Visible)
        {
            if (!object.ReferenceEquals(Form.ActiveForm, form))
            {
                C1.Util.Win.Win32.SendMessage(form.Handle, 134, (IntPtr)1, IntPtr.Zero);
            }
            if (flag && form.CanFocus)
            {
                this.BeginFocusTransfer();
                form.Focus();
                this.EndFocusTransfer();
            }
            if (form.AllowTransparency)
            {
                form.Invalidate();
            }
        }
    }
    /// <summary>
    /// Follows owner forms past every popup to the first ordinary form, or null when the chain
    /// reaches a host without a form.
    /// </summary>
    internal Form GetRootOwner()
    {
        Form form = this.GetOwnerForm();
        for (; form is DropDownPopupForm; form = ((DropDownPopupForm)form).GetOwnerForm())
        {
        }
        return form;
    }
    /// <summary>
    /// Starting at this form, returns the first form in the chain that is not a popup or is a
    /// native-handle popup; null when the chain ends first.
    /// </summary>
    internal Form GetFocusTarget()
    {
        Form form = this;
        do
        {
            DropDownPopupForm popup = form as DropDownPopupForm;
            if (popup == null || popup.IsNativeHandle)
            {
                return form;
            }
            form = popup.GetOwnerForm();
        }
        while (form != null);
        return null;
    }
    /// <summary>
    /// Owner is the form that contains the host control; with no host it is null.
    /// </summary>
    internal Form GetOwnerForm()
    {
        Control control = this.GetHostControl();
        if (control == null)
        {
            return null;
        }
        return control.FindForm();
    }
    /// <summary>
    /// Adding the filter does not remove any other popup's filter; ShowPopup and ClosePopup
    /// unregister the previous holder.
    /// </summary>
    private void RegisterFilter()
    {
        Application.AddMessageFilter(this);
        DropDownPopupForm.activePopup = this;
    }
    private void UnregisterFilter()
    {
        Application.RemoveMessageFilter(this);
        DropDownPopupForm.activePopup = null;
    }
    /// <summary>
    /// Sees messages for the whole application while this popup is active. For message 15, if focus
    /// is outside the focus target, the focused window is checked. For the listed mouse messages
    /// the target window is checked; if HandleWindowActivity does not claim it, the chain closes
    /// unless that window's root ancestor has bits 8 and 128 both set in its extended style. A
    /// DialogResult set on the popup forces a close that commits for OK or Yes. Returning false
    /// never consumes a message.
    /// </summary>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
    public bool PreFilterMessage(ref Message a)
    {
        bool result = false;
        if (a.Msg == 15)
        {
            Form form = this.GetFocusTarget();
            IntPtr focus = C1.Util.Win.Win32.GetFocus();
            if (form == null || !C1.Util.Win.Win32.IsChild(form.Handle, focus))
            {
                this.HandleWindowActivity(focus);
            }
        }
        else if (a.Msg == 513 || a.Msg == 515 || a.Msg == 516 || a.Msg == 161 || a.Msg == 163)
        {
            result = this.HandleWindowActivity(a.HWnd);
            if (!result)
            {
                int windowLong = C1.Util.Win.Win32.GetWindowLong(C1.Util.Win.Win32.GetAncestor(a.HWnd, 2u), -20);
                if ((windowLong & 8) != 8 || (windowLong & 128) != 128)
                {
                    this.CloseChain();
                    result = true;
                }
            }
        }
        if (!result && this.DialogResult != DialogResult.None)
        {
            this.ClosePopups(null, this.DialogResult == DialogResult.OK || this.DialogResult == DialogResult.Yes, true);
        }
        return false;
    }
}

/// <summary>
/// Menu popup: keeps a list of the visible, enabled items, tracks one hot item, and uses a
/// DropDownOpenTimer to open submenus on hover.
/// </summary>
internal class MenuPopupForm : DropDownPopupForm
{
    private DropDownElement2 hotItem;
    private IDropDownController controller;
    private PaneProvider paneProvider;
    /// <summary>
    /// UTC ticks set by RefreshTimestamp; MenuContentView ignores mouse moves until 1,000,000 ticks
    /// (0.1 s) have passed since then.
    /// </summary>
    private static long openTicks;
    private DropDownOpenTimer openTimer;
    internal static long OpenTimestamp
    {
        get
        {
            return MenuPopupForm.openTicks;
        }
    }
    internal static void RefreshTimestamp()
    {
        MenuPopupForm.openTicks = DateTime.UtcNow.Ticks;
    }
    ObservableCollection<DropDownElement2> items = new ObservableCollection<DropDownElement2>();
    /// <summary>
    /// Menus start committed, use a native handle through the recreating setter, and ignore the
    /// base Enter and Escape handling, which OnKeyPress here replaces.
    /// </summary>
    public MenuPopupForm(IDropDownController a) : base(a)
    {
        this.controller = a;
        base.IsCommitted = true;
        this.IsNativeHandle = true;
        this.IsEnterIgnored = true;
        this.IsEscapeIgnored = true;
        this.Name = "MenuPopupForm";
    }
    internal IDropDownController Controller
    {
        get
        {
            return this.controller;
        }
    }
    /// <summary>
    /// Maps an item to the panel holding its state: a DropDownMenuItem through IsMouseCaptured and
    /// a DropDownItemElement through StateElement. Any other type, or null, gives null.
    /// </summary>
    ActivatablePanel GetActivationElement(DropDownElement2 a)
    {
        ActivatablePanel result = null;
        if (a is DropDownMenuItem)
        {
            result = ((DropDownMenuItem)a).IsMouseCaptured;
        }
        else if (a is DropDownItemElement)
        {
            result = ((DropDownItemElement)a).StateElement;
        }
        return result;
    }
    /// <summary>
    /// With b true, a becomes the hot item. The previous item is first un-highlighted, unless it is
    /// a controller whose drop-down is open, which stays highlighted. With b false, a's hot and
    /// pressed states are cleared and it is forgotten if it was hot. IsHoverSuppressed is raised
    /// during the change and then restored. Null with b true clears the hot item and cancels a
    /// pending submenu open; when nothing was hot, the early return skips the cancel.
    /// </summary>
    internal void SetHotItem(DropDownElement2 a, bool b)
    {
        if (b)
        {
            if (a == this.hotItem)
            {
                return;
            }
            if (this.hotItem != null)
            {
                if (!(this.hotItem is DropDownControllerBase) || !((DropDownControllerBase)this.hotItem).DroppedDown)
                {
                    this.SetHotItem(this.hotItem, false);
                }
            }
        }
        if (a != null)
        {
            C1.Framework.Element element = this.GetActivationElement(a);
            bool hoverSuppressed = this.IsHoverSuppressed;
            this.IsHoverSuppressed = true;
            if (b)
            {
                if (element != null)
                {
                    element.IsHot = true;
                }
                this.hotItem = a;
            }
            else
            {
                if (element != null)
                {
                    element.IsPressed = false;
                    element.IsHot = false;
                }
                if (a == this.hotItem)
                {
                    this.hotItem = null;
                }
            }
            this.IsHoverSuppressed = hoverSuppressed;
            return;
        }
        this.ScheduleSubMenuOpen(null);
    }
    protected override void OnResize(EventArgs a)
    {
        base.OnResize(a);
    }
    /// <summary>
    /// The theme's menu background serves as the frame, so whenever it is set the layout adds the
    /// 4-pixel border.
    /// </summary>
    protected override Image FrameImage
    {
        get
        {
            return this.controller.SplitButton.Theme.MenuPopupBackground;
        }
    }
    internal override C1.Framework.XView CreateContentView()
    {
        return new MenuPopupForm.MenuContentView(this);
    }
    /// <summary>
    /// After the base notification, the navigation list is rebuilt from the controller's items,
    /// keeping the visible, enabled ones in order, and the hot item is cleared.
    /// </summary>
    protected override void NotifyDroppedDown()
    {
        base.NotifyDroppedDown();
        this.items.Clear();
        DropDownItemCollection dropDownItems = this.controller.Items;
        for (int i = 0; i < dropDownItems.Count; i++)
        {
            DropDownElement2 u = dropDownItems[i].u;
            if (u.Visible && u.Enabled)
            {
                this.items.Add(u);
            }
        }
        this.SetHotItem(null, true);
    }
    protected override void NotifyCloseUp()
    {
        base.NotifyCloseUp();
        this.SetHotItem(null, true);
        this.items.Clear();
    }
    /// <summary>
    /// Alt+Down when not yet handled, or F4 with no modifiers, closes the whole chain. With no
    /// modifiers, Left closes this menu and keeps the controller hot, and Up and Down move with
    /// wrap-around. Right activates the hot item's state element when it is a DropDownItemElement.
    /// Home selects the first item through CloseQuietly and End the last. Other keys are left
    /// unhandled.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs a)
    {
        base.OnKeyDown(a);
        if (!a.Handled && a.Modifiers == Keys.Alt && a.KeyCode == Keys.Down || (a.Modifiers == Keys.None && a.KeyCode == Keys.F4))
        {
            base.CloseChain();
            a.Handled = true;
        }
        if (a.Modifiers == Keys.None)
        {
            switch (a.KeyCode)
            {
                case Keys.Left:
                    this.CloseDropDown();
                    a.Handled = true;
                    return;
                case Keys.Up:
                    this.SelectPrevious();
                    break;
                case Keys.Right:
                    if (this.hotItem is DropDownItemElement)
                    {
                        ((DropDownItemElement)this.hotItem).StateElement.Activate();
                        a.Handled = true;
                        return;
                    }
                    return;
                case Keys.Down:
                    this.SelectNext();
                    break;
                case Keys.Home:
                    this.CloseQuietly();
                    break;
                case Keys.End:
                    this.SelectLast();
                    break;
                default:
                    return;
            }
            a.Handled = true;
        }
    }
    /// <summary>
    /// Enter activates the hot item's panel or, with none, closes this menu; Escape closes this
    /// menu only.
    /// </summary>
    protected override void OnKeyPress(KeyPressEventArgs a)
    {
        base.OnKeyPress(a);
        if (!a.Handled)
        {
            switch (a.KeyChar)
            {
                case '\r':
                    {
                        ActivatablePanel panel = this.GetActivationElement(this.hotItem);
                        if (panel != null)
                        {
                            panel.Activate();
                        }
                        else
                        {
                            this.CloseDropDown();
                        }
                        a.Handled = true;
                        return;
                    }
                case '\u001b':
                    this.CloseDropDown();
                    a.Handled = true;
                    return;
            }
        }
    }
    /// <summary>
    /// StayHotOnCloseUp is set only while the controller closes the drop-down.
    /// </summary>
    void CloseDropDown()
    {
        this.controller.StayHotOnCloseUp = true;
        this.controller.DroppedDown = false;
        this.controller.StayHotOnCloseUp = false;
    }
    /// <summary>
    /// Moves up with wrap-around: index 0 goes to the last item, so with 5 items 0 becomes 4. No
    /// hot item, or one missing from the list, gives 0. Keyboard moves cancel a pending submenu
    /// open and scroll the item into view.
    /// </summary>
    void SelectPrevious()
    {
        if (this.items.Count > 0)
        {
            int num = 0;
            if (this.hotItem != null)
            {
                num = this.items.IndexOf(this.hotItem);
                if (num > 0)
                {
                    num--;
                }
                else if (num == 0)
                {
                    num = this.items.Count - 1;
                }
                else
                {
                    num = 0;
                }
            }
            this.SetHotItem(this.items[num], true);
            this.ScheduleSubMenuOpen(null);
            this.ScrollToItem(num);
        }
    }
    /// <summary>
    /// Casts the item's enclosing DropDownPanel and scrolls it to the item.
    /// </summary>
    void ScrollToItem(int a)
    {
        ((DropDownPanel)this.items[a].GetParentOfType(typeof(DropDownPanel))).ScrollToElement(this.items[a]);
    }
    /// <summary>
    /// Moves down with wrap-around: the last item, a missing one or no hot item gives index 0, so
    /// with 5 items 4 becomes 0.
    /// </summary>
    void SelectNext()
    {
        if (this.items.Count > 0)
        {
            int num = 0;
            if (this.hotItem != null)
            {
                num = this.items.IndexOf(this.hotItem);
                if (num >= 0 && num < this.items.Count - 1)
                {
                    num++;
                }
                else
                {
                    num = 0;
                }
            }
            this.SetHotItem(this.items[num], true);
            this.ScheduleSubMenuOpen(null);
            this.ScrollToItem(num);
        }
    }
    /// <summary>
    /// Hides the base CloseQuietly: called through a MenuPopupForm reference it selects the first
    /// item, while a call through a DropDownPopupForm reference still runs the base close.
    /// </summary>
    internal new void CloseQuietly()
    {
        if (this.items.Count > 0)
        {
            this.SetHotItem(this.items[0], true);
            this.ScheduleSubMenuOpen(null);
            this.ScrollToItem(0);
        }
    }
    void SelectLast()
    {
        if (this.items.Count > 0)
        {
            this.SetHotItem(this.items[this.items.Count - 1], true);
            this.ScheduleSubMenuOpen(null);
            this.ScrollToItem(this.items.Count - 1);
        }
    }
    /// <summary>
    /// A pending open request is cancelled and the timer disposed before the base disposes the
    /// form; the pane provider is detached if one was created.
    /// </summary>
    protected override void Dispose(bool a)
    {
        if (a)
        {
            if (this.OpenTimer != null)
            {
                this.OpenTimer.RequestOpen(null);
                this.OpenTimer.Dispose();
                this.OpenTimer = null;
            }
            if (this.paneProvider != null)
            {
                this.paneProvider.Detach();
            }
        }
        base.Dispose(a);
    }
    DropDownOpenTimer OpenTimer
    {
        get
        {
            return this.openTimer;
        }
        set
        {
            this.openTimer = value;
        }
    }
    /// <summary>
    /// Null cancels: the timer gets RequestOpen(null), is disposed and dropped. An item creates the
    /// timer on first use, and later requests reuse it.
    /// </summary>
    void ScheduleSubMenuOpen(DropDownElement2 a)
    {
        if (a == null)
        {
            if (this.OpenTimer != null)
            {
                this.OpenTimer.RequestOpen(a);
                this.OpenTimer.Dispose();
                this.OpenTimer = null;
                return;
            }
        }
        else
        {
            if (this.OpenTimer == null)
            {
                this.OpenTimer = new DropDownOpenTimer();
            }
            this.OpenTimer.RequestOpen(a);
        }
    }
    internal ObservableCollection<DropDownElement2> Items
    {
        get
        {
            return this.items;
        }
    }
    /// <summary>
    /// Outside design mode, message 61 with lParam -25 is answered with the UI Automation provider
    /// from RawElementProvider; all other messages go to the base.
    /// </summary>
    protected override void WndProc(ref Message a)
    {
        if (a.Msg == 61 && a.LParam == (IntPtr)(-25) && !base.DesignMode)
        {
            a.Result = (IntPtr)System.Windows.Automation.Provider.AutomationInteropProvider.ReturnRawElementProvider(this.Handle, a.WParam, a.LParam, this.RawElementProvider);
            return;
        }
        base.WndProc(ref a);
    }
    /// <summary>
    /// Created once, but Attach runs on every access.
    /// </summary>
    internal PaneProvider AccessibilityProvider
    {
        get
        {
            if (this.paneProvider == null)
            {
                this.paneProvider = new PaneProvider(this);
            }
            this.paneProvider.Attach();
            return this.paneProvider;
        }
    }
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
    public System.Windows.Automation.Provider.IRawElementProviderSimple RawElementProvider
    {
        get
        {
            return this.AccessibilityProvider;
        }
    }
    /// <summary>
    /// No WinForms accessible object is created; accessibility goes through RawElementProvider.
    /// </summary>
    protected override AccessibleObject CreateAccessibilityInstance()
    {
        return null;
    }
    /// <summary>
    /// Content view of the menu: passes hover to the owner menu's hot item and submenu timer, and
    /// offers a list provider for UI Automation.
    /// </summary>
    internal class MenuContentView : C1.Framework.XView
    {
        MenuPopupForm owner;
        ListProvider listProvider;
        internal MenuContentView(MenuPopupForm a)
        {
            this.owner = a;
            this.Name = "MenuPopupXView";
        }
        protected override void Dispose(bool a)
        {
            if (a)
            {
                if (this.listProvider != null)
                {
                    this.listProvider.Detach();
                }
            }
            base.Dispose(a);
        }
        /// <summary>
        /// After base handling of the press, CapturedElement is cleared at once.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs a)
        {
            if (!base.IsDisposed)
            {
                base.OnMouseDown(a);
                base.CapturedElement = null;
            }
        }
        protected override void OnMouseUp(MouseEventArgs a)
        {
            if (!base.IsDisposed)
            {
                base.OnMouseUp(a);
            }
        }
        /// <summary>
        /// Moves within 1,000,000 ticks of the last RefreshTimestamp are ignored. Base hover
        /// tracking runs with the owner's IsHoverSuppressed set, and that flag is set to false
        /// afterwards. The hovered element is then mapped to its item through MenuItemStack or
        /// DropDownItemPane, and that item becomes hot and starts the submenu timer. Hovering
        /// anything else clears the hot item.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs a)
        {
            if (!base.IsDisposed && DateTime.UtcNow.Ticks > MenuPopupForm.OpenTimestamp + (long)1000000)
            {
                this.owner.IsHoverSuppressed = true;
                base.OnMouseMove(a);
                this.owner.IsHoverSuppressed = false;
                C1.Framework.Element hoveredElement = base.HoveredElement;
                DropDownElement2 item = null;
                if (hoveredElement is MenuItemStack)
                {
                    item = ((MenuItemStack)hoveredElement).Owner;
                }
                else if (hoveredElement is DropDownItemPane)
                {
                    item = ((DropDownItemPane)hoveredElement).Owner;
                }
                if (item != null)
                {
                    this.owner.SetHotItem(item, true);
                    this.owner.ScheduleSubMenuOpen(item);
                    return;
                }
                this.owner.SetHotItem(null, true);
            }
        }
        internal double ReadScrollPercent()
        {
            return C1.Framework.ScrollableControl.GetScrollPercent(base.Handle, 277);
        }
        internal double ReadScrollSize()
        {
            return base.GetScrollSize(277);
        }
        protected override void WndProc(ref Message a)
        {
            if (a.Msg == 61 && a.LParam == (IntPtr)(-25) && !DesignMode)
            {
                a.Result = (IntPtr)System.Windows.Automation.Provider.AutomationInteropProvider.ReturnRawElementProvider(this.Handle, a.WParam, a.LParam, this.RawElementProvider);
                return;
            }
            base.WndProc(ref a);
        }
        /// <summary>
        /// Created once with this view and its menu, attached on each access, and detached in
        /// Dispose.
        /// </summary>
        internal ListProvider AccessProvider
        {
            get
            {
                if (this.listProvider == null)
                {
                    this.listProvider = new ListProvider(this, this.owner);
                }
                this.listProvider.Attach();
                return this.listProvider;
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.Automation.Provider.IRawElementProviderSimple RawElementProvider
        {
            get
            {
                return this.AccessProvider;
            }
        }
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return null;
        }
    }
}
