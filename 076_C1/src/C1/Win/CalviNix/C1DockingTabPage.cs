using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using App.Util.Localization;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix
{
	#region C1DockingTabPage
	/// <summary>
	/// Represents a tab in a <see cref="C1DockingTab"/>.
	/// </summary>
	[Serializable]
	[ToolboxItem(false)]
	[Designer(typeof(C1DockingTabPageDesigner))]
	public partial class C1DockingTabPage : Control
	{
		#region Ctors and Dispose

		private const int SpaceAboveImage = 16;

		internal enum PinState
		{
			Pinned,
			Unpinned,
			None
		}

		private static readonly char[] digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8','9' };

		/// <summary>
		/// Returns a new instance of the ControlCollection class.
		/// </summary>
		/// <returns>An instance of the control collection.</returns>
		protected override ControlCollection CreateControlsInstance()
		{
			return new DockingTabPageControls(this);
		}

		// --------------------------------------------------------------------
		//
		// Private nested class
		//	DockingTabPageControls
		//
		// --------------------------------------------------------------------

		#region DockingTabPageControls

		/// <summary>
		/// Encapsulates the collection of controls owned by a <see cref="C1DockingTabPage"/>.
		/// </summary>
		private class DockingTabPageControls : ControlCollection
		{
			/// <summary>
			/// Initializes a new instance of the DockingTabPageControls class.
			/// </summary>
			/// <param name="owner"></param>
			public DockingTabPageControls(C1DockingTabPage owner)
				: base(owner)
			{
			}

			/// <summary>
			/// Adds the specified control to the <see cref="C1DockingTabPage"/> control collection.
			/// </summary>
			/// <param name="value">The System.Windows.Forms.Control to add.</param>
			/// <exception cref="ArgumentException">value is a C1DockingTabPage.</exception>
			public override void Add(Control value)
			{
				// Pages cannot be nested. Adding a C1DockingTabPage to a page throws, and any
				// other control is added normally.
				if (value is C1DockingTabPage)
				{
					throw new ArgumentException(UiStrings.DockingTabPageNestingError);
				}
				base.Add(value);
			}
		}

		#endregion

		#endregion

		#region Events

		#region CaptionTextChanged

		/// <summary>
		/// Occurs when the caption text changes.
		/// </summary>
		[
			C1Description("C1DockingTabPage.CaptionTextChanged", "Occurs when the caption text changes.")
		]
		[C1Category("Property Changed")]
		public event EventHandler CaptionTextChanged;

		#endregion

		#region ToolTipTextChanged

		/// <summary>
		/// Occurs when the tooltip text changes.
		/// </summary>
		[
			C1Description("C1DockingTabPage.ToolTipTextChanged", "Occurs when the tooltip text changes.")
		]
		[C1Category("Property Changed")]
		public event EventHandler ToolTipTextChanged;

		#endregion

		#region TabVisibleChanged

		/// <summary>
		/// Occurs when the visibility of the tab changes.
		/// </summary>
		[
			C1Description("C1DockingTabPage.TabVisibleChanged", "Occurs when the visibility of the tab changes.")
		]
		[C1Category("Property Changed")]
		public event EventHandler TabVisibleChanged;

		#endregion

		#endregion

		#region Fields

		private C1DockingTabPages tabControl = null;	// Private storage of the owning page collection.
		private int imageIndex = -1;	// Private storage of the tab image index.
		private Image image = null;	// Private storage of the tab Image.
		private string captionText = String.Empty;	// Private storage of the caption Text for the tab.
		private Rectangle tabBounds;	// Private storage of the tab bounds.

		private Rectangle headerRect;
		private Rectangle imageRect;
		private Rectangle textRect;
		private Rectangle pinButtonRect;
		private Rectangle closeButtonRect;
		private Rectangle listButtonRect;
		private Rectangle captionRect;

		private int captionFontHeight = 0;
		private string toolTipText = String.Empty;

		private bool showCaptionButtons = false;
		private PinState pinState =
			PinState.None;	// Specifies the state of the pin button.
		private bool pinButtonPressed;  // Private storage for the state of the pin button.
		private bool closeButtonPressed;  // Private storage for the state of the close button.
		private bool listButtonPressed;	// Private storage for the state of the list button.
		private bool showCloseButton = false;  // Private storage of the button visibility.
		private bool showListButton = false;  // Private storage of the button visibility.
		private bool pinButtonHot = false;
		private bool closeButtonHot = false;
		private bool listButtonHot = false;

		private bool tabVisible = true;  // Private storage of visibility value.
		private int tabOrder = 1;	// Private storage of the tab order.
		private Point tabClickPoint = Point.Empty;	// Private storage of the tab's Click Point.

		private bool disposed = false; // To detect redundant calls to Dispose.
		private bool suppressSelect = false;

		private Color tabBackColor = Color.Empty;	// Private storage of the tab background color.
		private Color tabBackColorSelected = Color.Empty;	// Private storage of the selected tab background color.
		private Color tabForeColorSelected = Color.Empty;	// Private storage of the selected tab text color.
		#endregion

		#region C1DockingTabPage Constructor

		/// <summary>
		/// Initializes a new instance of the C1DockingTabPage class.
		/// </summary>
		public C1DockingTabPage()
		{
			SetStyle(ControlStyles.Selectable, true);
			base.Dock = DockStyle.Fill;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the index of the tab image in the tab control's ImageList.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Always),
		DefaultValue(-1),
		Editor(typeof(PageImageIndexEditor), typeof(UITypeEditor)),
		RefreshProperties(RefreshProperties.All),
		C1Description("C1DockingTabPage.ImageIndex", "Gets or sets the index of the tab image in the tab control's ImageList."),
		C1Category("Appearance")
		]
		public int ImageIndex
		{
			get { return imageIndex; }
			set
			{
				// Any negative index is normalized to -1. Only a non-negative index triggers a tab
				// refresh, so clearing the index does not repaint the tab strip.
				if (value >= 0)
				{
					imageIndex = value;
					InvalidateBoundsChangedTab();
				}
				else
					imageIndex = -1;
			}
		}

		/// <summary>
		/// Gets or sets the tab image.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Always),
		C1Description("C1DockingTabPage.Image", "Gets or sets the tab image."),
		C1Category("Appearance")
		]
		public Image Image
		{
			get
			{
				if (image != null)
					return image;
				// An explicit Image wins over ImageIndex. The index is used only when the owner
				// tab has an ImageList and the index is in range, otherwise null is returned.
				if (tabControl != null && tabControl.OwnerTab.ImageList != null && imageIndex >= 0 && imageIndex < tabControl.OwnerTab.ImageList.Images.Count)
					return tabControl.OwnerTab.ImageList.Images[imageIndex];
				return null;
			}
			set
			{
				if (image != value)
				{
					image = value;
					// Setting a non-null image clears the index, so the two sources never both
					// apply. Setting the image to null leaves the index as it was.
					if (image != null)
						imageIndex = -1;
					InvalidateBoundsChangedTab();
				}
			}
		}

		#region Image

		/// <exclude/>
		protected bool ShouldSerializeImage()
		{
			return (image != null);
		}

		/// <exclude/>
		protected void ResetImage()
		{
			Image = null;
		}

		#endregion

		/// <summary>
		/// Gets or sets the text shown on the tab.
		/// </summary>
		[
		Browsable(true),
		Localizable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Description("C1DockingTabPage.Text", "Gets or sets the text shown on the tab."),
		C1Category("Appearance")
		]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				InvalidateBoundsChangedTab();
			}
		}

		/// <summary>
		/// Gets or sets the text in the caption area of the page. If not specified, defaults
		/// to the value of the Text property.
		/// </summary>
		[
		Browsable(true),
		Localizable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Description("C1DockingTabPage.CaptionText", "Gets or sets the text in the caption area of the page. If not specified, defaults to the value of the Text property."),
		C1Category("Appearance")
		]
		public string CaptionText
		{
			get
			{
				// An empty stored caption means "use Text", so a caption can never be set to an
				// empty string while Text is non-empty.
				if (captionText != String.Empty)
					return captionText;
				return Text;
			}
			set
			{
				if (captionText != value)
				{
					captionText = value == null ? String.Empty : value;
					// A caption equal to Text is stored as empty, so it keeps following later Text
					// changes and is not serialized. Null is stored as empty, and the getter then
					// falls back to Text.
					if (captionText == Text)
						captionText = String.Empty;

					Invalidate(this.captionRect);
					OnCaptionTextChanged(EventArgs.Empty);
				}
			}
		}

		#region CaptionText

		/// <exclude/>
		protected bool ShouldSerializeCaptionText()
		{
			return captionText != String.Empty;
		}

		/// <exclude/>
		protected void ResetCaptionText()
		{
			captionText = String.Empty;

			Invalidate(this.captionRect);
			OnCaptionTextChanged(EventArgs.Empty);
		}

		#endregion

		/// <summary>
		/// Gets or sets the DockStyle of the tab.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(DockStyle.Fill)
		]
		public new DockStyle Dock
		{
			// The page always fills its parent. Set is ignored on purpose, and the constructor
			// sets base.Dock directly for that reason.
			get { return DockStyle.Fill; }
			set { }
		}

		/// <summary>
		/// Gets or sets the ToolTip text for the tab.
		/// </summary>
		[
		Browsable(true),
		Localizable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		DefaultValue(""),
		C1Description("C1DockingTabPage.ToolTipText", "Gets or sets the ToolTip text for the tab."),
		C1Category("Appearance")
		]
		public string ToolTipText
		{
			get { return toolTipText; }
			set
			{
				if (toolTipText != value)
				{
					toolTipText = value == null ? String.Empty : value;
					OnToolTipTextChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the tab is selected in the tab control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool IsSelected
		{
			get
			{
				C1DockingTab dockingTab = Parent as C1DockingTab;
				if (dockingTab != null)
					return dockingTab.SelectedTab == this;

				AutoHidePanel autoHidePanel = Parent as AutoHidePanel;
				if (autoHidePanel != null)
				{
					return (autoHidePanel.IsShown && autoHidePanel.Visible);
				}
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the tab is visible or not.
		/// </summary>
		[
		C1Description("C1DockingTabPage.TabVisible", "Gets or sets the value indicating whether the tab is visible or not."),
		DefaultValue(true),
		C1Category("Behavior")
		]
		public bool TabVisible
		{
			get { return tabVisible; }
			set 
			{ 
				// Returning early on an unchanged value avoids raising TabVisibleChanged and
				// relayouting the parent for no change.
				if (tabVisible == value) return;
				tabVisible = value;

				OnTabVisibleChanged(EventArgs.Empty);

				var tab = Parent as C1DockingTab;
				if (tab != null)
				{
					tab.ResetScrollOffset();

					// When the last visible page is hidden, the whole tab control is hidden. When
					// a page becomes visible again, the control is shown, and the page is selected
					// if nothing is selected and the tab is not auto-hiding.
					if (tab.HasVisibleTabPages)
					{
						if (!tab.Visible)
							tab.Visible = true;
						if (tab.SelectedIndex == -1 && !tab.AutoHiding)
							tab.SelectedTab = this;
						tab.Refresh();
					}
					else
						tab.Visible = false;
				}
			}
		}

		/// <summary>
		/// Gets the bounds of the tab.
		/// </summary>
		[Browsable(false)]
		public Rectangle TabBounds
		{
			get { return tabBounds; }
		}

		/// <summary>
		/// Gets or sets the background color for the tab.
		/// </summary>
		[C1Description("C1DockingTabPage.TabBackColor", "Gets or sets the background color for the tab.")]
		[C1Category("Appearance")]
		public Color TabBackColor
		{
			get
			{
				if (!tabBackColor.IsEmpty)
					return tabBackColor;
				return BackColor;
			}
			set
			{
				tabBackColor = value;
				// The tab colours are drawn by the parent tab control, so a colour change
				// invalidates the parent through OnBackColorChanged. An empty colour falls back to
				// BackColor.
				OnBackColorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="TabBackColor"/> property to its default value.
		/// </summary>
		public void ResetTabBackColor()
		{
			tabBackColor = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether the <see cref="TabBackColor"/> property should be persisted.
		/// </summary>
		/// <returns>true if the <see cref="TabBackColor"/> property should be persisted; otherwise, false.</returns>
		protected internal bool ShouldSerializeTabBackColor()
		{
			return !tabBackColor.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the background color for the selected tab.
		/// </summary>
		[C1Description("C1DockingTabPage.TabBackColorSelected", "Gets or sets the background color for the selected tab.")]
		[C1Category("Appearance")]
		public Color TabBackColorSelected
		{
			get
			{
				if (!tabBackColorSelected.IsEmpty)
					return tabBackColorSelected;
				return BackColor;
			}
			set
			{
				tabBackColorSelected = value;
				OnBackColorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="TabBackColorSelected"/> property to its default value.
		/// </summary>
		public void ResetTabBackColorSelected()
		{
			tabBackColorSelected = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether the <see cref="TabBackColorSelected"/> property should be persisted.
		/// </summary>
		/// <returns>true if the <see cref="TabBackColorSelected"/> property should be persisted; otherwise, false.</returns>
		protected internal bool ShouldSerializeTabBackColorSelected()
		{
			return !tabBackColorSelected.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the text color for the selected tab.
		/// </summary>
		[C1Description("C1DockingTabPage.TabForeColorSelected", "Gets or sets the text color for the selected tab.")]
		[C1Category("Appearance")]
		public Color TabForeColorSelected
		{
			get
			{
				if (!tabForeColorSelected.IsEmpty)
					return tabForeColorSelected;
				return ForeColor;
			}
			set
			{
				tabForeColorSelected = value;
				OnForeColorChanged(EventArgs.Empty);
				InvalidateBoundsChangedTab();
			}
		}

		/// <summary>
		/// Resets the <see cref="TabForeColorSelected"/> property to its default value.
		/// </summary>
		public void ResetTabForeColorSelected()
		{
			tabForeColorSelected = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether the <see cref="TabForeColorSelected"/> property should be persisted.
		/// </summary>
		/// <returns>true if the <see cref="TabForeColorSelected"/> property should be persisted; otherwise, false.</returns>
		protected internal bool ShouldSerializeTabForeColorSelected()
		{
			return !tabForeColorSelected.IsEmpty;
		}
		#endregion

		#region Internal Properties

		internal Rectangle TabRectangle
		{
			get { return tabBounds; }
			set { tabBounds = value; }
		}

		internal Rectangle HeaderRectangle
		{
			get { return headerRect; }
			set { headerRect = value; }
		}

		internal Rectangle ImageRectangle
		{
			get { return imageRect; }
			set { imageRect = value; }
		}

		internal Rectangle CaptionRectangle
		{
			get { return captionRect; }
		}

		internal Rectangle TextRectangle
		{
			get { return textRect; }
		}

		internal Rectangle PinRectangle
		{
			get { return pinButtonRect; }
		}

		internal Rectangle CloseRectangle
		{
			get { return closeButtonRect; }
		}

		internal Rectangle ListRectangle
		{
			get { return listButtonRect; }
		}

		internal C1DockingTabPages OwnerTabs
		{
			get { return tabControl; }
			set { tabControl = value; }
		}

		internal int TabOrder
		{
			get { return tabOrder; }
			set { tabOrder = value; }
		}

		internal bool HeaderVisible
		{
			get { return showCaptionButtons; }
			set
			{
				showCaptionButtons = value;

				// Each visibility or pin change recomputes the button rects first. Layout and
				// painting then use the new geometry.
				CalculateButtonRects();
				PerformLayout();
				Invalidate();
			}
		}

		internal bool CloseButtonVisible
		{
			get { return showCloseButton; }
			set
			{
				showCloseButton = value;

				CalculateButtonRects();
				PerformLayout();
				Invalidate();
			}
		}

		internal bool ListButtonVisible
		{
			get { return showListButton; }
			set
			{
				showListButton = value;

				CalculateButtonRects();
				PerformLayout();
				Invalidate();
			}
		}

		internal PinState PinStateValue
		{
			get { return pinState; }
			set
			{
				pinState = value;

				CalculateButtonRects();
				PerformLayout();
				Invalidate();
			}
		}

		internal bool ParentTabsEnabled
		{
			get
			{
				if (tabControl == null)
					return false;
				// This property reads and writes the owner tab's mouse-press state. A page without
				// an owner collection reports false, and setting the value then does nothing.
				return tabControl.OwnerTab.MousePressedOnTab;
			}
			set { if (tabControl != null) tabControl.OwnerTab.MousePressedOnTab = value; }
		}

		internal C1DockingTab ParentTab
		{
			get
			{
				if (tabControl != null)
					return tabControl.OwnerTab;

				return null;
			}
		}

		internal int HeaderHeight
		{
			get { return captionFontHeight; }
		}

		internal bool SuppressSelect 
		{
			get { return suppressSelect; }
			set 
			{ 
				suppressSelect = value;
			}
		}

		#endregion

		#region Public overriden methods

		/// <summary>
		/// Releases the resources used by the C1DockingTabPage.
		/// </summary>
		/// <param name="disposing">A boolean indicating whether the method has been called directly or indirectly by a user's code.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The disposed flag is set before detaching so that code reached during removal
				// can see the page is going away. The page removes itself from its owner
				// collection only if it is still listed there.
				disposed = true;
				DetachFromTab();
				if (tabControl != null && tabControl.Contains(this))
					tabControl.Remove(this);
			}
			
			base.Dispose(disposing);
		}

		/// <summary>
		/// The bounds of the display rectangle, which represents the
		/// portion of the tab that content should be displayed on.
		/// </summary>
		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle rectangle = base.DisplayRectangle;
				// The caption header takes captionFontHeight pixels off the top of the content
				// area. It does so only while the header is shown and has a height, so zero height
				// leaves the full area.
				if (showCaptionButtons && captionFontHeight > 0)
				{
					rectangle.Height -= captionFontHeight;
					rectangle.Y += captionFontHeight;
				}
				return rectangle;
			}
		}

		/// <summary>
		/// Paints the control.
		/// </summary>
		/// <param name="e">Graphical data for the paint operation.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// All header drawing depends on the caption rect being computed and the header being
			// visible. Each button is drawn only when its rect intersects the clip area, so
			// partial invalidations stay cheap.
			if (showCaptionButtons && captionFontHeight > 0 && !captionRect.IsEmpty)
			{
				if (e.ClipRectangle.IntersectsWith(captionRect))
					ParentTab.Renderer.DrawTabHeader(e.Graphics, this);

				if (showCloseButton && !closeButtonRect.IsEmpty)
				{
					if (e.ClipRectangle.IntersectsWith(closeButtonRect))
						ParentTab.Renderer.DrawPrevButtonForPage(e.Graphics, this, closeButtonPressed, closeButtonHot);
				}

				if (pinState != PinState.None && !pinButtonRect.IsEmpty)
				{
					if (e.ClipRectangle.IntersectsWith(pinButtonRect))
						ParentTab.Renderer.DrawPinButton(e.Graphics, this, pinButtonPressed,
							pinButtonHot, pinState == PinState.Pinned);
				}

				if (showListButton && !listButtonRect.IsEmpty)
				{
					if (e.ClipRectangle.IntersectsWith(listButtonRect))
						ParentTab.Renderer.DrawNextButtonForPage(e.Graphics, this, listButtonPressed,
							listButtonHot);
				}
			}
		}

		/// <summary>
		/// See <see cref="Control.IsInputKey"/>.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			// Arrow keys are claimed as input keys only while the parent tab is pinned, so the
			// page gets them in OnKeyDown instead of losing them to focus navigation. Ctrl+arrow
			// is left to the default handling.
			if (ParentTab == null || !ParentTab.IsPinned)
				return base.IsInputKey (keyData);

			if ((keyData & Keys.Control) == Keys.Control)
				return false;
			Keys key = (keyData & Keys.KeyCode);
			switch (key)
			{
				case Keys.Right:
				case Keys.Left:
				case Keys.Up:
				case Keys.Down:
					return true;
				default:
					return base.IsInputKey (keyData);
			}
		}
		#endregion

		#region Public overriden events

		/// <summary>
		/// Raises the <see cref="Control.BackColorChanged"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			C1DockingTab tabControl = Parent as C1DockingTab;
			if (tabControl != null)
				tabControl.Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="Control.ForeColorChanged"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			C1DockingTab tabControl = Parent as C1DockingTab;
			if (tabControl != null)
				tabControl.Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="Control.GotFocus"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			if (ParentTab != null)
				ParentTab.Invalidate(tabBounds);
			base.OnGotFocus(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.LostFocus"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			if (ParentTab != null)
				ParentTab.Invalidate(tabBounds);
			base.OnLostFocus(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.KeyDown"/> event.
		/// </summary>
		/// <param name="e">A KeyEventArgs that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Only a focused page with a parent tab switches pages by keyboard. Left and Right
			// apply to horizontal tab strips, Up and Down to vertical ones, and the index is
			// clamped to 0 and TabCount - 1.
			if (ParentTab == null || !Focused)
				return;

			int selectedIndex = ParentTab.SelectedIndex;
			switch (e.KeyCode)
			{
				case Keys.Left:
					if (ParentTab.SelectedIndex > 0 && ParentTab.IsHorizontalTabs)
						selectedIndex--;
					break;
				case Keys.Up:
					if (ParentTab.SelectedIndex > 0 && !ParentTab.IsHorizontalTabs)
						selectedIndex--;
					break;
				case Keys.Right:
					if (ParentTab.SelectedIndex < ParentTab.TabCount - 1 && ParentTab.IsHorizontalTabs)
						selectedIndex++;
					break;
				case Keys.Down:
					if (ParentTab.SelectedIndex < ParentTab.TabCount - 1 && !ParentTab.IsHorizontalTabs)
						selectedIndex++;
					break;
				default:
					base.OnKeyDown(e);
					return;
			}

			// When the index is already at an end, no selection change happens. The key is still
			// marked handled, so it does not move focus elsewhere.
			if (ParentTab.SelectedIndex != selectedIndex)
			{
				ParentTab.SelectedIndex = selectedIndex;
				ParentTab.ScrollToSelectedTab();
				// Focus follows the newly selected page so that repeated arrow presses keep
				// working.
				if (ParentTab.SelectedTab != null)
					ParentTab.SelectedTab.Focus();
			}

			e.Handled = true;
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseMove"/> event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// A pending tab click point turns into a tab drag only after the mouse moves more than
			// 5 pixels on either axis from it. Without that threshold, small jitter during a click
			// would start a drag.
			bool ignoreMove = !tabClickPoint.IsEmpty;
			if (ignoreMove)
			{
				ignoreMove = Math.Abs(e.X - tabClickPoint.X) > 5 || Math.Abs(e.Y - tabClickPoint.Y) > 5;
			}

			if (ParentTabsEnabled && ignoreMove)
			{
				// The click point is cleared before the drag starts so the next move does not
				// start a second drag. The cast assumes the parent is a C1DockingTab whenever the
				// owner tab reports a mouse press on a tab.
				tabClickPoint = Point.Empty;
				((C1DockingTab)Parent).BeginTabDrag(e);
			}
			else
			{
				OnMouseMoveCloseButton(e);
				OnMouseMovePinButton(e);
				OnMouseMoveListButton(e);
				base.OnMouseMove(e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseUp"/> event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// A mouse press that began on a tab is ended here, whatever the button. A caption
			// button acts only when it was both pressed and is still hot at release, so dragging
			// off a button cancels it.
			if (ParentTabsEnabled)
				((C1DockingTab)Parent).EndMousePress();
			if (e.Button == MouseButtons.Left)
			{
				if (pinButtonPressed && pinButtonHot)
					InitiateAutoHide();

				if (closeButtonPressed && closeButtonHot)
					InitiateClose();

				if (listButtonPressed && listButtonHot)
					InitiateShowMenu();
			}
			// Pressed and hot flags, the tooltip and the drag start point are cleared after every
			// release and on leave, so no state carries over to the next click.
			ResetMouseState();

			base.OnMouseUp(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseLeave"/> event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			ResetMouseState();
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// See <see cref="Control.OnLayout"/>.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);

			// The caption and button rects depend on the page size, so they are recomputed on
			// every layout.
			CalculateButtonRects();
		}

		/// <summary>
		/// Raises the <see cref="Control.Leave"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnLeave(EventArgs e)
		{
			Invalidate(this.captionRect);
			base.OnLeave(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.Enter"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnEnter(EventArgs e)
		{
			Invalidate(this.captionRect);
			base.OnEnter(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.OnParentChanged"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			if (Parent != null)
			{
				// Pages can only live in a C1DockingTab or an AutoHidePanel. Any other parent
				// throws before the base handler runs.
				if (!(Parent is C1DockingTab || Parent is AutoHidePanel))
					throw new ArgumentException(UiStrings.DockingTabPageParentError);

				CalculateButtonRects();
				Invalidate();
			}

			base.OnParentChanged (e);
		}

		/// <summary>
		/// Sets the control to the specified visible state.
		/// </summary>
		/// <param name="value">true to make the control visible; otherwise, false.</param>
		protected override void SetVisibleCore(bool value)
		{
			// Selection is only kept in sync with visibility while the parent tab is pinned. An
			// auto-hiding tab manages its own shown page.
			if (ParentTab != null && ParentTab.IsPinned)
			{
				if (value)
				{
					if (ParentTab.SelectedTab != this)
						ParentTab.SelectedTab = this;
				}
				else if (ParentTab.SelectedTab == this)
				{
					// Moves the selection off this page before it is hidden: to the next page, or
					// to the previous one when this is the last. With 3 tabs and index 2 selected,
					// the new index is 1; with index 0 selected, it becomes 1.
					int newIndex =
						(ParentTab.SelectedIndex == ParentTab.TabCount - 1) ? -1 : 1;
					ParentTab.SelectedIndex += newIndex;
				}
			}

			base.SetVisibleCore(value);
		}

		/// <summary>
		/// Raises the <see cref="Control.EnabledChanged"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
			InvalidateBoundsChangedTab();
		}

		/// <summary>
		/// See <see cref="Control.OnFontChanged"/>.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			// The page is invalidated before the base handler and laid out after it, so the button
			// rects are recalculated for the new font in OnLayout.
			Invalidate();
			base.OnFontChanged(e);
			PerformLayout();
		}

		#endregion

		#region Protected virtual methods

		/// <summary>
		/// Raises the <see cref="ToolTipTextChanged"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnToolTipTextChanged(EventArgs e)
		{
			if (ToolTipTextChanged != null)
				ToolTipTextChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="CaptionTextChanged"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnCaptionTextChanged(EventArgs e)
		{
			if (CaptionTextChanged != null)
				CaptionTextChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="TabVisibleChanged"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnTabVisibleChanged(EventArgs e)
		{
			if (TabVisibleChanged != null)
				TabVisibleChanged(this, e);
		}
		#endregion


		/// <summary>
		/// Changes input focus to this tab.
		/// </summary>
		/// <remarks>
		/// The page itself gets the focus only if the tab control allows it
		/// through the <see cref="C1DockingTab.TabsCanFocus"/> property; otherwise the next control is selected.
		/// </remarks>
		internal void FocusOrSelectNext()
		{
			// The page takes focus itself only when the parent tab allows tabs to focus. Otherwise
			// focus moves to the next selectable control, which can include child controls.
			bool parentAllowsFocus = Parent is C1DockingTab && ((C1DockingTab)Parent).TabsCanFocus;
			if (parentAllowsFocus)
				Focus();
			else
				SelectNextControl(this, true, true, true, true);
		}

		internal void DetachFromTab()
		{
			// Unregistering and clearing focus are skipped at design time. Any exception is
			// swallowed, so disposing cannot fail during teardown.
			if (DesignMode)
				return;

			try
			{
				if (ParentTab != null)
					ParentTab.RootTab.UnregisterPage(this);

				Form form = FindForm();
				if (form != null && form.ActiveControl != null)
				{
					// The form's active control is cleared when it is this page or a child of it,
					// so the form does not keep a reference to a detached control.
					if (form.ActiveControl == this || Contains(form.ActiveControl))
						form.ActiveControl = null;
				}
			}
			catch
			{
			}
		}

		internal void SetTabWidth(int width)
		{
			tabBounds.Width = width;
		}

		internal void SetTabHeight(int height)
		{
			tabBounds.Height = height;
		}

		internal void SetTabLocation(Point newLocation)
		{
			tabBounds.Location = newLocation;
		}

		private Size GetTextSize(string text, Graphics graphics)
		{
			// Text is measured with the caption string format and a 1024-pixel wrap width, then
			// rounded to whole pixels.
			SizeF size = graphics.MeasureString(text, Font, 1024, DockingTabRendererBase.CaptionStringFormat);
			return new Size((int)Math.Round(size.Width), (int)Math.Round(size.Height));
		}

		private void InvalidateBoundsChangedTab()
		{
			// Changes that alter tab size (text, image, enabled state) refresh the whole tab
			// control so the tabs are laid out again. The refresh happens only when the parent is
			// a C1DockingTab.
			if (Parent is C1DockingTab)
				((C1DockingTab)Parent).Refresh();
		}

		private void OnMouseMoveCloseButton(MouseEventArgs e)
		{
			// The tooltip and repaint fire only when the hot state changes, not on every move. The
			// tab control's text is preferred over the built-in default when a parent tab exists.
			// The same pattern applies to the list and pin buttons.
			bool closeHot = closeButtonHot;
			closeButtonHot = closeButtonRect.Contains(e.X, e.Y);
			if (closeHot != closeButtonHot)
			{
				Invalidate(this.closeButtonRect);
                if (closeButtonHot)
				{
					string tip = UiStrings.CloseText;
					if (ParentTab != null)
						tip = ParentTab.GetTooltipText(UIStringsEnum.DockingTabCloseTooltip);
					TooltipWindow.Show(this.closeButtonRect, tip);
				}
				else
					TooltipWindow.Hide();
			}
		}

		private void OnMouseMoveListButton(MouseEventArgs e)
		{
			bool listHot = listButtonHot;
			listButtonHot = listButtonRect.Contains(e.X, e.Y);
			if (listHot != listButtonHot)
			{
				Invalidate(this.listButtonRect);
                if (listButtonHot)
				{
					string tip = UiStrings.TabListText;
					if (ParentTab != null)
						tip = ParentTab.GetTooltipText(UIStringsEnum.DockingTabListTooltip);
 					TooltipWindow.Show(listButtonRect, tip);
				}
				else
					TooltipWindow.Hide();
			}
		}

		private void OnMouseMovePinButton(MouseEventArgs e)
		{
			bool pinHot = pinButtonHot;
			pinButtonHot = pinButtonRect.Contains(e.X, e.Y);
			if (pinHot != pinButtonHot)
			{
				Invalidate(this.pinButtonRect);
                if (pinButtonHot)
				{
					string tip = UiStrings.AutoHideText;
					if (ParentTab != null)
						tip = ParentTab.GetTooltipText(UIStringsEnum.DockingTabPinTooltip);
					TooltipWindow.Show(pinButtonRect, tip);
				}
				else
					TooltipWindow.Hide();
			}
		}

		private void ResetMouseState()
		{
			pinButtonPressed = false;
			closeButtonPressed = false;
			listButtonPressed = false;

			if (closeButtonHot)
			{
				closeButtonHot = false;
				Invalidate(this.closeButtonRect);
			}

			if (pinButtonHot)
			{
				pinButtonHot = false;
				Invalidate(this.pinButtonRect);
			}

			if (listButtonHot)
			{
				listButtonHot = false;
				Invalidate(this.listButtonRect);
			}
			
			TooltipWindow.Hide();
			tabClickPoint = Point.Empty;
		}

		private void InitiateClose()
		{
			if (Parent is C1DockingTab)
				((C1DockingTab)Parent).Close(this);
			else if (tabControl.OwnerTab != null)
				tabControl.OwnerTab.Close(this);
		}

		private void InitiateAutoHide()
		{
			C1DockingTab tabControl = (Parent as C1DockingTab);
			if (tabControl == null) tabControl = ParentTab;
			if (tabControl != null)
				tabControl.ToggleAutoHide();
		}

		private void InitiateShowMenu()
		{
			C1DockingTab tabControl = (Parent as C1DockingTab);
			if (tabControl == null) tabControl = ParentTab;
			if (tabControl != null)
			{
				Rectangle rect = listButtonRect;
				// The list button rect is in page coordinates. It is shifted by the page's Left
				// and Top into the parent's coordinates before the menu is shown.
				rect.X += Left;
				rect.Y += Top;

				tabControl.Overlay.ShowTabControlMenu(rect);
			}
		}

		internal void SetDefaultText()
		{
			PropertyDescriptor desc = TypeDescriptor.GetProperties(this)["Name"];
			if (desc != null && desc.PropertyType == typeof(string))
			{
				string name = (string)desc.GetValue(this);
				// A "c1" prefix is dropped in any case, then everything from the first digit on
				// becomes the page number. A name "c1DockingTabPage3" gives the suffix "3". A name
				// with no digit leaves Text unchanged, and if Text is still empty it falls back to
				// 'X'.
				if (name.ToLower().StartsWith("c1"))
					name = name.Substring(2);
				int index = name.IndexOfAny(digits);
				if (index >= 0)
					Text = string.Format(UiStrings.PageNameCompactFormat, name.Substring(index));
			}
			if (Text == null || Text.Length == 0)
				Text = string.Format(UiStrings.PageNameCompactFormat, 'X');
		}
	}
	#endregion
}
