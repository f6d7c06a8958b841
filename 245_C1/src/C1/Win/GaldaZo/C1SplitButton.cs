using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Automation.Provider;
using C1.Framework;
using C1.Util.Win;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;
using Automation = System.Windows.Automation;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents Windows split button control.
	/// </summary>
	[LicenseProvider(typeof(C1LicenseProvider))]
	[Designer(typeof(C1SplitButtonDesigner))]
	[ToolboxBitmap(typeof(C1.Win.GaldaZo.C1Button), "C1SplitButton.png")]
	[C1Description("C1SplitButton", "Represents a composite button control supporting drop-down item list.")]
	[DefaultProperty("Items")]
	public class C1SplitButton : C1Button, ISplitButton, IDropDownController, INode, IRootPathHost, IThemeHost
	{
		private const int WM_ENABLE = 0x000A;

		bool _closingUp = false;
		bool _stayHotOnCloseUp = false;
		bool _buttonHot = false;
		bool _dropDownHot = false;
		bool _pressed = false;
		long _closeUpTick = 0;
		DropDownItemCollection _items = null;
		Image _dropDownImage = null;
		Rectangle _dropDownButtonBounds = Rectangle.Empty;
		ImageList _imageList = null;
		DropDownForm2 _popupForm = null;
		DropDownScrollPanel _dropDownPane = null;
		SplitButtonTheme _theme;
		VisualStyle _themeStyle;
		ImageList _dropDownImageList;
		SplitButtonProvider _splitButtonUiaElement;

		// Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1SplitButton"/> class.
		/// </summary>
		public C1SplitButton()
		{
			this.Initialize();
		}


		// Initialize button
		private void Initialize()
		{
			// initialize fields
			_dropDownPane = CreateDropDownPane();
			this.DoubleBuffered = true;
			ItemStyle = new DropDownItemStyle();
			ItemStyle.PropertyChanged += new PropertyChangedEventHandler(ItemStyle_PropertyChanged);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="C1Button"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// <b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// IsDisposed is checked before the base dispose runs, so the cleanup below
			// runs only while that flag is still false.
			if (disposing)
			{
				if (!this.IsDisposed)
				{
					DestroyPopupForm();
					_dropDownPane.ReleaseChildren();
					_dropDownPane = null;
					if (_theme != null)
						_theme.Dispose();
					if (_splitButtonUiaElement != null)
						_splitButtonUiaElement.Unsubscribe();
				}
			}

			base.Dispose(disposing);
		}

		internal void DestroyPopupForm()
		{
			if (_popupForm != null)
			{
				// The content element is detached before the form is disposed, so the pane is not
				// disposed along with the form.
				_popupForm.ContentView.Element = null;
				_popupForm.Dispose();
				_popupForm = null;
			}
		}

		/// <summary>
		/// Gets or sets the style of <see cref="DropDownItem"/> components on this button.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitButton.ItemStyle", "The style of DropDownItem components on this button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DropDownItemStyle ItemStyle { get; private set; }

		// this methods supports shadow property serialization
		/// <summary>
		/// This method is following design time requirement and should not ordinary be used in source code.
		/// </summary>
		/// <returns><see langword="true"/> if the <see cref="ItemStyle"/> property should be serialized.</returns>
		protected bool ShouldSerializeItemStyle()
		{
			return ItemStyle.ShouldSerialize();
		}

		/// <summary>
		/// Calling the <see cref="ResetItemStyle"/> is equivalent to setting the <see cref="ItemStyle"/> property to <see langword="null"/>.
		/// </summary>
		protected void ResetItemStyle()
		{
			ItemStyle.Reset();
		}

		private void ItemStyle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Theme has to be recreated
			Theme = null;
		}

		/// <summary>
		/// Gets or sets the collection of drop down items on this button.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1SplitButton.Items", "Gets the collection of drop down items on this button.")]
		[Editor(typeof(DropDownItemsEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DropDownItemCollection Items
		{
			get
			{
				if (_items == null)
					_items = new DropDownItemCollection(this);
				return _items;
			}
		}

		/// <summary>
		/// Usefull in design-time to gets or sets the current or default drop-down image.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image DropDownImage
		{
			get { return _dropDownImage; }
			set { 
				_dropDownImage = value; 
			}
		}

		/// <summary>
		/// Gets or sets the image list to use for drop-down screens images.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1SplitButton.DropDownImageList", "The ImageList to get the images to display in the drop down items.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(null)]
		public ImageList DropDownImageList
		{
			get
			{
				return _dropDownImageList;
			}
			set
			{
				if (_dropDownImageList != value)
				{
					_dropDownImageList = value;
					ReapplyTheme();
				}
			}
		}

        /// <summary>
        /// Usefull in development to easily perform mass applying of images.
        /// </summary>
        [RelatedImageList("ImageList")]
		public new int ImageIndex
		{
			get
			{
				return base.ImageIndex;
			}
			set
			{
				base.ImageIndex = value;
			}
		}

		/// <summary>
		/// Usefull in development to easily perform mass applying of images.
		/// </summary>
		[RelatedImageList("ImageList")]
		public new string ImageKey
		{
			get
			{
				return base.ImageKey;
			}
			set
			{
				base.ImageKey = value;
			}
		}

		/// <summary>
		/// Usefull in design-time to gets or sets the current or default drop-down image.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DropDownItem DefaultItem
		{
			get;
			set;
		}

		/// <summary>
		/// Occurs when a <see cref="DropDownItem"/> is clicked.
		/// </summary>
		[C1Description("C1SplitButton.DropDownItemClicked", "Occurs when a DropDownItem is clicked.")]
		[C1Category("Behavior")]
		public event DropDownItemClickedEventHandler DropDownItemClicked;

		/// <summary>
		/// Raises the <see cref="DropDownItemClicked"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DropDownItemClickedEventArgs"/> that contains the event data.</param>
		protected virtual void OnDropDownItemClicked(DropDownItemClickedEventArgs e)
		{
			if (DropDownItemClicked != null)
			{
				DropDownItemClicked(this, e);
			}
		}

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
		/// Fires the <see cref="DropDownClosed"/> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnDropDownClosed(DropDownClosedEventArgs e)
		{
			if (DropDownClosed != null)
				DropDownClosed(this, e);

			DropDownForm dropdownForm = FindForm() as DropDownForm;
			if (dropdownForm != null)
				dropdownForm.VisibleChanged -= new EventHandler(Parent_VisibleChanged);
		}
		
		/// <summary>
		/// Occurs after the dropdown is opened.
		/// </summary>
		[C1Description("C1SplitButton.DropDownOpened", "Occurs after the dropdown is opened.")]
		[C1Category("DropDown")]
		public event EventHandler DropDownOpened;

		/// <summary>
		/// Fires the <see cref="DropDownOpened"/> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnDropDownOpened(EventArgs e)
		{
			if (DropDownOpened != null)
				DropDownOpened(this, e);

			DropDownForm dropdownForm = FindForm() as DropDownForm;
			if (dropdownForm != null)
				dropdownForm.VisibleChanged += new EventHandler(Parent_VisibleChanged);
		}

		private void Parent_VisibleChanged(object sender, EventArgs e)
		{
			// EN: Happens due to Combo and DropDown can be a part of top/bottom of complex Parent window which is getting visible, not activated/focused.
			if (_popupForm != null && !_popupForm.IsClosing)
				_popupForm.CloseSelf();
		}
		#region Calendar/Button behaviour overrides

		/// <summary>
		/// Allows child controls to perform post-creation initialization.
		/// </summary>
		protected override void InitLayout()
		{
			base.InitLayout();
			PerformLayout();
		}

		/// <summary>
		/// Raises the <see cref="ControlBase.VisibleChanged" /> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				PerformLayout();
			}
		}

		/// <summary>
		/// Retrieves the size of a rectangular area into which a control can be fitted.
		/// </summary>
		/// <param name="proposedSize">The custom-sized <see cref="Size"/> to be compared to the control's default size.</param>
		/// <returns>An ordered pair of type <see cref="Size"/> representing the width and height of a rectangle.</returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			Size baseSize = base.GetPreferredSize(proposedSize);
			// The preferred width is 10 plus the arrow width plus the content width, and it never
			// goes below the base width. Example: arrow 16, image 16, text 40, image beside text
			// gives 10 + 16 + 16 + 40 = 82. Image above text gives 10 + 16 + max(16, 40) = 66.
			int dropDownSynthWidth = 10 + _dropDownButtonBounds.Width;
			int imageWidth = Image == null ? 0 : Image.Width;
			int textWidth = Text == "" ? 0 : TextRenderer.MeasureText(Text, Font).Width;
			switch (TextImageRelation)
			{
				case TextImageRelation.Overlay:
				case TextImageRelation.ImageAboveText:
				case TextImageRelation.TextAboveImage:
					dropDownSynthWidth += Math.Max(imageWidth, textWidth);
					break;
				default:
					dropDownSynthWidth += imageWidth + textWidth;
					break;
			}
			return new Size(Math.Max(baseSize.Width, dropDownSynthWidth), baseSize.Height);
		}

		/// <summary>
		/// Gets the default size.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size(115, 23);
			}
		}

		/// <summary>
		/// Raises the CreateControl event.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseDown"/> event. 
		/// </summary>
		/// <param name="mevent">An <see cref="System.Windows.Forms.MouseEventArgs"/> containing the event data.</param>
		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			_pressed = true;
			base.OnMouseDown(mevent);
			// A press over the arrow part opens or closes the list on mouse down rather than on
			// click. OnClick then skips the main action for that press.
			if (_dropDownHot)
			{
				ClickDropDown();
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseUp"/> event. 
		/// </summary>
		/// <param name="mevent">An <see cref="System.Windows.Forms.MouseEventArgs"/> containing the event data.</param>
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			_pressed = false;
			Invalidate();
			base.OnMouseUp(mevent);
		}

		/// <summary>
		/// Raises the <see cref="Control.Click" />event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs" /> containing event data.</param>
		protected override void OnClick(EventArgs e)
		{
			// The main Click and the DefaultItem event fire only when the pointer is not over the
			// arrow part. When DefaultItem is null, only the plain Click is raised.
			if (!_dropDownHot)
			{
				base.OnClick(e);
				if (DefaultItem != null)
					OnDropDownItemClicked(new DropDownItemClickedEventArgs(DefaultItem));
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseLeave"/> event. 
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> containing the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			_dropDownHot = false;
			_buttonHot = false;
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseEnter"/> event. 
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> containing the event data.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			_buttonHot = true;
			base.OnMouseEnter(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseMove"/> event. 
		/// </summary>
		/// <param name="mevent">An <see cref="System.Windows.Forms.MouseEventArgs"/> containing the event data.</param>
		protected override void OnMouseMove(MouseEventArgs mevent)
		{
			bool prevState = _dropDownHot;
			// Arrow hot state comes from hit-testing the cached arrow bounds. Only that area is
			// repainted, and only when the state changes.
			_dropDownHot = _dropDownButtonBounds.Contains(mevent.Location);
			if (prevState != _dropDownHot)
			{
				Invalidate(_dropDownButtonBounds);
			}
			base.OnMouseMove(mevent);
		}

		/// <summary>
		/// Raises the <see cref="Control.Layout"/> event. 
		/// </summary>
		/// <param name="levent">Contains event data.</param>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			// The arrow bounds are recomputed only when a renderer exists, and they keep their old
			// value otherwise. Example: width 115, arrow width 16, left-to-right gives x = 115 -
			// 16 - 2 = 97, y = 2, height = 23 - 4 = 19. Right-to-left places the arrow at x = 2.
			if (VisualStyleRenderer != null)
			{
				// RightToLeft?
				if (RightToLeft != RightToLeft.Yes)
					_dropDownButtonBounds = new Rectangle(ClientRectangle.Right - VisualStyleRenderer.DropDownButtonWidth - 2, 2, VisualStyleRenderer.DropDownButtonWidth, ClientRectangle.Height - 4);
				else
					_dropDownButtonBounds = new Rectangle(ClientRectangle.Left + 2, 2, VisualStyleRenderer.DropDownButtonWidth, ClientRectangle.Height - 4);
			}
			base.OnLayout(levent);
		}

		/// <summary>
		/// Raises the <see cref="Control.Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.PaintEventArgs"/> that contains the event data</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (FlatStyle != FlatStyle.System)
				VisualStyleRenderer.DrawDropDownSplitButton(e.Graphics,
					Theme[DropDownArrowState.Normal],
					_dropDownButtonBounds,
					_buttonHot || Focused,
					_dropDownHot || DroppedDown,
					_pressed || DroppedDown,
					Enabled,
					RightToLeft == RightToLeft.Yes);
		}

		/// <summary>
		/// Raises the <see cref="Control.VisualStyleChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnVisualStyleChanged(EventArgs e)
		{
			base.OnVisualStyleChanged(e);
			Theme = null;
		}

		/// <summary>
		/// Raises the <see cref="Control.RightToLeftChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			// Right-to-left moves the arrow to the other edge, so layout is redone. The theme is
			// dropped so it is rebuilt with the new direction.
			PerformLayout();
			Theme = null;
		}

		/// <summary>
		/// Raises the KeyDown event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.Modifiers == Keys.None)
			{
				switch (e.KeyCode)
				{
					case Keys.Return:
						DroppedDown = false;
						break;
					case Keys.Escape:
						DroppedDown = false;
						break;
					case Keys.F4:
						DroppedDown = !DroppedDown;
						e.Handled = true;
						break;
				}
			}
			else if (e.Modifiers == Keys.Alt)
			{
				if (DroppedDown)
				{
					if (e.KeyCode == Keys.Up)
					{
						DroppedDown = false;
						e.Handled = true;
					}
				}
				else if (e.KeyCode == Keys.Down)
				{
					DroppedDown = true;
					e.Handled = true;
				}
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.FontChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			if (_popupForm != null)
				_popupForm.Font = Font;
		}

		#endregion

		private void AdjustClientRect(ref Win32.RECT rcClient)
		{
			// Reserves 24 pixels on the right, a 2-pixel gap plus 22 for the arrow part.
			rcClient.right -= 2 + 22;
		}

		// this method is used part in WndProc methods
		// EN: perform paint of DropDownButtonPart
		private void PaintDropDownPart(Message m)
		{
			using (Graphics graphics = Graphics.FromHwnd(m.HWnd))
			VisualStyleRenderer.DrawDropDownSplitButton(graphics,
				Theme[DropDownArrowState.Normal],
				_dropDownButtonBounds,
				_buttonHot,
				_dropDownHot,
				_pressed,
				this.Enabled,
				this.RightToLeft == RightToLeft.Yes);
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows <see cref="Message"/> to process.</param>
		protected override void WndProc(ref Message m)
		{
			// The base handler runs first, so the system-style drop-down part is drawn over
			// whatever the base painted. In the other order the base paint would cover the arrow
			// part.
			base.WndProc(ref m);

			switch (m.Msg)
			{
				case WM_ENABLE:
				case (int)Win32.WM.WM_PAINT:
					// With FlatStyle.System the native button paints itself and OnPaint does not
					// draw the split part, so the arrow is drawn here after WM_PAINT and
					// WM_ENABLE.
					if (this.FlatStyle == FlatStyle.System)
						PaintDropDownPart(m);
					break;

				case (int)Win32.WM.WM_GETOBJECT:
					// Supplies the UI Automation provider only for the root object id (-25) and
					// only at run time. Any other object id keeps the result the base handler set.
					if ((int)m.LParam != -25/*UiaRootObjectId*/ || DesignMode)
						break;
					m.Result = AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, this.UiaElement);
					break;
			}
		}

		/// <summary>
		/// Gets value indicating that <see cref="DroppedDown"/> property should be processed before actual invocation of <see cref="ProcessMessage"/> method.
		/// </summary>
		public override bool PreProcessMessage(ref System.Windows.Forms.Message m)
		{
			// EN: needed to process F4
			if (m.Msg == (int)Win32.WM.WM_KEYDOWN
				&& Control.ModifierKeys == Keys.None
				&& (int)m.WParam == (int)Keys.F4)
			{
				// plese keep a care on state of DroppedDown
				DroppedDown = !DroppedDown;
				return true;
			}
			return base.PreProcessMessage(ref m);
		}

		/// <summary>
		/// Creates the <see cref="DropDownScrollPanel"/> instance.
		/// </summary>
		/// <returns>Output shadow instance.</returns>
		internal DropDownScrollPanel CreateDropDownPane()
		{
			return new DropDownPanel2(this);
		}

		/// <summary>
		/// Creates the <see cref="DropDownForm2"/> instance.
		/// </summary>
		/// <returns>Output shadow instance.</returns>
		internal DropDownForm2 CreatePopupForm()
		{
			return new MenuPopupForm(this);
		}

		internal virtual bool DropDownIsEmpty
		{
			get { return _dropDownPane.GetContentChildren().Count == 0; }
		}

		internal Rectangle DropDownButtonBounds
		{
			get { return _dropDownButtonBounds; }
		}

		/// <summary>
		/// Gets refreshed <see cref="InDesignMode"/> value.
		/// </summary>
		internal bool InDesignMode
		{
			get { return DesignMode; }
		}

		internal override bool HoldPressed
		{
			get { return DroppedDown; }
		}

		#region DropDown support

		/// <summary>
		/// Gets or sets whether the drop-down opened.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool DroppedDown
		{
			get
			{
				return _popupForm != null && _popupForm.Visible;
			}
			set
			{
				if (value != DroppedDown)
				{
					// Opens only when the control is both enabled and visible. Otherwise, a
					// request to open falls through to the close branch, which does nothing if no
					// popup exists or it is already closing.
					if (value && Enabled && Visible)
					{
						if (_popupForm == null)
						{
							_popupForm = this.CreatePopupForm();
							// Returns without opening if no popup form can be made. The popup form
							// is created lazily and then reused for later openings.
							if (_popupForm == null)
								return;
						}
						// A disposed popup form is never recreated here. DestroyPopupForm must
						// clear _popupForm before the list can open again.
						if (_popupForm.IsDisposed)
							return;
						OnDroppingDown();
						// Builds no popup when the pane has no content children, so an empty item
						// list never shows a window and OnDroppedDown is not reached.
						if (!DropDownIsEmpty)
						{
							// Items get their owning popup before the theme is applied and the
							// popup is shown.
							HookupPaneElements();
							_popupForm.ApplyTheme();
							var dropdownForm = FindForm() as DropDownForm;
							// focusingParent is set only while ShowPopup runs, when this button
							// sits inside a DropDownForm. It is cleared afterward.
							if (dropdownForm != null)
								dropdownForm.focusingParent = true;
							_popupForm.ShowPopup();
							if (dropdownForm != null)
								dropdownForm.focusingParent = false;
						}
					}
					else if (_popupForm != null && !_popupForm.IsClosing)
						_popupForm.CloseSelf();
				}
			}
		}

		private void HookupPaneElements()
		{
			ElementList elements = _dropDownPane.GetContentChildren();
			for (int i = 0; i < elements.Count; i++)
				((DropDownItemElementBase)elements[i]).AttachedPopup = _popupForm;
		}

		private void UnhookPaneElements()
		{
			ElementList elements = _dropDownPane.GetContentChildren();
			for (int i = 0; i < elements.Count; i++)
				((DropDownItemElementBase)elements[i]).AttachedPopup = null;
		}

		internal virtual void OnDroppingDown()
		{
		}

		internal virtual void OnDroppedDown()
		{
			MenuPopupForm.MarkActivity();
			OnDropDownOpened(EventArgs.Empty);
		}

		internal virtual void OnCloseUp()
		{
			MenuPopupForm.MarkActivity();
			// Stamps the close-up time in UTC ticks for the reopen guard in ClickDropDown. Each
			// tick is 100 ns, so 1,000,000 ticks is 100 ms.
			_closeUpTick = DateTime.UtcNow.Ticks;
			OnDropDownClosed(new DropDownClosedEventArgs(true));
			_pressed = false;
		}

		internal virtual void ClickDropDown()
		{
			if (DroppedDown)
			{
				DroppedDown = false;
				return;
			}

			// Workaround to skip accidental opening while close up current drop-down (mouse down, mouse up, dropdown visible after frame delay)
			if (DateTime.UtcNow.Ticks - _closeUpTick > 1000000L)
				DroppedDown = true;
		}

		/// <summary>
		/// Applies <see cref="Theme"/> once again to <see cref="DropDownScrollPanel"/> elements.
		/// </summary>
		internal void ReapplyTheme()
		{
			if (!UpdatingSuppressed)
			{
				_dropDownPane.ApplyStyle(Theme);
			}
		}

		internal bool UpdatingSuppressed
		{
			get { return false; }
		}

		bool IDropDownController.Initializing
		{
			get
			{
				return false;
			}
		}

		bool IDropDownController.IsEnabled
		{
			get
			{
				return Enabled;
			}
		}

		Font IDropDownController.Font
		{
			get
			{
				return Font;
			}
		}

		DropDownScrollPanel INode.DropDownPane
		{
			get
			{
				return _dropDownPane;
			}
		}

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
			get { return this; }
		}

		#endregion

		#region ISplitButton members

		bool IDropDownController.StickPopupToSideBorder
		{
			get { return false; }
		}

		void INode.Refresh()
		{
			ReapplyTheme();
		}

		ElementList INode.GetElements()
		{
			return _dropDownPane.GetContentChildren();
		}

		Control ISplitButton.Control
		{
			get { return this; }
		}

		bool ISplitButton.DesignMode
		{
			get { return DesignMode; }
		}

		bool ISplitButton.UpdatingSuppressed
		{
			get { return false; }
		}


		// ImageListRecreateHandle is called when the ImageList.HandleCreated event is raised.
		private void ImageListRecreateHandle(object sender, EventArgs e)
		{
			ReapplyTheme();
		}

		// DetachImageList is called when the ImageList.Disposed event is raised.
		private void DetachImageList(object sender, EventArgs e)
		{
			if (_imageList != null)
			{
				_imageList.RecreateHandle -= new EventHandler(ImageListRecreateHandle);
				_imageList.Disposed -= new EventHandler(DetachImageList);
				_imageList = null;
			}
		}

		#endregion

		#region Theme support

		private SplitButtonTheme Theme
		{
			get
			{
				// The theme is built lazily and rebuilt whenever the base visual style differs
				// from the one it was built for. Setting it to null forces a rebuild on next use.
				if (_theme == null || _themeStyle != VisualStyleBaseStyle)
				{
					_theme = SplitButtonTheme.Create(VisualStyleBaseStyle, RightToLeft == RightToLeft.Yes, ItemStyle);
					_themeStyle = VisualStyleBaseStyle;
				}
				return _theme;
			}
			set
			{
				if (_theme != value)
				{
					// The previous theme is disposed before it is replaced. Setting the same
					// instance again does nothing.
					if (_theme != null)
						_theme.Dispose();
					_theme = value;
					ReapplyTheme();
				}
			}
		}

		SplitButtonTheme ISplitButton.Theme
		{
			get
			{
				return Theme;
			}
		}

		bool ISplitButton.RightToLeft
		{
			get
			{
				return RightToLeft == RightToLeft.Yes;
			}
		}
		#endregion

		internal MenuPopupForm PopupForm
		{
			get
			{
				return _popupForm as MenuPopupForm;
			}
		}

		#region Accessibility support

		internal SplitButtonProvider SplitButtonUia
		{
			get
			{
				// The provider is created once and reused, but Subscribe is called on every
				// access. Dispose calls Unsubscribe only if the provider was created.
				if (_splitButtonUiaElement == null)
					_splitButtonUiaElement = new SplitButtonProvider(this);
				_splitButtonUiaElement.Subscribe();
				return _splitButtonUiaElement;
			}
		}

		/// <summary>
		/// Gets the UIAutomation element for this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override IRawElementProviderSimple UiaElement
		{
			get { return this.SplitButtonUia; }
		}

		/// <summary>
		/// Overrides the base class method to prevent the MSAA default accessibility elements from creating.
		/// A specific win32 window cannot support both MSAA and UIAutomation elements on a WM_GETOBJECT message (before Windows 7).
		/// </summary>
		/// <returns>Specific C1SplitButton implementation doesn't support MSAA.</returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return null;
		}
		#endregion

		#region Visual styles support

		/// <summary>
		/// Root path to current Classic <see cref="C1SplitButton"/> theme.
		/// </summary>
		protected internal override string DefaultThemeRootPath
		{
			get
			{
				return @"GaldaZoLegacy\C1SplitButton\";
			}
		}

		void ApplyContainerStyle(ThemeProxy themeProxy, C1.Framework.Style style, string path)
		{
			// Loads into a clone so unrelated values of the target style keep their current
			// values. Only the listed background, gradient and padding values are copied back.
			C1.Framework.Style tmpStyle = style.Clone();
			ThemeStyleLoader.LoadStyle(themeProxy, tmpStyle, path);
			// but Margins don't clone:
			style.BackBrush = tmpStyle.BackBrush;
			style.BackColor = tmpStyle.BackColor;
			style.BackColor2 = tmpStyle.BackColor2;
			style.BackImage = tmpStyle.BackImage;
			style.BackImageAlignment = tmpStyle.BackImageAlignment;
			style.BackImageScaling = tmpStyle.BackImageScaling;
			style.GammaCorrection = tmpStyle.GammaCorrection;
			style.GradientBlend = tmpStyle.GradientBlend;
			style.GradientCenter = tmpStyle.GradientCenter;
			style.GradientInterpolationColors = tmpStyle.GradientInterpolationColors;
			style.GradientMode = tmpStyle.GradientMode;
			style.Padding = tmpStyle.Padding;
		}

		void ApplyItemStyle(ThemeProxy themeProxy, C1.Framework.Style style, C1.Framework.Style styleText, string path, Font itemFont)
		{
			C1.Framework.Style tmpStyle = new C1.Framework.Style();
			ThemeStyleLoader.LoadStyle(themeProxy, tmpStyle, path);
			// but Margins don't clone:
			style.BackBrush = tmpStyle.BackBrush;
			style.BackColor = tmpStyle.BackColor;
			style.BackColor2 = tmpStyle.BackColor2;
			style.BackImage = tmpStyle.BackImage;
			style.BackImageAlignment = tmpStyle.BackImageAlignment;
			style.BackImageScaling = tmpStyle.BackImageScaling;
			style.Border = tmpStyle.Border;
			style.BorderBrush = tmpStyle.BorderBrush;
			style.BorderColor = tmpStyle.BorderColor;
			style.BorderEdges = tmpStyle.BorderEdges;
			style.Corners = tmpStyle.Corners;
			// The theme font is applied only when the theme defines one. Otherwise the text style
			// keeps its current font.
			if (itemFont != null)
				styleText.Font = itemFont;
			styleText.ForeColor = tmpStyle.ForeColor;
			style.ForeColor = tmpStyle.ForeColor;
			style.GammaCorrection = tmpStyle.GammaCorrection;
			style.GradientBlend = tmpStyle.GradientBlend;
			style.GradientCenter = tmpStyle.GradientCenter;
			style.GradientInterpolationColors = tmpStyle.GradientInterpolationColors;
			style.GradientMode = tmpStyle.GradientMode;
			style.Padding = tmpStyle.Padding;
		}

		void ApplyArrowStyle(ThemeProxy themeProxy, C1.Framework.Style style, string path)
		{
			C1.Framework.Style tmpStyle = new C1.Framework.Style();
			ThemeStyleLoader.LoadStyle(themeProxy, tmpStyle, path);
			// but Margins don't clone:
			style.BackBrush = tmpStyle.BackBrush;
			style.BackColor = tmpStyle.BackColor;
			style.BackColor2 = tmpStyle.BackColor2;
			style.Border = tmpStyle.Border;
			style.BorderBrush = tmpStyle.BorderBrush;
			style.BorderColor = tmpStyle.BorderColor;
			style.BorderEdges = tmpStyle.BorderEdges;
			style.Corners = tmpStyle.Corners;
			// style.BackImage - it assigned later
			// Padding and Margins are not supported
			style.ForeColor = tmpStyle.ForeColor;
			style.GammaCorrection = tmpStyle.GammaCorrection;
			style.GradientBlend = tmpStyle.GradientBlend;
			style.GradientCenter = tmpStyle.GradientCenter;
			style.GradientInterpolationColors = tmpStyle.GradientInterpolationColors;
			style.GradientMode = tmpStyle.GradientMode;
		}

		internal override void OnThemeChanged(ThemeProxy themeProxy)
		{
			// A null proxy means no theme is active, so the theme is dropped and rebuilt from
			// defaults. Otherwise each value is overridden only if the theme defines it.
			if (themeProxy != null)
			{
				Font itemFont = null;
				if (themeProxy.HasValue(RootPath + @"SubMenu\Item\Font"))
					itemFont = themeProxy.GetFont(RootPath + @"SubMenu\Item\Font");

				if (themeProxy.HasValue(RootPath + @"SubMenu\PopupBackColor"))
					Theme.ThemeBackColor = themeProxy.GetColor(RootPath + @"SubMenu\PopupBackColor");
				if (themeProxy.HasValue(RootPath + @"SubMenu\BorderColor"))
					Theme.PressedColor = themeProxy.GetColor(RootPath + @"SubMenu\BorderColor");
				if (themeProxy.HasValue(RootPath + @"SubMenu\ImageBar\Width"))
					Theme.ImageOffset = themeProxy.GetInt(RootPath + @"SubMenu\ImageBar\Width");
				if (themeProxy.HasValue(RootPath + @"SubMenu\ImageBar\BackColor"))
					Theme.OuterBorderColor = themeProxy.GetColor(RootPath + @"SubMenu\ImageBar\BackColor");
				if (themeProxy.HasValue(RootPath + @"SubMenu\ImageBar\SeparatorColor"))
					Theme.HighlightColor = themeProxy.GetColor(RootPath + @"SubMenu\ImageBar\SeparatorColor");
				if (themeProxy.HasValue(RootPath + @"SubMenu\Padding"))
					Theme.ContentPadding = themeProxy.GetThickness(RootPath + @"SubMenu\Padding");
				if (themeProxy.HasValue(RootPath + @"SubMenu\Item\Margins"))
					Theme.BorderThickness = (Thickness)themeProxy.GetThickness(RootPath + @"SubMenu\Item\Margins");

				// Hot, Pressed and Disabled state styles are seeded from the default style when
				// missing. ApplyItemStyle writes into each of them and would fail on a null.
				if (Theme[MenuStyles.ItemInner].Hot == null)
					Theme[MenuStyles.ItemInner].Hot = Theme[MenuStyles.ItemInner].Clone();
				if (Theme[MenuStyles.ItemInner].Pressed == null)
					Theme[MenuStyles.ItemInner].Pressed = Theme[MenuStyles.ItemInner].Clone();
				if (Theme[MenuStyles.ItemInner].Disabled == null)
					Theme[MenuStyles.ItemInner].Disabled = Theme[MenuStyles.ItemInner].Clone();

				if (Theme[CoreStyles.InnerText].Hot == null)
					Theme[CoreStyles.InnerText].Hot = Theme[CoreStyles.InnerText].Clone();
				if (Theme[CoreStyles.InnerText].Pressed == null)
					Theme[CoreStyles.InnerText].Pressed = Theme[CoreStyles.InnerText].Clone();
				if (Theme[CoreStyles.InnerText].Disabled == null)
					Theme[CoreStyles.InnerText].Disabled = Theme[CoreStyles.InnerText].Clone();

				Theme.MiscPopupImage = null;
				ApplyItemStyle(themeProxy, Theme[MenuStyles.ItemInner], Theme[CoreStyles.InnerText], RootPath + @"SubMenu\Item\Default", itemFont);
				ApplyItemStyle(themeProxy, Theme[MenuStyles.ItemInner].Hot, Theme[CoreStyles.InnerText].Hot, RootPath + @"SubMenu\Item\Hot", itemFont);
				ApplyItemStyle(themeProxy, Theme[MenuStyles.ItemInner].Pressed, Theme[CoreStyles.InnerText].Pressed, RootPath + @"SubMenu\Item\HotPressed", itemFont);
				ApplyItemStyle(themeProxy, Theme[MenuStyles.ItemInner].Disabled, Theme[CoreStyles.InnerText].Disabled, RootPath + @"SubMenu\Item\Disabled", itemFont);

				// arrows
				C1.Framework.Style arrow = Theme[MenuStyles.ArrowUp];
				ApplyArrowStyle(themeProxy, arrow, RootPath + @"SubMenu\ScrollArrow\Default");
				ApplyArrowStyle(themeProxy, arrow.Hot, RootPath + @"SubMenu\ScrollArrow\Hot");
				ApplyArrowStyle(themeProxy, arrow.Pressed, RootPath + @"SubMenu\ScrollArrow\HotPressed");
				ApplyArrowStyle(themeProxy, arrow.Disabled, RootPath + @"SubMenu\ScrollArrow\Disabled");
				// A tinted arrow image is generated only for a real fore color. A transparent or
				// empty color leaves the back image unchanged.
				if ((arrow.ForeColor != Color.Transparent) && (arrow.ForeColor != Color.Empty))
					arrow.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowUpImage, arrow.ForeColor, false);
				if ((arrow.Hot.ForeColor != Color.Transparent) && (arrow.Hot.ForeColor != Color.Empty))
					arrow.Hot.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowUpImage, arrow.Hot.ForeColor, false);
				if ((arrow.Pressed.ForeColor != Color.Transparent) && (arrow.Pressed.ForeColor != Color.Empty))
					arrow.Pressed.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowUpImage, arrow.Pressed.ForeColor, false);
				if ((arrow.Disabled.ForeColor != Color.Transparent) && (arrow.Disabled.ForeColor != Color.Empty))
					arrow.Disabled.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowUpImage, arrow.Disabled.ForeColor, false);
				arrow = Theme[MenuStyles.ArrowDown];
				ApplyArrowStyle(themeProxy, arrow, RootPath + @"SubMenu\ScrollArrow\Default");
				ApplyArrowStyle(themeProxy, arrow.Hot, RootPath + @"SubMenu\ScrollArrow\Hot");
				ApplyArrowStyle(themeProxy, arrow.Pressed, RootPath + @"SubMenu\ScrollArrow\HotPressed");
				ApplyArrowStyle(themeProxy, arrow.Disabled, RootPath + @"SubMenu\ScrollArrow\Disabled");
				if ((arrow.ForeColor != Color.Transparent) && (arrow.ForeColor != Color.Empty))
					arrow.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowDownImage, arrow.ForeColor, false);
				if ((arrow.Hot.ForeColor != Color.Transparent) && (arrow.Hot.ForeColor != Color.Empty))
					arrow.Hot.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowDownImage, arrow.Hot.ForeColor, false);
				if ((arrow.Pressed.ForeColor != Color.Transparent) && (arrow.Pressed.ForeColor != Color.Empty))
					arrow.Pressed.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowDownImage, arrow.Pressed.ForeColor, false);
				if ((arrow.Disabled.ForeColor != Color.Transparent) && (arrow.Disabled.ForeColor != Color.Empty))
					arrow.Disabled.BackImage = Theme.ImageTinter.GetImage(Theme.ArrowDownImage, arrow.Disabled.ForeColor, false);

				// The pane elements are restyled once after all theme values are set.
				ReapplyTheme();
			}
			else
				Theme = null;
		}

		#endregion
	}
}
