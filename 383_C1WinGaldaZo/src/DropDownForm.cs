/*
 * Implements a borderless popup window that a C1DropDownControl shows next to itself and closes
 * again on outside clicks, certain keys, deactivation or movement of the host form. ShowPopup
 * resets DialogResult, registers the form as an application-wide message filter, places it with
 * UpdateDropDownLocation and makes it visible. Every close path (PreFilterMessage, the key
 * handlers, OnDeactivate, WndProc and host-form moves) funnels into CloseDropDownInt, which
 * detaches the filter and hands closing to the owner control. ClosePopup raises PostChanges or
 * CancelChanges and hides the form, closing any nested subform first. Options flags drive the
 * window styles, border metrics, resizable edges and focus behaviour.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.GaldaZo.Localization;
using System.Drawing.Design;
using System.Security.Permissions;
using System.ComponentModel.Design;
using C1.Win.GaldaZo.Design;
using System.ComponentModel;
using System.Runtime.InteropServices;
using C1.Util.Win;

namespace C1.Win.GaldaZo {
	/// <summary>
	/// A class that implements a topmost controlless form used
	/// as window for dropdown controls.
	/// </summary>
	public class DropDownForm : Form, IMessageFilter, IFlagsUpdateValidatorHost {
		/// <summary>
		/// Standard Win32 message, virtual-key, activation, system-command, hit-test, style and
		/// class-style values used by the message filter, WndProc, CreateParams and the hit-test
		/// remapping below.
		/// </summary>
		private const int WM_SETFOCUS = 0x0007;
		private const int WM_SHOWWINDOW = 0x0018;
		private const int WM_NCLBUTTONDOWN = 0x00A1;
		private const int WM_NCLBUTTONDBLCLK = 0x00A3;
		private const int WM_SYSKEYDOWN = 0x0104;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONDBLCLK = 0x0203;
		private const int VK_RETURN = 0x0D;
		private const int VK_SPACE = 0x20;
		private const int MA_NOACTIVATE = 3;
		private const int SC_MAXIMIZE = 0xF030;
		private const int SC_CLOSE = 0xF060;
		private const int SC_KEYMENU = 0xF100;
		private const int HTCLIENT = 1;
		private const uint GA_ROOT = 2;
		private const int GWL_EXSTYLE = -20;
		private const int WS_CLIPSIBLINGS = 0x04000000;
		private const int WS_CHILD = 0x40000000;
		private const int CS_SAVEBITS = 0x0800;

		/// <summary>
		/// Keys into the inherited Events handler list; each public event stores and fetches its
		/// delegates under its own key object, so unused events cost no field.
		/// </summary>
		private static readonly object EVENT_VisualStyleChanged = new object();
		private static readonly object EVENT_PostChanges = new object();
		private static readonly object EVENT_CancelChanges = new object();
		private static readonly object EVENT_Open = new object();
		private static readonly object EVENT_OwnerControlTextChanged = new object();
		private static readonly object EVENT_OwnerControlValueChanged = new object();

		/// <summary>
		/// Created in the constructor for the "Options" property and returned by GetValidator; the
		/// Options setter asks it whether a new flag value needs applying.
		/// </summary>
		private IFlagsUpdateValidator _uvOptions;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True only while OnDeactivate runs, so ClosePopupInt hides through HideFormInternal
		/// instead of setting Visible directly.
		/// </summary>
		private bool _deactivating;
		/// <summary>
		/// Stamped with DateTime.Now on every VisibleChanged and exposed read-only through
		/// LastChangeVisible.
		/// </summary>
		private DateTime _lastChangeVisible;
		private C1DropDownControl _ownerControl;
		/// <summary>
		/// Top-level form reached by walking out of nested dropdowns; found when shown or
		/// activated, and its Move and Resize events close the dropdown until OnClosed clears it.
		/// </summary>
		private Form _rootParentForm;
		/// <summary>
		/// Default flags: the form takes focus and cannot be resized in either direction.
		/// </summary>
		private DropDownFormOptionsFlags _dropDownFormOptions = DropDownFormOptionsFlags.Focusable |
			DropDownFormOptionsFlags.FixedWidth | DropDownFormOptionsFlags.FixedHeight;
		private DropDownFormAlignmentEnum _dropDownAlign = DropDownFormAlignmentEnum.Default;
		private BorderStyle _borderStyle = BorderStyle.FixedSingle;
		private Control _focusControl;
		/// <summary>
		/// True when UpdateDropDownLocation last placed the form above the owner control;
		/// WmNCHitTest uses it to choose which edge may be dragged, and resizes keep the form
		/// above.
		/// </summary>
		private bool _oppositeSizing;
		/// <summary>
		/// Dropdown control hosted inside this form; its own dropdown is closed together with this
		/// one and checked in OnDeactivate.
		/// </summary>
		internal C1DropDownControl _subformOwnerControl;
		/// <summary>
		/// Next dropdown form up in a chain of nested dropdowns; null for the outermost one.
		/// </summary>
		internal DropDownForm _parentDropDownForm;
		/// <summary>
		/// Set by CloseDropDownInt while focus moves to the parent dropdown, so the resulting
		/// OnDeactivate does not start a second close.
		/// </summary>
		internal bool _freeze;
		private bool _showTooltip;
		private bool _setSelectedIndexImmediately;

		internal event EventHandler<TooltipShowingEventArgs> TooltipShowing;

		internal DateTime LastChangeVisible
		{
			get
			{
				return _lastChangeVisible;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DropDownForm"/> class.
		/// </summary>
		public DropDownForm()
		{
			// KeyPreview lets OnKeyDown and OnKeyPress see keys before the focused child, so F4,
			// Alt+arrows, Enter and Escape close the popup from anywhere inside it. Manual start
			// position is needed because UpdateDropDownLocation sets Location itself.
			this._uvOptions = FlagsConverter.NewUpdateValidator(this, "Options");
			KeyPreview = true;
			StartPosition = FormStartPosition.Manual;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Raised when form is going to show tooltip.
		/// </summary>
		/// <param name="e">
		/// An TooltipShowingEventArgs that contains the event data.
		/// </param>
		protected virtual void OnTooltipShowing(TooltipShowingEventArgs e)
		{
			// Raised only if a handler is attached; the event is internal, so only code in this
			// assembly can subscribe.
			if (TooltipShowing != null)
				TooltipShowing(this, e);
		}

		#region IFlagsUpdateValidatorHost implementation
		IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(string propertyName)
		{
			// The same validator is returned whatever property name is asked for.
			return _uvOptions;
		}
		#endregion IFlagsUpdateValidatorHost implementation

		#region IC1Supportable implementation
		/// <summary>
		/// Gets an ambient value for the control (i.e. a WhidbeyAmbientPropertyDelegate). This method is intended for internal usage only.
		/// </summary><param name="propertyName">
		/// Name of the property.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object IC1GetAmbientValue(string propertyName)
		{
			// Only the "VisualStyle" name is answered: the owner's base style, or System when no
			// owner is set; any other name yields null.
			if (propertyName == "VisualStyle")
				return _ownerControl != null ? _ownerControl.VisualStyleBaseStyle : VisualStyle.System;

			return null;
		}

		/// <summary>
		/// Raises the VisualStyleChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			// Same pattern as every On* raiser here: look up the delegate under the event's key
			// and invoke it only if one is registered.
			EventHandler eh = Events[EVENT_VisualStyleChanged] as EventHandler;
			if (eh != null)
				eh(this, e);
		}

		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		[C1Category("Property Changed")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler VisualStyleChanged
		{
			add
			{
				Events.AddHandler(EVENT_VisualStyleChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_VisualStyleChanged, value);
			}
		}
		#endregion IC1Supportable implementation

		private bool WindowOverlay(IntPtr window1, IntPtr window2)
		{
			// Compares the two windows' screen rectangles; if either GetWindowRect call fails the
			// windows are treated as not overlapping.
			Win32.RECT rect1 = new Win32.RECT();
			Win32.RECT rect2 = new Win32.RECT();
			if (Win32.GetWindowRect(window1, ref rect1) && Win32.GetWindowRect(window2, ref rect2))
			{
				Rectangle r1 = rect1.ToRectangle();
				Rectangle r2 = rect2.ToRectangle();
				return r1.IntersectsWith(r2);
			}
			return false;
		}

		/// <summary>
		/// Filters out a message before it is dispatched. 
		/// </summary>
		/// <param name="m">
		/// The message to be dispatched. You cannot modify this message. 
		/// </param>
		/// <returns>
		/// true to filter the message and stop it from being dispatched; false to allow the
		/// message to continue to the next filter or control. 
		/// </returns>
		[SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
		public bool PreFilterMessage(ref Message m) 
		{
			// Runs for every message of the UI thread while the filter is attached (from ShowPopup
			// until CloseDropDownInt or ClosePopupInt). Returning true swallows the message before
			// any control sees it.
			bool returnValue = false;
			bool needClose = false;
			// A left click or double-click, client or non-client, outside this form and its
			// children counts when it does not overlap the popup, when there is no owner, or when
			// it lands inside the owner's top-level window.
			if ((m.Msg == WM_LBUTTONDOWN
					|| m.Msg == WM_LBUTTONDBLCLK
					|| m.Msg == WM_NCLBUTTONDOWN
					|| m.Msg == WM_NCLBUTTONDBLCLK)
				&& IsHandleCreated
				&& m.HWnd != Handle
				&& !Win32.IsChild(Handle, m.HWnd)
				&& (!WindowOverlay(Handle, m.HWnd) || _ownerControl == null
					|| (_ownerControl.IsHandleCreated && Win32.IsChild(Win32.GetAncestor(_ownerControl.Handle, GA_ROOT), m.HWnd)))) {
				// Decides by the clicked window's root: a root that is both topmost and a tool
				// window looks like another popup and does not close this one, unless it is this
				// form's parent dropdown or the parent's handle no longer exists.
				IntPtr mWindow = Win32.GetAncestor(m.HWnd, GA_ROOT);
				int exStyle = Win32.GetWindowLong(mWindow, GWL_EXSTYLE);
				int topmostToolWindow = (int)WindowFormExStyles.WS_EX_TOPMOST | (int)WindowFormExStyles.WS_EX_TOOLWINDOW;
				if (mWindow != Handle && !Win32.IsChild(Handle, mWindow)
					&& (
						(exStyle & topmostToolWindow) != topmostToolWindow
						|| (_parentDropDownForm != null && (!_parentDropDownForm.IsHandleCreated
							|| mWindow == _parentDropDownForm.Handle))
					)) {
					needClose = true;
					// The closing click is swallowed unless the owner sets MouseClickPassThrough,
					// in which case it also reaches the clicked control.
					returnValue = _ownerControl == null || !_ownerControl.MouseClickPassThrough;
				}
			}
			// Alt+Enter is swallowed without closing; Alt+Space closes the popup and is still
			// passed on.
			if (m.Msg == WM_SYSKEYDOWN) {
				if ((int)m.WParam == VK_RETURN)
					returnValue = true;
				else if ((int)m.WParam == VK_SPACE) {
					returnValue = false;
					needClose = true;
				}
			}
			// When nothing forced a close, a DialogResult set by code or a button inside the form
			// closes it: Cancel or No discard changes, any other non-None result posts them.
			// ShowPopup resets the result to None so a stale value cannot close a freshly opened
			// popup.
			if (needClose)
				CloseDropDown();
			else if (DialogResult != DialogResult.None)
				if (DialogResult == DialogResult.Cancel || DialogResult == DialogResult.No)
					CloseDropDown(false);
				else
					CloseDropDown(true);
			return returnValue;
		}

		#region Browsable properties of Form

		[Browsable(false)]
		public virtual bool ShouldApplyTheme
		{
			get
			{
				// Always true; derived forms may override it.
				return true;
			}
		}

		/// <summary>
		/// Determines the style of the control's border.
		/// </summary>
		[DefaultValue(BorderStyle.FixedSingle)]
		[C1Description("DropDownForm.BorderStyle", "Determines the style of the control's border.")]
		[Localizable(true)]
		[C1Category("Behavior")]
		public System.Windows.Forms.BorderStyle BorderStyle {
			get {
				return _borderStyle;
			}
			set {
				if (_borderStyle != value) {
					// The client size is saved before the handle is recreated and reassigned
					// afterwards, so the content area stays put and the outer size grows or
					// shrinks by the new border, which WM_NCCALCSIZE now reports.
					_borderStyle = value;
					Size clientSize = ClientSize;
					RecreateHandle();
					this.ClientSize = clientSize;
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the client area of the DropDownForm.
		/// </summary>
		public new Size ClientSize {
			get {
				return base.ClientSize;
			}
			set {
				// Outside design mode the requested client size is turned into an outer size by
				// adding the custom border on each side. Example: FixedSingle gives a border of 1,
				// so 200x100 becomes Size 202x102; Size is only assigned when it differs.
				Size old = base.ClientSize;
				Size oldSize = Size;
				// In the designer the base implementation is used as is.
				if (DesignMode && (value.Width != old.Width || value.Height != old.Height)) {
					base.ClientSize = value;
					return;
				}
				Size border = GetBorderSize();
				Size size = new Size(value.Width + border.Width * 2, value.Height + border.Height * 2);
				if (size.Width != oldSize.Width || size.Height != oldSize.Height)
					this.Size = size;
			}
		}

		/// <summary>
		/// Determine various behavioral options of the dropdown form.
		/// </summary>
		[DefaultValue(DropDownFormOptionsFlags.Focusable | DropDownFormOptionsFlags.FixedWidth
			| DropDownFormOptionsFlags.FixedHeight)]
		[C1Description("DropDownForm.Options", "Determine various behavioral options of the dropdown form.")]
		[Localizable(true)]
		[C1Category("Behavior")]
		public DropDownFormOptionsFlags Options {
			get {
				return _dropDownFormOptions;
			}
			set {
				// Nothing happens when the validator reports no update. Otherwise the handle is
				// always recreated, because the flags feed CreateParams, border metrics and hit
				// testing.
				if (_uvOptions.NeedsUpdate(_dropDownFormOptions, value)) {
					// When any bit in mask 0x06 differs between the old and new flags, the handle
					// is recreated directly; in every other case the client size is saved and
					// restored around the recreation.
					bool recreateHandle = ((int)(_dropDownFormOptions
						^ value) & 0x06) != 0;
					_dropDownFormOptions = value;
					if (!recreateHandle) {
						this.RecreateHandle();
					}
					else {
						Size cSize = ClientSize;
						RecreateHandle();
						ClientSize = cSize;
					}
				}
			}
		}

		/// <summary>
		/// Determines the control on the form that gets input focus when the form is shown.
		/// </summary>
		[DefaultValue(null)]
		[TypeConverter(typeof(FocusControlConverter))]
		[C1Description("DropDownForm.FocusControl", "Determines the control on the form that gets input focus when the form is shown.")]
		[C1Category("Behavior")]
		public Control FocusControl {
			get {
				return _focusControl;
			}
			set {
				if (_focusControl != value) {
					// A non-null value that fails Util.HasAsParent(this, value) throws with the
					// localized error text; null is always accepted and means the form itself
					// takes focus.
					if (value != null && !Util.HasAsParent(this, value))
						throw new Exception(GaldaZoStrings.errInvalidFocusControl);
					_focusControl = value;
				}
			}
		}

		/// <summary>
		/// Alignment of the dropdown form relative to the owner control.
		/// </summary>
		[DefaultValue(DropDownFormAlignmentEnum.Default)]
		[C1Description("DropDownForm.DropDownAlign", "Alignment of the dropdown form relative to the owner control.")]
		[Localizable(true)]
		[C1Category("Appearance")]
		public DropDownFormAlignmentEnum DropDownAlign {
			get {
				return _dropDownAlign;
			}
			set {
				if (_dropDownAlign != value) {
					// At run time the value is also pushed to the owner, whose DropDownFormAlign
					// is read first by UpdateDropDownLocation.
					_dropDownAlign = value;
					if (!DesignMode && _ownerControl != null)
						_ownerControl.DropDownFormAlign = value;
				}
			}
		}

		#endregion Browsable properties of Form

		#region Browsable properties/events

		/// <summary>
		/// The C1DropDownControl owner of this dropdown form.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DropDownControl OwnerControl
		{
			get
			{
				return _ownerControl;
			}
		}

		#endregion Browsable properties/events

		#region Hide properties of Form

		protected override CreateParams CreateParams {
			[SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			get {
				// Styles are only changed outside the designer so the form stays editable there.
				CreateParams cp = base.CreateParams;
				if (!DesignMode) {
					cp.Style |= WS_CLIPSIBLINGS;
					// A non-focusable form clips its children and, when fully opaque, is created
					// as a child window; CreateHandle then detaches it from any parent.
					if (!CheckOption(DropDownFormOptionsFlags.Focusable)) {
						cp.Style |= (int)WindowStyles.WS_CLIPCHILDREN;
						if (Opacity == 1d)
							cp.Style |= WS_CHILD;
					}
					// Unless both fixed-size bits are set, a thick frame is added so the edges can
					// be dragged; WmNCHitTest later disables the edges that must not move.
					if (!CheckOption(DropDownFormOptionsFlags.FixedSize))
						cp.Style |= (int)WindowStyles.WS_THICKFRAME;
					// The tool-window style keeps the popup out of the taskbar and Alt+Tab list;
					// CS_SAVEBITS lets the system restore what lay under it on hide.
					cp.ExStyle |= (int)WindowFormExStyles.WS_EX_TOOLWINDOW;
					if (TopMost)
						cp.ExStyle |= (int)WindowFormExStyles.WS_EX_TOPMOST;
					cp.ClassStyle |= CS_SAVEBITS;
				}
				return cp;
			}
		}

		/// <summary>
		/// Gets or sets the starting position of the form at run time.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Windows.Forms.FormStartPosition StartPosition
		{
			get
			{
				return base.StartPosition;
			}
			set
			{
				base.StartPosition = value;
			}
		}

		/// <summary>
		/// Gets or sets the border style of the form.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Windows.Forms.FormBorderStyle FormBorderStyle
		{
			get
			{
				return base.FormBorderStyle;
			}
			set
			{
				base.FormBorderStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the position of the form by the location of its upper-left corner.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Point Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}
		}

		/// <summary>
		/// Gets or sets the form's window state.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Windows.Forms.FormWindowState WindowState
		{
			get
			{
				return base.WindowState;
			}
			set
			{
				base.WindowState = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the form will receive key events 
		/// before the event is passed to the control that has focus.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool KeyPreview
		{
			get
			{
				return base.KeyPreview;
			}
			set
			{
				base.KeyPreview = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a control box is displayed in the 
		/// caption bar of the form.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool ControlBox
		{
			get
			{
				return base.ControlBox;
			}
			set
			{
				base.ControlBox = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a Help button is displayed in 
		/// the caption bar of the form.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool HelpButton
		{
			get
			{
				return base.HelpButton;
			}
			set
			{
				base.HelpButton = value;
			}
		}

		/// <summary>
		/// Gets or sets the icon for the form.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Drawing.Icon Icon
		{
			get
			{
				return base.Icon;
			}
			set
			{
				base.Icon = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the form is a container for 
		/// multiple-document interface (MDI) child forms.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool IsMdiContainer
		{
			get
			{
				return base.IsMdiContainer;
			}
			set
			{
				base.IsMdiContainer = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the maximize button is 
		/// displayed in the caption bar of the form.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool MaximizeBox
		{
			get
			{
				return base.MaximizeBox;
			}
			set
			{
				base.MaximizeBox = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the minimize button is 
		/// displayed in the caption bar of the form.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool MinimizeBox
		{
			get
			{
				return base.MinimizeBox;
			}
			set
			{
				base.MinimizeBox = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the form is shown in the 
		/// Windows taskbar.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool ShowInTaskbar
		{
			get
			{
				return base.ShowInTaskbar;
			}
			set
			{
				base.ShowInTaskbar = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the visual style of the size grip 
		/// (if one exists) that is displayed in the lower-right corner of the form.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Windows.Forms.SizeGripStyle SizeGripStyle
		{
			get
			{
				return base.SizeGripStyle;
			}
			set
			{
				base.SizeGripStyle = value;
			}
		}
		#endregion Hide properties of Form

		/// <summary>
		/// Gets or sets value indicating whether form and control must apply changed internal flags.
		/// </summary>
		internal bool SetSelectedIndexImmediately
		{
			get
			{
				return this._setSelectedIndexImmediately;
			}
			set
			{
				this._setSelectedIndexImmediately = value;
			}
		}

		/// <summary>
		/// Gets or sets value indicating that tooltip for the element under cursor must be shown.
		/// </summary>
		internal bool ShowTooltip
		{
			get
			{
				return this._showTooltip;
			}
			set
			{
				this._showTooltip = value;
			}
		}

		#region Events
		/// <summary>
		/// Occurs when Value property of the OwnerControl is updated.
		/// </summary>
		[C1Description("DropDownForm.PostChanges", "Occurs when Value property of the OwnerControl is updated.")]
		[C1Category("Behavior")]
		public event EventHandler PostChanges
		{
			add
			{
				Events.AddHandler(EVENT_PostChanges, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_PostChanges, value);
			}
		}

		protected virtual void OnPostChanges(EventArgs e)
		{
			// Raised from ClosePopup when changes are posted.
			EventHandler eh = Events[EVENT_PostChanges] as EventHandler;
			if (eh != null)
				eh(this, e);
		}

		/// <summary>
		/// Occurs when changes made by dropdown form are cancelled.
		/// </summary>
		[C1Description("DropDownForm.CancelChanges", "Occurs when changes made by dropdown form are cancelled.")]
		[C1Category("Behavior")]
		public event EventHandler CancelChanges
		{
			add
			{
				Events.AddHandler(EVENT_CancelChanges, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_CancelChanges, value);
			}
		}

		protected virtual void OnCancelChanges(EventArgs e)
		{
			// Raised from ClosePopup when changes are discarded.
			EventHandler eh = Events[EVENT_CancelChanges] as EventHandler;
			if (eh != null)
				eh(this, e);
		}

		/// <summary>
		/// Occurs when dropdown form is opened.
		/// </summary>
		[C1Description("DropDownForm.Open", "Occurs when dropdown form is opened.")]
		[C1Category("Behavior")]
		public event EventHandler Open
		{
			add
			{
				Events.AddHandler(EVENT_Open, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_Open, value);
			}
		}

		protected virtual void OnOpen(EventArgs e)
		{
			// Raised from ShowPopup after positioning and before the form becomes visible.
			EventHandler eh = Events[EVENT_Open] as EventHandler;
			if (eh != null)
				eh(this, e);
		}

		/// <summary>
		/// Occurs when OwnerControl.Text property is changed.
		/// </summary>
		[C1Description("DropDownForm.OwnerControlTextChanged", "Occurs when OwnerControl.Text property is changed.")]
		[C1Category("Property Changed")]
		public event EventHandler OwnerControlTextChanged
		{
			add
			{
				Events.AddHandler(EVENT_OwnerControlTextChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_OwnerControlTextChanged, value);
			}
		}

		protected virtual void OnOwnerControlTextChanged(EventArgs e)
		{
			EventHandler eh = Events[EVENT_OwnerControlTextChanged] as EventHandler;
			if (eh != null)
				eh(this, e);
		}

		/// <summary>
		/// Occurs when OwnerControl.Value property is changed.
		/// </summary>
		[C1Description("DropDownForm.OwnerControlValueChanged", "Occurs when OwnerControl.Value property is changed.")]
		[C1Category("Property Changed")]
		public event EventHandler OwnerControlValueChanged
		{
			add
			{
				Events.AddHandler(EVENT_OwnerControlValueChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_OwnerControlValueChanged, value);
			}
		}

		protected virtual void OnOwnerControlValueChanged(EventArgs e)
		{
			EventHandler eh = Events[EVENT_OwnerControlValueChanged] as EventHandler;
			if (eh != null)
				eh(this, e);
		}
		#endregion Events

		#region Overridable Form user events handlers

		protected override void OnActivated(EventArgs e)
		{
			// A focusable popup takes activation from the host form, so the host's caption is
			// repainted active to look unchanged.
			base.OnActivated(e);
			if (CheckOption(DropDownFormOptionsFlags.Focusable) && _ownerControl != null) {
				ActivateParentForm();
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			// The flag is set before the base call so any close started here hides via
			// HideFormInternal, and cleared at the end.
			_deactivating = true;
			base.OnDeactivate(e);
			// Losing activation closes the popup, posting only with AlwaysPostChanges, unless the
			// close is frozen, the form is not focusable, there is no owner, clicks pass through,
			// an auto-open owner has just toggled its dropdown, or a nested subform is open that
			// is itself non-focusable. The false argument leaves focus where the user moved it.
			if (!_freeze && CheckOption(DropDownFormOptionsFlags.Focusable) && _ownerControl != null && !_ownerControl.MouseClickPassThrough
				&& (!_ownerControl.AutoOpen || !_ownerControl.DropDownJustOpenedOrClosed)
				&& (_subformOwnerControl == null || _subformOwnerControl.DropDownForm == null || _subformOwnerControl.DropDownForm.CheckOption(DropDownFormOptionsFlags.Focusable)))
			{
				CloseDropDownInt(CheckOption(DropDownFormOptionsFlags.AlwaysPostChanges), false);
			}
			_deactivating = false;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// The host form is located and hooked only once the popup is on screen; OnClosed
			// undoes the subscription.
			FindRootParentForm();
			SubscribeRootParentForm();
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			UnsubscribeRootParentForm();
			_rootParentForm = null;
		}

		[SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
		protected override void CreateHandle()
		{
			// The system creates the window with the owner relationship Form sets up; SetParent
			// with a zero handle removes it so the popup floats independently.
			base.CreateHandle();
			if (!DesignMode) {
				// remove parent for base handle
				Win32.SetParent(Handle, IntPtr.Zero);
				if (CheckOption(DropDownFormOptionsFlags.Focusable)) {
					// A focusable form receives WM_SETFOCUS through the default procedure
					// directly, bypassing the Form's own focus handling.
					Message m = Message.Create(Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
					DefWndProc(ref m);
				}
				else {
					Parent = null;
				}
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// The timestamp is taken on both showing and hiding; only showing with a created owner
			// handle re-sizes and re-positions the form.
			_lastChangeVisible = DateTime.Now;
			if (_ownerControl != null && _ownerControl.IsHandleCreated && Visible && !DesignMode) {
				// With AutoResize the popup takes the owner's width before it is placed, so
				// alignment uses the final width.
				if (CheckOption(DropDownFormOptionsFlags.AutoResize))
					Width = _ownerControl.Width;
				UpdateBounds();
				UpdateDropDownLocation();
			}
		}

		[SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// The designer gets unmodified message handling.
			if (DesignMode) {
				base.WndProc(ref m);
				return;
			}
			switch (m.Msg) {
				case WM_SHOWWINDOW:
					// While the owner reports it is dropped down, a WM_SHOWWINDOW closes the popup
					// with the default posting rule; the message still reaches the base procedure.
					if (_ownerControl != null && _ownerControl.DroppedDown)
						CloseDropDown();
					break;
				case (int)(WindowMessages.WM_SYSCOMMAND):
					int cmd = (int)m.WParam;
					// System close is forwarded to the form holding the owner control, and the
					// system menu key is swallowed; in both cases the popup itself neither closes
					// nor opens a menu.
					if (cmd == SC_CLOSE || cmd == SC_KEYMENU) {
						if (cmd == SC_CLOSE) {
							// pass the close command to the owner form
							Form owner = _ownerControl != null ? _ownerControl.FindForm() : null;
							if (owner != null)
								Win32.SendMessage(owner.Handle, (uint)m.Msg, m.WParam, IntPtr.Zero);
						}
						m.Result = IntPtr.Zero;
						return;
					}
					// Minimize and maximize commands are ignored.
					if (cmd == (int)WindowMessageParameters.SC_MINIMIZE || cmd == SC_MAXIMIZE) {
						m.Result = IntPtr.Zero;
						return;
					}
					break;
				// Non-client painting and sizing are handled fully here and never reach the base,
				// since the custom border replaces the system frame.
				case (int)(WindowMessages.WM_NCPAINT):
					WmNCPaint();
					return;
				case (int)(WindowMessages.WM_NCCALCSIZE):
					WmNCCalcSize(ref m);
					return;
				case (int)(WindowMessages.WM_CANCELMODE):
					// A cancel-mode message closes the popup and discards changes.
					CloseDropDown(false);
					break;
			}
			base.WndProc(ref m);
			switch (m.Msg) {
				// These results are adjusted after the default processing: clicks never activate
				// the popup, and the default hit-test result is remapped by WmNCHitTest.
				case (int)(WindowMessages.WM_MOUSEACTIVATE):
					m.Result = (IntPtr)MA_NOACTIVATE;
					return;
				case (int)(WindowMessages.WM_NCHITTEST):
					WmNCHitTest(ref m);
					return;
			}
		}
		#endregion Overridable Form user events handlers

		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			// Closing keys post changes and are marked handled so the focused child ignores them.
			if (IsNeedClose(e)) {
				e.Handled = true;
				CloseDropDown(true);
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e) {
			base.OnKeyPress(e);
			// A key already handled by a child or a KeyPress handler is left alone.
			if (e.Handled)
				return;
			// Enter on an auto-open owner that is dropped down first commits the owner's current
			// text as its value, before the close below posts changes.
			if (e.KeyChar == '\r' && !CheckOption(DropDownFormOptionsFlags.NoPostOnEnter) && OwnerControl.AutoOpen && OwnerControl.DroppedDown)
				OwnerControl.UpdateValueWithCurrentText();
			// Enter posts and closes unless NoPostOnEnter; Escape (character 27) cancels and
			// closes unless NoCancelOnEscape.
			if ((e.KeyChar == '\r' && !CheckOption(DropDownFormOptionsFlags.NoPostOnEnter))
				 || (e.KeyChar == 27 && !CheckOption(DropDownFormOptionsFlags.NoCancelOnEscape))) {
				e.Handled = true;
				CloseDropDown(e.KeyChar == '\r');
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (Visible && _ownerControl != null && _ownerControl.IsHandleCreated) {
				// keepOpposite keeps a popup that sits above the owner above while it is resized
				// instead of letting it jump below.
				UpdateDropDownLocation(true);
			}
		}

		internal bool IsNeedClose(KeyEventArgs e) {
			// Alt+Up, Alt+Down, and F4 with no modifiers close the popup; a key already handled
			// never does.
			return !e.Handled && ((e.Modifiers == Keys.Alt && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
				|| ((int)e.Modifiers == 0 && e.KeyCode == Keys.F4)
				);
		}

		internal bool CheckOption(DropDownFormOptionsFlags option)
		{
			// True only when every bit of the given value is set, so a combined flag passes only
			// when all its parts are on.
			return (_dropDownFormOptions & option) == option;
		}

		/// <summary>
		/// Closes the dropdown form and posts changes made by the OwnerControl if Options
		/// property is set to DropDownFormOptionsFlags.AlwaysPostChanges.
		/// </summary>
		public void CloseDropDown()
		{
			// Posts or discards according to AlwaysPostChanges.
			CloseDropDown(CheckOption(DropDownFormOptionsFlags.AlwaysPostChanges));
		}

		/// <summary>
		/// Closes the dropdown form.
		/// </summary>
		/// <param name="doPost">Works like Form.DialogResult when Form.ShowDialog is used.</param>
		[SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
		public void CloseDropDown(bool doPost)
		{
			// Closing through the public API also returns focus.
			CloseDropDownInt(doPost, true);
		}

		internal void CloseDropDownInt(bool doPost, bool setFocus) {
			// A form with no owner cannot be closed this way; the call is ignored.
			if (_ownerControl == null) {
				return;
			}
			DetachMessageFilter();
			// For an active nested popup, focus goes back to the parent dropdown first; _freeze
			// stops the deactivation this causes from starting a second close, and the finally
			// clears it even if focusing throws.
			if (Form.ActiveForm == this && _parentDropDownForm != null) {
				_freeze = true;
				try
				{
					if (_parentDropDownForm.CanFocus)
						_parentDropDownForm.Focus();
				}
				finally
				{
					_freeze = false;
				}
				_ownerControl.CloseDropDownInt(doPost, setFocus);
			}
			else {
				// Otherwise the chain is walked to the outermost dropdown and its owner's parent
				// is remembered before the owner closes things.
				DropDownForm rootDropDownForm = this;
				while (rootDropDownForm._parentDropDownForm != null)
					rootDropDownForm = rootDropDownForm._parentDropDownForm;
				Control nonAddressedParent = null;
				if (rootDropDownForm._ownerControl != null)
					nonAddressedParent = rootDropDownForm._ownerControl.Parent;
				_ownerControl.CloseDropDownInt(doPost, setFocus);
				// If no form of the application is active after closing, WM_NCACTIVATE with wParam
				// zero is posted to that remembered, still visible parent.
				if (Form.ActiveForm == null && nonAddressedParent != null && nonAddressedParent.Visible)
					Win32.PostMessage(nonAddressedParent.Handle, (int)WindowMessages.WM_NCACTIVATE, IntPtr.Zero, IntPtr.Zero);
			}
		}

		internal void AttachMessageFilter() {
			// Besides the global filter, a mouse-down on the owner's parent control closes the
			// popup without posting.
			if (_ownerControl != null)
				if (_ownerControl.Parent != null)
					_ownerControl.Parent.MouseDown += new MouseEventHandler(Parent_MouseDown);
			Application.AddMessageFilter(this);
		}

		private void Parent_MouseDown(object sender, MouseEventArgs e) {
			_ownerControl.CloseDropDown(false);
		}

		internal void DetachMessageFilter() {
			// Removing a handler or filter that was never added is harmless, so this can run from
			// several close paths.
			if (_ownerControl != null)
				if (_ownerControl.Parent != null)
					_ownerControl.Parent.MouseDown -= new MouseEventHandler(Parent_MouseDown);
			Application.RemoveMessageFilter(this);
		}

		[SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
		private void FindRootParentForm()
		{
			if (_ownerControl == null)
				return;
			// Walks outward through nested dropdowns: while the form holding the owner is itself a
			// DropDownForm with an owner, its owner's form is taken next. The result is the first
			// other form, a dropdown without owner, or null.
			Form rootParentForm = _ownerControl.FindForm();
			if (rootParentForm != null)
				while (rootParentForm is DropDownForm) {
					DropDownForm ddf = (DropDownForm)rootParentForm;
					if (ddf._ownerControl == null)
						break;
					rootParentForm = ddf._ownerControl.FindForm();
				}
			_rootParentForm = rootParentForm;
		}

		private void SubscribeRootParentForm()
		{
			if (_rootParentForm != null) {
				_rootParentForm.Move += new System.EventHandler(_rootParentForm_MoveOrResize);
				_rootParentForm.Resize += new System.EventHandler(_rootParentForm_MoveOrResize);
			}
		}

		private void UnsubscribeRootParentForm()
		{
			if (_rootParentForm != null) {
				_rootParentForm.Move -= new System.EventHandler(_rootParentForm_MoveOrResize);
				_rootParentForm.Resize -= new System.EventHandler(_rootParentForm_MoveOrResize);
			}
		}

		private void _rootParentForm_MoveOrResize(object sender, EventArgs e)
		{
			// Any move or resize of the host form closes the popup, since its computed position
			// would no longer match the owner control.
			CloseDropDown();
		}

		[SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
		private void ActivateParentForm() {
			// WM_NCACTIVATE with TRUE repaints the caption as active; an MDI child's caption
			// belongs to its MDI parent, so the message goes there instead.
			FindRootParentForm();
			Form frm = _rootParentForm;
			if (frm != null && frm.Visible) {
				if (frm.IsMdiChild && frm.MdiParent != null) {
					Win32.SendMessage(frm.MdiParent.Handle, (int)(WindowMessages.WM_NCACTIVATE),
						(IntPtr)1/*TRUE*/, IntPtr.Zero);
				}
				else
					Win32.SendMessage(frm.Handle, (int)(WindowMessages.WM_NCACTIVATE), (IntPtr)1/*TRUE*/, IntPtr.Zero);
			}
		}

		internal void SetOwnerControl(C1DropDownControl ownerControl) {
			// Derived forms react to the new owner through OnOwnerControlChanged, which does
			// nothing here.
			_ownerControl = ownerControl;
			OnOwnerControlChanged();
		}

		internal virtual void OnOwnerControlChanged() {
		}

		internal void ShowPopup(Control parent = null, bool parentTopMost = false)
		{
			// Ignored if already visible or if no owner is set. Order matters: the result is reset
			// and the filter attached before showing, the form is positioned now only if its
			// handle exists (otherwise OnVisibleChanged positions it), Open fires before the form
			// appears, and VisualStyleChanged fires both before and after showing.
			if (!Visible && _ownerControl != null) {
				DialogResult = DialogResult.None;
				AttachMessageFilter();
				if (IsHandleCreated)
					UpdateDropDownLocation();

				OnOpen(EventArgs.Empty);
				OnVisualStyleChanged(EventArgs.Empty);
				this.Visible = true;
				BringToFront();
				ActivateParentForm();
				if (CheckOption(DropDownFormOptionsFlags.Focusable)) {
					ShowFocusableForm();
				}
				OnVisualStyleChanged(EventArgs.Empty);

				// When the caller passes a parent form and parentTopMost, both that form and this
				// popup are made topmost.
				if (parent != null & parentTopMost && parent is Form) {
					((Form)parent).TopMost = true;
					this.TopMost = true;
				}
			}
		}

		internal void ClosePopup(bool doPost) {
			// The matching event fires before the form is hidden, while handlers can still read
			// the popup's state.
			if (doPost)
				OnPostChanges(EventArgs.Empty);
			else
				OnCancelChanges(EventArgs.Empty);

			ClosePopupInt(doPost);
		}

		private void ClosePopupInt(bool doPost) {
			// Closing a hidden popup does nothing. A nested subform is closed with the same
			// posting choice before this one hides.
			if (this.Visible) {
				if (_subformOwnerControl != null)
					_subformOwnerControl.CloseDropDown(doPost);

				DetachMessageFilter();
				if (_deactivating) {
					// the Visible property cannot be changed while the VisibleChanged event is handled
					HideFormInternal();
				}
				else
					this.Visible = false;
			}
		}

		private void HideFormInternal() {
			// When the owner's form is a tool window, it is temporarily switched to a fixed dialog
			// with all caption boxes off while the popup hides, then its style and boxes are
			// restored and layout resumed. Without a form the popup is simply hidden.
			Form frm = OwnerControl.FindForm();
			if (frm == null) {
				this.Visible = false;
				return;
			}
			bool minimizeBox = frm.MinimizeBox;
			bool maximizeBox = frm.MaximizeBox;
			bool controlBox = frm.ControlBox;
			FormBorderStyle oldFormBorderStyle = frm.FormBorderStyle;
			if (frm.FormBorderStyle == FormBorderStyle.FixedToolWindow || frm.FormBorderStyle == FormBorderStyle.SizableToolWindow) {
				frm.SuspendLayout();
				frm.MinimizeBox = false;
				frm.MaximizeBox = false;
				frm.ControlBox = false;
				frm.FormBorderStyle = FormBorderStyle.FixedDialog;
			}
			Visible = false;

			if (oldFormBorderStyle != frm.FormBorderStyle) {
				frm.FormBorderStyle = oldFormBorderStyle;
				frm.MinimizeBox = minimizeBox;
				frm.MaximizeBox = maximizeBox;
				frm.ControlBox = controlBox;
				frm.ResumeLayout();
			}
		}

		private void ShowFocusableForm()
		{
			// FocusControl gets focus when it can take it; otherwise the form itself is focused
			// with no active child.
			if (_focusControl != null && _focusControl.CanFocus) {
				_focusControl.Focus();
			}
			else {
				if (CanFocus) {
					Focus();
					ActiveControl = null;
				}
			}
		}

		private void WmNCCalcSize(ref Message m) {
			// The proposed window rectangle is shrunk by the border on every side and written
			// back, making that strip non-client area for WmNCPaint. Example: a Fixed3D border of
			// 2 turns a 204x104 window into a 200x100 client area.
			Win32.RECT r = (Win32.RECT)m.GetLParam(typeof(Win32.RECT));
			Size rect = GetBorderSize();
			r.Deflate(rect.Width, rect.Height);
			Marshal.StructureToPtr(r, m.LParam, true);
		}

		private Size GetBorderSize() {
			// Fixed3D uses 2 pixels; FixedSingle, or any form not fully fixed in size, uses 1; a
			// fixed-size form with no border style uses 0. WmNCCalcSize and the ClientSize setter
			// must agree on this value.
			if (_borderStyle == BorderStyle.Fixed3D)
				return new Size(2, 2);
			if (_borderStyle == BorderStyle.FixedSingle || !CheckOption(DropDownFormOptionsFlags.FixedSize))
				return new Size(1, 1);
			else
				return new Size(0, 0);
		}

		private void WmNCPaint()
		{
			// The window DC covers the non-client strip; it is released in finally even if drawing
			// throws.
			IntPtr hdc = Win32.GetWindowDC(Handle);
			if (hdc == IntPtr.Zero)
				return;     // no window DC (off Win32): the border is not painted
			Graphics g = null;
			try
			{
				g = Graphics.FromHdc(hdc);
				Win32.RECT rect = new Win32.RECT(0, 0, 0, 0);
				if (Win32.GetWindowRect(Handle, ref rect))
				{
					// The window rectangle is turned into window-relative coordinates starting at
					// 0,0, matching the window DC's origin.
					Rectangle r = new Rectangle(0, 0, rect.right - rect.left, rect.bottom - rect.top);
					switch (BorderStyle)
					{
						case BorderStyle.FixedSingle:
							ControlPaint.DrawBorder3D(g, r, Border3DStyle.Flat);
							break;
						case BorderStyle.Fixed3D:
							ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised);
							break;
						case BorderStyle.None:
							// A borderless but resizable form still has a 1-pixel strip, which is
							// filled with the back color.
							if (!CheckOption(DropDownFormOptionsFlags.FixedSize))
								ControlPaint.DrawBorder(g, r, BackColor, ButtonBorderStyle.Solid);
							break;
					}
				}
			}
			finally
			{
				if (g != null)
					g.Dispose();
				Win32.ReleaseDC(Handle, hdc);
			}
		}

		private void WmNCHitTest(ref Message m)
		{
			// Edits the default hit-test result so only permitted edges resize; unchanged results
			// pass through. With FixedHeight, top and bottom edges act as client area and corners
			// shrink to their side edges.
			if (CheckOption(DropDownFormOptionsFlags.FixedHeight)) {
				switch ((int)m.Result) {
					case (int)WindowMessageParameters.HTTOP:
					case (int)WindowMessageParameters.HTBOTTOM:
						m.Result = (IntPtr)HTCLIENT;
						break;
					case (int)WindowMessageParameters.HTTOPLEFT:
					case (int)WindowMessageParameters.HTBOTTOMLEFT:
						m.Result = (IntPtr)(int)WindowMessageParameters.HTLEFT;
						break;
					case (int)WindowMessageParameters.HTTOPRIGHT:
					case (int)WindowMessageParameters.HTBOTTOMRIGHT:
						m.Result = (IntPtr)(int)WindowMessageParameters.HTRIGHT;
						break;
					default:
						break;
				}
			}
			// With FixedWidth, side edges act as client area and corners shrink to top or bottom.
			// With both flags every edge ends as client: top-left becomes left, then client.
			if (CheckOption(DropDownFormOptionsFlags.FixedWidth)) {
				switch ((int)m.Result) {
					case (int)WindowMessageParameters.HTLEFT:
					case (int)WindowMessageParameters.HTRIGHT:
						m.Result = (IntPtr)HTCLIENT;
						break;
					case (int)WindowMessageParameters.HTTOPLEFT:
					case (int)WindowMessageParameters.HTTOPRIGHT:
						m.Result = (IntPtr)(int)WindowMessageParameters.HTTOP;
						break;
					case (int)WindowMessageParameters.HTBOTTOMLEFT:
					case (int)WindowMessageParameters.HTBOTTOMRIGHT:
						m.Result = (IntPtr)(int)WindowMessageParameters.HTBOTTOM;
						break;
					default:
						break;
				}
			}
			// The edge facing the owner control never resizes: when the popup sits above the owner
			// the bottom edge is disabled, otherwise the top edge is.
			if (_oppositeSizing) {
				switch ((int)m.Result) {
					case (int)WindowMessageParameters.HTBOTTOM:
						m.Result = (IntPtr)HTCLIENT;
						break;
					case (int)WindowMessageParameters.HTBOTTOMLEFT:
						m.Result = (IntPtr)(int)WindowMessageParameters.HTLEFT;
						break;
					case (int)WindowMessageParameters.HTBOTTOMRIGHT:
						m.Result = (IntPtr)(int)WindowMessageParameters.HTRIGHT;
						break;
					default:
						break;
				}
			}
			else {
				switch ((int)m.Result) {
					case (int)WindowMessageParameters.HTTOP:
						m.Result = (IntPtr)HTCLIENT;
						break;
					case (int)WindowMessageParameters.HTTOPLEFT:
						m.Result = (IntPtr)(int)WindowMessageParameters.HTLEFT;
						break;
					case (int)WindowMessageParameters.HTTOPRIGHT:
						m.Result = (IntPtr)(int)WindowMessageParameters.HTRIGHT;
						break;
					default:
						break;
				}
			}
		}

		internal void UpdateDropDownLocation(bool keepOpposite = false) {
			// Alignment comes from the owner, then from this form, and falls back to Left;
			// right-to-left owners swap Left and Right.
			DropDownFormAlignmentEnum align = _ownerControl.DropDownFormAlign;
			if (align == DropDownFormAlignmentEnum.Default)
				if ((align = _dropDownAlign) == DropDownFormAlignmentEnum.Default)
					align = DropDownFormAlignmentEnum.Left;
			if (_ownerControl.RightToLeft == RightToLeft.Yes) {
				if (align == DropDownFormAlignmentEnum.Left)
					align = DropDownFormAlignmentEnum.Right;
				else if (align == DropDownFormAlignmentEnum.Right)
					align = DropDownFormAlignmentEnum.Left;
			}
			Rectangle screenBounds = Screen.GetWorkingArea(_ownerControl);
			Control parent = _ownerControl.Parent;
			// Without a parent the owner has no screen position, so the popup is closed with
			// changes discarded.
			if (parent == null) {
				ClosePopup(false);
				return;
			}
			Rectangle ctrlScrBounds = parent.RectangleToScreen(_ownerControl.Bounds);
			Point p = Point.Empty;
			// Example: owner at screen X 100 with width 120 and a popup 200 wide gives Center 100
			// + (120 - 200) / 2 = 60, Right 220 - 200 = 20, Left 100.
			switch (align) {
				case DropDownFormAlignmentEnum.Center:
					p.X = ctrlScrBounds.Left + (ctrlScrBounds.Width - Width) / 2;
					break;
				case DropDownFormAlignmentEnum.Right:
					p.X = ctrlScrBounds.Right - Width;
					break;
				default:
					p.X = ctrlScrBounds.Left;
					break;
			}
			// make it visible (clip by screen bounds)
			if (p.X < screenBounds.Left)
				p.X = screenBounds.Left;
			else if (p.X + this.Width > screenBounds.Right)
				p.X = screenBounds.Right - this.Width;
			// Below the owner is preferred. Example: working area bottom 800, owner bottom 700,
			// top 680, gap 2, height 150: 702 + 150 = 852 overflows, and 680 - 150 - 2 = 528 lies
			// inside, so the popup goes above. It also stays above when keepOpposite is set and it
			// already was; && binds tighter than || here.
			int offsetToBottom = ctrlScrBounds.Bottom + _ownerControl.GapHeight;
			int offsetToTop = ctrlScrBounds.Top - this.Height - _ownerControl.GapHeight;
			// one side may not fit, in this case try to fit with another
			if (keepOpposite && _oppositeSizing || offsetToBottom + this.Height > screenBounds.Bottom && offsetToTop > screenBounds.Top) {
				_oppositeSizing = true;
				p.Y = offsetToTop;
			}
			else {
				_oppositeSizing = false;
				p.Y = offsetToBottom;
			}
			// Location is only assigned on a real change, avoiding extra move processing.
			if (!this.Location.Equals(p))
				this.Location = p;
		}

		internal void FireKeyPress(KeyPressEventArgs e) {
			// These forwarders let other code in the assembly run keystrokes and owner changes
			// through this form's virtual handlers, so the same Enter, Escape and F4 rules and
			// events apply.
			this.OnKeyPress(e);
		}

		internal void FireKeyDown(KeyEventArgs e) {
			this.OnKeyDown(e);
		}

		internal void FireKeyUp(KeyEventArgs e) {
			this.OnKeyUp(e);
		}

		internal void FireOwnerControlTextChanged(EventArgs e) {
			this.OnOwnerControlTextChanged(e);
		}

		internal void FireOwnerControlValueChanged(EventArgs e) {
			this.OnOwnerControlValueChanged(e);
		}
	}
}
