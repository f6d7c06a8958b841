/*
 * Lays out, paints and handles mouse input for a C1ToolBar. OnLayout picks an available rectangle
 * from the parent or from the toolbar itself. LayoutItems then measures the links row by row
 * (MeasureBarHorz) or down one column (MeasureBarVert), recording rows in _rows and placed links
 * in _testLinks. ApplyLayout evens out the sizes within each row and copies _testLinks into the
 * bar's VisibleLinks. Links that do not fit are cloned into a "More" extension menu by
 * ManageExtension and removed again by ClearExtension, while the inherited _updatingLayout counter
 * blocks re-entrant layout and painting. Mouse handlers track a pressed button, start a link drag
 * in customize mode, or drag the whole toolbar by its dragger through the parent dock.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Toolbar flavour of BarAddIn; _bar, the padding fields, _itemSize and the _updatingLayout
	/// counter used below come from the base class.
	/// </summary>
	internal class ToolBarAddIn : BarAddIn
	{
		/// <summary>
		/// Default button side in pixels, used whenever MinButtonSize is set outside the 16..200
		/// range.
		/// </summary>
		const int _baseLength = 24;
		internal const int _minBaseLength = 16;
		const int _maxBaseLength = 200;
		/// <summary>
		/// Inset of the dragger from the edge of the row; it is subtracted twice from the first row
		/// height to size the dragger.
		/// </summary>
		const int _dragPadding = 3;
		const int _paddingX = 1;
		const int _paddingY = 0;

		private C1ToolBar _toolbar;
		private int _dragWidth = 4;
		/// <summary>
		/// Static, so one drag flag is shared by every ToolBarAddIn instance; a drag begun on one
		/// toolbar is seen by all.
		/// </summary>
		private static bool s_dragging = false;
		private Point _oldLocation = Point.Empty;
		private Size s_preferredBtnSize;
		private bool _horz = true;
		private int _buttonWidth;

		private bool _floating;
		private bool _wrappable;
		private int _buttonSize;

		private Cursor _storedCursor = Cursors.Default;
		private Rectangle _dragger = Rectangle.Empty;

		/// <summary>
		/// Set when a mouse-down lands on an item and capture starts; cleared on mouse-up or when
		/// the current item disappears.
		/// </summary>
		private bool _buttonWasPressed;
		/// <summary>
		/// Whether the cursor is still over the pressed item, so OnPaint can show it as pressed or
		/// only hot while the mouse moves out and back.
		/// </summary>
		private bool _buttonIsPressed;
		private Rectangle _clientRect = Rectangle.Empty;

		private CalviNixLink _extensionCl;
		private Point _dragOffset = Point.Empty;

		/// <summary>
		/// Index of the first link that overflowed into the More menu, or -1 when every link fit.
		/// </summary>
		private int _startMore = -1;
		/// <summary>
		/// Previous _startMore; -2 can never equal a computed _startMore, so setting it forces
		/// OnLayout into its second, structural pass.
		/// </summary>
		private int _oldMore = -2;
		private bool _showMore;
		/// <summary>
		/// _oldSize and _oldhorz keep the previous pass's size and orientation so OnLayout can
		/// detect a change.
		/// </summary>
		private Size _oldSize = Size.Empty;
		private bool _oldhorz;
		private bool _formLayout;

		private const char newline = '\n';
		internal static CalviNixCustomizer s_activeCust = null;
		private static char[] seps = new char[] { newline };

		private CalviNixCustomizer _custCl;
		/// <summary>
		/// ToolRow entries filled by MeasureBarHorz or MeasureBarVert and consumed by ApplyLayout.
		/// </summary>
		ArrayList _rows = new ArrayList();
		private bool _setVisible = true;
		/// <summary>
		/// _firstLinkIdx is the first link laid out; earlier links get empty bounds. _lastLinkIdx
		/// is the last link that was placed before the overflow.
		/// </summary>
		private bool _IsLastButtonVisible = true;
		private int _firstLinkIdx = 0;
		private int _lastLinkIdx;
		/// <summary>
		/// Links placed by the latest measure, in order, including the extension or customizer
		/// link; ApplyLayout(true) turns this into VisibleLinks.
		/// </summary>
		private ArrayList _testLinks = new ArrayList();

		private StringFormat _textFormat = null;
		private object _theme = null;
	
		/// <summary>
		/// Height is the tallest button in a horizontal row, or the column width in vertical
		/// layout; Count is how many links were placed in it.
		/// </summary>
		internal class ToolRow
		{
			public int Height;
			public int Count;
		}
		/// <summary>
		/// Starts with square 24-pixel buttons and no More menu shown.
		/// </summary>
		public ToolBarAddIn(IBarInternal bar) : base(bar)
		{
			_toolbar = bar as C1ToolBar;
			_buttonSize = _baseLength;
			s_preferredBtnSize = new Size(_baseLength, _baseLength);
			_showMore = false;
		}

		public bool Floating
		{
			get { return _floating; }
		}
		public bool Wrappable
		{
			get { return _wrappable; }
			set { _wrappable = value; }
		}
		public int MinButtonSize
		{
			get { return _buttonSize; }
			// Out-of-range values fall back to 24: for example 10 gives 24 and 40 gives 40. The
			// preferred size is always kept square.
			set
			{
				if (value >= _minBaseLength && value <= _maxBaseLength)
					_buttonSize = value;
                else
					_buttonSize = _baseLength;
				s_preferredBtnSize.Height = _buttonSize;
				s_preferredBtnSize.Width = _buttonSize;
			}
		}
		public int ButtonWidth
		{
			get { return _buttonWidth; }
			// Values of 16 or more are kept. In design mode a positive value below 16 (say 8)
			// throws. Any other small value, such as 0 or -1, becomes 0, which means no fixed
			// width.
			set
			{
				if (value >= _minBaseLength)
					_buttonWidth = value;
				else
				{
					if (_bar.DesignMode && (value > 0))
						throw new CalviNixException(string.Format(
							CommandStrings.Strings.ToolbarButtonWidthLessThen16, _minBaseLength.ToString()));
					else
						_buttonWidth = 0;
				}
			}
		}

		public override bool CustMode
		{
			get { return base.CustMode; }
			// Drop is allowed only while customizing and only if the DragDrop customize option is
			// set.
			set
			{
				base.CustMode = value;
				_toolbar.AllowDrop = (CustMode && 
					(_toolbar.CustomizeOptions & C1BarCustomizeOptions.DragDrop) > 0);
			}
		}
		public bool InFormLayout
		{
			get { return _formLayout; }
			set { _formLayout = value; }
		}
		public C1VisibleLinks MoreLinks
		{
			get
			{
				// Null until ManageExtension has created the extension link.
				if ((_extensionCl != null))
				{
					CalviNixMenu m = _extensionCl.Command as CalviNixMenu;
					return m.VisibleLinks;
				}
				return null;
			}
		}

		public int FirstVisibleButtonIdx
		{
			get { return _firstLinkIdx; }
			// Clamps into the link range before storing. With 5 links, 9 becomes 4 and -3 becomes
			// 0. With no links, Count-1 is -1, which is then raised to 0. Layout reruns only if
			// the index actually changed.
			set
			{
				int Idx = value;
				if (Idx >= _bar.CommandLinks.Count)
					Idx = _bar.CommandLinks.Count - 1;
				if (Idx < 0)
					Idx = 0;
				if (_firstLinkIdx != Idx)
				{
					_firstLinkIdx = Idx;
					OnLayout();
				}
			}
		}

		/// <summary>
		/// False when the last measure cut links off, or when the final link ran past the bottom of
		/// a fixed vertical toolbar.
		/// </summary>
		public bool IsLastButtonVisible
		{
			get { return _IsLastButtonVisible; }
		}


		#region various standard overrides
		/// <summary>
		/// Suspending layout lets both menus take the new theme before ResumeLayout performs a
		/// single OnLayout.
		/// </summary>
		public void SetTheme(object theme)
		{
			SuspendLayout();
			if (_extensionCl != null && _extensionCl.Command != null && _extensionCl.Command is CalviNixMenu)
				((CalviNixMenu)_extensionCl.Command).ThemeChanged(theme);
			if (_custCl != null && _custCl.Command != null && _custCl.Command is CalviNixMenu)
				((CalviNixMenu)_custCl.Command).ThemeChanged(theme);
			_theme = theme;
			ResumeLayout();
		}
		public void StyleDescriptorChanged()
		{
			if (_extensionCl != null)
				((IBarInternal)_extensionCl.Command).StyleDescriptorChanged();
			if (_custCl != null)
				((IBarInternal)_custCl.Command).StyleDescriptorChanged();
		}

		/// <summary>
		/// Does nothing if visibility is unchanged. A floating toolbar tells its FloatingForm and
		/// shows it. A docked one relays out, and when it becomes visible it asks the dock to
		/// re-place it at its current screen position.
		/// </summary>
		public void OnSetVisibleCore(bool value)
		{
			if (_setVisible == value)
				return;
			_setVisible = value;
			if (_floating)
			{
				FloatingForm form = _toolbar.Parent as FloatingForm;
				if (form != null)
				{
					form.OnContentSetVisible(value);
					form.Show();
				}
			}
            else
			{
				OnLayout();
				if (value && (_toolbar.Parent is CalviNixDock))
				{
					Point pt = _toolbar.Parent.PointToScreen(_toolbar.Location);
					((CalviNixDock)_toolbar.Parent).DockOrFloatChild(_toolbar, pt);
				}
			}
		}

		/// <summary>
		/// The DropDownMenu style uses the shared submenu format. Otherwise a per-instance clone of
		/// s_toolBarFormat is updated on every read: alignment follows ButtonAlign, and text wraps
		/// only when WrapText is on and a fixed ButtonWidth is set.
		/// </summary>
		public override System.Drawing.StringFormat TextFormat
		{
			get
			{
				if (_toolbar.ToolBarStyle == C1.Win.CalviNix.ToolBarStyleEnum.DropDownMenu)
					return s_subMenuFormat;
				if (_textFormat == null)
					_textFormat = (StringFormat)s_toolBarFormat.Clone();

				switch (_toolbar.ButtonAlign)
				{
					case System.Drawing.StringAlignment.Near: 
						_textFormat.Alignment = StringAlignment.Near; break;
					case System.Drawing.StringAlignment.Far: 
						_textFormat.Alignment = StringAlignment.Far; break;
					default: _textFormat.Alignment = StringAlignment.Center; break;
				}
					
				if (_toolbar.WrapText && _toolbar.ButtonWidth > 0)
					_textFormat.FormatFlags = (StringFormatFlags)0;
				else
					_textFormat.FormatFlags = StringFormatFlags.NoWrap;

				return _textFormat;
			}
		}
		#endregion

		/// <summary>
		/// In Normal style the padding scales with button size: 24 gives H=3, V=1, and 40 gives
		/// H=5, V=2. Other styles use the base padding and reserve no dragger width.
		/// </summary>
		public override void CalcPadding(Graphics g)
		{
			if (_toolbar.ToolBarStyle == ToolBarStyleEnum.Normal)
			{
				_paddingH = _buttonSize / 8;
				_paddingV = _buttonSize / _minBaseLength;
				if (_paddingV == 0) _paddingV = 1;
				_dragWidth = _bar.Renderer.GetDragWidth();
				_itemSize = _buttonSize;
			}
			else
			{
				base.CalcPadding(g);
				_dragWidth = 0;
			}
		}

		#region put in layout structure
		public override bool Horizontal
		{
			get { return _horz; }
			set { _horz = value; }
		}
		#endregion

		#region Layout
		public override void OnInitLayout()
		{
			_createCustomizerIfNeeded();
			StoreDefaultCursor();
		}
		/// <summary>
		/// Skips SizeAll so that restoring the stored cursor never leaves the move cursor in place.
		/// </summary>
		public void StoreDefaultCursor()
		{
			if (_toolbar.Cursor != Cursors.SizeAll)
				_storedCursor = _toolbar.Cursor;
		}

		/// <summary>
		/// Runs a first measuring pass, then a second pass only if the overflow point, orientation
		/// or size changed, and finally applies bounds and resizes the toolbar.
		/// </summary>
		public override void OnLayout()
		{
			// Without a parent nothing is measured; every command link simply becomes visible.
			if (_toolbar.Parent == null)
			{
				_bar.VisibleLinks.ClearBase();
				_bar.VisibleLinks.AddRange(_bar.CommandLinks);
				return;
			}

			// Layout is skipped while the command holder is missing or initializing, except in
			// design mode.
			if ((_bar.CommandHolder == null || _bar.CommandHolder.Initializing) && !_bar.DesignMode)
				return;

			// bail out if layout should be suspended
			if(_toolbar.CommandLinks._suspended > 0)
				return;

			// Re-entrancy guard: measuring and applying also raise _updatingLayout, so nested
			// OnLayout calls return without doing anything.
			if (_updatingLayout == 0)
			{
				_updatingLayout++;

				_createCustomizerIfNeeded();

				// 2048x2048 acts as an effectively unbounded area.
				Rectangle avail = new Rectangle(0, 0, 2048, 2048);

				if (_toolbar.AutoSize)
				{
					if (!_bar.DesignMode)
					{
						if (_toolbar.Parent is FloatingForm)
							avail = ((FloatingForm)_toolbar.Parent).FloatClientRect();
						else
						{
							avail = _toolbar.Parent.ClientRectangle;
							switch (_toolbar.Parent.Dock)
							{
								case DockStyle.Bottom:
								case DockStyle.Top:
									avail.Height = _toolbar.Parent.ClientRectangle.Height; break;
								case DockStyle.Left:
								case DockStyle.Right:
									avail.Width = _toolbar.Parent.ClientRectangle.Width; break;
							}
						}
						// Subtracts the toolbar's top offset so a toolbar lower in its parent gets
						// less height.
						if (_toolbar.Top < avail.Height)
							avail.Height -= _toolbar.Top;
					}
					else
						avail = new Rectangle(0, 0, 2048, 2048);
					// Empty parent areas, popups and floating forms no larger than one button fall
					// back to the unbounded area.
					if (avail.Width <= 0 || avail.Height <= 0)
						avail = new Rectangle(0, 0, 2048, 2048);
					
					if (_toolbar.Parent is MenuPopup)
						avail = new Rectangle(0, 0, 2048, 2048);
					
					if (_toolbar.Parent is FloatingForm &&
						avail.Width <= _buttonSize && avail.Height <= _buttonSize)
						avail = new Rectangle(0, 0, 2048, 2048);
				}
				else
					avail = _toolbar.ClientRectangle;

				// Forces the structural second pass when the links request layout or customize
				// mode is on.
				if (_bar.CommandLinks.MustLayout() || CustMode)
					_oldMore = -2;

				if (avail.Width > 0)
				{
					Size s = LayoutItems(avail);
					bool sizeMayChange = false;
					if (_toolbar.AutoSize || _toolbar.Dock != DockStyle.None)
						sizeMayChange = _toolbar.Size != s;
					else
						sizeMayChange = _oldSize != s;

					// Example: the first pass overflows at link 5 while the previous result was
					// -1, so the More menu is cleared, the layout is redone and links 5 onward are
					// cloned into the menu.
					bool dolay = (_oldMore != _startMore || _oldhorz != Horizontal) || sizeMayChange;
					if (dolay)
					{
						// Layout again, now that the structure is determined
						ClearExtension();
						_toolbar.CommandLinks.SetMeasureFlag(true);
						s = LayoutItems(avail);
						if (_startMore >= 0)
							ManageExtension(_startMore);
						_toolbar.CommandLinks.SetMeasureFlag(true);
					}

					// Outside form layout, nothing is applied during a toolbar drag unless the
					// structure changed.
					if (!_formLayout)
						dolay = !s_dragging | dolay;
					
					_oldMore = _startMore;
					_oldhorz = Horizontal;
					_oldSize = s;

					if (dolay)
					{
						ApplyLayout(true);
						// AutoSize toolbars take the measured size. Docked top or bottom toolbars
						// that wrap adopt only the measured height.
						if (sizeMayChange && _toolbar.AutoSize)
							_toolbar.Size = s;
						else if (sizeMayChange)
						{
							if (_toolbar.Dock == DockStyle.Top || _toolbar.Dock == DockStyle.Bottom)
							{
								if (_toolbar.Wrap)
									_toolbar.Size = new Size(_toolbar.Size.Width, s.Height);
							}
						}
						_bar.Invalidate();
					}

				}
				// _formLayout is one-shot; it only affects the pass it was set for.
				_formLayout = false;
				_updatingLayout--;
			}
		}

		/// <summary>
		/// Must be paired with ResumeLayout, which decrements the counter and then lays out.
		/// </summary>
		private void SuspendLayout()
		{
			_updatingLayout++;
		}

		private void ResumeLayout()
		{
			_updatingLayout--;
            OnLayout();
		}

		/// <summary>
		/// Pushes the bar onto the popup stack after the base popup; OnPopDown pops it, so the two
		/// must stay paired.
		/// </summary>
		public override void OnPopUp(IBarInternal master,CalviNixLink cl)
		{
			SetTheme(_theme);

			base.OnPopUp(master,cl);

			CalviNixStack.CurrentStack.Push(_bar);
		}

		public override void OnPopDown(bool restoreActive)
		{
			TimerStop();
			CalviNixStack.CurrentStack.Pop();
			SetCurrentItem(null);
			base.OnPopDown(restoreActive);
		}

		public override Point ScreenPointToClient(int x, int y)
		{
			return _toolbar.PointToClient(new Point(x, y));
		}


		/// <summary>
		/// The customizer link is created lazily when CustomizeButton is on, and shown in full mode
		/// while it is not inside the More menu.
		/// </summary>
		private void _createCustomizerIfNeeded()
		{
			if (_custCl == null && _toolbar.CustomizeButton)
				_custCl = new CalviNixCustomizer(_bar as C1ToolBar);
			if (_toolbar.CustomizeButton && !_showMore && !_bar.VisibleLinks.Contains(_custCl))
				_custCl.FullMode = true;
		}
		#endregion
		/// <summary>
		/// Floating state follows the parent type, and _oldMore=-2 forces a full relayout in the
		/// new container.
		/// </summary>
		public override void OnParentChanged(EventArgs e)
		{
			C1ToolBar tb = _bar as C1ToolBar;
			_floating = (tb.Parent is FloatingForm);
			_oldMore = -2;

			OnLayout();

			// Parent changing means this toolbar changed containers -
			// if using drag capture, take capture from old container and restart it with new one
			if (s_dragging)
				DragEnd();

			// If capture survived the reparenting, the drag restarts in the new container with an
			// offset 2 pixels inside the dragger.
			if (tb.Capture)
			{
				DragBegin(_dragger.Left + 2,
					_dragger.Top + 2);
			}
			else
				base.OnParentChanged(e);
		}

		/// <summary>
		/// Painting is skipped while any layout step holds _updatingLayout.
		/// </summary>
		public override void OnPaint(PaintEventArgs e)
		{
			if (_updatingLayout > 0)
				return;

			// bail out if no area to paint or if layout should be suspended
			if (e.ClipRectangle.IsEmpty || _toolbar.CommandLinks._suspended > 0)
				return;

			if (e.ClipRectangle.IntersectsWith(_toolbar.ClientRectangle))
			{
				bool done = false;
				// Gives OnDrawBar handlers the first chance to draw; the renderer fills the
				// background only if they left Done false. The border and dragger are always
				// drawn.
				DrawBarEventArgs args = new DrawBarEventArgs(e.Graphics, _toolbar.ClientRectangle, null, done);
				_bar.OnDrawBar(_bar, args);
				done = args.Done;
				if (!done)
					_bar.Renderer.FillToolBarRegion(_toolbar, _toolbar.ClientRectangle, e.Graphics);
				_toolbar.Border.Draw(_toolbar.ClientRectangle, e.Graphics);

				if (!_dragger.IsEmpty)
					_bar.Renderer.DrawToolBarDragger((C1ToolBar)_bar, e.Graphics, _dragger);
			}

			// Draw child items
			foreach (CalviNixLink cl in _bar.VisibleLinks)
			{
				if (cl != null && cl.Command.Visible)
				{
					if (e.ClipRectangle.IntersectsWith(cl.Bounds))
					{
						// The current link is drawn Open if its submenu is open. Otherwise it is
						// Pressed only while the button is held over it, its command is active and
						// the style is Normal; in every other case it is Hot.
						if (cl == CurrentCL)
						{
							if (cl.SubmenuOpened)
								cl.SetState(ItemStateEnum.Open);
							else if (cl.State != ItemStateEnum.Open)
							{
								bool inactive = (cl.Command is CalviNixControl) && 
									(!((CalviNixControl)cl.Command).CommandActive);
								cl.SetState(_buttonIsPressed && !inactive && _toolbar.ToolBarStyle == ToolBarStyleEnum.Normal ?
									ItemStateEnum.Pressed : ItemStateEnum.Hot);
							}
						}
						else
						{
							cl.SetState(ItemStateEnum.Normal);
							cl.OverArrow = false;
						}
						// Dragged state overrides whatever was chosen above for a link being
						// moved.
						if (cl.MovedLink)
							cl.SetState(ItemStateEnum.Dragged);
						DrawItem(cl, e.Graphics);
					}
				}
			}
		}

		#region Mouse and keyboard support
		public override Rectangle Bounds
		{
			get
			{
				return _toolbar.Bounds;
			}
		}
		/// <summary>
		/// Returns the first visible link whose bounds contain the point, so VisibleLinks order
		/// decides any overlap.
		/// </summary>
		public override CalviNixLink CommandLinkAtPoint(int x, int y)
		{
			foreach (CalviNixLink cl in _bar.VisibleLinks)
			{
				if (cl.Command.Visible)
				{
					if (cl.Bounds.Contains(x, y))
						return cl;
				}
			}
			return null;
		}
		public override void OnMouseMove(MouseEventArgs e)
		{
			if(!IsRealMouseMove())
				return;

			if (CurrentLinkHasInputFocus)
				return;

			// A drag can end without a MouseUp reaching this bar; a move with the left button
			// released ends it.
			if(s_dragging) 
			{
				// Ending Drag not always captured in MouseUp
				if(e.Button == MouseButtons.Left)
					Drag(e);
				else 
				{
					DragEnd();
				}
				return;
			}
			// Highlight item under the mouse
			bool isOnDragger = false;
			CalviNixLink over = CommandLinkAtPoint(e.X, e.Y);
			bool wasOver = false;
			if (over != null)
			{
				wasOver = over.OverArrow;
				over.OverArrow = over.IsPointInArrowRect(e.X, e.Y);
			}
			// Hover highlighting happens only when the owning form has focus and no popup is open,
			// or when this bar is itself on the popup stack.
			if(!_buttonWasPressed) 
			{
				bool hasFocus = (_bar.MasterParent != null && _bar.MasterParent.ContainsFocus);
				if (!hasFocus && !_bar.DesignMode && _bar.MasterParent != null && _bar.MasterParent.Parent != null)
				{
                    Form f = _bar.MasterParent.Parent.FindForm();
					hasFocus = (f != null && f.ContainsFocus);
				}
				if ((hasFocus &&
					CalviNixStack.CurrentStack.IsEmpty)  ||
					CalviNixStack.CurrentStack.Contains(_bar))
				{
					SetCurrentItem(((over != null) && (over.Enabled)) ? over : null);
					ShowTooltipWindow(over, true);
					// Over the dragger with no item under the cursor, the current cursor is saved
					// and replaced by SizeAll.
					if(CurrentCL == null && _dragger.Contains(e.X, e.Y))
					{
						// Store pointer before replacing it
						if (_toolbar.Cursor != Cursors.SizeAll)
							_storedCursor = _toolbar.Cursor;
						_toolbar.Cursor = Cursors.SizeAll;
						isOnDragger = true;
					}
				}
			}
			else
			{
				// While a button is held, pressed state follows whether the cursor is over the
				// item, repainting only that item.
				if(CurrentCL != null)
				{
					// if currently tracking, track the mouse up and down 
					// as it passes over the current
					bool newPressed = (over == CurrentCL);
					if(_buttonIsPressed != newPressed)
					{
						_buttonIsPressed = newPressed;
						_bar.Invalidate(CurrentCL.Bounds);
					}
				}
				else
					_buttonWasPressed = _buttonIsPressed = false;
			}

			if ((over != null) && (wasOver != over.OverArrow))
				_bar.Invalidate(over.Bounds);

			// Anywhere off the dragger, the saved cursor is restored.
			if (!isOnDragger)
			{
				if (_toolbar.Cursor != Cursors.Default)
					_toolbar.Cursor = _storedCursor;
			}
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			DisposeDrag();
			s_mouseDownOpenedMenu = false;

			// Read before PopDownAllChildren closes the open popups.
			var isDropDown = IsDropDown;
			PopDownAllChildren();

			CalviNixLink over = CommandLinkAtPoint(e.X, e.Y);
			SetCurrentItem(((over != null) && (over.Enabled)) ? over : null);
			
			// On empty space a toolbar drag starts only for an undocked toolbar, with the left
			// button on the dragger and at most one bar on the popup stack.
			if (over == null)
			{
				// start dragging on down
				if (_toolbar.Dock == DockStyle.None && _dragger.Contains(e.X, e.Y) && 
						e.Button == MouseButtons.Left && CalviNixStack.CurrentStack.Count <= 1 && !s_dragging)
					DragBegin(e.X, e.Y);
				return;
			}

			if (CustMode)
			{
				if(e.Button == MouseButtons.Left)
					DragLinkBegin(over, e.X, e.Y);
				return;
			}
			
			if (s_activeCust != null)
				return;
			
			if (over.Command.Enabled == false)
				return;

			if (e.Button == MouseButtons.Right)
			{
				if (over.Command.C1ContextMenu != null)
					over.Command.C1ContextMenu.ShowContextMenu(_toolbar, new Point(e.X, e.Y));
				return;
			}

			// A menu link on a toolbar does not drop on press if a dropdown was already open, so
			// the press can close it instead.
			bool rightOfDown = true;
			if (over != null && over.Command is CalviNixMenu && over.Bar is C1ToolBar)
				rightOfDown &= !isDropDown;
			bool commandLinkDropDownInvoked = true;

			if (over.IsCommandLinkDropDown(_bar) && rightOfDown)
			{
			    // The More link always drops; other dropdown links drop only when the press is
			    // inside their arrow area.
			    bool drop = (_extensionCl == over);
				if (!drop)
					drop = over.IsPointInArrowRect(e.X, e.Y);

				if (drop)
				{
					ParkOnBar();
					InvokeCommandLink(over, InvokedBy.ToolBarDropDownMouseDown);
					commandLinkDropDownInvoked = false;
				}
			}

			// Other presses only start tracking with mouse capture; the command runs in OnMouseUp.
			if (commandLinkDropDownInvoked)
			{
				_buttonWasPressed = _buttonIsPressed = true;
				_bar.Invalidate(over.Bounds);
				_toolbar.Capture = true;
			}

		}
		public override void OnMouseUp(MouseEventArgs e)
		{
			if(s_dragging)
			{
				DragEnd();
				return;
			}

			// The command is invoked only if the button is released over the same link that was
			// pressed.
			if (_buttonWasPressed)
			{
				_buttonWasPressed = _buttonIsPressed = false;
				// if we're on the same item as when we pressed the button
				// invoke it, otherwise unpressed.
				CalviNixLink loc = CommandLinkAtPoint(e.X, e.Y);
				if((loc != null) && (loc == CurrentCL))
				{
					InvokeCommandLink(CurrentCL, InvokedBy.ToolBarItemMouseUp);
				}
				else
				{
					SetCurrentItem(null);
					if (loc != null)
						_bar.Invalidate(loc.Bounds);
				}
			}
			s_mouseDownOpenedMenu = false;
			s_lastMousePos = Point.Empty;
		}
		public override void DrawItem(CalviNixLink cl, Graphics g)
		{
			cl.DrawCommandLink(g, _bar);
		}
		/// <summary>
		/// In a fixed vertical toolbar inside a C1OutPage, moving down from the last placed link
		/// scrolls the outbar by one and reselects the link at _lastLinkIdx.
		/// </summary>
		public override void NavigateKeyDown()
		{
			if (!_IsLastButtonVisible && !_horz && !_toolbar.AutoSize && _toolbar.Parent is C1OutPage &&
				CurrentCL == _toolbar.CommandLinks[_lastLinkIdx])
			{
				((C1OutBar)((C1OutPage)_toolbar.Parent).Parent).ScrollDown(1);
				SetCurrentItem(_bar.CommandLinks[_lastLinkIdx]);
			}
			else
				base.NavigateKeyDown();
		}
		/// <summary>
		/// Mirror of NavigateKeyDown: moving up from the first laid-out link scrolls the outbar up
		/// by one.
		/// </summary>
		public override void NavigateKeyUp()
		{
			if (_firstLinkIdx > 0 && !_horz && !_toolbar.AutoSize && _toolbar.Parent is C1OutPage &&
				CurrentCL == _toolbar.CommandLinks[_firstLinkIdx])
			{
				((C1OutBar)((C1OutPage)_toolbar.Parent).Parent).ScrollUp(1);
				SetCurrentItem(_bar.CommandLinks[_firstLinkIdx]);
			}
			else
				base.NavigateKeyUp();
		}
		#endregion

		/// <summary>
		/// With a fixed width the text gets that width minus both paddings, and minus the image
		/// when text is on the left or layout is automatic. Example: 80 - 2*3 - 24 = 50. Without a
		/// fixed width, 1024 pixels are allowed.
		/// </summary>
		public override Size MeasureText(string text, Graphics g)
		{
			int measureWidth = 1024;
            if (_toolbar.ButtonWidth > 0) // -1 case
            {
				measureWidth = _toolbar.ButtonWidth;
                ButtonLayoutEnum buttonLayout = ButtonLayoutEnum.TextOnRight;
                if (_toolbar.ToolBarStyle != ToolBarStyleEnum.DropDownMenu)
                    buttonLayout = _toolbar.ButtonLayoutCurrent;
                measureWidth -= PaddingH * 2;
                if (buttonLayout == ButtonLayoutEnum.TextOnLeft || buttonLayout == ButtonLayoutEnum.Automatic)
                    measureWidth -= ItemSize;
            }
            SizeF rect = g.MeasureString(text, _bar.Font, measureWidth, TextFormat);

			// When padding leaves no room, the result is zero width at button height.
			if (measureWidth <= PaddingH * 2) // cannot draw
				return new Size(0, _buttonSize); 

			return new Size((int)Math.Round(rect.Width), (int)Math.Round(rect.Height));
		}

		/// <summary>
		/// Measures only when the bar is visible or floating. It resets the More menu, refreshes
		/// command status, picks the orientation from Horizontal, the dock or the Dock style, then
		/// places links without forcing.
		/// </summary>
		Size LayoutItems(Rectangle avail)
		{
			_updatingLayout++;
			Size size;

			if (_setVisible || _floating)
			{
				ManageExtension(-1);
				_bar.QueryCommandsStatus();

				if (!_toolbar.AutoSize)
					_horz = _toolbar.Horizontal;
				else
				{
					if (!_floating)
					{
						CalviNixDock dock = _toolbar.Parent as CalviNixDock;
						if (dock != null)
							_horz = dock.Horizontal;
						else
						{
							switch (_toolbar.Dock)
							{
								case DockStyle.Left:
								case DockStyle.Right:
									_horz = false; 
									break;
								case DockStyle.Top:
								case DockStyle.Bottom: 
									_horz = true; 
									break;
							}
						}
					}
					else
						_horz = true;
				}
				if (_horz)
					size = MeasureBarHorz(avail);
				else
					size = MeasureBarVert(avail);

				ApplyLayout(false);
			}
			else
				size = Size.Empty;
			_updatingLayout--;

			return size;
		}

		/// <summary>
		/// max=true sums every visible link. max=false counts only the first one and adds the More
		/// arrow when others exist. Border, dragger and customizer space are added along the main
		/// axis.
		/// </summary>
		internal Size PossibleSize(bool max)
		{
			int w = 0;
			int h = 0;
			int extSize = _bar.Renderer.GetExtArrowWidth();
			int visibleLinks = 0;
			int borderInflation = _bar.Renderer.GetToolbarPadding();
			bool usePreferred = false;
			
			// take into account customizing button size.
			if (_horz)
			{
				h = _buttonSize;
				for (int i = 0; i < _toolbar.CommandLinks.Count; i++)
				{
					CalviNixLink cl = _toolbar.CommandLinks[i];
					if (CalviNixLink.CanBeVisible(cl))
					{
						visibleLinks++;
						if (max || visibleLinks == 1)
						{
							w += cl.MeasuredSize.Width;
							h = Math.Max(h, cl.MeasuredSize.Height);
						}
						else
							usePreferred = true;
					}
				}
				if (_toolbar.Border.IsFrameOff())
					h += borderInflation * 2;
				else
					h += _toolbar.Border.Width * 2;
				if (_toolbar.IsDrawDragger)
					w += _dragWidth + 1;
				if (_toolbar.CustomizeButton || usePreferred)
					w += extSize;
			}
			else
			{
				w = _buttonSize;
				for (int i = 0; i < _toolbar.CommandLinks.Count; i++)
				{
					CalviNixLink cl = _toolbar.CommandLinks[i];
					if (CalviNixLink.CanBeVisible(cl))
					{
						visibleLinks++;
						if (max || visibleLinks == 1)
						{
							h += cl.MeasuredSize.Height;
							w = Math.Max(w, cl.MeasuredSize.Width);
						}
						else
							usePreferred = true;
					}
				}
				if (_toolbar.Border.IsFrameOff())
					w += borderInflation * 2;
				else
					w += _toolbar.Border.Width * 2;
				if (_toolbar.IsDrawDragger)
					h += _dragWidth;
				if (_toolbar.CustomizeButton || usePreferred)
					h += extSize;
			}

			return new Size(w, h);
		}

		/// <summary>
		/// Removes the cloned links from the More menu and restores the toolbar's own commands, so
		/// the next measure starts from the full link set.
		/// </summary>
		internal void ClearExtension()
		{
			// Let's actually remove the links rather than just clear the flag.
			_updatingLayout++;

			_toolbar.CommandLinks.BeginUpdate();
			if (_extensionCl != null)
			{
				_bar.VisibleLinks.ClearBase();

				CalviNixMenu m = _extensionCl.Command as CalviNixMenu;
				if (m != null && m.CommandLinks.Count > 0)
				{
					// use ClearAll because we're using real links - linkcount is zero after clear
					m.CommandLinks.ClearAll();
					// This will set FullMode on the cust button and so restore its original look.
					_toolbar.CommandLinks.RestoreOldCommands();
				}
				if (_toolbar.CustomizeButton && _custCl != null)
					_custCl.FullMode = true;
			}
			_toolbar.CommandLinks.EndUpdate();
			_updatingLayout--;
		}
		/// <summary>
		/// pos=-1 only ensures the extension link exists. A non-negative pos fills an empty menu
		/// with clones of links pos..end, then moves the customizer into it with FullMode off.
		/// </summary>
		void ManageExtension(int pos)
		{
			_updatingLayout++;

			CalviNixMenu extensionMenu = null;
			if (_extensionCl == null)
			{
				_extensionCl = new CalviNixLink();
				extensionMenu = new CalviNixMenu();
				extensionMenu.HideNonRecentLinks = false;
				if (_bar.CommandHolder != null)
				{
					extensionMenu.Text = _bar.CommandHolder.UIStrings[UIStringsEnum.More];
					_bar.CommandHolder.UIStrings.CollectionChanged += new EventHandler(_UIStringsChanged);
				}
				extensionMenu.CopyStyleDescriptor(_bar.StyleDescriptor);
				extensionMenu.ServiceFlag = ServiceFlagEnum.ServiceCommand;
				extensionMenu.LargeMenuDisplay = LargeMenuDisplayEnum.Scroll;
				_extensionCl.Command = extensionMenu;
			}
			else
				extensionMenu = _extensionCl.Command as CalviNixMenu;

			// An already-filled menu is left unchanged; ClearExtension must empty it first.
			if (pos >= 0 && extensionMenu.CommandLinks.Count == 0)
			{
				extensionMenu.CloseOnItemClick = _toolbar.CloseMoreOnItemClick;
				extensionMenu.CommandLinks.BeginUpdate();
				for (int i = pos; i < _toolbar.CommandLinks.Count; i++)
				{
					// trivially solvable move issue - clone the link and only the link on the main bar.
					CalviNixLink cl = _toolbar.CommandLinks[i].CloneForMerge(true);
					extensionMenu.CommandLinks.Add(cl);
				}
				
				if ( _toolbar.CustomizeButton)
				{
					_custCl.FullMode = false;
					extensionMenu.CommandLinks.Add(_custCl);
				}
				extensionMenu.CommandLinks.EndUpdate();

			}
			_updatingLayout--;
		}
		/// <summary>
		/// Keeps the More menu caption in sync with the UI strings collection.
		/// </summary>
		private void _UIStringsChanged(object sender, EventArgs e)
		{
			if (_extensionCl != null)
				_extensionCl.Command.Text = ((UIStrings)sender)[UIStringsEnum.More];
		}

		/// <summary>
		/// Records where inside the toolbar the drag was grabbed, so Drag can keep that point under
		/// the cursor.
		/// </summary>
		private void DragBegin(int x, int y)
		{
			s_dragging = true;
			_dragOffset = new Point(x, y);
			_toolbar.Capture = true;
			if (_toolbar.Parent is CalviNixDock)
				((CalviNixDock)_toolbar.Parent).StartDragToolbar(_toolbar);
		}
		/// <summary>
		/// Losing capture ends the drag. Otherwise the dock receives the toolbar's intended screen
		/// top-left, but only once X or Y exceeds 5.
		/// </summary>
		private void Drag(MouseEventArgs e)
		{
			if (!_toolbar.Capture)
				DragEnd();
			else
			{
				if (_toolbar.Parent is CalviNixDock)
				{
					Point pt = _toolbar.PointToScreen(new Point(
						e.X - _dragOffset.X, e.Y - _dragOffset.Y));
					if (pt.X > 5 || pt.Y > 5)
						((CalviNixDock)_toolbar.Parent).DockOrFloatChild(_toolbar, pt);

					FloatingForm mv = _toolbar.FindForm() as FloatingForm;
					if (mv != null)
						mv.StartMouseMove();
					
					if (_toolbar.Cursor != Cursors.SizeAll)
						_toolbar.Cursor = Cursors.SizeAll;
				}
			}
		}
		/// <summary>
		/// Releases capture and stores the final location relative to the parent: with the mouse at
		/// (100,30) in parent coordinates and (10,5) in toolbar coordinates, ManualLocation becomes
		/// (90,25).
		/// </summary>
		private void DragEnd()
		{
			_toolbar.Capture = false;
			_dragOffset = Point.Empty;
			if (s_dragging && _toolbar.Parent is CalviNixDock)
			{
				Point pt = Control.MousePosition;
				Point screenPt = _toolbar.Parent.PointToClient(pt);
				Point clientPt = _toolbar.PointToClient(pt);
				pt = new Point(screenPt.X - clientPt.X, screenPt.Y - clientPt.Y);
				_toolbar.ManualLocation = pt;

				// Set locations of other toolbars if not vert
				UpdateManualLocations(_toolbar);

				((CalviNixDock)_toolbar.Parent).EndDragToolbar(_toolbar);
			}
			s_dragging = false;

			// bring it back on the screen if it falls off
			if(_toolbar.Parent != null && !_toolbar.Parent.ClientRectangle.IntersectsWith(_toolbar.Bounds))
			{
				_toolbar.Location = new Point(0, 0);
			}
		}

		/// <summary>
		/// For horizontal layout, every other toolbar in the same parent has its current location
		/// recorded as its manual location.
		/// </summary>
		private void UpdateManualLocations(C1ToolBar tb)
		{
			if (!Horizontal)
				return;
			foreach (Control c in tb.Parent.Controls)
			{
				if (c is C1ToolBar && c != tb)
				{
					C1ToolBar tb1 = (C1ToolBar)c;
					tb1.ManualLocation = new Point(tb1.Location.X, tb1.Location.Y);
				}
			}
		}

		public override void DragLinkBegin(CalviNixLink cl, int x, int y)
		{
			base.DragLinkBegin(cl, x, y);
			// The More and customizer links stay on the toolbar; other links can be dragged off
			// only in design mode or with the DragOff option.
			if (cl == _extensionCl || cl == _custCl)
				return; // can't drag/drop this link
			// support dragging links off the toolbar
			if (_bar.DesignMode || ((_toolbar.CustomizeOptions & C1BarCustomizeOptions.DragOff) > 0))
				ToolbarDragControl.CreateDrag(cl);

		}

		void DisposeDrag()
		{
			ToolbarDragControl.DisposeDrag();
			_dragOffset = Point.Empty;
		}

		void AddRow(int h, int count)
		{
			ToolRow row = new ToolRow();
			row.Height = h;
			row.Count = count;
			_rows.Add(row);
		}

		/// <summary>
		/// Always measures horizontally, whatever the current orientation.
		/// </summary>
		internal Size MeasureBar(Rectangle avail)
		{
			_updatingLayout++;
			Size s = MeasureBarHorz(avail);
			_updatingLayout--;
			return s;
		}

		internal bool IsMoreShown()
		{
			return _showMore;
		}
		
		/// <summary>
		/// Places links left to right from _firstLinkIdx and wraps or overflows them. It fills
		/// _rows, _testLinks and _dragger, sets the More state, and returns the size including
		/// border. If no Graphics can be created, the current size is returned.
		/// </summary>
		Size MeasureBarHorz(Rectangle avail)
		{
			Graphics g = null;

			try
			{
				g = _toolbar.CreateGraphics();
			}
			catch
			{
				return _toolbar.Size;
			}
			CalcPadding(g);

			int extendArrowWidth = _bar.Renderer.GetExtArrowWidth();
			avail = _toolbar.Border.InnerBounds(avail);
		
			int badd = _bar.Renderer.GetToolbarPadding();
			if (_toolbar.Border.IsFrameOff())
				avail.Inflate(-badd, -badd);

			Point loc = new Point(avail.X, avail.Y);
			Point clientLoc = loc;

			// The dragger takes a strip at the left, and links start one pixel after it.
			if (_toolbar.IsDrawDragger)
			{
				_dragger.X = loc.X;
				_dragger.Y = loc.Y + _dragPadding;
				_dragger.Width = _dragWidth;

				loc.X = _dragger.Right + 1;
			}
			else
				_dragger = Rectangle.Empty;

			_rows.Clear();
			Size minSize = new Size(_buttonSize, _buttonSize);
			int rowHeight = _buttonSize;
			int forCust = (_toolbar.CustomizeButton) ? extendArrowWidth : 0;
			int rowCount = 0;
			_showMore = false;
			_IsLastButtonVisible = true;
			_lastLinkIdx = _toolbar.CommandLinks.Count - 1;
			_startMore = -1;
			_testLinks.Clear();
			// Floating toolbars always wrap.
			bool wrappable = _wrappable || _floating;
			bool skipFirst = true;
			for (int i = _firstLinkIdx; i < _toolbar.CommandLinks.Count; i++)
			{
				CalviNixLink cl = _toolbar.CommandLinks[i];
				// Each link reserves room for the More arrow after it, and the last link reserves
				// room for the customizer.
				int linkExtWidth = (i == _toolbar.CommandLinks.Count - 1) ? forCust : extendArrowWidth;

				if (CalviNixLink.CanBeVisible(cl))
				{
					Size bsize = cl.MeasureButton(g, _bar);

					if (_buttonWidth > 0)
					{
						if (!_toolbar.WrapText)
							bsize.Width = _buttonWidth;
						else if (bsize.Width > _buttonWidth)
							bsize.Width = _buttonWidth;
					}

					// Non-last links on an undocked fixed-size or floating toolbar reserve
					// nothing.
					if (i < _toolbar.CommandLinks.Count - 1 && (!_toolbar.AutoSize || _floating))
					{
						if (_toolbar.Dock == DockStyle.None)
							linkExtWidth = 0;
					}
					// Example: avail.Right=200, loc.X=150, width 40, reserve 12: 202 > 200, so a
					// new row or the overflow starts here.
					bool newColumn = wrappable && cl.NewColumn && !skipFirst ||
						loc.X + bsize.Width + linkExtWidth > avail.Right;
					skipFirst = false;

					if (newColumn)
					{
						if (!wrappable || i > 0)
						{
							// Wrapping moves to the next row and closes the current row in _rows.
							if (wrappable && (_toolbar.AutoSize || _toolbar.Dock != DockStyle.None))
							{
								loc.X = avail.X;
								loc.Y += rowHeight;
								AddRow(rowHeight, rowCount);
								rowHeight = 0;
								rowCount = 0;
							}
							else
							{
								_IsLastButtonVisible = false;
								_lastLinkIdx = i - 1;
								cl.SetBounds(Rectangle.Empty);
								// Without wrapping, auto-sized or docked toolbars put the
								// extension link, at arrow width, in place of this link; otherwise
								// measuring stops here.
								if (_toolbar.AutoSize || _toolbar.Dock != DockStyle.None)
								{
									_showMore = true;
									_startMore = i;
									cl = _extensionCl;
									bsize.Width = extendArrowWidth;
									bsize.Height = rowHeight;
								}
								else
									break;
							}
						}
					}

					rowHeight = Math.Max(rowHeight, bsize.Height);

					cl.SetBounds(new Rectangle(loc, bsize));
					_testLinks.Add(cl);

					rowCount++;
					loc.X += bsize.Width;
				}
				if (_showMore)
					forCust = 0;

				linkExtWidth = (i < _toolbar.CommandLinks.Count - 1) ? 0 : forCust;
				minSize.Width = Math.Max(minSize.Width, loc.X + linkExtWidth);
				minSize.Height = Math.Max(minSize.Height, loc.Y + rowHeight);
				if (_showMore)
					break;
			}
			// The last row is added even if empty, so ApplyLayout always finds at least one row.
			AddRow(rowHeight, rowCount);

			if (_toolbar.IsDrawDragger && _rows.Count > 0)
				_dragger.Height = ((ToolRow)_rows[0]).Height - _dragPadding * 2;

			// With no overflow, the customizer sits right after the last link at the reserved
			// width.
			if (_toolbar.CustomizeButton && !_showMore)
			{
				_custCl.SetBounds(new Rectangle(loc, new Size(forCust, rowHeight)));
				_testLinks.Add(_custCl);
			}
			g.Dispose();

			_clientRect = new Rectangle(clientLoc, minSize);
			minSize = _toolbar.Border.OffsetSize(minSize);
			if (_toolbar.Border.IsFrameOff())
			{
				minSize.Width += badd;
				minSize.Height += badd;
			}

			return minSize;
		}

		/// <summary>
		/// Vertical counterpart of MeasureBarHorz. It stacks links downward in a single column, so
		/// _rows gets exactly one entry.
		/// </summary>
		Size MeasureBarVert(Rectangle avail)
		{
			Graphics g = null;
			try
			{
				g = _toolbar.CreateGraphics();
			}
			catch
			{
				return _toolbar.Size;
			}
			CalcPadding(g);


			int extendArrowWidth = _bar.Renderer.GetExtArrowWidth();
			avail = _toolbar.Border.InnerBounds(avail);

			int badd = _bar.Renderer.GetToolbarPadding();
			if (_toolbar.Border.IsFrameOff())
				avail.Inflate(-badd, -badd);


			Point loc = new Point(avail.X, avail.Y);

			if (_toolbar.IsDrawDragger)
			{
				_dragger.X = loc.X + _dragPadding;
				_dragger.Y = loc.Y;
				_dragger.Height = _dragWidth;
				loc.Y = _dragger.Bottom;
			}
			else
				_dragger = Rectangle.Empty;

			Point clientLoc = loc;
			_rows.Clear();
			Size minSize = new Size(_buttonSize, _buttonSize);
			int columnWidth = _buttonSize;
			int forCust = (_toolbar.CustomizeButton) ? extendArrowWidth : 0;
			int rowCount = 0;
			_showMore = false;
			_startMore = -1;
			_IsLastButtonVisible = true;
			_lastLinkIdx = _toolbar.CommandLinks.Count - 1;
			_testLinks.Clear();
			
			for (int i = _firstLinkIdx; i < _toolbar.CommandLinks.Count; i++)
			{
				CalviNixLink cl = _toolbar.CommandLinks[i];
				int linkExtWidth = (i == _toolbar.CommandLinks.Count - 1) ? forCust : extendArrowWidth;

				if (CalviNixLink.CanBeVisible(cl))
				{
					Size bsize = cl.MeasureButton(g, _bar);		// need bounds in layout to get this right.
					// Wrapping here only cancels the reserve for the More arrow; links never move
					// to a second column.
					bool wrappable = (_wrappable || (_toolbar.CommandLinks.Count > i + 1 && !_toolbar.AutoSize &&
						_toolbar.Dock == DockStyle.None));
					if (wrappable)
						linkExtWidth = 0;

					bool newColumn = false;
					// Fixed, undocked toolbars overflow once fewer than 10 pixels remain, so the
					// last link may be partly clipped.
					if (_toolbar.AutoSize || _toolbar.Dock != DockStyle.None)
						newColumn = loc.Y + bsize.Height + linkExtWidth > avail.Bottom && i > 0;
					else
						newColumn = loc.Y + 10 > avail.Bottom && i > 0;

					if (newColumn)
					{
						_IsLastButtonVisible = false;
						_lastLinkIdx = i - 1;
						cl.SetBounds(Rectangle.Empty);
						// Fixed toolbars that are undocked or wrappable just stop; the others show
						// the extension link in place of this link.
						if (!_toolbar.AutoSize && (_toolbar.Dock == DockStyle.None || _wrappable))
							break;
						_showMore = true;
						cl = _extensionCl;
						_startMore = i;
						bsize.Height = extendArrowWidth;
						bsize.Width = columnWidth;
						loc.Y += 1;
					}
					else
						if (!_toolbar.AutoSize && loc.Y + bsize.Height > avail.Bottom && i == _toolbar.CommandLinks.Count - 1)
						_IsLastButtonVisible = false;
					columnWidth = Math.Max(columnWidth, bsize.Width);
					// Fixed-size toolbars stretch every button to the available width less 2
					// pixels.
					if (!_toolbar.AutoSize)
						columnWidth = avail.Width - 2;
					bsize.Width = columnWidth;
					
					cl.SetBounds(new Rectangle(loc, bsize));
					_testLinks.Add(cl);

					loc.Y += cl.Bounds.Height;
					rowCount++;
				}
				else
					cl.SetBounds(Rectangle.Empty);

				if (_showMore)
					forCust = 0;
				minSize.Width = Math.Max(minSize.Width, cl.Bounds.Right);
				minSize.Height = Math.Max(minSize.Height, cl.Bounds.Bottom);
				if (_showMore)
					break;
			}
			if (_toolbar.AutoSize)
				AddRow(columnWidth, rowCount);
			else
				AddRow(avail.Width - 2, rowCount);

			// vertical dragger should be the same width as the vertical buttons
			if (_toolbar.IsDrawDragger)
				_dragger.Width = columnWidth - _dragPadding * 2;

			if (_toolbar.CustomizeButton && !_showMore)
			{
				_custCl.SetBounds(new Rectangle(loc, new Size(columnWidth, extendArrowWidth)));
				_testLinks.Add(_custCl);
				minSize.Height = Math.Max(minSize.Height, _custCl.Bounds.Bottom);
			}
			g.Dispose();

			_clientRect = new Rectangle(clientLoc, minSize);
			minSize = _toolbar.Border.OffsetSize(minSize);
			if (_toolbar.Border.IsFrameOff())
			{
				minSize.Width += badd;
				minSize.Height += badd;
			}

			return minSize;
		}

		/// <summary>
		/// Walks all links, skipping those outside _firstLinkIdx.._lastLinkIdx. Each placed link
		/// takes its row's height, or the column width when vertical, then optional right-to-left
		/// mirroring and, when force is set, a VisibleLinks update.
		/// </summary>
		private void ApplyLayout(bool force)
		{
			if (_rows.Count == 0)
				return;
			_updatingLayout++;
			int cols = 0;
			int rows = 0;
			ToolRow row = (ToolRow)_rows[rows];
			int h = row.Height;
			for (int i = 0; i < _toolbar.CommandLinks.Count; i++)
			{
				CalviNixLink cl = _toolbar.CommandLinks[i];
				if (CalviNixLink.CanBeVisible(cl))
				{
					if (i >= _firstLinkIdx && i <= _lastLinkIdx)
					{
						// Stops at the first overflowed link; a forced pass also tells it that it
						// is now off the bar.
						if (_showMore && i == _startMore)
						{
							if (!force)
								break;
							cl.LinkLocationChanged(Rectangle.Empty);
							break;
						}
						// Moves to the next row after Count links, but never past the last row.
						if (cols >= row.Count && rows < _rows.Count - 1)
						{
							cols = 0;
							rows++;
							row = (ToolRow)_rows[rows];
							h = row.Height;
						}
						Size s;
						if (_horz)
							s = new Size(cl.Bounds.Width, h);
						else
							s = new Size(h, cl.Bounds.Height);
						cl.SetBoundsSize(s.Width, s.Height);
						cols++;
					}
					else
					{
						cl.SetBounds(Rectangle.Empty);
						if (force)
							cl.LinkLocationChanged(Rectangle.Empty);
					}
				}
			}
			// Right-to-left mirroring applies only in horizontal layout.
			if (_horz && _bar.RightToLeft != RightToLeft.No)
				RightToLeftLayout();
			
			// only do this when needed, to minimize perceived flicker (if force).
			if(force && !_bar.VisibleLinks.Compare(_testLinks))
			{
				_bar.VisibleLinks.ClearBase();
				_bar.VisibleLinks.AddRange(_testLinks);
				for (int i = 0; i < _bar.VisibleLinks.Count; i++)
				{
					CalviNixLink cl = (CalviNixLink)_bar.VisibleLinks[i];
					cl.CalcInternalRects(_toolbar);
					cl.LinkLocationChanged(cl.Bounds);
				}
			}
			_updatingLayout--;
		}

		/// <summary>
		/// Mirrors each row from the right edge. For client width 300 and dragger width 5: offset
		/// 295, a 40-wide link goes to 255, the next 30-wide link to 225, and a new row resets the
		/// offset to 295.
		/// </summary>
		private void RightToLeftLayout()
		{
			if (_clientRect.Width == 0 || !_horz)
				return;

			int offset = _clientRect.Width - _dragger.Width;

			if (!_dragger.IsEmpty)
				_dragger.X = offset;
			int ypos = -1;
			for (int i = 0; i <  _testLinks.Count; i++)
			{
				CalviNixLink cl = _testLinks[i] as CalviNixLink;
				if (cl.Bounds.Y > ypos)
				{
					ypos = cl.Bounds.Y;
					offset = _clientRect.Width - _dragger.Width;
				}
				offset -= cl.Bounds.Width;
				cl.SetBoundsLocation(offset, cl.Bounds.Y);
			}
		}
	}
}
