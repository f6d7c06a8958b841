/*
 * Lays out, paints and handles mouse input for the command links of a C1ToolBar, as a partial
 * controller class. Deactivate drives a relayout: it works out the available area, then calls
 * LayoutToolBar. LayoutToolBar picks an orientation and runs LayoutHorizontal or LayoutVertical,
 * which assign link bounds, record rows in m_cmdColumnList, collect the placed links in
 * m_cmdLinkArray and note where overflow starts. Deactivate then rebuilds the overflow menu from
 * that index, and ArrangeLinks evens out the row sizes and publishes the placed links as the bar's
 * visible links. Layout code raises lockCount so painting and nested relayouts do nothing
 * meanwhile. The mouse handlers track the selected and hot link, invoke links, and move the bar by
 * its drag handle.
 */
namespace C1.Win.CalviNix
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;


	internal partial class ToolBarLayout : CommandBarController
	{
		/// <summary>
		/// One laid-out row (horizontal) or column (vertical): its size across the layout direction
		/// and how many links it holds. ArrangeLinks walks these rows in order to give each link
		/// its row's size.
		/// </summary>
		internal class RowInfo
		{
			public int RowHeight = 0;
			public int ItemCount = 0;
		}

		/// <summary>
		/// Used by the ButtonSize setter whenever the requested size falls outside
		/// MinSize..m_buttonSizeMax.
		/// </summary>
		const int m_defaultButtonSize = 24;
		internal const int MinSize = 16;
		const int m_buttonSizeMax = 200;
		const int m_separatorLengthMin = 3;
		const int m_dragBarMargin = 1;
		const int m_indentDefault = 0;
		const char m_lineSeparator = '\n';

		// line separators
		static char[] m_lineSeparators = new char[] { '\n'};


		// member variables
		private C1ToolBar m_ToolBar;
		/// <summary>
		/// Square copy of m_buttonSizeX, kept in step by the ButtonSize setter.
		/// </summary>
		private Size m_ButtonSize;
		/// <summary>
		/// Width forced onto every link during horizontal layout; 0 means widths come from
		/// measuring each link.
		/// </summary>
		private int m_fixedWidth;
		// size of button margins
		private int m_buttonMargin;
		private Point m_dragStartPoint;
		private bool m_Horizontal;
		private bool m_isInForm;
		private bool m_floating;
		private Cursor m_cursor;
		/// <summary>
		/// Edge of a square button in pixels. It is also the starting row height, the starting
		/// column width and the minimum layout size.
		/// </summary>
		private int m_buttonSizeX;
		/// <summary>
		/// True from a mouse down on a link until the mouse up. While it is set, mouse moves only
		/// check whether the pointer is still over the pressed link.
		/// </summary>
		private bool m_drawingDragLine;
		/// <summary>
		/// Whether the pressed link paints as Hot. It is true only while the pointer stays over the
		/// pressed link.
		/// </summary>
		private bool m_bHot;
		/// <summary>
		/// Area of the grip used to move the bar. It is empty when the bar is not Movable, so hit
		/// tests against it fail.
		/// </summary>
		private Rectangle m_dragHandleRect;
		/// <summary>
		/// Offset subtracted from the mouse position in MoveToolBar. EndMove and ResetDrag clear it
		/// to Point.Empty.
		/// </summary>
		private Point m_movingMouseDownPoint;
		/// <summary>
		/// Link whose command is the overflow menu. BuildOverflowMenu creates it on first use, and
		/// layout puts it in the slot of the first link that does not fit.
		/// </summary>
		private CalviNixLink m_contextMenuLink;
		/// <summary>
		/// Set by the last layout when links spilled into the overflow menu. While it is set, the
		/// customize link is placed inside the menu and not on the bar.
		/// </summary>
		private bool m_hasOverflow;
		/// <summary>
		/// Index of the first overflowed link, or -1 when every link fits.
		/// </summary>
		private int m_contextMenuIndex;
		/// <summary>
		/// Value of m_contextMenuIndex at the previous Deactivate. Setting it to -2 forces the next
		/// Deactivate to see a change, because layout only ever produces -1 or an index of 0 or
		/// more.
		/// </summary>
		private int m_lastContextMenuIndex;
		/// <summary>
		/// Layout size from the previous Deactivate. It is used to detect a change when the bar is
		/// not AutoSize.
		/// </summary>
		private Size m_lastSize;
		private bool m_oldHorizontal;
		/// <summary>
		/// Read in Deactivate. While it is set, links are rearranged only on a real change in size,
		/// orientation or overflow. Deactivate clears it at the end.
		/// </summary>
		private bool m_needsLayout;
		private ToolBarCustomizeLink m_moreLink;
		private ArrayList m_cmdColumnList;	// array of RowInfo
		private ArrayList m_cmdLinkArray;	// array of links that are still visible
		/// <summary>
		/// Set through ToggleFloat. Layout runs only when this flag or m_isInForm is set; otherwise
		/// LayoutToolBar returns Size.Empty.
		/// </summary>
		private bool m_floated;
		/// <summary>
		/// Index of the first link laid out. ArrangeLinks gives links before it empty bounds.
		/// </summary>
		private int m_closedIndex;
		/// <summary>
		/// Index of the last link that fit in the last layout. It is Count - 1 when everything fit.
		/// </summary>
		private int m_LastEndIndex;
		private bool m_buttonsFit;
		/// <summary>
		/// Cached clone used by TextFormat, so the shared centered format is never changed.
		/// </summary>
		private StringFormat m_stringFormat;

		/// <summary>
		/// Static, so it is shared by all toolbars: only one bar is treated as moving at a time.
		/// </summary>
		private static bool m_moving = false;
		/// <summary>
		/// While this is non-null, OnMouseDown ignores clicks on links outside customize mode.
		/// </summary>
		internal static ToolBarCustomizeLink openMenuLink = null;

		//
		// properties
		// ------------------------------------------------
		/// <summary>
		/// True when the toolbar is hosted in a caption overlay form.
		/// </summary>
		public bool IsInForm {
			get {return m_isInForm ;}
		}

		public bool Floating {
			get{ return m_floating;}
			set{ m_floating = value;}
		}
		public int ButtonSize {
			get {return m_buttonSizeX ;}
			// Values outside MinSize..m_buttonSizeMax fall back to the default. For example, 10
			// becomes 24 and 32 stays 32. The square m_ButtonSize follows either way.
			set 
			{
				if (value >=	MinSize && value <= m_buttonSizeMax) {
					m_buttonSizeX = value;
				}
				else 
					m_buttonSizeX = m_defaultButtonSize;
				
				m_ButtonSize.Height = m_buttonSizeX;
				m_ButtonSize.Width = m_buttonSizeX;
			}
		}
		
		// fixed button width
		public int FixedWidth {
			get {return m_fixedWidth;}
			// Values of MinSize or more are kept. Values from 1 to 15 throw in design mode and are
			// reset to 0 at run time. Zero or negative values reset to 0, which means no fixed
			// width.
			set 
			{
				if (value >= MinSize) {
					m_fixedWidth = value;
				} else if (ownerBar.DesignMode && value > 0) {
					throw new CalviNixException(string.Format(UiStrings.ToolbarButtonMinWidthError, MinSize.ToString()));
				}
				else 
					m_fixedWidth = 0;
			}
		}

		public override bool CustMode
		{
			get 
			{
				return base.CustMode;
			}
			set 
			{
				// Dropping onto the bar is allowed only while customizing and only when the
				// DragDrop customize option is set.
				base.CustMode = value;
				m_ToolBar.AllowDrop = base.CustMode && (m_ToolBar.CustomizeOptions & CustomizeOptionsEnum.DragDrop) > 0;
			}
		}

		public bool NeedsLayout {
			get{ return m_needsLayout;}
			set{ m_needsLayout = value;}
		}
					
		public CommandLinkList MoreMenu
		{
			// Null until the first layout has built the overflow link. BuildOverflowMenu always
			// gives that link a CalviNixMenu command.
			get
			{
				if (m_contextMenuLink != null)
				{
					CalviNixMenu menu = m_contextMenuLink.Command as CalviNixMenu;
					return menu.MenuLinks;
				}
				return null;
			}
		}

		/// <summary>
		/// The index of the first command link shown on the toolbar.
		/// </summary>
		public int FirstLinkIndex
		{
			get {return m_closedIndex;}
			// Clamps to 0..Count-1; for example, 10 with 4 links becomes 3, and with no links the
			// result is 0. A relayout runs only when the value really changes.
			set 
			{
				int val = value;
				if (val >= ownerBar.CommandLinks.Count)
					val = ownerBar.CommandLinks.Count - 1;
				if (val < 0)
					val = 0;
				if (m_closedIndex != val) {
					m_closedIndex = val;
					Deactivate();
				}
			}
		}

		/// <summary>
		/// Determines whether all command links fit into the toolbar.
		/// </summary>
		public bool AllLinksVisible
		{
			get{return m_buttonsFit;}
		}

		public void ResetCommands() {
			if (m_contextMenuLink != null) {
				((IBarHost)m_contextMenuLink.Command).UpdateSize();
			}
			if (m_moreLink != null) {
				((IBarHost)m_moreLink.Command).UpdateSize();
			}
		}

		/// <summary>
		/// Does nothing when the state is unchanged. In a caption overlay form it only switches
		/// auto-hide and shows the form. Otherwise it relayouts and, when floating inside a dock,
		/// asks the dock to dock or float the bar at its current screen position.
		/// </summary>
		public void ToggleFloat( bool b)
		{
			if (m_floated == b) {
				return;
			}
			m_floated = b;
			if (m_isInForm) {
				CaptionOverlayForm form = m_ToolBar.Parent as CaptionOverlayForm;
				if (form != null) {
					form.SetAutoHideEnabled(b);
					form.ShowNoActivate();
					return;
				}
			}
			else {
				Deactivate();

				if (b && m_ToolBar.Parent is CalviNixDock) {
					Point p = m_ToolBar.Parent.PointToScreen(m_ToolBar.Location);
					((CalviNixDock)m_ToolBar.Parent).DockOrFloatChild(m_ToolBar, p);
				}
			}
		}

		public override StringFormat TextFormat
		{
			// Drop-down menu style always uses the left format. Otherwise alignment follows
			// ButtonAlign. Text wraps only with WrapText and a positive ButtonWidth, since
			// wrapping needs a width to wrap against.
			get {
				if (m_ToolBar.ToolBarStyle == ToolBarStyleEnum.DropDownMenu) {
					return LeftFormat;
				}
				if (m_stringFormat == null) {
					m_stringFormat = CenteredHiddenPrefixFormat.Clone() as StringFormat;
				}
				switch (m_ToolBar.ButtonAlign) { 
					case StringAlignment.Far: 
						m_stringFormat.Alignment = StringAlignment.Far; 
						break; 
					case StringAlignment.Near: 
						m_stringFormat.Alignment = StringAlignment.Near; 
						break; 
					default: 
						m_stringFormat.Alignment = StringAlignment.Center; 
						break; 
				} 
				if (m_ToolBar.WrapText && m_ToolBar.ButtonWidth > 0) {
					m_stringFormat.FormatFlags = 0;
				} else {
					m_stringFormat.FormatFlags = StringFormatFlags.NoWrap;
				}
				return m_stringFormat;
			}
		}

		public override void LayoutMetrics(System.Drawing.Graphics g)
		{

			// In Toolbar style, text offsets scale with the button size; for example, 24 gives an
			// X offset of 3 and a Y offset of 1. The link height equals the button size. Other
			// styles use the base metrics and no button margin.
			if (m_ToolBar.ToolBarStyle == ToolBarStyleEnum.Toolbar) {

				textOffsetX  = m_buttonSizeX/8;
				textOffsetY = m_buttonSizeX/16;
				if (textOffsetY==0)
					textOffsetY  = 1;

				m_buttonMargin = CalviNixHolder.GetPainter(ownerBar).GetButtonMargin();
				linkHeight = m_buttonSizeX;
			}
			else {
				base.LayoutMetrics(g);
				m_buttonMargin = 0;
			}
			
		}

		public override bool Horizontal
		{
			get {
				return m_Horizontal;
			}
			set { m_Horizontal = value;}

		}

		public override void ResetState()
		{
			EnsureMoreLink();
			SaveCursor();
		}

		public void SaveCursor()
		{

			// SizeAll is never remembered, so restoring the cursor after hovering the drag handle
			// does not leave the move cursor in place.
			if (m_ToolBar.Cursor != Cursors.SizeAll) {
				m_cursor = m_ToolBar.Cursor;
			}
		}

		/// <summary>
		/// Relayouts the bar and republishes its visible links. Calls made while lockCount is
		/// non-zero return at once, which stops nested relayouts triggered by its own resizing.
		/// </summary>
		public override void Deactivate()
		{
			if (m_ToolBar.Parent == null) {
				return;
			}
			// Skips layout while the command holder is missing or initializing, except in design
			// mode.
			if (ownerBar.CommandHolder == null || ownerBar.CommandHolder.IsInitializing) {
				if (!ownerBar.DesignMode)
					return;
			}
			if (lockCount != 0) {
				return;
			}
			++lockCount;
			EnsureMoreLink();
			// Default area for layout, used when the bar is not AutoSize in design mode or when
			// the computed area is empty.
			Rectangle area = new Rectangle(0, 0, 2048, 2048);
			if (m_ToolBar.AutoSize) {
				if (!ownerBar.DesignMode)
				{
					if (m_ToolBar.Parent is CaptionOverlayForm)
					{
						area = ((CaptionOverlayForm)m_ToolBar.Parent).GetInnerBounds();
					}
					else
					{
						// A docked parent inside another control lays out against the outer
						// control's client area. It keeps the parent's own extent across the dock
						// direction; for example, a Left dock keeps its own width.
						if (m_ToolBar.Parent.Dock != DockStyle.None && m_ToolBar.Parent.Parent != null) {
							area = m_ToolBar.Parent.Parent.ClientRectangle;
						}
						else {
							area = m_ToolBar.Parent.ClientRectangle;
						}
						switch (m_ToolBar.Parent.Dock) { 
							case DockStyle.Left: 
							case DockStyle.Right: 
								area.Width = m_ToolBar.Parent.ClientRectangle.Width; 
								break; 
								
							case DockStyle.Top: 
							case DockStyle.Bottom: 
								area.Height = m_ToolBar.Parent.ClientRectangle.Height; 
								break; 
						} 
						

					}
					// Subtracts the bar's offset, so the area is only the space to the right of
					// and below the bar.
					if (m_ToolBar.Left < area.Width) {
						area.Width -= m_ToolBar.Left;
					}
					if (m_ToolBar.Top < area.Height) {
						area.Height -= m_ToolBar.Top;
					}
				}
				if (area.Width <= 0 || area.Height <= 0) {
					area = new Rectangle(0, 0, 2048, 2048);
				}
				// if we are not stretched across the control, just fit the caption,
				// which may show two buttons across, vs larger ones.
				if (m_ToolBar.Parent is CaptionOverlayForm && area.Width <= m_buttonSizeX && area.Height <= m_buttonSizeX)
					area = new Rectangle(0, 0, 2048, 2048);
			}
			else {
				area = m_ToolBar.ClientRectangle;
			}
			if (ownerBar.CommandLinks.MultiColumnLayout() || CustMode) {
				m_lastContextMenuIndex = -2;
			}
			// The first pass finds out whether size, orientation or the overflow start changed.
			if (area.Width > 0) {
				// get new size for this area
				Size newSize = LayoutToolBar(area);

				bool sizeChanged = false;
				if (m_ToolBar.AutoSize) {
					sizeChanged = m_ToolBar.Size != newSize;
				}
				else {
					sizeChanged = m_lastSize != newSize;
				}
				bool someChange = (m_lastContextMenuIndex != m_contextMenuIndex) || m_oldHorizontal != m_Horizontal || sizeChanged;
				
				// On a change, the old overflow contents are cleared and visibility refreshed.
				// Layout then runs again so bounds reflect the fresh state, and only after that is
				// the overflow menu refilled from the new index.
				if (someChange) {
					ResetOverflow();
					m_ToolBar.CommandLinks.UpdateVisibility(true);
					newSize = LayoutToolBar(area);
					// context menu contains links
					if (m_contextMenuIndex >= 0) {
						BuildOverflowMenu(m_contextMenuIndex);
					}
					
					m_ToolBar.CommandLinks.UpdateVisibility(true);
				}
				// When no layout was requested, any Deactivate outside a move rearranges links.
				// While a move is in progress, it rearranges only on a real change.
				if (!m_needsLayout)
					someChange = !m_moving || someChange;
				
				m_lastContextMenuIndex = m_contextMenuIndex;
				m_oldHorizontal = m_Horizontal;
				m_lastSize = newSize;

				if (someChange) {
					ArrangeLinks(true);
					
					// Only an AutoSize bar takes on the computed size. Collapse runs after the
					// links are arranged.
					if (sizeChanged && m_ToolBar.AutoSize) {
						m_ToolBar.Size  = newSize;
					}
					ownerBar.Collapse();
				}
			}
			m_needsLayout = false;
			--lockCount;
		}

		public override void SaveFocusedControl(IBarHost host, CalviNixLink link)
		{
			// Pushes this bar onto the popup stack; RestoreFocus pops it, so the two calls must be
			// paired.
			base.SaveFocusedControl(host, link);
			PopupStack.Instance.Push(ownerBar);
		}

		public override void RestoreFocus(bool b)
		{
			StopHoverTimer();
			PopupStack.Instance.Pop();
			SetSelectedLink(null);
			base.RestoreFocus(b);
		}

		public override Point TranslatePoint(int x, int y)
		{
			// Converts screen coordinates to the toolbar's client coordinates.
			return m_ToolBar.PointToClient(new Point(x, y));
		}

		public override void OnParentChanged(System.EventArgs e)
		{
				// Re-parenting changes whether the bar sits in an overlay form and forces a full
				// relayout. If the mouse is still captured, the move restarts from a point just
				// inside the drag handle, so a drag that moved the bar to a new parent continues.
				C1ToolBar toolbar = ownerBar as C1ToolBar;
				m_isInForm = toolbar.Parent is CaptionOverlayForm;
				m_lastContextMenuIndex = -2;
				Deactivate();
				if (m_moving)
					EndMove();

				if (toolbar.Capture) {
					StartMove(m_dragHandleRect.Left + 2, m_dragHandleRect.Top + 2);
					return;
				}
				base.OnParentChanged (e);
		}

		public override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Nothing is painted while layout holds lockCount, because link bounds may be half
			// updated.
			if (lockCount > 0 || e.ClipRectangle.IsEmpty) {
				return;
			}
			if (e.ClipRectangle.IntersectsWith(m_ToolBar.ClientRectangle)) {
				bool done = false;
				// A DrawBar handler can set Done to replace the painter's background. The border
				// and drag handle are drawn in either case.
				DrawBarEventArgs ea = new DrawBarEventArgs(e.Graphics, m_ToolBar.ClientRectangle, null, done);
				ownerBar.OnDrawBar(ownerBar, ea);
				done = ea.Done;
				if (!done) {
					CalviNixHolder.GetPainter(ownerBar).DrawBar(m_ToolBar, m_ToolBar.ClientRectangle, e.Graphics);
				}
				m_ToolBar.Border.Draw(m_ToolBar.ClientRectangle, e.Graphics);
				if (!m_dragHandleRect.IsEmpty) {
					CalviNixHolder.GetPainter(ownerBar).DrawButtonDragHandle((C1ToolBar)ownerBar, e.Graphics, m_dragHandleRect);
				}
			}
			foreach (CalviNixLink link in ownerBar.VisibleLinks)	{
				if (link != null && link.Command.Visible && e.ClipRectangle.IntersectsWith(link.Bounds)) {
					// The selected link paints Open when it is a recent parent. Otherwise it
					// paints Hot only while pressed and under the pointer, in Toolbar style, and
					// when the command is active. Every other link paints Normal, and a draggable
					// link is shown as Dragged in any case.
					if (link == SelectedLink) {
						if (link.IsRecentParent) {
							link.SetItemState(ItemStateEnum.Open);
						}
						// active command enabled or disabled
						else if (link.State != ItemStateEnum.Open) {
							bool disabled = link.Command is CalviNixControl && !((CalviNixControl)link.Command).CommandActive;
							link.SetItemState((m_bHot && m_ToolBar.ToolBarStyle == ToolBarStyleEnum.Toolbar && !disabled) ? ItemStateEnum.Hot : ItemStateEnum.Normal);
						}
					}
					else {
						link.SetItemState(ItemStateEnum.Normal);
					}
					if (link.CanDragDrop) {
						link.SetItemState(ItemStateEnum.Dragged);
					}
					DrawLink(link, e.Graphics);
				}
			}
		}
		
		public override Rectangle Bounds
		{
			get 
			{
				return m_ToolBar.Bounds;
			}
		}
		
		/// <summary>
		/// Returns the first visible link, in VisibleLinks order, whose command is visible and
		/// whose bounds contain the point; otherwise it returns null.
		/// </summary>
		public override CalviNixLink HitTestLink(int x, int y)
		{
			foreach (CalviNixLink link in ownerBar.VisibleLinks)	{
				if (link.Command.Visible && link.Bounds.Contains(x, y)) {
					return link;
				}
			}
			return null;
		}

		/// <summary>
		/// Handles three cases: moving the bar, tracking a pressed link, and hover selection.
		/// </summary>
		public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if (!CursorMoved())
				return;
			if (HasFocusedLink)
				return;
			if (m_moving) {
				if (e.Button == MouseButtons.Left) {
					MoveToolBar(e);
				}
				else {
					EndMove();
				}
				return;
			}

			bool needCursor = false;
			if (!m_drawingDragLine) {
				// Hover selection runs only when the owning form has focus and no popup is open,
				// or when this bar is itself on the popup stack. Because && binds tighter than ||,
				// the second case applies even without focus.
				bool isParentActive = ownerBar.MasterParent != null && ownerBar.MasterParent.ContainsFocus;
				if (!isParentActive &&
					!ownerBar.DesignMode && ownerBar.MasterParent != null && ownerBar.MasterParent.Parent != null)
					isParentActive = ownerBar.MasterParent.Parent.FindForm().ContainsFocus; 
				if (isParentActive && PopupStack.Instance.IsEmpty || PopupStack.Instance.Contains2(ownerBar)) {
					CalviNixLink tempLink = HitTestLink(e.X, e.Y);
					if (tempLink != null && tempLink.Enabled) {
						SetSelectedLink(tempLink);
					}
					else {
						SetSelectedLink(null);
					}
					UpdateToolTip(tempLink, true);
					// Over the drag handle with no link under the pointer, the current cursor is
					// saved and the move cursor shown.
					if (SelectedLink == null && m_dragHandleRect.Contains(e.X, e.Y)) {
						if (m_ToolBar.Cursor != Cursors.SizeAll)
							m_cursor = m_ToolBar.Cursor;
						m_ToolBar.Cursor = Cursors.SizeAll;
						needCursor = true;
					}
				}
			}
			else if (SelectedLink != null) {
				// active button should be the one the mouse is over
				CalviNixLink tempLink = HitTestLink(e.X, e.Y);
				// Relayouts the pressed link only when its hot state flips as the pointer leaves
				// or re-enters it.
				if (m_bHot != (tempLink == SelectedLink)) {
					m_bHot = tempLink == SelectedLink;
					ownerBar.Layout(SelectedLink.Bounds);
				}
			}
			else {
				m_drawingDragLine = m_bHot = false;
			}

			// Puts back the saved cursor once the pointer is off the drag handle.
			if (!needCursor && m_ToolBar.Cursor != Cursors.Default) {
				m_ToolBar.Cursor = m_cursor;
			}
		}

		public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			// Any link drag still in progress is ended and the selection reset before the new
			// click is hit-tested.
			ResetDrag();
			mouseDownHandled = false;
			CloseOwnChildren();
			CalviNixLink link = HitTestLink(e.X, e.Y);
			if (link != null && link.Enabled) {
				SetSelectedLink(link);
			}
			else {
				SetSelectedLink(null);
			}
			if (link == null) {
				// A move starts only for an undocked bar, with the left button on the grip, with
				// at most one popup open, and when no move is already running.
				if (m_ToolBar.Dock == DockStyle.None && m_dragHandleRect.Contains(e.X, e.Y) && e.Button == MouseButtons.Left && PopupStack.Instance.Count <= 1 && !m_moving) {

					StartMove(e.X, e.Y);
				}
				return;
			}
			if (CustMode) {
				if (e.Button == MouseButtons.Left) {
					OnCustomClick(link, e.X, e.Y);
				}
				return;
			}
			if (openMenuLink != null) {
				return;
			}
			if (!link.Command.Enabled) {
				// ignore click
				return;
			}
			if (e.Button == MouseButtons.Right) {
				if (link.Command.C1ContextMenu != null) {
					link.Command.C1ContextMenu.ShowContextMenu(m_ToolBar, new Point(e.X, e.Y));
				}
				return;
			}
			bool doMouseMove = true;
			// The overflow link always drops down. Other links with a drop arrow drop down only
			// when the click lands on the arrow; otherwise they are pressed like plain buttons.
			if (link.HasDropArrow(ownerBar)) {
				bool isDropArrow = link == m_contextMenuLink;
				if (!isDropArrow) {
					isDropArrow = link.IsOverArrow(e.X, e.Y);
				}
				if (isDropArrow) {
					LockSelection();
					InvokeLink(link, CommandBarController.DropMode.DropDown);
					doMouseMove = false;
				}
			}
			if (doMouseMove) {
				// Captures the mouse so the button release reaches this bar even when it happens
				// outside it.
				m_bHot = m_drawingDragLine = true;
				ownerBar.Layout(link.Bounds);
				m_ToolBar.Capture = true;

			}
		}
		public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{

			if (m_moving) {
				EndMove();
				return;
			}
			// The link is invoked only when the button is released over the same link that was
			// pressed. Otherwise the selection is cleared and the link under the pointer repaints.
			if (m_drawingDragLine) {
				m_drawingDragLine = m_bHot = false;
				CalviNixLink link = HitTestLink(e.X, e.Y);
				if (link != null && link == SelectedLink) {
					InvokeLink(SelectedLink, CommandBarController.DropMode.CommandLink);
				}
				else {
					SetSelectedLink(null);
					if (link != null)
						ownerBar.Layout(link.Bounds);
				}
			}
			mouseDownHandled = false;
			lastCursorPosition = Point.Empty;
		}

		public override void DrawLink(CalviNixLink link, System.Drawing.Graphics dc)
		{
			link.DrawLink(dc, ownerBar);
		}

		public override void MovePrevious()
		{
			
			// On an outlook page with a vertical, fixed-size bar that does not fit, moving past
			// the last shown link calls ScrollDown(1) on the outbar and reselects the link at
			// m_LastEndIndex.
			if (!m_buttonsFit && !m_Horizontal && !m_ToolBar.AutoSize && m_ToolBar.Parent is C1OutPage && SelectedLink == m_ToolBar.CommandLinks[m_LastEndIndex]) {
				
				((C1OutBar)((C1OutPage)m_ToolBar.Parent).Parent).ScrollDown(1);
				SetSelectedLink(ownerBar.CommandLinks[m_LastEndIndex]);
			}
			else 
				base.MovePrevious();
		}

		public override void MoveNext()
		{
			// Mirrors MovePrevious: at the first shown link of a scrolled page, it calls
			// ScrollUp(1) and reselects the link at m_closedIndex.
			if (m_closedIndex > 0 && !m_Horizontal && !m_ToolBar.AutoSize && m_ToolBar.Parent is C1OutPage && SelectedLink == m_ToolBar.CommandLinks[m_closedIndex]) {
				
				((C1OutBar)((C1OutPage)m_ToolBar.Parent).Parent).ScrollUp(1);
				SetSelectedLink(ownerBar.CommandLinks[m_closedIndex]);
			}
			else 
				base.MoveNext();
		}

		public override Size MeasureText(string s, System.Drawing.Graphics g)
		{
			int max = 1024;
			// With a ButtonWidth set, text width is limited to the button width minus the text
			// offsets on both sides, and minus the image height when text sits beside the image.
			// For example, 80 - 2*3 - 24 leaves 50 for TextOnRight.
			if (m_ToolBar.ButtonWidth > 0) {
				max = m_ToolBar.ButtonWidth;
				ButtonLayoutEnum layout =  ButtonLayoutEnum.TextOnRight;
				if (m_ToolBar.ToolBarStyle != ToolBarStyleEnum.DropDownMenu) {
					layout = m_ToolBar.ButtonLayoutCurrent;
				}
				max -= TextOffsetX*2;
				if (layout == ButtonLayoutEnum.TextOnLeft || layout == ButtonLayoutEnum.TextOnRight) {
					max -= LinkHeight;
				}
			}
			
			SizeF szf = g.MeasureString(s, ownerBar.Font, max, TextFormat);
			// When no room remains for text, for example a width of 30 with an offset of 3 and a
			// height of 24, the result is zero width at button height.
			if (max <= TextOffsetX*2) {
				return new Size(0, m_buttonSizeX);
			}
			return new Size((int)Math.Round(szf.Width), (int)Math.Round(szf.Height));
		}

		private void EnsureMoreLink()
		{
			// Creates the customize link on first need. While nothing overflows and the link is
			// not yet visible, it shows its options menu directly.
			if (m_moreLink == null && m_ToolBar.CustomizeButton) {
				m_moreLink = new ToolBarCustomizeLink(ownerBar as C1ToolBar);
			}
			if (m_ToolBar.CustomizeButton && !m_hasOverflow && !ownerBar.VisibleLinks.Contains(m_moreLink)) {
				m_moreLink.ShowOptionsMenu = true;
			}
		}

		private Size LayoutToolBar(Rectangle r)
		{
			++lockCount;
			Size sz;
			// Only floated bars or bars in an overlay form are laid out. A fixed-size bar takes
			// its orientation from the toolbar, a bar in a form is always horizontal, and
			// otherwise the dock or Dock style decides. Dock styles other than Left, Right, Top
			// and Bottom keep the previous orientation.
			if (m_floated || m_isInForm) {
				// Called with -1, it only makes sure the overflow link exists without filling its
				// menu.
				BuildOverflowMenu(-1);
				ownerBar.CloseMenus();
				if (!m_ToolBar.AutoSize) {
					m_Horizontal = m_ToolBar.Horizontal;
				}
				else {
					if (m_isInForm == false) {
						CalviNixDock dock = m_ToolBar.Parent as CalviNixDock;
						if (dock != null) {
							m_Horizontal = dock.Horizontal;
						}
						else {
							DockStyle dockMode = m_ToolBar.Dock;
							if (dockMode == DockStyle.Left || dockMode == DockStyle.Right) {
								m_Horizontal = false;
							}
							else if (dockMode == DockStyle.Top || dockMode == DockStyle.Bottom) {
								m_Horizontal = true;
							}
						}
					}
					else {
						m_Horizontal = true;
					}
				}
				if (m_Horizontal) {
					sz = LayoutHorizontal(r);
				}
				else {
					sz = LayoutVertical(r);
				}
				// Sizes rows without moving hosted controls; Deactivate positions controls later.
				ArrangeLinks(false);
			}
			else {
				sz = Size.Empty;
			}
			--lockCount;

			return sz;
		}

		/// <summary>
		/// Sums link sizes along the bar and keeps the largest size across it. Without addSeparator
		/// only the first shown link is counted, and any further shown links add one separator
		/// width in place of their own size. A Movable bar also reserves the drag handle.
		/// </summary>
		internal System.Drawing.Size GetTotalSize(bool addSeparator) {
			int width = 0;
			int height = 0;
			
			int layoutMargin = CalviNixHolder.GetPainter(m_ToolBar).GetSeparatorWidth();
			
			int buttonCount = 0;
			bool delayLoad = false;
			if (m_Horizontal) {
				height = m_buttonSizeX;
				if (m_ToolBar.Movable) {
					width += m_buttonMargin + 1;
				}
				for (int i = 0; i < m_ToolBar.CommandLinks.Count; i++) {
					CalviNixLink link = m_ToolBar.CommandLinks[i];
					if (CalviNixLink.IsLinkShown(link)) {
						buttonCount++;
						if (addSeparator || buttonCount == 1) {
							width += link.MeasuredSize.Width;
							height = Math.Max(height, link.MeasuredSize.Height);
						}
						else {
							delayLoad = true;
						}
					}
				}
				if (m_ToolBar.CustomizeButton || delayLoad) {
					width += layoutMargin;
				}
			}
			else {
				width = m_buttonSizeX;
				if (m_ToolBar.Movable) {
					height += m_buttonMargin;
				}
				for (int i = 0; i < m_ToolBar.CommandLinks.Count; i++) {
					CalviNixLink link = m_ToolBar.CommandLinks[i];
					if (CalviNixLink.IsLinkShown(link)) {
						buttonCount++;
						if (addSeparator || buttonCount == 1) {
							height += link.MeasuredSize.Height;
							width = Math.Max(width, link.MeasuredSize.Width);
						}
						else {
							delayLoad = true;
						}
					}
				}
				if (m_ToolBar.CustomizeButton || delayLoad) {
					height += layoutMargin;
				}
			}
			Size result = new Size(width, height);
			return m_ToolBar.Border.OffsetSize(result);
		}

		internal void ResetOverflow()
		{
			// Empties the visible list and the overflow menu in one batched update. When the
			// customize button is on, it turns the customize link's options menu back on.
			++lockCount;
			m_ToolBar.CommandLinks.BeginUpdate();
			if (m_contextMenuLink != null) {
				ownerBar.VisibleLinks.ClearRaw();
				CalviNixMenu m = m_contextMenuLink.Command as CalviNixMenu;
				if (m != null && m.CommandLinks.Count > 0) {
					m.CommandLinks.ClearAll();
					m_ToolBar.CommandLinks.OnLinksCleared();
				}
				if (m_ToolBar.CustomizeButton && m_moreLink != null) {
					m_moreLink.ShowOptionsMenu = true;
				}
			}
			
			m_ToolBar.CommandLinks.EndUpdate();
			--lockCount;
		}

		/// <summary>
		/// Creates the overflow link and menu on first call. It subscribes to UI string changes so
		/// the menu's text follows the More string.
		/// </summary>
		private void BuildOverflowMenu(int startIndex)
		{
			++lockCount;
			CalviNixMenu menu = null;
			if (m_contextMenuLink == null) {
				m_contextMenuLink = new CalviNixLink();
				menu = new CalviNixMenu();
				menu.HideNonRecentLinks = false;
				if (ownerBar.CommandHolder != null) {
					menu.Text = ownerBar.CommandHolder.UIStrings[UIStringsEnum.More];
					ownerBar.CommandHolder.UIStrings.CollectionChanged += new EventHandler(OnUIStringsChanged);
				}
				menu.ApplyCommandSettings(ownerBar.Colors);
				menu.Style = BarPart.ContextMenu;
				menu.LargeMenuDisplay = LargeMenuDisplayEnum.Scroll;
				m_contextMenuLink.Command = menu;
			}
			else {
				menu = m_contextMenuLink.Command as CalviNixMenu;
			}
			// Fills only an empty menu, so repeated calls do not duplicate entries. Links from
			// startIndex on are cloned, so the originals keep their place in the bar's list. The
			// customize link goes last with its options menu off.
			if (startIndex >= 0 && menu.CommandLinks.Count == 0) {
				menu.CloseOnItemClick = m_ToolBar.CloseMoreOnItemClick;
				menu.CommandLinks.BeginUpdate();
				for (int i = startIndex; i < m_ToolBar.CommandLinks.Count; i++) {
					CalviNixLink link = m_ToolBar.CommandLinks[i];
					CalviNixLink link2 = link.Clone();
					menu.CommandLinks.Add(link2);
				}
				if (m_ToolBar.CustomizeButton) {
					m_moreLink.ShowOptionsMenu = false;
					menu.CommandLinks.Add(m_moreLink);
				}
				menu.CommandLinks.EndUpdate();
			}
			--lockCount;
		}

		private void OnUIStringsChanged(object sender, System.EventArgs e)
		{
			if (m_contextMenuLink != null) {
				m_contextMenuLink.Command.Text = ((App.Util.UIStrings)sender)[UIStringsEnum.More];
			}
		}

		private void MoveToolBar(MouseEventArgs e)
		{
			// A lost capture ends the move.
			if (!m_ToolBar.Capture) {
				EndMove();
				return;
			}
			if (m_ToolBar.Parent is CalviNixDock) {
				Point p = m_ToolBar.PointToScreen(new Point(e.X - m_movingMouseDownPoint.X, e.Y - m_movingMouseDownPoint.Y));
				// The dock is asked to re-place the bar only when either screen coordinate exceeds
				// 5.
				if (p.X > 5 || p.Y > 5) {
					((CalviNixDock)m_ToolBar.Parent).DockOrFloatChild(m_ToolBar, p);
				}
				CaptionOverlayForm form = m_ToolBar.FindForm() as CaptionOverlayForm;
				if (form != null) {
					form.BeginMove();
				}
				if (m_ToolBar.Cursor != Cursors.SizeAll) {
					m_ToolBar.Cursor = Cursors.SizeAll;
				}
			}
		}
		private void EndMove()
		{
			m_ToolBar.Capture = false;
			m_movingMouseDownPoint = Point.Empty;
			// Saves the bar's location relative to its dock parent. A bar left entirely outside
			// its parent's client area is snapped back to the origin.
			if (m_moving==true && m_ToolBar.Parent is CalviNixDock) {
				Point screen = Control.MousePosition;
				Point locationInControl = m_ToolBar.Parent.PointToClient(screen);
				Point locationInChild = m_ToolBar.PointToClient (screen);
				screen = new Point(locationInControl.X - locationInChild.X, locationInControl.Y - locationInChild.Y);
				m_ToolBar.SavedLocation = screen;
			}
			m_moving = false;
			if (m_ToolBar.Parent != null) {
				if (!m_ToolBar.Parent.ClientRectangle.IntersectsWith(m_ToolBar.Bounds)) {
					m_ToolBar.Location = new Point(0, 0);
				}
			}
		}

		public override void OnCustomClick(CalviNixLink link, int x, int y)
		{
			base.OnCustomClick(link, x, y);
			// The overflow and customize links are never dragged. Other links start a drag in
			// design mode or when the Resize customize option is set.
			if (link == m_contextMenuLink || link == m_moreLink){
				return;
			}
			if (ownerBar.DesignMode || ((m_ToolBar.CustomizeOptions & CustomizeOptionsEnum.Resize) > 0)) {
				LinkDragController.Begin(link);
			}
		}
		private void ResetDrag()
		{
			LinkDragController.End();
			m_movingMouseDownPoint = Point.Empty;
		}

		private void AddRow(int height, int count)
		{
			RowInfo row = new RowInfo();
			row.RowHeight = height;
			row.ItemCount = count;
			m_cmdColumnList.Add(row);
		}

		/// <summary>
		/// Runs a horizontal layout under the lock and returns its size. It also overwrites link
		/// bounds, the row list and the overflow state.
		/// </summary>
		internal Size MeasureSize(Rectangle rect) {
			++lockCount;
			Size sz = LayoutHorizontal(rect);
			--lockCount;
			return sz;
		}

		private Size LayoutHorizontal(Rectangle r)
		{
			Graphics dc = null;
			try {
				dc = m_ToolBar.CreateGraphics();
			}
			catch {
				return m_ToolBar.Size;
			}
			LayoutMetrics(dc);

			int separatorWidth = CalviNixHolder.GetPainter(m_ToolBar).GetSeparatorWidth();
			r = m_ToolBar.Border.InnerBounds(r);
			Point curPos = new Point(r.X, r.Y);

			// The grip takes a strip of button-margin width on the left, starting 3 pixels down.
			// Its height is set once the first row is known.
			if (m_ToolBar.Movable) {
				m_dragHandleRect.X = curPos.X;
				m_dragHandleRect.Y = curPos.Y + 3;
				m_dragHandleRect.Width = m_buttonMargin;
				curPos.X = m_dragHandleRect.Right + 1;
			}
			else {
				m_dragHandleRect = Rectangle.Empty;
			}
			
			m_cmdColumnList.Clear();
			
			Size layoutSize = new Size(m_buttonSizeX, m_buttonSizeX);
			// height of the current row
			int maxCol = m_buttonSizeX;
			
			// Width reserved after the last link for the customize button.
			int widthLink = m_ToolBar.CustomizeButton ? separatorWidth : 0;
			int buttonCol = 0;
			
			m_hasOverflow = false;
			m_buttonsFit = true;

			m_LastEndIndex = m_ToolBar.CommandLinks.Count - 1;
			m_contextMenuIndex = -1;
			m_cmdLinkArray.Clear();
			// Floating bars and bars in a form may wrap into new rows, or start one at a link
			// marked NewColumn.
			bool wrapRows = m_floating || m_isInForm;
			bool layoutIsFirst = true;

			for (int i = m_closedIndex; i < m_ToolBar.CommandLinks.Count; i++) {
				CalviNixLink link = m_ToolBar.CommandLinks[i];

				// The last link reserves room for the customize button. Other links reserve a
				// separator width so the overflow link still fits after them.
				int delta = i == m_ToolBar.CommandLinks.Count - 1 ? widthLink : separatorWidth;

				if (CalviNixLink.IsLinkShown(link)) {
					Size columnSize = link.CalcCommandLink(dc, ownerBar);
				
					// fixed width overrides calculated size
					if (m_fixedWidth > 0) {
						if (m_ToolBar.WrapText == false) {
							columnSize.Width = m_fixedWidth;
						}
						else {
							if (columnSize.Width > m_fixedWidth) {
								columnSize.Width = m_fixedWidth;
							}
						}
					}

					// A fixed-size bar, or one in a form, reserves nothing after links other than
					// the last.
					if (i < m_ToolBar.CommandLinks.Count - 1) {
						if (!m_ToolBar.AutoSize || m_isInForm) {
							delta = 0;
						}
					}
					
					// Breaks on a NewColumn link when wrapping and not at the first link, or when
					// the link plus its reserve would pass the right edge. For example, x 80 +
					// width 24 + delta 10 is 114 > 100, so it breaks.
					bool newColumn = wrapRows && link.NewColumn && !layoutIsFirst || (curPos.X + columnSize.Width + delta) > r.Right;

					layoutIsFirst = false;
					if (newColumn) {
						if (!wrapRows || i > 0) {
							// An AutoSize wrapping bar starts a new row under the tallest link of
							// the current row.
							if (wrapRows && m_ToolBar.AutoSize) {
								curPos.X = r.X;
								curPos.Y += maxCol;
								AddRow(maxCol, buttonCol);
								maxCol = 0;
								buttonCol = 0;
							}
							else {
								// Otherwise the links stop fitting. A fixed-size bar stops placing
								// links here. An AutoSize bar puts the overflow link in this slot
								// at separator width and current row height, and the loop ends.
								m_buttonsFit = false;
								m_LastEndIndex = i - 1;
								link.SetBounds(Rectangle.Empty);
								if (!m_ToolBar.AutoSize) {
									break;
								}
								m_hasOverflow = true;
								m_contextMenuIndex = i;
								link = m_contextMenuLink;
								columnSize.Width = separatorWidth;
								columnSize.Height = maxCol;
							}
						}
					}
				
					maxCol = Math.Max(maxCol, columnSize.Height);
					link.SetBounds(new Rectangle(curPos, columnSize));
					m_cmdLinkArray.Add(link);
					buttonCol++;
					curPos.X += columnSize.Width;
				}

				if (m_hasOverflow) {
					widthLink = 0;
				}
				// Only the final link adds the customize reserve to the width. Once links
				// overflow, that reserve is dropped, because the customize link lives in the menu.
				int amt =  i < m_ToolBar.CommandLinks.Count - 1 ? 0 : widthLink;
				layoutSize.Width = Math.Max(layoutSize.Width, curPos.X + amt);
				layoutSize.Height = Math.Max(layoutSize.Height, curPos.Y + maxCol);
				
				if (m_hasOverflow) {
					break;
				}
			}

			AddRow(maxCol, buttonCol);
			if (m_ToolBar.Movable && m_cmdColumnList.Count > 0) {
				// Grip height is the first row's height less 6, matching its 3-pixel top inset.
				m_dragHandleRect.Height = ((RowInfo)m_cmdColumnList[0]).RowHeight - 6;
			}
			// Without overflow, the customize link follows the last placed link at separator
			// width.
			if (m_ToolBar.CustomizeButton && !m_hasOverflow) {
				m_moreLink.SetBounds(new Rectangle(curPos, new Size(separatorWidth, maxCol)));
				m_cmdLinkArray.Add(m_moreLink);
			}
			dc.Dispose();
			layoutSize = m_ToolBar.Border.OffsetSize(layoutSize);
			return layoutSize;

		}

		/// <summary>
		/// Vertical counterpart of LayoutHorizontal: links stack downward, and the row list holds a
		/// single column whose width is the widest link.
		/// </summary>
		private Size LayoutVertical(Rectangle rect)
		{
			Graphics dc = null;
			try {
				dc = m_ToolBar.CreateGraphics();
			}
			catch {
				return m_ToolBar.Size;
			}
			LayoutMetrics(dc);

			int separatorWidth = CalviNixHolder.GetPainter(m_ToolBar).GetSeparatorWidth();
			rect = m_ToolBar.Border.InnerBounds(rect);
			Point curPos = new Point(rect.X, rect.Y);

			// The grip takes a strip of button-margin height across the top, inset 3 pixels; its
			// width is set after the column width is known.
			if (m_ToolBar.Movable) {
				m_dragHandleRect.X = curPos.X + 3;
				m_dragHandleRect.Y = curPos.Y;
				m_dragHandleRect.Height = m_buttonMargin;
				curPos.Y = m_dragHandleRect.Bottom;
			}
			else {
				m_dragHandleRect = Rectangle.Empty;
			}
			
			m_cmdColumnList.Clear();

			Size layoutSize = new Size(m_buttonSizeX, m_buttonSizeX);
			// width of column
			int maxCol = m_buttonSizeX;

			int widthLink = m_ToolBar.CustomizeButton ? separatorWidth : 0;
			int buttonCol = 0;

			m_hasOverflow = false;
			m_contextMenuIndex = -1;
			m_buttonsFit = true;
			m_LastEndIndex = m_ToolBar.CommandLinks.Count - 1;
			m_cmdLinkArray.Clear();

			CalviNixLink link = null;
			for (int i = m_closedIndex; i < m_ToolBar.CommandLinks.Count; i++) {
				link = m_ToolBar.CommandLinks[i];
				int delta = i == m_ToolBar.CommandLinks.Count - 1 ? widthLink : separatorWidth;
				if (CalviNixLink.IsLinkShown(link)) {
					Size columnSize = link.CalcCommandLink(dc, ownerBar);
					
					if (i < m_ToolBar.CommandLinks.Count - 1 && m_ToolBar.AutoSize == false) {
						delta = 0;
					}
					bool doWrap = false;
					
					// An AutoSize bar overflows when the link plus its reserve passes the bottom
					// edge. A fixed-size bar stops only when fewer than 10 pixels remain. The
					// first link never overflows.
					if (m_ToolBar.AutoSize) {
						doWrap = (curPos.Y + columnSize.Height + delta) > rect.Bottom && i > 0;
					}
					else {	// a toolbar without AutoSize leaves enough room for the button.
						doWrap = (curPos.Y + 10) > rect.Bottom && i > 0;
					}

					// no more room for a new row
					if (doWrap) {
						m_buttonsFit = false;
						m_LastEndIndex = i - 1;
						link.SetBounds(Rectangle.Empty);
						if (!m_ToolBar.AutoSize) {
							
							break;
						}
						// An AutoSize bar puts the overflow link here at separator height and
						// current column width, one pixel lower.
						m_hasOverflow = true;
						link = m_contextMenuLink;
						m_contextMenuIndex = i;

						columnSize.Height = separatorWidth;
						columnSize.Width = maxCol;
						curPos.Y += 1;
					}
					else {
						// A fixed-size bar can still draw its last link clipped, which is recorded
						// as not fitting.
						if (!m_ToolBar.AutoSize && curPos.Y + columnSize.Height > rect.Bottom && i == m_ToolBar.CommandLinks.Count - 1) {
							m_buttonsFit = false;
						}
					}

					maxCol = Math.Max(maxCol, columnSize.Width);
					// A fixed-size bar stretches every link to its inner width less 2 pixels; an
					// AutoSize bar widens all links to the widest so far.
					if (!m_ToolBar.AutoSize)
						maxCol = rect.Width - 2;
					
					columnSize.Width = maxCol;
					link.SetBounds(new Rectangle(curPos, columnSize));
					m_cmdLinkArray.Add(link);
					curPos.Y = curPos.Y + link.Bounds.Height;
					buttonCol++;
				}
				if (m_hasOverflow) {
					widthLink = 0;
				}
				layoutSize.Width = Math.Max(layoutSize.Width, link.Bounds.Right);
				layoutSize.Height = Math.Max(layoutSize.Height, link.Bounds.Bottom);
				if (m_hasOverflow)
					break;
			}
			if (m_ToolBar.AutoSize)
				AddRow(maxCol, buttonCol);
			else
				AddRow(rect.Width - 2, buttonCol);

			if (m_ToolBar.Movable) {
				m_dragHandleRect.Width = maxCol - 6;
			}

			// Without overflow, the customize link goes below the last link at full column width.
			if (m_ToolBar.CustomizeButton && !m_hasOverflow) {
				m_moreLink.SetBounds(new Rectangle(curPos, new Size(maxCol, separatorWidth)));
				m_cmdLinkArray.Add(m_moreLink);
				layoutSize.Height = Math.Max(layoutSize.Height, m_moreLink.Bounds.Bottom);
			}
			dc.Dispose();
			layoutSize = m_ToolBar.Border.OffsetSize(layoutSize);
			return layoutSize;
		}

		/// <summary>
		/// Gives each link in m_closedIndex..m_LastEndIndex its row's size across the layout
		/// direction and clears the bounds of shown links outside that range. With positionControls
		/// set, and only when the visible list differs, it replaces the bar's visible links with
		/// m_cmdLinkArray, sets their owner and positions their controls.
		/// </summary>
		private void ArrangeLinks(bool positionControls)
		{
			if (m_cmdColumnList.Count == 0)
				return;
			++lockCount;

			int col = 0;
			int rowIndex = 0;
			RowInfo row = (RowInfo)m_cmdColumnList[rowIndex];
			int rowHeight = row.RowHeight;
			for (int i = 0; i < m_ToolBar.CommandLinks.Count; i++) {
				CalviNixLink link = m_ToolBar.CommandLinks[i];
				if (CalviNixLink.IsLinkShown(link)) {
					if (i >= m_closedIndex && i <= m_LastEndIndex) {
						if (m_hasOverflow && i == m_contextMenuIndex) {
							if (!positionControls) {
								break;
							}
							link.PositionControl(Rectangle.Empty);
							break;
						}
						// Moves to the next row once the current row's count is used up; the last
						// row takes any extra links.
						if (col >= row.ItemCount && rowIndex < m_cmdColumnList.Count - 1) {
							col = 0;
							rowIndex++;
							row = (RowInfo)m_cmdColumnList[rowIndex];
							rowHeight = row.RowHeight;
						}
						Size size;
						if (m_Horizontal) {
							size = new Size(link.Bounds.Width, rowHeight);
						}
						else {
							size = new Size(rowHeight, link.Bounds.Height);
						}
						link.SetSize(size.Width, size.Height);
						col++;
					}
					else {
						link.SetBounds(Rectangle.Empty);
						if (positionControls) {
							link.PositionControl(Rectangle.Empty);
						}
					}
				}
			}
			if (positionControls && !ownerBar.VisibleLinks.MatchesLinks(m_cmdLinkArray)) {
				ownerBar.VisibleLinks.ClearRaw();
				ownerBar.VisibleLinks.AddRange(m_cmdLinkArray);
				for (int i = 0; i < ownerBar.VisibleLinks.Count; i++) {
					CalviNixLink visibleLink = ownerBar.VisibleLinks[i];
					visibleLink.SetOwner(m_ToolBar);
					visibleLink.PositionControl(visibleLink.Bounds);
				}
			}
			
			--lockCount;
		}
	}
	
}
