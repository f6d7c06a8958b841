/*
 * Lays out, paints and handles mouse input for a toolbar-style bar. OnLayout picks a client area
 * from the parent and calls MeasureLayout, which runs LayoutToolBarHorizontal or
 * LayoutToolBarVertical. Those passes place each displayable link, record rows in m_columnInfoList
 * and collect the placed links in m_visibleLinkArr; links that do not fit are replaced by a "More"
 * link whose menu GetMoreCLForBar fills with clones. CommitLayout then gives every item in a row
 * the row's thickness and, when asked, swaps the bar's visible link list and positions nested
 * controls. The _updatingLayout counter blocks re-entrant layout and suppresses painting while
 * above zero, so each increment is paired with a decrement. The mouse handlers share m_bDown, the
 * current link and the static m_bBeginItemMove flag to tell a button click from a drag of the
 * toolbar by its handle.
 */
using System;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Localization;

#nullable disable

internal class ToolBarAddIn : BarAddIn
{
	/// <summary>
	/// Default and fallback button size in pixels; ItemSize2 reverts to it for any value outside
	/// 16..200.
	/// </summary>
	private const int TOOLBAR_BUTTON_SIZE = 24;
	internal const int MinItemSize = 16;
	private const int TOOLBAR_BUTTON_SIZE_MAX = 200;
	private const int TOOLBAR_DRAGHANDLE_WIDTH = 3;
	private const int TOOLBAR_DRAGHANDLE_HEIGHT = 1;
	private const int LEFT_MARGIN = 0;
	private const char LineBreakChar = '\n';

	/// <summary>
	/// Multiplier applied to the base item size in both layout passes for bars other than
	/// C1MainMenu; at 1.0 the size is unchanged.
	/// </summary>
	double m_imageReductionFactor = 1.0;
	private static char[] LineBreakChars = new char[] {'\n'};

	private C1ToolBar m_bar;
	private System.Drawing.Size m_buttonSizeFull;

	/// <summary>
	/// Width of the grip; CalcPadding takes it from the renderer for the HorizontalToolBar style
	/// and sets it to 0 for other styles.
	/// </summary>
	private int m_dragHandleWidth = 4;
	private Point m_dragStartPoint = Point.Empty;
	/// <summary>
	/// When false and the bar is not hosted in a DockHost, MeasureLayout places nothing and returns
	/// Size.Empty; SetAllowLayout toggles it.
	/// </summary>
	private bool m_toolbarExpanded = true;


	/// <summary>
	/// True when the parent is a DockHost, set in OnParentChanged; it forces wrapping in the
	/// horizontal pass and horizontal orientation in MeasureLayout.
	/// </summary>
	private bool m_bInParentWindow;
	private bool m_bHorizontal = true;
	private int m_iToolbarButtonSize = TOOLBAR_BUTTON_SIZE;
	/// <summary>
	/// In the horizontal pass this turns on wrapping; in the vertical pass it drops the reserved
	/// arrow space and makes an overflow on a fixed-size bar stop layout instead of adding the More
	/// link.
	/// </summary>
	private bool m_stacked;
	/// <summary>
	/// True while the pressed current link is under the pointer; OnPaint uses it to pick MouseOver
	/// over Depressed.
	/// </summary>
	private bool m_bCurrentItemHasMouseOver;
	/// <summary>
	/// Cursor restored when the pointer leaves the drag handle; both places that store it skip
	/// SizeAll, so restoring it cannot leave the move cursor behind.
	/// </summary>
	private Cursor m_cursorAtDragHandle = Cursors.Default;

	private Rectangle m_dragHandleRect = Rectangle.Empty;
	/// <summary>
	/// Area covering all laid-out content; MirrorAllBarsHoriz mirrors link positions against its
	/// width.
	/// </summary>
	private Rectangle m_allcontentsRect = Rectangle.Empty;

	private Point m_borderPadding = Point.Empty;

	/// <summary>
	/// Index of the first link that overflowed into the More menu, or -1 when everything fits.
	/// </summary>
	private int m_dropDownLinkIndex = -1;
	/// <summary>
	/// Value of m_dropDownLinkIndex from the previous OnLayout; -2 can never equal a computed
	/// index, so storing it forces the next OnLayout to treat the layout as changed.
	/// </summary>
	private int m_dropDownLinkIndexOld = -2;
	/// <summary>
	/// Preferred size from the last layout, compared against the new one for bars that are neither
	/// AutoSize nor docked.
	/// </summary>
	private Size m_calcSize = Size.Empty;
	/// <summary>
	/// One LayoutRow per row (horizontal) or column (vertical); CommitLayout reads it to stretch
	/// the items of each row.
	/// </summary>
	private ArrayList m_columnInfoList = new ArrayList();
	/// <summary>
	/// Links placed by the last pass in placement order, including the More or customize link;
	/// CommitLayout(true) copies it into the bar's visible links.
	/// </summary>
	private ArrayList m_visibleLinkArr = new ArrayList();
	/// <summary>
	/// False once any link failed to fit in the last pass; exposed as AllFit and checked by
	/// NavigateKeyDown.
	/// </summary>
	private bool m_showLastButton = true;
	private bool m_layoutChanged;
	private int m_buttonWidth;
	private bool m_lastHorizontal;
	/// <summary>
	/// Created on first use by GetMoreCLForBar; its menu holds clones of the links that overflowed.
	/// </summary>
	private CalviNixLink m_moreLink;
	/// <summary>
	/// True when the last pass put the More link in place of overflowing links; the customize link
	/// then lives in the More menu instead of on the bar.
	/// </summary>
	private bool m_buttonsOutside;
	/// <summary>
	/// Set when a press on a link starts a click; OnMouseUp invokes the link only if the release
	/// lands on the same current link.
	/// </summary>
	private bool m_bDown;
	/// <summary>
	/// Index of the first command link laid out, exposed as FirstVisibleIndex.
	/// </summary>
	private int m_scrollPos;
	/// <summary>
	/// Index of the last link that fit in the last pass; Count - 1 when everything fits.
	/// </summary>
	private int m_lastIndex;
	private StringFormat m_textFormat;
	/// <summary>
	/// Last sender passed to ApplyTheme, applied again on each OnPopUp.
	/// </summary>
	private object m_themeChanged;
	private ToolBarCustomizeLink m_customizeLink;

	/// <summary>
	/// Shared by every toolbar: while it is non-null, OnMouseDown ignores presses on links outside
	/// customization mode.
	/// </summary>
	internal static ToolBarCustomizeLink activeCustomizeLink = null;

	/// <summary>
	/// m_bar is null when the bar is not a C1ToolBar, and most members dereference it.
	/// </summary>
	public ToolBarAddIn(IBarInternal bar)
		: base(bar)
	{
		m_bar = bar as C1ToolBar;
		m_iToolbarButtonSize = TOOLBAR_BUTTON_SIZE;
		m_buttonSizeFull = new Size(TOOLBAR_BUTTON_SIZE, TOOLBAR_BUTTON_SIZE);
		m_buttonsOutside = false;
	}
	public bool InHost
	{
		get
		{
			return m_bInParentWindow;
		}
	}
	public bool Stacked
	{
		get
		{
			return m_stacked;
		}
		set
		{
			m_stacked = value;
		}
	}
	/// <summary>
	/// An out-of-range value resets the size to 24 rather than clamping it, so 250 becomes 24, not
	/// 200; both dimensions of m_buttonSizeFull follow the stored value.
	/// </summary>
	public int ItemSize2
	{
		get
		{
			return m_iToolbarButtonSize;
		}
		set
		{
			if (value >= MinItemSize && value <= TOOLBAR_BUTTON_SIZE_MAX)
			{
				m_iToolbarButtonSize = value;
			}
			else
			{
				m_iToolbarButtonSize = TOOLBAR_BUTTON_SIZE;
			}
			m_buttonSizeFull.Height = m_iToolbarButtonSize;
			m_buttonSizeFull.Width = m_iToolbarButtonSize;
		}
	}
	/// <summary>
	/// Values under 16 are rejected: in design mode a positive one throws, and otherwise (or for 0
	/// and negatives) the width is stored as 0, which the layout treats as no fixed width. For
	/// example, 10 at run time becomes 0.
	/// </summary>
	public int ButtonWidth
	{
		get
		{
			return m_buttonWidth;
		}
		set
		{
			if (value >= MinItemSize)
			{
				m_buttonWidth = value;
			}
			else
			{
				if (_bar.DesignMode && value > 0)
				{
					throw new CalviNixException(string.Format(Strings.ToolbarButtonWidthLessThen16, MinItemSize.ToString()));
				}
				else
				{
					m_buttonWidth = 0;
				}
			}
		}
	}
	/// <summary>
	/// Dropping links onto the bar is allowed only in customization mode with the AllowAddItem flag
	/// set.
	/// </summary>
	public override bool CustMode
	{
		get
		{
			return base.CustMode;
		}
		set
		{
			base.CustMode = value;
			m_bar.AllowDrop = base.CustMode && ((m_bar.CustomizeOptions & CustomizeOptionsFlags.AllowAddItem) > 0);
		}
	}

	/// <summary>
	/// When true, the next OnLayout commits only if the overflow index, the orientation or the size
	/// changed. When false, it commits unless a handle drag is under way. OnLayout resets it to
	/// false when it finishes.
	/// </summary>
	public bool ForceLayout
	{
		get
		{
			return m_layoutChanged;
		}
		set
		{
			m_layoutChanged = value;
		}
	}

	/// <summary>
	/// Null until the first layout creates the More link.
	/// </summary>
	public C1VisibleLinks MoreVisibleLinks
	{
		get
		{
			if (m_moreLink != null)
			{
				return (m_moreLink.Command as CalviNixMenu).VisibleLinkList;
			}
			return null;
		}
	}
	/// <summary>
	/// The setter clamps into 0..Count-1 and runs a layout only when the index actually changes;
	/// with 5 links, 7 becomes 4, and with no links the -1 from the first clamp becomes 0.
	/// </summary>
	public int FirstVisibleIndex
	{
		get
		{
			return m_scrollPos;
		}
		set
		{
			int index = value;
			if (index >= _bar.CommandLinks.Count)
				index = _bar.CommandLinks.Count - 1;

			if (index < 0)
				index = 0;

			if (m_scrollPos != index)
			{
				m_scrollPos = index;
				OnLayout();
			}
		}
	}
	public bool AllFit
	{
		get
		{
			return m_showLastButton;
		}
	}
	/// <summary>
	/// Raising the counter turns the OnLayout calls made during the theme change into no-ops;
	/// TurnOnUpdateLayout lowers it again and runs one layout at the end. The theme is forwarded to
	/// the More and customize menus, and the sender is kept for OnPopUp.
	/// </summary>
	public void ApplyTheme(object sender)
	{
		TurnOffUpdateLayout();
		if (m_moreLink != null && m_moreLink.Command != null && m_moreLink.Command is CalviNixMenu)
		{
			((CalviNixMenu)m_moreLink.Command).ThemeChanged(sender);
		}

		if (m_customizeLink != null && m_customizeLink.Command != null && m_customizeLink.Command is CalviNixMenu)
		{
			((CalviNixMenu)m_customizeLink.Command).ThemeChanged(sender);
		}
		m_themeChanged = sender;
		TurnOnUpdateLayout();
	}

	/// <summary>
	/// Forwards a style change to the More and customize menus when they exist.
	/// </summary>
	public void RefreshStyle()
	{
		if (m_moreLink != null)
		{
			((IC1StyledControl)m_moreLink.Command).StyleDescriptorChanged();
		}
		if (m_customizeLink != null)
		{
			((IC1StyledControl)m_customizeLink.Command).StyleDescriptorChanged();
		}
	}
	/// <summary>
	/// Does nothing when the state is unchanged. Inside a DockHost the host is told and relays out;
	/// otherwise the bar relays out itself and, when re-expanded inside a CalviNixDock, is docked
	/// or floated again at its current screen position.
	/// </summary>
	public void SetAllowLayout(bool bHoriz)
	{
		if (m_toolbarExpanded == bHoriz)
		{
			return;
		}
		m_toolbarExpanded = bHoriz;
		//InHost is always set at OnParentChanged.
		if (InHost)
		{
			DockHost tbManagerPopup = m_bar.Parent as DockHost;
			if (tbManagerPopup != null)
			{
				tbManagerPopup.OnHorizontalPropertyChanged(bHoriz);
				tbManagerPopup.UpdateLayout();
			}
		}
		else
		{
			OnLayout();
			if (bHoriz && m_bar.Parent is CalviNixDock)
			{
				Point curLoc = m_bar.Parent.PointToScreen(m_bar.Location);
				((CalviNixDock)m_bar.Parent).DockOrFloatChild(m_bar, curLoc);
			}
		}
	}

	/// <summary>
	/// The DropDownMenu style uses the shared submenu format. Other styles use a lazily cloned
	/// per-instance copy of the toolbar format, so the alignment and wrap changes below do not
	/// touch other bars. Text wraps only with WrapText and a fixed ButtonWidth, because without a
	/// width there is no bound to wrap at.
	/// </summary>
	public override StringFormat TextFormat
	{
		get
		{
			//use ButtonWidth & ButtonAlign properties to modify StringFormat
			if (m_bar.ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
			{
				return BarAddIn.s_subMenuFormat;
			}
			if (m_textFormat == null)
			{
				m_textFormat = BarAddIn.s_toolBarFormat.Clone() as StringFormat;
			}
			StringAlignment align = m_bar.ButtonAlign;
			switch (align)
			{
				case StringAlignment.Near:
					m_textFormat.Alignment = StringAlignment.Near;
					break;
				case StringAlignment.Far:
					m_textFormat.Alignment = StringAlignment.Far;
					break;
				default: //center
					m_textFormat.Alignment = StringAlignment.Center;
					break;
			}
			if (m_bar.WrapText && m_bar.ButtonWidth > 0)
			{
				m_textFormat.FormatFlags = 0;
			}
			else
			{
				m_textFormat.FormatFlags = StringFormatFlags.NoWrap;
			}
			return m_textFormat;
		}
	}
	/// <summary>
	/// For HorizontalToolBar, padding follows the button size: 24 gives a horizontal padding of 3
	/// and a vertical padding of 1, and 200 gives 25 and 12. The drag width comes from the
	/// renderer. Other styles use base padding and no drag handle.
	/// </summary>
	public override void CalcPadding(Graphics g)
	{
		if (m_bar.ToolBarStyle == ToolBarStyleEnum.HorizontalToolBar)
		{
			_paddingH = m_iToolbarButtonSize / 8;
			_paddingV = m_iToolbarButtonSize / MinItemSize;
			if (_paddingV == 0)
			{
				_paddingV = 1;
			}
			m_dragHandleWidth = ((ICalviNixBar)_bar).Renderer.GetDragWidth();
			_itemSize = m_iToolbarButtonSize;
			return;
		}
		base.CalcPadding(g);
		m_dragHandleWidth = 0;
	}
	public override bool Horizontal
	{
		get
		{
			return m_bHorizontal;
		}
		set
		{
			m_bHorizontal = value;
		}
	}
	/// <summary>
	/// Makes sure the customize link exists before layout and records the current cursor for later
	/// restoring.
	/// </summary>
	public override void OnInitLayout()
	{
		CheckCustMoreCL();
		SaveCursor();
	}
	public void SaveCursor()
	{
		if (m_bar.Cursor != Cursors.SizeAll)
			m_cursorAtDragHandle = m_bar.Cursor;
	}


	/// <summary>
	/// Without a parent, every command link is made visible and nothing is measured or placed.
	/// </summary>
	public override void OnLayout()
	{
		if (m_bar.Parent == null)
		{
			_bar.VisibleLinks.ClearBase();
			_bar.VisibleLinks.AddRange(_bar.CommandLinks);
			return;
		}
		// A missing or disposed command holder stops layout at run time but not in design mode.
		if (_bar.CommandHolder == null || _bar.CommandHolder.IsDisposed)
		{
			if (!_bar.DesignMode)
				return;
		}
		if (m_bar.CommandLinks._suspended > 0)
			return;

		// Guard against re-entry: layout calls made from inside this block, such as through
		// FirstVisibleIndex or the theme methods, return without work.
		if (_updatingLayout == 0)
		{

			_updatingLayout += 1;
			CheckCustMoreCL();
			// A large fixed area used when nothing bounds the bar, so links are laid out without
			// overflow.
			Rectangle clientArea = new Rectangle(0, 0, 2048, 2048);
			// AutoSize bars measure against the parent's area; other bars measure against their
			// own client rectangle.
			if (m_bar.AutoSize)
			{

				if (!_bar.DesignMode)
				{
					if (m_bar.Parent is DockHost)
					{
						clientArea = ((DockHost)m_bar.Parent).GetInnerRectangle();
					}
					else
					{
						clientArea = m_bar.Parent.ClientRectangle;

						DockStyle dock = m_bar.Parent.Dock;
						switch (dock)
						{
							case DockStyle.Top:
							case DockStyle.Bottom:
								clientArea.Height = m_bar.Parent.ClientRectangle.Height;
								break;
							case DockStyle.Left:
							case DockStyle.Right:
								clientArea.Width = m_bar.Parent.ClientRectangle.Width;
								break;
						}
					}
					// Subtracting the bar's top limits the height to the space below the bar.
					if (m_bar.Top < clientArea.Height)
					{
						clientArea.Height -= m_bar.Top;
					}
				}
				// An empty area, a MenuPopup parent or a DockHost no larger than one button falls
				// back to the large fixed area, so links are not all pushed into overflow.
				if (clientArea.Width <= 0 || clientArea.Height <= 0)
				{
					clientArea = new Rectangle(0, 0, 2048, 2048);
				}
				if (m_bar.Parent is MenuPopup)
				{
					clientArea = new Rectangle(0, 0, 2048, 2048);
				}

				if (m_bar.Parent is DockHost && clientArea.Width <= this.m_iToolbarButtonSize && clientArea.Height <= this.m_iToolbarButtonSize)
				{
					clientArea = new Rectangle(0, 0, 2048, 2048);
				}
			}
			else
			{
				clientArea = m_bar.ClientRectangle;
			}
			// Unused links or customization mode force a commit by making the stored index
			// unmatchable.
			if (_bar.CommandLinks.AnyUnused() || CustMode)
			{
				m_dropDownLinkIndexOld = -2;
			}
			if (clientArea.Width > 0)
			{
				Size prefSize = MeasureLayout(clientArea);
				bool sizeChanged = false;
				// AutoSize or docked bars are compared with their real size; other bars keep the
				// size the user set, so they are compared with the last computed size.
				if (m_bar.AutoSize || m_bar.Dock != DockStyle.None)
				{
					sizeChanged = m_bar.Size != prefSize;
				}
				else
				{
					sizeChanged = m_calcSize != prefSize;
				}

				bool layoutChanged = (m_dropDownLinkIndex != m_dropDownLinkIndexOld) || (m_lastHorizontal != m_bHorizontal) ||
									 sizeChanged;
				// On change, the More menu is emptied and the commands restored, the links are
				// measured again, and the menu is refilled with clones from the new overflow index
				// onward.
				if (layoutChanged)
				{
					RebuildMoreMenu();
					m_bar.CommandLinks.SetAllUsed(true);
					prefSize = MeasureLayout(clientArea);
					if (m_dropDownLinkIndex >= 0)
						GetMoreCLForBar(m_dropDownLinkIndex);
					m_bar.CommandLinks.SetAllUsed(true);
				}
				if (!m_layoutChanged)
				{
					layoutChanged = !m_bBeginItemMove || layoutChanged;
				}
				// Stores this pass's results for the next comparison.
				m_dropDownLinkIndexOld = m_dropDownLinkIndex;
				m_lastHorizontal = m_bHorizontal;
				m_calcSize = prefSize;
				if (layoutChanged)
				{
					CommitLayout(true);
					// AutoSize bars take the preferred size. Otherwise only bars docked top or
					// bottom with Wrap take the new height, and their width stays as the dock
					// gives it.
					if (sizeChanged && this.m_bar.AutoSize)
					{

						m_bar.Size = prefSize;
					}
					else if (sizeChanged)
					{
						if (m_bar.Dock == DockStyle.Top || m_bar.Dock == DockStyle.Bottom)
						{
							if (m_bar.Wrap)
							{
								m_bar.Size = new Size(m_bar.Size.Width, prefSize.Height);
							}
						}
					}

					_bar.Invalidate();
				}
			}
			
			m_layoutChanged = false;
			_updatingLayout -= 1;
		}
	}
	/// <summary>
	/// OnPopUp pushes the bar onto the popup stack and OnPopDown pops it, so the two calls must be
	/// paired.
	/// </summary>
	public override void OnPopUp(IBarInternal bar, CalviNixLink cl)
	{
		this.ApplyTheme(m_themeChanged);
		base.OnPopUp(bar, cl);
		CalviNixStack.CurrentStack.Push(_bar);
	}
	public override void OnPopDown(bool toolbarToClose)
	{
		TimerStop();
		CalviNixStack.CurrentStack.Pop();
		SetCurrentItem(null);
		base.OnPopDown(toolbarToClose);
	}
	public override Point ScreenPointToClient(int X, int Y)
	{
		return m_bar.PointToClient(new Point(X, Y));
	}

	/// <summary>
	/// InHost must be recomputed before OnLayout because the layout branches on it, and -2 forces a
	/// commit. Any handle drag in progress is ended. If the bar still holds mouse capture
	/// afterwards, a new handle drag starts 2 pixels inside the handle's corner; otherwise base
	/// handling runs.
	/// </summary>
	public override void OnParentChanged(System.EventArgs e)
	{
		C1ToolBar bar = (C1ToolBar)_bar;
		m_bInParentWindow = (bar.Parent is DockHost);
		m_dropDownLinkIndexOld = -2;
		//Now that m_bInParentWindow is set, 
		//recalc the layout
		OnLayout();
		if (m_bBeginItemMove)
		{
			OnDragHandleUp();
		}
		if (bar.Capture)
		{
			BeginDragHandleMove(m_dragHandleRect.Left + 2, m_dragHandleRect.Top + 2);
		}
		else
		{
			base.OnParentChanged(e);
		}
	}
	/// <summary>
	/// Nothing is painted while a layout runs, for an empty clip, or while the link collection is
	/// suspended.
	/// </summary>
	public override void OnPaint(PaintEventArgs e)
	{
		if ((_updatingLayout > 0) || e.ClipRectangle.IsEmpty || m_bar.CommandLinks._suspended > 0)
			return;

		if (e.ClipRectangle.IntersectsWith(m_bar.ClientRectangle))
		{
			bool cancel = false;

			DrawBarEventArgs DrawBarArgs = new DrawBarEventArgs(e.Graphics, m_bar.ClientRectangle, null, cancel);

			// DrawBar handlers can set Done to skip the default background fill; the border and
			// drag handle are still drawn.
			_bar.OnDrawBar(_bar, DrawBarArgs);
			cancel = DrawBarArgs.Done;

			if (!cancel)
			{
				((ICalviNixBar)_bar).Renderer.FillToolBarRegion(m_bar, m_bar.ClientRectangle, e.Graphics);
			}

			m_bar.Border.Draw(m_bar.ClientRectangle, e.Graphics);

			if (!m_dragHandleRect.IsEmpty)
			{
				((ICalviNixBar)_bar).Renderer.DrawToolBarDragger((C1ToolBar)_bar, e.Graphics, m_dragHandleRect);
			}
		}

		int cnt = _bar.VisibleLinks.Count;
		for (int i = 0; i < cnt; ++i)
		{
			CalviNixLink link = _bar.VisibleLinks[i];
			if (link != null && link.Command.Visible)
			{
				if (e.ClipRectangle.IntersectsWith(link.Bounds))
				{
					// The current link shows Open while its submenu is open. Otherwise, in
					// HorizontalToolBar style it shows MouseOver while hovered, unless it is a
					// CalviNixControl whose command is inactive; in every other case it shows
					// Depressed. Other links are reset to Normal with arrow hover cleared.
					if (link == CurrentCL)
					{
						if (link.IsSubmenuOpen)
						{//allways keep it depressed 
							link.SetState(ItemStateEnum.Open);
						}
						else
						{
							if (link.State != ItemStateEnum.Open)
							{
								bool pressed = (link.Command is CalviNixControl && !((CalviNixControl)link.Command).CommandActive);
								link.SetState(m_bCurrentItemHasMouseOver && !pressed && m_bar.ToolBarStyle == ToolBarStyleEnum.HorizontalToolBar ? ItemStateEnum.MouseOver : ItemStateEnum.Depressed);
							}
						}
					}
					else
					{
						link.SetState(ItemStateEnum.Normal);
						link.IsOverArrow = false;
					}
					// Links being dragged are drawn in the Dragged state whatever state was set
					// above.
					if (link.CanDragDrop)
						link.SetState(ItemStateEnum.Dragged);
					DrawItem(link, e.Graphics);
				}
			}
		}
	}
	public override Rectangle Bounds
	{
		get
		{
			return m_bar.Bounds;
		}
	}
	/// <summary>
	/// Returns the first visible link with a visible command whose bounds contain the point; the
	/// More and customize links are in the visible list, so they can be hit too.
	/// </summary>
	public override CalviNixLink CommandLinkAtPoint(int X, int Y)
	{
		int cnt = _bar.VisibleLinks.Count;
		for (int i = 0; i < cnt; ++i)
		{
			CalviNixLink link = _bar.VisibleLinks[i];
			if (link.Command.Visible)
			{
				if (link.Bounds.Contains(X, Y))
				{
					return link;
				}
			}
		}
		return null;
	}
	public override void OnMouseMove(MouseEventArgs e)
	{
		if(!IsRealMouseMove())
		{
			return;
		}

		// Hover tracking stops while the current link holds input focus.
		if (CurrentLinkHasInputFocus)
		{
			return;
		}
		// During a handle drag, the left button moves the bar and any other button state ends the
		// drag.
		if (m_bBeginItemMove)
		{
			if (e.Button == MouseButtons.Left)
			{
				DragHandleMove(e);
			}
			else
			{
				OnDragHandleUp();
			}
			return;
		}
		bool cursorSet = false;
		CalviNixLink link = CommandLinkAtPoint(e.X, e.Y);
		bool oldHoverState = false;
		if (link != null)
		{
			// The previous arrow-hover state is kept so that only a link whose arrow hover changed
			// is repainted.
			oldHoverState = link.IsOverArrow;
			link.IsOverArrow = link.IsArrowHit(e.X, e.Y);
		}
		if (!m_bDown)
		{
			// hide tooltip window when the form is deactivated
			bool isActive = _bar.MasterParent != null && _bar.MasterParent.ContainsFocus;
			if (!isActive && !_bar.DesignMode && _bar.MasterParent != null && _bar.MasterParent.Parent != null)
			{
				Form f = _bar.MasterParent.Parent.FindForm();

				isActive = (f != null && f.ContainsFocus);
			}
			// Because && binds tighter than ||, hot tracking runs when the form is active with no
			// popup open, or whenever this bar is on the popup stack.
			if (isActive && CalviNixStack.CurrentStack.IsEmpty || CalviNixStack.CurrentStack.Contains(this._bar))
			{
				//ensure that only ONE link has hot state i.e. focus
				SetCurrentItem(link != null && link.Enabled ? link : null);
				// show tooltip when next link is pased
				ShowTooltipWindow(link, true);

				// Over the drag handle with no link under the pointer, the cursor becomes SizeAll
				// after the prior cursor is saved.
				if (CurrentCL == null && m_dragHandleRect.Contains(e.X, e.Y))
				{
					if (m_bar.Cursor != Cursors.SizeAll)
						m_cursorAtDragHandle = m_bar.Cursor;
					m_bar.Cursor = Cursors.SizeAll;
					cursorSet = true;
				}
			}
		}
		else
		{
			// While a button is held, the pressed look toggles as the pointer leaves or re-enters
			// the current link.
			if (CurrentCL != null)
			{
				if (m_bCurrentItemHasMouseOver != (link == CurrentCL))
				{
					m_bCurrentItemHasMouseOver = link == CurrentCL;
					_bar.Invalidate(CurrentCL.Bounds);
				}
			}
			else
			{
				m_bDown = m_bCurrentItemHasMouseOver = false;
			}
		}
		if (link != null && oldHoverState != link.IsOverArrow)
		{
			_bar.Invalidate(link.Bounds);
		}
		// Restores the saved cursor when the pointer is not over the handle.
		if (cursorSet == false && m_bar.Cursor != Cursors.Default)
			m_bar.Cursor = m_cursorAtDragHandle;
	}


	public override void OnMouseDown(MouseEventArgs e)
	{
		// Ends any link drag before the new press is processed.
		EndDragHandleMove();
		s_mouseDownOpenedMenu = false;

		//If drop down is open when we are clicking a toolbar button, it should be closed.
		bool isDropDown = IsDropDown;
		PopDownAllChildren();

		CalviNixLink link = CommandLinkAtPoint(e.X, e.Y);
		SetCurrentItem(link != null && link.Enabled ? link : null);
		if (link == null)
		{
			// On empty space, a handle drag starts only for an undocked bar, with the left button
			// on the handle, at most one bar on the popup stack and no drag already running.
			if (m_bar.Dock == DockStyle.None &&
				m_dragHandleRect.Contains(e.X, e.Y) && e.Button == MouseButtons.Left &&
				CalviNixStack.CurrentStack.Count <= 1 && !m_bBeginItemMove)
			{
				BeginDragHandleMove(e.X, e.Y);
			}
			return;
		}
		// In customization mode, a left press starts dragging the link instead of invoking it.
		if (CustMode)
		{
			if (e.Button == MouseButtons.Left)
			{
				DragLinkBegin(link, e.X, e.Y);
			}
			return;
		}

		if (activeCustomizeLink != null)
			return;

		if (!link.Command.Enabled)
			return;

		// context menu support
		if (e.Button == MouseButtons.Right)
		{
			if (link.Command.C1ContextMenu != null)
			{
				link.Command.C1ContextMenu.ShowContextMenu(
					m_bar, new Point(e.X, e.Y));
			}
			return;
		}

		bool bInvoke = true;
		// this is for C1Toolbar
		// don't dropdown command menu when the bar is C1Toolbar
		// but no submenu
		if (link != null && link.Command is CalviNixMenu && link.Bar is C1ToolBar)
		{
			bInvoke &= !isDropDown;
		}

		bool mouseDownInvoke = true;
		// The More link always opens on press, and other arrow links open only when the arrow part
		// is hit. Every other press marks the link as pressed and captures the mouse, so the
		// release is seen even outside the bar, and the link is invoked in OnMouseUp.
		if (link.HasDropDownArrow(_bar) && bInvoke)
		{
			bool drillDown = (link == m_moreLink);
			if (!drillDown)
			{
				drillDown = link.IsArrowHit(e.X, e.Y);
			}

			if (drillDown)
			{
				ParkOnBar();
				InvokeCommandLink(link, InvokedBy.ToolBarDropDownMouseDown);
				mouseDownInvoke = false;
			}
		}
		if (mouseDownInvoke)
		{
			m_bDown = m_bCurrentItemHasMouseOver = true;
			_bar.Invalidate(link.Bounds);
			m_bar.Capture = true;
		}
	}

	/// <summary>
	/// The link is invoked only when the release is over the same link that was pressed; otherwise
	/// the highlight is cleared.
	/// </summary>
	public override void OnMouseUp(MouseEventArgs e)
	{
		if (m_bBeginItemMove)
		{
			OnDragHandleUp();
			return;
		}
		if (m_bDown)
		{
			m_bDown = m_bCurrentItemHasMouseOver = false;
			CalviNixLink link = CommandLinkAtPoint(e.X, e.Y);
			if (link != null && link == CurrentCL)
			{
				InvokeCommandLink(CurrentCL, InvokedBy.ToolBarItemMouseUp);
			}
			else
			{
				SetCurrentItem(null);
				if (link != null)
				{
					_bar.Invalidate(link.Bounds);
				}
			}
		}
		s_mouseDownOpenedMenu = false;
		s_lastMousePos = Point.Empty;
	}

	public override void DrawItem(CalviNixLink link, Graphics g)
	{
		link.Draw(g, _bar);
	}

	/// <summary>
	/// In a vertical fixed-size bar inside a C1OutPage that has overflow, Down on the last fitting
	/// link scrolls the outbar by one and selects the link at m_lastIndex as it stands after the
	/// scroll.
	/// </summary>
	public override void NavigateKeyDown()
	{
		if (!m_showLastButton && !Horizontal && !m_bar.AutoSize && m_bar.Parent is C1OutPage && CurrentCL == m_bar.CommandLinks[m_lastIndex])
		{
			var outpage = (C1OutPage)m_bar.Parent;
			var outbar = (C1OutBar)outpage.Parent;
			outbar.ScrollDown(1);
			SetCurrentItem(_bar.CommandLinks[m_lastIndex]);
		}
		else
			base.NavigateKeyDown();
	}

	/// <summary>
	/// Mirror of NavigateKeyDown: Up on the first shown link scrolls the outbar up by one and
	/// selects the link at the new FirstVisibleIndex.
	/// </summary>
	public override void NavigateKeyUp()
	{
		if (FirstVisibleIndex > 0 && !Horizontal && !m_bar.AutoSize && m_bar.Parent is C1OutPage && CurrentCL == m_bar.CommandLinks[FirstVisibleIndex])
		{
			var outpage = (C1OutPage)m_bar.Parent;
			var outbar = (C1OutBar)outpage.Parent;
			outbar.ScrollUp(1);
			SetCurrentItem(_bar.CommandLinks[FirstVisibleIndex]);
		}
		else
			base.NavigateKeyUp();
	}

	/// <summary>
	/// Without a fixed ButtonWidth, text is measured against 1024 pixels. With one, padding on both
	/// sides is removed, and the image size too for TextOnLeft or Automatic layout: width 80,
	/// PaddingH 3 and ItemSize 24 leave 50. When no room is left (at most 2 * PaddingH), the result
	/// is zero width at button height.
	/// </summary>
	public override Size MeasureText(string label, Graphics g)
	{			
		// MSDN: If the width is less than 2, DrawString assumes a width of 1,048,576 pixels.
		int buttonWidth = 1024;
		if (m_bar.ButtonWidth > 0)
		{
			buttonWidth = m_bar.ButtonWidth;
			ButtonLayoutEnum bl = ButtonLayoutEnum.TextOnRight;
			if (m_bar.ToolBarStyle != ToolBarStyleEnum.DropDownMenu)
			{
				bl = m_bar.ButtonLayoutCurrent;
			}
			buttonWidth -= PaddingH * 2;
			if (bl == ButtonLayoutEnum.TextOnLeft || bl == ButtonLayoutEnum.Automatic)
				buttonWidth -= ItemSize;
		}
		SizeF sz = g.MeasureString(label, ((IC1StyledControl)_bar).Font, buttonWidth, TextFormat);
		if (buttonWidth <= PaddingH * 2)
		{
			return new Size(0, m_iToolbarButtonSize);
		}
		return new Size((int)System.Math.Round(sz.Width), (int)System.Math.Round(sz.Height));
	}

	/// <summary>
	/// Must be paired with TurnOnUpdateLayout, which lowers the counter and runs one layout.
	/// </summary>
	private void TurnOffUpdateLayout()
	{
		_updatingLayout += 1;
	}
	private void TurnOnUpdateLayout()
	{
		_updatingLayout -= 1;
		OnLayout();
	}

	/// <summary>
	/// Creates the customize link on first use when CustomizeButton is set, and marks it as an
	/// options menu while it is not yet on the bar and no overflow holds it.
	/// </summary>
	private void CheckCustMoreCL()
	{
		if (m_customizeLink == null && m_bar.CustomizeButton)
		{
			m_customizeLink = new ToolBarCustomizeLink(_bar as C1ToolBar);
		}
		// if cutomize = false, OnLayout isn't called. so a dormant 
		// link has to be added in
		if (m_bar.CustomizeButton && !m_buttonsOutside && !_bar.VisibleLinks.Contains(m_customizeLink))
		{
			m_customizeLink.OptionsMenuActive = true;
		}
	}

	/// <summary>
	/// Passing -1 only makes sure the More link exists without filling its menu. Fixed-size bars
	/// take orientation from Horizontal; AutoSize bars follow a CalviNixDock parent, otherwise
	/// Left/Right means vertical and Top/Bottom horizontal, and other dock styles keep the previous
	/// value. A DockHost parent always gives horizontal. CommitLayout(false) sizes links without
	/// touching the visible list.
	/// </summary>
	internal Size MeasureLayout(Rectangle clientRectangle)
	{
		_updatingLayout++;
		Size layoutSize;

		if (m_toolbarExpanded || m_bInParentWindow)
		{
			this.GetMoreCLForBar(-1);
			_bar.QueryCommandsStatus();
			if (!m_bar.AutoSize)
			{
				m_bHorizontal = m_bar.Horizontal;
			}
			else if (!m_bInParentWindow)
			{
				CalviNixDock dock = m_bar.Parent as CalviNixDock;
				if (dock != null)
					m_bHorizontal = dock.Horizontal;
				else
				{
					DockStyle dock2 = m_bar.Dock;
					if (dock2 == DockStyle.Left || dock2 == DockStyle.Right)
						m_bHorizontal = false;
					else if (dock2 == DockStyle.Top || dock2 == DockStyle.Bottom)
						m_bHorizontal = true;
				}
			}
			else
			{
				m_bHorizontal = true;
			}
			if (m_bHorizontal)
			{
				layoutSize = LayoutToolBarHorizontal(clientRectangle);
			}
			else
			{
				layoutSize = LayoutToolBarVertical(clientRectangle);
			}
			CommitLayout(false);
		}
		else
		{
			layoutSize = Size.Empty;
		}
		_updatingLayout--;
		return layoutSize;
	}
	/// <summary>
	/// Sums the links' stored MeasuredSize along the main axis and takes the largest across it.
	/// With regardWrap false, only the first displayable link is counted and the rest add one
	/// arrow: links 30 and 40 wide give 30 plus the arrow width. The border or padding is added
	/// across the axis and the handle along it, plus 1 more pixel when horizontal.
	/// </summary>
	internal Size CalcContentSize(bool regardWrap)
	{
		int width = 0;
		int height = 0;
		int extendedArrowWidth = ((ICalviNixBar)_bar).Renderer.GetExtArrowWidth();
		int numItems = 0;
		int _padding = ((ICalviNixBar)_bar).Renderer.GetToolbarPadding();
		bool hasMore = false;

		if (this.m_bHorizontal)
		{
			height = this.m_iToolbarButtonSize;
			for (int i = 0; i < this.m_bar.CommandLinks.Count; i++)
			{
				CalviNixLink CL = this.m_bar.CommandLinks[i];
				if (CalviNixLink.IsDisplayable(CL))
				{
					numItems++;
					if (regardWrap || numItems == 1)
					{
						width += CL.MeasuredSize.Width;
						height = Math.Max(height, CL.MeasuredSize.Height);
					}
					else
					{
						hasMore = true;
					}
				}
			}

			if (m_bar.Border.IsFrameOff())
			{
				height += _padding * 2;
			}
			else
			{
				height += m_bar.Border.Width * 2;
			}
			if (m_bar.IsDockedMovable)
			{
				width += this.m_dragHandleWidth + 1;
			}

			if ((this.m_bar.CustomizeButton | hasMore))
			{
				width += extendedArrowWidth;
			}
		}
		else
		{
			width = this.m_iToolbarButtonSize;
			for (int i = 0; i < m_bar.CommandLinks.Count; i++)
			{
				CalviNixLink CL = m_bar.CommandLinks[i];
				if (CalviNixLink.IsDisplayable(CL))
				{
					numItems++;
					if (regardWrap || numItems == 1)
					{
						height += CL.MeasuredSize.Height;
						width = Math.Max(width, CL.MeasuredSize.Width);
					}
					else
					{
						hasMore = true;
					}
				}
			}

			if (m_bar.Border.IsFrameOff())
			{
				width += _padding * 2;
			}
			else
			{
				width += m_bar.Border.Width * 2;
			}
			if (m_bar.IsDockedMovable)
			{
				height += this.m_dragHandleWidth;
			}

			if ((this.m_bar.CustomizeButton | hasMore))
			{
				height += extendedArrowWidth;
			}
		}
		return new Size(width, height);
	}

	/// <summary>
	/// Empties the visible list and the More menu and restores the bar's commands inside one
	/// BeginUpdate/EndUpdate. The customize link returns to options-menu mode because it is no
	/// longer inside the More menu.
	/// </summary>
	internal void RebuildMoreMenu()
	{
		_updatingLayout++;
		m_bar.CommandLinks.BeginUpdate();
		if (m_moreLink != null)
		{
			_bar.VisibleLinks.ClearBase();
			CalviNixMenu menu = m_moreLink.Command as CalviNixMenu;
			if (menu != null && menu.CommandLinks.Count > 0)
			{
				menu.CommandLinks.ClearAll();
				this.m_bar.CommandLinks.RestoreCommands();
			}
			if (m_bar.CustomizeButton && m_customizeLink != null)
			{
				m_customizeLink.OptionsMenuActive = true;
			}
		}
		m_bar.CommandLinks.EndUpdate();
		_updatingLayout--;
	}

	/// <summary>
	/// The first call creates the More link and menu: label from UIStrings with a subscription for
	/// updates, styling taken from the bar, service role, and scrolling for long menus. With an
	/// index of at least 0 and an empty menu, every link from that index to the end is cloned into
	/// it, followed by the customize link. A non-empty menu is left unchanged, which is why
	/// RebuildMoreMenu empties it first.
	/// </summary>
	private void GetMoreCLForBar(int link)
	{
		_updatingLayout++;

		CalviNixMenu menu = null;
		if (m_moreLink == null)
		{
			m_moreLink = new CalviNixLink();
			menu = new CalviNixMenu();
			menu.HideNonRecentLinks = false;

			if (_bar.CommandHolder != null)
			{
				menu.Text = _bar.CommandHolder.UIStrings[UIStringsEnum.More];
				_bar.CommandHolder.UIStrings.CollectionChanged += new System.EventHandler(this.OnMoreLabelChanged);
			}

			menu.ApplyStyleDescriptor(((IC1StyledControl)_bar).StyleDescriptor);
			((CalviNix)menu).ServiceFlag = CommandRole.Service;

			menu.LargeMenuDisplay = LargeMenuDisplayEnum.Scroll;
			m_moreLink.Command = menu;
		}
		else
		{
			menu = m_moreLink.Command as CalviNixMenu;
		}
		if (link >= 0 && menu.CommandLinks.Count == 0)
		{
			menu.CloseOnItemClick = m_bar.CloseMoreOnItemClick;
			menu.CommandLinks.BeginUpdate();
			{
				CalviNixLink CL;
				// clone and add the clones to the "More" menu
				for (int I = link; I < m_bar.CommandLinks.Count; ++I)
				{
					CL = m_bar.CommandLinks[I].CloneForMerge(true);
					menu.CommandLinks.Add(CL);
				}
			}
			if (m_bar.CustomizeButton)
			{
				m_customizeLink.OptionsMenuActive = false;
				menu.CommandLinks.Add(m_customizeLink);
			}
			menu.CommandLinks.EndUpdate();
		}
		_updatingLayout--;
		return;
	}

	/// <summary>
	/// Keeps the More menu label in step with the UIStrings collection.
	/// </summary>
	private void OnMoreLabelChanged(object sender, System.EventArgs e)
	{
		if (m_moreLink != null)
		{
			m_moreLink.Command.Text = ((UIStrings)sender)[UIStringsEnum.More];
		}

	}

	/// <summary>
	/// Static, so every ToolBarAddIn instance reads and writes the same handle-drag flag.
	/// </summary>
	private static bool m_bBeginItemMove = false;

	/// <summary>
	/// Records the grab point in bar coordinates and captures the mouse so moves keep arriving; a
	/// CalviNixDock parent is asked to relayout the bar.
	/// </summary>
	private void BeginDragHandleMove(int x, int y)
	{
		m_bBeginItemMove = true;
		m_dragStartPoint = new Point(x, y);
		//Note: Moving the toolbar outside client area may end up in losing mouse capture.
		m_bar.Capture = true;

		if (m_bar.Parent is CalviNixDock)
		{
			((CalviNixDock)m_bar.Parent).RelayoutChild(m_bar);
		}
	}
	/// <summary>
	/// Losing capture ends the drag. The new top-left is the pointer minus the grab offset, in
	/// screen coordinates: a grab at (5,5) with the pointer at (105,45) gives bar point (100,40).
	/// Docking or floating runs only when either screen coordinate exceeds 5.
	/// </summary>
	private void DragHandleMove(MouseEventArgs e)
	{
		if (!m_bar.Capture)
		{
			OnDragHandleUp();
			return;
		}
		if (m_bar.Parent is CalviNixDock)
		{
			// always calculate new point to enable fast appearance of be docked container
			Point curLoc = m_bar.PointToScreen(new Point(e.X - m_dragStartPoint.X, e.Y - m_dragStartPoint.Y));
			if (curLoc.X > 5 || curLoc.Y > 5)
			{
				((CalviNixDock)m_bar.Parent).DockOrFloatChild(m_bar, curLoc);
			}
			DockHost form = m_bar.FindForm() as DockHost;
			if (form != null)
			{
				form.OnShownNotTopMost();
			}

			if (m_bar.Cursor != Cursors.SizeAll)
				m_bar.Cursor = Cursors.SizeAll;
		}
	}

	/// <summary>
	/// Pointer in parent coordinates minus pointer in bar coordinates gives the bar's top-left in
	/// the parent: (250,30) minus (20,10) is (230,20). That value becomes CachedLocation before the
	/// dock relays out. A bar that ends outside the parent's client area is moved back to the
	/// origin.
	/// </summary>
	private void OnDragHandleUp()
	{
		m_bar.Capture = false;
		m_dragStartPoint = Point.Empty;
		if (m_bBeginItemMove && m_bar.Parent is CalviNixDock)
		{
			Point screenPoint = Control.MousePosition;
			Point newManagerPoint = m_bar.Parent.PointToClient(screenPoint);
			Point newBarPoint = m_bar.PointToClient(screenPoint);
			screenPoint = new Point(newManagerPoint.X - newBarPoint.X, newManagerPoint.Y - newBarPoint.Y);
			m_bar.CachedLocation = screenPoint;
			PositionHorizontallyAfterHorizontalMove(m_bar);
			((CalviNixDock)m_bar.Parent).RelayoutChild(m_bar);
		}
		m_bBeginItemMove = false;
		if (m_bar.Parent != null)
		{
			if (!m_bar.Parent.ClientRectangle.IntersectsWith(m_bar.Bounds))
			{
				m_bar.Location = new Point(0, 0);
			}
		}
	}

	/// <summary>
	/// For horizontal bars, stores each other toolbar's current location as its cached location, so
	/// the dock's relayout keeps them where they are.
	/// </summary>
	private void PositionHorizontallyAfterHorizontalMove(C1ToolBar thisbar)
	{
		if (!Horizontal)
			return;

		foreach (Control ch in thisbar.Parent.Controls)
		{
			if (ch is C1ToolBar && ch != thisbar)
			{
				C1ToolBar ctb = (C1ToolBar)ch;
				ctb.CachedLocation = new Point(ctb.Location.X, ctb.Location.Y);
			}
		}
	}



	#region DragDrop CommandLink Docking/LinkMove

	/// <summary>
	/// The More and customize links are never dragged; other links are dragged only in design mode
	/// or with AllowRemoveItem set.
	/// </summary>
	public override void DragLinkBegin(CalviNixLink link, int x, int y)
	{
		base.DragLinkBegin(link, x, y);
		if (link == m_moreLink || link == m_customizeLink)
		{
			return;
		}
		if (_bar.DesignMode || ((m_bar.CustomizeOptions & CustomizeOptionsFlags.AllowRemoveItem) > 0))
		{
			CommandLinkDragger.Begin(link);
		}					
		
	}

	/// <summary>
	/// Ends any command-link drag and clears the grab point.
	/// </summary>
	private void EndDragHandleMove()
	{
		CommandLinkDragger.End();
		m_dragStartPoint = Point.Empty;
	}
	#endregion DragDrop CommandLink Docking/LinkMove



	#region Layout
	/// <summary>
	/// Records a finished row with its thickness and item count for CommitLayout.
	/// </summary>
	private void AddToDriver(int height, int itemCount)
	{
		LayoutRow columnInfo = new LayoutRow();
		columnInfo.Height = height;
		columnInfo.ItemCount = itemCount;
		m_columnInfoList.Add(columnInfo);
	}

	/// <summary>
	/// Runs the horizontal pass under the layout guard without committing it.
	/// </summary>
	internal Size MeasureHorizontal(Rectangle clientRectangle)
	{
		_updatingLayout++;
		Size ret = LayoutToolBarHorizontal(clientRectangle);
		_updatingLayout--;
		return ret;
	}
	internal bool HasOverflow()
	{
		return m_buttonsOutside;
	}

	/// <summary>
	/// If no Graphics can be created, the current size is returned and nothing is placed.
	/// </summary>
	private Size LayoutToolBarHorizontal(Rectangle clientArea)
	{
		System.Drawing.Graphics g = null;

		try
		{
			g = m_bar.CreateGraphics();
		}
		catch
		{
			return m_bar.Size;
		}

		CalcPadding(g);

		int extendedArrowWidth = ((ICalviNixBar)_bar).Renderer.GetExtArrowWidth();

		// The area is shrunk by the border, and by the renderer padding when the frame is off.
		clientArea = m_bar.Border.InnerBounds(clientArea);

		int bp = ((ICalviNixBar)_bar).Renderer.GetToolbarPadding();
		if (m_bar.Border.IsFrameOff())
			clientArea.Inflate(-bp, -bp);
		Point pt = new Point(clientArea.X, clientArea.Y);

		Point topClientArea = pt;

		// The handle sits at the left edge 3 pixels down, and links start 1 pixel past it.
		if (m_bar.IsDockedMovable)
		{
			m_dragHandleRect.X = pt.X;
			m_dragHandleRect.Y = pt.Y + 3;
			m_dragHandleRect.Width = this.m_dragHandleWidth;
			pt.X = m_dragHandleRect.Right + 1;
		}
		else
		{
			m_dragHandleRect = Rectangle.Empty;
		}

		// store line locations for paint dragger lines.
		m_columnInfoList.Clear();

		int curExtendedItemButtonSize = this.m_iToolbarButtonSize;
		if (!(_bar is C1MainMenu))
		{
			curExtendedItemButtonSize = (int)m_imageReductionFactor * curExtendedItemButtonSize;
		}

		Size szButIma = new Size(curExtendedItemButtonSize, curExtendedItemButtonSize);

		int maxHeight = curExtendedItemButtonSize;
		// reserverdSpace is the customize arrow width kept free after the last link. reservedSpace
		// is the space kept per link: the arrow width for links before the last, so a More button
		// still fits.
		int reserverdSpace = m_bar.CustomizeButton ? extendedArrowWidth : 0;

		// now - maximum height of the complete line
		int numItems = 0;

		// just in case the the toolbar has not ended
		m_buttonsOutside = false;
		m_showLastButton = true;
		m_lastIndex = m_bar.CommandLinks.Count - 1;

		m_dropDownLinkIndex = -1;
					

		m_visibleLinkArr.Clear();
      
		bool bWrap = (m_stacked || m_bInParentWindow);
		bool bNoLinebreakYet = true;
		for (int i = FirstVisibleIndex; i < m_bar.CommandLinks.Count; ++i)
		{
			CalviNixLink curCommandLink = m_bar.CommandLinks[i];

			int reservedSpace = (i == m_bar.CommandLinks.Count - 1 ? reserverdSpace : extendedArrowWidth);

			if ( CalviNixLink.IsDisplayable( curCommandLink ) )
			{
				Size sz = curCommandLink.Measure(g,_bar);
				if( m_buttonWidth > 0 )
				{
					if (!m_bar.WrapText)
					{
						sz.Width = m_buttonWidth;
					}
					else
					{
						if (sz.Width > m_buttonWidth)
							sz.Width = m_buttonWidth;
					}					
				}

				// Floating fixed-size bars reserve nothing for links before the last, because they
				// stop at overflow instead of showing More.
				if (i < m_bar.CommandLinks.Count - 1)
				{
					if (!m_bar.AutoSize || m_bInParentWindow)
					{
						if (m_bar.Dock == DockStyle.None)
							reservedSpace = 0;
					}
				}
				// A link ends the line when wrapping meets its NewColumn flag (not on the first
				// link), or when it would cross the right edge. With the right edge at 200, pt.X
				// 150, width 40 and 12 reserved: 202 > 200.
				bool bIsEOL = ( bWrap && curCommandLink.NewColumn && !bNoLinebreakYet) || ( pt.X + sz.Width + reservedSpace ) > clientArea.Right ;
				bNoLinebreakYet = false;

				if (bIsEOL)
				{
					// In wrap mode the link at index 0 never breaks a line.
					if (bWrap && i <= 0)
					{
					}
					else
					{
						// Wrapping AutoSize or docked bars start a new row. Otherwise this link
						// and the rest overflow: floating fixed-size bars just stop, and other
						// bars put the More link here at arrow width and row height.
						if (bWrap && (m_bar.AutoSize || m_bar.Dock != DockStyle.None))
						{
							pt.X = clientArea.X;
							pt.Y += maxHeight;
							AddToDriver(maxHeight, numItems);
							maxHeight = 0;
							numItems = 0;
						}
						else
						{
							m_showLastButton = false;
							m_lastIndex = i - 1;
							curCommandLink.SetBounds(Rectangle.Empty);
							if (m_bar.AutoSize == false && (m_bar.Dock == DockStyle.None))
							{
								break;
							}
							m_buttonsOutside = true;
							m_dropDownLinkIndex = i;
							curCommandLink = m_moreLink;
							sz.Width = extendedArrowWidth;
							sz.Height = maxHeight;
						}
					}
				}
				maxHeight = Math.Max(maxHeight, sz.Height);
				curCommandLink.SetBounds(new Rectangle(pt, sz));
				m_visibleLinkArr.Add(curCommandLink);
				++numItems;
				pt.X += sz.Width;
			}
			// Once links overflow, no space is kept for the customize arrow, because that link
			// goes into the More menu.
			if (m_buttonsOutside)
			{
				reserverdSpace = 0;
			}
			reservedSpace = (i < m_bar.CommandLinks.Count - 1 ? 0 : reserverdSpace);

			// The content size grows to the furthest right and bottom reached, including any
			// reserved space.
			szButIma.Width = Math.Max(szButIma.Width, pt.X + reservedSpace);
			szButIma.Height = Math.Max(szButIma.Height, pt.Y + maxHeight );

			// The loop ends right after the More link is placed.
			if (m_buttonsOutside)
				break;
		} // for

		// Closes the last row, which was never recorded inside the loop.
		AddToDriver(maxHeight, numItems);

		if (m_bar.IsDockedMovable && m_columnInfoList.Count > 0)
		{
			// The handle is the first row's height minus 6, matching its 3-pixel top offset and
			// leaving 3 pixels at the bottom.
			m_dragHandleRect.Height = ((LayoutRow)m_columnInfoList[0]).Height - 6;
		}
		// Without overflow, the customize link follows the last link on the bar at arrow width.
		if (m_bar.CustomizeButton && !m_buttonsOutside)
		{
			m_customizeLink.SetBounds(new Rectangle(pt, new Size(extendedArrowWidth, maxHeight)));
			m_visibleLinkArr.Add(m_customizeLink);
		}
		g.Dispose();

		m_allcontentsRect = new Rectangle(topClientArea, szButIma);


		// Converts the content size to the outer size; a frameless bar adds the padding once more
		// per axis.
		szButIma = m_bar.Border.GetOuterSize(szButIma);
		if (m_bar.Border.IsFrameOff())
		{
			szButIma.Width += bp;
			szButIma.Height += bp;
		}

		return szButIma;
	}

	/// <summary>
	/// Same result and fallback as the horizontal pass, but stacking links downward into a single
	/// column.
	/// </summary>
	private Size LayoutToolBarVertical(Rectangle clientArea)
	{
		System.Drawing.Graphics g = null;

		try
		{
			g = m_bar.CreateGraphics();
		}
		catch
		{
			return m_bar.Size;
		}

		CalcPadding(g);
		int extendedArrowWidth = ((ICalviNixBar)_bar).Renderer.GetExtArrowWidth();

		clientArea = m_bar.Border.InnerBounds(clientArea);

		int bp = ((ICalviNixBar)_bar).Renderer.GetToolbarPadding();
		if (m_bar.Border.IsFrameOff())
			clientArea.Inflate(-bp, -bp);

		Point pt = new Point(clientArea.X, clientArea.Y);
		// The handle sits at the top, 3 pixels in, and links start below it.
		if (m_bar.IsDockedMovable)
		{
			m_dragHandleRect.X = pt.X + 3;
			m_dragHandleRect.Y = pt.Y;
			m_dragHandleRect.Height = this.m_dragHandleWidth;
			pt.Y = m_dragHandleRect.Bottom;
		}
		else
		{
			m_dragHandleRect = Rectangle.Empty;
		}

		Point topClientArea = pt;

		m_columnInfoList.Clear();
		int curExtendedItemButtonSize = this.m_iToolbarButtonSize;
		if (!(_bar is C1MainMenu))
		{
			curExtendedItemButtonSize = (int)m_imageReductionFactor * curExtendedItemButtonSize;
		}

		Size szButIma = new Size(curExtendedItemButtonSize, curExtendedItemButtonSize);

		int maxWidth = curExtendedItemButtonSize;
		int reserverdSpace = m_bar.CustomizeButton ? extendedArrowWidth : 0;

		int reservedSpace;

		int numItems = 0;
		m_buttonsOutside = false;
		m_dropDownLinkIndex = -1;
		m_showLastButton = true;
		m_lastIndex = m_bar.CommandLinks.Count - 1;
		m_visibleLinkArr.Clear();
	
		bool bBreakLine = false;
		for (int i = FirstVisibleIndex; i < m_bar.CommandLinks.Count; ++i)
		{
			CalviNixLink curCommandLink = m_bar.CommandLinks[i];

			reservedSpace = (i == m_bar.CommandLinks.Count - 1 ? reserverdSpace : extendedArrowWidth);

			if ( CalviNixLink.IsDisplayable( curCommandLink ) )
			{
				Size sz = curCommandLink.Measure(g, _bar);


				// Nothing is reserved when stacked, or for links before the last on a floating
				// fixed-size bar.
				if (m_stacked || i < (m_bar.CommandLinks.Count - 1) && (!m_bar.AutoSize && m_bar.Dock == DockStyle.None))
					reservedSpace = 0;

				// AutoSize or docked bars break when the link plus the reserve passes the bottom.
				// Floating fixed-size bars break only when fewer than 10 pixels remain where the
				// link would start, so a partly visible link is still shown. The first link never
				// breaks.
				if (m_bar.AutoSize || m_bar.Dock != DockStyle.None)
				{
					bBreakLine = (pt.Y + sz.Height + reservedSpace) > clientArea.Bottom && i > 0;
				}
				else
				{
					bBreakLine = (pt.Y + 10) > clientArea.Bottom && i > 0;
				}

				if ( bBreakLine)
				{

					m_showLastButton = false;
					m_lastIndex = i - 1;
					curCommandLink.SetBounds(Rectangle.Empty);

					// Fixed-size bars that are floating or stacked stop here. Other bars place the
					// More link 1 pixel lower, at arrow height and column width.
					if (m_bar.AutoSize == false && ( m_bar.Dock == DockStyle.None || m_stacked))
					{
						break;
					}
					m_buttonsOutside = true;
					curCommandLink = m_moreLink;
					m_dropDownLinkIndex = i;

					sz.Height = extendedArrowWidth;
					sz.Width = maxWidth;
					pt.Y += 1;
				}
				else if (m_bar.AutoSize == false && (pt.Y + sz.Height) > clientArea.Bottom && i == m_bar.CommandLinks.Count - 1)
				{
					m_showLastButton = false;
				}

				maxWidth = Math.Max(maxWidth, sz.Width);
				// Fixed-size bars stretch every link to the client width minus 2.
				if (!m_bar.AutoSize)
				{
					maxWidth = clientArea.Width - 2;
				}

				sz.Width = maxWidth;

				curCommandLink.SetBounds(new Rectangle(pt, sz));

				m_visibleLinkArr.Add(curCommandLink);

				pt.Y += curCommandLink.Bounds.Height;
				++numItems;
			}
			else
			{
				// Non-displayable links get empty bounds, so hit tests skip them.
				curCommandLink.SetBounds(Rectangle.Empty);
			}
			if (m_buttonsOutside)
			{
				reserverdSpace = 0;
			}

			szButIma.Width = Math.Max(szButIma.Width, curCommandLink.Bounds.Right);
			szButIma.Height = Math.Max(szButIma.Height, curCommandLink.Bounds.Bottom);

			if (m_buttonsOutside)
				break;

		} // for

		// Records the single column, using the client width minus 2 for fixed-size bars, matching
		// the link widths above.
		if (m_bar.AutoSize)
			AddToDriver(maxWidth, numItems);
		else
			AddToDriver(clientArea.Width - 2, numItems);

		if (m_bar.IsDockedMovable)
		{
			// The handle spans the column width minus 6.
			m_dragHandleRect.Width = maxWidth - 6;
		}
		// Without overflow, the customize link goes below the last link and can extend the height.
		if (m_bar.CustomizeButton && !m_buttonsOutside)
		{
			m_customizeLink.SetBounds(new Rectangle(pt, new Size(maxWidth, extendedArrowWidth)));
			m_visibleLinkArr.Add(m_customizeLink);
			szButIma.Height = Math.Max(szButIma.Height, m_customizeLink.Bounds.Bottom);
		}
		g.Dispose();

		m_allcontentsRect = new Rectangle(topClientArea, szButIma);

		szButIma = m_bar.Border.GetOuterSize(szButIma);
		if (m_bar.Border.IsFrameOff())
		{
			szButIma.Width += bp;
			szButIma.Height += bp;
		}

		return szButIma;
	}

	/// <summary>
	/// Walks the displayable links from FirstVisibleIndex to m_lastIndex and gives each the
	/// thickness of its row, so items in a row line up. A row advances after its ItemCount links,
	/// and the last row takes any extra. Links outside that range get empty bounds; with
	/// RelayoutLinks, their nested controls are hidden too.
	/// </summary>
	private void CommitLayout(bool RelayoutLinks)
	{
		if (m_columnInfoList.Count == 0)
			return;

		_updatingLayout++;

		int top = 0;
		int idx = 0;
		LayoutRow clStruct = (LayoutRow)m_columnInfoList[idx];
		int height = clStruct.Height;

		for (int i = 0; i < m_bar.CommandLinks.Count; i++)
		{
			CalviNixLink commandLink = m_bar.CommandLinks[i];
			if (CalviNixLink.IsDisplayable(commandLink))
			{
				if (i >= FirstVisibleIndex && i <= m_lastIndex)
				{
					// The walk stops at the first overflowing link; with RelayoutLinks, that
					// link's nested control is hidden first.
					if (m_buttonsOutside && i == m_dropDownLinkIndex)
					{
						if (!RelayoutLinks)
							break;
						
						commandLink.PositionNestedControl(Rectangle.Empty);
						break;
					}
					if (top >= clStruct.ItemCount && idx < m_columnInfoList.Count - 1)
					{
						top = 0;
						++idx;
						clStruct = (LayoutRow)m_columnInfoList[idx];
						height = clStruct.Height;
					}
					Size sz;

					if (m_bHorizontal)
						sz = new Size(commandLink.Bounds.Width, height);
					else
					{
						sz = new Size(height, commandLink.Bounds.Height);
					}
					commandLink.SetSize(sz.Width, sz.Height);
					top += 1;
				}
				else
				{
					commandLink.SetBounds(Rectangle.Empty);

					// hide CommandLinks beyond FirstVisibleIndex
					if (RelayoutLinks)
					{
						commandLink.PositionNestedControl(Rectangle.Empty);
					}
				}
			}
		}

		// Horizontal right-to-left bars are mirrored after sizing.
		if (m_bHorizontal && m_bar.RightToLeft != RightToLeft.No)
		{
			MirrorAllBarsHoriz();
		}
		// The bar's visible list is replaced only when it differs from this pass. Each link is
		// then laid out and its nested control moved to the link's bounds.
		if (RelayoutLinks)
		{
			if (!m_bar.VisibleLinksInternal.MatchesLinks(m_visibleLinkArr))
			{
				m_bar.VisibleLinksInternal.ClearBase();
				m_bar.VisibleLinksInternal.AddRange(m_visibleLinkArr);
				for (int i = 0; i < m_bar.VisibleLinksInternal.Count; ++i)
				{
					CalviNixLink curCommandLink = m_bar.VisibleLinksInternal[i];
					curCommandLink.Layout(m_bar);
					curCommandLink.PositionNestedControl(curCommandLink.Bounds);
				}
			}
		}
		_updatingLayout--;
	}
	/// <summary>
	/// Places the links right to left from the content width minus the handle width, and moves the
	/// handle to the right end. Each row (larger Y) starts again at the right edge. With content
	/// width 200, handle width 4 and links 40 and 30 on one row, the links go to X 156 and 126 and
	/// the handle to X 196.
	/// </summary>
	private void MirrorAllBarsHoriz()
	{
		if ((m_allcontentsRect.Width == 0) || !m_bHorizontal)
			return;

		int iWidth = m_allcontentsRect.Width - m_dragHandleRect.Width;

		if (!m_dragHandleRect.IsEmpty)
			m_dragHandleRect.X = iWidth;

		int mx = -1;
		for (int i = 0; i < m_visibleLinkArr.Count; ++i)
		{
			CalviNixLink p = m_visibleLinkArr[i] as CalviNixLink;
			// fix for vert. menu with multiple columns 
			if( p.Bounds.Y > mx)
			{
				mx = p.Bounds.Y;
				iWidth = m_allcontentsRect.Width - m_dragHandleRect.Width;
			}
			iWidth -= p.Bounds.Width;
			p.SetLocation(iWidth, p.Bounds.Y);
		}
	}

	#endregion Layout

	/// <summary>
	/// Height is the row's thickness (its height when horizontal, its width when vertical), and
	/// ItemCount is the number of links in it.
	/// </summary>
	internal class LayoutRow
	{
		public int Height;
		public int ItemCount;
	}
}
