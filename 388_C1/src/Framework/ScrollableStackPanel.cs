/*
 * Stacks a previous button, a ScrollablePanel and a next button, and scrolls the panel's content
 * by ScrollStep each time a button fires Click. Layout sizes the panel to the content bounds, then
 * enables and shows each button only when there is room to scroll that way, shrinking the panel by
 * that button's size when ForceScrollButtons is off. Scroll position runs from 0 toward negative
 * values, and changing it or ForceScrollButtons marks the panel dirty so Layout works out the
 * buttons again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	// StackPanel with automatic scroll buttons.
	internal class ScrollableStackPanel : StackPanel
	{
		/// <summary>
		/// Built by the first instance and shared by the buttons of every later instance.
		/// </summary>
		private static Style _defaultButtonStyle;
		private int _scrollStep = 5;
		private bool _forceScrollButtons = true;

		#region Constructor

		public ScrollableStackPanel(Style style)
			: base(style)
		{
			// setup default button style.
			if (_defaultButtonStyle == null)
			{
				_defaultButtonStyle = new Style();
				_defaultButtonStyle.Border = new Thickness(1);
				_defaultButtonStyle.Corners = new Corners(5);
				_defaultButtonStyle.BackColor = SystemColors.Control;
				_defaultButtonStyle.HorizontalAlignment = _defaultButtonStyle.VerticalAlignment = Alignment.Center;
    
				// pressed state
				_defaultButtonStyle.Pressed = _defaultButtonStyle.Clone();
				_defaultButtonStyle.Pressed.BackColor = SystemColors.ControlDark;
			}
    
			// add action buttons.
			Children.Add(new RepeatButtonElement(_defaultButtonStyle, "prev"));
			// Child order matters: ButtonPrevious, ScrollablePanel and ButtonNext read indexes 0,
			// 1 and 2.
			Children.Add(new ScrollablePanel());
			Children.Add(new RepeatButtonElement(_defaultButtonStyle, "next"));
    
			// connect event handlers.
			foreach (var element in Children)
			{
				var btn = element as RepeatButtonElement;
				if ( btn != null )
				{
					btn.Focusable = true;
					btn.ShowFocusRectangle = false;
					btn.Click += Button_Click;
				}
			}
		}

		public ScrollableStackPanel()
			: this(null)
		{
		}

		#endregion

		#region Layout

		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				// get controls.
				Element prev = ButtonPrevious;
				Element next = ButtonNext;
				ScrollablePanel sp = ScrollablePanel;

				// layout default size to help with automatic scrolling fit.
				Point pos = sp.ScrollPosition;
				// The position read just above is put back on the panel after the repeated layouts
				// below.
				base.Layout(g);
				
				// reset buttons (force them visible until we know we don't need them.
				prev.Visible = next.Visible = ForceScrollButtons;
				// Both buttons start disabled; with ForceScrollButtons they stay visible but
				// disabled unless a check below needs them.
				prev.Enabled = next.Enabled = false;

				// resize content and show scroll buttons if needed.
				if (Orientation == Orientation.Vertical)
				{
					// vertical orientation.
					sp.Height = ContentBounds.Height;
					base.Layout(g);
					// Any offset from 0 means content lies before the view, so the previous button
					// is needed.
					if (pos.Y != 0)
					{
						prev.Enabled = prev.Visible = true;
						if (ForceScrollButtons == false)
						{
							// Without forced buttons the panel gives up the button's height and is
							// laid out again to fit the smaller view.
							sp.Height -= prev.Height;
							base.Layout(g);
						}
					}
					// Next is needed while content remains past the end: panel 100 high and
					// content 250 give a threshold of -150, so position 0 shows it and -150 does
					// not.
					if (pos.Y > sp.Height - ContentElement.Height)
					{
						next.Enabled = next.Visible = true;
						if (ForceScrollButtons == false)
						{
							sp.Height -= next.Height;
							base.Layout(g);
						}
					}
				}
				else
				{
					// horizontal orientation.
					sp.Width = ContentBounds.Width;
					base.Layout(g);
					if (pos.X != 0)
					{
						prev.Enabled = prev.Visible = true;
						if (ForceScrollButtons == false)
						{
							sp.Width -= prev.Width;
							base.Layout(g);
						}
					}
					if (pos.X > sp.Width - ContentElement.Width)
					{
						next.Enabled = next.Visible = true;
						if (ForceScrollButtons == false)
						{
							sp.Width -= next.Width;
							base.Layout(g);
						}
					}
				}
				
				// Once we know the final layout, call layout again.
				sp.ScrollPosition = pos;
				// Restores the saved scroll position and lays out the panel at its final size.
				sp.Layout(g);

				// We're not dirty anymore.
				SetDirty(false);
			}
		}

		#endregion

		#region Scrolling

		// handle clicking on scroll buttons.
		private void Button_Click(object sender, EventArgs e)
		{
			var pos = ScrollPosition;
			// Previous adds the step and next subtracts it, moving the position toward or away
			// from 0; the same delta serves the horizontal axis.
			int deltaY = sender == ButtonPrevious ? ScrollStep : -ScrollStep;
			if (Orientation == Orientation.Vertical)
			{
				pos.Offset(0, deltaY);
			}
			else
			{
				pos.Offset(deltaY, 0);
			}
			ScrollPosition = pos;
		}

		// scroll by exact amount.
		public Point ScrollPosition
		{
			get { return ScrollablePanel.ScrollPosition; }
			set
			{
				ScrollablePanel.ScrollPosition = value;
				// Marks this panel dirty so the next Layout refreshes which buttons show.
				SetDirty();
			}
		}

		// scroll step when using the scroll buttons.
		public int ScrollStep
		{
			get { return _scrollStep; }
			set { _scrollStep = value; }
		}

		// repeat button elapsed time threshold.
		public int ScrollDelay
		{
			// Reads only ButtonPrevious; the setter writes both buttons, so they match when set
			// through here.
			get { return ButtonPrevious.Delay; }
			set { ButtonPrevious.Delay = ButtonNext.Delay = value; }
		}

		// repeat button elapsed time threshold.
		public int ScrollDelayHover
		{
			get { return ButtonPrevious.HoverDelay; }
			set { ButtonPrevious.HoverDelay = ButtonNext.HoverDelay = value; }
		}

		// repeat button update interval.
		public int ScrollInterval
		{
			get { return ButtonPrevious.Interval; }
			set { ButtonPrevious.Interval = ButtonNext.Interval = value; }
		}

		// scroll buttons.
		public bool ForceScrollButtons
		{
			get { return _forceScrollButtons; }
			set
			{
				if (value != _forceScrollButtons)
				{
					_forceScrollButtons = value;
					SetDirty();
				}
			}
		}

		#endregion

		#region Object Model

		// control buttons and scroll panel.
		public RepeatButtonElement ButtonPrevious
		{
			get { return Children[0] as RepeatButtonElement; }
		}

		public RepeatButtonElement ButtonNext
		{
			get { return Children[2] as RepeatButtonElement; }
		}

		public ScrollablePanel ScrollablePanel
		{
			get { return Children[1] as ScrollablePanel; }
		}

		public Element ContentElement
		{
			get { return ScrollablePanel.ContentElement; }
			set { ScrollablePanel.ContentElement = value; }
		}

		public int ButtonSize
		{
			get
			{
				Element button = ButtonPrevious;
				// Size along the stacking axis: height when vertical, width when horizontal.
				return Orientation == Orientation.Vertical
					? button.Height
					: button.Width;
			}
			set
			{
				if (Orientation == Orientation.Vertical)
				{
					ButtonPrevious.Height = ButtonNext.Height = value;
				}
				else
				{
					ButtonPrevious.Width = ButtonNext.Width = value;
				}
			}
		}

		#endregion
	}
}
