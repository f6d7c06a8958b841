using System;

using System.ComponentModel;

using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Base class for the toolbar, main menu, context menu and popup menu add-ins.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class BarAddIn
	{
		public static System.Drawing.StringFormat s_mainMenuFormat;
		public static System.Drawing.StringFormat s_subMenuFormat;
		public static System.Drawing.StringFormat s_toolBarFormat;
		public static System.Drawing.StringFormat s_subMenuFormatR;
		public static System.Drawing.StringFormat s_menuShortcutFormat;
		public static System.Drawing.StringFormat s_menuShortcutFormatR;

		private Control _activeControl;
		
		// set to true in the derived classes while the mouse is pressed over the active menu item.
		private bool _barIsParked;
		private bool _openSubmenu;
        
        #region Timer

		// timer
		private static GuardedTimer s_timer;
		private static BarAddIn s_timerOwner;
		private static CalviNixLink s_timerCommandLink;
		private const int c_timerInterval = 200;
		private static bool s_inTimerEventHandler;

		protected static bool s_mouseDownOpenedMenu;
		static BarAddIn()
		{
			// The string formats are shared by all bars and built once; the main menu centers its
			// text and shows the mnemonic underline.
			s_mainMenuFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			s_mainMenuFormat.HotkeyPrefix = HotkeyPrefix.Show;
			s_mainMenuFormat.Trimming = StringTrimming.None;
			s_mainMenuFormat.FormatFlags |= (StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
			s_mainMenuFormat.Alignment = StringAlignment.Center;
			s_mainMenuFormat.LineAlignment = StringAlignment.Center;

			s_subMenuFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			s_subMenuFormat.HotkeyPrefix = HotkeyPrefix.Show;
			s_subMenuFormat.Trimming = StringTrimming.None;
			s_subMenuFormat.FormatFlags |= (StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
			s_subMenuFormat.Alignment = StringAlignment.Near;
			s_subMenuFormat.LineAlignment = StringAlignment.Center;

			s_subMenuFormatR = new StringFormat(s_subMenuFormat);
			s_subMenuFormatR.Alignment = StringAlignment.Far;

			// Toolbars hide the mnemonic underline but still treat '&' as a prefix, so it is not
			// drawn.
			s_toolBarFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			s_toolBarFormat.HotkeyPrefix = HotkeyPrefix.Hide;
			s_toolBarFormat.Trimming = StringTrimming.None;
			s_toolBarFormat.FormatFlags |= (StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
			s_toolBarFormat.Alignment = StringAlignment.Center;
			s_toolBarFormat.LineAlignment = StringAlignment.Center;

			// Shortcut text is laid out right to left so it lines up against the far edge of the
			// item.
			s_menuShortcutFormat = s_subMenuFormat.Clone() as StringFormat;
			s_menuShortcutFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			s_menuShortcutFormat.Alignment = StringAlignment.Near;

			s_menuShortcutFormatR = new StringFormat(s_menuShortcutFormat);
			s_menuShortcutFormatR.Alignment = StringAlignment.Far;

			s_timer = new GuardedTimer();
			s_timer.Interval = c_timerInterval;
			s_timer.Tick += new EventHandler(OnTimerTick);
			
		}

		private static void OnTimerTick(Object sender , EventArgs e)
		{
			// The timer is shared by every bar, so a re-entrant tick caused by DoEvents below must
			// not run the handler twice.
			if (s_inTimerEventHandler)
				return;
			try
			{
				s_inTimerEventHandler = true;
				s_timer.Stop();
				// DoEvents lets pending mouse messages update the hover state before the owner and
				// link are read; it can re-enter this handler, which the flag above stops.
				System.Windows.Forms.Application.DoEvents();
				s_timer.Interval = c_timerInterval;
				if (s_timerOwner != null)
				{
					// Owner and link are copied and cleared first, so that any TimerStart called
					// from the branches below sets a fresh target instead of being wiped
					// afterwards.
					BarAddIn ba = s_timerOwner;
					CalviNixLink cl = s_timerCommandLink;
					s_timerOwner = null;
					s_timerCommandLink = null;
					// The action runs only if the mouse still rests on the same link that started
					// the timer; moving away during the delay cancels it.
					if (ba.CommandLinkAtScreenPoint(System.Windows.Forms.Control.MousePosition) == cl)
					{
						if (cl.IsServiceLink)
						{
							((MenuCommandAddIn)ba).ScrollMenu(cl, 1);
							// A service link keeps scrolling while hovered, repeating every 20 ms
							// instead of the normal 200 ms; the interval goes back to 200 at the
							// start of the next tick.
							s_timer.Interval = 20;
							TimerStart(ba, cl);
						}
						else if (cl.Command.IsParent)
						{
							ba.InvokeCommandLink(cl, InvokedBy.Timer);
						}
						else
						{
							// Hovering a non-parent item closes any open child menus and keeps the
							// item highlighted.
							ba.PopDownAllChildren();
							ba.SetCurrentItem(cl);
						}
					}
				}
			}
			finally
			{
				s_inTimerEventHandler = false;
			}
		}

		/// <summary>
		/// Only one bar and link can own the shared timer at a time; starting it always cancels any
		/// pending hover from another bar. A null owner or link just stops it.
		/// </summary>
		protected static void TimerStart(BarAddIn timerOwner, CalviNixLink timerCommandLink)
		{
			TimerStop();
			if (timerOwner != null && timerCommandLink != null)
			{
				s_timerOwner = timerOwner;
				s_timerCommandLink = timerCommandLink;
				s_timer.Start();
			}
		}
		protected static void TimerStop()
		{
			if (s_timer != null)
				s_timer.Stop();
			s_timerOwner = null;
			s_timerCommandLink = null;
		}

        #endregion Timer
        
        #region Properties

        private protected IBarInternal _bar;
        private protected CalviNixLink _currentCommandLink;
        private protected bool _custMode; // true in designer (help identifying when popup menus should be displayed)
        private protected bool _changingActiveState; // in the middle of opening a popup menu, or placing the focus on an editor item.
        private protected int _paddingH;
        private protected int _paddingV;
        private protected int _itemSize;
        
        #endregion Properties
        
		//User-defined Resource Strings
		readonly String _text4width = Strings.TextForHorzMenuPadding;
		readonly String _text4height = Strings.TextForVertMenuPadding;

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public BarAddIn(IBarInternal bar)
		{
			_bar = bar;
		}
        
        public IBarInternal Bar
        {
            get {return _bar;}
        }

		public void BeginUpdate()
		{
			_updatingLayout++;
		}

		public void EndUpdate()
		{
			_updatingLayout--;
		}

		public bool ChangingActiveState
		{
			get{return _changingActiveState;}
		}

		public virtual bool CustMode
		{
			get{return _custMode;}
			set{_custMode = value;}
		}

		public abstract StringFormat TextFormat {get;}

		#region Layout
		private protected int _updatingLayout;
		public abstract void OnInitLayout();
		public abstract void OnLayout();
		public abstract bool Horizontal {get; set;}
			
		public virtual Size MeasureText(string text, Graphics g)
		{
			SizeF sz = g.MeasureString(text, _bar.Font, 1024, TextFormat);
			return new Size((int)Math.Floor(sz.Width), (int)Math.Floor(sz.Height));
		}

		public int PaddingH
		{
			get{return _paddingH;}
		}

		public int PaddingV
		{
			get{return _paddingV;}
		}

		public int ItemSize
		{
			get{return _itemSize;}
		}

		/// <summary>
		/// The item height comes from the renderer for the measured text height; the vertical
		/// padding centers the text in it. For example, a 15-pixel text in a 21-pixel item gives a
		/// padding of (21 - 15) / 2 = 3.
		/// </summary>
		public virtual void CalcPadding(Graphics g)
		{
			int h = MeasureText(_text4height, g).Height;
            _itemSize = _bar.Renderer.GetItemSize(_bar, h);
			_paddingV = (_itemSize - h) / 2;
			// The horizontal padding is half the width of the padding text string.
			_paddingH = MeasureText(_text4width, g).Width / 2;
		}

		#endregion Layout

		#region Bar Events
		public virtual void OnParentChanged(EventArgs e)
		{
		}
		/// <summary>
		/// Remembers the form's active control so OnPopDown can restore it when the menu closes.
		/// </summary>
		public virtual void OnPopUp(IBarInternal master, CalviNixLink cl)
		{
			// find active control:
			if (_bar.MasterForm != null)
			{
				Control c = _bar.MasterForm.ActiveControl;
				// Controls whose parent is a bar are skipped, so focus is later given back to a
				// form control and not to a control hosted in a menu.
				if (c != null && !(c.Parent is IBarInternal))
					_activeControl = c;
			}
		}

		public virtual void OnPopDown(bool restoreActive)
		{
            try // on a ContextMenu with "Select Layout...", this code shows the developer some exceptions.
            {
                // hide the tooltip
                if (IsRealMouseMove())
                    TooltipForm.HideTooltip(_bar);

                // restore active control
                if ((restoreActive && _activeControl != null) && _bar.MasterForm != null)
                {
                    Form af = Form.ActiveForm;
                    if (af != null)
                    {
                        // Focus is restored only when this bar's form, or its MDI parent, is the
                        // active form; otherwise another window would have focus taken from it.
                        if (_bar.MasterForm == af || (_bar.MasterForm.IsMdiChild && _bar.MasterForm.MdiParent == af))
                        {
                            if (_activeControl.Visible && _activeControl.Enabled)
                            {
                                if (_bar.MasterForm.ActiveControl != _activeControl)
                                    _bar.MasterForm.ActiveControl = _activeControl;

                            }
                            else
                            {
                                // A hidden or disabled control cannot take focus, so the form is
                                // left with no active control instead.
                                _bar.MasterForm.ActiveControl = null;
                            }
                        }
                    }
                }


                if (_bar.MasterForm != null && _bar.Control != null && _bar.Control.ContainsFocus)
                {
                    //make a UserControl's internal button lose its Focus state; 
                    //otherwise, if another application-Form get activated, 
                    //when the UserControl's internal Focused-button will get Focus again, 
                    //the page-keyboard navigating will be very confused.
                    _bar.MasterForm.ActiveControl = null;
                }
            }
            catch
            {
            }
            // These fields are reset even when the block above throws, so the next popup starts
            // from a clean state.
            _activeControl = null;
			_barIsParked = false;
            _openSubmenu = false;
        }
        #endregion Bar Events
        #region Events

        /// <summary>
        /// True only when the link hosts a control and the mouse is over that link.
        /// </summary>
        private bool IsCommandControlOnLink(CalviNixLink a)
        {
            return (a != null && a.Command is CalviNixControl && a == CommandLinkAtScreenPoint(Cursor.Position));
        }

        public virtual void DragLinkBegin(CalviNixLink cl, int x, int y)
        {
            CommandLinkDragger.End();
        }
        #region Mouse Methods
        public void OnMouseEnter(EventArgs e)
        {
            // Do not remove the highlight if moving over the nested control, without the user doing anything, 
            // because the nested control will receive the focus if the user clicks the mouse.
            if (IsCommandControlOnLink(CurrentCL) || _barIsParked)
                return;
            SetCurrentItem((CalviNixLink)null);
        }

        public virtual void OnMouseLeave(EventArgs e)
        {
            // Do not remove the highlight if moving over the nested control, without the user doing anything, 
            // because the nested control will receive the focus if the user clicks the mouse.
            if(IsCommandControlOnLink(CurrentCL) || _barIsParked)
                return;

            // hide the tooltip
			TooltipForm.HideTooltip(_bar);

            // 1. If this is a popup, Pop it out.
			if (CalviNixStack.CurrentStack.Count == 1 
				&& CalviNixStack.CurrentStack.RootBar == _bar 
				&& !(_bar as C1ContextMenu != null))
			{
                PopDownAll(true);
                return;
            }

            SetCurrentItem((CalviNixLink)null);
        }
        
        protected static Point s_lastMousePos = Point.Empty;
        /// <summary>
        /// Returns true only when the cursor has moved since the last call, and records the new
        /// position; the same position reported twice counts as no move.
        /// </summary>
        public static bool IsRealMouseMove()
        {
            if (s_lastMousePos == Cursor.Position)
                return false;

            s_lastMousePos = Cursor.Position;
            return true;
        }

		public void OnMouseHover(EventArgs e)
		{
		}
		
		private static bool s_isCustomizerOpen = false;

        public static bool IsCustomizerOpen { get => s_isCustomizerOpen; set => s_isCustomizerOpen = value; }

        public virtual void OnMouseDown(MouseEventArgs e)
		{
			CommandLinkDragger.End();
            s_mouseDownOpenedMenu = false;
			bool isDropDown = IsDropDown;

            // Any open child menus are closed before the press is handled, so only the new item's
            // submenu can open.
            PopDownAllChildren();

			CalviNixLink cl = CommandLinkAtPoint(e.X, e.Y);

			// The flag is raised while the item changes so focus changes caused by the selection
			// are not taken as the menu losing activation.
			bool savedChangingActiveState = _changingActiveState;
			_changingActiveState = true;
			SetCurrentItem(cl);
			_changingActiveState = savedChangingActiveState;

			// In designer mode a press only selects or starts dragging the link, and never runs
			// the command.
			if (cl != null && CustMode)
			{
				if (e.Button == MouseButtons.Left)
				{
					DragLinkBegin(cl, e.X, e.Y);
				}
				return;
			}

			// Show the context menu of the clicked command link, if any.
			if (cl != null && e.Button == MouseButtons.Right)
			{
				if (cl.Command.C1ContextMenu != null)
				{
					Control control = null;
					if (cl.Bar is C1MainMenu)
						control = cl.Bar as C1MainMenu;
					else if (this is MenuCommandAddIn)
						control = ((MenuCommandAddIn)this).MenuPopup;
					if (control != null)
					{
						cl.Command.C1ContextMenu.ShowContextMenu(control, new Point(e.X, e.Y));
						return;
					}
				}
			}

			// should we go ahead and invoke the command?
			bool bc = true;
			// Pressing a main menu item that already has a dropped-down menu does not invoke it
			// again, so the mouse-up can close the menu instead.
			if (cl != null
				&& cl.Command is CalviNixMenu
				&& cl.Bar is C1MainMenu )
			{
				bc &= !isDropDown;
			}

			ParkOnBar();
			// we invoke commands on mouse down
			if (e.Button == MouseButtons.Left && bc)
				this.InvokeCommandLink(cl, InvokedBy.MouseDown);
		}

		public void OnMouseWheel(MouseEventArgs e)
		{
		}

		public virtual void OnMouseUp(MouseEventArgs e)
		{
			CalviNixLink cl = CommandLinkAtPoint(e.X, e.Y);
			// A right-button release over a link does not invoke it, because the right press may
			// have shown that link's context menu.
			if (cl == null || e.Button != MouseButtons.Right)
			this.InvokeCommandLink(cl, InvokedBy.MouseUp);
			s_mouseDownOpenedMenu = false;
			// Clearing the last position makes the next mouse move count as real even if the
			// cursor did not move.
			s_lastMousePos = Point.Empty; // force reset of MenuBarAddIn OnMouseHover
		}


		// point: in _bar's coords, coordinates
		// returns: null means no command button, but could be a menu item or menu container
		public virtual CalviNixLink CommandLinkAtPoint(int x, int y)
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
		#endregion Mouse Methods

		public void ParkOnBar()
		{
			_barIsParked = true;
		}

		// returns true if this bar has a link that has input focus
		public bool CurrentLinkHasInputFocus
		{
			get {return CurrentCL != null && CurrentCL.Command.HasInputFocus;}
		}

		public bool BarIsParked
		{
			get {return _barIsParked;}
		}


		#region Keyboard Methods
		public void OnKeyDown(KeyEventArgs e)
		{
		}
		//
		// returns true if char pressed is a valid menu item mnemonic
		public bool NavigateChar(char c)
		{
            if (_bar.Control != null && !_bar.Control.Enabled)
                return false;

			// Mnemonics compare without case under the invariant culture, so 'f' and 'F' match the
			// same item.
			c = Char.ToUpper(c, CultureInfo.InvariantCulture);
			CalviNixLink selectedLink = null;
			CalviNixLink currentLink = null;
			bool currentFound = false;
			bool currentSkipped = false;
			int hits = 0;
			foreach (CalviNixLink cl in _bar.VisibleLinks)
			{
				if (cl.Command.Visible)
				{
					string s = cl.Text;
					// Walks each '&' in the text; "&&" is a literal ampersand and is skipped, and
					// a trailing '&' has no mnemonic.
					while (s.Length > 0)
					{
						int i = s.IndexOf('&');
						if (i < 0 || i + 1 >= s.Length)
							break;
						else if (s[i + 1] == '&')
						{
							s = s.Substring(i + 2);
						}
						else
						{
							if (Char.ToUpper(s[i + 1], CultureInfo.InvariantCulture) == c)
							{
								// hits counts every item sharing the mnemonic; repeated presses
								// cycle through them, starting after the current item.
								hits++;
								if (cl == CurrentCL)
								{
									currentFound = true;
									currentLink = cl;
									break;
								}
								// Once an item after the current one is picked, later matches are
								// ignored; before the current item is found only the first match
								// is kept, as a wraparound choice.
								if (selectedLink != null && (!currentFound || currentSkipped))
									break;
								selectedLink = cl;
								currentSkipped = currentFound;
								break;
							}
							s = s.Substring(i + 1);
						}
					}
				}
			}

			// When the current item is the only match, it stays selected.
			if (selectedLink == null && currentLink != null)
				selectedLink = currentLink;

			if (selectedLink != null)
			{
				SetCurrentItem(selectedLink);
				// The command runs only when the mnemonic is unique; with duplicates the key only
				// moves the highlight.
				if (hits == 1)
					InvokeCommandLink(selectedLink, InvokedBy.KeyDown);

				return true;
			}

			return false;
		}
		
		public void NavigateToFirstItem()
		{
			CurrentCL = _bar.VisibleLinks.First();
		}
		
		public virtual void NavigateKeyDown()
		{
			// If the user pressed the down-arrow on a main menu item, display the popup.
			if (Horizontal && CurrentCL != null && CurrentCL.IsEnabledParent)
			{
				InvokeCommandLink(CurrentCL, InvokedBy.KeyDown);
				return;
			}
			CurrentCL = _bar.VisibleLinks.Next(CurrentCL);
		}

		public virtual void NavigateKeyUp()
		{
			// If the user pressed the up-arrow on a main menu item (display the popup).
			if (Horizontal && CurrentCL != null && CurrentCL.IsEnabledParent)
			{
				InvokeCommandLink(CurrentCL, InvokedBy.KeyDown);
				return;
			}
			CurrentCL = _bar.VisibleLinks.Prev(CurrentCL);
		}
		
		public void NavigateKeyRight()
		{
			// if bar is horizontal we move next
			if (Horizontal)
			{

				CurrentCL = _bar.VisibleLinks.Next(CurrentCL);
			}
			// if bar is vertical we invokefor popup, and move to parent for popup child
			else
			{
				// if this is a popup, invoke popup; otherwise, move to next command
				if (CurrentCL != null && CurrentCL.IsEnabledParent)
				{
					InvokeCommandLink(CurrentCL, InvokedBy.KeyDown);
				}
				else
				{
					// get the main-menu, the next parent to _bar if the context is a popup-menu
					IBarInternal cp = CalviNixStack.CurrentStack.RootBar;

					// if _bar is horzizontal, we move to next command item in main menu 
					// (must make popup will be invoked for the current command item in main menu after)
					if (cp.BarAddIn.Horizontal)
					{
						cp.BarAddIn.CurrentCL = cp.VisibleLinks.Next(cp.BarAddIn.CurrentCL);
					}
				}
			}
		}

		public void NavigateKeyLeft()
		{
			// get the parent bar
			IBarInternal parentBar = this._bar.ParentBar;
			if (parentBar == null)
			{
				// if parennt bar is null _bar is not a popup, so we move to the next item
				CurrentCL = _bar.VisibleLinks.Prev(CurrentCL);
			}
			else if (parentBar as CalviNixMenu != null)
			{
				// if the bar is a popup, kill the popup
				_bar.PopDown(false);
			}
			else
			{
				// if parent bar is not popup, parent bar is main menu, so we move to its prev. item
				if (parentBar.BarAddIn.Horizontal)
				{
					parentBar.BarAddIn.CurrentCL = parentBar.VisibleLinks.Prev(parentBar.BarAddIn.CurrentCL);
				}
			}


		}
		#endregion Keyboard Methods


		#region DesignerNavigation
		/// <summary>
		/// Design-time counterpart of NavigateKeyDown; returns the link that ends up selected, or
		/// the first item of a submenu that is already open.
		/// </summary>
		public CalviNixLink DesignNavigateKeyDown()
		{
			// If the user pressed the down-arrow on a main menu item,
			// display the popup.
			if (Horizontal && CurrentCL != null && CurrentCL.IsEnabledParent)
			{
				CalviNixMenu subMenu = CurrentCL.Command as CalviNixMenu;
				if (!CalviNixStack.CurrentStack.Contains(subMenu))
				{
					InvokeCommandLink(CurrentCL, InvokedBy.KeyDown);
				}
				else
				{
					((IBarInternal)subMenu).BarAddIn.NavigateToFirstItem();
				}
				return ((IBarInternal)subMenu).BarAddIn.CurrentCL;
			}
			CurrentCL = _bar.VisibleLinks.DesignNext(CurrentCL);
			return CurrentCL;
		}

		public CalviNixLink DesignNavigateKeyUp()
		{
			// If the user pressed the up-arrow on a main menu item (display the popup).
			if (Horizontal && CurrentCL != null && CurrentCL.IsEnabledParent)
			{
				// Up on a horizontal menu item closes its popups in the designer and returns null
				// instead of moving.
				PopDownAllChildren();
				return null;
			}
			CurrentCL = _bar.VisibleLinks.DesignPrev(CurrentCL);
			return CurrentCL;
		}
		public CalviNixLink DesignNavigateKeyRight()
		{
			// if bar is horizontal we move next
			if (Horizontal)
			{
				CurrentCL = _bar.VisibleLinks.DesignNext(CurrentCL);
				return CurrentCL;
			}

			// if this is a popup, invoke popup; otherwise, move to next command
			if (CurrentCL != null && CurrentCL.IsEnabledParent)
			{
				CalviNixMenu subMenu = CurrentCL.Command as CalviNixMenu;
				if (!CalviNixStack.CurrentStack.Contains(subMenu))
				{
					InvokeCommandLink(CurrentCL, InvokedBy.KeyDown);
				}
				else
				{
					((IBarInternal)subMenu).BarAddIn.NavigateToFirstItem();
				}
				return ((IBarInternal)subMenu).BarAddIn.CurrentCL;
			}
			// get the main-menu, the next parent to _bar if the context is a popup-menu
			IBarInternal cp = CalviNixStack.CurrentStack.RootBar;

			// if _bar is horzizontal, we move to next command item in main menu 
			// (must make popup will be invoked for the current command item in main menu after)
			if (cp.BarAddIn.Horizontal)
			{
				cp.BarAddIn.CurrentCL = cp.VisibleLinks.DesignNext(cp.BarAddIn.CurrentCL);
				return cp.BarAddIn.CurrentCL;
			}
			return null;
		}

		public CalviNixLink DesignNavigateKeyLeft()
		{
			// get the parent bar
			IBarInternal parentBar = this._bar.ParentBar;
			if (parentBar == null)
			{
				// if parennt bar is null _bar is not a popup, so we move to the next item
				CurrentCL = _bar.VisibleLinks.DesignPrev(CurrentCL);
				return CurrentCL;
			}
			// if the bar is a popup, kill the popup
			if (parentBar as CalviNixMenu != null)
			{
				_bar.PopDown(false);
				return parentBar.BarAddIn.CurrentCL;
			}

			// if parent bar is not popup, parent bar is main menu, so we move to its prev. item
			if (parentBar.BarAddIn.Horizontal)
			{
				parentBar.BarAddIn.CurrentCL = parentBar.VisibleLinks.DesignPrev(parentBar.BarAddIn.CurrentCL);
				return parentBar.BarAddIn.CurrentCL;

			}
			return null;
		}
		#endregion DesignerNavigation

		public virtual void NavigateKeyHome()
		{
			CurrentCL = _bar.VisibleLinks.First();
		}

		public virtual void NavigateKeyEnd()
		{
			CurrentCL = _bar.VisibleLinks.Last();
		}

		/// <summary>
		/// Tab skips hosted controls that are not tab stops, unless their saved tab stop is set, in
		/// which case that control gets focus. It stops on reaching a non-control item, a control
		/// with no Control, or on wrapping back to the current item.
		/// </summary>
		public void NavigateKeyTab()
		{
			bool save = _changingActiveState;
			_changingActiveState = true;
			CalviNixLink cl = CurrentCL;
			for (; ; )
			{
				cl = _bar.VisibleLinks.Next(cl);
				if (cl == null || cl == CurrentCL)
					break;
				if (!(cl.Command is CalviNixControl))
					break;
				CalviNixControl cc = (CalviNixControl)cl.Command;
				if (cc.Control == null)
					break;
				if (cc.Control.TabStop)
					break;
				if (cc.Control != null && cc.SavedTabStop)
				{
					cc.Control.Focus();
					break;
				}
			}

			// A null result leaves the current item and the state flag unchanged.
			if (cl == null)
				return;
			CurrentCL = cl;
			IContainerControl master =
				 _bar.ActivationMaster;
			if (master != null)
				master.ActiveControl = _bar.Control;

			CurrentCL.Command.LinkReceiveFocus(CurrentCL);
			_changingActiveState = save;
		}

		public void NavigateKeyShiftTab()
		{
			bool save = _changingActiveState;
			_changingActiveState = true;
			CalviNixLink cl = CurrentCL;
			for (; ; )
			{
				cl = _bar.VisibleLinks.Prev(cl);
				if (cl == null || cl == CurrentCL)
					break;
				if (!(cl.Command is CalviNixControl))
					break;
				CalviNixControl cc = (CalviNixControl)cl.Command;
				if (cc.Control == null)
					break;
				if (cc.Control.TabStop)
					break;
				if (cc.Control != null && cc.SavedTabStop)
				{
					cc.Control.Focus();
					break;
				}
			}
			// Unlike Tab, a null result is assigned here and then dereferenced below.
			CurrentCL = cl;
			IContainerControl master =
				 _bar.ActivationMaster;
			if (master != null)
				master.ActiveControl = _bar.Control;
			CurrentCL.Command.LinkReceiveFocus(CurrentCL);
			_changingActiveState = save;
		}

		public void NavigateKeyEnter()
		{
			InvokeCommandLink(CurrentCL, InvokedBy.KeyDown);
		}
		#endregion Events

		#region Pop-Up Methods
		/// <summary>
		/// Closes every open popup from the top down; PopDown removes the top entry, so the loop
		/// ends when the stack is empty.
		/// </summary>
		public static void PopDownAll(bool restoreActive)
		{
			CalviNixStack stack = CalviNixStack.CurrentStack;
			while (!stack.IsEmpty)
				stack.Top.PopDown(restoreActive); // will remove Top
		}

		/// <summary>
		/// Pop down the topmost popup menu.
		/// </summary>
		public void PopDownOne(bool restoreActive)
		{
			CalviNixStack stack = CalviNixStack.CurrentStack;
			if (!stack.IsEmpty)
			{
                stack.Top.PopDown(restoreActive); // will remove Top
				if (!stack.IsEmpty)
				{
					// The bar now on top has no open child, so hover must not reopen one.
					stack.Top.BarAddIn._openSubmenu = false;
				}
            }
        }

		public void PopDownAllChildren()
		{
			CalviNixStack stack = CalviNixStack.CurrentStack;
			// Closes only the popups stacked above this bar; if this bar is not on the stack,
			// everything is closed.
			while (!stack.IsEmpty && stack.Top != _bar)
				stack.Top.PopDown(false); // will remove Top
		}

		/// <summary>
		/// True when some popup is open above this bar.
		/// </summary>
		public bool IsDropDown
		{
			get
			{
				CalviNixStack stack = CalviNixStack.CurrentStack;
				return (!stack.IsEmpty && stack.Top != _bar);
			}
		}
        		
        /// <summary>
        /// Invokes a CommandLink.  If the CommandLink is a menu, then the menu is posted.
        /// </summary>
        /// <param name="cl"></param>
        /// <param name="invokedBy"></param>
        public void InvokeCommandLink(CalviNixLink cl, InvokedBy invokedBy)
        {
            TooltipForm.HideTooltip(_bar);
			
			// Stop the timer so that the menu does not pop down when the user is dragging from the menu
			TimerStop();

			Form f = _bar.MasterForm;
			if (f != null)
			{
                // Activating the form changes focus; the flag marks that change as part of the
                // menu's own work so it does not close the menu.
                bool save = _changingActiveState;
                _changingActiveState = true;
				f.Activate();
                _changingActiveState = save;
			}

			if (cl != null)
			{
				cl.OnInvoke(EventArgs.Empty);
				CalviNix c = cl.Command;
				if (c.Enabled)
				{
					// A command already on the popup stack is open, so invoking it again does
					// nothing.
					if (CalviNixStack.CurrentStack.Contains(c))
					{
					}
					else
					{
						// Mouse-up never opens a submenu; submenus open on mouse-down, key or
						// timer, so the release after opening one does not toggle it.
						bool hasChildren = cl.IsEnabledParent
							&& invokedBy != InvokedBy.ToolBarItemMouseUp
							&& invokedBy != InvokedBy.MouseUp;
						if (hasChildren)
						{
							OpenSubMenu(c as CalviNixMenu, cl, invokedBy);
						}
						else if (invokedBy == InvokedBy.ToolBarDropDownMouseDown)
						{
							// This path is used when displaying a dropped down Toolbar as a result of the user
							//  clicking on an item that has a child and a DropDown type
							C1ToolBar tb = (C1ToolBar)cl.Bar;
							if (tb != null && tb.Parent != null)
							{
								Point ptLinkLoc = tb.Parent.PointToScreen(tb.Location);
								Rectangle rc = new Rectangle(
									ptLinkLoc.X + cl.Bounds.Left
									, ptLinkLoc.Y + cl.Bounds.Top
									, cl.Bounds.Width
									, cl.Bounds.Height);
								c.OnDropDown(new DropDownEventArgs(cl, rc));
							}
						}


						// Ordinary commands run on key press or mouse release, not on mouse-down;
						// the return skips the title case below.
						if ((invokedBy == InvokedBy.KeyDown || invokedBy == InvokedBy.MouseUp 
							|| invokedBy == InvokedBy.ToolBarItemMouseUp) 
							&& !hasChildren)
						{
							// The context is read before the menus close, since closing them can
							// change the stack's context.
							ContextInfo contextInfo = CalviNixStack.CurrentStack.ContextInfo;
							// Record the click and close the menus for ordinary commands.
							if (c.ServiceFlag == 0)
							{
								cl.RecordClick();
								// Menu item: pop down all.
								bool popdownAll = true;
								if (cl.Bar is CalviNixMenu)
									popdownAll = ((CalviNixMenu)cl.Bar).CloseOnItemClick;
								if (popdownAll)
									PopDownAll(true);
							}
							c.Invoke(new ClickEventArgs(ClickSourceEnum.Menu, cl, contextInfo));
							return;
						}

					} 
				} 
			}
			// if "invoking" the title of the topmost popup menu, or the menubars title, then pop it down.
			else if (invokedBy != InvokedBy.MouseDown && !s_mouseDownOpenedMenu)
			{
				PopDownAll(true);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		public void OpenSubMenu(CalviNixMenu subMenu, CalviNixLink cl, InvokedBy invokedBy)
		{
            // The Popup event is raised before any stack change, so handlers can update the items
            // before the menu is shown.
            subMenu.RaisePopup();
            bool save = _changingActiveState;
			_changingActiveState = true;
			IBarInternal subBar = (IBarInternal)subMenu;
			CalviNixStack stack = CalviNixStack.CurrentStack;
			// pop down stale popups
			while (!stack.IsEmpty)
			{
				// If the same submenu is already open under this bar, it is kept; a key press only
				// moves to its first item.
				if ((object)stack.Top == subBar && (object)stack.Top.ParentBar == _bar)
				{
					// if subBar is already popped up, select first item and return
					
					if (invokedBy == InvokedBy.KeyDown)
						subBar.BarAddIn.NavigateToFirstItem();
					_changingActiveState = save;
					return;
				}
				// Stale popups above this bar are closed, but this bar and its parents stay open.
				if (stack.Top == _bar)
					break;
				stack.Top.PopDown(false);
			}
			
			// pop up command link child
			if (subBar != null && stack.Top != subBar)
			{
				// if this is the root, call popup on the bar first
				if (stack.IsEmpty)
                    _bar.PopUp(null,null);
				cl.SetState(ItemStateEnum.Open);
				_bar.Invalidate(cl.Bounds);
                subBar.PopUp(_bar, cl);
                // Records whether a mouse press opened the menu, so the following release does not
                // close it again.
                s_mouseDownOpenedMenu = invokedBy == InvokedBy.MouseDown || invokedBy == InvokedBy.ToolBarDropDownMouseDown;
                if (invokedBy == InvokedBy.KeyDown)
					subBar.BarAddIn.NavigateToFirstItem();
			}
			_changingActiveState = save;
		}
		#endregion

		#region Current Item
		public CalviNixLink CurrentCL
		{
			get {return _currentCommandLink;}
			set {SetCurrentItem(value);}
		}

		public CalviNixLink CommandLinkAtPoint(Point p)
		{
			return CommandLinkAtPoint(p.X, p.Y);
		}

		public CalviNixLink CommandLinkAtScreenPoint(Point p)
		{
			return CommandLinkAtScreenPoint(p.X, p.Y);
		}

		public CalviNixLink CommandLinkAtScreenPoint(int x, int y)
		{
			return CommandLinkAtPoint(ScreenPointToClient(x, y));
		}

		public abstract void OnPaint(PaintEventArgs e);
		public abstract Point ScreenPointToClient(int x, int y);
		public abstract Rectangle Bounds { get; }
		public abstract void DrawItem(CalviNixLink cl, Graphics g);
		public abstract void OnMouseMove(MouseEventArgs e);
		

		/// <summary>
		/// Selecting an item in a child popup also selects its parent link, so the whole path from
		/// the root stays highlighted.
		/// </summary>
		public void SetCurrentItem(CalviNixLink cl)
		{
			TimerStop();
			if (cl != null && _bar.ParentBar != null)
				_bar.ParentBar.BarAddIn.SetCurrentItem(_bar.ParentLink);
			// The stack's timestamp is updated even when the item does not change.
			CalviNixStack.CurrentStack.UpdateLastTimestamp();

			//skip if theyre equal
			if (cl == _currentCommandLink)
				return;

            // If the old item held keyboard focus in a hosted control, focus goes back to the bar
            // before the highlight moves.
            if (CurrentLinkHasInputFocus)
            {
                IContainerControl masterForControl = _bar.ActivationMaster;
                if (masterForControl != null)
                    masterForControl.ActiveControl = _bar.Control;
            }

            // Unhighlight the previously current item	if it exists
            if (_currentCommandLink != null)
			{
                _currentCommandLink.SetState(ItemStateEnum.Normal);
                _bar.Invalidate(_currentCommandLink.Bounds);
            }

			// Update _currentCommandLink
            _currentCommandLink = cl;
            // Clearing the item in a popup reports the parent link as current, not null.
            if (cl == null && _bar.ParentBar != null)
            {
                _bar.OnCurrentLinkChanged(new CommandLinkEventArgs(_bar.ParentLink)); 
            }
            else
            {
                _bar.OnCurrentLinkChanged(new CommandLinkEventArgs(_currentCommandLink));

            }

			// if the link now specified is not null, then pop down all items which are not parents of
			// the link, and highlight that link.
			if (_currentCommandLink != null)
			{
                if (_bar is C1MainMenu || _bar is C1ToolBar)
                { 
                    // Keeps the open-submenu mode while moving across a main menu or toolbar, so
                    // hovering the next item opens its menu.
                    bool retainSubmenuFlag = _openSubmenu
                        || CalviNixStack.CurrentStack.Count > 1;

                    PopDownAllChildren();
                    
                    _openSubmenu = retainSubmenuFlag;
                }
				if (_currentCommandLink != null)
				{
					// Highlight the current link
					_currentCommandLink.SetState(ItemStateEnum.Hot);
                    _bar.Invalidate(_currentCommandLink.Bounds);
                    

					if (CalviNixStack.CurrentStack.IsEmpty)
                        _bar.PopUp(null,null);
                    
                    // open submenu if requested
                    if (_openSubmenu && _currentCommandLink.Command.IsParent)
					{
						// Bring up child menu and continue
						InvokeCommandLink(_currentCommandLink, InvokedBy.KeyDown);
					}

                    // On a toolbar, moving to an item with no submenu ends the open-submenu mode
                    // and unparks the bar.
                    if(_openSubmenu && !_currentCommandLink.Command.IsParent && _bar is C1ToolBar)
                    {
                        _openSubmenu = false;
                        _barIsParked = false;
                    }

					// Fire Select event.
					cl.Command.PerformSelect();
				}
			}
            
			// Fire "CurrentLinkChanged" event on C1Menu/C1Toolbar
            CurrentLinkChanged();
		}

		public void SetCurrentItem(int x, int y)
		{
			SetCurrentItem(CommandLinkAtPoint(x, y));
		}

		public CalviNixLink GetLinkWithControl(Control c)
		{
			foreach (CalviNixLink cl in _bar.VisibleLinks)
			{
				if (cl.NestedControl == c)
					return cl;
			}
			return null;
		}

		public void ShowTooltipWindow(CalviNixLink cl, bool isToolbar)
		{
			if (!_bar.ShowToolTips)
				return;

			if (TooltipForm.ActiveOwner != cl)
			{
				string toolTipText = null;
				if (cl != null)
				{
					CalviNix cmd = cl.Command;

					toolTipText = cl.ToolTipText;
					// use button's caption as tooltip
					if (isToolbar
						&& toolTipText.Length == 0
						&& cmd.ShowTextAsToolTip)
						toolTipText = cmd.Text;

					// append button's shortcut
					if (isToolbar
						&& cmd.ShowShortcut
						&& cmd.Shortcut != 0)
						toolTipText = String.Format(CultureInfo.CurrentCulture, Strings.CommandAndShortcutTooltipFmt
							, toolTipText, ShortcutHelper.GetCommandShortcutText(cmd));
				}
				TooltipForm.ShowTooltip(_bar, cl, toolTipText);
			}
		}

		protected virtual void CurrentLinkChanged()
		{ }
		#endregion Current Item

        public enum InvokedBy
		{
			MouseDown,
			MouseUp,
			KeyDown,
			Timer,
			// toolbar values
			ToolBarDropDownMouseDown, // Invokes a drop-down on a toolbar item
			ToolBarItemMouseUp, // Invokes the click event to command which is not drop-down, including toolbar items.
			Programmatically,
		}

		/// <summary>
		/// Returns the command holder of the control's top-level parent, and creates one only when
		/// that parent is a Form.
		/// </summary>
		public static CalviNixHolder ProvideHolder(Control c)
		{
			if (c == null)
				return null;

			Control t = MiscHelper.MasterParent(c);
			if (t == null)
				return null;

			CalviNixHolder ch = CalviNixHolder.CommandHolderByForm(t);
			if (ch == null && t is Form)
			{
				ch = CalviNixHolder.CreateCommandHolder(t);
			}
			return ch;
		}

		// Returns true if some CalviNix associated with this frame
		// has UI focus, ie there is some bar (in a child window or
		// a popup) working with Tab/Enter keys.
		public static bool AnyBarHasInputFocus()
		{
			CalviNixHolder getCmd = CalviNixHolder.GetFocusedHolder();
			if (getCmd != null)
			{
				foreach (object cmdOfAll in getCmd.Commands)
				{
					CalviNix cmd = (CalviNix)cmdOfAll;
					if (cmd.HasInputFocus)
						return true;
				}
			}
			return false;
		}
	}
}
