using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Util;

namespace C1.Framework
{
	/// <summary>
	/// Panel for use with scrolling scrollable content. Contains an horizontal and
	/// vertical scrollbar and a scrollable content panel (<see cref="ScrollablePanel"/>).
	/// The content to scroll can easily be changed through the <see cref="ContentElement"/>
	/// property.
	/// </summary>
	public class ScrollBarPanel : BasePanel
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="style">Style for this panel</param>
		public ScrollBarPanel(Style style) : base(style)
		{
			// The add order fixes the indexes used by ScrollablePanel (0), ScrollBarVertical (1)
			// and ScrollBarHorizontal (2).
			Children.Add(new ScrollablePanel());
			Children.Add(new ScrollBarElement(false));
			Children.Add(new ScrollBarElement(true));

			ScrollablePanel.ScrollPositionChanged +=new EventHandler(OnScrollPanelScrollPositionChanged);
			ScrollBarVertical.ValueChanged += new EventHandler(OnScrollBarValueChanged);
			ScrollBarHorizontal.ValueChanged += new EventHandler(OnScrollBarValueChanged);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ScrollBarPanel() : this (null)
		{}

		#region ** fields
		private bool _forceBars = false;
		private ScrollBars _scrollBars = ScrollBars.Both;
		private int _buttonSize =  -1;
		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets which scrollbars are visible on this panel
		/// </summary>
		public ScrollBars ScrollBars
		{
			get
			{
				return _scrollBars;
			}
			set
			{
				if (_scrollBars != value)
				{
					_scrollBars = value;
					SetDirty();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the scrollbars always need to adjust layout, independent of the size of the content.
		/// </summary>
		public bool ForceScrollBars
		{
			get
			{
				return _forceBars;
			}
			set
			{
				if (_forceBars != value)
				{
					_forceBars = value;
					SetDirty();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the buttonsize of the scrollbars. If it is not set the systemvalues is used.
		/// </summary>
		public int ButtonSize
		{
			get
			{
				return _buttonSize;
			}
			set
			{
				if (_buttonSize != value)
				{
					_buttonSize = value;
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="ScrollablePanel"/> of this panel.
		/// </summary>
		public ScrollablePanel ScrollablePanel
		{
			get
			{
				return Children[0] as ScrollablePanel;
			}
		}

		/// <summary>
		/// Gets or sets the content of this panel that is displayed in the <see cref="ScrollablePanel"/>.
		/// </summary>
		public Element ContentElement
		{
			get
			{
				return ScrollablePanel.ContentElement;
			}
			set
			{
				ScrollablePanel.ContentElement = value;
			}
		}

		/// <summary>
		/// Gets the vertical scrollbar of this panel.
		/// </summary>
		public ScrollBarElement ScrollBarVertical
		{
			get
			{
				return Children[1] as ScrollBarElement;
			}
		}

		/// <summary>
		/// Gets the horizontal scrollbar of this panel.
		/// </summary>
		public ScrollBarElement ScrollBarHorizontal
		{
			get
			{
				return Children[2] as ScrollBarElement;
			}
		}
		#endregion

		/// <summary>
		/// compute the layout of this element.
		/// </summary>
		/// <param name="g"></param>
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				ScrollablePanel pnl = ScrollablePanel;
				ScrollBarElement bhor = ScrollBarHorizontal;
				ScrollBarElement bvert = ScrollBarVertical;
				// This must be set before the children are laid out below, so the bars measure
				// with the current size.
				bhor.ButtonSize = bvert.ButtonSize = ButtonSize;

				bool rtl = RightToLeft;
				// RightToLeft is not supported by ScrollableControl. thus we don't use it here

				// first arrange with no bars to find content size
				SetSize(200, 200);
				pnl.Layout(g);
				Size csize = Size.Empty;

				if (ContentElement != null)
				{
					csize = ContentElement.Size;
					if (AutoSize)
					{
						// go back to full size
						Rectangle r = new Rectangle(Point.Empty, csize);
						r = RenderStyle.Inflate(r);
						SetSizeToContent(r.Width, r.Height, false);
					}
				}

				// The system bar width at the device DPI is scaled by zoom, rounded to the nearest
				// pixel by the +0.5, and the border is added.
				bvert.SetWidth((int)(DpiHelper.GetVerticalScrollBarWidth(GetDeviceDPI()) * bvert.ZoomFactor + 0.5f + bvert.RenderStyle.Border.Width));
				bhor.SetHeight((int)(DpiHelper.GetHorizontalScrollBarHeight(GetDeviceDPI()) * bhor.ZoomFactor + 0.5f + bhor.RenderStyle.Border.Height));


				// then set sizes with correct client area
				SetSizes(csize);
				foreach (Element el in Children)
					el.Layout(g);

				// Reserving bar space narrows the client area, which can change the content size.
				// In that case the sizes are computed again from the new size.
				if (ContentElement != null)
				{
					// check new content size, recompute if changed
					if (csize.Width != ContentElement.Size.Width ||
						csize.Height != ContentElement.Size.Height)
					{
						SetSizes(ContentElement.Size);
						foreach (Element el in Children)
							el.Layout(g);
					}
				}
				SetDirty(false);
			}
		}

		private void SetSizes(Size csize)
		{
			ScrollablePanel pnl = ScrollablePanel;
			ScrollBarElement bhor = ScrollBarHorizontal;
			ScrollBarElement bvert = ScrollBarVertical;
			bool rtl = RightToLeft;
			Rectangle crect = ContentBounds;

			bool vert = false;
			if (_scrollBars == ScrollBars.Both || _scrollBars == ScrollBars.Vertical)
			{
				vert = csize.Height > crect.Height || _forceBars;
			}

			if (vert)
			{
				if (rtl)
					crect.X += bvert.Width;
				crect.Width -= bvert.Width;
			}
			bvert.Visible = vert;
			// A bar shown only because ForceScrollBars is set stays disabled while the content
			// fits.
			bvert.Enabled = csize.Height > crect.Height;

			bool hori = false;
			if (_scrollBars == ScrollBars.Both || _scrollBars == ScrollBars.Horizontal)
			{
				// The width compared here has already been reduced by any vertical bar, so that
				// bar alone can make horizontal scrolling necessary.
				hori = csize.Width > crect.Width || _forceBars;
			}

			if (hori)
			{
				crect.Height -= bhor.Height;

				// A horizontal bar takes height from the client area, which can make content that
				// fitted vertically overflow. The vertical bar is then added late, but only when
				// Both is allowed. Example: content 120x95 in a 100x100 area with a 17-pixel bar
				// leaves 83 of height, so a vertical bar is needed.
				if (!vert && csize.Height > crect.Height)
				{
					if (_scrollBars == ScrollBars.Both)
					{
						if (rtl)
							crect.X += bvert.Width;
						crect.Width -= bvert.Width;

						bvert.Visible = true;
						bvert.Enabled = true;
					}
				}
			}
			bhor.Visible = hori;
			bhor.Enabled = csize.Width > crect.Width;

			pnl.Location = crect.Location;
			pnl.Size = crect.Size;

			bvert.Height = crect.Height;
			if (!rtl)
				bvert.Location = new Point(crect.Right, crect.Y);
			else
				bvert.Location = new Point(crect.X - bvert.Width, crect.Y);

			bhor.Width = crect.Width;
			bhor.Location = new Point(crect.X, crect.Bottom);

			// The scroll range is the content's overflow, never negative. Example: content height
			// 300 in a 100-pixel client area gives a Maximum of 200, and content that fits gives
			// 0.
			bvert.Maximum = Math.Max(0, csize.Height - crect.Height);
			bhor.Maximum = Math.Max(0, csize.Width - crect.Width);
		}

		/// <summary>
		/// Clone this panel
		/// </summary>
		/// <returns></returns>
		public override Element Clone()
		{
			ScrollBarPanel el = (ScrollBarPanel)base.Clone();

			// The clone's children may still carry handlers bound to this source panel. They are
			// removed and rebound to the clone, so each panel syncs only its own bars.
			el.ScrollablePanel.ScrollPositionChanged -= new EventHandler(OnScrollPanelScrollPositionChanged);
			el.ScrollBarVertical.ValueChanged -= new EventHandler(OnScrollBarValueChanged);
			el.ScrollBarHorizontal.ValueChanged -= new EventHandler(OnScrollBarValueChanged);

			el.ScrollablePanel.ScrollPositionChanged +=new EventHandler(el.OnScrollPanelScrollPositionChanged);
			el.ScrollBarVertical.ValueChanged += new EventHandler(el.OnScrollBarValueChanged);
			el.ScrollBarHorizontal.ValueChanged += new EventHandler(el.OnScrollBarValueChanged);

			return el;
		}

		private void OnScrollPanelScrollPositionChanged(object sender, EventArgs e)
		{
			Point p = ScrollablePanel.ScrollPosition;
			// ScrollablePanel offsets are zero or negative while bar values are positive, so the
			// sign is flipped. Example: position (0, -40) gives a vertical Value of 40.
			ScrollBarHorizontal.Value = -p.X;
			ScrollBarVertical.Value= -p.Y;

			OnScrollPositionChanged(new EventArgs());
		}

		private void OnScrollBarValueChanged(object sender, EventArgs e)
		{
			// This is the inverse of the mapping in OnScrollPanelScrollPositionChanged, and keeps
			// the panel offset at zero or below.
			ScrollablePanel.ScrollPosition = new Point(
				-ScrollBarHorizontal.Value,
				-ScrollBarVertical.Value);
		}
		/// <summary>
		/// Event triggered when the scrollposition is changed.
		/// </summary>
		public event EventHandler ScrollPositionChanged = null;
		/// <summary>
		/// Called when the scrollposition is changed
		/// </summary>
		/// <param name="e">Event arguments</param>
		public virtual void OnScrollPositionChanged(EventArgs e)
		{
			if (ScrollPositionChanged != null)
				ScrollPositionChanged(this, e);
		}
	}

	/// <summary>
	/// Panel for use with scrolling scrollable content. Contains buttons to scroll the content panel (<see cref="ScrollablePanel"/>),
	/// which also contains the content that needs to be scrolled. The content to scroll can easily be changed through the <see cref="ContentElement"/>
	/// property.
	/// </summary>
	public class ScrollableStackPanel : StackPanel
	{
		/// <summary>
		/// One style instance is shared by the buttons of every ScrollableStackPanel.
		/// </summary>
		private static Style _buttonStyle;

		#region ** constructors
		static ScrollableStackPanel()
		{
			Style sstyle = new Style();
			sstyle.Border = new Thickness(1);
			sstyle.Corners  = new Corners(5);
			sstyle.BackColor = SystemColors.Control;
			sstyle.HorizontalAlignment = sstyle.VerticalAlignment = Alignment.Center;
			// The pressed style is cloned from the finished base style, so it keeps the border,
			// corners and alignment and differs only in back color.
			sstyle.Pressed = sstyle.Clone();
			sstyle.Pressed.BackColor = SystemColors.ControlDark;
			_buttonStyle = sstyle;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="style">Style of this panel. The style will
		/// be the Child style for any child elements which do not
		/// have a style otherwise specified.</param>
		public ScrollableStackPanel(Style style) : base(style)
		{
			// The add order fixes the indexes used by ButtonPrevious (0), ScrollablePanel (1) and
			// ButtonNext (2), and gives the stacking order previous, content, next.
			Children.Add(new RepeatButtonElement(_buttonStyle, "prev"));
			Children.Add(new ScrollablePanel());
			Children.Add(new RepeatButtonElement(_buttonStyle, "next"));

			foreach (Element el in Children)
			{
				RepeatButtonElement rbe = el as RepeatButtonElement;
				if (rbe != null)
				{
					rbe.Focusable =true;
					rbe.ShowFocusRectangle = false;
					rbe.Click +=new EventHandler(OnButtonClick);
				}
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ScrollableStackPanel() : this (null)
		{}
		#endregion

		#region ** layout
		/// <summary>
		/// Layout this element.
		/// </summary>
		/// <param name="g">Graphics object used to measure String
		/// and Image elements.</param>
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				Element bprev = ButtonPrevious, bnext = ButtonNext;
				ScrollablePanel bpnl = ScrollablePanel;
				// The position is captured before the panel is resized and reapplied at the end,
				// so relayout keeps the same scroll offset.
				Point p = bpnl.ScrollPosition;

				base.Layout(g);
				bprev.Visible = bnext.Visible = ForceScrollButtons;
				// Both buttons start disabled. Each is enabled below only when there is content to
				// scroll toward in its direction.
				bprev.Enabled = bnext.Enabled = false;

				if (Orientation == Orientation.Vertical)
				{
					bpnl.Height = ContentBounds.Height;
					base.Layout(g);

					// A nonzero offset means the content has scrolled past its start, so there is
					// something before it.
					if (p.Y != 0)
					{
						bprev.Enabled = bprev.Visible = true;
						if (!ForceScrollButtons)
						{
							// Unless buttons are forced, a shown button takes space from the
							// panel. The panel is shrunk before the Next test, so that test uses
							// the reduced size.
							bpnl.Height -= bprev.Height;
							base.Layout(g);
						}
					}

					// Offsets are zero or negative, so this is true while content still extends
					// past the panel's end. Example: panel 100 and content 250 give a threshold of
					// -150, so an offset of -40 enables Next. Content of 80 gives 20, and offset 0
					// does not.
					if (p.Y > bpnl.Height - ContentElement.Height)
					{
						bnext.Enabled = bnext.Visible = true;
						if (!ForceScrollButtons)
						{
							bpnl.Height -= bnext.Height;
							base.Layout(g);
						}
					}
				}
				else
				{
					bpnl.Width = ContentBounds.Width;
					base.Layout(g);

					if (p.X != 0)
					{
						bprev.Enabled = bprev.Visible = true;
						if (!ForceScrollButtons)
						{
							bpnl.Width -= bprev.Width;
							base.Layout(g);
						}
					}

					if (p.X > bpnl.Width - ContentElement.Width)
					{
						bnext.Enabled = bnext.Visible = true;
						if (!ForceScrollButtons)
						{
							bpnl.Width -= bnext.Width;
							base.Layout(g);
						}
					}
				}
				bpnl.ScrollPosition = p;
				bpnl.Layout(g);
				SetDirty(false);
			}
		}
		#endregion

		#region ** event handlers

		private void OnButtonClick(object sender, EventArgs e)
		{
			Point p = ScrollPosition;
			// Previous moves the offset toward zero and Next moves it further negative. Example:
			// with a step of 5, an offset of -20 becomes -15 after Previous.
			int amount = (sender == ButtonPrevious ? ScrollStep : -ScrollStep);

			if (Orientation == Orientation.Vertical)
				p.Offset(0, amount);
			else
				p.Offset(amount, 0);
			ScrollPosition = p;
		}
		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets the position of scrolled area in this <see cref="ScrollableStackPanel"/>
		/// </summary>
		public Point ScrollPosition
		{
			get
			{
				return ScrollablePanel.ScrollPosition;
			}
			set
			{
				ScrollablePanel.ScrollPosition = value;
				// This marks the panel dirty so the next Layout recomputes button visibility for
				// the new offset.
				SetDirty();
			}
		}

		/// <summary>
		/// Gets or sets the step value that is used to scroll the <see cref="ContentElement"/>.
		/// </summary>
		public int ScrollStep
		{
			get
			{
				return _scrollSteps;
			}
			set
			{
				_scrollSteps = value;
			}
		}
		int _scrollSteps = 5;

		/// <summary>
		/// Gets or sets the delay in milliseconds of the scrollbutton elements.
		/// (<see cref="RepeatButtonElement.Delay"/>)
		/// </summary>
		public int ScrollDelay
		{
			get
			{
				return ButtonPrevious.Delay;
			}
			set
			{
				// Both buttons are always set together, so reading from ButtonPrevious alone
				// represents both.
				ButtonPrevious.Delay = ButtonNext.Delay = value;
			}
		}

		/// <summary>
		/// Gets or sets the hoverdelay in milliseconds of the scrollbutton elements.
		/// (<see cref="RepeatButtonElement.HoverDelay"/>)
		/// </summary>
		public int ScrollDelayHover
		{
			get
			{
				return ButtonPrevious.HoverDelay;
			}
			set
			{
				ButtonPrevious.HoverDelay = ButtonNext.HoverDelay = value;
			}
		}

		/// <summary>
		/// Gets or sets the interval in milliseconds of the scrollbutton elements.
		/// (<see cref="RepeatButtonElement.Interval"/>)
		/// </summary>
		public int ScrollInterval
		{
			get
			{
				return ButtonPrevious.Interval;
			}
			set
			{
				ButtonPrevious.Interval = ButtonNext.Interval = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the scroll buttons are always visible on this panel.
		/// </summary>
		public bool ForceScrollButtons
		{
			get
			{
				return _forceButtons;
			}
			set
			{
				if (value != _forceButtons)
				{
					_forceButtons = value;
					SetDirty();
				}
			}
		}
		private bool _forceButtons = true;

		/// <summary>
		/// Gets the previous <see cref="RepeatButtonElement"/> of this panel.
		/// </summary>
		public RepeatButtonElement ButtonPrevious
		{
			get
			{
				return Children[0] as RepeatButtonElement;
			}
		}

		/// <summary>
		/// Gets the next <see cref="RepeatButtonElement"/> of this panel.
		/// </summary>
		public RepeatButtonElement ButtonNext
		{
			get
			{
				return Children[2] as RepeatButtonElement;
			}
		}

		/// <summary>
		/// Gets the <see cref="ScrollablePanel"/> of this panel.
		/// </summary>
		public ScrollablePanel ScrollablePanel
		{
			get
			{
				return Children[1] as ScrollablePanel;
			}
		}

		/// <summary>
		/// Gets or sets the content of this panel that is displayed in the <see cref="ScrollablePanel"/>.
		/// </summary>
		public Element ContentElement
		{
			get
			{
				return ScrollablePanel.ContentElement;
			}
			set
			{
				ScrollablePanel.ContentElement = value;
			}
		}

		/// <summary>
		/// Gets or sets the buttonsize of the scrollbars. If it is not set the systemvalues is used.
		/// </summary>
		public int ButtonSize
		{
			get
			{
				Element b = ButtonPrevious;
				// The size is measured along the stacking axis, which is width when horizontal and
				// height when vertical.
				return Orientation != Orientation.Vertical ? b.Width : b.Height;
			}
			set
			{
				if (Orientation != Orientation.Vertical)
					ButtonPrevious.Width = ButtonNext.Width = value;
				else
					ButtonPrevious.Height = ButtonNext.Height = value;
			}
		}
		#endregion
	}
}
