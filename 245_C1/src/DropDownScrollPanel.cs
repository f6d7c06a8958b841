/*
 * Lays out a drop-down menu as a column of items inside a scrollable area, framed by up and down
 * arrow buttons. Layout measures the items; when the column is taller than the host's maximum
 * height, it fixes the area's height and shows the arrows, and otherwise the area sizes itself and
 * the arrows stay hidden. The arrows move the scroll position by one item height, and
 * ScrollToElement shifts it just enough to bring an element into view. ApplyStyle sets padding and
 * passes the theme to each item and to both arrows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.GaldaZo;

internal abstract class DropDownScrollPanel : BasePanel
{
	#region Fields (DropDownScrollPanel)

	private IDropDownController _ownerDropDownController;

	private ColumnPanel _menuPanel;

	private ScrollablePanel _scrollablePanel;
	private ScrollArrowButton _scrollUpButton;
	private ScrollArrowButton _scrollDownButton;

	#endregion

	#region Constructors (DropDownScrollPanel)

	/// <summary>
	/// The child order matters: LayoutChildren stacks the up arrow, the scroll area and the down
	/// arrow from top to bottom.
	/// </summary>
	internal DropDownScrollPanel(IDropDownController controller)
	{
		this._ownerDropDownController = controller;
		base.AutoWidth = true;

		_scrollDownButton = new DownArrowButton();
		_scrollDownButton.Click += new EventHandler(ScrollDownButtonClicked);

		_scrollUpButton = new UpArrowButton();
		_scrollUpButton.Click += new EventHandler(ScrollUpButtonClicked);

		_menuPanel = new ColumnPanel();
		_menuPanel.Style = new Style();
		_menuPanel.Style.HorizontalAlignment = Alignment.Spread;

		_scrollablePanel = new ScrollablePanel();
		_scrollablePanel.AutoHeight = true;
		_scrollablePanel.ContentElement = _menuPanel;

		base.Children.Add(_scrollUpButton);
		base.Children.Add(_scrollablePanel);
		base.Children.Add(_scrollDownButton);
	}

	#endregion

	#region Methods (DropDownScrollPanel)

	internal void SetController(IDropDownController controller)
	{
		this._ownerDropDownController = controller;
	}

	/// <summary>
	/// Every content child must be a DropDownItemElementBase, or the cast throws. The arrow click
	/// handlers are detached so the buttons no longer call back into this panel.
	/// </summary>
	internal virtual void ReleaseChildren()
	{
		ElementList elementsList = GetContentChildren();
		for (int i = 0; i < elementsList.Count; i++)
		{
			((DropDownItemElementBase)elementsList[i]).Dispose();
		}

		if (_scrollUpButton != null)
		{
			_scrollUpButton.Click -= new EventHandler(ScrollUpButtonClicked);
		}

		if (_scrollDownButton != null)
		{
			_scrollDownButton.Click -= new EventHandler(ScrollDownButtonClicked);
		}
	}

	#endregion

	#region Properties (DropDownScrollPanel)

	internal IDropDownController Controller
	{
		get { return this._ownerDropDownController; }
	}

	internal virtual ElementList GetContentChildren()
	{
		return _menuPanel.Children;
	}

	internal virtual void ApplyStyle(SplitButtonTheme theme)
	{
		Style.Padding = new Thickness(theme.ItemPadding.Left, theme.ItemPadding.Top,
			theme.ItemPadding.Right, theme.ItemPadding.Bottom);

		ElementList elementsList = GetContentChildren();
		for (int i = 0; i < elementsList.Count; i++)
		{
			((DropDownItemElementBase)elementsList[i]).ApplyTheme(theme);
		}

		_scrollUpButton.ApplyStyle(theme);
		_scrollDownButton.ApplyStyle(theme);
	}

	/// <include file='Doc/InputMenu.uex' path='docs/InputMenu_Methods_Public/IsEnabled/*' />
	public override bool IsEnabled
	{
		get
		{
			// A missing controller counts as enabled; otherwise both this panel and the controller
			// must be enabled.
			return Enabled && (_ownerDropDownController == null || _ownerDropDownController.IsEnabled);
		}
	}

	/// <summary>
	/// A value of 0 means the host has no maximum height, and Layout then skips the overflow
	/// branch.
	/// </summary>
	public int HostMaxHeight
	{
		get { return this.HostControl.MaximumSize.Height; }
	}

	#endregion

	#region Overrides

	/// <include file='Doc/InputMenu.uex' path='docs/InputMenu_Methods_Protected/LayoutChildren/*' />
	protected override void LayoutChildren(Graphics g)
	{
		Rectangle rect = ContentBounds;
		Point offset = rect.Location;

		if (_scrollUpButton.Visible)
		{
			_scrollUpButton.Location = offset;
			offset.Y += _scrollUpButton.Height;
		}

		_scrollablePanel.Location = offset;
		offset.Y += _scrollablePanel.Height;

		if (_scrollDownButton.Visible)
		{
			_scrollDownButton.Location = offset;
		}
	}

	/// <include file='Doc/InputMenu.uex' path='docs/InputMenu_Methods_Protected/AlignChildren/*' />
	protected override void AlignChildren(Graphics g)
	{
		if (this.HasChildren)
		{
			Rectangle rect = ContentBounds;

			for (int i = 0; i < this.Children.Count; i++)
			{
				// Align children like a menu.
				this.AlignHorizontally(rect, Alignment.Stretch, i, 1);
			}
		}
	}

	#endregion

	#region Private Methods

	public void ScrollToElement(Element element)
	{
		if (element != null)
		{
			Rectangle hotBounds = element.GetBounds(this);
			ScrollRectIntoView(hotBounds);
		}
	}

	/// <summary>
	/// Example: bounds from 20 to 200 and an element spanning 190 to 214 give fixup.Y = -14, and
	/// the new top at 176 is still inside. For an element taller than the area, the top-edge check
	/// runs last and wins.
	/// </summary>
	private void ScrollRectIntoView(Rectangle hotBounds)
	{
		// modify bounds with scrolling origin if any
		Element parent = _scrollablePanel.ContentElement;
		Point origin = (parent != null) ? parent.GetScrollOrigin() : Point.Empty;
		// The visible area starts below the up arrow and, when rebuilt, ends above the down arrow.
		origin.Y += _scrollUpButton.Height;
		Rectangle bounds = ContentBounds;
		if (origin != Point.Empty)
			bounds = new Rectangle(origin.X, origin.Y, bounds.Width - origin.X, bounds.Height - origin.Y - _scrollDownButton.Height);

		// find minimum displacement that will fit the element in the panel.
		Point fixup = Point.Empty;
		if (hotBounds.Bottom > bounds.Bottom)
			fixup.Y = bounds.Bottom - hotBounds.Bottom;
		if (hotBounds.Top + fixup.Y < bounds.Top)
			fixup.Y = bounds.Top - hotBounds.Top;

		if (!RightToLeft)
		{
			if (hotBounds.Right > bounds.Right)
				fixup.X = bounds.Right - hotBounds.Right;
			if (hotBounds.Left + fixup.X < bounds.Left)
				fixup.X = bounds.Left - hotBounds.Left;
		}
		else
		{
			// In right-to-left layout, the horizontal displacement is computed with the opposite
			// sign from the left-to-right branch.
			if (hotBounds.Left < bounds.Left)
				fixup.X = hotBounds.Left - bounds.Left;
			if (hotBounds.Right - fixup.X > bounds.Right)
				fixup.X = hotBounds.Right - bounds.Right;
		}

		if (fixup != Point.Empty)
		{
			// The displacement is added to the current position: (0,-30) plus (0,-14) gives
			// (0,-44).
			fixup.Offset(_scrollablePanel.ScrollPosition);
			_scrollablePanel.ScrollPosition = fixup;
		}
	}

	#endregion

	#region Protected Layout Methods

	/// <include file='Doc/BasePanel.uex' path='docs/BasePanel/Layout/*' />
	public override void Layout(Graphics g)
	{
		// Children are laid out twice: first to measure the column's height, then again after the
		// area's height and the arrows' visibility have been chosen from that measurement.
		if (this.IsDirty)
		{
			foreach (Element element in this.Children)
			{
				if (element.Visible)
				{
					element.Layout(g);
				}
			}

			if (_menuPanel.Height > this.HostMaxHeight && this.HostMaxHeight > 0) // item panel overflows max-height constraint
			{
				// Example: a maximum height of 400, arrows 16 high each and a spacing of 2 give a
				// scroll area of 400-16-16-4 = 364.
				_scrollablePanel.Height = this.HostMaxHeight - _scrollDownButton.Height - _scrollUpButton.Height - Style.ChildSpacing.Height * 2; // scrollablePanel not auto-sized anymore
				_scrollUpButton.Visible = true;
				_scrollDownButton.Visible = true;
				// Scroll positions run from 0 down into negative values. Up is enabled below 0,
				// and down is enabled while Y is above the area height minus the column height,
				// for example above -200 for a 300 area over a 500 column.
				_scrollUpButton.Enabled = _scrollablePanel.ScrollPosition.Y < 0;
				_scrollDownButton.Enabled = _scrollablePanel.ScrollPosition.Y > _scrollablePanel.Height - _menuPanel.Height;
				_scrollUpButton.Width = _scrollablePanel.Width;
				_scrollDownButton.Width = _scrollablePanel.Width;
			}
			else
			{
				_scrollablePanel.AutoHeight = true;
				_scrollDownButton.Visible = false;
				_scrollUpButton.Visible = false;
			}

			foreach (Element element in this.Children)
			{
				if (element.Visible)
					element.Layout(g);
			}

			base.Layout(g);
		}
	}
	#endregion

	#region Scrolling Methods

	private void ScrollUpButtonClicked(object sender, EventArgs e)
	{
		if (_menuPanel.HasChildren)
		{
			// Each click moves by the height of the first item, whichever item is at the edge; up
			// moves toward 0.
			_scrollablePanel.ScrollPosition = new Point(0, _scrollablePanel.ScrollPosition.Y + _menuPanel.Children[0].Height);
		}
	}

	private void ScrollDownButtonClicked(object sender, EventArgs e)
	{
		if (_menuPanel.HasChildren)
		{
			_scrollablePanel.ScrollPosition = new Point(0, _scrollablePanel.ScrollPosition.Y - _menuPanel.Children[0].Height);
		}
	}

	#endregion

	#region Classes (MyRegion)

	internal class UpArrowButton : ScrollArrowButton
	{
		public override void ApplyStyle(SplitButtonTheme theme)
		{
			Style = theme[MenuStyles.ArrowUp];

			base.ApplyStyle(theme);
		}
	}

	internal class DownArrowButton : ScrollArrowButton
	{
		public override void ApplyStyle(SplitButtonTheme theme)
		{
			Style = theme[MenuStyles.ArrowDown];

			base.ApplyStyle(theme);
		}
	}

	internal abstract class ScrollArrowButton : ButtonElement
	{
		public ScrollArrowButton()
		{
			Style = new Style();
			Style.HorizontalAlignment = Alignment.Stretch;
			Style.VerticalAlignment = Alignment.Stretch;

			// The arrows stay hidden until Layout finds that the column overflows.
			Visible = false;
		}

		public virtual void ApplyStyle(SplitButtonTheme theme)
		{
			// Example: a back image 8 high, a padding height of 4 and a margin height of 2 give a
			// height of 14; without a back image, only padding and margins count.
			Height = (Style.BackImage != null ? Style.BackImage.Height : 0) + Style.Padding.Height + Style.Margins.Height;
		}
	}

	#endregion
}
