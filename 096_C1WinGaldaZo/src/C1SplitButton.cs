/*
 * Implements a button with a separate drop-down arrow region that opens a popup menu of items.
 * OnLayout computes the arrow rectangle, OnMouseMove tracks whether the pointer is over it, and a
 * mouse down there toggles the popup through DroppedDown; clicks elsewhere raise Click and report
 * DefaultItem. Items written to the Items collection are mirrored into a drop-down pane created in
 * the constructor, and that pane is hosted by a popup form created the first time the menu opens.
 * The popup calls back through the IDropDownController members to raise the opened and closed
 * events. Styling comes from a cached InputTheme that OnThemeChanged customizes and ReapplyTheme
 * pushes into the pane.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Framework;
using C1.Win.GaldaZo.Design;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// The <see cref="C1.Win.GaldaZo.C1SplitButton"/> control allows you
	///to a group of actions that is displayed in a compact space.
	/// </summary>
	[ToolboxBitmap(typeof(C1Button),"C1SplitButton.png")]
	[Designer(typeof(C1SplitButtonDesigner))]
	[DefaultProperty("Items")]
	[LicenseProviderAttribute()]
	public class C1SplitButton : C1Button, C1.Win.GaldaZo.ISplitButton,IC1ThemeControlEx2
	{
		#region Public

		#region Constructors
		
		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.GaldaZo.C1SplitButton"/> class.
		/// </summary>
		public C1SplitButton()
		{
			// Initialize runs in the constructor, so _dropDownPane is set for the control's whole
			// life until Dispose; DropDownIsEmpty, ReapplyTheme and the INode members use it
			// without a null check.
			Initialize();
        }

		private void Initialize()
		{
			_dropDownPane = CreateDropDownPane();
			this.DoubleBuffered = true;
		}

		#endregion

		#region Disposing

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// IsDisposed is checked before the base disposal runs, which sets it.
			if (disposing && !this.IsDisposed)
			{
				// DestroyPopupForm runs before the pane is disposed, and afterwards both
				// _popupForm and _dropDownPane are null, so members that dereference them must not
				// run after disposal.
				DestroyPopupForm();
				_dropDownPane.Dispose();
				_dropDownPane = null;
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Can be called repeatedly: it does nothing when no popup exists, and the next opening
		/// through DroppedDown creates a fresh MenuPopupForm.
		/// </summary>
		internal void DestroyPopupForm()
		{
			if (_popupForm != null)
			{
				// remove element from view so popup done't free it
				_popupForm.XView.Element = null;
				_popupForm.Dispose();
				_popupForm = null;
			}
		}

		#endregion

		#region DropDownItem

		/// <summary>
		/// Gets the collection of drop down items on this button.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1SplitButton.Items", "Gets the collection of drop down items on this button.")]
		[Editor(typeof(DropDownItemsEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DropDownItemCollection Items
		{
			// Created on first access with this control as its INode owner; from then on every
			// add, remove, set and clear on the collection is mirrored into the pane's element
			// list and followed by INode.Refresh, which reapplies the theme.
			get
			{
				if (_items == null)
				{
					_items = new DropDownItemCollection(this);
				}
				return _items;
			}
		}

		/// <summary>
		/// Gets or sets the DropDown button's image.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image DropDownImage
		{
			get { return _dropDownImage;}
			set { _dropDownImage = value; }
		}

		
		/// <summary>
		/// Gets or sets the ImageList to get the images to display in the drop down items.
		/// </summary>
		[DefaultValue(null)]
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("C1SplitButton.DropDownImageList", "The ImageList to get the images to display in the drop down items.")]
		public ImageList DropDownImageList
		{
			get
			{ 
				return _dropDownImageList;
			}
			set
			{
				// Only a real change triggers ReapplyTheme, which re-themes the pane and each of
				// its elements.
				if (_dropDownImageList != value)
				{
					// assign image list
					_dropDownImageList = value;
					ReapplyTheme();
				}
			}
		}

		#endregion

		#region C1Button Override

		/// <summary>
		/// Gets or sets the index of the image displayed on the button.
		/// </summary>
		[RelatedImageList("ImageList")]
		public new int ImageIndex
		{
			// Re-declared only to carry the RelatedImageList attribute; get and set forward to the
			// base property unchanged.
			get { return base.ImageIndex; }
			set { base.ImageIndex = value; }
		}

		/// <summary>
		/// Gets or sets the key of the image displayed on the button.
		/// </summary>
		[RelatedImageList("ImageList")]
		public new string ImageKey
		{
			get { return base.ImageKey; }
			set { base.ImageKey = value; }
		}
		#endregion

		#region DefaultItem

		/// <summary>
		/// Gets or sets the item that is reported as clicked when the button itself is clicked.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DropDownItem DefaultItem
		{
			get;
			set;
		}

		#endregion

		#region Events

		#region DropDownItemClicked
		/// <summary>
		/// Occurs when a <see cref="C1.Win.GaldaZo.DropDownItem"/> is clicked.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1SplitButton.DropDownItemClicked", "Occurs when a DropDownItem is clicked.")]
		public event DropDownItemClickedEventHandler DropDownItemClicked;

		/// <summary>
		/// Raises the <see cref="C1.Win.GaldaZo.C1SplitButton.DropDownItemClicked"/> event.
		/// </summary>
		/// <param name="e">A DropDownItemClickedEventArgs that contains the event data.</param>
		protected virtual void OnDropDownItemClicked(DropDownItemClickedEventArgs e)
		{
			if (DropDownItemClicked != null)
				DropDownItemClicked(this,e);
		}

		/// <summary>
		/// Gives code outside the class a way to report an item click; it goes through the virtual
		/// OnDropDownItemClicked so overrides see it too.
		/// </summary>
		internal void RaiseDropDownItemClicked(C1.Win.GaldaZo.DropDownItem clickedItem)
		{
			OnDropDownItemClicked(new DropDownItemClickedEventArgs(clickedItem));
		}
		#endregion

		#region DropDownClosed
		/// <summary>
		/// Occurs when the dropdown has been closed.
		/// </summary>
		[C1Category("DropDown")]
		[C1Description("C1SplitButton.DropDownClosed", "Occurs when the dropdown has been closed.")]
		public event DropDownClosedEventHandler DropDownClosed;

		/// <summary>
		/// Raises the <see cref="C1.Win.GaldaZo.C1SplitButton.DropDownClosed"/> event.
		/// </summary>
		/// <param name="e">A DropDownClosedEventArgs that contains the event data.</param>
		protected virtual void OnDropDownClosed(DropDownClosedEventArgs e)
		{
			// This removes the VisibleChanged handler that OnDropDownOpened adds; both make the
			// same DropDownForm check, so each subscription is paired with a removal as long as
			// Parent does not change between open and close.
			if (DropDownClosed != null)
				DropDownClosed(this, e);

			// Restore the parent form events
			if (this.Parent != null && this.Parent is DropDownForm)
				this.Parent.VisibleChanged -= new EventHandler(Parent_VisibleChanged);
		}
		#endregion

		#region DropDownOpened
		/// <summary>
		/// Occurs after the dropdown is opened.
		/// </summary>
		[C1Category("DropDown")]
		[C1Description("C1SplitButton.DropDownOpened", "Occurs after the dropdown is opened.")]
		public event EventHandler DropDownOpened;

        /// <summary>
        /// Raises the <see cref="C1.Win.GaldaZo.C1SplitButton.DropDownOpened"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnDropDownOpened(EventArgs e)
		{
			if (DropDownOpened != null)
				DropDownOpened(this, e);

            // hook the parent form events for close the dropdown in case the form is closed
			if (this.Parent != null && this.Parent is DropDownForm)
                this.Parent.VisibleChanged += new EventHandler(Parent_VisibleChanged);
        }

        /// <summary>
        /// Closes the popup whenever the hosting DropDownForm changes visibility; the ClosingUp
        /// check keeps a popup that is already closing from being asked to close again.
        /// </summary>
        void Parent_VisibleChanged(object sender, EventArgs e)
        {
            if (this._popupForm != null && !this._popupForm.ClosingUp)
                this._popupForm.ClosePopup();
        }
        #endregion

        #endregion

        #endregion

        #region ** implementation

        protected override void InitLayout()
		{
			base.InitLayout();
			// Forcing layout here runs OnLayout, which computes _dropDownButtonBounds before
			// painting or hit testing first uses it.
			this.PerformLayout();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				// Recomputes the arrow rectangle when the control is shown, so it matches the
				// current client size.
				this.PerformLayout();
			}
		}

		/// <summary>
		/// Widens the base preferred size so a 10-pixel margin, the arrow width, and the image and
		/// text all fit; the height is kept from the base. preferredWidth holds the image width and
		/// preferredHeight the measured text width. Example: arrow 16, image 16, text 40:
		/// ImageBeforeText gives 10 + 16 + 16 + 40 = 82, Overlay gives 10 + 16 + max(16, 40) = 66;
		/// with a base width of 100 the result is 100 in both cases.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			Size preferredSize = base.GetPreferredSize(proposedSize);
			int dropDownAddition = (10 + _dropDownButtonBounds.Width);
			int preferredWidth = (this.Image != null ? this.Image.Width : 0);
			int preferredHeight = (this.Text == "" ? 0 : TextRenderer.MeasureText(this.Text, this.Font).Width);
			switch (this.TextImageRelation)
			{
				case TextImageRelation.Overlay:
				case TextImageRelation.ImageAboveText:
				case TextImageRelation.TextAboveImage:
					dropDownAddition += Math.Max(preferredWidth, preferredHeight);
					break;
				case TextImageRelation.ImageBeforeText:
				case TextImageRelation.TextBeforeImage:
					dropDownAddition += preferredWidth + preferredHeight;
					break;
			}
			return new Size(Math.Max(preferredSize.Width, dropDownAddition), preferredSize.Height);
		}

		/// <summary>
		/// Gets the default <see cref="Size"/> of the control.
		/// </summary>
		protected override Size DefaultSize
		{
			get { return new Size(115, 23); }
		}

		/// <summary>
		/// Raises the create control event.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
		}

		/// <summary>
		/// Inherited from Control.
		/// </summary>
		/// <param name="mevent"></param>
		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			// _pressed drives the pressed look of the arrow in OnPaint; OnMouseUp and OnCloseUp
			// clear it.
			_pressed = true;
			base.OnMouseDown(mevent);

			// _dropDownHot reflects the last OnMouseMove, so a press over the arrow toggles the
			// popup on mouse down rather than waiting for the click.
			if (_dropDownHot)
			{
				ClickDropDown();
			}
		}

		/// <summary>
		/// Inherited from Control.
		/// </summary>
		/// <param name="mevent"></param>
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			_pressed = false;
			Invalidate();
			base.OnMouseUp(mevent);
		}

		/// <summary>
		/// Inherited from Control.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick(EventArgs e)
		{
			// A click on the arrow region raises neither Click nor the DefaultItem report, because
			// the press has already toggled the popup. On the main part, Click is raised first and
			// then, if DefaultItem is set, DropDownItemClicked for that item.
			if (!_dropDownHot)
			{
				base.OnClick(e);
				if (DefaultItem != null)
				{
					OnDropDownItemClicked(new DropDownItemClickedEventArgs(DefaultItem));
				}
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// Both hot flags are cleared here because OnMouseMove stops updating them once the
			// pointer has left the control.
			_dropDownHot = false;
			_buttonHot = false;
			base.OnMouseLeave(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			_buttonHot = true;
			base.OnMouseEnter(e);
		}

		/// <summary>
		/// Inherited from Control.
		/// </summary>
		/// <param name="mevent"></param>
		protected override void OnMouseMove(MouseEventArgs mevent)
		{
			// Hot tracking
			bool prev = _dropDownHot;
			// Only a change in hot state invalidates, and only the arrow rectangle is repainted,
			// which keeps repaints low while the pointer moves.
			_dropDownHot = _dropDownButtonBounds.Contains(mevent.Location);
			if (prev != _dropDownHot)
			{
				Invalidate(_dropDownButtonBounds);
			}

			// raise mouse move event.
			base.OnMouseMove(mevent);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// Bounds are computed only when a renderer exists; otherwise the previous rectangle
			// stays, and the initial all-zero rectangle contains no point, so the arrow never
			// becomes hot.
			if (VisualStyleRenderer != null)
			{
				if (this.RightToLeft != RightToLeft.Yes)
				{
					// Example: a 115 x 23 client area with an arrow width of 16 gives x = 115 - 16
					// - 2 = 97, y = 2, and a size of 16 x 19; in right-to-left layout the same
					// rectangle starts at x = 2.
					_dropDownButtonBounds = new Rectangle(
						ClientRectangle.Right - VisualStyleRenderer.DropDownButtonWidth - 2,
						2,
						VisualStyleRenderer.DropDownButtonWidth,
						ClientRectangle.Height - 4);
				}
				else
				{
					_dropDownButtonBounds = new Rectangle(
						ClientRectangle.Left + 2,
						2,
						VisualStyleRenderer.DropDownButtonWidth,
						ClientRectangle.Height - 4);
				}
			}
			base.OnLayout(levent);
		}

		/// <summary>
		/// Inherited from Control.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// System-styled buttons are painted natively and get their arrow in WndProc instead;
			// here DroppedDown forces the hot and pressed look while the popup is open.
			if (FlatStyle != FlatStyle.System)
			{
				VisualStyleRenderer.DrawDropDownPortion(e.Graphics,
					Theme[DropDownArrowState.Normal],
					_dropDownButtonBounds,
					(_buttonHot || Focused),
					_dropDownHot || DroppedDown,
					_pressed || DroppedDown,
					Enabled,
					RightToLeft == RightToLeft.Yes);
			}
		}

		/// <summary>
		/// Inherited from Control.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnVisualStyleChanged(EventArgs e)
		{
			base.OnVisualStyleChanged(e);
			// Clearing the cached theme makes the Theme getter rebuild it for the new style before
			// ReapplyTheme pushes it to the pane.
			_theme = null;
			this.ReapplyTheme();
		}

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			// Layout moves the arrow to the other side. The theme is discarded because
			// right-to-left is passed to InputTheme.GetTheme, while the cache check in Theme
			// compares only the visual style and would not notice this change.
			this.PerformLayout();
			_theme = null;
			this.ReapplyTheme();
		}

		/// <summary>
		/// Inherited from Control.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// F4 toggles the popup and marks the key handled. Alt+Up and Alt+Down act, and mark
			// the key handled, only when they change the state. Return and Escape close without
			// marking it handled, so later handlers still see them. KeyData includes modifiers, so
			// Shift+Return or Alt+F4 match none of these cases.
			switch (e.KeyData)
			{
				case Keys.Return:
				case Keys.Escape:
					DroppedDown = false;
					break;
				case Keys.F4:
					DroppedDown = !DroppedDown;
					e.Handled = true;
					break;
				case Keys.Up | Keys.Alt:
					if (DroppedDown)
					{
						DroppedDown = false;
						e.Handled = true;
					}
					break;
				case Keys.Down | Keys.Alt:
					if (!DroppedDown)
					{
						DroppedDown = true;
						e.Handled = true;
					}
					break;
			}
			base.OnKeyDown(e);
		}


		private void AdjustClientRect(ref Win32.RECT rcClient)
		{
			rcClient.right -= 24;
		}

		/// <summary>
		/// Draws the arrow straight onto the window handle after the native paint.
		/// </summary>
		private void PaintDropDownPart(Message m)
		{
			// The Graphics is taken from the window handle and disposed right after the single
			// draw.
			using (Graphics graphics = Graphics.FromHwnd(m.HWnd))
			VisualStyleRenderer.DrawDropDownPortion(graphics, 
				Theme[DropDownArrowState.Normal], 
				this._dropDownButtonBounds,
				this._buttonHot,
				this._dropDownHot,
				this._pressed,
				this.Enabled,
				this.RightToLeft == RightToLeft.Yes);
		}

		/// <summary>
		/// Inherited from Control.
		/// </summary>
		/// <param name="m"></param>
		protected override void WndProc(ref Message m)
		{
			// The base runs first, so the native paint is finished before the arrow is drawn over
			// it.
			base.WndProc(ref m);
			switch (m.Msg)
			{				
				case 0x000A: // WM_ENABLE
				case 0x000F: // WM_PAINT
				// Only System flat style uses this path; every other style draws the arrow in
				// OnPaint.
				if (this.FlatStyle == FlatStyle.System)
					{
						PaintDropDownPart(m);
					}
					break;
			}
		}

		#region DropDownPane

		internal XInputDropDownPane CreateDropDownPane()
		{
			// The pane is a menu pane that sees this control as its IDropDownController owner.
			return new XInputMenuPane(this);
		}
  
		internal virtual bool DropDownIsEmpty
		{
			get
			{
				// When this is true, DroppedDown opens nothing and keeps reading false.
				return _dropDownPane.GetElements().Count == 0;
			}
		}

		#endregion

		#region ** Drop Down Support

		#region HoldPressed
		internal bool InDesignMode
		{
			get { return base.DesignMode; }
		}

		internal override bool HoldPressed
		{
			get 
			{
				// The button keeps its pressed look for as long as the popup is open.
				return this.DroppedDown; 
			}
		}
		#endregion

		#region DroppedDown
		/// <summary>
		/// Gets or sets a value indicating whether the drop down portion
		/// of a <see cref="C1.Win.GaldaZo.C1SplitButton"/> control is currently dropped down.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DroppedDown
		{
			get
			{ 
				// Open means the popup exists and is visible, so a created but hidden popup reads
				// as closed.
				return (_popupForm != null && _popupForm.Visible);
			}
			set  
			{
				if (value != DroppedDown)
				{
					// Opening requires the control to be enabled and visible; otherwise a true
					// request does nothing. The popup form is created on the first opening and
					// reused afterwards until DestroyPopupForm discards it.
					if (value && Enabled && this.Visible)
					{
						if (_popupForm == null)
						{
							_popupForm = new MenuPopupForm(this);
							if (_popupForm == null)
								return;
						}
						if (_popupForm.IsDisposed)
							return;
						OnDroppingDown();
						if (!DropDownIsEmpty)
						{
							// the theme should be applied before hookup to the X-View
							HookupPaneElements();

							// Every element is given its host popup before the popup applies its
							// theme and opens.
							_popupForm.ApplyTheme();
							// in RibbonEditor in DropDown mode the control should freeze it's hiding 
							if (this.Parent != null && this.Parent is DropDownForm)
								((DropDownForm)this.Parent)._freeze = true;
							// The parent DropDownForm's _freeze flag is raised only for the
							// duration of OpenPopup and lowered as soon as it returns.
							_popupForm.OpenPopup();
							// restore it
							if (this.Parent != null && this.Parent is DropDownForm)
								((DropDownForm)this.Parent)._freeze = false;
						}
					}
					else 
					{
						// A close request is ignored while the popup is already closing up, so
						// ClosePopup is not re-entered.
						if ((_popupForm != null) && !_popupForm.ClosingUp)
							_popupForm.ClosePopup();
					}
				}
			}
		}

		private void HookupPaneElements()
		{
			// Gives each pane element a reference to the popup hosting it; the cast assumes every
			// element is an XInputElement and throws otherwise.
			C1.Framework.ElementList itemList = _dropDownPane.GetElements();
			
			for (int i = 0; i < itemList.Count; ++i)
				((XInputElement) itemList[i]).HostPopupForm = _popupForm;
		}

		private void UnhookPaneElements()
		{
			C1.Framework.ElementList itemList = _dropDownPane.GetElements();
			
			for (int i = 0; i < itemList.Count; ++i)
				((XInputElement) itemList[i]).HostPopupForm = null;
		}

		#endregion

		#region Handle popup forms
		/// <summary>
		/// Virtual hook called just before the empty-pane check and the opening; it does nothing
		/// here.
		/// </summary>
		internal virtual void OnDroppingDown()
		{
		}
		
		internal virtual void OnDroppedDown()
		{
			// Reached through IDropDownController.OnDroppedDown; it raises DropDownOpened, which
			// also hooks a DropDownForm parent.
			MenuPopupForm.UpdateDropDownTick();
			OnDropDownOpened(new EventArgs());
		}

		internal virtual void OnCloseUp()
		{
			MenuPopupForm.UpdateDropDownTick();
			// The UTC tick stored here is the value ClickDropDown compares against; _pressed is
			// reset after the closed event so the arrow stops drawing pressed.
			_closeUpTick = DateTime.UtcNow.Ticks;
			OnDropDownClosed(new DropDownClosedEventArgs(true));
			this._pressed = false;
		}
		#endregion

		#region ClickDropDown
		internal virtual void ClickDropDown()
		{
			// A press while the popup is open closes it; a press while it is closed opens it
			// unless the last close-up was too recent. Example: closed at tick T, a press at T +
			// 400,000 does nothing, while one at T + 2,000,000 opens the popup.
			if (DroppedDown)
			{
				DroppedDown = false;
				return;
			}

			// reopen the popup only if it was not closed up within the last 0.1 second
			if (DateTime.UtcNow.Ticks - _closeUpTick > 1000000)
				DroppedDown = true;
		}
		#endregion

		#endregion

		#region ** Drop Down Support

		#region XInputDropDownPane

		#region DropDownPane

		internal void ReapplyTheme()
		{
			// UpdatingSuppressed returns false, so each call pushes the current Theme to the pane,
			// which sets its style and padding and themes each element.
			if (!UpdatingSuppressed)
				_dropDownPane.ApplyTheme(Theme);
		}

		#endregion

		#region UpdatingSuppressed

		internal bool UpdatingSuppressed
		{
			get
			{
				return false; 					
			}
		}

		#endregion

		#region IDropDownController Members

		bool IDropDownController.Initializing
		{
			get { return false; }
		}

		bool IDropDownController.IsEnabled
		{
			get { return this.Enabled; }
		}
		
		Font IDropDownController.Font
		{
			get { return Font; }
		}

		#region Node

		XInputDropDownPane INode.DropDownPane
		{
			get { return _dropDownPane; }
		}

		/// <summary>
		/// DropDownItemCollection calls this after every insert, remove, set and clear, so the
		/// pane's elements are re-themed whenever the item list changes.
		/// </summary>
		void INode.Refresh()
		{
			ReapplyTheme();
		}

		/// <summary>
		/// The collection edits this list directly, which is how the Items entries reach the pane.
		/// </summary>
		ElementList INode.GetElements()
		{
			return _dropDownPane.GetElements();
		}

		#endregion

		#region StayHotOnCloseUp

		bool IDropDownController.StayHotOnCloseUp
		{
			get { return _stayHotOnCloseUp; }
			set { _stayHotOnCloseUp = value; }
		}

		#endregion 

		bool IDropDownController.ClosingUp
		{
			get { return _closingUp; }
			set { _closingUp = value; }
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
			get {return this;}
		}

		bool IDropDownController.StickPopupToSideBorder
		{
			get { return false; }
		}

		#endregion 

		#endregion

		#region IDropDownSite Members

		Control ISplitButton.Control
		{
			get { return this;}
		}

		bool ISplitButton.DesignMode
		{
			get { return this.DesignMode; }
		}

		bool ISplitButton.UpdatingSuppressed
		{
			get { return this.UpdatingSuppressed; }
		}

		InputTheme Theme
		{
			get
			{

				// A new InputTheme is fetched when none is cached or the base visual style differs
				// from the one it was built for; the right-to-left setting is captured only when
				// it is built.
				if (_theme == null || _themeStyle != VisualStyleBaseStyle)
				{
					_theme= InputTheme.GetTheme(VisualStyleBaseStyle, RightToLeft == RightToLeft.Yes);
					_themeStyle = VisualStyleBaseStyle;
				}

                return _theme;
			}
		}

		InputTheme ISplitButton.Theme
		{
			get { return Theme; }
		}

		bool ISplitButton.RightToLeft
		{
			get { return this.RightToLeft == RightToLeft.Yes; }
		}
		#endregion		

		#endregion

		#region Recreating ImageList handles and Detaching
		private void ImageListRecreateHandle(object sender, EventArgs e)
		{
			ReapplyTheme();
		}

		private void DetachImageList(object sender, EventArgs e)
		{
			if (_imageList != null)
			{
				_imageList.RecreateHandle-= new EventHandler(ImageListRecreateHandle);
				_imageList.Disposed	-= new EventHandler(DetachImageList);
				_imageList = null;
			}
		}
		#endregion

		#region apply theme
        /// <summary>
        /// Theme lookups in OnThemeChanged are built on RootPath, for example RootPath +
        /// "SubMenu\\Padding".
        /// </summary>
        protected internal override string DefaultThemeRootPath
        {
            get
            {
                return "GaldaZo\\C1SplitButton\\";
            }
        }


        #region Apply style from theme

        void ApplyContainerStyle(C1ThemeProxy themeProxy, C1.Framework.Style style, string path)
        {
            C1.Framework.Style t = style.Clone();
            C1FrameworkHelper.ApplyStyle(themeProxy, t, path); 

            // Copy style properties, which are specified in theme 
            style.BackBrush = t.BackBrush;
            style.BackColor = t.BackColor;
            style.BackColor2 = t.BackColor2;
            style.BackImage = t.BackImage;
            style.BackImageAlignment = t.BackImageAlignment;
            style.BackImageScaling = t.BackImageScaling;
            style.GammaCorrection = t.GammaCorrection;
            style.GradientBlend = t.GradientBlend;
            style.GradientCenter = t.GradientCenter;
            style.GradientInterpolationColors = t.GradientInterpolationColors;
            style.GradientMode = t.GradientMode;
            style.Padding = t.Padding;
        }

        /// <summary>
        /// Starts from a new, empty Style rather than a clone, so any property the theme leaves
        /// unset is written back with that Style's default and replaces the earlier value. The fore
        /// color goes to both the item style and the text style; the font changes only when the
        /// theme supplies one.
        /// </summary>
        void ApplyItemStyle(C1ThemeProxy themeProxy, C1.Framework.Style style, C1.Framework.Style styleText, string path, Font itemFont)
        {
            C1.Framework.Style t = new C1.Framework.Style();
            C1FrameworkHelper.ApplyStyle(themeProxy, t, path);

            // Copy style properties, which are specified in theme 
            style.BackBrush = t.BackBrush;
            style.BackColor = t.BackColor;
            style.BackColor2 = t.BackColor2;
            style.BackImage = t.BackImage;
            style.BackImageAlignment= t.BackImageAlignment;
            style.BackImageScaling = t.BackImageScaling;
            style.Border = t.Border;
            style.BorderBrush = t.BorderBrush;
            style.BorderColor = t.BorderColor;
            style.BorderEdges = t.BorderEdges;
            style.Corners = t.Corners;
            if (itemFont != null)
            {
              styleText.Font = itemFont;
            }
            styleText.ForeColor = t.ForeColor;
            
            style.ForeColor = t.ForeColor;
            style.GammaCorrection = t.GammaCorrection;
            style.GradientBlend = t.GradientBlend;
            style.GradientCenter = t.GradientCenter;
            style.GradientInterpolationColors = t.GradientInterpolationColors;
            style.GradientMode = t.GradientMode;
            style.Padding = t.Padding;
        }

        #endregion

		internal override void OnThemeChanged(C1ThemeProxy themeProxy)
		{
            // Only keys present in the theme override the submenu settings; a missing key leaves
            // the current Theme value as it is. The item font is read once and used for all four
            // item states.
            if (themeProxy != null)
            {
                Font itemFont = null;
                if (themeProxy.HasValue(RootPath + "SubMenu\\Item\\Font"))
                {
                    itemFont = themeProxy.GetFont(RootPath + "SubMenu\\Item\\Font");
                }
                if (themeProxy.HasValue(RootPath + "SubMenu\\PopupBackColor"))
                {
                    Theme.PopupBackColor = themeProxy.GetColor(RootPath + "SubMenu\\PopupBackColor");
                }

                if (themeProxy.HasValue(RootPath + "SubMenu\\BorderColor"))
                {
                    Theme.SubmenuBorderColor = themeProxy.GetColor(RootPath + "SubMenu\\BorderColor");
                }
                if (themeProxy.HasValue(RootPath + "SubMenu\\ImageBar\\Width"))
                {
                    Theme.SubmenuImageBarWidth = themeProxy.GetInt(RootPath + "SubMenu\\ImageBar\\Width");
                }
                if (themeProxy.HasValue(RootPath + "SubMenu\\ImageBar\\BackColor"))
                {
                    Theme.SubmenuImageBarBackColor = themeProxy.GetColor(RootPath + "SubMenu\\ImageBar\\BackColor");
                }
                if (themeProxy.HasValue(RootPath + "SubMenu\\ImageBar\\SeparatorColor"))
                {
                    Theme.SubmenuImageBarSeparatorColor = themeProxy.GetColor(RootPath + "SubMenu\\ImageBar\\SeparatorColor");
                }
                if (themeProxy.HasValue(RootPath + "SubMenu\\Padding"))
                {
                    Theme.SubmenuPadding = themeProxy.GetThickness(RootPath + "SubMenu\\Padding"); 
                }
                // The Hot, Pressed and Disabled styles are created as clones of the base item and
                // text styles when missing, so ApplyItemStyle never receives null; the clones are
                // made before the base styles are themed below.
                if (Theme[MenuStyles.ItemInner].Hot == null)
                {
                    Theme[MenuStyles.ItemInner].Hot = (C1.Framework.Style)Theme[MenuStyles.ItemInner].Clone();
                }
                if (Theme[MenuStyles.ItemInner].Pressed == null)
                {
                    Theme[MenuStyles.ItemInner].Pressed = (C1.Framework.Style)Theme[MenuStyles.ItemInner].Clone();
                }
                if (Theme[MenuStyles.ItemInner].Disabled == null)
                {
                    Theme[MenuStyles.ItemInner].Disabled = (C1.Framework.Style)Theme[MenuStyles.ItemInner].Clone();
                }
                if (Theme[CoreStyles.InnerText].Hot == null)
                {
                    Theme[CoreStyles.InnerText].Hot = (C1.Framework.Style)Theme[CoreStyles.InnerText].Clone();
                }
                if (Theme[CoreStyles.InnerText].Pressed == null)
                {
                    Theme[CoreStyles.InnerText].Pressed = (C1.Framework.Style)Theme[CoreStyles.InnerText].Clone();
                }
                if (Theme[CoreStyles.InnerText].Disabled == null)
                {
                    Theme[CoreStyles.InnerText].Disabled = (C1.Framework.Style)Theme[CoreStyles.InnerText].Clone();
                }

                Theme.MenuPopupBackground = null;

                ApplyItemStyle(themeProxy, Theme[MenuStyles.ItemInner], Theme[CoreStyles.InnerText], RootPath + "SubMenu\\Item\\Default", itemFont);
                ApplyItemStyle(themeProxy, Theme[MenuStyles.ItemInner].Hot, Theme[CoreStyles.InnerText].Hot, RootPath + "SubMenu\\Item\\Hot", itemFont);
                // The Pressed styles take their values from the HotPressed theme key.
                ApplyItemStyle(themeProxy, Theme[MenuStyles.ItemInner].Pressed, Theme[CoreStyles.InnerText].Pressed, RootPath + "SubMenu\\Item\\HotPressed", itemFont);
                ApplyItemStyle(themeProxy, Theme[MenuStyles.ItemInner].Disabled, Theme[CoreStyles.InnerText].Disabled, RootPath + "SubMenu\\Item\\Disabled", itemFont);

                // apply theme
                ReapplyTheme();
            }
		}
		#endregion

		#endregion

		#region Private/Internal

		#region SplitButton resources

		private bool _closingUp;
		private bool _stayHotOnCloseUp;
		private bool _buttonHot;
		private bool _dropDownHot;
		private bool _pressed;
		private DropDownItemCollection _items;
		private Image _dropDownImage;
		/// <summary>
		/// UTC ticks of the last close-up; it is 0 until the first close, so the first opening is
		/// never delayed.
		/// </summary>
		private long _closeUpTick;
		/// <summary>
		/// Client-coordinate rectangle of the arrow, set in OnLayout and used for hit testing and
		/// painting.
		/// </summary>
		private Rectangle _dropDownButtonBounds;
        private ImageList _imageList = null;
		/// <summary>
		/// Created on demand in DroppedDown and released by DestroyPopupForm.
		/// </summary>
		private BasePopupForm _popupForm;
		private XInputDropDownPane _dropDownPane;
        #endregion

        #region state

        /// <summary>
        /// Cache read through Theme; setting it to null forces a rebuild on the next access.
        /// </summary>
        private InputTheme _theme;
        private VisualStyle _themeStyle;
        private ImageList _dropDownImageList = null;
        #endregion

        #endregion
    }
}
