/*
 * A thread-level message filter that sees window messages before they are dispatched and uses them
 * to drive the command bars: keyboard shortcuts, menu activation by Alt or F10, mnemonics, context
 * menus and mouse clicks on bars. ProcessShortcutMessage works in two modes. When PopupStack is
 * empty it looks for shortcuts and context menus and opens the main menu. When popups are open it
 * moves through the top popup with the keyboard and closes the bars on clicks outside them. One
 * static instance is added to each thread's message loop through RegisterThreadFilter. The flag,
 * timers and control fields are static, so all registered threads share them. A true result
 * consumes the message.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using App.Util;

namespace C1.Win.CalviNix
{
    internal class ShortcutMessageFilter : IMessageFilter
    {
        #region Constants
        /// <summary>
        /// Win32 message codes that are compared with Message.Msg.
        /// </summary>
        const int WM_CONTEXTMENU = 0x007B;
        const int WM_NCLBUTTONDOWN = 0x00A1;
        const int WM_NCRBUTTONDOWN = 0x00A4;
        const int WM_NCRBUTTONUP = 0x00A5;
        const int WM_NCMBUTTONDOWN = 0x00A7;
        const int WM_KEYDOWN = 0x0100;
        const int WM_KEYUP = 0x0101;
        const int WM_SYSKEYDOWN = 0x0104;
        const int WM_SYSKEYUP = 0x0105;
        const int WM_LBUTTONDOWN = 0x0201;
        const int WM_RBUTTONDOWN = 0x0204;
        const int WM_RBUTTONUP = 0x0205;
        const int WM_MBUTTONDOWN = 0x0207;
        const int WM_THEMECHANGED = 0x031A;
        const int WM_THEMECHANGED_EX = 0x031B;
        const int EM_POSFROMCHAR = 0x00D6;

        /// <summary>
        /// Win32 virtual-key codes that are compared with WParam or passed to GetKeyState.
        /// </summary>
        const int VK_TAB = 0x09;
        const int VK_RETURN = 0x0D;
        const int VK_SHIFT = 0x10;
        const int VK_CONTROL = 0x11;
        const int VK_MENU = 0x12;
        const int VK_ESCAPE = 0x1B;
        const int VK_END = 0x23;
        const int VK_HOME = 0x24;
        const int VK_LEFT = 0x25;
        const int VK_UP = 0x26;
        const int VK_RIGHT = 0x27;
        const int VK_DOWN = 0x28;
        const int VK_LWIN = 0x5B;
        const int VK_RWIN = 0x5C;
        const int VK_F10 = 0x79;
        #endregion Constants

        #region Fields
        /// <summary>
        /// The one filter object that every registered thread adds to its message loop. The static
        /// constructor creates it.
        /// </summary>
        static ShortcutMessageFilter instance = null;
        static ArrayList filteredThreads = new ArrayList(); // holds Threads - that's how we add MessageFilter only
        // for current thread (or in other words process separate MessageFilter's for every thread)
        /// <summary>
        /// Set to true when ALT (or F10) is pressed alone;
        /// the following key-up then activates the main menu.
        /// </summary>
		static bool altPressed= false;
        /// <summary>
        /// hangTicks holds PopupStack.LastUpdateTicks as it was when hangTimer started, so the tick
        /// handler can tell whether the popups changed while it waited.
        /// </summary>
        static GuardedTimer hangTimer = null;
        static long hangTicks = 0;

        /// <summary>
        /// rightButtonTimer polls every 50 ms until the right button is released. It then shows the
        /// context menu for rightButtonControl, the control that received WM_RBUTTONDOWN.
        /// </summary>
        static GuardedTimer rightButtonTimer = null;
        static Control rightButtonControl = null;

        static byte[] keyState = new byte[256]; // for ToUnicodeEx()
        #endregion Fields

		#region Overriden methods
		/// <summary>
		/// Returning true stops Windows Forms from dispatching the message to its target window.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			return ProcessShortcutMessage(ref m);
		}
		#endregion Overriden methods

		#region Add/Remove filter
        /// <summary>
        /// Adds the shared instance to the calling thread's message loop. The Contains check makes
        /// repeated calls from the same thread add it only once.
        /// </summary>
        public static void RegisterThreadFilter()
        {
            Thread th = Thread.CurrentThread;
            if (!filteredThreads.Contains(th))
            {
                Application.AddMessageFilter(instance);
                filteredThreads.Add(th);
            }
        }

        /// <summary>
        /// Removes the filter only if this thread registered it, so an unmatched call does nothing.
        /// </summary>
        public static void UnregisterThreadFilter()
        {
            Thread th = Thread.CurrentThread;
            if (filteredThreads.Contains(th))
            {
                filteredThreads.Remove(th);
                Application.RemoveMessageFilter(instance);
            }
        }

        /// <summary>
        /// The static constructor runs before any static member is used, so instance and both
        /// timers exist before RegisterThreadFilter or ProcessShortcutMessage can run.
        /// </summary>
        static ShortcutMessageFilter()
        {
            instance = new ShortcutMessageFilter();

            bpsInit();
        }

        /// <summary>
        /// Creates both timers and wires them to their handlers. hangTimer fires after 100 ms and
        /// rightButtonTimer after 50 ms.
        /// </summary>
        static void bpsInit()
        {
            hangTimer = new GuardedTimer();
            hangTimer.Interval = 100;
            hangTimer.Tick += new EventHandler(OnHangTimerTick);

            rightButtonTimer = new GuardedTimer();
            rightButtonTimer.Interval = 50;
            rightButtonTimer.Tick += new EventHandler(OnRightButtonTimerTick);
        }
        #endregion Add/Remove filter

        #region Timers
        /// <summary>
        /// A one-shot check that runs after a click while the top popup has a focused link. It
        /// stops itself first. It does nothing if the popups have closed or changed since the
        /// click. For example, hangTicks 500 against LastUpdateTicks 520 makes it return early.
        /// Otherwise it closes all bars once the focused link has lost focus.
        /// </summary>
        static void OnHangTimerTick(object sender, EventArgs e)
        {
            hangTimer.Stop();
            // popups changed since the timer was started
            if (PopupStack.Instance.IsEmpty || PopupStack.Instance.LastUpdateTicks > hangTicks)
                return;
            IBarHost bar = PopupStack.Instance.TopPopup;
            if (!bar.BarAddIn.HasFocusedLink)
                CommandBarController.CloseAllBars(false);
            hangTicks = 0;
        }

        /// <summary>
        /// Keeps polling while the right button is held down. Once the button is up it shows the
        /// menu at the cursor, in client coordinates. Any exception is swallowed, and
        /// rightButtonControl is cleared so the menu is shown only once.
        /// </summary>
        static void OnRightButtonTimerTick(object sender, EventArgs e)
        {
            if ((Control.MouseButtons & MouseButtons.Right) == 0)
            {
                rightButtonTimer.Stop();
                if (rightButtonControl != null)
                {
                    try
                    {
                        ShowContextMenu(rightButtonControl, rightButtonControl.PointToClient(Cursor.Position));
                    }
                    catch
                    {}
                    rightButtonControl = null;
                }
            }
        }
        #endregion Timers

        #region Keyboard
        /// <summary>
        /// WParam holds the virtual key and bits 16–23 of LParam hold the scan code. For example,
        /// LParam 0x001E0001 gives scan code 0x1E. The key is translated with the calling thread's
        /// keyboard layout. Only a result of exactly one character is returned. Dead keys and
        /// results of several characters give '\0'.
        /// </summary>
        internal static char GetCharFromMessage(ref Message m)
        {
            StringBuilder sb = new StringBuilder(8);
            int len = NativeMethods.ToUnicodeEx((uint)(int)m.WParam, (uint)(((int)m.LParam & 0xff0000) >> 16)
                , keyState, sb, 8, 0, NativeMethods.GetKeyboardLayout(IntPtr.Zero));
            if (len == 1)
                return sb.ToString()[0];
            return '\0';
        }
        #endregion Keyboard

        /// <summary>
        /// The dispatcher behind PreFilterMessage. It returns true only when the message was
        /// handled and must not reach its window. When popups are open and FilterSuppressed is set,
        /// every message passes through unhandled.
        /// </summary>
        public static bool ProcessShortcutMessage(ref Message m)
        {
            // return 'true' if message is handled
            bool handled = false;
            Control c = null;
			
            if (PopupStack.Instance.IsEmpty)
            {
                switch (m.Msg)
                {
                    case WM_CONTEXTMENU:
                    {
                        // Stopping the timer keeps the pending right-button path from showing the
                        // same menu a second time.
                        rightButtonTimer.Stop();
                        // For WM_CONTEXTMENU, WParam holds the handle of the window the menu was
                        // asked for, not the handle the message came to.
                        c = Control.FromHandle(m.WParam);
                        if (c != null)
                        {
                            // LParam holds screen coordinates. A menu opened from the keyboard
                            // packs 0xFFFFFFFF, which PointFromLParam reads as (-1, -1).
                            Point p = PointFromLParam(m.LParam);
                            // menu invoked from the keyboard has no position
                            if (p.X < 0 && p.Y < 0)
                                p = GetContextMenuPoint(c);
                            else
                                p = c.PointToClient(p);
                            handled = ShowContextMenu(c, p);
                        }
                        break;
                    }

                    // LParam of a non-client mouse message is in screen coordinates, so it is
                    // converted to the control's client coordinates before the menu is shown.
                    case WM_NCRBUTTONUP:
                    {
                        rightButtonTimer.Stop();
                        c = Control.FromHandle(m.HWnd);
                        if (c != null)
                        {
                            Point p = PointFromLParam(m.LParam);
                            p = c.PointToClient(p);
                            handled = ShowContextMenu(c, p);
                        }
                        break;
                    }

                    // With no popup open, Alt alone only sets altPressed, so that the following
                    // WM_SYSKEYUP opens the main menu. Any other key clears the flag first.
                    case WM_SYSKEYDOWN:
                    {
                        int key = (int)m.WParam;
                        if (key == VK_MENU)
                        {
                            altPressed = true;
                            break;
                        }
                        if (key == VK_F10)
                        {
                            bool isShift, isCtrl, isAlt;
                            GetModifierKeys(out isAlt, out isCtrl, out isShift);
                            // Alt+F10 and Ctrl+F10 are treated as shortcuts. Shift+F10 opens the
                            // context menu at the caret or at the control's centre. Plain F10 runs
                            // a command bound to F10 if there is one, and otherwise acts like a
                            // lone Alt.
                            if (isAlt || isCtrl)
                            {
                                InvokeShortcut(m);
                                break;
                            }
                            if (isShift)
                            {
                                c = Control.FromHandle(m.HWnd);
                                if (c != null)
                                    handled = ShowContextMenu(c, GetContextMenuPoint(c));
                                break;
                            }
                            CalviNix cmd = FindShortcutCommand(m);
                            if (cmd != null)
                            {
                                InvokeCommand(cmd);
                                break;
                            }
                            altPressed = true;
                            break;
                        }
                        // The remaining system keys are tried in order: a main-menu mnemonic, then
                        // a shortcut command, then a docking-tab mnemonic. The first one that
                        // succeeds consumes the key. For example, Alt+F opens the menu item with
                        // mnemonic F before an AltF command is looked for.
                        altPressed = false;
                        IBarHost menu = FindMainMenu();
                        char mnemonic = GetCharFromMessage(ref m);
                        if (menu != null && menu.BarAddIn.ProcessMnemonic(mnemonic))
                        {
                            menu.BarAddIn.LockSelection();
                            handled = true;
                        }
                        if (!handled && InvokeShortcut(m))
                            handled = true;
                        if (!handled && C1DockingTab.ActivateMnemonicTab(mnemonic))
                            handled = true;
                        break;
                    }

                    // Acts only when altPressed is still set, meaning Alt or F10 went down and
                    // came up with no other key between. It then selects the main menu's first
                    // link, or nothing if the menu has no links yet.
                    case WM_SYSKEYUP:
                    {
                        if (!altPressed)
                            break;
                        altPressed = false;
                        IBarHost bar = FindMainMenu();
                        if (bar != null)
                        {
                            // as commands get appended after they are ToolClicked we have to ensure
                            // we do not try to clear in empty group CommandLinks
                            bar.BarAddIn.SetSelectedLink(bar.CommandLinks.Count > 0 ? bar.CommandLinks[0] : null);
                            bar.BarAddIn.LockSelection();
                            handled = true;
                        }
                        break;
                    }

					case WM_KEYDOWN:
                        // Any ordinary key cancels a pending Alt activation before the key is
                        // tried as a shortcut.
                        altPressed = false;
                        handled = InvokeShortcut(m);
                        break;

                    case WM_KEYUP:
                        altPressed = false;
                        break;

                    case WM_LBUTTONDOWN:
                        // While the controller is suspended, clicks are routed by hand. The first
                        // toolbar of the command holder that contains the cursor gets a MouseDown
                        // in its own coordinates, and the click is consumed.
                        if (CommandBarController.Suspended)
                        {
                            CalviNixHolder holder = FindCommandHolder();
                            if (holder == null)
                                break;

                            ArrayList arr = new ArrayList();
                            holder.CollectToolBars(arr);

                            Point pt = Cursor.Position;
                            foreach (IBarHost bar in arr)
                            {
                                if (bar.HitTest(pt))
                                {
                                    pt = bar.BarAddIn.TranslatePoint(pt.X, pt.Y); // transform point
                                    MouseEventArgs me = new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0);
                                    bar.BarAddIn.OnMouseDown(me);
                                    handled = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Selects the link under the cursor and consumes the click, as the
                            // other versions of this filter do.
                            IBarHost bar = FindBarAt(Cursor.Position);
                            // With no bar under the cursor the click passes on to its window. On a
                            // bar it is consumed even when there is no link at that point.
                            if (bar == null)
                                break;
                            CalviNixLink link = bar.BarAddIn.GetLinkAtScreenPoint(Cursor.Position);
                            bar.BarAddIn.SelectedLink = link;
                            if (link != null)
                                bar.BarAddIn.LockSelection();
                            handled = true;
                        }
                        break;
                    
                    case WM_RBUTTONDOWN:
                        // The menu is not shown on button-down. The timer shows it once the button
                        // is released, unless WM_RBUTTONUP comes first and stops the timer.
                        rightButtonControl = Control.FromHandle(m.HWnd);
                        rightButtonTimer.Start();
                        break;

                    case WM_RBUTTONUP:
                        rightButtonTimer.Stop();
                        c = Control.FromHandle(m.HWnd);
                        // WM_RBUTTONUP carries client coordinates, so the point is passed on
                        // without conversion.
                        if (c != null)
                            handled = ShowContextMenu(c, PointFromLParam(m.LParam));
                        break;

                    case WM_THEMECHANGED:
                    case WM_THEMECHANGED_EX:
                        // Themes are refreshed, but handled stays false so the target window still
                        // gets the theme message.
                        CalviNixHolder.RefreshAllThemes();
                        handled = false;
                        break;
                    default:
                        break;
                }
            }
            else if (!FilterSuppressed)
            {
                // active toolbar
                IBarHost root = PopupStack.Instance.RootPopup;
                // acting toolbar
                IBarHost acting = PopupStack.Instance.TopPopup;
                // expanded means the top popup's selection is locked, which is keyboard navigation
                // mode. hanged means its selected link holds the focus. Only then is the link's
                // command cast to CalviNixControl to read AcceptsReturn.
                bool expanded = acting.BarAddIn.IsSelectionLocked;
                bool hanged = acting.BarAddIn.HasFocusedLink;
                bool acceptsReturn = false;
                if (hanged)
                    acceptsReturn = ((CalviNixControl)acting.BarAddIn.SelectedLink.Command).AcceptsReturn;
				
                switch (m.Msg)
                {
                    case WM_CONTEXTMENU:
                        // While popups are open, context-menu requests are swallowed.
                        handled = true;
                        break;

                    case WM_NCLBUTTONDOWN:
                    case WM_NCRBUTTONDOWN:
                    case WM_NCMBUTTONDOWN:
                    case WM_MBUTTONDOWN:
                        // Non-client clicks and middle clicks close every bar but are still passed
                        // on, because handled stays false.
                        CommandBarController.CloseAllBars(false);
                        break;

					case WM_SYSKEYDOWN:
                    {
                        // This branch always clears altPressed, so the WM_SYSKEYUP case below can
                        // only act on a flag set while no popup was open.
                        altPressed = false;
                        int key = (int)m.WParam;
                        if (key == VK_MENU)
                        {
                            // A lone Alt closes all bars unless a link holds the focus, in which
                            // case the key is left alone.
                            if (hanged)
                                break;
                            CommandBarController.CloseAllBars(true);
                        }
                        else if (key == VK_F10)
                        {
                            bool isShift, isCtrl, isAlt;
                            GetModifierKeys(out isAlt, out isCtrl, out isShift);
                            if (isAlt || isCtrl || isShift)
                            {
                                // F10 with any modifier runs a shortcut only when a single popup
                                // is open. F10 alone closes everything. Either way the key is
                                // consumed.
                                if (PopupStack.Instance.Count == 1)
                                    InvokeShortcut(m);
                            }
                            else
                                CommandBarController.CloseAllBars(true);
                            handled = true;
                        }
						else if (!hanged)
                            handled = acting.BarAddIn.ProcessMnemonic(GetCharFromMessage(ref m));
						break;
                    }
						
                    case WM_SYSKEYUP:
                    {
                        if (!altPressed)
                            break;
                        altPressed = false;
                        // The bars are closed first, and then the main menu's first link is
                        // selected. The message is consumed whether or not a main menu exists.
                        CommandBarController.CloseAllBars(true);
                        IBarHost ctbh = FindMainMenu();
                        if (ctbh != null)
                		{
                            // as commands get appended after they are ToolClicked we have to ensure
                            // we do not try to clear in empty group CommandLinks
                            ctbh.BarAddIn.SetSelectedLink(ctbh.CommandLinks.Count > 0 ? ctbh.CommandLinks[0] : null);
                    	}

                        handled = true;
                        break;
                    }

                    case WM_KEYDOWN:
                        altPressed = false;
                        // Outside keyboard navigation mode, a key press can only be a shortcut.
                        if (!expanded)
                        {
                            handled = InvokeShortcut(m);
                            break;
                        }
                        switch ((int)m.WParam)
                        {
                            // One can navigate the toolbar by cursor keys
                            // Hanging toolbar only allows expanding by pressing Enter
                            case VK_LEFT:
                                // While a link holds the focus, arrow, Home and End keys fall
                                // through unhandled so the focused control can use them.
                                if (!hanged)
                                {
                                    acting.BarAddIn.MoveNextOutward();
                                    handled = true;
                                }
                                break;
                            case VK_RIGHT:
                                if (!hanged)
                                {
                                    acting.BarAddIn.MovePreviousInward();
                                    handled = true;
                                }
                                break;
                            case VK_UP:
                                if (!hanged)
                                {
                                    acting.BarAddIn.MoveNext();
                                    handled = true;
                                }
                                break;
                            case VK_DOWN:
                                if (!hanged)
                                {
                                    acting.BarAddIn.MovePrevious();
                                    handled = true;
                                }
                                break;
                            case VK_HOME:
                                if (!hanged)
                                {
                                    acting.BarAddIn.ResetToFirstLink();
                                    handled = true;
                                }
                                break;
                            case VK_END:
                                if (!hanged)
                                {
                                    acting.BarAddIn.SelectLastLink();
                                    handled = true;
                                }
                                break;
                            case VK_TAB:
                                // A set high bit (0x8000) from GetKeyState means Shift is down, so
                                // Shift+Tab focuses the last link and Tab focuses the first.
                                if ((NativeMethods.GetKeyState(VK_SHIFT) & 0x8000) == 0)
                                    acting.BarAddIn.FocusFirstLink();
                                else
                                    acting.BarAddIn.FocusLastLink();
                                handled = true;
                                break;
                            case VK_ESCAPE:
                                // Escape closes from the root popup, not only the top one.
                                root.BarAddIn.CloseBar(true);
                                handled = true;
                                break;
                            case VK_LWIN:
                            case VK_RWIN:
                                // The Windows keys close every bar but are not consumed, so the
                                // system still sees them.
                                CommandBarController.CloseAllBars(true);
                                break;
                            case VK_RETURN:
                                // Enter runs the current link unless the focused control accepts
                                // Return, in which case the key goes to that control.
                                if (!hanged || !acceptsReturn)
                                {
                                    acting.BarAddIn.InvokeCurrentLink();
                                    handled = true;
                                }
                                break;
                            default:
                                if (hanged)
                                    break;
                                // Any other key is tried as a mnemonic and consumed even when
                                // ProcessMnemonic finds no match.
                                acting.BarAddIn.ProcessMnemonic(GetCharFromMessage(ref m));
                                handled = true;
                                break;
                        }
                        break;

                    case WM_KEYUP:
                        altPressed = false;
                        // Key-ups are consumed in the same mode in which their key-downs were
                        // consumed.
                        handled = expanded && !hanged;
                        break;
                    
                    case WM_LBUTTONDOWN:
                    {
                        // A click while a link holds the focus is passed on to its window. The
                        // popup state is recorded and hangTimer starts, so the bars are closed
                        // about 100 ms later if the focus has left the link.
                        if (hanged && !CommandBarController.Suspended)
                        {
                            hangTicks = PopupStack.Instance.LastUpdateTicks;
                            hangTimer.Start();
                            break;
                        }

                        IBarHost bar = FindBarAt(Cursor.Position);
                        if (bar == null)
                        {
                            // A click outside every bar closes them all and still reaches its
                            // window.
                            CommandBarController.CloseAllBars(false);
                            break;
                        }

                        if (CommandBarController.Suspended)
                        {
                            Point p = bar.BarAddIn.TranslatePoint(Cursor.Position.X, Cursor.Position.Y); // transform point
                            MouseEventArgs me = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
                            bar.BarAddIn.OnMouseDown(me);
                            handled = true;
                        }
                        break;
                    }
                    
                    case WM_RBUTTONDOWN:
                    {
                        bool showOnSite = true;
						// The bars stay open only when the right click lands on a link whose
						// command has its own C1ContextMenu. The menu itself is shown on release
						// through rightButtonTimer.
						IBarHost bar1 = FindBarAt(Cursor.Position);
						if(bar1 != null)
						{
							CalviNixLink link = bar1.BarAddIn.GetLinkAtScreenPoint(Cursor.Position);
							if (link != null && link.Command.C1ContextMenu != null)
								showOnSite = false;
						}
                        if (showOnSite)
                            CommandBarController.CloseAllBars(false);
                        rightButtonControl = Control.FromHandle(m.HWnd);
                        rightButtonTimer.Start();
                        break;
                    }
					
					case WM_THEMECHANGED:
                    case WM_THEMECHANGED_EX:
                        CalviNixHolder.RefreshAllThemes();
                        handled = false;
                        break;
				}
            }

            return handled;
        }
        #region Helpers
        /// <summary>
        /// Asks the holder of the targeted form first and then each holder further up the MDI
        /// parents. The first holder that shows a menu stops the search.
        /// </summary>
        static bool ShowContextMenu(Control c, Point p)
        {
            for (CalviNixHolder ch = FindCommandHolder(); ch != null; ch = NextParentHolder(ch))
            {
                if (ch.ShowContextMenuFor(c, p))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Popups are tested first, from index Count-1 down to 0. Then the toolbars docked on the
        /// active form are tested, skipping controls that are not IBarHost. Returns null when
        /// nothing contains the point.
        /// </summary>
        static IBarHost FindBarAt(Point pt)
        {
            PopupStack stack = PopupStack.Instance;
            // open popups, topmost first
			for (int i = stack.Count - 1; i >= 0; i--)
			{
				IBarHost bar = stack[i];
				if (bar.HitTest(pt))
					return bar;
			}
			
			// then the toolbars of the active form
			App.Util.C1Stack za = new App.Util.C1Stack();
			za.AddRange(CalviNixDock.GetToolBars(Form.ActiveForm));
			foreach (Control c in za)
			{
				if (c is IBarHost && ((IBarHost)c).HitTest(pt))
					return (IBarHost)c;
			}
			return null;
        }

        /// <summary>
        /// Returns the first visible main menu along the holder chain that starts at
        /// FindMainMenuHolder.
        /// </summary>
        static IBarHost FindMainMenu()
        {
            for (CalviNixHolder ch = FindMainMenuHolder(); ch != null; ch = NextParentHolder(ch))
            {
                if (ch.MainMenu != null && ch.MainMenu.Visible)
                    return ch.MainMenu;
            }
            return null;
        }

        /// <summary>
        /// An active MDI child is preferred over its frame. With no active form, the active holder
        /// and then the focused holder are used. A modeless owned form without its own holder uses
        /// its owner's holder, but a modal dialog does not.
        /// </summary>
        static CalviNixHolder FindCommandHolder() // gets holder for current Form targeted by key/mouse
		{
            Form frm = Form.ActiveForm;
            if (frm != null && frm.ActiveMdiChild != null)
                frm = frm.ActiveMdiChild;
            if (frm == null)
            {
                if (CalviNixHolder.ActiveHolder != null)
                    return CalviNixHolder.ActiveHolder;
                return CalviNixHolder.FindFocusedHolder();
            }

            CalviNixHolder ch = FindHolderForForm(frm);
            if (ch == null && frm.Owner != null && !frm.Modal)
                return FindHolderForForm(frm.Owner);
            return ch;
        }

        /// <summary>
        /// Returns the form's own holder, or else the holder of the nearest MDI parent that has
        /// one, or null.
        /// </summary>
        static CalviNixHolder FindHolderForForm(Form frm) // helper for the above
        {
            CalviNixHolder ch = null;

            if (frm != null)
                ch = CalviNixHolder.CommandHolderByForm(frm);
            if (ch != null)
                return ch;

            // MDI children
			while (frm != null)
			{
				Form p = frm.MdiParent;
				if (p != null)
				{
					ch = CalviNixHolder.CommandHolderByForm(p);
					if (ch != null)
						return ch;
				}
				frm = p;
			}
			return null;
        }
        /// <summary>
        /// An MDI child keeps its own holder only if its main menu cannot merge and the child
        /// contains the focus. Otherwise the nearest MDI parent's holder is used. Other forms climb
        /// the Owner chain until a holder is found or a modal form is reached.
        /// </summary>
        static CalviNixHolder FindMainMenuHolder()
        {
            Form frm = Form.ActiveForm;
            if (frm != null && frm.ActiveMdiChild != null)
                frm = frm.ActiveMdiChild;
            if (frm == null)
                return CalviNixHolder.ActiveHolder;

            CalviNixHolder ch = CalviNixHolder.CommandHolderByForm(frm);
            if (frm.IsMdiChild)
            {
                if (ch != null && ch.MainMenu != null &&
                    !ch.MainMenu.CanMerge && frm.ContainsFocus)
                    return ch;

                while (frm != null)
                {
                    Form p = frm.MdiParent;
                    if (p != null)
                    {
                        ch = CalviNixHolder.CommandHolderByForm(p);
                        if (ch != null)
                            return ch;
                    }
                    frm = p;
                }
                return null;
            }

            while (ch == null && !frm.Modal)
            {
                frm = frm.Owner;
                if (frm == null)
                    break;
                ch = CalviNixHolder.CommandHolderByForm(frm);
            }
            return ch;
        }

        /// <summary>
        /// The holder's own form is skipped, because the loop moves to MdiParent before each
        /// lookup. Returns null if Owner is not a Form or no MDI parent has a holder.
        /// </summary>
        static CalviNixHolder NextParentHolder(CalviNixHolder ch)
        {
            Form frm = ch.Owner as Form;
            while (frm != null)
            {
                frm = frm.MdiParent;
                if (frm != null)
                {
                    ch = CalviNixHolder.CommandHolderByForm(frm);
                    if (ch != null)
                        return ch;
                }
            }
            return null;
        }

        /// <summary>
        /// GetKeyState gives the key state as it was when the current message was queued, and the
        /// high bit (0x8000) means the key was down.
        /// </summary>
        static void GetModifierKeys(out bool isAlt, out bool isCtrl, out bool isShift)
        {
            isAlt = (NativeMethods.GetKeyState(VK_MENU) & 0x8000) != 0;
            isCtrl = (NativeMethods.GetKeyState(VK_CONTROL) & 0x8000) != 0;
            isShift = (NativeMethods.GetKeyState(VK_SHIFT) & 0x8000) != 0;
        }

        /// <summary>
        /// Example: Ctrl+S arrives with WParam 0x53, which gives "S", then "CtrlS", then
        /// Shortcut.CtrlS. That shortcut is then looked up from the targeted holder outward. Keys
        /// that cannot form a Shortcut give null.
        /// </summary>
        static CalviNix FindShortcutCommand(Message m)
        {
            bool isAlt, isCtrl, isShift;
            GetModifierKeys(out isAlt, out isCtrl, out isShift);

            Shortcut shcut = ShortcutHelper.ParseShortcut((int)m.WParam, isAlt, isCtrl, isShift);
            if (shcut == Shortcut.None)
                return null;

            for (CalviNixHolder ch = FindCommandHolder(); ch != null; ch = NextParentHolder(ch))
            {
                CalviNix cmd = ch.FindCommand(shcut);
                if (cmd != null)
                    return cmd;
            }
            return null;
        }

        /// <summary>
        /// Returns true only when a command was found and invoked.
        /// </summary>
        static bool InvokeShortcut(Message m)
        {
            return InvokeCommand(FindShortcutCommand(m));
        }

        static bool InvokeCommand(CalviNix cmd)
        {
            if (cmd != null)
            {
                // The command is invoked with ClickSourceEnum.Shortcut as the source and nulls for
                // the other click arguments.
                cmd.Invoke(new ClickEventArgs(ClickSourceEnum.Shortcut, null, null));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds where a menu opened from the keyboard should appear, in client coordinates. Text
        /// boxes use the caret character's position lowered by one line of text. If that position
        /// is negative, or the control is not a text box, the centre is used. For example, a
        /// 200×100 control gives (100, 50).
        /// </summary>
        static Point GetContextMenuPoint(Control c)
        {
            Point pt;

            if (c is TextBoxBase)
            {
                // caret position in richtextboxes is likely not to be at the start
                TextBoxBase tb = c as TextBoxBase;
                int offset = tb.SelectionStart;
                // EM_POSFROMCHAR returns the character's top-left corner packed like an LParam.
                int val = NativeMethods.SendMessage(tb.Handle, EM_POSFROMCHAR, offset, 0);
                pt = PointFromLParam((IntPtr)val);
                if (pt.Y >= 0)
                    pt.Y += GetFontHeight(tb);
                else
                    pt = new Point(c.Width / 2, c.Height / 2);
            }
            else
                pt = new Point(c.Width / 2, c.Height / 2);

            return pt;
        }

        /// <summary>
        /// SelectionFont is tried before Font so that a RichTextBox uses the font at the caret. If
        /// neither property exists or holds a Font, the result is 0.
        /// </summary>
        static int GetFontHeight(Control c)
        {
            // use reflection to get control font property
            // to be able to calc correct TextBox caret posisions regardless of control type
            // e.g. RichTextBox.
            Type type = c.GetType();
            System.Reflection.PropertyInfo pi = type.GetProperty("SelectionFont");
            if (pi == null)
                pi = type.GetProperty("Font");
            if (pi == null)
                return 0;
            Font font = pi.GetValue(c, null) as Font;
            if (font == null)
                return 0;
            return font.Height;
        }

        internal static Point PointFromLParam(IntPtr value)
        {
            // The low word is X and the high word is Y, each cast to short to keep its sign. For
            // example, 0x00320064 gives (100, 50) and 0xFFFFFFFF gives (-1, -1).
            return new Point((short)((int)value & 0xFFFF), (short)((int)value >> 0x10));
        }
        #endregion Helpers

		#region Properties
		/// <summary>
		/// When set, every message that arrives while popups are open passes through unhandled.
		/// Handling with no popups open does not change.
		/// </summary>
		internal static bool FilterSuppressed
		{
			set
			{
				filterSuppressed = value;
			}
			get
			{
				return filterSuppressed;
			}
		}
		#endregion Properties

        static bool filterSuppressed = false;
    }
}
