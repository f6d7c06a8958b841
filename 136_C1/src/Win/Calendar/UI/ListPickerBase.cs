/*
 * Builds the drop-down list used by a ListPicker: a text element that starts editing on left
 * click, list items that carry an integer key, a pane that stacks an up button, a scrollable
 * column of items and a down button, and a borderless popup form that shows that pane in an XView.
 * OpenPopup first closes any popup recorded in the static _topForm, then registers itself as the
 * application message filter and as _topForm. Closing goes through ClosePopupInt, which removes
 * the filter and restores a parent form's TopMost flag. While the popup is open, PreFilterMessage
 * watches clicks and paints in other windows and closes it, and a mouse-up or Enter on an item
 * reports that item's index to the owner. An arrow repeat button and a four-character numeric text
 * box element are also defined here.
 */
using System.Windows.Forms;
using C1.Framework;
using System.Security.Permissions;
using System.Drawing;
using System;
using Win32 = C1.Win.MisaVia.UI.Win32;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Hit-testable text element for the picker's visible value; a left-button press asks the
	/// owning ListPicker to start editing, and other buttons do nothing.
	/// </summary>
	internal class TextDropDownElement : TextElement
	{
		protected ListPicker _owner;
		internal TextDropDownElement(ListPicker owner)
		{
			this.Style = new Style();			
			this.Style.Margins = new Thickness(0, 4, 0, 3);
			this.Style.FontPadding = true;
			HitTestable = true;
			_owner = owner;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_owner.StartEdit();
			}
		}
	}

	/// <summary>
	/// One entry of the drop-down list. Key is an arbitrary integer given at construction, and
	/// Index is the entry's current position among its parent's children.
	/// </summary>
	internal class ListElement : TextElement
	{
		internal ListElement(string text, int key) : base (text)
		{		
			this.Key = key;
			HitTestable = true;
		}

		public int Key
		{
			get;
			set;
		}

        /// <summary>
        /// Computed with IndexOf on every read, so it follows any reordering. It is -1 while the
        /// element has no parent, and that value is passed on unchanged to OnSelectedIndexChanged.
        /// </summary>
        public int Index
        {
            get
            {
                if (Parent != null)
                    return Parent.Children.IndexOf(this);
                return -1;
            }
        }

	}

	/// <summary>
	/// Drop-down content shown inside the popup form. Items live in a ColumnPanel that is the
	/// content of a fixed-height ScrollablePanel, and two buttons above and below step the scroll
	/// position by one row.
	/// </summary>
	internal class ScrolledListPickerDropDownPane : BasePanel
	{
		private ListPicker _ownerDropDown;
		/// <summary>
		/// Shared template style built once by the static constructor; each pane sets its own Style
		/// to a Clone of it.
		/// </summary>
		private static Style _st;
		private ButtonElement _btnUp;
		private ButtonElement _btnDown;
		private ColumnPanel _items;
		private ScrollablePanel _sp;

		static ScrolledListPickerDropDownPane()
		{
			_st = new Style();
			_st.Padding = new Thickness(0, 3);
			_st.ChildSpacing = new Size(2, 2);
			_st.BackBrush = SystemBrushes.Window;
			_st.HorizontalAlignment = Alignment.Spread;
		}

		public ScrolledListPickerDropDownPane(ListPicker ownerPicker)
		{
			Style = _st.Clone();
			_ownerDropDown = ownerPicker;
            
			_btnDown = new ButtonElement();
			_btnDown.Style = new Style();
			_btnDown.Style.HorizontalAlignment = Alignment.Center;
			_btnDown.Style.VerticalAlignment = Alignment.Center;			
			_btnDown.Click += new EventHandler(btnDown_Click);

			_btnUp = new ButtonElement();
			_btnUp.Style = new Style();
			_btnUp.Style.HorizontalAlignment = Alignment.Center;
			_btnUp.Style.VerticalAlignment = Alignment.Center;
			_btnUp.Click += new EventHandler(btnUp_Click);

			_items = new ColumnPanel();
			_items.Style = new Style();
			_items.Style.HorizontalAlignment = Alignment.Spread;
			
			_sp = new ScrollablePanel();			
			_sp.AutoHeight = false;
			_sp.ContentElement = _items; 
			// The order of these three children is the top-to-bottom order LayoutChildren uses,
			// and AlignChildren centres them by this index.
			Children.Add(_btnUp);
			Children.Add(_sp);
			Children.Add(_btnDown);
		}

		/// <summary>
		/// Uses the first item's height as the row height, so all rows are taken to be the same
		/// height. For example, with ScrollPosition.Y at 60 and rows 20 high, Y becomes 40. With no
		/// items, nothing happens.
		/// </summary>
		private void btnDown_Click(object sender, EventArgs e)
		{
			if (_items.HasChildren)
			{
				_sp.ScrollPosition = new Point(0, _sp.ScrollPosition.Y - _items.Children[0].Height);
			}
		}

		/// <summary>
		/// Moves the scroll position by one row in the opposite direction from btnDown_Click; for
		/// example, Y 40 becomes 60 with 20-pixel rows.
		/// </summary>
		private void btnUp_Click(object sender, EventArgs e)
		{
			if (_items.HasChildren)
			{
				_sp.ScrollPosition = new Point(0, _sp.ScrollPosition.Y + _items.Children[0].Height);
			}
		}

		/// <summary>
		/// Stacks the children downward from the top-left of ContentBounds, and a hidden button
		/// takes no space. For example, with content starting at y 3 and an up button 16 high, the
		/// scroll panel is placed at y 19.
		/// </summary>
		protected override void LayoutChildren(Graphics g)
		{
			Rectangle rc = ContentBounds;
			Point p = rc.Location;

			if (_btnUp.Visible)
			{
				_btnUp.Location = p; 
				p.Y += _btnUp.Height;
			}

			_sp.Location = p;
			p.Y += _sp.Height;

			if (_btnDown.Visible)
				_btnDown.Location = p;
		}

		/// <summary>
		/// Centres each child horizontally within the content bounds by passing one index at a time
		/// with a count of 1.
		/// </summary>
		protected override void AlignChildren(Graphics g)
		{
			if (HasChildren)
			{
				Rectangle rc = ContentBounds;
				for (int i = 0; i < this.Children.Count; i++)
				{
					base.AlignHorizontally(rc, Alignment.Center, i, 1);
				}
			}
		}
		
		/// <summary>
		/// Does work only while IsDirty. The scroll buttons are shown only when a Collection exists
		/// and holds more entries than VisibleItems. Children are laid out twice. The first pass
		/// measures the item height and the scroll panel's width. The scroll panel height is then
		/// set to row height × VisibleItems (18 × 7 = 126), the buttons get the panel's width, and
		/// the second pass applies these sizes before base.Layout.
		/// </summary>
		public override void Layout(Graphics g)
		{
			 if (IsDirty)
			{
				 if (_ownerDropDown.Collection != null && _ownerDropDown.VisibleItems < _ownerDropDown.Collection.Count)
				 {
					 _btnDown.Visible = true;
					 _btnUp.Visible = true; 
				 }
				 else
				 {
					 _btnDown.Visible = false;
					 _btnUp.Visible = false; 
				 }
				 foreach (Element e in this.Children)
				{
					if (e.Visible)
					{
						e.Layout(g);
					}
				}
				// With no items, the scroll panel keeps the height it had before.
				if (_items.Children.Count > 0)
					_sp.Height = _items.Children[0].Height * _ownerDropDown.VisibleItems;
				_btnUp.Width = _sp.Width;
				_btnDown.Width = _sp.Width;
				foreach (Element e in this.Children)
				{
					if (e.Visible)
					{
						e.Layout(g);
					}
				}
				base.Layout(g);
			}
		}

		internal ButtonElement ButtonUp
		{
			get { return _btnUp; }
		}

		internal ButtonElement ButtonDown
		{
			get { return _btnDown; }
		}

		/// <summary>
		/// Picks the element IndentItemsCount places before the last one; for example, with 20
		/// items and IndentItemsCount 3 it is index 16. Count must be greater than IndentItemsCount
		/// for the index to be in range.
		/// </summary>
		internal void ScrollToIndentItem()
		{
			ElementList children = _items.Children;
			Element e = children[children.Count - _ownerDropDown.IndentItemsCount - 1];

			_sp.ScrollIntoView(e);
		}
		internal ElementList Items
		{
			get { return _items.Children; }
		}

		public void ClearItems()
		{
			_items.Children.Clear();
		}

		public void AddChild(ListElement item)
		{
			_items.Children.Add(item);
		}

		/// <summary>
		/// The cast needs the child at that index to be a ListElement; AddChild is the path that
		/// adds such elements.
		/// </summary>
		public int GetKeyByIndex(int index)
		{
			return ((ListElement)_items.Children[index]).Key;
		}
	}

	/// <summary>
	/// Borderless tool window that hosts the owner's DropDownPane in an XView inset by two pixels,
	/// and paints a frame in that margin. It closes itself through the message filter,
	/// deactivation, WM_CANCELMODE, or F4 and Alt+Up.
	/// </summary>
	internal class ListPickerPopupForm : Form, IMessageFilter
	{
		private ListPicker _ownerDropDown;		
		/// <summary>
		/// Parent form whose TopMost flag OpenPopup cleared. ClosePopupInt sets the flag back and
		/// then forgets the form.
		/// </summary>
		private Form _topMostParentForm;
		private XView _xView;
		/// <summary>
		/// While true, OnDeactivate leaves the popup open. Each close path sets it just around
		/// ClosePopupInt and then restores the previous value, so hiding the form does not start a
		/// second close.
		/// </summary>
		private bool _freeze;
		/// <summary>
		/// The popup that is currently registered as the message filter, or null. OpenPopup uses it
		/// to close an earlier popup, and Dispose and ClosePopupInt check it before removing the
		/// filter.
		/// </summary>
		private static ListPickerPopupForm _topForm;

		private static class NativeMethods
		{
			public const int CS_SAVEBITS = 0x0800;
			public const int CS_DROPSHADOW = 0x00020000;
			public const int WS_CLIPSIBLINGS = 0x04000000;
			public const int WS_EX_TOPMOST = 0x00000008;
			public const int WS_EX_TOOLWINDOW = 0x00000080;
			public const int WM_SETFOCUS = 0x0007;
			public const int WM_PAINT = 0x000F;
			public const int WM_CANCELMODE = 0x001F;
			public const int WM_MOUSEACTIVATE = 0x0021;
			public const int WM_NCHITTEST = 0x0084;
			public const int WM_NCACTIVATE = 0x0086;
			public const int WM_NCLBUTTONDOWN = 0x00A1;
			public const int WM_NCLBUTTONDBLCLK = 0x00A3;
			public const int WM_SYSCOMMAND = 0x0112;
			public const int WM_LBUTTONDOWN = 0x0201;
			public const int WM_LBUTTONDBLCLK = 0x0203;
			public const int WM_RBUTTONDOWN = 0x0204;
			public const int SC_MAXIMIZE = 0xF030;
			public const int SC_KEYMENU = 0xF100;
			public const int SC_RESTORE = 0xF120;
			public const int MA_NOACTIVATE = 3;
			public const int HTCLIENT = 1;
		}

		/// <summary>
		/// KeyPreview lets OnKeyDown see F4 and Alt+Up before the inner view does. When the host is
		/// an XView, the popup view takes its text rendering hint and font so the list text matches
		/// the host.
		/// </summary>
		public ListPickerPopupForm(ListPicker ownerMonthPicker)
		{
			_ownerDropDown = ownerMonthPicker;
			
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Opaque, true);

			KeyPreview = true;
			StartPosition = FormStartPosition.Manual;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			
			_xView = new DateListPickerPopupXView(this);
			_xView.BorderStyle = BorderStyle.None;
			_xView.Cursor = Cursors.Default;
			_xView.ScrollBars = ScrollBars.None;
			_xView.Element = _ownerDropDown.DropDownPane;
			_xView.Dock = DockStyle.None;
			_xView.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			
			XView parent = (_ownerDropDown.HostControl as XView);
			if (parent != null)
			{
				_xView.TextRenderingHint = parent.TextRenderingHint;
				_xView.Font = parent.Font;
			}
			this.Controls.Add(_xView);
		}


		internal ListPicker OwnerDropDown
		{
			get { return _ownerDropDown; }
		}

		private bool Freeze
		{
			get { return _freeze; }
			set { _freeze = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_topForm == this)
				{
					DetachMessageFilter();
				}

				// Clears the view's Element so that the view no longer refers to the owner's
				// DropDownPane after disposal.
				if (_xView != null && _xView.Element != null)
				{
					_xView.Element = null;
				}				
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Adds 4 to each dimension for the 2-pixel frame on every side, which matches the inset
		/// used in OnVisibleChanged. Width is at least the owner's width, the popup is centred on
		/// the owner in both directions, and the result is clamped to the host control's screen.
		/// Example: owner X 100, W 80, Top 200, H 20, and element 120×150. This gives width 124 and
		/// height 154, then x = 100 − 22 = 78 and y = 200 − 77 + 10 = 133.
		/// </summary>
		protected void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			width += 4;
			height += 4;
			Rectangle screenBounds = Screen.FromControl((this._ownerDropDown.HostControl)).Bounds;
			if(width < ownerBounds.Width)
			{
				width = ownerBounds.Width;
			}
			x = ownerBounds.X - ((width - ownerBounds.Width) >> 1);
			y = ownerBounds.Top - (height / 2) + (ownerBounds.Height / 2);
			if(x < screenBounds.Left)
			{
				x = screenBounds.Left;
			}
			else if((x + width) > screenBounds.Right)
			{
				x = screenBounds.Right - width;
			}
			if(y < screenBounds.Top)
			{
				y = screenBounds.Top;
			}
			else if((y + height) > screenBounds.Bottom)
			{
				y = screenBounds.Bottom - height;
			}
		}

		/// <summary>
		/// Runs after base handling and ignores keys that are already handled. KeyData must equal
		/// F4 exactly, so F4 with any modifier does not close the popup.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			
			if (!e.Handled)
			{
				if (e.KeyData == Keys.F4 || (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Up))
				{
					e.Handled = true;
					this.ClosePopup();
				}	
			}			
		}	

		/// <summary>
		/// True for major version 6 and above. For version 5 it needs minor ≥ 1 and also
		/// MajorRevision ≥ 1. Only CreateParams reads it, to add the drop-shadow class style.
		/// </summary>
		internal static bool IsWinXPOrBetter
		{
			get 
			{
				System.Version osVersion = System.Environment.OSVersion.Version;
				return osVersion.Major > 5 || (osVersion.Major == 5 && osVersion.Minor >= 1 && osVersion.MajorRevision >= 1);
			}
		}


		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
		get
		{
			// Adds save-bits, the drop shadow when IsWinXPOrBetter holds, sibling clipping and the
			// tool-window extended style to the base parameters.
			CreateParams cp = base.CreateParams;			
			cp.ClassStyle |= NativeMethods.CS_SAVEBITS;
			if(IsWinXPOrBetter) cp.ClassStyle |= NativeMethods.CS_DROPSHADOW;
			cp.Style |= NativeMethods.WS_CLIPSIBLINGS;
			cp.ExStyle |= NativeMethods.WS_EX_TOOLWINDOW;
			return cp;        
		}
	}

		protected override void CreateHandle()
		{
			base.CreateHandle();

			// make us into top level window - owned by no window (parent == NULL)
			Win32.SetParent(Handle, IntPtr.Zero);

			// The focus message goes straight to DefWndProc, so this class's WndProc override does
			// not see it.
			Message msg = Message.Create(Handle, NativeMethods.WM_SETFOCUS,
				IntPtr.Zero, IntPtr.Zero);
			this.DefWndProc(ref msg);

		}

		/// <summary>
		/// Draws a two-pixel frame: an inner rectangle in the Window colour, four 2×2 ControlLight
		/// squares at the corners, and an outer ControlDarkDark rectangle. For a client width of
		/// 100, right is 99 and the outer rectangle spans x 0 to 99.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			Rectangle rc = this.ClientRectangle;
			int left = rc.X;
			int top = rc.Y;
			int right = left + rc.Width - 1;
			int bottom = top + rc.Height - 1;
			Graphics g = e.Graphics;
			
			Pen p = SystemPens.Window;
			g.DrawRectangle(p, left + 1, top + 1, right - left - 2, bottom - top - 2);
			p = SystemPens.ControlLight;
			g.DrawRectangle(p, left, top, 1, 1);
			g.DrawRectangle(p, right - 1, top, 1, 1);
			g.DrawRectangle(p, left, bottom - 1, 1, 1);
			g.DrawRectangle(p, right - 1, bottom - 1, 1, 1);
			p = SystemPens.ControlDarkDark;
			g.DrawRectangle(p, left, top, right - left, bottom - top);
		}

		/// <summary>
		/// When hidden, it tells the owner through OnCloseUp. When shown, it lays out the pane with
		/// the view's Graphics to get its natural size, places the form with UpdatePopupLocation,
		/// insets the view by 2 pixels, stretches the pane to the view's width, clips the corners
		/// and refreshes hover. This path reads HostControl as an XView and uses it directly.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!this.Visible)
			{
				_ownerDropDown.OnCloseUp();
			}
			else
			{
				XView parent = (_ownerDropDown.HostControl as XView);
				Rectangle rcOwner = parent.GetBounds(_ownerDropDown.ContentElement);
				rcOwner = parent.RectangleToScreen(rcOwner);
				int x = 0;
				int y = 0;
				int width = 0;
				int height = 0;
				Element e2 = this._xView.Element;

				using (Graphics g = this._xView.CreateGraphics())
				{
					e2.Layout(g);
				}
				width = e2.Width;
				height = e2.Height;
				this.UpdatePopupLocation(ref x, ref y, ref width, ref height, rcOwner);
				this.SetBounds(x, y, width, height);
				this._xView.SetBounds(2, 2, width - 4, height - 4);
				_xView.Element.Width = _xView.ClientSize.Width;
				
				CutOffCorners();
                _xView.CheckHover();
			}
		}
		#region FormStuff

		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			switch(m.Msg)
			{
				case NativeMethods.WM_SYSCOMMAND:
					int wparam = m.WParam.ToInt32();
					if(wparam == NativeMethods.SC_RESTORE || wparam == NativeMethods.SC_KEYMENU)
					{
						if(wparam == NativeMethods.SC_RESTORE)
						{
							//ensure that parent form is not maximized on calling restore command
							Form parentForm = GetParentForm();
							if(parentForm != null) Win32.SendMessage(parentForm.Handle, m.Msg, m.WParam, IntPtr.Zero);
						}
						m.Result = IntPtr.Zero;
						return;
					}				
				if(wparam == NativeMethods.SC_MAXIMIZE)
				{
					return;
				}
			break;
				case NativeMethods.WM_CANCELMODE:
				{
					CloseAllPopups();
				}
				break;
			}			
			base.WndProc (ref m);
			switch(m.Msg)
			{
				case NativeMethods.WM_MOUSEACTIVATE:					
					m.Result = (IntPtr) NativeMethods.MA_NOACTIVATE;
					break;
				case NativeMethods.WM_NCHITTEST:
					//NCHITTEST used to prevent moving or resizing this popup window
					m.Result = (IntPtr) NativeMethods.HTCLIENT;
					break;
			}						
		}
		
		/// <summary>
		/// Unless Freeze is set, the popup closes when the newly active form is neither another
		/// ListPickerPopupForm nor the parent form. That includes the case where Form.ActiveForm is
		/// null.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate (e);
			if(!Freeze)
			{
				Form activeForm = Form.ActiveForm;
				Form parentForm = GetParentForm();
				if(!((activeForm is ListPickerPopupForm)
					|| (activeForm == parentForm)))
				{
					CloseAllPopups();
				}
			}
		}
		#endregion

		#region Opening and closing
		
		/// <summary>
		/// The order matters. Any earlier popup is closed first, which removes its filter. A
		/// topmost parent is then recorded and made non-topmost. The opening event is raised, and
		/// setting Visible triggers the sizing in OnVisibleChanged. After that the filter is
		/// attached and the view focused, TopMost is set, and the opened event is raised. Nothing
		/// opens when the owner or its host control is missing.
		/// </summary>
		internal void OpenPopup()
		{
			Form parentForm = this.GetParentForm();
			if(this._ownerDropDown == null)
				return;

			if(this._ownerDropDown.HostControl == null)
				return;

            if (parentForm != null)
            {
                if (_topForm != null)
                {
                    _topForm.CloseAllPopups(parentForm);
                }

                if (parentForm.TopMost && parentForm.IsHandleCreated)
                {
                    _topMostParentForm = parentForm;
                    parentForm.TopMost = false;
                }
            }
			
			DialogResult = DialogResult.None;
			WindowState = FormWindowState.Normal;
			C1CalendarView view = OwnerCalendar;
			if (view != null) view.RiseDropDownOpening();
			Visible = true;
			ActivateForm();
			TopMost = true;
			if (view != null) view.RiseDropDownOpened();
		}

		// closes popup and sets focus to main window
		internal void ClosePopup()
		{
			// Focuses the parent form first, closes under Freeze so deactivation does not close a
			// second time, and then activates the parent and gives it focus.
			Form parentForm = GetParentForm();
			if (parentForm != null && parentForm.CanFocus)
			{
				parentForm.Focus();
			}
			bool oldFreeze = Freeze;
			Freeze = true;
			this.ClosePopupInt();
			this.Freeze = oldFreeze;
			ActivateMainForm(true);
		}

		// closes popup, but keeps main window active
		internal void ClosePopupWithoutActivation()
		{			
			bool oldFreeze = Freeze;
			Freeze = true;
			this.ClosePopupInt();
			this.Freeze = oldFreeze;			
		}

		/// <summary>
		/// The C1CalendarView that directly parents the host control, or null; the drop-down
		/// opening and closing events are raised on it.
		/// </summary>
		private C1CalendarView OwnerCalendar
		{
			get 
			{
				Control par = _ownerDropDown?.HostControl?.Parent;
				if(par != null && par is C1CalendarView)
					return (C1CalendarView)par;
				return null;
			}
		}
		
		// internal close that does the actual closing
		private void ClosePopupInt()
		{
			// Removes the filter only when this popup is the registered one. Hiding the form fires
			// OnVisibleChanged and so the owner's OnCloseUp, between the closing and closed
			// events.
			if (_topForm == this)
			{
				this.DetachMessageFilter();
			}
			C1CalendarView view = OwnerCalendar;
			if (view != null) view.RiseDropDownClosing();
			Visible = false;
			if(_topMostParentForm != null && _topMostParentForm.IsHandleCreated) _topMostParentForm.TopMost = true;
			_topMostParentForm = null;
			if (view != null) view.RiseDropDownClosed();
		}
		
		internal void CutOffCorners()
		{
			// UpdateBounds runs first so that ClientSize reflects the bounds just set before the
			// region is built.
			UpdateBounds();

			int w = this.ClientSize.Width;
			int h = this.ClientSize.Height;
			

			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
			// The polygon trims one pixel at the top corners and two at the bottom corners. For w
			// 124 and h 154, the top edge runs from (1,0) to (123,0) and the bottom edge from
			// (2,154) to (122,154).
			gp.AddLines(new Point[]{
									   new Point(0, 1),
									   new Point(1, 0),
									   new Point(w - 1, 0),
									   new Point(w, 1),
									   new Point(w, h - 2),
									   new Point(w - 2, h),
									   new Point(2, h),
									   new Point(0, h - 2),
									   new Point(0, 1)});

			this.Region = new Region(gp);
			
			gp.Dispose();
		}

		/// <summary>
		/// Closes only this popup, under Freeze, and leaves focus and activation as they are.
		/// </summary>
		internal void CloseAllPopups()
		{			
			bool oldFreeze = Freeze;
			Freeze = true;
			ClosePopupInt();			
			Freeze = oldFreeze;			
		}

		/// <summary>
		/// Focuses the parent and closes this popup. If the form to activate is a
		/// ListPickerPopupForm, this popup is activated again, which re-attaches the filter and
		/// focuses the view. OpenPopup passes the parent form, so no reactivation happens there.
		/// </summary>
		private void CloseAllPopups(Form formToBeActivated)
		{
			Form parentForm = GetParentForm();
			if (parentForm != null && parentForm.CanFocus)
			{
				parentForm.Focus();
			}
			bool oldFreeze = Freeze;
			Freeze = true;
			this.ClosePopupInt();
			Freeze = oldFreeze;  
			if(formToBeActivated != null && formToBeActivated is ListPickerPopupForm)
			{
				ActivateForm();
			}
		}

		/// <summary>
		/// Registers the filter and _topForm, brings the form to the front, draws the parent's
		/// caption as active without focusing the parent, and then focuses the view.
		/// </summary>
		private void ActivateForm()
		{
			this.AttachMessageFilter();
			BringToFront();			
			this.ActivateMainForm(false);
			if (_xView.CanFocus)
			{			
				_xView.Focus();
			}
		}

		/// <summary>
		/// When the parent is not the active form, sending WM_NCACTIVATE with wParam 1 paints its
		/// caption as active while the popup holds focus. Parents with AllowTransparency are also
		/// invalidated.
		/// </summary>
		private void ActivateMainForm(bool doFocus)
		{
			Form parentForm = this.GetParentForm();
			if(parentForm != null)
			{
				if(Form.ActiveForm != parentForm) Win32.SendMessage(parentForm.Handle, NativeMethods.WM_NCACTIVATE, (IntPtr) 1, IntPtr.Zero);
				if(doFocus && parentForm.CanFocus) parentForm.Focus();				
				if (parentForm.AllowTransparency)
				{
					parentForm.Invalidate();
				}
			}
		}
		#endregion

	
		/// <summary>
		/// The form that contains the host control, or null when there is no host control or it is
		/// not on a form.
		/// </summary>
		internal Form GetParentForm()
		{
			Control hostControl = this._ownerDropDown.HostControl;
			return hostControl != null ? hostControl.FindForm() : null;		
		}

		private void AttachMessageFilter()
		{
			// No check is made for an earlier registration, and _topForm is simply overwritten.
			Application.AddMessageFilter(this);
			_topForm = this;
		}

		private void DetachMessageFilter()
		{
			Application.RemoveMessageFilter(this);
			_topForm = null;
		}


		#region IMessageFilter Members
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted=true)]
		public bool PreFilterMessage(ref Message m)
		{
			bool flag = false;
			if (m.Msg == NativeMethods.WM_PAINT)
			{
				IntPtr currentFocus = Win32.GetFocus();
				if (!Win32.IsChild(base.Handle, currentFocus))
				{
					this.ClosePopupIfOtherWindowHasFocus(currentFocus);
				}
			}
			else if (((m.Msg == NativeMethods.WM_LBUTTONDOWN) || (m.Msg == NativeMethods.WM_LBUTTONDBLCLK) || (m.Msg == NativeMethods.WM_RBUTTONDOWN)) || ((m.Msg == NativeMethods.WM_NCLBUTTONDOWN) || (m.Msg == NativeMethods.WM_NCLBUTTONDBLCLK)))
			{
				flag = this.ClosePopupIfOtherWindowHasFocus(m.HWnd);
				if (!flag)
				{
					IntPtr handle = Win32.GetAncestor(m.HWnd, 2);
					// The value read at index -20 is masked with the tool-window and topmost bits
					// in the test below.
					int windowsLong = Win32.GetWindowLong(handle, -20);
					// if the window is a topmost, toolwindow pair, the popup is still visible because Windows OS did not send the WM_NCACTIVATE
					// message to activate the parent window. Thus if we see WM_LBUTTONDOWN, etc. then we should close the popup.
					if ((windowsLong & NativeMethods.WS_EX_TOOLWINDOW) != NativeMethods.WS_EX_TOOLWINDOW || ((windowsLong & NativeMethods.WS_EX_TOPMOST) != NativeMethods.WS_EX_TOPMOST))
					// We should close the popup if the clicked window is not a topmost, toolwindow pair
					{
						this.CloseAllPopups();
						flag = true;
					}
				}
			}

			if ((!flag) && (this.DialogResult != DialogResult.None))
			{
				Form parentForm = this.GetParentForm();
				if (parentForm != null && parentForm.CanFocus)
				{
					parentForm.Focus();
				}
				bool oldFreeze = Freeze;
				Freeze = true;
				this.ClosePopupInt();
				this.Freeze = oldFreeze;
				this.ActivateForm();
			}

			return false;
		}

		/// <summary>
		/// Returns true when the window belongs to a WinForms control on this popup, which stays
		/// open, or on another popup or the parent form, which go through CloseAllPopups(form). It
		/// returns false for a zero handle, for windows that are not WinForms controls, and for
		/// other forms, and callers then decide what to do.
		/// </summary>
		private bool ClosePopupIfOtherWindowHasFocus(IntPtr focusedWindow)
		{
			bool flag = false;
			if (focusedWindow != IntPtr.Zero)
			{		

				Form form = null;
				Control ctrl = Control.FromChildHandle(focusedWindow);

				if(ctrl != null)
				{
					form = ctrl.FindForm();

					// we should close all the popups if user moved to some other window.
					if(form == this) //this form should not close
					{
						flag=true;
					}				
					else if (form is ListPickerPopupForm || form == GetParentForm()) // this is some other popup or owner form
					{
						if(form != this || ctrl != this) CloseAllPopups(form);					
						flag = true;
					}
				}
			}
			return flag;
		}
		#endregion

		/// <summary>
		/// Popup view that turns a mouse-up or a key press into closing the drop-down and, where
		/// there is one, selecting an item.
		/// </summary>
		private class DateListPickerPopupXView : XView
		{
			private ListPickerPopupForm _form;

			public DateListPickerPopupXView(ListPickerPopupForm form) 
			{
				_form = form;					
			}
			
			/// <summary>
			/// A release on a captured button leaves the list open so the scroll buttons can
			/// repeat. Any other release closes the drop-down. If the captured element is a
			/// ListElement, its index is reported and the capture is cleared before base handling.
			/// </summary>
			protected override void OnMouseUp(MouseEventArgs e)
			{
				if (!(CapturedElement is ButtonElement))
				{
					_form.OwnerDropDown.IsDroppedDown = false;
					ListElement le = CapturedElement as ListElement;
	                if (le != null)
	                {
	                    _form.OwnerDropDown.OnSelectedIndexChanged(le.Index);
	                    this.CapturedElement = null;
	                }
				}
				base.OnMouseUp(e);
			}

            /// <summary>
            /// Enter closes the drop-down and selects the hovered item if there is one, and just
            /// closes it otherwise. Esc closes it without a selection. Keys already handled by base
            /// are left alone.
            /// </summary>
            protected override void OnKeyPress(KeyPressEventArgs e)
            {
                base.OnKeyPress(e);
                if (!e.Handled)
                {
                    if (e.KeyChar == '\r')
                    {
                        _form.OwnerDropDown.IsDroppedDown = false;

                        ListElement le = HoveredElement as ListElement;
                        if (le != null)
                        {
                            _form.OwnerDropDown.OnSelectedIndexChanged(le.Index);
                        }
                        e.Handled = true;
                    }
                    else if (e.KeyChar == 27)//ESC
                    {
                        _form.OwnerDropDown.IsDroppedDown = false;
                        e.Handled = true;
                    }
                }
            }

		}
	}

	/// <summary>
	/// Repeating button that shows its back image centred and clipped. Its style name is fixed, and
	/// the ArrowName string is stored only as given.
	/// </summary>
	internal class ArrowButtonElement : RepeatButtonElement
	{
		public ArrowButtonElement(string arrowName)
		{
			Style = new Style(this);
			Style.Name = "NumerickArrow";
			Style.BackImageAlignment = ImageAlignment.CenterCenter;
			Style.BackImageScaling = ImageScaling.Clip;
			ArrowName = arrowName;
		}

		public string ArrowName { get; set; }    
	}

	/// <summary>
	/// Auto-width text element whose hosted TextBox takes at most 4 characters on a single line and
	/// is not a tab stop.
	/// </summary>
	internal class NumericBox : Framework.TextBoxElement
	{
		System.Windows.Forms.TextBox _textBox;

		public NumericBox()
		{
			this.AutoWidth = true;			
			_textBox = this.TextBox;
			this._textBox.MaxLength = 4;
			this._textBox.TabStop = false;
			this._textBox.AcceptsReturn = false;
			this._textBox.Multiline = false;
			this.Style = new Framework.Style();			
			this.Style.VerticalAlignment = Alignment.Center;
			this.Style.Padding = new Thickness(1, 1, 1, 2);

		}

		/// <summary>
		/// Records whether the TextBox already had a parent before the base call. It is focused
		/// only when this call is the one that attached it, so later bounds updates do not steal
		/// focus.
		/// </summary>
		public override void UpdateControlBounds()
		{
			bool isInXViewControl = this.Control.Parent != null;
			base.UpdateControlBounds();
			if (!isInXViewControl && this.Control.Parent != null)
			{
				this.Control.Focus();
			}
		}

		public override void ApplyStyle()
		{
			// After the base style is applied, bounds and alignment are recomputed so that the
			// hosted TextBox reflects the new padding and alignment.
			base.ApplyStyle();
			this.UpdateControlBounds();
			this.UpdateAlignment();
		}
	}
}
