/*
 * Hosts a ZoomPanel in a scrollable viewport built on an owner control and keeps a scroll position
 * display in step with it. AttachToControl replaces the owner's children with a 2x2
 * TableLayoutPanel whose first cell holds a BackgroundPanel containing the ZoomPanel, and
 * subscribes to owner, MDI parent, table and ZoomPanel events. In ScrollBar mode, real scroll bars
 * in the second row and column show the position and move the ZoomPanel. In ScrollIndicator mode,
 * two borderless ScrollIndicator forms are laid over the viewport in screen coordinates and fade
 * out on a timer. While a PreviewPanel is visible, ZoomPanel events are ignored and the bars
 * follow the preview's image bounds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.TouchToolKit
{
	internal class ScrollBarProcessor : IDisposable
	{
		private Control owner;
		private ZoomPanel zoompanel;
		private PreviewPanel previewPanel;
		private ScrollIndicatorMode scrollIndicatorMode = ScrollIndicatorMode.ScrollIndicator;
		/// <summary>
		/// Switching to ScrollBar builds the bars, which only happens once attached; any other mode
		/// removes them.
		/// </summary>
		public ScrollIndicatorMode ScrollIndicatorMode
		{
			get
			{
				return this.scrollIndicatorMode;
			}
			set
			{
				if (value != this.scrollIndicatorMode)
				{
					this.scrollIndicatorMode = value;
					if (this.scrollIndicatorMode == ScrollIndicatorMode.ScrollBar)
					{
						this.InitializeScrollBar();
						return;
					}
					this.UnloadScrollBar();
				}
			}
		}
		/// <summary>
		/// defaultPixelOffset is the indicator thickness, maxOffset is the smallest start position
		/// on an indicator track and the inset from the panel edge, and maxOpacity is the opacity
		/// of a shown indicator.
		/// </summary>
		private const int defaultPixelOffset = 5;
		private const int maxOffset = 7;
		private const double maxOpacity = 0.9;
		private bool canScrollIndicatorShow = false;
		public bool CanScrollIndicatorShow
		{
			get
			{
				return this.canScrollIndicatorShow;
			}
			set
			{
				if (value != this.canScrollIndicatorShow)
				{
					// Changing this refreshes both indicators at once; when it is off,
					// FreshScrollIndicator starts their fade-out.
					this.canScrollIndicatorShow = value;
					if (this.hScrollIndicator != null && this.vScrollIndicator != null)
					{
						this.FreshScrollIndicator(zoompanel.Location, zoompanel.Size);
					}
				}
			}
		}
		public PreviewPanel PreviewPanel
		{
			get
			{
				return this.previewPanel;
			}
			// Moves the ImageBoundsLocationChanged and VisibleChanged subscriptions from the
			// previous preview panel to the new one; null only unsubscribes.
			set
			{
				if (previewPanel != null)
				{
					previewPanel.ImageBoundsLocationChanged -= new EventHandler<ScrollLocationChangedEventArgs>(previewPanel_ImageBoundsLocationChanged);
					previewPanel.VisibleChanged -= new EventHandler(previewPanel_VisibleChanged);
				}
				previewPanel = value;
				if (previewPanel != null)
				{
					previewPanel.ImageBoundsLocationChanged += new EventHandler<ScrollLocationChangedEventArgs>(previewPanel_ImageBoundsLocationChanged);
					previewPanel.VisibleChanged += new EventHandler(previewPanel_VisibleChanged);
				}
			}
		}
		private BackgroundPanel backgroundPanel;
		private TableLayoutPanel tableLayoutPanel;
		private HScrollBar hScrollBar;
		private VScrollBar vScrollBar;
		private Panel panel;
		private ScrollIndicator hScrollIndicator;
		private ScrollIndicator vScrollIndicator;
		/// <summary>
		/// Color.Empty makes the BackColor setter fall back to the owner's BackColor once attached.
		/// </summary>
		private Color backColor = Color.Empty;
		private Image backgroundImage;
		private ImageLayout backgroundImageLayout = ImageLayout.Tile;
		/// <summary>
		/// Drives the indicator fade. HideScrollIndicator starts it; FreshScrollIndicator stops it,
		/// and so does the tick once both indicators reach zero opacity.
		/// </summary>
		private Timer timer = new Timer();
		internal HScrollBar HScrollBar
		{
			get { return this.hScrollBar; }
		}
		internal VScrollBar VScrollBar
		{
			get { return this.vScrollBar; }
		}
		internal ScrollIndicator HScrollIndicator
		{
			get { return this.hScrollIndicator; }
		}
		internal ScrollIndicator VScrollIndicator
		{
			get { return this.vScrollIndicator; }
		}
		public Color BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				if (this.backColor != value)
				{
					this.backColor = value;
					if (backgroundPanel != null)
					{
						if (BackColor != Color.Empty)
						{
							backgroundPanel.BCColor = this.backColor;
						}
						else
						{
							backgroundPanel.BCColor = this.owner.BackColor;
						}
					}
				}
			}
		}
		public Image BackgroundImage
		{
			get
			{
				return this.backgroundImage;
			}
			set
			{
				if (value != this.backgroundImage)
				{
					this.backgroundImage = value;
					if (backgroundPanel != null)
					{
						backgroundPanel.BCImage = this.backgroundImage;
					}
				}
			}
		}

		public ImageLayout BackgroundImageLayout
		{
			get
			{
				return this.backgroundImageLayout;
			}
			set
			{
				if (value != this.backgroundImageLayout)
				{
					this.backgroundImageLayout = value;
					if (backgroundPanel != null)
					{
						backgroundPanel.BCImageLayout = this.backgroundImageLayout;
					}
				}
			}
		}

		public void Dispose()
		{
			// Runs before the timer is disposed because it unsubscribes the timer's Tick handler.
			this.DetachToControl();
			if (timer != null)
			{
				timer.Dispose();
				timer = null;
			}
		}


		/// <summary>
		/// Removes every handler AttachToControl added and disposes the scroll bars, indicators,
		/// background panel and table. backgroundPanel and panel only exist after tableLayoutPanel
		/// was created, so the table is non-null where they are removed from it. The table is
		/// cleared and disposed last.
		/// </summary>
		public void DetachToControl()
		{
			timer.Tick -= new EventHandler(ScorllIndicatorTick);
			if (owner != null)
			{
				Form form = owner as Form;
				if (form != null && form.IsMdiChild)
				{
					form.MdiParent.SizeChanged -= new EventHandler(owner_LocationChanged);
					form.MdiParent.LocationChanged -= new EventHandler(owner_LocationChanged);
				}
				owner.LocationChanged -= new EventHandler(owner_LocationChanged);
				owner = null;
			}
			if (tableLayoutPanel != null)
			{
				tableLayoutPanel.SizeChanged -= new EventHandler(containerSizeChanged);
				tableLayoutPanel.LocationChanged -= new EventHandler(owner_LocationChanged);
			}

			if (zoompanel != null)
			{
				zoompanel.LocationChanged -= new EventHandler(zoomPanel_LocationChanged);
				zoompanel.SizeChanged -= new EventHandler(zoomPanel_SizeChanged);
				zoompanel = null;
			}
			if (previewPanel != null)
			{
				previewPanel.ImageBoundsLocationChanged -= new EventHandler<ScrollLocationChangedEventArgs>(previewPanel_ImageBoundsLocationChanged);
				previewPanel.VisibleChanged -= new EventHandler(previewPanel_VisibleChanged);
				previewPanel = null;
			}

			if (hScrollBar != null)
			{
				hScrollBar.Dispose();
				hScrollBar = null;
			}
			if (vScrollBar != null)
			{
				vScrollBar.Dispose();
				vScrollBar = null;
			}
			if (hScrollIndicator != null)
			{
				hScrollIndicator.Dispose();
				hScrollIndicator = null;
			}
			if (vScrollIndicator != null)
			{
				vScrollIndicator.Dispose();
				vScrollIndicator = null;
			}
			if (backgroundPanel != null)
			{
				tableLayoutPanel.Controls.Remove(backgroundPanel);
				backgroundPanel.Dispose();
				backgroundPanel = null;
			}
			if (panel != null)
			{
				tableLayoutPanel.Controls.Remove(panel);
				panel.Dispose();
				panel = null;
			}
			if (tableLayoutPanel != null)
			{
				tableLayoutPanel.Controls.Clear();
				tableLayoutPanel.Dispose();
				tableLayoutPanel = null;
			}
		}

		/// <summary>
		/// For an MDI parent ZoomPanel nothing is wired, and the owner is returned both as result
		/// and as container. Otherwise the result is the BackgroundPanel, with the TableLayoutPanel
		/// as container. The owner's children are cleared before the table goes in, then the
		/// ZoomPanel's RibbonControls are re-added beside it. The indicators stay null when the
		/// owner has no form.
		/// </summary>
		public Control AttachToControl(Control owner, ZoomPanel zoomPanel, out Control container)
		{
				if (zoomPanel.IsMdiForm)
				{
					container = owner;
					return owner;
				}
				this.owner = owner;
				this.owner.LocationChanged += new EventHandler(owner_LocationChanged);
				Form mdiChild = owner as Form;
				if (mdiChild != null)
				{
					if (mdiChild.IsMdiChild)
					{
						mdiChild.MdiParent.SizeChanged += new EventHandler(owner_LocationChanged);
						mdiChild.MdiParent.LocationChanged += new EventHandler(owner_LocationChanged);
					}
				}

				this.zoompanel = zoomPanel;
				this.zoompanel.LocationChanged += new EventHandler(zoomPanel_LocationChanged);
				zoomPanel.SizeChanged += new EventHandler(zoomPanel_SizeChanged);

				hScrollIndicator = CreateScrollIndicator(false);
				vScrollIndicator = CreateScrollIndicator(true);

				backgroundPanel = new BackgroundPanel();
				backgroundPanel.Dock = DockStyle.Fill;
				backgroundPanel.Margin = new Padding(0);
				Color color = BackColor;
				backgroundPanel.BCColor = BackColor;
				backgroundPanel.BCImage = BackgroundImage;
				backgroundPanel.BCImageLayout = BackgroundImageLayout;

				tableLayoutPanel = new TableLayoutPanel();
				tableLayoutPanel.Dock = DockStyle.Fill;
				tableLayoutPanel.ColumnCount = 2;
				tableLayoutPanel.RowCount = 2;
				// Column 0 and row 0 take all remaining space; the autosized column 1 and row 1
				// take the vertical and horizontal scroll bars.
				tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
				tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
				tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
				tableLayoutPanel.RowStyles.Add(new RowStyle());
				tableLayoutPanel.Controls.Add(backgroundPanel, 0, 0);

				container = tableLayoutPanel;
				this.owner.Controls.Clear();
				this.owner.Controls.Add(tableLayoutPanel);
				for (int i = 0 ; i < zoomPanel.RibbonControls.Count ; i++)
				{
					this.owner.Controls.Add(zoomPanel.RibbonControls[i]);
				}
				backgroundPanel.Controls.Add(zoomPanel);
				container.SizeChanged += new EventHandler(containerSizeChanged);
				container.LocationChanged += new EventHandler(owner_LocationChanged);

				if (scrollIndicatorMode == ScrollIndicatorMode.ScrollBar)
				{
					InitializeScrollBar();
				}
				// 40 ms between fade steps.
				timer.Interval = 40;
				timer.Tick += new EventHandler(ScorllIndicatorTick);
				return backgroundPanel;
		}

		private void containerSizeChanged(object sender, EventArgs e)
		{
			// Recomputes LargeChange for the new viewport before scroll bar values are reapplied.
			this.ChangeContainerSizeOnHidingScrollIndicator();

			if (scrollIndicatorMode == ScrollIndicatorMode.ScrollBar)
			{
				UpdateScrollBarValuseRangeAndLocation(zoompanel.Size, zoompanel.Location);
			}
			else if (scrollIndicatorMode == ScrollIndicatorMode.ScrollIndicator)
			{
				FreshScrollIndicator(zoompanel.Location, zoompanel.Size);
			}
		}

		/// <summary>
		/// Indicators are top-level windows placed in screen coordinates, so moving the owner, its
		/// MDI parent or the table, or resizing the MDI parent, must reposition them.
		/// </summary>
		private void owner_LocationChanged(object sender, EventArgs e)
		{
			if (zoompanel != null)
			{
				FreshScrollIndicator(zoompanel.Location, zoompanel.Size);
			}
		}

		/// <summary>
		/// Hiding the preview resyncs bars or indicators with the ZoomPanel. Showing a preview with
		/// UseAlternativeContent makes the indicators transparent and, when all three exist, hides
		/// the bars and the corner panel.
		/// </summary>
		private void previewPanel_VisibleChanged(object sender, EventArgs e)
		{
			if (!previewPanel.Visible)
			{
				if (zoompanel != null)
				{
					zoomPanel_LocationChanged(this, EventArgs.Empty);
				}
			}
			else
			{
				if (previewPanel.UseAlternativeContent)
				{
					if (hScrollIndicator != null) hScrollIndicator.Opacity = 0;
					if (vScrollIndicator != null) vScrollIndicator.Opacity = 0;
					if (hScrollBar != null && vScrollBar != null && panel != null)
					{
						hScrollBar.Visible = false;
						vScrollBar.Visible = false;
						panel.Visible = false;
					}
				}
			}
		}

		void previewPanel_ImageBoundsLocationChanged(object sender, ScrollLocationChangedEventArgs e)
		{
			// In ScrollBar mode the bars track the preview image's bounds rather than the
			// ZoomPanel.
			if (scrollIndicatorMode == ScrollIndicatorMode.ScrollBar)
			{
				UpdateScrollBarValuseRangeAndLocation(previewPanel.ImageBounds.Size, previewPanel.ImageBounds.Location);
			}
		}

		private void zoomPanel_SizeChanged(object sender, EventArgs e)
		{
			// While a preview is visible the ZoomPanel is not tracked here or in
			// zoomPanel_LocationChanged; previewPanel_VisibleChanged resyncs once the preview
			// hides.
			if (previewPanel == null || !previewPanel.Visible)
			{
				if (scrollIndicatorMode == ScrollIndicatorMode.ScrollBar)
				{
					UpdateScrollBarValuseRangeAndLocation(zoompanel.Size, zoompanel.Location);
				}
				else if (scrollIndicatorMode == ScrollIndicatorMode.ScrollIndicator)
				{
					FreshScrollIndicator(zoompanel.Location, zoompanel.Size);
				}
			}
		}

		private void zoomPanel_LocationChanged(object sender, EventArgs e)
		{

			if (previewPanel == null || !previewPanel.Visible)
			{
				if (scrollIndicatorMode == ScrollIndicatorMode.ScrollBar)
				{
					UpdateScrollBarValuseRangeAndLocation(zoompanel.Size, zoompanel.Location);
				}
				else if (scrollIndicatorMode == ScrollIndicatorMode.ScrollIndicator)
				{
					FreshScrollIndicator(zoompanel.Location, zoompanel.Size);
				}
			}
		}
		/// <summary>
		/// The indicator starts fully transparent and is shown with SW_SHOWNOACTIVATE so it does
		/// not take activation. Setting Owner keeps it above that form.
		/// </summary>
		private ScrollIndicator CreateScrollIndicator(bool vertical)
		{
			Form childForm = owner.FindForm();
			if (childForm == null)
			{
				return null;
			}
			// 阴影颜色貌似是随机的，和当前窗口颜色有关，没办法了只能取个差不多的颜色值。
			ScrollIndicator indicator = new ScrollIndicator(vertical) { Owner = childForm, BackColor = Color.FromArgb(201, 201, 201), Opacity = 0, StartPosition = FormStartPosition.Manual };
			User32.ShowWindow(indicator.Handle, ShowWindowFlags.SW_SHOWNOACTIVATE);
			return indicator;
		}
		/// <summary>
		/// Cancels any pending fade and shows each indicator at maxOpacity when its bounds
		/// intersect the visible area. Instead it starts the fade when showing is off, the mode is
		/// not ScrollIndicator, or the content is not larger than the table in both width and
		/// height.
		/// </summary>
		internal void FreshScrollIndicator(Point location, Size size)
		{
			if (hScrollIndicator != null && vScrollIndicator != null && tableLayoutPanel!=null)
			{
				AcculateScrollIndicatorBounds(location, size);
				if (!canScrollIndicatorShow || scrollIndicatorMode != ScrollIndicatorMode.ScrollIndicator || 
					size.Width <= tableLayoutPanel.Width || size.Height <= tableLayoutPanel.Height)
				{
					HideScrollIndicator();
					return;
				}
				hasEvent = false;
				timer.Stop();
				if (hScrollIndicator.IsVisibleInValidRectangle)
				{
					hScrollIndicator.Opacity = maxOpacity;
				}
				if (vScrollIndicator.IsVisibleInValidRectangle)
				{
					vScrollIndicator.Opacity = maxOpacity;
				}
			}
		}
		/// <summary>
		/// The track is the panel extent minus defaultPixelOffset and 21. The thumb starts at the
		/// scrolled fraction of the track plus maxOffset, and its length is the visible fraction.
		/// Example: a panel height of 426 gives a track of 400; content of 1600 at Y=-400 gives
		/// start 107 and length 106. Content pushed past its start clamps the start to 7 and
		/// shrinks the length by the overshoot. An end past the track is trimmed.
		/// </summary>
		public void AcculateScrollIndicatorBounds(Point location, Size size)
		{
			int value = (int)((backgroundPanel.Height - defaultPixelOffset - 21) * ((float)(-location.Y) / (float)size.Height)) + maxOffset;
			int changeValue = 0;
			if (value < maxOffset)
			{
				changeValue -= maxOffset - value;
				value = maxOffset;
			}
			Point verticalCanvasLocation = new Point(backgroundPanel.Width - defaultPixelOffset - maxOffset, value);
			verticalCanvasLocation = this.tableLayoutPanel.PointToScreen(verticalCanvasLocation);
			changeValue += (int)((backgroundPanel.Height - defaultPixelOffset - 21) * ((float)backgroundPanel.Height / (float)size.Height));
			if (value + changeValue > backgroundPanel.Height - defaultPixelOffset - 21)
			{
				changeValue -= value + changeValue - (backgroundPanel.Height - defaultPixelOffset - 21);
			}
			Size verticalCanvasSize = new Size(defaultPixelOffset, changeValue);

			value = (int)((backgroundPanel.Width - defaultPixelOffset - 21) * ((float)(-location.X) / (float)size.Width)) + maxOffset;
			changeValue = 0;
			if (value < maxOffset)
			{
				changeValue -= maxOffset - value;
				value = maxOffset;
			}
			Point horizontalCanvasLocation = new Point(value, backgroundPanel.Height - defaultPixelOffset - maxOffset);
			horizontalCanvasLocation = this.tableLayoutPanel.PointToScreen(horizontalCanvasLocation);
			changeValue += (int)((backgroundPanel.Width - defaultPixelOffset - 21) * ((float)backgroundPanel.Width / (float)size.Width));
			if (value + changeValue > backgroundPanel.Width - defaultPixelOffset - 21)
			{
				changeValue -= value + changeValue - (backgroundPanel.Width - defaultPixelOffset - 21);
			}
			Size horizontalCanvasSize = new Size(changeValue, defaultPixelOffset);

			Rectangle validRectangle = FreshValidRectangle();

			AdjustScrollIndicatorBounds(hScrollIndicator, new Rectangle(horizontalCanvasLocation, horizontalCanvasSize), validRectangle);
			AdjustScrollIndicatorBounds(vScrollIndicator, new Rectangle(verticalCanvasLocation, verticalCanvasSize), validRectangle);
		}
		/// <summary>
		/// Rectangle.Intersect yields Empty when there is no overlap. The indicator is then made
		/// transparent and flagged, so FreshScrollIndicator will not raise its opacity.
		/// </summary>
		public void AdjustScrollIndicatorBounds(ScrollIndicator scrollindicator, Rectangle scrollIndicatorBounds, Rectangle validRectangle)
		{
			if (scrollindicator != null)
			{
				scrollIndicatorBounds.Intersect(validRectangle);
				if (scrollIndicatorBounds != Rectangle.Empty)
				{
					scrollindicator.Bounds = scrollIndicatorBounds;
					scrollindicator.IsVisibleInValidRectangle = true;
				}
				else
				{
					scrollindicator.Opacity = 0;
					scrollindicator.IsVisibleInValidRectangle = false;
				}
			}
		}
		/// <summary>
		/// Returns the table's client area in screen coordinates, clipped by the client area of
		/// every ancestor: the part visible through all its parents.
		/// </summary>
		public Rectangle FreshValidRectangle()
		{
			Control con = this.tableLayoutPanel;
			Rectangle validRectangle = con.RectangleToScreen(con.ClientRectangle);
			while (con.Parent != null)
			{
				con = con.Parent;
				validRectangle.Intersect(con.RectangleToScreen(con.ClientRectangle));
			}
			return validRectangle;
		}

		private void HideScrollIndicator()
		{
			// hasEvent stops repeated calls from restarting the 500 ms delay; FreshScrollIndicator
			// clears it.
			if (!hasEvent)
			{
				hasEvent = true;
				ticks = Environment.TickCount;
				timer.Start();
			}
		}
		private bool hasEvent = false;
		private int ticks;
		/// <summary>
		/// Fading starts once the TickCount difference from HideScrollIndicator exceeds 500 ms in
		/// either direction. Each tick then lowers the opacity by 0.2. Form.Opacity clamps to 0..1,
		/// so 0.9 reaches 0 after five ticks.
		/// </summary>
		private void ScorllIndicatorTick(object sender, EventArgs e)
		{
			if (System.Environment.TickCount - ticks > 500 || System.Environment.TickCount - ticks < -500)
			{
				if (hasEvent)
				{
					if (hScrollIndicator != null && hScrollIndicator.Opacity != 0)
					{
						hScrollIndicator.Opacity -= 0.2;
					}
					if (vScrollIndicator != null && vScrollIndicator.Opacity != 0)
					{
						vScrollIndicator.Opacity -= 0.2;
					}
					if (hScrollIndicator != null && hScrollIndicator.Opacity == 0 && vScrollIndicator != null && vScrollIndicator.Opacity == 0)
					{
						timer.Stop();
					}
				}
			}
		}
		/// <summary>
		/// Existing bars are removed first so repeated calls do not stack controls. Nothing happens
		/// before AttachToControl has created the background panel; AttachToControl calls this
		/// again then. The bars and corner panel start hidden;
		/// UpdateScrollBarValuseRangeAndLocation shows them only when the content overflows.
		/// </summary>
		private void InitializeScrollBar()
		{
			UnloadScrollBar();
			if (backgroundPanel != null)
			{
				hScrollBar = new HScrollBar();
				vScrollBar = new VScrollBar();

				panel = new Panel();
				panel.Margin = new Padding(0);
				panel.Width = SystemInformation.VerticalScrollBarWidth;
				panel.Height = SystemInformation.HorizontalScrollBarHeight;
				panel.Dock = DockStyle.Fill;
				panel.BackColor = SystemColors.Control;
				panel.Visible = false;
				vScrollBar.Visible = false;
				hScrollBar.Visible = false;
				tableLayoutPanel.Controls.Add(panel, 1, 1);

				hScrollBar.Dock = DockStyle.Fill;
				vScrollBar.Dock = DockStyle.Fill;

				tableLayoutPanel.Controls.Add(hScrollBar, 0, 1);
				tableLayoutPanel.Controls.Add(vScrollBar, 1, 0);

				ChangeContainerSizeOnHidingScrollIndicator();

				hScrollBar.ValueChanged += new EventHandler(hscrollBar_ValueChanged);
				vScrollBar.ValueChanged += new EventHandler(vscrollBar_ValueChanged);
				UpdateScrollBarValuseRangeAndLocation(zoompanel.Size, zoompanel.Location);
			}
		}
		private void UpdateScrollBarValuseRangeAndLocation(Size size, Point location)
		{
			if (hScrollBar != null && vScrollBar != null)
			{
				// All three are hidden when the table is at least as wide as the content minus one
				// pixel, or at least as tall, so the bars show only when the content overflows in
				// both directions.
				if (tableLayoutPanel.Width >= size.Width - 1 || tableLayoutPanel.Height >= size.Height - 1)
				{
					vScrollBar.Visible = false;
					hScrollBar.Visible = false;
					panel.Visible = false;
					return;
				}
				else
				{
					vScrollBar.Visible = true;
					hScrollBar.Visible = true;
					panel.Visible = true;
				}
				SetScrollBarValue(hScrollBar, size.Width, backgroundPanel.Width, location.X);
				SetScrollBarValue(vScrollBar, size.Height, backgroundPanel.Height, location.Y);
			}
		}
		/// <summary>
		/// LargeChange is the viewport extent minus the other bar's thickness, and SmallChange is a
		/// twentieth of it. This is skipped while the table is no larger than a scroll bar.
		/// SetScrollBarValue later replaces Maximum using this LargeChange.
		/// </summary>
		private void ChangeContainerSizeOnHidingScrollIndicator()
		{
			if (backgroundPanel != null && tableLayoutPanel != null && tableLayoutPanel.Width > SystemInformation.VerticalScrollBarWidth &&
				tableLayoutPanel.Height > SystemInformation.HorizontalScrollBarHeight)
			{
				if (hScrollBar != null)
				{
					hScrollBar.Maximum = zoompanel.Width - 1 - SystemInformation.VerticalScrollBarWidth;
					hScrollBar.LargeChange = tableLayoutPanel.Width - SystemInformation.VerticalScrollBarWidth;
					hScrollBar.SmallChange = hScrollBar.LargeChange / 20;
				}
				if (vScrollBar != null)
				{
					vScrollBar.Maximum = zoompanel.Height - 1 - SystemInformation.HorizontalScrollBarHeight;
					vScrollBar.LargeChange = tableLayoutPanel.Height - SystemInformation.HorizontalScrollBarHeight;
					vScrollBar.SmallChange = vScrollBar.LargeChange / 20;
				}
			}
			return;
		}
		/// <summary>
		/// A WinForms scroll bar reaches at most Maximum - LargeChange + 1, so this Maximum lets
		/// the value run from 0 to content minus viewport. Example: content 1000, viewport 400 and
		/// LargeChange 380 give Maximum 979 and a top value of 600. Content pushed past its start,
		/// or with its far edge short of the viewport, widens the range by that gap: at location
		/// -700 the far edge is 100 short, giving 1079. Value becomes -location clamped to
		/// Minimum..Maximum.
		/// </summary>
		private void SetScrollBarValue(ScrollBar scrollBar, int ZoomValue, int BackgroundValue, int LocationValue)
		{
			// 如果ZoomPanel变大则visibleScrollBar的Maximum为zoom-background+visibleScrollBar.LargeChange
			int value = ZoomValue - BackgroundValue + scrollBar.LargeChange - 1;
			// 解决滚动迟缓问题
			if (LocationValue > 0)
			{
				value += LocationValue;
			}
			else if (LocationValue + ZoomValue < BackgroundValue)
			{
				value -= LocationValue + ZoomValue - BackgroundValue;
			}
			scrollBar.Maximum = value > 0 ? value : 0;
			if (-LocationValue <= scrollBar.Maximum && -LocationValue >= scrollBar.Minimum)
			{
				scrollBar.Value = -LocationValue;
			}
			else if (-LocationValue > scrollBar.Maximum)
			{
				scrollBar.Value = scrollBar.Maximum;
			}
			else
			{
				scrollBar.Value = scrollBar.Minimum;
			}
		}

		private void vscrollBar_ValueChanged(object sender, EventArgs e)
		{
			// The ZoomPanel moves only if its bottom edge stays at or below the viewport's bottom,
			// so values past content minus viewport leave it in place.
			if (-this.vScrollBar.Value + this.zoompanel.Height >= this.backgroundPanel.Height)
			{
				this.zoompanel.Location = new Point(this.zoompanel.Location.X, -this.vScrollBar.Value);
			}
		}

		private void hscrollBar_ValueChanged(object sender, EventArgs e)
		{
			// Same rule for the horizontal axis, using widths.
			if (-this.hScrollBar.Value + this.zoompanel.Width >= this.backgroundPanel.Width)
			{
				this.zoompanel.Location = new Point(-this.hScrollBar.Value, this.zoompanel.Location.Y);
			}
		}
		private void UnloadScrollBar()
		{
			if (hScrollBar != null)
			{
				tableLayoutPanel.Controls.Remove(hScrollBar);
				hScrollBar.ValueChanged -= new EventHandler(hscrollBar_ValueChanged);
				hScrollBar.Dispose();
				hScrollBar = null;
			}
			if (vScrollBar != null)
			{
				tableLayoutPanel.Controls.Remove(vScrollBar);
				vScrollBar.ValueChanged -= new EventHandler(vscrollBar_ValueChanged);
				vScrollBar.Dispose();
				vScrollBar = null;
			}
			if (panel != null)
			{
				// Disposing a control also removes it from its parent, so the corner panel needs
				// no explicit Remove.
				panel.Dispose();
				panel = null;
			}
		}
	}
}
