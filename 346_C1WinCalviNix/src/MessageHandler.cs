/*
 * Filters Windows messages on each UI thread before dispatch so that keyboard and mouse input can
 * drive the command bars and their menus. Install and Uninstall add or remove one shared static
 * filter per thread. PreFilterMessage passes each message to HandleMessage, which takes one of two
 * paths depending on whether the CalviNixStack of open bars is empty. With no menu open, it routes
 * Alt and F10 to the main menu, shortcuts to commands and right clicks to context menus. With a
 * menu open, it drives keyboard navigation in the top bar and closes menus on outside clicks,
 * while static flags and two timers carry state between messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using C1.Util.Win;
using System.Drawing;
namespace C1.Win.CalviNix 
{
	internal class MessageHandler:IMessageFilter{
		private const int WM_CONTEXTMENU=0x007B;
		private const int WM_NCLBUTTONDOWN=0x00A1;
		private const int WM_NCRBUTTONDOWN=0x00A4;
		private const int WM_NCRBUTTONUP=0x00A5;
		private const int WM_NCMBUTTONDOWN=0x00A7;
		private const int WM_KEYDOWN=0x0100;
		private const int WM_KEYUP=0x0101;
		private const int WM_SYSKEYDOWN=0x0104;
		private const int WM_SYSKEYUP=0x0105;
		private const int WM_LBUTTONDOWN=0x0201;
		private const int WM_RBUTTONDOWN=0x0204;
		private const int WM_RBUTTONUP=0x0205;
		private const int WM_MBUTTONDOWN=0x0207;
		private const int WM_THEMECHANGED=0x031A;
		private const int WM_SYSCOLORCHANGE=0x031B;
		private const int EM_POSFROMCHAR=0x00D6;

		private const int VK_TAB=0x09;
		private const int VK_RETURN=0x0D;
		private const int VK_SHIFT=0x10;
		private const int VK_CONTROL=0x11;
		private const int VK_MENU=0x12;
		private const int VK_ESCAPE=0x1B;
		private const int VK_END=0x23;
		private const int VK_HOME=0x24;
		private const int VK_LEFT=0x25;
		private const int VK_UP=0x26;
		private const int VK_RIGHT=0x27;
		private const int VK_DOWN=0x28;
		private const int VK_LWIN=0x5B;
		private const int VK_RWIN=0x5C;
		private const int VK_F10=0x79;

		private static MessageHandler s_messageHandler;
		/// <summary>
		/// Threads that have registered the filter; Install checks it so AddMessageFilter runs at
		/// most once per thread, and Uninstall removes the filter only for a thread that added it.
		/// </summary>
		private static ArrayList s_threads;
		/// <summary>
		/// Application.AddMessageFilter hooks only the calling thread's message loop, so every UI
		/// thread that shows command bars must call Install itself.
		/// </summary>
		public static void Install(){
			Thread t=Thread.CurrentThread;
			if(! s_threads.Contains(t)){
				Application.AddMessageFilter(s_messageHandler);
				s_threads.Add(t);
			}
		}
		public static void Uninstall(){
			Thread t=Thread.CurrentThread;
			if(s_threads.Contains(t)){
                s_threads.Remove(t);
                Application.RemoveMessageFilter(s_messageHandler);
			}
		}
		/// <summary>
		/// Both timers and the shared filter instance are created once per process; the left-button
		/// timer gets an interval of 100 and the right-button polling timer 50.
		/// </summary>
		static MessageHandler(){
			s_messageHandler=new MessageHandler();
			s_threads=new ArrayList();
			s_lbtnTimer=new C1Timer();
			s_lbtnTimer.Interval=100;
			s_lbtnTimer.Tick+=new System.EventHandler(s_lbtnTimerTickHandler);
			s_rbtnTimer=new C1Timer();
			s_rbtnTimer.Interval=50;
			s_rbtnTimer.Tick+=new System.EventHandler(s_rbtnTimerTickHandler);
		}
		/// <summary>
		/// Set by an Alt press on its own (or an unbound plain F10) while no menu is open; any
		/// later key message clears it, so a WM_SYSKEYUP that still sees it set is a bare Alt tap
		/// that activates or closes the main menu.
		/// </summary>
		private static bool s_sysKeyDown=false;
		private static C1Timer s_lbtnTimer;
		/// <summary>
		/// Stack timestamp taken at a left click while a menu input control had focus; if the stack
		/// changed after it, the tick leaves the menus alone.
		/// </summary>
		private static long s_lbtnTimerCommandStackTimestamp=0;

		/// <summary>
		/// One-shot: the timer stops itself first, and menus close only when the stack is unchanged
		/// since the click and focus has left the top bar's input link.
		/// </summary>
		private static void s_lbtnTimerTickHandler(object sender,System.EventArgs e){
			s_lbtnTimer.Stop();
			if(CalviNixStack.CurrentStack.IsEmpty)
				return;
			if(CalviNixStack.CurrentStack.LastTimestamp>s_lbtnTimerCommandStackTimestamp)
				return;
			if(! CalviNixStack.CurrentStack.Top.BarAddIn.CurrentLinkHasInputFocus)
				BarAddIn.PopDownAll(false);
			s_lbtnTimerCommandStackTimestamp=0;
		}
		private static C1Timer s_rbtnTimer;
		private static Control s_rbtnTimerControl=null;

		/// <summary>
		/// Polls until Control.MouseButtons no longer reports the right button, then shows the
		/// context menu for the control that got WM_RBUTTONDOWN at the current cursor position;
		/// exceptions from showing it are swallowed and the target is cleared either way.
		/// </summary>
		private static void s_rbtnTimerTickHandler(object sender,System.EventArgs e){
			if((Control.MouseButtons & MouseButtons.Right) == 0){
				s_rbtnTimer.Stop();
				if(s_rbtnTimerControl!=null)
				{
					try
					{
						ShowContextMenu(s_rbtnTimerControl,s_rbtnTimerControl.PointToClient(Cursor.Position));
					}
					catch
					{}
					s_rbtnTimerControl=null;
				}
			}
		}

		/// <summary>
		/// Returning true removes the message from dispatch; an exception goes to
		/// Application.OnThreadException and the message is passed on, so a failure here does not
		/// swallow input.
		/// </summary>
		public bool PreFilterMessage(ref Message m){
			try{
				bool used= HandleMessage(ref m);
				return used;
			}catch(Exception exc){
				Application.OnThreadException(exc);
				return false;
			}
		}

        /// <summary>
        /// Bits 16 to 23 of LParam hold the scan code, e.g. LParam 0x001E0001 gives 0x1E. A char is
        /// returned only when ToUnicodeEx yields exactly one UTF-16 unit; dead keys, no output and
        /// multi-unit results give char 0.
        /// </summary>
        internal static char GetKeyDownChar(ref Message m)
        {
            StringBuilder c = new StringBuilder(8);
            int iret = Win32.ToUnicodeEx((uint)m.WParam.ToInt32(), (uint)((m.LParam.ToInt32() & 0x00FF0000) >> 16), s_keyStateArray, c, 8, 0, Win32.GetKeyboardLayout(IntPtr.Zero));
            if (1 == iret)
                return c.ToString()[0];
            else
                return (char)0;
        }
		/// <summary>
		/// Returns true when the message was consumed and must not reach its window.
		/// </summary>
		public static bool HandleMessage(ref Message m)
		{
			bool used=false;
			Control fc=null;

			// No bar is open here, so only activation of the main menu, shortcuts, context menus
			// and the customizer's clicks are handled.
			if(CalviNixStack.CurrentStack.IsEmpty)
			{
				switch(m.Msg)
				{
				case WM_SYSKEYDOWN:
					int wParam=(int)(IntPtr)m.WParam;
					if(wParam==VK_MENU)//VK_MENU
						s_sysKeyDown=true;
					else if(wParam==VK_F10)
					{
						bool alt;
						bool ctrl;
						bool shift;
						// Ctrl+F10 or Alt+F10 goes to shortcut lookup, Shift+F10 opens the focused
						// control's context menu at the caret or centre, and plain F10 runs a
						// command bound to it or else arms the bare-Alt flag.
						GetModifierKeys(out alt,out ctrl,out shift);
						if(alt || ctrl)
						{
							HandleKeystroke(m);
						}
						else if(shift)
						{
							fc=Control.FromHandle(m.HWnd);
							if(fc!=null)
								used=ShowContextMenu(fc,FindContextLocation(fc));
						}
						else
						{
							CalviNix c=FindCommandByShortcut(m);
							if(c!=null)
								HandleKeystroke(c);
							else
								s_sysKeyDown=true;
						}
					}
					else
					{
						// Alt plus a key: the main menu gets it first as an access key and
						// consumes it only when FilterAccessKeys is set, then a shortcut is tried,
						// then a docking tab page.
						s_sysKeyDown=false;
						IBarInternal tbb=FindMainMenu();
						char keyChar=GetKeyDownChar(ref m);
						if(tbb!=null && tbb.BarAddIn.NavigateChar(keyChar))
						{
							tbb.BarAddIn.ParkOnBar();
							if(tbb.FilterAccessKeys)
								used=true;
						}
						if(! used && HandleKeystroke(m))
							used=true;
						if(! used && C1DockingTab.NavigatePage(keyChar))
							used=true;
					}
					break;
				case WM_SYSKEYUP:
					if(s_sysKeyDown)
					{
						s_sysKeyDown=false;
						IBarInternal tbb=FindMainMenu();
						if(tbb!=null)
						{
							// A bare Alt tap selects the main menu's first link, or nothing when
							// it has none, and parks on the bar.
							tbb.BarAddIn.SetCurrentItem((tbb.CommandLinks.Count>0)?tbb.CommandLinks[0]:null);
							tbb.BarAddIn.ParkOnBar();
							used=true;
						}
					}
					break;
				case WM_KEYDOWN:
					s_sysKeyDown=false;
					used=HandleKeystroke(m);
					break;
				case WM_KEYUP:
					s_sysKeyDown=false;
					break;
				case WM_LBUTTONDOWN://从Form.Control之间传播过来,在工具栏自定义状态下全局监视左键按下情况,使得用户在Form控件上点击时,停靠认为移除菜单栏,工具栏
					if(BarAddIn.IsCustomizerOpen)
					{
						CalviNixHolder ch2=FindActiveHolder(null);
						if(ch2==null)break;
						ArrayList bars=new ArrayList();
						ch2.FindAllBars(bars);
						Point p2=Cursor.Position;
						foreach(IBarInternal cb in bars)
						{
							if(cb.ContainsScreenPoint(p2))
							{
								p2=cb.BarAddIn.ScreenPointToClient(p2.X,p2.Y);
								MouseEventArgs mouseArg=new MouseEventArgs(MouseButtons.Left,1,p2.X,p2.Y,0);
								cb.BarAddIn.OnMouseDown(mouseArg);
								used=true;//屏蔽此次左键按下消息
								break;
							}
						}
					}
					else
					{
						// A click on a bar outside customization (e.g. a floating one) selects the
						// link under the cursor, or clears the selection, and is consumed.
						IBarInternal b=BarFromPoint(Cursor.Position);
						if(b!=null)
						{
							CalviNixLink cl=b.BarAddIn.CommandLinkAtScreenPoint(Cursor.Position);
							b.BarAddIn.CurrentCL=cl;
							if(cl!=null)
							{
								b.BarAddIn.ParkOnBar();
							}
							used=true;
						}
					}
					break;
				case WM_RBUTTONDOWN:
					//when mouse menu is shown for popup window(popup window has no capture)
					//if you right click on another menu item without first send WM_LBUTTONDOWN 
					//to the popup window, the popup is not popped up;
					s_rbtnTimerControl=Control.FromHandle(m.HWnd);
					// Shows the menu later, once the button is up, unless WM_RBUTTONUP,
					// WM_NCRBUTTONUP or WM_CONTEXTMENU stops the timer first.
					s_rbtnTimer.Start();
					break;
				case WM_RBUTTONUP:
					s_rbtnTimer.Stop();
					// WM_RBUTTONUP carries client coordinates in LParam, so the point is used
					// without conversion.
					fc=Control.FromChildHandle(m.HWnd);
					if(fc==null)
						fc=Control.FromChildHandle(m.HWnd);
					if(fc!=null)
						used=ShowContextMenu(fc,PointFromDword(m.LParam));
					break;
				case WM_NCRBUTTONUP:
					//this message is from Form to Control.And Control.ContextMenu Control.ContextMenuStrip 
					//mustn't be shown
					s_rbtnTimer.Stop();
					fc=Control.FromHandle(m.HWnd);
					if(fc!=null){
						// Non-client mouse messages carry screen coordinates, hence the
						// PointToClient.
						Point pt=PointFromDword(m.LParam);
						pt=fc.PointToClient(pt);
						used=ShowContextMenu(fc,pt);
					}
					break;
				case WM_CONTEXTMENU:
					s_rbtnTimer.Stop();
					// For WM_CONTEXTMENU, WParam is the window handle and LParam a screen point; a
					// keyboard-invoked menu reports (-1,-1), which PointFromDword sign-extends, so
					// the caret or centre position is used instead.
					fc=Control.FromHandle(m.WParam);
					if(fc!=null)
					{
						Point pt=PointFromDword(m.LParam);
						if(pt.X<0 && pt.Y<0)
							pt=FindContextLocation(fc);
						else
							pt=fc.PointToClient(pt);
						used=ShowContextMenu(fc,pt);
					}
					break;
				case WM_THEMECHANGED:
				case WM_SYSCOLORCHANGE:
					// Returning false lets the theme messages still reach the controls after the
					// renderers are reset.
					VisualStyleRenderer.ResetCommandBarRenderers();
                    CalviNixHolder.OnThemeChanged();
					used=false;
					break;
				default:
					break;
				}
			}
			else {
				// With NoMenuNavigation set, no message is filtered while a menu is open.
				if(!NoMenuNavigation)
				{
					// RootBar is the first bar on the stack and Top the most recent one; keys
					// navigate in Top while Escape goes to the root bar.
					IBarInternal bottomBar=CalviNixStack.CurrentStack.RootBar;
					IBarInternal topBar=CalviNixStack.CurrentStack.Top;		
					bool parked=topBar.BarAddIn.BarIsParked;
					bool inputFocused=topBar.BarAddIn.CurrentLinkHasInputFocus;
					bool inputAcceptsReturn=false;
					// Assumes the current link's command is a CalviNixControl whenever an input
					// control in the menu has focus.
					if(inputFocused)
						inputAcceptsReturn=((CalviNixControl)topBar.BarAddIn.CurrentCL.Command).AcceptsReturn;


					switch(m.Msg){
					// Alt alone closes every menu unless an input control in the menu has focus,
					// in which case it is left to that control.
					case WM_SYSKEYDOWN:
						s_sysKeyDown=false;
						int wParam=(int)(IntPtr)m.WParam;
						if(wParam==VK_MENU)
						{
							if(inputFocused)
								break;
							BarAddIn.PopDownAll(true);
						}
						else if(wParam==VK_F10)
						{
							bool altKey;
							bool ctrlKey;
							bool shiftKey;
							GetModifierKeys(out altKey,out ctrlKey,out shiftKey);
							// F10 is consumed in every case; with a modifier it acts as a shortcut
							// only when just one bar is on the stack.
							if(altKey || ctrlKey || shiftKey)
							{
								if(CalviNixStack.CurrentStack.Count==1)//1 if main menu
									HandleKeystroke(m);
							}
							else
								BarAddIn.PopDownAll(true);
							used=true;//change to preserve the selected drop
						}
						else 
						{
							if(inputFocused)
								break;
							used=topBar.BarAddIn.NavigateChar(GetKeyDownChar(ref m));
						}
						break;
					case WM_SYSKEYUP:
						// The flag can only be set from an Alt press while no menu was open; its
						// release closes every menu and selects the main menu's first link.
						if(s_sysKeyDown)
						{
							s_sysKeyDown=false;
							BarAddIn.PopDownAll(true);
							IBarInternal mmb=FindMainMenu();
							if(mmb!=null)
							{
								mmb.BarAddIn.SetCurrentItem((mmb.CommandLinks.Count>0)?mmb.CommandLinks[0]:null);
							}
							used=true;
						}
						break;				
					case WM_KEYDOWN:
						s_sysKeyDown=false;
						// Tab uses the high bit of GetKeyState for Shift, and Enter, arrows, Home
						// and End are left to a focused input control (Enter only when it accepts
						// Return).
						if(parked)
						{
							switch((int)(IntPtr)m.WParam)
							{
							case VK_TAB:
								if ((Win32.GetKeyState(VK_SHIFT) & 0x8000) == 0)
									topBar.BarAddIn.NavigateKeyTab();
								else
									topBar.BarAddIn.NavigateKeyShiftTab();
								used=true;
								break;
							case VK_ESCAPE:
								bottomBar.BarAddIn.PopDownOne(true);
								used=true;
								break;
							case VK_RETURN:
								if(inputFocused)
								{
									if(inputAcceptsReturn)
										break;
								}
								topBar.BarAddIn.NavigateKeyEnter();
								used=true;
								break;
							case VK_RIGHT:
								if(inputFocused)
									break;
								topBar.BarAddIn.NavigateKeyRight();
								used=true;
								break;
							case VK_LEFT:
								if(inputFocused)
									break;
								topBar.BarAddIn.NavigateKeyLeft();
								used=true;
								break;
							case VK_DOWN:
								if(inputFocused)
									break;
								topBar.BarAddIn.NavigateKeyDown();
								used=true;
								break;
							case VK_UP:
								if(inputFocused)
									break;
								topBar.BarAddIn.NavigateKeyUp();
								used=true;
								break;
							case VK_HOME:
								if(inputFocused)
									break;
								topBar.BarAddIn.NavigateKeyHome();
								used=true;
								break;
							case VK_END:
								if(inputFocused)
									break;
								topBar.BarAddIn.NavigateKeyEnd();
								used=true;
								break;
							// The Windows keys close every menu but are not consumed, so the shell
							// still sees them.
							case VK_LWIN:
							case VK_RWIN:
								BarAddIn.PopDownAll(true);
								break;
							default:
								// Any other key is consumed as a navigation character whether or
								// not it matches; with an input focused only a shortcut is tried
								// and the key otherwise reaches the control.
								if(! inputFocused)
								{
									topBar.BarAddIn.NavigateChar(GetKeyDownChar(ref m));
									used=true;
								}
								else
									used=HandleKeystroke(m);
								break;
							}//esac switch((int)(IntPtr)m.WParam)
						}//if(parked)
						else
							used=HandleKeystroke(m);
						break;
					case WM_KEYUP:
						s_sysKeyDown=false;
						// Key-up is consumed exactly when the same state made the key-down a
						// navigation key.
						used=parked && !inputFocused;
						break;
					case WM_LBUTTONDOWN://从Form.Control之间传播过来,在工具栏自定义状态下全局监视左键按下情况,使得用户在Form控件上点击时,停靠认为移除菜单栏,工具栏
						// With an input control focused, closing is deferred to the timer, which
						// checks whether focus has left it.
						if(inputFocused && !BarAddIn.IsCustomizerOpen)//first click on menus
						{
							s_lbtnTimerCommandStackTimestamp=CalviNixStack.CurrentStack.LastTimestamp;
							s_lbtnTimer.Start();
						}
						else
						{
							IBarInternal b=BarFromPoint(Cursor.Position);
							// A click that hits no open bar and no floating bar closes every menu
							// and still reaches its target.
							if(b==null){
								BarAddIn.PopDownAll(false);
								break;
							}
							if(BarAddIn.IsCustomizerOpen)
							{
								BarAddIn cba=b.BarAddIn;
								Point p=cba.ScreenPointToClient(Cursor.Position.X,Cursor.Position.Y);
								MouseEventArgs mouseArg=new MouseEventArgs(MouseButtons.Left,1,p.X,p.Y,0);
								b.BarAddIn.OnMouseDown(mouseArg);
								used=true;//屏蔽此次左键按下消息
								break;
							}
						}
						break;
					// Non-client and middle-button clicks close every menu without consuming the
					// message.
					case WM_NCLBUTTONDOWN:
						BarAddIn.PopDownAll(false);
						break;
					case WM_NCMBUTTONDOWN:
						BarAddIn.PopDownAll(false);
						break;
					case WM_NCRBUTTONDOWN:
						BarAddIn.PopDownAll(false);
						break;
					case WM_MBUTTONDOWN:
						BarAddIn.PopDownAll(false);
						break;
					case WM_RBUTTONDOWN:
						// A right click stays open only on a link whose command has its own
						// C1ContextMenu; in every case the polling timer is armed as in the
						// empty-stack path.
						bool popDownAll=true;
						IBarInternal chkBottem=BarFromPoint(Cursor.Position);
						if(chkBottem!=null){
							CalviNixLink cl=chkBottem.BarAddIn.CommandLinkAtScreenPoint(Cursor.Position);
							if(cl!=null && cl.Command.C1ContextMenu!=null){
								popDownAll=false;
							}
						}
						if(popDownAll)
							BarAddIn.PopDownAll(false);
						s_rbtnTimerControl=Control.FromHandle(m.HWnd);
						s_rbtnTimer.Start();
						break;
					case WM_CONTEXTMENU:
						// Context-menu requests are swallowed while a menu is open.
						used=true;
						break;
					case WM_THEMECHANGED:
					case WM_SYSCOLORCHANGE:
						// Unlike the empty-stack path, renderers are not reset here; only the
						// holders are notified.
						CalviNixHolder.OnThemeChanged();
						used=false;
						break;
					default:
						break;
					}//end switch(m.Msg)	
				
				}
			}
			return used;
		}

		/// <summary>
		/// Tries the holder of c's form, then each holder up the MDI parent chain; the first
		/// CallContextMenu that returns true ends the search.
		/// </summary>
		private static bool ShowContextMenu(Control c,Point p){
            for (CalviNixHolder ch = FindActiveHolder(c); ch != null; ch = FindParentHolder(ch))
            {
                if (ch.CallContextMenu(c, p))
                {
                    return true;
                }
            }
			return false;
		}

		/// <summary>
		/// Open bars are checked from the stack top down, so a popup wins over the bar beneath it;
		/// the active form's floating bars are checked only after that.
		/// </summary>
		private static IBarInternal BarFromPoint(Point p){
			CalviNixStack cs=CalviNixStack.CurrentStack;
			for(int i=cs.Count-1;i>=0;i--){
				IBarInternal b=(IBarInternal)cs[i];
				if(b.ContainsScreenPoint(p))
					return b;
			}
			C1Stack controls=new C1Stack();
			controls.AddRange(CalviNixDock.GetAllFloatingControls(Form.ActiveForm));
			foreach(Control c in controls){
				if(c is IBarInternal && ((IBarInternal)c).ContainsScreenPoint(p))
					return (IBarInternal)c;
			}
			return null;
		}
		/// <summary>
		/// Returns the first visible main menu found from the main-menu holder upward through MDI
		/// parents, or null.
		/// </summary>
		private static IBarInternal FindMainMenu(){
			for(CalviNixHolder ch=FindMainMenuHolder();ch!=null;ch=FindParentHolder(ch)){
				if(ch.MainMenu!=null && ch.MainMenu.Visible)
					return ch.MainMenu;
			}

			return null;
		}
		/// <summary>
		/// Starts from c's form, or the active form when c is null, and prefers its active MDI
		/// child; a DockingTabDragger stands in for its owner. Without a form it falls back to the
		/// static active holder. A modeless owned form with no holder of its own uses its owner's.
		/// </summary>
		private static CalviNixHolder FindActiveHolder(Control c = null) {
			Form form=Form.ActiveForm;
			if (c != null)
			{
				form = c.FindForm();
			}
			if(form!=null && form.ActiveMdiChild!=null)
				form=form.ActiveMdiChild;
			if(form is DockingTabDragger)//DockingTab drag tab page to outer
				form=form.Owner;
            if (form == null)
            {
                if (CalviNixHolder.ActiveHolder != null)
                {
                    return CalviNixHolder.ActiveHolder;
                }
                else
                {
                    return CalviNixHolder.FindActiveHolder();
                }
            }
			CalviNixHolder ch=_findHolderInMdiHierarchy(form);
            if (ch == null && form.Owner!=null && !form.Modal)
            {
                return _findHolderInMdiHierarchy(form.Owner);
            }
            return ch;
		}
        /// <summary>
        /// Returns the holder of the form itself or of its nearest MDI ancestor that has one; null
        /// for a null form.
        /// </summary>
        private static CalviNixHolder _findHolderInMdiHierarchy(Form form)
        {
            CalviNixHolder ch = null;
            if (form != null)
            {
                ch = CalviNixHolder.CommandHolderByForm(form);
            }
            if (ch != null)
            {
                return ch;
            }
            // walk up through the MDI parents:
            while (form != null)
            {
                form = form.MdiParent;
                if (form != null)
                {
                    ch = CalviNixHolder.CommandHolderByForm(form);
                    if (ch != null)
                    {
                        return ch;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// An MDI child keeps its own holder only if that holder has a main menu that cannot merge
        /// and the child contains focus; otherwise the nearest MDI parent's holder is returned, or
        /// null. Other forms walk up owners until a holder is found, stopping at a modal form.
        /// </summary>
        private static CalviNixHolder FindMainMenuHolder()
        {
            Form form = Form.ActiveForm;
            if (form != null && form.ActiveMdiChild != null)
            {
                form = form.ActiveMdiChild;
            }
            if (form == null)
            {
                return CalviNixHolder.ActiveHolder;
            }
            CalviNixHolder ch = CalviNixHolder.CommandHolderByForm(form);
            if (form.IsMdiChild)
            {
                if (ch != null && ch.MainMenu != null && !ch.MainMenu.CanMerge && form.ContainsFocus)
                {
                    return ch;
                }
                // walk up through the MDI parents:
                while (form != null)
                {
                    form = form.MdiParent;
                    if (form != null)
                    {
                        ch = CalviNixHolder.CommandHolderByForm(form);
                        if (ch != null)
                        {
                            return ch;
                        }
                    }
                }
                return null;
            }
            // walk up through the owners of modeless forms:
            while (ch == null && !form.Modal)
            {
                form = form.Owner;
                if (form == null)
                {
                    break;
                }
                ch = CalviNixHolder.CommandHolderByForm(form);
            }
            return ch;
        }
		/// <summary>
		/// Skips the holder's own form and returns the holder of the nearest MDI ancestor, or null
		/// when Owner is not a Form or no ancestor has one; callers loop with it up the hierarchy.
		/// </summary>
		private static CalviNixHolder FindParentHolder(CalviNixHolder ch){
			Form f=ch.Owner as Form;
			while(f!=null){
				f=f.MdiParent;
				if(f!=null){
					ch=CalviNixHolder.CommandHolderByForm(f);
					if(ch!=null)
						return ch;
				}
			}
			return null;
		}

		/// <summary>
		/// The high bit of GetKeyState means the key was down when the current message was
		/// generated, not necessarily now.
		/// </summary>
		private static void GetModifierKeys(out bool alt,out bool ctrl,out bool shift){
			alt=(Win32.GetKeyState(VK_MENU) & 0x8000)!=0;
			ctrl=(Win32.GetKeyState(VK_CONTROL)&0x8000)!=0;
			shift=(Win32.GetKeyState(VK_SHIFT)&0x8000)!=0;
		}

		#region HandleKeymessage
		/// <summary>
		/// Holders are searched from the active one upward, so a child form's binding shadows the
		/// same shortcut on its MDI parent.
		/// </summary>
		private static CalviNix FindCommandByShortcut(Message m)
		{
			bool alt;
			bool ctrl;
			bool shift;
			GetModifierKeys(out alt,out ctrl,out shift);
			Shortcut sc=ShortcutHelper.KeyToShortcut(m.WParam.ToInt32(),alt,ctrl,shift);

			if(sc==Shortcut.None)
				return null;
			
			for(CalviNixHolder ch=FindActiveHolder(null);ch!=null;ch=FindParentHolder(ch)){
				CalviNix cmd=ch.FindCommand(sc);
				if(cmd!=null)
					return cmd;
			}
			return null;
		}

		private static bool HandleKeystroke(Message m)
		{
			return HandleKeystroke(FindCommandByShortcut(m));
		}

		/// <summary>
		/// True means a command was found and invoked as a shortcut click, and the key counts as
		/// consumed.
		/// </summary>
		private static bool HandleKeystroke(CalviNix c)
		{
			if(c!=null)
			{
				c.Invoke(new ClickEventArgs(ClickSourceEnum.Shortcut,null,null));
				return true;
			}
			return false;
		}
		#endregion HandleKeymessage

			
		#region for other handle message

		private static Point FindContextLocation(Control c)
		{//set default position when send out WM_CONTEXTMENU message change to below for caret location;
			Point p;
			if(c is TextBoxBase)
			{//Caret location.
				TextBoxBase tbb=c as TextBoxBase;
				int sel=tbb.SelectionStart;

				// EM_POSFROMCHAR returns the selection start's client position packed like a
				// DWORD; a negative Y means none was given, so the centre is used.
				p=PointFromDword((IntPtr)Win32.SendMessage(tbb.Handle,EM_POSFROMCHAR,sel,0));
				
				if(p.Y>=0)
				{
					// Moving down by the line height puts the menu below the caret rather than
					// over the text.
					p.Y+=GetTextHeight(tbb);
				}
				else p=new Point(c.Width/2,c.Height/2);

			}
			else p=new Point(c.Width/2,c.Height/2);


			return p;
		}

		/// <summary>
		/// SelectionFont is tried before Font so a control that exposes it reports the size at the
		/// caret; 0 is returned when neither property exists or the value is not a Font.
		/// </summary>
		private static int GetTextHeight(Control c)
		{
			Type t=c.GetType();
			PropertyInfo pi=t.GetProperty("SelectionFont");
			if(pi==null)
				pi=t.GetProperty("Font");
			if(pi==null)
				return 0;
			Font f=pi.GetValue(c,null) as Font;
			if(f==null)return 0;

			return f.Height;
		}

		#endregion //for other handle message

		#region Utilities

		internal static System.Drawing.Point PointFromDword(IntPtr dword)
		{//deal with the multi monitor
			// Each 16-bit half is cast to short so coordinates left of or above the primary
			// monitor stay negative; e.g. 0x0032FFF6 gives X -10 and Y 50.
			return new System.Drawing.Point((short)((long)dword & 0x0000ffff),
				(short)((long)dword>>16));
		}
		#endregion //Utilities

		internal static bool NoMenuNavigation
		{
			get {return s_noMenuNavigation;}
			set {s_noMenuNavigation=value;}
		}
		private static bool s_noMenuNavigation=false;

		/// <summary>
		/// One entry per virtual-key code, passed by GetKeyDownChar to ToUnicodeEx as the keyboard
		/// state.
		/// </summary>
		static byte[] s_keyStateArray = new byte[256];
	}
}
