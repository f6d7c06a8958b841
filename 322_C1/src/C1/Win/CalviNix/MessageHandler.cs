/*
 * Intercepts messages from the WinForms message loop on threads that called Install, and routes
 * keyboard and mouse input to the command bars and menus before normal dispatch. HandleMessage
 * works in one of two modes. When CalviNixStack.CurrentStack is empty, it tracks the Alt key so it
 * can park on the main menu, resolves shortcut keys through the chain of command holders, and
 * opens context menus. When bars are popped up, it drives keyboard navigation on the top bar and
 * pops bars down on clicks elsewhere. State shared between messages lives in static fields: the
 * Alt-down flag, the pending right-click control, and two timers that defer popping down and
 * showing a context menu. Command holders are found from the active form, following MDI parents
 * and owners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ThreadState = System.Threading.ThreadState;
using System.Reflection;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Application.AddMessageFilter receives the one instance created in the static constructor.
    /// Every other member is static, so all installed threads share the same flags, timers and
    /// buffer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MessageHandler : IMessageFilter
    {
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
        const int WM_THEMECHANGED_EXT = 0x031B;
        const int EM_POSFROMCHAR = 0x00D6;

        static MessageHandler _messageHandler = null;
        
        /// <summary>
        /// Threads on which the filter has been added. Install and Uninstall check it so the filter
        /// is added at most once per thread and removed only where it was added.
        /// </summary>
        static ArrayList _installedOn = new ArrayList();

        /// <summary>
        /// Set by a lone Alt press, or by a bare F10 that matches no shortcut, while no bars are
        /// open. The next WM_SYSKEYUP consumes it to park on the main menu. Any other key message
        /// clears it, so Alt+letter combinations never park.
        /// </summary>
        static bool _altKeyWasDown = false;
        /// <summary>
        /// One-shot 100 ms delay, started by a left click while a control hosted in the top bar has
        /// focus. The pop-down then happens only after the click has been dispatched.
        /// </summary>
        static GuardedTimer _popDownTimer = null;
        /// <summary>
        /// Stack timestamp captured when _popDownTimer starts. The tick pops down only if the
        /// stack's LastTimestamp has not moved past it, and it is reset to zero after a pop-down
        /// check runs.
        /// </summary>
        static long _ignoreSetStack = 0;
        /// <summary>
        /// Polls every 50 ms after a right button press and shows the context menu once the right
        /// button is no longer held.
        /// </summary>
        static GuardedTimer _popUpTimer = null;
        /// <summary>
        /// Control under the last right button press, used by _popUpTimer_Tick and cleared after
        /// its menu attempt.
        /// </summary>
        static Control _potentialContextMenuControl = null;
        /// <summary>
        /// Reused 256-entry key-state buffer, one byte per virtual key, that GetCharFromMessage
        /// hands to ToUnicodeEx.
        /// </summary>
        static byte[] _keyStateBuf = new byte[256];
        /// <summary>
        /// Backs NoMenuNavigation. While true, HandleMessage ignores every message as long as bars
        /// are popped up.
        /// </summary>
        static bool _noMenuNavigation = false;

        /// <summary>
        /// Adds the shared filter for the calling thread only. A second call on the same thread
        /// does nothing, so one Uninstall call undoes any number of Install calls.
        /// </summary>
        public static void Install()
        {
            Thread thrd = Thread.CurrentThread;

            if (!_installedOn.Contains(thrd))
            {
                Application.AddMessageFilter(_messageHandler);
                _installedOn.Add(thrd);
            }
        }
        /// <summary>
        /// Does nothing on a thread that never installed the filter, so
        /// Application.RemoveMessageFilter is called only for filters that were added.
        /// </summary>
        public static void Uninstall()
        {
            Thread thrd = Thread.CurrentThread;

            if (_installedOn.Contains(thrd))
            {
                _installedOn.Remove(thrd);
                Application.RemoveMessageFilter(_messageHandler);
            }
        }

        /// <summary>
        /// Runs before any static member is used, so Install never passes a null filter and both
        /// timers have their Tick handlers before HandleMessage can start them.
        /// </summary>
        static MessageHandler()
        {
            _messageHandler = new MessageHandler();

            _popDownTimer = new GuardedTimer();
            _popDownTimer.Interval = 100;
            _popDownTimer.Tick += new EventHandler(_popDownTimer_Tick);

            _popUpTimer = new GuardedTimer();
            _popUpTimer.Interval = (int)50;
            _popUpTimer.Tick += new EventHandler(_popUpTimer_Tick);
        }
        /// <summary>
        /// Stops itself first, so each Start yields at most one check.
        /// </summary>
        static void _popDownTimer_Tick(object sender, EventArgs e)
        {
            _popDownTimer.Stop();

            // The click may have opened a bar, which raises LastTimestamp. For example, if the
            // captured value was 5 and the stack now reports 7, the new bar is kept open, and an
            // empty stack needs nothing closed.
            if (CalviNixStack.CurrentStack.IsEmpty || CalviNixStack.CurrentStack.LastTimestamp > _ignoreSetStack)
            {
                return;
            }

            // If the clicked spot was inside the hosted control, it still has input focus and the
            // bars stay open.
            if (!CalviNixStack.CurrentStack.Top.BarAddIn.CurrentLinkHasInputFocus)
            {
                BarAddIn.PopDownAll(false);
            }

            _ignoreSetStack = 0;
        }
        /// <summary>
        /// Keeps polling while the right button is held. The first tick after release stops the
        /// timer and shows the menu at the cursor, converted to the captured control's client
        /// coordinates.
        /// </summary>
        static void _popUpTimer_Tick(object sender, EventArgs e)
        {
            if ((Control.MouseButtons & MouseButtons.Right) == 0)
            {
                _popUpTimer.Stop();
                if (_potentialContextMenuControl != null)
                {
                    try
                    {
                        // Any exception from locating or showing the menu is discarded. The
                        // pending control is cleared either way, so a later release cannot show
                        // the same menu twice.
                        PopupContextMenu(_potentialContextMenuControl, _potentialContextMenuControl.PointToClient(Cursor.Position));
                    }
                    catch (Exception)
                    {
                    }
                    _potentialContextMenuControl = null;
                }
            }
        }

        /// <summary>
        /// Returning true consumes the message. Exceptions are reported through
        /// Application.OnThreadException and the message is passed on, rather than the exception
        /// propagating out of the message loop.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            try
            {
                return HandleMessage(ref m);
            }
            catch (Exception ex)
            {
                Application.OnThreadException(ex);
                return false;
            }
        }

        /// <summary>
        /// Gets the current translated character from Windows
        /// </summary>
        /// <param name="m">Windows message</param>
        /// <returns></returns>
        internal static char GetCharFromMessage(ref Message m)
        {
            // Holds up to 8 characters, matching the buffer size passed to ToUnicodeEx.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(8);
            // The virtual key comes from wParam and the scan code from lParam bits 16–23 (for
            // example, lParam 0x001E0001 gives scan code 0x1E), using the current thread's
            // keyboard layout. A result other than exactly one character, such as a dead key or a
            // multi-character result, yields '\0'.
            if (Win32.ToUnicodeEx((uint)(int)m.WParam, (uint)(((int)m.LParam & 0x00ff0000) >> 16), _keyStateBuf, sb, 8, 0, Win32.GetKeyboardLayout(IntPtr.Zero)) == 1)
            {
                return sb.ToString()[0];
            }
            else
            {
                return '\0';
            }
        }

        /// <summary>
        /// Returns true when the message must not be dispatched further. The main menu is resolved
        /// first, for every message. The method then branches on whether any bar is popped up; with
        /// bars up and NoMenuNavigation set, it returns false for everything.
        /// </summary>
        public static bool HandleMessage(ref Message m)
        {
            bool handled = false;
            Control ctrlFromWnd;
            PreviewKeyDownEventArgs e;
            KeyEventArgs e2;

            // Null when no command holder in the chain has a visible main menu. Every use below
            // either checks for null or goes through rtopIsMainMenu.
            C1MainMenu rmenu = GetMenu();

            if (CalviNixStack.CurrentStack.IsEmpty)
            {
                // let the owner form/dock get it
                switch (m.Msg)
                {
                    // With no bars open, WM_SYSKEYDOWN arrives for a lone Alt, for F10, and for
                    // Alt combined with another key.
                    case WM_SYSKEYDOWN:
                        // A lone Alt only records state. Whether to park on the menu is decided at
                        // key-up, so that an Alt+letter in between, which clears the flag, cancels
                        // it.
                        if ((int)m.WParam == (int)System.Windows.Forms.Keys.Menu)     // alt key
                        {
                            _altKeyWasDown = true;
                        }
                        else if ((int)m.WParam == (int)System.Windows.Forms.Keys.F10)
                        {
                            // determine if a specialized key is down
                            bool ctrlDown, altDown, shiftDown;
                            // Ctrl+F10 or Alt+F10 is looked up as a shortcut. Shift+F10 opens the
                            // context menu at the focused window's selection. A bare F10 runs its
                            // shortcut if one exists and otherwise behaves like a lone Alt.
                            GetControlKeys(out altDown, out ctrlDown, out shiftDown);

                            if (altDown || ctrlDown)
                            {
                                OnWindowKeyDown(m);
                            }
                            else if (shiftDown)
                            {
                                // Uses the window that received the key, not the window under the
                                // mouse.
                                ctrlFromWnd = Control.FromHandle(m.HWnd);
                                if (ctrlFromWnd != null)
                                {
                                    handled = PopupContextMenu(ctrlFromWnd, PointOfCurrentSelection(ctrlFromWnd));
                                }
                            }
                            else
                            {
                                CalviNix cmd = GetShortcutCommandFromMessage(m);

                                if (cmd != null)
                                {
                                    InvokeShortcutCommand(cmd);
                                }
                                else
                                {
                                    // No command claims bare F10, so the following key-up parks on
                                    // the main menu just as Alt would.
                                    _altKeyWasDown = true;
                                }
                            }
                        }
                        else
                        {
                            // Alt together with another key: try the main menu's handlers, then
                            // its mnemonics, then shortcuts, then standalone docking tabs,
                            // stopping at the first one that handles it.
                            _altKeyWasDown = false;
                            char rch = GetCharFromMessage(ref m);
                            IBarInternal menuBar = rmenu;
                            if (menuBar != null)
                            {
                                // Gives the menu a synthesized Alt press first, so its own
                                // handlers can claim the combination. If they set Handled, the
                                // message is consumed.
                                e = new PreviewKeyDownEventArgs(System.Windows.Forms.Keys.Menu | System.Windows.Forms.Keys.Alt);
                                rmenu.ProcessPreviewKeyDown(e);
                                e2 = new KeyEventArgs(System.Windows.Forms.Keys.Menu | System.Windows.Forms.Keys.Alt);
                                rmenu.ProcessKeyDown(e2);
                                if (!e2.Handled)
                                {
                                    // A mnemonic match parks on the menu bar. The message is
                                    // consumed only if FilterAccessKeys is set; otherwise it
                                    // continues to the shortcut search and may also run a command.
                                    if (menuBar.BarAddIn.NavigateChar(rch))
                                    {
                                        menuBar.BarAddIn.ParkOnBar();
                                        if (menuBar.FilterAccessKeys)
                                        {
                                            handled = true;
                                        }
                                    }
                                }
                                else
                                {
                                    handled = true;
                                }
                            }
                            // Alt+key is next matched against command shortcuts.
                            if (!handled && OnWindowKeyDown(m))
                            {
                                handled = true;
                            }
                            if (!handled)
                            {
                                // Runs only when neither the menu nor a shortcut took the key.
                                if (C1DockingTab.TryProcessMnemonic(rch))    // check for standalone docktab with focus
                                {
                                    handled = true;
                                }
                            }
                        }
                        break;

                    case WM_SYSKEYUP:
                        if (_altKeyWasDown)
                        {
                            _altKeyWasDown = false; // once an Alt key press is registered, the alt-key-up should be ignored -> unlike e.g. MFC, only alt key ups pop-down all

                            IBarInternal rbar = rmenu;
                            if (rbar != null)
                            {
                                // Selects the first command link, or none if the menu has no
                                // links, and parks so that arrow keys start from there. Without a
                                // main menu the flag is still cleared but the key-up is not
                                // consumed.
                                rbar.BarAddIn.SetCurrentItem(rbar.CommandLinks.Count > 0 ? rbar.CommandLinks[0] as CalviNixLink : null);
                                rbar.BarAddIn.ParkOnBar();
                                handled = true;
                            }
                            break;
                        }
                        break;


                    // Plain key presses with no bars open go only to shortcut lookup. The message
                    // is consumed only when a command was found and invoked.
                    case WM_KEYDOWN:
                        _altKeyWasDown = false;
                        handled = OnWindowKeyDown(m);
                        break;


                    case WM_KEYUP:
                        _altKeyWasDown = false;
                        break;

                    case WM_LBUTTONDOWN:
                        // need to make our funky customizer work, even with no C1MainMenu present..
                        if (BarAddIn.IsCustomizerOpen)
                        {
                            // While the customizer is open, the click is forwarded to the first
                            // toolbar of the active holder that contains the cursor, in that bar's
                            // client coordinates, and consumed. A click outside all of them, or
                            // with no holder, passes through.
                            CalviNixHolder blrch = GetCommandHolder();
                            if (blrch == null)
                            {
                                break;
                            }
                            ArrayList bars = new ArrayList();
                            blrch.CollectToolBars(bars);
                            Point ch = Cursor.Position;

                            foreach (IBarInternal bar in bars)
                            {
                                if (bar.ContainsScreenPoint(ch))
                                {
                                    ch = bar.BarAddIn.ScreenPointToClient(ch.X, ch.Y);
                                    MouseEventArgs e3 = new MouseEventArgs(MouseButtons.Left, 1, ch.X, ch.Y, 0);
                                    bar.BarAddIn.OnMouseDown(e3);
                                    handled = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // hover items need mouse-down to work!! (see also BarAddIn.PopDownOne)
                            IBarInternal bar2 = GetBarForScreenPoint(Cursor.Position);
                            if (bar2 == null)       // click outside - toolbar, treebar etc
                            {
                                break;
                            }

                            // A null link clears the bar's current link. The click is consumed
                            // even when it lands on a bar's empty area.
                            CalviNixLink cl = bar2.BarAddIn.CommandLinkAtScreenPoint(Cursor.Position);
                            bar2.BarAddIn.CurrentCL = cl;
                            if (cl != null)
                            {
                                bar2.BarAddIn.ParkOnBar();
                            }

                            handled = true;
                        }
                        break;

                    case WM_RBUTTONDOWN:
                        // Not consumed, so the control still gets its right button press. The menu
                        // appears either from WM_RBUTTONUP or from the polling timer.
                        _potentialContextMenuControl = Control.FromHandle(m.HWnd);
                        _popUpTimer.Start();
                        break;

                    case WM_RBUTTONUP:
                        // The button-up shows the menu itself, so polling is cancelled. Its lParam
                        // already holds client coordinates of the receiving window and is passed
                        // on unchanged. Control.FromChildHandle also finds the owning Control for
                        // child windows without their own Control.
                        _popUpTimer.Stop();
                        ctrlFromWnd = Control.FromChildHandle(m.HWnd);
                        if (ctrlFromWnd == null)
                        {
                            ctrlFromWnd = Control.FromChildHandle(m.HWnd);
                        }
                        if (ctrlFromWnd != null)
                        {
                            handled = PopupContextMenu(ctrlFromWnd, LoadPointFromLParam(m.LParam));
                        }
                        break;

                    // Non-client coordinates in lParam are screen-based and are converted to the
                    // control's client area before use.
                    case WM_NCRBUTTONUP:
                        _popUpTimer.Stop();
                        ctrlFromWnd = Control.FromHandle(m.HWnd);
                        if (ctrlFromWnd != null)
                        {
                            Point p = MessageHandler.LoadPointFromLParam(m.LParam);
                            p = ctrlFromWnd.PointToClient(p);
                            handled = PopupContextMenu(ctrlFromWnd, p);
                        }
                        break;

                    // Here wParam carries the target window's handle and lParam carries screen
                    // coordinates.
                    case WM_CONTEXTMENU:
                        _popUpTimer.Stop();
                        ctrlFromWnd = Control.FromHandle(m.WParam);
                        if (ctrlFromWnd != null)
                        {
                            Point pMenu = MessageHandler.LoadPointFromLParam(m.LParam);
                            if (pMenu.X < 0 && pMenu.Y < 0)		// the control generated it from the keyboard:  W: 0x43e,L:-1
                            {
                                pMenu = PointOfCurrentSelection(ctrlFromWnd);
                            }
                            else
                            {
                                pMenu = ctrlFromWnd.PointToClient(pMenu);
                            }
                            handled = PopupContextMenu(ctrlFromWnd, pMenu);
                        }
                        break;

                    // Clears the cached renderers and theme data. The message is not consumed, so
                    // windows still get it.
                    case WM_THEMECHANGED:     // theme changed
                    case WM_THEMECHANGED_EXT:
                        VisualStyleRenderer.ResetCommandBarRenderers();
                        CalviNixHolder.ResetThemeCache();
                        handled = false;
                        break;
                }

            }
            else
            {
                if (!NoMenuNavigation)
                {

                    // we have some bar oven
                    bool rtopIsMainMenu = false;
                    // bbPark is the stack's root bar, which Escape pops from. bbTop is the most
                    // recently opened bar, which receives navigation.
                    IBarInternal bbPark = CalviNixStack.CurrentStack.RootBar;
                    IBarInternal bbTop = CalviNixStack.CurrentStack.Top;
                    if (rmenu != null && bbTop == rmenu)
                    {
                        rtopIsMainMenu = true;
                    }

                    // Navigation keys are interpreted only while the top bar is parked. Otherwise
                    // keys go to the menu and then to shortcut lookup.
                    bool haveCapture = bbTop.BarAddIn.BarIsParked;
                    // True while a control hosted in the top bar has focus. Most navigation keys
                    // are then left unconsumed so that the control gets them.
                    bool inItem = bbTop.BarAddIn.CurrentLinkHasInputFocus;
                    bool inItemAcceptsReturn = false;
                    if (inItem)
                    {
                        // Assumes that a link with input focus always wraps a CalviNixControl;
                        // any other command type would throw here.
                        inItemAcceptsReturn = (bbTop.BarAddIn.CurrentCL.Command as CalviNixControl).AcceptsReturn;
                    }



                    switch (m.Msg)
                    {
                        // With bars open, only a main menu at the top of the stack gets the
                        // preview.
                        case WM_SYSKEYDOWN:
                            if (rtopIsMainMenu)
                            {
                                e = new PreviewKeyDownEventArgs((System.Windows.Forms.Keys)(int)m.WParam);
                                rmenu.ProcessPreviewKeyDown(e);
                            }


                            // Nothing in this branch sets the flag again, so the matching
                            // WM_SYSKEYUP passes through unhandled.
                            _altKeyWasDown = false;
                            {
                                int rvk = (int)m.WParam;
                                // Alt closes every bar unless a hosted control has focus. The
                                // message is not consumed.
                                if (rvk == (int)System.Windows.Forms.Keys.Menu)     // Alt key
                                {
                                    if (inItem)
                                    {
                                        break;
                                    }
                                    BarAddIn.PopDownAll(true);
                                }
                                else if (rvk == (int)System.Windows.Forms.Keys.F10)
                                {
                                    // determine if a specialized key is down
                                    bool ctrlDown, altDown, shiftDown;
                                    // A modified F10 runs its shortcut only when exactly one bar
                                    // is open. A bare F10 closes all bars. Either way the message
                                    // is consumed.
                                    GetControlKeys(out altDown, out ctrlDown, out shiftDown);

                                    if (ctrlDown || altDown || shiftDown)
                                    {
                                        if (CalviNixStack.CurrentStack.Count == 1)
                                        {
                                            OnWindowKeyDown(m);
                                        }
                                    }
                                    else
                                    {
                                        BarAddIn.PopDownAll(true);
                                    }
                                    handled = true;
                                }
                                else if (!inItem)
                                {
                                    // Alt+letter selects a mnemonic on the top bar. The message is
                                    // consumed only on a match, and not at all while a hosted
                                    // control has focus.
                                    char rch = GetCharFromMessage(ref m);
                                    handled = bbTop.BarAddIn.NavigateChar(rch);
                                }
                            }
                            break;


                        case WM_SYSKEYUP:
                            // Reached with the flag set only after a lone Alt pressed while no
                            // bars were open. The key-up then closes all bars, reselects the main
                            // menu's first link unless the menu handles the key-up, and is always
                            // consumed.
                            if (!_altKeyWasDown)
                            {
                                break;
                            }

                            _altKeyWasDown = false; // once an Alt key press is registered, the alt-key-up should be ignored -> unlike e.g. MFC, only alt key ups pop-down all
                            BarAddIn.PopDownAll(true);

                            IBarInternal rbar = rmenu;
                            if (rbar != null)
                            {
                                e2 = new KeyEventArgs((System.Windows.Forms.Keys)(int)m.WParam);
                                rmenu.ProcessKeyUp(e2);
                                if (!e2.Handled)
                                {
                                    rbar.BarAddIn.SetCurrentItem(rbar.CommandLinks.Count > 0 ? rbar.CommandLinks[0] as CalviNixLink : null);
                                }
                            }
                            handled = true;
                            break;

                        case WM_KEYDOWN:
                            // Both argument objects come from the raw virtual key in wParam.
                            // Modifier state is read separately where it matters.
                            e = new PreviewKeyDownEventArgs((System.Windows.Forms.Keys)(int)m.WParam);
                            e2 = new KeyEventArgs((System.Windows.Forms.Keys)(int)m.WParam);
                            if (rtopIsMainMenu)
                            {
                                rmenu.ProcessPreviewKeyDown(e);		// do this regardless of whether or not the menu has focus
                            }

                            _altKeyWasDown = false;		// a keystroke reset the alt down property



                            // For the navigation keys below, the menu's ProcessKeyDown runs only
                            // when the menu is on top and its preview marked the key as an input
                            // key. The default case calls it whenever the menu is on top.
                            bool isInputKey = e.IsInputKey;

                            if (haveCapture)
                            {
                                switch ((int)m.WParam)
                                {
                                    // Tab is always consumed. The Shift state is read from the
                                    // high bit of GetKeyState to choose the direction.
                                    case (int)System.Windows.Forms.Keys.Tab:
                                        if (rtopIsMainMenu & isInputKey)
                                        {
                                            rmenu.ProcessKeyDown(e2);
                                        }
                                        if (!e2.Handled)
                                        {
                                            if ((Win32.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x8000) == 0)
                                            {
                                                bbTop.BarAddIn.NavigateKeyTab();
                                            }
                                            else
                                            {
                                                bbTop.BarAddIn.NavigateKeyShiftTab();
                                            }
                                        }
                                        handled = true;
                                        break;

                                    // A hosted control that accepts Return gets Enter unconsumed,
                                    // and the bars stay open.
                                    case (int)System.Windows.Forms.Keys.Enter:
                                        if (inItem && inItemAcceptsReturn)
                                        {
                                            break;
                                        }
                                        if (rtopIsMainMenu & isInputKey)
                                        {
                                            rmenu.ProcessKeyDown(e2);
                                        }
                                        if (!e2.Handled)
                                        {
                                            bbTop.BarAddIn.NavigateKeyEnter();
                                        }
                                        handled = true;
                                        break;

                                    case (int)System.Windows.Forms.Keys.Escape:
                                        if (rtopIsMainMenu & isInputKey)
                                        {
                                            rmenu.ProcessKeyDown(e2);
                                        }

                                        if (!e2.Handled)
                                        {
                                            // Pops from the root bar rather than the top bar.
                                            bbPark.BarAddIn.PopDownOne(true);
                                        }
                                        handled = true;
                                        break;

                                    // Closes all bars but leaves the key unconsumed.
                                    case (int)System.Windows.Forms.Keys.LWin:
                                    case (int)System.Windows.Forms.Keys.RWin:
                                        if (rtopIsMainMenu & isInputKey)
                                        {
                                            rmenu.ProcessKeyDown(e2);
                                        }
                                        if (!e2.Handled)
                                        {
                                            BarAddIn.PopDownAll(true);
                                        }
                                        break;

                                    // Left, Right, Up, Down, Home and End follow one pattern. The
                                    // menu sees the key first. A focused hosted control then gets
                                    // it unconsumed. Otherwise the top bar moves, unless the menu
                                    // set Handled, and the key is consumed.
                                    case (int)System.Windows.Forms.Keys.Left:
                                        if (rtopIsMainMenu & isInputKey)
                                        {
                                            rmenu.ProcessKeyDown(e2);
                                        }
                                        if (inItem)
                                        {
                                            break;
                                        }
                                        
                                        if (!e2.Handled)
                                        {
                                            bbTop.BarAddIn.NavigateKeyLeft();
                                        }
                                        handled = true;
                                        break;
                                    

                                    case (int)System.Windows.Forms.Keys.Right:
                                        if (rtopIsMainMenu & isInputKey)
                                        {
                                            rmenu.ProcessKeyDown(e2);
                                        }
                                        if (inItem)
                                        {
                                            break;
                                        }
                                        
                                        if (!e2.Handled)
                                        {
                                            bbTop.BarAddIn.NavigateKeyRight();
                                        }                                            
                                        handled = true;
                                        break;

                                    case (int)System.Windows.Forms.Keys.Down:
                                        if (rtopIsMainMenu & isInputKey)
                                        {
                                            rmenu.ProcessKeyDown(e2);
                                        }
                                        if (inItem)
                                        {
                                            break;
                                        }
                                        
                                        if (!e2.Handled)
                                        {
                                            bbTop.BarAddIn.NavigateKeyDown();
                                        }
                                        handled = true;
                                        break;


                                    case (int)System.Windows.Forms.Keys.Up:
                                        if (rtopIsMainMenu & isInputKey)
                                        {
                                            rmenu.ProcessKeyDown(e2);
                                        }
                                        if (inItem)
                                        {
                                            break;
                                        }
                                        
                                        if (!e2.Handled)
                                        {
                                            bbTop.BarAddIn.NavigateKeyUp();
                                        }
                                        handled = true;
                                        break;

                                    case (int)System.Windows.Forms.Keys.Home:
                                        if (rtopIsMainMenu & isInputKey)
                                        {
                                            rmenu.ProcessKeyDown(e2);
                                        }
                                        if (inItem)
                                        {
                                            break;
                                        }
                                        
                                        if (!e2.Handled)
                                        {
                                            bbTop.BarAddIn.NavigateKeyHome();
                                        }
                                        handled = true;
                                        break;


                                    case (int)System.Windows.Forms.Keys.End:
                                        if (rtopIsMainMenu & isInputKey)
                                        {
                                            rmenu.ProcessKeyDown(e2);
                                        }
                                        if (inItem)
                                        {
                                            break;
                                        }
                                        
                                        if (!e2.Handled)
                                        {
                                            bbTop.BarAddIn.NavigateKeyEnd();
                                        }
                                        handled = true;
                                        break;

                                    // Any other key: with a hosted control focused it is consumed
                                    // only if the menu handled it or a shortcut ran.
                                    default:
                                        if (rtopIsMainMenu)
                                        {
                                            rmenu.ProcessKeyDown(e2);
                                        }

                                        if (inItem)
                                        {
                                            if (!e2.Handled)
                                            {
                                                handled = OnWindowKeyDown(m);
                                                break;
                                            }
                                            else
                                            {
                                                handled = true;
                                            }	
                                        }
                                        else
                                        {	
                                            // Without a hosted control, the key is treated as a
                                            // mnemonic and is always consumed, so typed characters
                                            // never reach windows behind the bars.
                                            if (!e2.Handled)
                                            {
                                                bbTop.BarAddIn.NavigateChar(GetCharFromMessage(ref m));
                                            }
                                            handled = true;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // Not parked: the menu gets the key first, then shortcut lookup.
                                // The key is consumed if either takes it.
                                if (rtopIsMainMenu)
                                {
                                    rmenu.ProcessKeyDown(e2);
                                }

                                if (!e2.Handled)
                                {
                                    handled = OnWindowKeyDown(m);
                                }
                                else
                                {
                                    handled = true;
                                }
                            }

                            break;

                        case WM_KEYUP:
                            _altKeyWasDown = false;      // a keystroke reset the alt down property

                            e2 = new KeyEventArgs((System.Windows.Forms.Keys)(int)m.WParam);
                            if (rtopIsMainMenu)
                            {
                                rmenu.ProcessKeyUp(e2);	// do this regardless of whether or not the menu has focus
                            }
                            if (!e2.Handled)
                            {
                                // Key-ups are swallowed while parked outside a hosted control,
                                // matching the key-downs consumed above.
                                handled = haveCapture && !inItem;
                            }
                            else
                            {
                                handled = true;
                            }
                            break;

                        case WM_LBUTTONDOWN:
                            // With a hosted control focused, closing is deferred through
                            // _popDownTimer so the click reaches the control first. The captured
                            // timestamp lets a bar opened by this click survive.
                            if (inItem && !BarAddIn.IsCustomizerOpen)
                            {
                                _ignoreSetStack = CalviNixStack.CurrentStack.LastTimestamp;
                                _popDownTimer.Start();
                            }
                            else
                            {
                                IBarInternal bar3 = GetBarForScreenPoint(Cursor.Position);
                                // A click outside every popped-up bar and every dock bar of the
                                // active form closes all bars and is not consumed.
                                if (bar3 == null)		// click outside - toolbar, treebar etc
                                {
                                    BarAddIn.PopDownAll(false);
                                    break;
                                }

                                // Without the customizer, a click on a bar is left to the bar's
                                // own mouse handling.
                                if (!BarAddIn.IsCustomizerOpen)
                                {
                                    break;
                                }
                                BarAddIn bbri = bar3.BarAddIn;
                                Point hp = Cursor.Position;
                                // Forwards the click in the bar's client coordinates, as in the
                                // empty-stack branch.
                                hp = bbri.ScreenPointToClient(hp.X, Cursor.Position.Y);
                                MouseEventArgs e3 = new MouseEventArgs(MouseButtons.Left, 1, hp.X, hp.Y, 0);
                                bar3.BarAddIn.OnMouseDown(e3);
                                handled = true;
                            }
                            break;


                        // these messages require some stack maintenance
                        case WM_RBUTTONDOWN:
                            // Bars stay open when the right click lands on a link whose command
                            // has its own context menu, so that menu can be shown. Any other right
                            // click closes them. The context-menu polling then starts as with no
                            // bars open.
                            bool shouldPop = true;

                            IBarInternal bar4 = GetBarForScreenPoint(Cursor.Position);
                            if (bar4 != null)
                            {
                                CalviNixLink cl = bar4.BarAddIn.CommandLinkAtScreenPoint(Cursor.Position);

                                if (cl != null && cl.Command.C1ContextMenu != null)
                                {
                                    shouldPop = false;
                                }
                            }
                            if (shouldPop)
                            {
                                BarAddIn.PopDownAll(false);
                            }
                            _potentialContextMenuControl = Control.FromHandle(m.HWnd);
                            _popUpTimer.Start();
                            break;


                        // Middle clicks and any non-client button press close all bars without
                        // consuming the message.
                        case WM_MBUTTONDOWN:
                            BarAddIn.PopDownAll(false);
                            break;

                        case WM_NCLBUTTONDOWN:
                            BarAddIn.PopDownAll(false);
                            break;

                        case WM_NCMBUTTONDOWN:
                            BarAddIn.PopDownAll(false);
                            break;

                        case WM_NCRBUTTONDOWN:
                            BarAddIn.PopDownAll(false);
                            break;

                        case WM_CONTEXTMENU:
                            // Swallowed while bars are open, so no second context menu appears on
                            // top of them.
                            handled = true;
                            break;

                        // Unlike the empty-stack branch, this resets only the holder's theme cache
                        // and leaves the renderers alone.
                        case WM_THEMECHANGED:     // theme changed
                        case WM_THEMECHANGED_EXT:
                            CalviNixHolder.ResetThemeCache();
                            handled = false;
                            break;
                    }
                }
            }
            return handled;
        }

        /// <summary>
        /// Starts at the holder for c's form and climbs to holders of MDI parent forms. The first
        /// holder that shows a menu for c wins; false means none did.
        /// </summary>
        static bool PopupContextMenu(Control c, Point ptWhere)
        {
            // walk commandholders
            for (CalviNixHolder blr = GetCommandHolder(c); blr != null; blr = GetNextCommandHolder(blr))
            {
                if (blr.ShowContextMenuFor(c, ptWhere))
                {
                    return true; // menu was popped
                }
            }
            return false;
        }

        /// <summary>
        /// Popped-up bars are checked from the top of the stack down, so where bars overlap the
        /// most recently opened one is returned. Only then are the dock bars of the active form
        /// checked.
        /// </summary>
        static IBarInternal GetBarForScreenPoint(Point pt)
        {
            // return hosted CalviNixStack first
            CalviNixStack hs = CalviNixStack.CurrentStack;
            for (int was = hs.Count - 1; was >= 0; was--)	// search it down backward
            {
                IBarInternal brimd = hs[was];
                if (brimd.ContainsScreenPoint(pt))
                {

                    return brimd;
                }
            }

            // then walk the active form's docking

            C1Stack pds = new C1Stack();

            pds.AddRange(CalviNixDock.GetFormDocks(Form.ActiveForm));

            // Non-bar controls among the docks are skipped.
            foreach (Control c in pds)
            {
                if (c is IBarInternal && ((IBarInternal)c).ContainsScreenPoint(pt))
                {

                    return (IBarInternal)c;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first main menu that is both present and visible, starting at
        /// FirstHolderInStack and moving to MDI parents' holders. Hidden menus are skipped.
        /// </summary>
        static C1MainMenu GetMenu()
        {
            // Find the MainMenu from the commandHolder with the topmost form, following window ownership
            for (CalviNixHolder blr = FirstHolderInStack(); blr != null; blr = GetNextCommandHolder(blr))
            {
                if (blr.MainMenu != null && blr.MainMenu.Visible)
                {
                    return blr.MainMenu;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses c's form when c is given, otherwise the active form. An active MDI child takes
        /// precedence over its parent, and a floating dock form stands in for its owner.
        /// </summary>
        static CalviNixHolder GetCommandHolder(Control c = null)
        {
            Form frm = Form.ActiveForm;
            if(c != null)
            {
                frm = c.FindForm();
            }

            // Find the CommandHolder based on the currently active form
            if (frm != null && frm.ActiveMdiChild != null)
            {
                frm = frm.ActiveMdiChild;
            }

            if (frm is FloatingDockForm)
                frm = frm.Owner;

            // With no form, it falls back to the active holder, then the focused holder.
            if (frm == null)
            {
                if (CalviNixHolder.ActiveHolder != null)
                {
                    return CalviNixHolder.ActiveHolder;
                }

                return CalviNixHolder.GetFocusedHolder();
            }
            
            CalviNixHolder ret = CommandHolderForContainer(frm);
            // A modal form without a holder returns null. A non-modal form tries its owner, or its
            // parent control when it is hosted inside another control.
            if (ret == null && !frm.Modal)
            {
                if (frm.Owner != null)
                {
                    return CommandHolderForContainer(frm.Owner);
                }
                else if (!frm.IsMdiChild && frm.Parent != null)
                {
                    return GetCommandHolder(frm.Parent);
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns the form's own holder, or else the holder of the nearest MDI parent that has
        /// one. A null form yields null.
        /// </summary>
        static CalviNixHolder CommandHolderForContainer(Form frm)
        {
            CalviNixHolder blr = null;
            if (frm != null)
            {
                blr = CalviNixHolder.CommandHolderByForm(frm);
            }

            if (blr != null)
            {
                return blr;
            }

            while (frm != null)
            {
                frm = frm.MdiParent;
                if (frm != null)
                {
                    blr = CalviNixHolder.CommandHolderByForm(frm);
                    if (blr != null)
                    {
                        return blr;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// For a non-MDI form, walks the owner chain until a holder is found, stopping at the first
        /// modal form.
        /// </summary>
        static CalviNixHolder FirstHolderInStack()
        {
            Form frm = Form.ActiveForm;
            
            // Find the CommandHolder based on the currently hierarchy of forms, following window ownership
            if (frm != null && frm.ActiveMdiChild != null)
            {
                frm = frm.ActiveMdiChild;
            }

            if (frm == null)
            {
                return CalviNixHolder.ActiveHolder;
            }

            CalviNixHolder ret = CalviNixHolder.CommandHolderByForm(frm);

            if (!frm.IsMdiChild)
            {
                while (ret == null && !frm.Modal)
                {
                    frm = frm.Owner;
                    if (frm == null)
                    {
                        break;
                    }
                    ret = CalviNixHolder.CommandHolderByForm(frm);
                }
                return ret;
            }

            // If the active form is an MDI child window with its own non-merging menu and focus, use it;
            // otherwise check the MDI parents.
            if (ret != null && ret.MainMenu != null && !ret.MainMenu.CanMerge && frm.ContainsFocus)
            {
                return ret;
            }
            while (frm != null)
            {
                frm = frm.MdiParent;
                if (frm != null)
                {
                    ret = CalviNixHolder.CommandHolderByForm(frm);
                    if (ret != null)
                    {
                        return ret;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Moves up from the holder's owner form through MDI parents. It returns null when the
        /// owner is not a Form or no parent has a holder, which ends each holder-walking loop.
        /// </summary>
        static CalviNixHolder GetNextCommandHolder(CalviNixHolder blr)
        {
            Form frm = blr.Owner as Form;
            while (frm != null)
            {
                frm = frm.MdiParent;
                if (frm != null)
                {
                    blr = CalviNixHolder.CommandHolderByForm(frm);
                    if (blr != null)
                    {
                        return blr;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The high bit of GetKeyState means the key was down when the current message was
        /// generated, not necessarily at the moment of the call.
        /// </summary>
        static void GetControlKeys(out bool alt, out bool ctrl, out bool shift)
        {
            alt = (Win32.GetKeyState((int)System.Windows.Forms.Keys.Menu) & 0x8000) != 0;
            ctrl = (Win32.GetKeyState((int)System.Windows.Forms.Keys.ControlKey) & 0x8000) != 0;
            shift = (Win32.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x8000) != 0;
        }

        /// <summary>
        /// Combines wParam's key with the current modifier state into a Shortcut. Holders are then
        /// searched from GetCommandHolder upward, and the first holder's matching command is
        /// returned.
        /// </summary>
        static CalviNix GetShortcutCommandFromMessage(System.Windows.Forms.Message m)
        {
            bool alt, ctrl, shift;
            GetControlKeys(out alt, out ctrl, out shift);

            // pass to the convert method along with special keys
            Shortcut cs = ShortcutHelper.BuildShortcut((int)m.WParam, alt, ctrl, shift);

            // avoid command search
            if ((int)cs == 0)
            {
                return null;
            }

            // get the command
            for (CalviNixHolder blr = GetCommandHolder(); blr != null; blr = GetNextCommandHolder(blr))
            {
                CalviNix cmd = blr.FindCommand(cs);
                if (cmd != null)
                {
                    return cmd;
                }
            }
            return null;
        }

        /// <summary>
        /// True only when a command matched and was invoked.
        /// </summary>
        static bool OnWindowKeyDown(System.Windows.Forms.Message m)
        {
            return InvokeShortcutCommand(GetShortcutCommandFromMessage(m));
        }

        static bool InvokeShortcutCommand(CalviNix cmd)
        {
            if (cmd != null)
            {
                cmd.Invoke(new ClickEventArgs(ClickSourceEnum.Shortcut, null, null));
    
                return true;
            }
            return false;
        }

        /// <summary>
        /// For text boxes, EM_POSFROMCHAR returns the client position of the character at the
        /// selection start. The point is moved down one line height so the menu opens below the
        /// caret line.
        /// </summary>
        static Point PointOfCurrentSelection(Control c)
        {
            Point pt;
            if (c is System.Windows.Forms.TextBoxBase)
            {
                System.Windows.Forms.TextBoxBase tb = c as System.Windows.Forms.TextBoxBase;
                int cp = tb.SelectionStart;

                IntPtr outval = (IntPtr)Win32.SendMessage(tb.Handle, EM_POSFROMCHAR, cp, 0);
                pt = LoadPointFromLParam(outval);		// upper-left corner of the selection
                // A negative Y means the position is not available, for example an index past the
                // text. In that case the center is used: a 100×40 control gives (50,20).
                if (pt.Y >= 0)
                {
                    pt.Y = pt.Y + TextBoxBaseSelectionHeight(tb);	// plus the height of the selection
                }
                else
                {
                    pt = new Point(c.Width / 2, c.Height / 2);	// can't see selection, use the middle of the control...
                }
            }
            else
            {
                pt = new Point(c.Width / 2, c.Height / 2);		// in the middle of the control...
            }
            return pt;
        }

        /// <summary>
        /// Reads SelectionFont when the control has one, otherwise Font, through reflection. A
        /// missing property or a null font gives 0, which leaves the point at the top of the
        /// selection.
        /// </summary>
        static int TextBoxBaseSelectionHeight(System.Windows.Forms.Control c)
        {
            // find font height
            Type t = c.GetType();
            PropertyInfo pi = t.GetProperty("SelectionFont");
            if (pi == null)
            {
                pi = t.GetProperty("Font");
            }
            if (pi == null)
            {
                return 0;
            }
            Font cfnt = pi.GetValue(c, null) as Font;
            if (cfnt == null)
            {
                return 0;
            }

            return cfnt.Height;
        }

        /// <summary>
        /// Converts an IntPtr (lparam type) to a Point (X, Y)
        /// </summary>
        /// <param name="_ptr">The IntPtr to convert</param>
        /// <returns>A Point.</returns>
        internal static Point LoadPointFromLParam(IntPtr _ptr)
        {
            // Splits the value into low and high 16-bit halves as signed shorts, so negative
            // coordinates survive. For example, 0x00C80064 gives (100,200) and 0xFFFFFFFF gives
            // (-1,-1), which the WM_CONTEXTMENU keyboard check depends on.
            return new Point(
                (short)(((int)_ptr) & 0xffff),
                (short)(((int)_ptr) >> 16));
        }

        /// <summary>
        /// Gets or sets a value indicating whether keyboard navigation of the menus is disabled.
        /// </summary>
        public static bool NoMenuNavigation {
            get
            {
                return _noMenuNavigation;
            }
            set
            {
                // Static, so setting it affects navigation on every installed thread.
                _noMenuNavigation = value;
            }
        }
    }
}
