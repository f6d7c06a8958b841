using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Ribbon;

#region NClass BackstagePane
/// <summary>
/// Represents the contents of a backstage window.
/// </summary>
class RibbonBackstagePane : XRibbonDropDownPane
{
	#region Ctors and Inits
	internal RibbonBackstagePane(RibbonDropDown dropDown) : base(dropDown)
	{
		this.dropDown = dropDown;

		// The top row docks the left column, then the caption as fill, then the window buttons.
		// The fill child is placed between the two fixed sides.
		ButtonForm = new DockPanel();
		ButtonFormColumn = new RowPanel();
		captionPanel = new CaptionTextPanel(dropDown);

		windowButtons = new WindowButtonsElement(dropDown.RibbonItem);

		ButtonForm.AddChild(ButtonFormColumn, DockStyle.Left);
		ButtonForm.AddChild(captionPanel, DockStyle.Fill);
		ButtonForm.AddChild(windowButtons, DockStyle.Right);

		ButtonList = new BackstageSidePanel(16);
		ButtonList.AppButton.Click += new EventHandler(OnButtonFormClick);

		emptyPane = new ColumnPanel();

		// ButtonList must be added first so it stays at index 0. ShowItem swaps only the child at
		// index 1.
		PageAggregator = new DockPanel();
		PageAggregator.HitTestable = true;
		PageAggregator.AddChild(ButtonList, DockStyle.Left);
		PageAggregator.AddChild(emptyPane, DockStyle.Fill);

		RightPane = new ScrollHostPanel();
		RightPane.ScrolledElement = PageAggregator;

		Children.Add(ButtonForm);
		Children.Add(RightPane);
		// PaneWidth is set last because its setter calls UpdateSize, which needs ButtonList and
		// ButtonFormColumn to exist already.
		PaneWidth = 150;
	}
	#endregion

	private RibbonDropDown dropDown;

	#region Object Model
	internal bool AppButtonEnabled
	{
		get
		{
			return ButtonList.AppButton.Enabled;
		}
		set
		{
			ButtonList.AppButton.Enabled = value;
		}
	}

	internal int PaneWidth
	{
		get { return this.paneWidth; }
		set
		{
			if (this.paneWidth != value)
			{
				this.paneWidth = value;
				UpdateSize();
			}
		}
	}

	internal BackstageItem SelectedItem
	{
		get
		{
			// A selected item that reports p_b is dropped here, so any later read returns null.
			if (selectedItem != null && selectedItem.p_b)
			{
				this.selectedItem = null;
			}
			return this.selectedItem;
		}
	}

	internal ButtonElement AppButton
	{
		get { return ButtonList.AppButton; }
	}

	internal WindowButtonsElement CaptionButtonPanel
	{
		get { return windowButtons; }
	}

	internal StackPanel LeftItemsPanel
	{
		get { return this.ButtonList.LeftPane; }
	}

	internal StackPanel LeftBottomItemsPanel
	{
		get { return this.ButtonList.LeftBottomPane; }
	}

	internal RowPanel CaptionPanel
	{
		get { return this.captionPanel; }
	}

	#endregion

	#region Methods

	/// <summary>
	/// Scrolls the content so that the element becomes visible.
	/// </summary>
	/// <param name="element">The element to bring into view.</param>
	/// <returns>True if the vertical scroll position has changed.</returns>
	internal bool ScrollItemIntoView(Element element)
	{
		var content = this.RightPane.ScrollContent;
		int oldY = content.ScrollOffset.Y;
		content.ScrollIntoView(element);
		if (oldY != content.ScrollOffset.Y)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sets which item is shown on the backstage screen.
	/// </summary>
	/// <param name="item">The item to show. If null, then nothing is selected</param>
	internal void ShowItem(BackstageItem item)
	{
		this.selectedItem = item;

		//unselect other items
		DeselectOthers(item);

		// SelectedItem is read here rather than item, so an item that reports p_b is treated as no
		// selection and the empty pane is shown instead.
		if (SelectedItem != null)
		{
			emptyPane.Visible = false;
			this.PageAggregator.Children.Remove(emptyPane);
			// PageAggregator keeps ButtonList at index 0, and the fill child is always at index 1.
			// Removing it first ensures only one page is docked at a time.
			if (PageAggregator.Children.Count > 1)
			{
				PageAggregator.Children.RemoveAt(1);
			}

			PageAggregator.AddChild(item.p_c, DockStyle.Fill);
			return;
		}

		if (PageAggregator.Children.Count > 1)
		{
			PageAggregator.Children.RemoveAt(1);
		}

		PageAggregator.AddChild(emptyPane, DockStyle.Fill);
		emptyPane.Visible = true;
	}

	/// <summary>
	/// Determines whether the element is the caption panel of the backstage pane.
	/// </summary>
	/// <param name="element">The element to check for</param>
	/// <returns>True if element is the caption panel</returns>
	internal bool IsCaptionPanel(Element element)
	{
		RowPanel panel = element as CaptionTextPanel;
		if (panel != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies the form window state to the caption buttons.
	/// </summary>
	internal void ApplyWindowState(FormWindowState state)
	{
		windowButtons.SetWindowState(state);
	}

	#endregion

	#region Layout Methods

	public override void Layout(Graphics g)
	{
		if (!IsDirty) return;

		// The top-left column tracks the side panel plus the horizontal scroll offset, so it lines
		// up with the side list as the content scrolls sideways.
		this.ButtonFormColumn.Width = this.ButtonList.Width +
							this.RightPane.ScrollContent.ScrollOffset.X;

		UpdateSize();

		this.SizeToParent();

		this.LayoutChildren(g);

		SetDirty(false);
	}

	protected override void LayoutChildren(Graphics g)
	{
		Size maxSize = Size.Empty;
		if (ButtonForm.Visible)
		{
			ButtonForm.Layout(g);
			maxSize.Height += ButtonForm.Height;
			maxSize.Width = Math.Max(maxSize.Width, ButtonForm.Width);
		}

		Rectangle bounds;
		if (RightPane.Visible)
		{
			RightPane.SetDirty();
			RightPane.Layout(g);
			// The content is at least as tall as the side list and at least as wide as the side
			// list plus the page's minimum width. Anything smaller scrolls.
			int min2 = ButtonList.GetRequiredHeight();

			if (SelectedItem != null && SelectedItem.p_d != null)
			{
				RightPane.ContentSize = new Size(
					 ButtonList.Width + selectedItem.p_d.MinimumSize.Width,
					 Math.Max(selectedItem.p_d.MinimumSize.Height, min2)
				);
			}
			else
			{
				RightPane.ContentSize = new Size(
					 ButtonList.Width, min2
				);
			}

			// The pane is laid out a second time because ContentSize is only known after the first
			// pass.
			RightPane.SetDirty();
			RightPane.ScrollContent.SetDirty();
			RightPane.Layout(g);

			maxSize.Width = Math.Max(maxSize.Width, RightPane.Width);
			maxSize.Height = Math.Max(maxSize.Height, RightPane.Height);
		}

		this.SizeToContent(g, false, maxSize);
		bounds = ContentBounds;
		if (ButtonForm.Visible)
		{
			var topBarbounds = bounds;

			// The title row never takes more than the available height, and the right pane gets
			// whatever is left below it.
			int height = Math.Min(ButtonForm.Height, bounds.Height);
			topBarbounds.Height = height;
			bounds.Y += height;
			bounds.Height -= height;
			ButtonForm.SetBounds(g, topBarbounds);
		}

		if (RightPane.Visible)
		{
			RightPane.SetBounds(g, bounds);
		}
	}

	internal override ArrayList GetPaneElements()
	{
		return new ArrayList() { ButtonList.AppButton, ButtonList.LeftPane, ButtonList.LeftBottomPane };
	}

	internal override ElementList GetItemList(ItemListType type)
	{
		switch (type)
		{
			case ItemListType.Items:
				return ButtonList.LeftPane.Children;
			case ItemListType.ExtraItems:
				return ButtonList.LeftBottomPane.Children;
		}
		// Any other list type has no backing list here and returns null.
		return null;
	}

	protected override bool UpdateStyle(DynamicStyle style, Element element)
	{
		XStyleSet xProvider = (XStyleSet)style.Owner;
		var r = xProvider.p_b;
		switch (style.Name)
		{
			case "TopArea":
				style.BackBrushProvider = r.BrushSet.m_b(StyleBrush.FormBackstageTitle);
				return true;

			case "LeftTopPane":
				style.BackBrushProvider = r.BrushSet.m_b(StyleBrush.BackstageTopPanelBackground);
				return true;

			case "LeftPane":
				style.BackBrushProvider = r.BrushSet.m_b(StyleBrush.AppMenuBackground);
				return true;

			case "RightPane":
				style.BackBrushProvider = r.BrushSet.m_b(StyleBrush.TabBackground2);
				return true;

			case "AppPaneButton":
				if (element.IsHot)
				{
					style.BackBrushProvider = r.BrushSet.m_b(StyleBrush.AppMenuHotItem);
				}
				else if (((IAppMenuItem)element).p_l)
				{
					style.BackBrushProvider = r.BrushSet.m_b(StyleBrush.AppMenuPressedItem);
				}
				else
				{
					style.BackBrushProvider = r.BrushSet.m_b(StyleBrush.AppMenuBackground);
				}
				return true;

			case "AppButtonText":
				style.ForeColor = r.ColorSet[StyleColor.AppMenuItemText];
				return true;

		}
		return false;
	}

	internal override void ApplyStyleSet(XStyleSet provider)
	{
		var r = provider.p_b;

		this.Style = provider[XBackStageViewStyles.BackstageView];

		//properties of the left list
		ButtonList.Style = provider[XBackStageViewStyles.LeftPane];
		ButtonList.LeftPane.Style = provider[XBackStageViewStyles.LeftPane];
		foreach (object item in ButtonList.LeftPane.Children)
		{
			XRibbonElement el = item as XRibbonElement;
			if (el != null)
			{
				el.m_ay(provider);
			}
		}
		ButtonList.LeftBottomPane.Style = provider[XBackStageViewStyles.LeftPane];
		foreach (object item in ButtonList.LeftBottomPane.Children)
		{
			XRibbonElement el = item as XRibbonElement;
			if (el != null)
			{
				el.m_ay(provider);
			}
		}

		//properties of the top bar
		ButtonForm.Style = provider[XBackStageViewStyles.TopArea];
		// A value of -1 appears to let the top area size itself from its style. The app button
		// below uses the same value.
		ButtonForm.Height = -1;

		//Properties of the right component
		emptyPane.Style = provider[XBackStageViewStyles.RightPane];

		ButtonFormColumn.Style = provider[XBackStageViewStyles.LeftTopPane];

		//properties of the backstage button
		AppMenuButton btn = ButtonList.AppButton;
		btn.Style = provider[XBackStageViewStyles.AppPaneButton];
		btn.Width = btn.Height = -1;

		//ribbon icon on the top
		C1Ribbon ribbon = dropDown.p_u.p_b;
		// The previous image is disposed before it is replaced on every theme change. A clone is
		// used so the shared ImageUtil image is never disposed or flipped.
		ButtonList.AppButtonImage.Image?.Dispose();
		Image image;
		// A light text color selects one icon variant, and a dark one selects the other, so the
		// icon contrasts with the theme.
		if (WinUtil.IsLightColor(r.ColorSet[StyleColor.AppMenuItemText]))
		{
			image = (Image)ImageUtil.b.Clone();
		}
		else
		{
			image = (Image)ImageUtil.c.Clone();
		}
		if (this.RightToLeft)
		{
			image.RotateFlip(RotateFlipType.RotateNoneFlipX);
		}

		Bitmap bitmap = (Bitmap)image;
		((Control)ribbon)?.ScaleBitmapLogicalToDevice(ref bitmap);
		ButtonList.AppButtonImage.Image = bitmap;

		//top UI buttons
		C1RibbonForm f = (C1RibbonForm)ribbon.p_l;
		// Without a ribbon form there are no window buttons to mirror, so the caption and the
		// buttons are hidden.
		if (f != null)
		{
			captionPanel.Visible = true;
			windowButtons.Visible = true;
			windowButtons.SetButtonStates(f.HelpButton,
				f.MinimizeButton.p_a, f.MinimizeButton.p_b,
				f.MaximizeButton.p_a, f.MaximizeButton.p_b,
				f.CloseButton.p_a, f.CloseButton.p_b);

			windowButtons.m_ay(provider);
		}
		else
		{
			captionPanel.Visible = false;
			windowButtons.Visible = false;
		}
	}

	#endregion

	#region Helpers

	/// <summary>
	/// Invoked to rescale the constants when Form dpi has changed
	/// </summary>
	protected override void RescaleConstantsForDpi(int oldDpi, int newDpi)
	{
		base.RescaleConstantsForDpi(oldDpi, newDpi);
		UpdateSize();
	}

	private void UpdateSize()
	{
		// PaneWidth is in logical units. At 144 DPI the default of 150 becomes 225 device pixels.
		// This runs again on every DPI change.
		ButtonFormColumn.Width = this.ButtonList.Width =
			((ISupportDpi)base.p_a).LogicalToDeviceUnits(PaneWidth);
	}

	/// <summary>
	/// Sets which elements are selected on the button panel
	/// </summary>
	private void DeselectOthers(BackstageItem item)
	{
		// Both lists are cleared because an item can sit in either one. Passing null deselects
		// everything.
		foreach (var el in ButtonList.LeftPane.Children)
		{
			var loi = el as BackstageItem;
			if (loi != null && loi != item)
			{
				loi.p_j.Selected = false;
			}
		}

		foreach (var el in ButtonList.LeftBottomPane.Children)
		{
			var loi = el as BackstageItem;
			if (loi != null && loi != item)
			{
				loi.p_j.Selected = false;
			}
		}
	}

	private void OnButtonFormClick(object sender, EventArgs e)
	{
		// Clicking the app button closes the backstage view.
		dropDown.IsDroppedDown = false;
		dropDown.m_c();
	}

	private DockPanel ButtonForm;
	private RowPanel ButtonFormColumn;

	private CaptionTextPanel captionPanel;
	private WindowButtonsElement windowButtons;

	private BackstageSidePanel ButtonList;
	private StackPanel emptyPane;
	private ScrollHostPanel RightPane;
	private DockPanel PageAggregator;

	private BackstageItem selectedItem;

	private int paneWidth;

	#endregion

	#region Children
	private class ScrollHostPanel : BasePanel
	{
		private bool alwaysShowScrollBars;
		private System.Windows.Forms.ScrollBars scrollBarMode = System.Windows.Forms.ScrollBars.Both;
		private int buttonSize = -1;

		/// <summary>
		/// Creates a new instance of ScrollHostPanel class.
		/// </summary>
		public ScrollHostPanel(Style style) : base(style)
		{
			Children.Add(new ScrollContentPanel());
			Children.Add(new ScrollBarElement(false));
			Children.Add(new ScrollBarElement(true));
			ScrollContent.ScrollPositionChanged2 += new EventHandler(OnContentScrollPositionChanged);
			VerticalScrollBar.ValueChanged += new EventHandler(OnScrollBarValueChanged);
			HorizontalScrollBar.ValueChanged += new EventHandler(OnScrollBarValueChanged);
		}

		/// <summary>
		/// Creates a new instance of ScrollHostPanel class.
		/// </summary>
		public ScrollHostPanel() : this(null)
		{
		}

		/// <summary>
		/// Gets or sets the content size.
		/// </summary>
		public System.Drawing.Size ContentSize
		{
			get
			{
				return ScrollContent.ContentSize;
			}
			set
			{
				ScrollContent.ContentSize = value;
			}
		}

		/// <summary>
		/// Gets or sets which scroll bars should appear in the container.
		/// </summary>
		public System.Windows.Forms.ScrollBars ScrollBarMode
		{
			get
			{
				return scrollBarMode;
			}
			set
			{
				if (scrollBarMode != value)
				{
					scrollBarMode = value;
					SetDirty();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the scroll bars should always be visible.
		/// </summary>
		public bool AlwaysShowScrollBars
		{
			get
			{
				return this.alwaysShowScrollBars;
			}
			set
			{
				if (this.alwaysShowScrollBars != value)
				{
					this.alwaysShowScrollBars = value;
					SetDirty();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the button size of scroll bars.
		/// </summary>
		public int ScrollButtonSize
		{
			get
			{
				return buttonSize;
			}
			set
			{
				if (buttonSize != value)
				{
					buttonSize = value;
					SetDirty();
				}
			}
		}

		public ScrollContentPanel ScrollContent
		{
			get
			{
				return this.Children[0] as ScrollContentPanel;
			}
		}

		/// <summary>
		/// Gets or sets the content element.
		/// </summary>
		public Element ScrolledElement
		{
			get
			{
				return ScrollContent.ScrollTarget;
			}
			set
			{
				ScrollContent.ScrollTarget = value;
			}
		}

		/// <summary>
		/// Gets the vertical scroll bar.
		/// </summary>
		public ScrollBarElement VerticalScrollBar
		{
			get
			{
				return this.Children[1] as ScrollBarElement;
			}
		}

		/// <summary>
		/// Gets the horizontal scroll bar.
		/// </summary>
		public ScrollBarElement HorizontalScrollBar
		{
			get
			{
				return this.Children[2] as ScrollBarElement;
			}
		}

		/// <summary>
		/// Layout the element on to graphics.
		/// </summary>
		/// <param name="g">The graphics to draw on.</param>
		public override void Layout(Graphics g)
		{
			if (!IsDirty) { return; }
			Element mbutton = ScrollContent;
			ScrollBarElement sbInnerVert = VerticalScrollBar;
			ScrollBarElement sbInnerHor = HorizontalScrollBar;

			sbInnerHor.ButtonSize = sbInnerVert.ButtonSize = buttonSize;
			bool leftToRight = base.RightToLeft;

			//measure the inner container
			SetSize(200, 200);
			mbutton.Layout(g);

			//the desired size of the container
			Size containerSize = Size.Empty;
			if (ScrolledElement != null)
			{
				containerSize = ScrolledElement.Size;
				Size maxSizeAvaliable = new Size(Parent.Width,
								  Parent.Height - this.Children[0].Height);

				//Let it grow as large as the parent
				Size desiredSize = new Size(
					 Math.Min(containerSize.Width, Parent.Width),
					 Math.Min(containerSize.Height, maxSizeAvaliable.Height));

				if (AutoSize)
				{
					Rectangle expSize = new Rectangle(Point.Empty, desiredSize);
					expSize = RenderStyle.Inflate(expSize);
					SetSizeToContent(expSize.Width, expSize.Height, false);
				}
			}

			// Bar thickness follows the system metric at the current DPI, times the zoom factor,
			// rounded to the nearest pixel.
			sbInnerVert.SetWidth((int)
		   (C1.Win.Util.DpiHelper.GetVerticalScrollBarWidth(GetDeviceDPI()) *
		   sbInnerVert.ZoomFactor + 0.5f));
			sbInnerHor.SetHeight((int)
		   (C1.Win.Util.DpiHelper.GetHorizontalScrollBarHeight(GetDeviceDPI()) *
		   sbInnerHor.ZoomFactor + 0.5f));

			//get horizontal scroll variables
			bool vertBarVisible = false;
			var bounds = base.ContentBounds;

			if (ScrollBarMode == System.Windows.Forms.ScrollBars.Both ||
				 ScrollBarMode == System.Windows.Forms.ScrollBars.Vertical)
			{
				// First pass: the vertical bar shows if the content is taller than the view, or if
				// it is forced. Its width then narrows the view before the horizontal check.
				vertBarVisible = containerSize.Height > bounds.Height || alwaysShowScrollBars;
			}

			if (vertBarVisible)
			{
				if (leftToRight) { bounds.X += sbInnerVert.Width; }
				bounds.Width -= sbInnerVert.Width;
			}

			sbInnerVert.Visible = vertBarVisible;
			sbInnerVert.Enabled = containerSize.Height > bounds.Height;

			//get vert scroll variables
			bool horzBarVisible = false;
			if (ScrollBarMode == System.Windows.Forms.ScrollBars.Both ||
				 ScrollBarMode == System.Windows.Forms.ScrollBars.Horizontal)
			{
				horzBarVisible = containerSize.Width > bounds.Width || alwaysShowScrollBars;
			}

			if (horzBarVisible)
			{
				bounds.Height -= sbInnerHor.Height;
				// The horizontal bar takes away height, which can make the content overflow
				// vertically. In Both mode the vertical bar is then added afterwards, so the two
				// bars settle in a single pass.
				if (!vertBarVisible && containerSize.Height > bounds.Height &&
					 ScrollBarMode == System.Windows.Forms.ScrollBars.Both)
				{
					if (leftToRight) { bounds.X += sbInnerVert.Width; }
					bounds.Width -= sbInnerVert.Width;
					sbInnerVert.Visible = true;
					sbInnerVert.Enabled = true;
				}
			}

			sbInnerHor.Visible = horzBarVisible;
			sbInnerHor.Enabled = containerSize.Width > bounds.Width;

			//set locations
			mbutton.Location = bounds.Location;
			mbutton.Size = bounds.Size;

			sbInnerVert.Height = bounds.Height;
			if (!leftToRight)
			{
				sbInnerVert.Location =
					 new Point(bounds.Right, bounds.Y);
			}
			else
			{
				sbInnerVert.Location =
					new Point(bounds.X - sbInnerVert.Width, bounds.Y);
			}
			sbInnerHor.Width = bounds.Width;
			sbInnerHor.Location =
				new Point(bounds.X, bounds.Bottom);

			// Each bar's maximum is the overflow in pixels, clamped at zero. For example, content
			// 800 high in a view 600 high gives a maximum of 200.
			sbInnerVert.Maximum = Math.Max(0, containerSize.Height - bounds.Height);
			sbInnerHor.Maximum = Math.Max(0, containerSize.Width - bounds.Width);

			foreach (Element child in Children)
			{
				child.Layout(g);
			}

			SetDirty(false);
		}

		private void OnContentScrollPositionChanged(object sender, EventArgs e)
		{
			Point location = ScrollContent.ScrollOffset;

			// The content offset is negative while bar values are positive, so the sign flips each
			// way. These two handlers keep the bar and the content in step.
			HorizontalScrollBar.Value = -location.X;
			VerticalScrollBar.Value = -location.Y;
		}

		private void OnScrollBarValueChanged(object sender, EventArgs e)
		{
			ScrollContent.ScrollOffset = new Point
					(-HorizontalScrollBar.Value, -VerticalScrollBar.Value);
		}
	}

	private class ScrollContentPanel : BasePanel
	{
		/// <summary>
		/// Initializes a new instance of the ScrollContentPanel class with the specified style.
		/// </summary>
		/// <param name="style">The Style object to be assigned to new instance.</param>
		public ScrollContentPanel(Style style) : base(style) { }

		/// <summary>
		/// Initializes a new instance of the ScrollContentPanel class.
		/// </summary>
		public ScrollContentPanel() : this(null) { }

		/// <summary>
		/// Layout the element on to graphics.
		/// </summary>
		/// <param name="g">The graphics to draw on.</param>
		public override void Layout(Graphics g)
		{
			if (!IsDirty) { return; }

			SizeToParent();

			Size parentSize = Size;
			ScrollHostPanel parent = Parent as ScrollHostPanel;
			// The scroll target is made at least as large as the content plus the other bar's
			// thickness, so the last row or column is not hidden under a scroll bar.
			parentSize.Width = Math.Max(ContentSize.Width + parent.VerticalScrollBar.Width, parentSize.Width);
			parentSize.Height = Math.Max(ContentSize.Height + parent.HorizontalScrollBar.Height, parentSize.Height);
			ScrollTarget.Size = parentSize;

			LayoutChildren(g);

			Point maximum = Point.Empty;
			bool leftToRight = base.RightToLeft;
			Rectangle contentBounds = base.ContentBounds;
			Point origin = contentBounds.Location;
			// In right-to-left layout the origin starts from the right edge and each child is
			// placed leftwards from it, so the scroll offset has to be subtracted from the width,
			// not added.
			origin.X += (!leftToRight) ? ScrollOffset.X : (contentBounds.Width - ScrollOffset.X);
			origin.Y += ScrollOffset.Y;
			foreach (Element el in Children)
			{
				el.Location = (!leftToRight) ? origin :
										  new Point(origin.X - el.Width, origin.Y);

				// maximum starts at zero and only goes down. Content smaller than the view gives
				// zero, which means it cannot scroll at all.
				maximum.X = Math.Min(maximum.X, contentBounds.Width - el.Width);
				maximum.Y = Math.Min(maximum.Y, contentBounds.Height - el.Height);
			}
			maximumOffset = maximum;

			//verify that the exact position was asked for, 
			//if the maximum position was exceeded, reset position and redo the layout
			Point pos = this.ScrollOffset;
			this.ScrollOffset = pos;
			if (!this.isRelayouting && this.ScrollOffset != pos)
			{
				this.isRelayouting = true;
				this.Layout(g);
				this.isRelayouting = false;
				return;
			}

			SetDirty(false);
		}

		/// <summary>
		/// Called when a mouse wheel was rotated while the mouse pointer was over the container.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		/// <returns>True if the container's inner panel scrolled its position.</returns>
		public override bool OnMouseWheel(MouseEventArgs e)
		{
			// One wheel notch (delta 120 at the system default) moves MouseWheelScrollLines units,
			// and each unit is 10 pixels. Shift multiplies that by 10 and Control scrolls
			// sideways. For example, 1 notch with 3 lines moves 30 pixels, or 300 with Shift.
			int units = e.Delta / SystemInformation.MouseWheelScrollDelta;
			units *= SystemInformation.MouseWheelScrollLines;

			if ((Control.ModifierKeys & Keys.Shift) != 0)
			{
				units *= 10;
			}

			var location = this.ScrollOffset;
			if ((Control.ModifierKeys & Keys.Control) != 0)
			{
				location.X += units * 10;
			}
			else
			{
				location.Y += units * 10;
			}

			if (location != ScrollOffset)
			{
				ScrollOffset = location;
				// Returns true only when the offset was not clamped, so a scroll that hits the end
				// gives false and the wheel event can pass on.
				if (location == ScrollOffset) { return true; }
			}
			return false;
		}

		/// <summary>
		/// Renders the element on to graphics.
		/// </summary>
		/// <param name="g">The graphics to draw on.</param>
		/// <param name="bounds">The bounding rectangle for drawing.</param>
		public override void Render(Graphics g, Rectangle bounds)
		{
			//redraw the inner panel, shifted correctly
			if (ScrollTarget != null && ScrollOffset != Point.Empty)
			{
				// When the target has a nonzero scroll origin, the area before that origin stays
				// fixed, and up to four regions are drawn with separate clips. The corner never
				// scrolls, the top band scrolls only in X, the left band scrolls only in Y, and
				// the remainder scrolls in both.
				Point origin = ScrollTarget.GetScrollOrigin();
				if (origin != Point.Empty)
				{
					Point position = ScrollOffset;
					if (base.RightToLeft)
					{
						// In right-to-left layout the X offset is mirrored against maximumOffset
						// so the drawing matches where Layout placed the content.
						position.X = maximumOffset.X - ScrollOffset.X;
					}

					Rectangle contentBounds = ScrollTarget.Bounds;
					contentBounds.Location = bounds.Location;

					var oldClip = g.Clip;
					Point clipOrigin = new Point();
					clipOrigin.Offset(origin);
					clipOrigin.Offset(bounds.Location);
					if (base.RightToLeft &&
						 contentBounds.Width < bounds.Width)
					{
						// In right-to-left layout, content narrower than the view is pushed to the
						// right edge.
						position.X += (bounds.Width - contentBounds.Width);
						clipOrigin.X += position.X;
					}

					if (origin.X > 0 && origin.Y > 0)
					{
						//draw the corner of 0.0 to clip.x,clip.y
						var clipCorner = contentBounds;
						clipCorner.Size = new Size(clipOrigin.X, clipOrigin.Y);
						g.IntersectClip(clipCorner);
						ScrollTarget.Render(g, contentBounds);
						g.Clip = oldClip;
					}

					if (origin.Y > 0)
					{
						//draw the 0, clip.y, width, height-clip.y
						var clipCorner = contentBounds;
						var renderBounds = contentBounds;
						clipCorner.X = clipOrigin.X;
						clipCorner.Height = clipOrigin.Y;
						g.IntersectClip(clipCorner);

						renderBounds.Offset(position.X, 0);
						ScrollTarget.Render(g, renderBounds);
						g.Clip = oldClip;
					}

					if (origin.X > 0)
					{
						//draw the clip.x,0, width-clip.x, height
						var clipCorner = contentBounds;
						var renderBounds = contentBounds;
						clipCorner.Y = clipOrigin.Y;
						clipCorner.Width = clipOrigin.X;
						g.IntersectClip(clipCorner);

						renderBounds.Offset(0, position.Y);
						ScrollTarget.Render(g, renderBounds);
						g.Clip = oldClip;
					}

					//draw the clip.x,clip.y, width-clip.x, height-clip.y
					var clipRect = new Rectangle(clipOrigin.X,
						 clipOrigin.Y, bounds.Width - origin.X, bounds.Height - origin.Y);

					g.IntersectClip(clipRect);
					contentBounds.Offset(position);
					ScrollTarget.Render(g, contentBounds);
					g.Clip = oldClip;

					return; //we're done
				}
			}

			//just draw normally
			base.Render(g, bounds);
		}

		/// <summary>
		/// Gets or sets the inner size of the content.
		/// </summary>
		public Size ContentSize
		{
			get
			{
				return contentSize;
			}
			set
			{
				contentSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the position of the inner panel.
		/// </summary>
		public Point ScrollOffset
		{
			get
			{
				return scrollOffset;
			}
			set
			{
				// The offset is zero or negative, down to maximumOffset, which Layout sets from
				// the content size. With a 300-pixel view and 500-pixel content the Y range is
				// -200..0, so asking for 50 gives 0 and -250 gives -200.
				value.X = Math.Min(0, Math.Max(value.X, maximumOffset.X));
				value.Y = Math.Min(0, Math.Max(value.Y, maximumOffset.Y));

				if (value != this.scrollOffset)
				{
					this.scrollOffset = value;
					OnScrollPositionChanged(EventArgs.Empty);
					SetDirty(true, true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the content of the container.
		/// </summary>
		public Element ScrollTarget
		{
			get
			{
				if (this.Children.Count <= 0) { return null; }
				return this.Children[0];
			}
			set
			{
				this.Children.Clear();
				if (value != null)
				{
					this.Children.Add(value);
				}
			}
		}

		/// <summary>
		/// Scrolls the inner elements so that this child will be on screen.
		/// </summary>
		/// <param name="child">The element that will also be visible on the container.</param>
		public void ScrollIntoView(Element child)
		{
			if (child != null)
			{
				var visibleBounds = child.GetBounds(this);
				ScrollRectIntoView(visibleBounds);
			}
		}

		/// <summary>
		/// Scrolls the inner elements so that this bounds will be on screen.
		/// </summary>
		/// <param name="bounds">The bounding rectangle that will also be visible on the container.</param>
		public void ScrollRectIntoView(Rectangle bounds)
		{
			var content = ScrollTarget;
			var origin = content != null ? content.GetScrollOrigin() : Point.Empty;
			var viewBounds = base.ContentBounds;
			if (origin != Point.Empty)
			{
				viewBounds = new Rectangle(origin.X, origin.Y,
								viewBounds.Width - origin.X, viewBounds.Height - origin.Y);
			}

			Point position = Point.Empty;
			if (bounds.Bottom > viewBounds.Bottom)
			{
				position.Y = viewBounds.Bottom - bounds.Bottom;
			}

			if (bounds.Top + position.Y < viewBounds.Top)
			{
				position.Y = viewBounds.Top - bounds.Top;
			}

			if (!base.RightToLeft)
			{
				if (bounds.Right > viewBounds.Right)
				{
					position.X = viewBounds.Right - bounds.Right;
				}
				if (bounds.Left + position.X < viewBounds.Left)
				{
					position.X = viewBounds.Left - bounds.Left;
				}
			}
			else
			{
				if (bounds.Left < viewBounds.Left)
				{
					position.X = bounds.Left - viewBounds.Left;
				}
				if ((bounds.Right - position.X) > viewBounds.Right)
				{
					position.X = bounds.Right - viewBounds.Right;
				}
			}

			//then shift them accordingly
			if (position != Point.Empty)
			{
				// position is a shift relative to the current offset, so it is added to the
				// current offset to get an absolute one before the setter clamps it.
				position.Offset(ScrollOffset);
				this.ScrollOffset = position;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use smooth scrolling.
		/// </summary>
		public bool SmoothScrolling
		{
			get
			{
				var sb = (ScrollBarPanel) base.GetParentOfType(typeof(ScrollBarPanel));
				if (sb == null) { return false; }

				return sb.ScrollBarVertical.SmoothScrolling;
			}
			set
			{
				var sb = (ScrollBarPanel) base.GetParentOfType(typeof(ScrollBarPanel));
				if (sb != null)
				{
					sb.ScrollBarVertical.SmoothScrolling = 
								sb.ScrollBarHorizontal.SmoothScrolling = value;
				}
			}
		}

		/// <summary>
		/// Occurs when the position of the container's inner content has changed.
		/// </summary>
		public event EventHandler ScrollPositionChanged2;

		/// <summary>
		/// Raises the ScrollPositionChanged2 event.
		/// </summary>
		/// <param name="e">An EventArgs object containing event data.</param>
		protected void OnScrollPositionChanged(EventArgs e)
		{
			if (ScrollPositionChanged2 != null)
			{
				ScrollPositionChanged2(this, e);
			}
		}

		private Size contentSize;
		private Point scrollOffset;
		private Point maximumOffset;
		private bool isRelayouting;
	}

	private class CaptionTextPanel : RowPanel
	{
		private RibbonDropDown dropDown;

		/// <summary>
		/// Initialize the panel that renders the caption text.
		/// </summary>
		/// <param name="dropDown">The owner drop-down.</param>
		public CaptionTextPanel(RibbonDropDown dropDown)
		{
			base.HitTestable = true;
			this.dropDown = dropDown;
		}

		#region Object Model

		private C1Ribbon Ribbon
		{
			get { return this.dropDown.p_u.p_b; }
		}

		private C1RibbonForm Form
		{
			get { return (C1RibbonForm)this.Ribbon.p_l; }
		}

		#endregion

		/// <summary>
		/// Renders the title caption.
		/// </summary>
		public override void RenderContent(Graphics g, Rectangle bounds)
		{
			base.RenderContent(g, bounds);
			if (this.Form == null) { return; }
			var ribbon = this.Ribbon;
			var text = Form.TitleText.p_c;
			// Nothing is drawn for an empty title or when ribbon.p_o is false.
			if (text.Length == 0 || !ribbon.p_o)
			{
				return;
			}

			var form = this.Form;

			//adjust the paddings based on the text alignment
			var alignment = ribbon.CaptionAlignment;
			bool rtl = ribbon.p_s;
			if (rtl)
			{
				// In right-to-left layout, left and right alignment swap so the caption mirrors.
				// Center is left unchanged.
				if (alignment == HorizontalAlignment.Left) { alignment = HorizontalAlignment.Right; }
				else if (alignment == HorizontalAlignment.Right) { alignment = HorizontalAlignment.Left; }
			}

			RibbonStyle style = ribbon.RibbonStyle;
			int paddingX = ribbon.LogicalToDeviceUnits(style.ConstSet[StyleConst.FormTextOffsetX]);
			// This is half the padding, rounded up. For example, a padding of 7 gives 4. Center
			// trims half on each side, while left and right put the full padding on their outer
			// side.
			int mediumX = (paddingX + 1) / 2;
			switch (alignment)
			{
				case HorizontalAlignment.Center:
					//slim the content by the padding
					bounds.X += mediumX; bounds.Width -= (mediumX + mediumX); break; //center
				case HorizontalAlignment.Left:
					bounds.X += paddingX; bounds.Width -= (paddingX + mediumX); break; //left
				case HorizontalAlignment.Right:
					bounds.X += mediumX; bounds.Width -= (paddingX + mediumX); break; //right
			}

			// The caption is not drawn when fewer than 20 logical pixels remain after padding.
			if (bounds.Width < ribbon.LogicalToDeviceUnits(20)) { return; }

			//text font and color
			var textFont = form.EffectiveCaptionFont;
			var textColor = style.ColorSet
				[form.IsActive ? StyleColor.FormTextActive : StyleColor.FormTextInactive];
			var flags = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;

			int paddingY = ribbon.LogicalToDeviceUnits(style.ConstSet[StyleConst.FormTextOffsetY]);
			bounds.Height -= paddingY;
			bounds.Y += paddingY;

			if (alignment == HorizontalAlignment.Center)
			{
				flags |= TextFormatFlags.HorizontalCenter;
			}
			else if (alignment == HorizontalAlignment.Right)
			{
				flags |= TextFormatFlags.Right;
			}

			if (rtl)
			{
				flags |= TextFormatFlags.RightToLeft;
			}

			TextRenderer.DrawText(g, text, textFont, bounds, textColor, flags);
		}
	}

	/// <summary>
	/// Represents the left side of a backstage window.
	/// </summary>
	private class BackstageSidePanel : DockPanel
	{
		private readonly RowPanel spacer;

		private ColumnPanel leftPane;
		private ColumnPanel leftBottomPane;
		private AppMenuButton appButton;
		private ImageElement appButtonImage;

		private int spacerHeight = -1;

		/// <summary>
		/// Creates a new instance of the BackstageSidePanel class.
		/// </summary>
		public BackstageSidePanel(int topBarHeight)
		{
			// The spacer height is kept in logical units and rescaled on every DPI change, so the
			// original value must be stored.
			this.spacerHeight = topBarHeight;

			LeftPane = new bb("Left Pane", true);
			LeftBottomPane = new bb("Left Bottom Pane", false);

			AppButton = new AppMenuButton();
			AppButtonImage = new ImageElement();
			AppButton.Children.Add(AppButtonImage);

			spacer = new RowPanel();
			spacer.Height = this.spacerHeight;

			AddChild(AppButton, DockStyle.Top);

			AddChild(LeftPane, DockStyle.Fill);
			// The spacer is docked before LeftBottomPane, which places it beneath the bottom
			// items, along the bottom edge.
			AddChild(spacer, DockStyle.Bottom);
			AddChild(LeftBottomPane, DockStyle.Bottom);
		}

		#region Object Model

		public ColumnPanel LeftPane
		{
			get { return leftPane; }
			private set { leftPane = value; }
		}

		public ColumnPanel LeftBottomPane
		{
			get { return leftBottomPane; }
			private set { leftBottomPane = value; }
		}

		public AppMenuButton AppButton
		{
			get { return appButton; }
			private set { appButton = value; }
		}

		public ImageElement AppButtonImage
		{
			get { return appButtonImage; }
			private set { appButtonImage = value; }
		}

		#endregion

		public int GetRequiredHeight()
		{
			// This height counts only the children of LeftPane and leaves out the spacer, so it is
			// the least height that shows every item.
			int height = LeftBottomPane.Height + AppButton.Height;
			foreach (Element item in LeftPane.Children)
			{
				height += item.Height;
			}
			return height;
		}

		protected override void RescaleConstantsForDpi(int oldDpi, int newDpi)
		{
			base.RescaleConstantsForDpi(oldDpi, newDpi);
			spacer.Height = base.ScaleToDeviceDPI(spacerHeight);
		}
	}
	#endregion

	private class AppMenuButton : ButtonElement, IAppMenuItem
	{
		/// <summary>
		/// Occurs when the selected state of the button has changed.
		/// </summary>
		public event EventHandler ItemSelected;
		private bool isSelected = false;

		#region Properties
		public override string UiaName
		{
			get 
			{ 
				// An empty text counts the same as null here.
				if (this.Text != null && this.Text.Length > 0)
				{
					return WinUtil.RemoveAmpersands(this.Text);
				}
				// The accessible name falls back to a fixed string when there is no text, and
				// ampersand mnemonics are removed otherwise.
				return "Application Button"; 
			}
		}
		#endregion

		bool IAppMenuItem.p_l
		{
			get
			{
				return isSelected;
			}
			set
			{
				// ItemSelected is raised and the button repainted only on a real change.
				if (isSelected != value)
				{
					isSelected = value;
					OnIsSelectedChanged();
					Invalidate();
				}
			}
		}

		bool IAppMenuItem.p_m
		{
			get { return false; }
		}

		bool IAppMenuItem.p_n
		{
			get { return false; }
		}

		void IAppMenuItem.m_k()
		{
		}

		/// <summary>
		/// Raises the AppMenuButton.ItemSelected event.
		/// </summary>
		private void OnIsSelectedChanged()
		{
			if (ItemSelected != null)
				ItemSelected(this, System.EventArgs.Empty);
		}
	}
}
#endregion
