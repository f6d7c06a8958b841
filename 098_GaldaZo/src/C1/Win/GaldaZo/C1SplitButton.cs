/*
 * Implements a Windows Forms button with a drop-down strip: a click on the main area raises Click
 * and then reports DefaultItem, while a press on the strip opens or closes a popup that lists the
 * items. OnLayout places the strip using the renderer's drop-down width, and OnMouseMove records
 * whether the pointer is over it. Opening goes through the DroppedDown setter, which creates the
 * popup form on first use, links the pane's elements to it and shows it. The popup calls back
 * through IDropDownController to raise the opened and closed events and to record the close time.
 * A cached SplitButtonTheme, rebuilt whenever it is cleared or the visual style changes, styles
 * the pane through ReapplyTheme, and OnThemeChanged fills it from a theme proxy.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;
using C1.Util.Win.Win32;
using C1.Win.CalviNix;
using C1.Win.GaldaZo.Design;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Automation.Peers;
using C1.Framework;

namespace C1.Win.GaldaZo
{
	#region ** class C1SplitButton

	/// <summary>
	/// The button state is held in a few flags: the two hot flags and the pressed flag drive
	/// drop-down painting, and the popup form and pane are owned by this control and released in
	/// Dispose.
	/// </summary>
	[LicenseProvider]
	[ToolboxBitmap(typeof(C1Button), "C1SplitButton.png")]
	[Designer(typeof(C1SplitButtonDesigner))]
	[C1Description("C1SplitButton", "Represents a composite button control supporting drop-down item list.")]
	[DefaultProperty("Items")]
	public class C1SplitButton : C1Button,
		IDropDownController, INode, ISplitButton, ITextBoxTheme, IThemeAware
	{
		#region	** fields

		/// <summary>
		/// Win32 message sent when a window's enabled state changes; WndProc handles it to redraw
		/// the drop-down strip when FlatStyle is System.
		/// </summary>
		private const int WM_ENABLE = 0x000A;

		/// <summary>
		/// These two flags are kept only for the popup machinery through IDropDownController;
		/// nothing in this class branches on them.
		/// </summary>
		bool _closingUp = false;
		bool _stayHotOnCloseUp = false;
		/// <summary>
		/// _buttonHot is set on mouse enter and cleared on leave, _dropDownHot is recomputed on
		/// every mouse move from the strip bounds, and _pressed lasts from mouse down until mouse
		/// up or close-up.
		/// </summary>
		bool _buttonHot = false;
		bool _dropDownHot = false;
		bool _pressed = false;
		/// <summary>
		/// UTC ticks of the last close-up; ClickDropDown ignores an open request arriving within
		/// 1000000 ticks (100 ms) of this time.
		/// </summary>
		long _closeUpTick = 0;
		DropDownItemCollection _items = null;
		Image _dropDownImage = null;
		/// <summary>
		/// Set only in OnLayout, and only when a VisualStyleRenderer exists; until then it is an
		/// empty rectangle, so hit tests fail and GetPreferredSize adds no strip width.
		/// </summary>
		Rectangle _dropDownButtonBounds;
		ImageList _imageList = null;
		/// <summary>
		/// Created lazily by the DroppedDown setter and discarded by DestroyPopupForm; null means
		/// no popup has been shown yet or it was destroyed.
		/// </summary>
		DropDownPopupForm _popupForm;
		DropDownPanel _dropDownPane;
		/// <summary>
		/// _theme is a cache valid for the style stored in _themeStyle; the Theme getter rebuilds
		/// it when the two differ.
		/// </summary>
		SplitButtonTheme _theme;
		VisualStyle _themeStyle;

		ImageList _dropDownImageList = null;
		SplitButtonProvider _splitButtonUiaElement;
		#endregion

		#region ** ctor

		public C1SplitButton() : base()
		{
			Initialize();
		}

		/// <summary>
		/// The pane is created before anything else because DropDownIsEmpty, ReapplyTheme and INode
		/// read it. Subscribing to ItemStyle changes makes every style edit clear the cached theme
		/// so it is rebuilt with the new values.
		/// </summary>
		private void Initialize()
		{
			_dropDownPane = CreateDropDownPane();

			this.DoubleBuffered = true;
			this.ItemStyle = new DropDownItemStyle();
			this.ItemStyle.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ItemStyle_PropertyChanged);
		}
		#endregion


		#region ** Dispose.
		/// <summary>
		/// The dispose method.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// IsDisposed is read before base.Dispose sets it, so the cleanup below runs once even
			// if Dispose is called again.
			bool wasDisposed = this.IsDisposed;
			base.Dispose(disposing);

			if (disposing && !wasDisposed)
			{
				// The popup is destroyed before the pane releases its items, while it may still
				// refer to them; the pane is then nulled.
				DestroyPopupForm();
				_dropDownPane.ReleaseItems();
				_dropDownPane = null;
				if (_theme != null)
					_theme.Dispose();
				if (_splitButtonUiaElement != null)
					_splitButtonUiaElement.Detach();
			}
		}

		internal void DestroyPopupForm()
		{
			// The popup's content element is cleared before the form is disposed, so disposing the
			// form does not act on the pane's element. Nulling the field makes DroppedDown report
			// false and lets the next open create a fresh form.
			if (_popupForm != null)
			{
				_popupForm.ContentView.Element = null;
				_popupForm.Dispose();
				_popupForm = null;
			}
		}
		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets the style collection used to draw the drop down items and drop down part bounds.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitButton.ItemStyle", "The style of DropDownItem components on this button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DropDownItemStyle ItemStyle { get; private set; }
		/// <summary>
		/// The serialization method.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeItemStyle()
		{
			// Follows the designer's ShouldSerializeX and ResetX naming pattern, which the
			// property grid finds by reflection for ItemStyle.
			return this.ItemStyle.ShouldSerialize();
		}


		/// <summary>
		/// Resets the item style to its default.
		/// </summary>
		protected void ResetItemStyle()
		{
			this.ItemStyle.Reset();
		}
		/// <summary>
		/// Setting Theme to null disposes the old theme and calls ReapplyTheme, which reads the
		/// getter and builds a new theme that includes the changed ItemStyle.
		/// </summary>
		private void ItemStyle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.Theme = null;
		}


		/// <summary>
		/// Gets the collection of drop down items on this button.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1SplitButton.Items", "Gets the collection of drop down items on this button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(DropDownItemsEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public DropDownItemCollection Items
		{
			get
			{
				// Created on first access and bound to this button; it is never null to callers.
				if (_items == null)
				{
					_items = new DropDownItemCollection(this);
				}
				return _items;
			}
		}
		#endregion

		#region Data bind stuff
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image DropDownImage
		{
			get { return _dropDownImage; }
			set { _dropDownImage = value; }
		}


		/// <summary>
		/// Gets or sets ImageList of a <see cref="C1SplitButton"/>.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitButton.DropDownImageList", "The ImageList to get the images to display in the drop down items.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(null)]
		public ImageList DropDownImageList
		{
			get { return this._dropDownImageList; }
			// The pane is re-themed only when a different list is assigned; assigning the same
			// list does nothing.
			set
			{
				if (this._dropDownImageList != value)
				{
					this._dropDownImageList = value;
					this.ReapplyTheme();
				}
			}
		}
		#endregion

		#region ** ImageList, ImageIndex, and ImageKey

		/// <summary>
		/// Gets or sets the image list index value of the image displayed on the <see cref="C1SplitButton"/>.
		/// </summary>
		[RelatedImageList("ImageList")]
		public new int ImageIndex
		{
			// Redeclared only to carry the RelatedImageList attribute; the value lives in the base
			// class.
			get { return base.ImageIndex; }
			set { base.ImageIndex = value; }
		}
		/// <summary>
		/// Gets or sets the image list key value of the image displayed on the <see cref="C1SplitButton"/>.
		/// </summary>
		[RelatedImageList("ImageList")]
		public new string ImageKey
		{
			get { return base.ImageKey; }
			set { base.ImageKey = value; }
		}
		#endregion

		#region ** DefaultItem
		/// <summary>
		/// Gets or sets the <see cref="DropDownItem"/> of a <see cref="C1SplitButton"/>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DropDownItem DefaultItem { get; set; }
		#endregion

		#region ** events
		/// <summary>
		/// Occurs when a <see cref="DropDownItem"/> is clicked.
		/// </summary>
		[C1Description("C1SplitButton.DropDownItemClicked", "Occurs when a DropDownItem is clicked.")]
		[C1Category("Behavior")]
		public event DropDownItemClickedEventHandler DropDownItemClicked;
		/// <summary>
		/// The OnDropDownItemClicked method raises the DropDownItemClicked event.
		/// </summary>
		/// <param name="e">An <see cref="DropDownItemClickedEventArgs"/> that contains the event data.</param>
		protected virtual void OnDropDownItemClicked(DropDownItemClickedEventArgs e)
		{
			if (DropDownItemClicked != null)
			{
				DropDownItemClicked(this, e);
			}
		}

		/// <summary>
		/// Lets the pane's items raise the event through the overridable OnDropDownItemClicked, so
		/// derived classes see item clicks too.
		/// </summary>
		internal void RaiseDropDownItemClicked(DropDownItemClickedEventArgs args)
		{
			OnDropDownItemClicked(args);
		}

		/// <summary>
		/// Occurs when the dropdown has been closed.
		/// </summary>
		[C1Description("C1SplitButton.DropDownClosed", "Occurs when the dropdown has been closed.")]
		[C1Category("DropDown")]
		public event DropDownClosedEventHandler DropDownClosed;
		/// <summary>
		/// The OnDropDownClosed method raises the DropDownClosed event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDropDownClosed(DropDownClosedEventArgs e)
		{
			// Besides raising the event, this removes the VisibleChanged handler that
			// OnDropDownOpened added to a hosting DropDownForm, so each open adds exactly one
			// handler and each close removes it.
			if (DropDownClosed != null)
			{
				DropDownClosed(this, e);
			}
			DropDownForm form = this.FindForm() as DropDownForm;
			if(form != null)
				form.VisibleChanged -= Parent_VisibleChanged;
		}
		/// <summary>
		/// Occurs after the dropdown is opened.
		/// </summary>
		[C1Description("C1SplitButton.DropDownOpened", "Occurs after the dropdown is opened.")]
		[C1Category("DropDown")]
		public event EventHandler DropDownOpened;
		/// <summary>
		/// The OnDropDownOpened method raises the DropDownOpened event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDropDownOpened(EventArgs e)
		{
			if (DropDownOpened != null)
			{
				DropDownOpened(this, e);
			}

			// When this button sits on a DropDownForm, hiding or showing that form closes this
			// popup through Parent_VisibleChanged.
			DropDownForm form = this.FindForm() as DropDownForm;
			if (form != null)
				form.VisibleChanged += Parent_VisibleChanged;
		}

		private void Parent_VisibleChanged(object sender, System.EventArgs e)
		{
			// The IsClosing check stops a second close from being started while one is already
			// running.
			if (_popupForm != null && !_popupForm.IsClosing)
				_popupForm.CloseDefault();
		}
		#endregion

		#region ** methods
		/// <summary>
		/// The InitLayout method overrides the inherited method.
		/// </summary>
		protected override void InitLayout()
		{
			// Forces a layout as soon as the control is initialized, so the strip bounds exist
			// before the first paint.
			base.InitLayout();
			this.PerformLayout();
		}
		/// <summary>
		/// The OnVisibleChanged method overrides the inherited method.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Layout runs only on becoming visible; a hidden control keeps its old strip bounds.
			if (this.Visible)
				this.PerformLayout();
		}
		/// <summary>
		/// The GetPreferredSize methods overrides the inherited method.
		/// </summary>
		/// <param name="proposedSize"></param>
		/// <returns></returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// The width is 10 plus the strip width plus the image and text widths, combined as a
			// maximum when image and text share one column and as a sum otherwise. Example: strip
			// 16, image 16, text 40 gives 10+16+16+40=82 for ImageBeforeText and 10+16+40=66 for
			// Overlay. The result is never narrower than the base width, and the height is taken
			// from the base.
			Size sz = base.GetPreferredSize(proposedSize);

			int width = 10 + _dropDownButtonBounds.Width;

			int imageWidth = (Image != null) ? Image.Width : 0;
			int stringWidth = (Text != "") ? TextRenderer.MeasureText(Text, Font).Width : 0;

			switch (TextImageRelation)
			{
				case TextImageRelation.Overlay:
				case TextImageRelation.ImageAboveText:
				case TextImageRelation.TextAboveImage:
					width += Math.Max(imageWidth, stringWidth);
					break;
				default:
					width += imageWidth + stringWidth;
					break;
			}

			return new Size(Math.Max(sz.Width, width), sz.Height);
		}

		protected override Size DefaultSize
		{
			get
			{
				// Default size of a new button, 115 by 23 pixels.
				return new Size(115, 23);
			}
		}
		/// <summary>
		/// The OnCreateControl methods overrides the inherited method.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
		}
		/// <summary>
		/// The OnMouseDown methods overrides the inherited method.
		/// </summary>
		/// <param name="mevent">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			// _pressed is set before the base handler runs so any repaint it starts shows the
			// pressed look. The popup toggles on the press itself, not on click, when the pointer
			// is over the strip.
			_pressed = true;

			base.OnMouseDown(mevent);

			if (_dropDownHot)
			{
				this.ClickDropDown();
			}
		}
		/// <summary>
		/// The OnMouseUp methods overrides the inherited method.
		/// </summary>
		/// <param name="mevent">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			// Clearing the flag and invalidating makes the strip repaint unpressed before the base
			// raises its own events.
			_pressed = false;
			this.Invalidate();
			base.OnMouseUp(mevent);
		}
		/// <summary>
		/// The OnClick methods overrides the inherited method.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnClick(EventArgs e)
		{
			// A click that lands on the strip raises neither Click nor the default item's event. A
			// click on the main part raises Click and then DropDownItemClicked for DefaultItem, if
			// one is set.
			if (!_dropDownHot)
			{
				base.OnClick(e);
				if (this.DefaultItem != null)
				{
					OnDropDownItemClicked(new DropDownItemClickedEventArgs(this.DefaultItem));
				}
			}
		}
		/// <summary>
		/// The OnMouseLeave method overrides the inherited method.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			// Both hot flags are cleared on leave, so the next paint shows neither the button nor
			// the strip as hot.
			_dropDownHot = false;
			_buttonHot = false;

			base.OnMouseLeave(e);
		}
		/// <summary>
		/// The OnMouseEnter method overrides the inherited method.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			_buttonHot = true;
			base.OnMouseEnter(e);
		}
		/// <summary>
		/// The OnMouseMove method overrides the inherited method.
		/// </summary>
		/// <param name="mevent">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs mevent)
		{
			// Only the strip rectangle is invalidated, and only when its hot state flips, to avoid
			// repainting the whole button on every move.
			bool wasHot = _dropDownHot;
			_dropDownHot = _dropDownButtonBounds.Contains(mevent.Location);

			if (wasHot != _dropDownHot)
				Invalidate(this._dropDownButtonBounds);

			base.OnMouseMove(mevent);
		}
		/// <summary>
		/// The OnLayout method overrides the inherited method.
		/// </summary>
		/// <param name="levent">A <see cref="LayoutEventArgs"/> that contains the event data.</param>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			// Left to right, the strip is DropDownWidth wide, 2 pixels in from the right edge and
			// from top and bottom; right to left, it starts 2 pixels from the left. Example: width
			// 115, height 23, DropDownWidth 16 gives (97, 2, 16, 19). The bounds are computed
			// before base.OnLayout runs.
			if (this.VisualStyleRenderer != null)
			{
				if (this.RightToLeft != RightToLeft.Yes)
					_dropDownButtonBounds = new Rectangle(ClientRectangle.Right - VisualStyleRenderer.DropDownWidth - 2, 2, VisualStyleRenderer.DropDownWidth, ClientRectangle.Height - 4);
				else
					_dropDownButtonBounds = new Rectangle(ClientRectangle.Left + 2, 2, VisualStyleRenderer.DropDownWidth, ClientRectangle.Height - 4);
			}
			base.OnLayout(levent);
		}
		/// <summary>
		/// The OnPaint method overrides the inherited method.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// For every style except System, the strip is drawn over the base painting. While the
			// popup is open it draws as hot and pressed, and focus alone makes the button part
			// draw as hot.
			base.OnPaint(e);

			if (this.FlatStyle != FlatStyle.System)
				VisualStyleRenderer.Draw(e.Graphics, Theme[DropDownArrowState.Normal], _dropDownButtonBounds, _buttonHot || Focused, _dropDownHot || DroppedDown, _pressed || DroppedDown, Enabled, RightToLeft == RightToLeft.Yes);
		}
		/// <summary>
		/// The OnVisualStyleChanged method overrides the inherited method.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnVisualStyleChanged(EventArgs e)
		{
			base.OnVisualStyleChanged(e);
			// Dropping the cached theme makes the next read rebuild it for the new visual style.
			this.Theme = null;
		}
		/// <summary>
		/// The OnRightToLeftChanged method overrides the inherited method.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// Right-to-left moves the strip to the other side, so layout is redone; the theme is
			// also rebuilt because it is created with the right-to-left flag.
			base.OnRightToLeftChanged(e);
			this.PerformLayout();
			this.Theme = null;
		}
		/// <summary>
		/// The OnKeyDown method overrides the inherited method.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// With no modifiers, Return and Escape close the popup without marking the key
			// handled, and F4 toggles it. With Alt, Up closes an open popup and Down opens a
			// closed one. The base handler runs in every case.
			if (e.Modifiers == Keys.None)
			{
				switch (e.KeyCode)
				{
					case Keys.Return:
					case Keys.Escape:
						this.DroppedDown = false;
						break;
					case Keys.F4:
						this.DroppedDown = !this.DroppedDown;
						e.Handled = true;
						break;
				}
			}
			else if (e.Modifiers == Keys.Alt)
			{
				if (this.DroppedDown)
				{
					if (e.KeyCode == Keys.Up)
					{
						this.DroppedDown = false;
						e.Handled = true;
					}
				}
				else
				{
					if (e.KeyCode == Keys.Down)
					{
						this.DroppedDown = true;
						e.Handled = true;
					}
				}
			}
			base.OnKeyDown(e);
		}
		/// <summary>
		/// The OnFontChanged method overrides the inherited method.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// Keeps an existing popup's font in step with the button's font.
			if (_popupForm != null)
			{
				_popupForm.Font = Font;
			}
		}

		private void AdjustClientRect(ref RECT rcClient)
		{
			rcClient.right -= 24;
		}

		/// <summary>
		/// Draws straight onto the window after the system has painted it. Unlike OnPaint, it
		/// passes the raw hot and pressed flags without the open-popup overrides.
		/// </summary>
		private void PaintDropDownPart(System.Windows.Forms.Message m)
		{
			using (Graphics g = Graphics.FromHwnd(m.HWnd))
			VisualStyleRenderer.Draw(g, this.Theme[DropDownArrowState.Normal], _dropDownButtonBounds, _buttonHot, _dropDownHot, _pressed, this.Enabled, RightToLeft == RightToLeft.Yes);
		}

		/// <summary>
		/// The WndProc methods overrides the inherited method.
		/// </summary>
		/// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message"></see> to process.</param>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// The base runs first, so with the System style the strip is drawn over what the
			// system has just painted.
			base.WndProc(ref m);

			switch (m.Msg)
			{
				case WM_ENABLE:
					if (this.FlatStyle == FlatStyle.System)
						this.PaintDropDownPart(m);
					break;
				case WM.WM_PAINT:
					if (this.FlatStyle == FlatStyle.System)
						this.PaintDropDownPart(m);
					break;
				case WM.WM_GETOBJECT:
					// UI Automation asks for the root object through WM_GETOBJECT; outside design
					// mode it is answered with this button's provider, and other object ids are
					// left to the base result.
					if (m.LParam == (IntPtr)AutomationInteropProvider.RootObjectId && !this.DesignMode)
						m.Result = AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, UiaElement);
					break;
			}
		}

		/// <summary>
		/// Processes messages before they are sent to a child control.
		/// </summary>
		/// <param name="m">The <see cref="T:System.Windows.Forms.Message"></see> to process.</param>
		/// <returns>true to indicate the message was processed and should not be sent to a daughter control; otherwise false.</returns>
		public override bool PreProcessMessage(ref System.Windows.Forms.Message m)
		{
			// Handles F4 with no modifier keys before normal key dispatch and returns true,
			// marking the message as processed.
			if (m.Msg == WM.WM_KEYDOWN)
			{
				if (Control.ModifierKeys == Keys.None)
				{
					if ((int)m.WParam == (int)Keys.F4)
					{
						this.DroppedDown = !this.DroppedDown;
						return true;
					}
				}
			}
			return base.PreProcessMessage(ref m);
		}
		#endregion

		#region ** IDropDownController, INode, ISplitButton
		/// <summary>
		/// Each button gets its own pane; it holds the item elements that the popup shows.
		/// </summary>
		internal DropDownPanel CreateDropDownPane()
		{
			return new PaneDropDownPanel(this);
		}
		internal DropDownPopupForm CreatePopupForm()
		{
			return new MenuPopupForm(this);
		}
		/// <summary>
		/// States whether item collection is empty.
		/// </summary>
		internal virtual bool DropDownIsEmpty
		{
			// The popup is shown only when this is false, so a button whose pane has no elements
			// never opens.
			get { return _dropDownPane.GetItemElements().Count == 0; }
		}

		internal Rectangle DropDownButtonBounds
		{
			get { return _dropDownButtonBounds; }
		}

		internal bool InDesignMode
		{
			get { return this.DesignMode; }
		}

		/// <summary>
		/// Reports the open state to the base as HoldPressed while the popup is open.
		/// </summary>
		internal override bool HoldPressed
		{
			get { return this.DroppedDown; }
		}

		/// <summary>
		/// States whether the drop down is visible.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool DroppedDown
		{
			get
			{
				// True only while a popup form exists and is visible.
				return (_popupForm != null && _popupForm.Visible);
			}
			set
			{
				if (value != DroppedDown)
				{
					// Opening requires the button to be Enabled and Visible; a request to open
					// otherwise takes the else path and never shows the popup.
					if (value && Enabled && Visible)
					{
						if (_popupForm == null)
						{
							_popupForm = CreatePopupForm();
							if (_popupForm == null)
								return;
						}
						// A popup form that has been disposed is not replaced here; the request
						// returns without opening.
						if (_popupForm.IsDisposed)
							return;

						OnDroppingDown();

						// Elements are linked to the popup and the theme is applied before
						// ShowPopup. A hosting DropDownForm has isFocusingParent set to true only
						// while the popup is being shown.
						if (!DropDownIsEmpty)
						{
							HookupPaneElements();
							_popupForm.ApplyTheme();
							var form = this.FindForm() as DropDownForm;
							if (form != null)
								form.isFocusingParent = true;
							_popupForm.ShowPopup();
							if (form != null)
								form.isFocusingParent = false;
						}
					}
					else
					{
						if (_popupForm != null && !this._popupForm.IsClosing)
						{
							_popupForm.CloseDefault();
						}
					}
				}
			}
		}

		private void HookupPaneElements()
		{
			// Each pane element is cast to DropDownElement2 and pointed at the current popup; an
			// element of another type would throw an InvalidCastException.
			var itemList = _dropDownPane.GetItemElements();
			for (int i = 0; i < itemList.Count; i++)
			{
				((DropDownElement2)itemList[i]).Popup = _popupForm;
			}
		}

		private void UnhookPaneElements()
		{
			// Reverses HookupPaneElements by clearing each element's Popup reference.
			var itemList = _dropDownPane.GetItemElements();
			for (int i = 0; i < itemList.Count; i++)
			{
				((DropDownElement2)itemList[i]).Popup = null;
			}
		}

		#region IDropDownController interface

		/// <summary>
		/// Empty hook that runs before the emptiness check on every open request; derived classes
		/// may override it.
		/// </summary>
		internal virtual void OnDroppingDown()
		{
		}

		internal virtual void OnDroppedDown()
		{
			// Called by the popup through IDropDownController once it is shown; it refreshes the
			// shared popup timestamp and raises DropDownOpened.
			MenuPopupForm.RefreshTimestamp();
			OnDropDownOpened(EventArgs.Empty);
		}

		internal virtual void OnCloseUp()
		{
			MenuPopupForm.RefreshTimestamp();
			// The close time is recorded before DropDownClosed is raised, and _pressed is cleared
			// afterwards, so handlers of the event still see the pressed state.
			_closeUpTick = DateTime.UtcNow.Ticks;

			OnDropDownClosed(new DropDownClosedEventArgs(true));

			_pressed = false;
		}

		internal virtual void ClickDropDown()
		{
			if (DroppedDown)
			{
				this.DroppedDown = false;
			}
			else
			{
				// A tick is 100 ns, so the threshold is 100 ms. Example: a close at time T and a
				// press at T+50 ms gives 500000 ticks, which does not exceed the threshold, so the
				// popup stays closed.
				if (DateTime.UtcNow.Ticks - _closeUpTick > 1000000)
					this.DroppedDown = true;
			}
		}

		#endregion

		internal void ReapplyTheme()
		{
			// UpdatingSuppressed is always false here, so the pane is always re-themed; reading
			// Theme rebuilds the theme first if the cache is stale.
			if (!UpdatingSuppressed)
				_dropDownPane.ApplyTheme(Theme);
		}

		internal bool UpdatingSuppressed
		{
			get { return false; }
		}

		/// <summary>
		/// This control never reports itself as initializing to the popup controller.
		/// </summary>
		bool IDropDownController.Initializing
		{
			get { return false; }
		}

		bool IDropDownController.IsEnabled
		{
			get
			{
				return this.Enabled;
			}
		}

		Font IDropDownController.Font
		{
			get { return this.Font; }
		}

		DropDownPanel INode.DropDownPane
		{
			get { return this._dropDownPane; }
		}

		/// <summary>
		/// Read and written only by the popup machinery through the interface.
		/// </summary>
		bool IDropDownController.StayHotOnCloseUp
		{
			get
			{
				return _stayHotOnCloseUp;
			}
			set
			{
				_stayHotOnCloseUp = value;
			}
		}

		bool IDropDownController.ClosingUp
		{
			get
			{
				return _closingUp;
			}
			set
			{
				_closingUp = value;
			}
		}

		void IDropDownController.OnDroppedDown()
		{
			OnDroppedDown();
		}

		void IDropDownController.OnCloseUp()
		{
			OnCloseUp();
		}

		Control IDropDownController.HostControl
		{
			get { return this; }
		}

		ISplitButton IDropDownController.SplitButton
		{
			get
			{
				return this;
			}
		}

		bool IDropDownController.StickPopupToSideBorder
		{
			get { return false; }
		}
		#endregion

		#region INode interface

		void INode.Refresh()
		{
			this.ReapplyTheme();
		}

		C1.Framework.ElementList INode.GetElements()
		{
			return this._dropDownPane.GetItemElements();
		}

		#endregion

		#region ISplitButton interface

		Control ISplitButton.Control
		{
			get { return this; }
		}

		bool ISplitButton.DesignMode
		{
			get { return this.DesignMode; }
		}

		bool ISplitButton.UpdatingSuppressed
		{
			get { return false; }
		}

		/// <summary>
		/// The getter rebuilds the theme when none is cached or when VisualStyleBaseStyle differs
		/// from the style it was built for, passing the right-to-left flag and ItemStyle. The
		/// setter disposes the old theme and reapplies; with null, ReapplyTheme reads the getter,
		/// so a fresh theme is built at once.
		/// </summary>
		private SplitButtonTheme Theme
		{
			get
			{
				if (_theme == null || this._themeStyle != this.VisualStyleBaseStyle)
				{
					_theme = SplitButtonTheme.Create(this.VisualStyleBaseStyle, this.RightToLeft == RightToLeft.Yes, this.ItemStyle);
					this._themeStyle = this.VisualStyleBaseStyle;
				}
				return _theme;
			}
			set
			{
				if (this._theme != value)
				{
					if (_theme != null)
						_theme.Dispose();

					this._theme = value;

					this.ReapplyTheme();
				}
			}
		}

		SplitButtonTheme ISplitButton.Theme
		{
			get { return this.Theme; }
		}

		bool ISplitButton.RightToLeft
		{
			get { return this.RightToLeft == RightToLeft.Yes; }
		}

		/// <summary>
		/// Any recreation of the image list's handle re-themes the pane.
		/// </summary>
		private void ImageListRecreateHandle(object sender, EventArgs e)
		{
			this.ReapplyTheme();
		}

		private void DetachImageList(object sender, EventArgs e)
		{
			// Removing handlers with new delegate instances works because delegates compare equal
			// by target and method.
			if (_imageList != null)
			{
				_imageList.RecreateHandle -= new EventHandler(ImageListRecreateHandle);
				_imageList.Disposed -= new EventHandler(DetachImageList);
				_imageList = null;
			}
		}
		#endregion

		#region accessibility stuff

		internal MenuPopupForm PopupForm
		{
			// Null when no popup exists or the popup is not a MenuPopupForm.
			get { return this._popupForm as MenuPopupForm; }
		}

		internal SplitButtonProvider SplitButtonUia
		{
			get
			{
				// The provider is created once and reused, but Attach is called on every access.
				if (_splitButtonUiaElement == null)
					_splitButtonUiaElement = new SplitButtonProvider(this);

				_splitButtonUiaElement.Attach();

				return _splitButtonUiaElement;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override IRawElementProviderSimple UiaElement
		{
			get
			{
				return SplitButtonUia;
			}
		}

		/// <summary>
		/// No WinForms accessible object is created; accessibility is served by UiaElement through
		/// WM_GETOBJECT.
		/// </summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return null;
		}
		#endregion
		protected internal override string DefaultThemeRootPath
		{
			get
			{
				// Theme keys read in OnThemeChanged are built from this root, such as RootPath
				// plus "SubMenu\\Item\\Font".
				return "GaldaZo\\C1SplitButton\\";
			}
		}

		private void ApplyContainerStyle(ThemeProxy themeProxy, C1.Framework.Style style, string path)
		{
			// The XML is applied to a clone, so values the XML omits keep their current values.
			// Only background, gradient and padding values are then copied back; border, font and
			// colors stay untouched.
			C1.Framework.Style clone = style.Clone();
			StyleSerializer.ApplyStyleFromXml(themeProxy, clone, path);
			style.BackBrush = clone.BackBrush;
			style.BackColor = clone.BackColor;
			style.BackColor2 = clone.BackColor2;
			style.BackImage = clone.BackImage;
			style.BackImageAlignment = clone.BackImageAlignment;
			style.BackImageScaling = clone.BackImageScaling;
			style.GammaCorrection = clone.GammaCorrection;
			style.GradientBlend = clone.GradientBlend;
			style.GradientCenter = clone.GradientCenter;
			style.GradientInterpolationColors = clone.GradientInterpolationColors;
			style.GradientMode = clone.GradientMode;
			style.Padding = clone.Padding;
		}

		private void ApplyItemStyle(ThemeProxy themeProxy, C1.Framework.Style style, C1.Framework.Style styleText, string path, Font itemFont)
		{
			// The XML is applied to a new Style, so any value the theme omits resets the target to
			// Style's default instead of keeping the old value. ForeColor goes to both the item
			// style and its text style, and the font is replaced only when the theme supplies one.
			C1.Framework.Style xmlStyle = new C1.Framework.Style();
			StyleSerializer.ApplyStyleFromXml(themeProxy, xmlStyle, path);

			style.BackBrush = xmlStyle.BackBrush;
			style.BackColor = xmlStyle.BackColor;
			style.BackColor2 = xmlStyle.BackColor2;
			style.BackImage = xmlStyle.BackImage;
			style.BackImageAlignment = xmlStyle.BackImageAlignment;
			style.BackImageScaling = xmlStyle.BackImageScaling;
			style.Border = xmlStyle.Border;
			style.BorderBrush = xmlStyle.BorderBrush;
			style.BorderColor = xmlStyle.BorderColor;
			style.BorderEdges = xmlStyle.BorderEdges;
			style.Corners = xmlStyle.Corners;

			if (itemFont != null)
				styleText.Font = itemFont;
			styleText.ForeColor = xmlStyle.ForeColor;
			style.ForeColor = xmlStyle.ForeColor;
			style.GammaCorrection = xmlStyle.GammaCorrection;
			style.GradientBlend = xmlStyle.GradientBlend;
			style.GradientCenter = xmlStyle.GradientCenter;
			style.GradientInterpolationColors = xmlStyle.GradientInterpolationColors;
			style.GradientMode = xmlStyle.GradientMode;
			style.Padding = xmlStyle.Padding;
		}

		private void ApplyArrowStyle(ThemeProxy themeProxy, C1.Framework.Style style, string path)
		{
			// Like ApplyItemStyle, this starts from a new Style, but it copies no back image or
			// padding; OnThemeChanged later derives the arrow images from the applied ForeColor.
			C1.Framework.Style xmlStyle = new C1.Framework.Style();
			StyleSerializer.ApplyStyleFromXml(themeProxy, xmlStyle, path);

			style.BackBrush = xmlStyle.BackBrush;
			style.BackColor = xmlStyle.BackColor;
			style.BackColor2 = xmlStyle.BackColor2;
			style.Border = xmlStyle.Border;
			style.BorderBrush = xmlStyle.BorderBrush;
			style.BorderColor = xmlStyle.BorderColor;
			style.BorderEdges = xmlStyle.BorderEdges;
			style.Corners = xmlStyle.Corners;
			style.ForeColor = xmlStyle.ForeColor;
			style.GammaCorrection = xmlStyle.GammaCorrection;
			style.GradientBlend = xmlStyle.GradientBlend;
			style.GradientCenter = xmlStyle.GradientCenter;
			style.GradientInterpolationColors = xmlStyle.GradientInterpolationColors;
			style.GradientMode = xmlStyle.GradientMode;
		}

		/// <summary>
		/// Each scalar setting is copied only when the proxy has a value for it, so missing keys
		/// keep the theme's existing values. A null proxy takes the else path and discards the
		/// theme.
		/// </summary>
		internal override void OnThemeChanged(ThemeProxy themeProxy)
		{
			if (themeProxy != null)
			{
				System.Drawing.Font itemFont = null;
				if (themeProxy.HasValue(this.RootPath + "SubMenu\\Item\\Font"))
				{
					itemFont = themeProxy.GetFont(this.RootPath + "SubMenu\\Item\\Font");
				}
				if (themeProxy.HasValue(this.RootPath + "SubMenu\\PopupBackColor"))
				{
					this.Theme.BackgroundColor = themeProxy.GetColor(this.RootPath + "SubMenu\\PopupBackColor");
				}
				if (themeProxy.HasValue(this.RootPath + "SubMenu\\BorderColor"))
				{
					this.Theme.TextColor = themeProxy.GetColor(this.RootPath + "SubMenu\\BorderColor");
				}
				if (themeProxy.HasValue(this.RootPath + "SubMenu\\ImageBar\\Width"))
				{
					this.Theme.BorderWidth = themeProxy.GetInt(this.RootPath + "SubMenu\\ImageBar\\Width");
				}
				if (themeProxy.HasValue(this.RootPath + "SubMenu\\ImageBar\\BackColor"))
				{
					this.Theme.BackColorLight = themeProxy.GetColor(this.RootPath + "SubMenu\\ImageBar\\BackColor");
				}
				if (themeProxy.HasValue(this.RootPath + "SubMenu\\ImageBar\\SeparatorColor"))
				{
					this.Theme.BorderColor = themeProxy.GetColor(this.RootPath + "SubMenu\\ImageBar\\SeparatorColor");
				}
				if (themeProxy.HasValue(this.RootPath + "SubMenu\\Padding"))
				{
					this.Theme.ContentPadding = themeProxy.GetThickness(this.RootPath + "SubMenu\\Padding");
				}
				if (themeProxy.HasValue(this.RootPath + "SubMenu\\Item\\Margins"))
				{
					this.Theme.BorderThickness = (C1.Framework.Thickness)themeProxy.GetThickness(this.RootPath + "SubMenu\\Item\\Margins");
				}
				// The Hot, Pressed and Disabled sub-styles are cloned from their base style when
				// missing, so the four ApplyItemStyle calls below always have targets.
				if (this.Theme[MenuStyles.ItemInner].Hot == null)
					this.Theme[MenuStyles.ItemInner].Hot = Theme[MenuStyles.ItemInner].Clone();
				if (this.Theme[MenuStyles.ItemInner].Pressed == null)
					this.Theme[MenuStyles.ItemInner].Pressed = Theme[MenuStyles.ItemInner].Clone();
				if (this.Theme[MenuStyles.ItemInner].Disabled == null)
					this.Theme[MenuStyles.ItemInner].Disabled = Theme[MenuStyles.ItemInner].Clone();

				if (this.Theme[CoreStyles.InnerText].Hot == null)
					this.Theme[CoreStyles.InnerText].Hot = Theme[CoreStyles.InnerText].Clone();
				if (this.Theme[CoreStyles.InnerText].Pressed == null)
					this.Theme[CoreStyles.InnerText].Pressed = Theme[CoreStyles.InnerText].Clone();
				if (this.Theme[CoreStyles.InnerText].Disabled == null)
					this.Theme[CoreStyles.InnerText].Disabled = Theme[CoreStyles.InnerText].Clone();

				// The popup background is cleared so it comes from the item and container styles.
				this.Theme.MenuPopupBackground = null;

				// The item states map to the theme keys Default, Hot, HotPressed and Disabled,
				// with Pressed taking HotPressed.
				this.ApplyItemStyle(themeProxy, this.Theme[MenuStyles.ItemInner], this.Theme[CoreStyles.InnerText], this.RootPath + "SubMenu\\Item\\Default", itemFont);
				this.ApplyItemStyle(themeProxy, this.Theme[MenuStyles.ItemInner].Hot, this.Theme[CoreStyles.InnerText].Hot, this.RootPath + "SubMenu\\Item\\Hot", itemFont);
				this.ApplyItemStyle(themeProxy, this.Theme[MenuStyles.ItemInner].Pressed, this.Theme[CoreStyles.InnerText].Pressed, this.RootPath + "SubMenu\\Item\\HotPressed", itemFont);
				this.ApplyItemStyle(themeProxy, this.Theme[MenuStyles.ItemInner].Disabled, this.Theme[CoreStyles.InnerText].Disabled, this.RootPath + "SubMenu\\Item\\Disabled", itemFont);

				#region ** Apply scroll arrow up
				C1.Framework.Style style = this.Theme[MenuStyles.ArrowUp];
				this.ApplyArrowStyle(themeProxy, style, this.RootPath + "SubMenu\\ScrollArrow\\Default");
				this.ApplyArrowStyle(themeProxy, style.Hot, this.RootPath + "SubMenu\\ScrollArrow\\Hot");
				this.ApplyArrowStyle(themeProxy, style.Pressed, this.RootPath + "SubMenu\\ScrollArrow\\HotPressed");
				this.ApplyArrowStyle(themeProxy, style.Disabled, this.RootPath + "SubMenu\\ScrollArrow\\Disabled");

				// In each state whose ForeColor is neither Transparent nor Empty, the arrow image
				// tinted with that color replaces the back image; other states keep the image they
				// had.
				if (style.ForeColor != Color.Transparent && style.ForeColor != Color.Empty)
					style.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowUpImage, style.ForeColor, false);
				if (style.Hot.ForeColor != Color.Transparent && style.Hot.ForeColor != Color.Empty)
					style.Hot.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowUpImage, style.Hot.ForeColor, false);
				if (style.Pressed.ForeColor != Color.Transparent && style.Pressed.ForeColor != Color.Empty)
					style.Pressed.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowUpImage, style.Pressed.ForeColor, false);
				if (style.Disabled.ForeColor != Color.Transparent && style.Disabled.ForeColor != Color.Empty)
					style.Disabled.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowUpImage, style.Disabled.ForeColor, false);

				#endregion
				#region ** Apply scroll arrow down

				style = this.Theme[MenuStyles.ArrowDown];
				this.ApplyArrowStyle(themeProxy, style, this.RootPath + "SubMenu\\ScrollArrow\\Default");
				this.ApplyArrowStyle(themeProxy, style.Hot, this.RootPath + "SubMenu\\ScrollArrow\\Hot");
				this.ApplyArrowStyle(themeProxy, style.Pressed, this.RootPath + "SubMenu\\ScrollArrow\\HotPressed");
				this.ApplyArrowStyle(themeProxy, style.Disabled, this.RootPath + "SubMenu\\ScrollArrow\\Disabled");

				if (style.ForeColor != Color.Transparent && style.ForeColor != Color.Empty)
					style.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowDownImage, style.ForeColor, false);
				if (style.Hot.ForeColor != Color.Transparent && style.Hot.ForeColor != Color.Empty)
					style.Hot.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowDownImage, style.Hot.ForeColor, false);
				if (style.Pressed.ForeColor != Color.Transparent && style.Pressed.ForeColor != Color.Empty)
					style.Pressed.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowDownImage, style.Pressed.ForeColor, false);
				if (style.Disabled.ForeColor != Color.Transparent && style.Disabled.ForeColor != Color.Empty)
					style.Disabled.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowDownImage, style.Disabled.ForeColor, false);

				#endregion
				// Pushes the updated theme values to the pane once all states are filled.
				this.ReapplyTheme();
			}
			else
			{
				// Without a proxy the theme is disposed and rebuilt from defaults, and the pane is
				// re-themed with it.
				this.Theme = null;
			}
		}
	}

	#endregion
}
