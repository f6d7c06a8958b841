/*
 * A panel element that puts a scrollable content area next to a vertical and a horizontal scroll
 * bar, showing each bar when the content overflows or when ForceScrollBars is set. Layout measures
 * the content, optionally grows the panel to fit it, takes each shown bar's thickness out of the
 * content bounds and sets each bar's Maximum to the remaining overflow. Two handlers keep the
 * scroll position and the bar values mirrored, with each position coordinate being the negated bar
 * value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	internal class ScrollBarPanel : BasePanel
	{
		// fields
		private bool _forceScrollBars;
		private ScrollBars _scrollBars = ScrollBars.Both;
		/// <summary>
		/// Starts at -1 and is copied into both bars' ButtonSize on every dirty Layout.
		/// </summary>
		private int _buttonSize = -1;

		// ctor
		public ScrollBarPanel(Style style)
			: base(style)
		{
			// Order is fixed: the ScrollablePanel, ScrollBarVertical and ScrollBarHorizontal
			// properties read children 0, 1 and 2 by position.
			Children.Add(new ScrollablePanel());
			Children.Add(new ScrollBarElement(false));
			Children.Add(new ScrollBarElement(true));

			ScrollablePanel.ScrollPositionChanged += new EventHandler(scrollablePanel_ScrollPositionChanged);
			this.ScrollBarVertical.ValueChanged += new EventHandler(scrollBar_ValueChanged);
			this.ScrollBarHorizontal.ValueChanged += new EventHandler(scrollBar_ValueChanged);
		}
		public ScrollBarPanel()
			: this(null)
		{
		}

		// properties
		public ScrollBars ScrollBars
		{
			get { return this._scrollBars; }
			set
			{
				if (this._scrollBars != value)
				{
					this._scrollBars = value;
					SetDirty();
					Invalidate();
				}
			}
		}
		public bool ForceScrollBars
		{
			get { return this._forceScrollBars; }
			set
			{
				if (this._forceScrollBars != value)
				{
					this._forceScrollBars = value;
					SetDirty();
					Invalidate();
				}
			}
		}
		public int ButtonSize
		{
			get { return _buttonSize; }
			set
			{
				if (_buttonSize != value)
				{
					_buttonSize = value;
					// Only marks the panel dirty, so the new size reaches the bars on the next
					// Layout.
					SetDirty();
				}
			}
		}

		public ScrollablePanel ScrollablePanel
		{
			get
			{
				return Children[0] as ScrollablePanel;
			}
		}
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

		public ScrollBarElement ScrollBarVertical
		{
			get
			{
				return Children[1] as ScrollBarElement;
			}
		}
		public ScrollBarElement ScrollBarHorizontal
		{
			get
			{
				return Children[2] as ScrollBarElement;
			}
		}

		// overridden behavior
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				ScrollablePanel panel = this.ScrollablePanel;
				ScrollBarElement hsb = this.ScrollBarHorizontal;
				ScrollBarElement vsb = this.ScrollBarVertical;

				hsb.ButtonSize = vsb.ButtonSize = this.ButtonSize;

				// get content size
				this.SetSize(200, 200);
				// The inner panel is laid out first so that ContentElement has a size to measure
				// below.
				panel.Layout(g);

				// get size of the content
				Size contentSize = System.Drawing.Size.Empty;
				if (this.ContentElement != null)
				{
					contentSize = ContentElement.Size;

					if (AutoSize)
					{
						Rectangle bounds = new Rectangle(System.Drawing.Point.Empty, contentSize);
						// Grows the content rectangle by the render style, so an auto-sized panel
						// wraps the content plus its own style.
						bounds = this.RenderStyle.Inflate(bounds);

						SetSize(bounds.Size);
					}
				}

				// get content rect
				vsb.SetWidth(SystemInformation.VerticalScrollBarWidth);
				hsb.SetHeight(SystemInformation.HorizontalScrollBarHeight);

				Rectangle contentBounds = this.ContentBounds;

				// display vertical scroll bar
				bool showVsb = false;
				if (this.ScrollBars == ScrollBars.Both || this.ScrollBars == ScrollBars.Vertical)
				{
					// For example, content 300 high in bounds 250 high shows the bar.
					showVsb = contentSize.Height > contentBounds.Height || this.ForceScrollBars;
				}

				if (showVsb)
				{
					contentBounds.Width -= vsb.Width;
				}
				vsb.Visible = showVsb;
				// Visibility and enabling are separate, so a forced bar with nothing to scroll is
				// shown but disabled.
				vsb.Enabled = contentSize.Height > contentBounds.Height;

				// display horizontal scroll bar
				bool showHsb = false;
				if (this.ScrollBars == ScrollBars.Both || this.ScrollBars == ScrollBars.Horizontal)
				{
					showHsb = contentSize.Width > contentBounds.Width || this.ForceScrollBars;
				}

				if (showHsb)
				{
					contentBounds.Height -= hsb.Height;
					// The horizontal bar's height can create vertical overflow: content 240 high
					// fits in 250, but after a 17-pixel bar only 233 remain, so the vertical bar
					// is added late.
					if (!showVsb && (this.ScrollBars == ScrollBars.Both || this.ScrollBars == ScrollBars.Vertical) && contentSize.Height > contentBounds.Height)
					{
						showVsb = true;
						contentBounds.Width -= vsb.Width;
						vsb.Visible = true;
					}
					vsb.Enabled = contentSize.Height > contentBounds.Height;
				}
				hsb.Visible = showHsb;
				hsb.Enabled = contentSize.Width > contentBounds.Width;

				// layout scroll bars
				panel.Location = contentBounds.Location;
				panel.Size = contentBounds.Size;

				vsb.Height = contentBounds.Height;
				// Bars sit just outside the shrunken content bounds, on the right and bottom
				// edges.
				vsb.Location = new Point(contentBounds.Right, contentBounds.Y);

				hsb.Width = contentBounds.Width;
				hsb.Location = new Point(contentBounds.X, contentBounds.Bottom);

				// Maximum is the overflow in pixels, clamped at 0; content 300 high in 233 gives
				// 67.
				vsb.Maximum = Math.Max(0, contentSize.Height - contentBounds.Height);
				hsb.Maximum = Math.Max(0, contentSize.Width - contentBounds.Width);

				// layout
				foreach (Element child in Children)
				{
					child.Layout(g);
				}

				// Clearing the flag makes later Layout calls do nothing until a property calls
				// SetDirty.
				SetDirty(false);
			}
		}

		public override Element Clone()
		{
			ScrollBarPanel panel = (ScrollBarPanel)base.Clone();

			// Removes any handlers bound to this panel from the clone's children and subscribes
			// the clone's own, so the clone's bars drive the clone's content rather than this
			// panel's.
			panel.ScrollablePanel.ScrollPositionChanged -= new EventHandler(scrollablePanel_ScrollPositionChanged);
			panel.ScrollBarVertical.ValueChanged -= new EventHandler(scrollBar_ValueChanged);
			panel.ScrollBarHorizontal.ValueChanged -= new EventHandler(scrollBar_ValueChanged);

			panel.ScrollablePanel.ScrollPositionChanged += new EventHandler(panel.scrollablePanel_ScrollPositionChanged);
			panel.ScrollBarVertical.ValueChanged += new EventHandler(panel.scrollBar_ValueChanged);
			panel.ScrollBarHorizontal.ValueChanged += new EventHandler(panel.scrollBar_ValueChanged);

			return panel;
		}

		// utilities
		private void scrollablePanel_ScrollPositionChanged(object sender, EventArgs e)
		{
			Point scrollPosition = ScrollablePanel.ScrollPosition;
			// Bar values are the negated scroll position, so a position of (-40, -10) sets the
			// horizontal bar to 40 and the vertical bar to 10.
			ScrollBarHorizontal.Value = -scrollPosition.X;
			ScrollBarVertical.Value = -scrollPosition.Y;
		}
		private void scrollBar_ValueChanged(object sender, EventArgs e)
		{
			// Inverse of the handler above: bar values are negated back into the scroll position.
			ScrollablePanel.ScrollPosition = new Point(-ScrollBarHorizontal.Value, -ScrollBarVertical.Value);
		}
	}
}
