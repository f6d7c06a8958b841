/*
 * Filters the thread's window messages before they are dispatched and routes keyboard, mouse,
 * context-menu and theme messages to the command bars and their holders. PreFilterMessage passes
 * each message to HandleKeyMessage, and a true result removes the message from the queue.
 * HandleKeyMessage has one branch for when ComponentRegistry.a().i() is true and a menu-navigation
 * branch for when it is false and IsActive() is false. The holder helpers start from the active
 * form and walk its MDI children, MDI parents and owners. Static state is shared across messages:
 * g_bAltKeyDown carries a lone Alt press from key-down to key-up, and g_oMouseDownControl with
 * s_mouseTimer delays a context menu until the right button is released.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Routes keyboard and mouse messages of the application to the command bars.
	/// </summary>
	/// <remarks>
	/// This class implements IMessageFilter
	/// </remarks>
	internal class CommandMessageFilter : IMessageFilter
	{
		/// <summary>
		/// Win32 message identifiers tested below; EM_POSFROMCHAR is only sent, never filtered.
		/// </summary>
		private const int WM_CONTEXTMENU = 0x007B;
		private const int WM_NCLBUTTONDOWN = 0x00A1;
		private const int WM_NCRBUTTONDOWN = 0x00A4;
		private const int WM_NCRBUTTONUP = 0x00A5;
		private const int WM_NCMBUTTONDOWN = 0x00A7;
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_KEYUP = 0x0101;
		private const int WM_SYSKEYDOWN = 0x0104;
		private const int WM_SYSKEYUP = 0x0105;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_RBUTTONDOWN = 0x0204;
		private const int WM_RBUTTONUP = 0x0205;
		private const int WM_MBUTTONDOWN = 0x0207;
		private const int WM_THEMECHANGED = 0x031A;
		private const int WM_THEMECHANGED_NOTIFY = 0x031B;
		private const int EM_POSFROMCHAR = 0x00D6;

		/// <summary>
		/// Adds the single shared s_filter to the calling thread's message loop; s_threads makes a
		/// repeated call on the same thread add nothing.
		/// </summary>
		public static void RegisterFilter()
		{
			Thread currentThread = Thread.CurrentThread;
			if(!s_threads.Contains(currentThread))
			{
				Application.AddMessageFilter(s_filter);
				s_threads.Add(currentThread);
			}
		}

		/// <summary>
		/// Removes the filter only if this thread was recorded by RegisterFilter, so an unmatched
		/// call does nothing.
		/// </summary>
		public static void UnregisterFilter()
		{
			Thread currentThread = Thread.CurrentThread;
			if (s_threads.Contains(currentThread))
			{
				s_threads.Remove(currentThread);
				Application.RemoveMessageFilter(s_filter);
			}
		}

		public CommandMessageFilter()
		{
		}

		/// <summary>
		/// Creates the shared state once: the single filter instance, the 256-byte key-state table
		/// passed to ToUnicodeEx, and the two m instances with intervals of 100 and 50.
		/// </summary>
		static CommandMessageFilter()
		{
			s_threads = new ArrayList();
			s_keyState = new byte[256];
			s_filter = new CommandMessageFilter();

			s_popupTimer = new m();
			s_popupTimer.Interval = 100;
			s_popupTimer.Tick += new EventHandler(CommandBar_TickForMessageBeep);
			s_mouseTimer = new m();
			s_mouseTimer.Interval = 50;
			s_mouseTimer.Tick += new EventHandler(CommandBar_TickForMouseButton);
		}

		/// <summary>
		/// Stops s_popupTimer first, so it runs once per start. It returns if i() is true or g()
		/// has risen above the value saved on the left click; otherwise it closes all bars unless
		/// the top holder still has a focused control selected.
		/// </summary>
		private static void CommandBar_TickForMessageBeep(object sender, EventArgs e)
		{
			s_popupTimer.Stop();
			if(ComponentRegistry.a().i() || ComponentRegistry.a().g() > s_popupTick)
			{
				return;
			}

			if(!ComponentRegistry.a().j().ad().HasSelectedFocus())
				CommandBarBase.CloseAll(false);
			s_popupTick = 0;
		}

		/// <summary>
		/// Once the right button is no longer held, it stops s_mouseTimer and shows a context menu
		/// for the control recorded on right-button-down, at the current cursor position. This path
		/// only runs when no WM_RBUTTONUP stopped s_mouseTimer first, and exceptions from the menu
		/// are discarded.
		/// </summary>
		static void CommandBar_TickForMouseButton(object sender, EventArgs e)
		{
			if((Control.MouseButtons & MouseButtons.Right) == 0)
			{
				s_mouseTimer.Stop();
				if(g_oMouseDownControl != null)
				{
					try
					{
						ProcessContextMenu(g_oMouseDownControl, g_oMouseDownControl.PointToClient(Control.MousePosition));
					}
					catch 
					{
					}
					// Cleared so a later tick cannot reopen the menu for the same press.
					g_oMouseDownControl = null;
				}
			}
		}
		#region IMessageFilter Members

		/// <summary>
		/// Exceptions are reported through Application.OnThreadException and the message is then
		/// passed on unchanged.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			try
			{
				return HandleKeyMessage(ref m);
			}
			catch(Exception e)
			{
				Application.OnThreadException(e);
				return false;
			}
		}

		#endregion
		/// <summary>
		/// Translates the key of a keyboard message into a character.
		/// </summary>
		/// <param name="msg"></param>
		/// <returns>The character of the key, or '\0' if there is none</returns>
		internal static char TranslateKeyChar(ref Message msg)
		{	
			// convert to Unicode String
			StringBuilder SZ = new StringBuilder(8);
			
			// The virtual key comes from wParam and the scan code from bits 16–23 of lParam.
			int i = NativeMethods.ToUnicodeEx(
				(uint)(int)msg.WParam,
				(uint)(((int)msg.LParam & 0x00ff0000) >> 16), s_keyState, SZ, 8, 0, NativeMethods.GetKeyboardLayout(IntPtr.Zero)) ;
			// ToUnicodeEx returns 1 only for exactly one character; zero, a negative dead-key
			// result or several characters all yield '\0'.
			if(i == 1)
			{
				return SZ.ToString()[0];
			}
			return '\0';

		}

		/// <summary>
		/// Returns true to swallow msg. When i() is false and IsActive() is true, nothing is
		/// handled and false is returned.
		/// </summary>
		public static bool HandleKeyMessage(ref Message msg)
		{
			bool r = false;
			Control control = null;

			if(ComponentRegistry.a().i())
			{
				switch(msg.Msg)
				{
					case WM_SYSKEYDOWN:
					{
						int nWParam = (int)msg.WParam;
						if(nWParam == (int)Keys.Menu)
						{
							// A lone Alt press is remembered so that its WM_SYSKEYUP can select
							// the first link of the top visible main menu.
							g_bAltKeyDown = true;
						}
						else if(nWParam == (int)Keys.F10)
						{
							bool bAltKeyDown, bControlDown, bShiftDown;
							GetModifierKeys(out bAltKeyDown, out bControlDown, out bShiftDown);
							// Alt+F10 and Ctrl+F10 run shortcuts, and Shift+F10 opens a context
							// menu at the caret or at the control's centre. Plain F10 runs a
							// command bound to F10, or else acts like a lone Alt press.
							if(bAltKeyDown || bControlDown)
							{
								InvokeShortcut(msg);
							}
							else if(bShiftDown)
							{
								control = Control.FromHandle(msg.HWnd);
								if(control == null)
									break;

								r = ProcessContextMenu(control, GetDefaultMenuPoint(control));
							}
							else
							{
								CalviNix oCommand = FindShortcutCommand(msg);
								if(oCommand != null)
								{
									executeCommandLink(oCommand);
								}
								else
									g_bAltKeyDown = true;
							}
						}
						else
						{
							// Any other Alt+key tries a mnemonic on the top main menu, then a
							// shortcut, then C1DockingTab.a(ch); the first success swallows the
							// key.
							g_bAltKeyDown = false;
							ICommandBarHost c = GetTopMostCBHolder();
							char ch = TranslateKeyChar(ref msg);
							if(c != null && c.ad().SelectByMnemonic(ch))
							{
								c.ad().SuppressHover();
								if(c.ao())
								{
									r = true;
								}
							}
							if(!r && InvokeShortcut(msg))
							{	
								r = true;
							}

							if(!r && C1DockingTab.a(ch))
							{
								r = true;
							}
						}
						break;
					}
					case WM_SYSKEYUP:
					{
						if(!g_bAltKeyDown)
							break;
					
						g_bAltKeyDown = false;
						ICommandBarHost oCL = GetTopMostCBHolder();
						if(oCL == null)
							break;

						// Selects the first link, or null when the menu has no links.
						oCL.ad().SelectLink(oCL.CommandLinks.Count > 0 ? oCL.CommandLinks[0] : null);
						oCL.ad().SuppressHover();
						r = true;
						break;
					}
					case WM_KEYDOWN:
						g_bAltKeyDown = false;
						r = InvokeShortcut(msg);
						break;
					case WM_KEYUP:
						g_bAltKeyDown = false;
						break;
					case WM_LBUTTONDOWN:
						// While suspended, the click is forwarded as a synthesized MouseDown to
						// the first bar from holder.a whose area contains the cursor, in that
						// bar's mapped coordinates.
						if(CommandBarBase.Suspended())
						{
							CalviNixHolder holder = GetCurrentActiveHolder(null);
							if(holder == null)
								break;
						
							ArrayList bars = new ArrayList();
							holder.a(bars);
							Point point = Cursor.Position;
							foreach(ICommandBarHost tBar in bars)
							{
								if(tBar.a(point))
								{
									point = tBar.ad().MapPoint(point.X, point.Y);
									MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0);
									tBar.ad().OnMouseDown(e);
									r = true;
									break;
								}
							}
						}
						else
						{
							// Otherwise the link under the cursor, possibly null, becomes current,
							// and any click over a bar is swallowed.
							ICommandBarHost bar = GetCBHolderFromPoint(Cursor.Position);
							if(bar == null)
								break;

							CalviNixLink oCL = bar.ad().LinkAtPoint(Cursor.Position);
							bar.ad().CurrentLink(oCL);
							if(oCL != null)
							{
								bar.ad().SuppressHover();
							}
							r = true;
						}
						break;
					// Not swallowed: the control is recorded and s_mouseTimer started so a menu
					// still appears if WM_RBUTTONUP is not seen.
					case WM_RBUTTONDOWN:
						g_oMouseDownControl = Control.FromHandle(msg.HWnd);
						s_mouseTimer.Start();
						break;
					case WM_RBUTTONUP:
						s_mouseTimer.Stop();
						control = Control.FromChildHandle(msg.HWnd);
						if(control == null)
						{
							control = Control.FromChildHandle(msg.HWnd);
						}
						if(control == null)
						{
							break;
						}
						// WM_RBUTTONUP's lParam is already in client coordinates, unlike the two
						// cases below, which convert from screen coordinates.
						r = ProcessContextMenu(control, LParamToPoint(msg.LParam));
						break;
					case WM_NCRBUTTONUP:
					{
						s_mouseTimer.Stop();
						control = Control.FromHandle(msg.HWnd);
						if(control == null)
						{
							break;
						}
						Point point = LParamToPoint(msg.LParam);
						point = control.PointToClient(point);
						r = ProcessContextMenu(control, point);
						break;
					}
					case WM_CONTEXTMENU:
					{
						s_mouseTimer.Stop();
						// For WM_CONTEXTMENU, wParam carries the window handle.
						control = Control.FromHandle(msg.WParam);
						if(control == null)
						{
							break;
						}
						Point point = LParamToPoint(msg.LParam);
						// A keyboard-invoked menu reports (-1,-1), so the caret or centre point is
						// used instead.
						if(point.X < 0 && point.Y < 0)
						{
							point = GetDefaultMenuPoint(control);
						}
						else
						{
							point = control.PointToClient(point);
						}
						r = ProcessContextMenu(control, point);
						break;
					}
					case WM_THEMECHANGED:
					case WM_THEMECHANGED_NOTIFY:
						// r stays false so the theme message still reaches its window.
						RendererFactory.ClearRenderers();
						CalviNixHolder.g();
						r = false;
						break;
				}
				return r;
			}
			else if(!IsActive())
			{
				// In this branch, holder (d()) receives Escape and topHolder (j()) drives
				// navigation. Navigation keys are handled only while topHolder's hover is
				// suppressed. AUTO_MENU is true while a hosted control has focus, and most
				// navigation keys are then left to that control.
				ICommandBarHost holder = ComponentRegistry.a().d();
				ICommandBarHost topHolder = ComponentRegistry.a().j();
				bool bUsesInheritance = topHolder.ad().IsHoverSuppressed();
				bool AUTO_MENU = topHolder.ad().HasSelectedFocus();
				bool AUTO_MENU_AcceptsReturn = false;
				if (AUTO_MENU) 
				{
					// This cast assumes the current link's command is a CalviNixControl whenever
					// a focused control is selected.
					AUTO_MENU_AcceptsReturn = ((CalviNixControl) topHolder.ad().CurrentLink().Command).AcceptsReturn;
				}

				switch(msg.Msg)
				{
					case WM_CONTEXTMENU:
						// Context-menu messages are swallowed in this branch.
						r = true;
						break;
					case WM_NCLBUTTONDOWN:
					case WM_NCRBUTTONDOWN:
					case WM_NCMBUTTONDOWN:
					case WM_MBUTTONDOWN:
						CommandBarBase.CloseAll(false);
						break;
					case WM_RBUTTONDOWN:
					{
						// A right click on a link whose command has its own C1ContextMenu keeps
						// open menus; any other right click closes them all.
						bool closeActiveMenu = true;
						ICommandBarHost tAMenu = GetCBHolderFromPoint(Cursor.Position);
						if (tAMenu != null) 
						{
							CalviNixLink tAMenuCommandLink = tAMenu.ad().LinkAtPoint(Cursor.Position);
							if (tAMenuCommandLink != null && tAMenuCommandLink.Command.C1ContextMenu != null)
								closeActiveMenu = false;
						}
						if (closeActiveMenu)
							CommandBarBase.CloseAll(false);

						g_oMouseDownControl = Control.FromHandle(msg.HWnd);
						s_mouseTimer.Start();

						break;
					}
					case WM_KEYDOWN:
						g_bAltKeyDown = false;
						if(bUsesInheritance)
						{
							switch((int)msg.WParam)
							{
								case (int)Keys.Tab:
									// GetKeyState(16) reads Shift; with its high bit set, Tab
									// moves focus backwards.
									if((NativeMethods.GetKeyState(16) & 0x8000) == 0)
										topHolder.ad().FocusNextControl();
									else
										topHolder.ad().FocusPreviousControl();
									r = true;
									break;
								case (int)Keys.Escape:
									holder.ad().CloseCurrent(true);
									r = true;
									break;
								case (int)Keys.Return:
									// A focused control that accepts Return receives the key
									// itself, because r stays false.
									if(AUTO_MENU && AUTO_MENU_AcceptsReturn)
										break;
									topHolder.ad().ActivateLink();
									r = true;
									break;
								case (int)Keys.LWin:
								case (int)Keys.RWin:
									// Closes menus but lets the Windows key through.
									CommandBarBase.CloseAll(true);
									break;
								case (int)Keys.Right:
									if(AUTO_MENU)
										break;
									topHolder.ad().MoveDown();
									r = true;
									break;
								case (int)Keys.Left:
									if(AUTO_MENU)
										break;
									topHolder.ad().MoveUp();
									r = true;
									break;
								case (int)Keys.Down:
									if(AUTO_MENU)
										break;
									topHolder.ad().SelectNext();
									r = true;
									break;
								case (int)Keys.Up:
									if(AUTO_MENU)
										break;
									topHolder.ad().SelectPrevious();
									r = true;
									break;
								case (int)Keys.Home:
									if(AUTO_MENU)
										break;
									topHolder.ad().Home();
									r = true;
									break;
								case (int)Keys.End:
									if(AUTO_MENU)
										break;
									topHolder.ad().End();
									r = true;
									break;
								default:
									// Other keys select by mnemonic and are swallowed; with a
									// focused control, only a matching shortcut is run.
									if(!AUTO_MENU)
									{
										topHolder.ad().SelectByMnemonic(TranslateKeyChar(ref msg));
										r = true;
									}
									else
									{
										r = InvokeShortcut(msg);
									}
									break;
							}
						}
						else
						{
							r = InvokeShortcut(msg);
						}
						break;
					case WM_KEYUP:
						g_bAltKeyDown = false;
						// A key-up is swallowed exactly when the navigation path above could have
						// handled its key-down.
						r = bUsesInheritance && !AUTO_MENU;
						break;
					case WM_SYSKEYUP:
						// Alt released with no other key in between closes all menus, selects the
						// first main-menu link and swallows the key.
						if(g_bAltKeyDown)
						{
							g_bAltKeyDown = false;

							CommandBarBase.CloseAll(true);

							ICommandBarHost tempCBH = GetTopMostCBHolder();
							if(tempCBH != null)
							{
								tempCBH.ad().SelectLink(tempCBH.CommandLinks.Count > 0 ? tempCBH.CommandLinks[0] : null);
							}

							r = true;									
						}
						
						break;
					case WM_SYSKEYDOWN:
					{
						g_bAltKeyDown = false;
						
						int nWParam = (int)msg.WParam;
						// Alt is ignored while a hosted control has focus; otherwise it closes all
						// menus, and since the flag stays false its release does nothing more.
						if(nWParam == (int)Keys.Menu)
						{	
							if(AUTO_MENU)
							{	
								break;
							}
							else
							{
								CommandBarBase.CloseAll(true);
							}
						}
						else if(nWParam == (int)Keys.F10)
						{
							bool bAltKeyDown, bControlDown, bShiftDown;
							GetModifierKeys(out bAltKeyDown, out bControlDown, out bShiftDown);
							if(bAltKeyDown || bControlDown || bShiftDown)
							{
								// A modified F10 runs a shortcut only when h() is 1, but the key
								// is swallowed either way.
								if(ComponentRegistry.a().h() == 1)
									InvokeShortcut(msg);
							}
							else
							{
								CommandBarBase.CloseAll(true);
							}

							r = true;
						}
						else
						{
							if (!AUTO_MENU)
							{
								r = topHolder.ad().SelectByMnemonic(TranslateKeyChar(ref msg));
							}
						}
						break;
					}
					case WM_LBUTTONDOWN:
					{
						// With a focused hosted control, the click does not close anything yet:
						// g() is saved and s_popupTimer started, and its handler decides later.
						if(AUTO_MENU && !CommandBarBase.Suspended())
						{
							s_popupTick = ComponentRegistry.a().g();
							s_popupTimer.Start();
							break;
						}

						// A click outside every bar closes all bars. While suspended, a click on a
						// bar is forwarded as a MouseDown; otherwise it is left to the bar.
						ICommandBarHost tempCBH = GetCBHolderFromPoint(Cursor.Position);
						if(tempCBH == null)
						{
							CommandBarBase.CloseAll(false);
						}
						else if(CommandBarBase.Suspended())
						{
							CommandBarBase oBarBase = tempCBH.ad();
							Point point = Cursor.Position;
							int x = point.X;
							point = Cursor.Position;
							Point oNewPoint = oBarBase.MapPoint(x, point.Y);
							MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, oNewPoint.X, oNewPoint.Y, 0);
							tempCBH.ad().OnMouseDown(e);
							r = true;
						}
						break;
					}
					case WM_THEMECHANGED:
					case WM_THEMECHANGED_NOTIFY:
						CalviNixHolder.g();
						r = false;
						break;
				}
			}
			
			return r;
		}

		/// <summary>
		/// Offers the menu to the active holder for control, then to each holder from
		/// GetCBHolderForEscapeTo, stopping at the first that handles it.
		/// </summary>
		private static bool ProcessContextMenu(Control control, Point point)
		{
			CalviNixHolder holder = GetCurrentActiveHolder(control);
			while (holder != null) 
			{
				if (holder.a(control, point))
				{
					return true;
				}
				holder = GetCBHolderForEscapeTo(holder);
			}
			return false;
		}

		/// <summary>
		/// Searches registry entries from the highest index down to 0, then the controls
		/// CalviNixDock.a returns for the active form, and returns the first whose a(point) is
		/// true, or null.
		/// </summary>
		private static ICommandBarHost GetCBHolderFromPoint(Point point)
		{
			ComponentRegistry registry = ComponentRegistry.a();
			for(int index = registry.h() - 1; index >= 0; index--)
			{
				ICommandBarHost bar = registry.a(index);
				if(bar.a(point))
				{
					return bar;
				}
			}
			C1Stack controls = new C1Stack();
			controls.AddRange(CalviNixDock.a(Form.ActiveForm));
			foreach(Control control in controls)
			{
				ICommandBarHost bar = control as ICommandBarHost;
				if(bar != null && bar.a(point))
				{
					return bar;
				}
			}
			return null;
		}

		/// <summary>
		/// Climbs from the bottom-most holder through the MDI parent chain and returns the first
		/// visible MainMenu.
		/// </summary>
		private static ICommandBarHost GetTopMostCBHolder()
		{
			for(CalviNixHolder holderForEscapeTo = GetBottomMostCBHolder(); holderForEscapeTo != null; holderForEscapeTo = GetCBHolderForEscapeTo(holderForEscapeTo))
			{
				if(holderForEscapeTo.MainMenu != null && holderForEscapeTo.MainMenu.Visible)
				{
					return holderForEscapeTo.MainMenu;
				}
			}
			return null;
		}

		/// <summary>
		/// Takes the control's form, or else the active form, then its active MDI child, replacing
		/// a FloatingHost with its owner. With no form, it falls back to ActiveHolder and then e();
		/// a non-modal owned form without a holder uses its owner's holder.
		/// </summary>
		private static CalviNixHolder GetCurrentActiveHolder(Control control = null)
		{
			Form form = Form.ActiveForm;
			if(control != null)
			{
				form = control.FindForm();
			}
			if(form!=null && form.ActiveMdiChild != null)
			{
				form = form.ActiveMdiChild;
			}
			if (form is FloatingHost)
			{
				form = form.Owner;
			}
			CalviNixHolder holderByForm;
			if(form == null)
			{
				if(CalviNixHolder.ActiveHolder != null)
				{
					return CalviNixHolder.ActiveHolder;
				}
				else
				{
					return CalviNixHolder.e();
				}
			}
			else
			{
				holderByForm = GetCBHolderFromForm(form);
				if (holderByForm == null && form.Owner != null && !form.Modal)
				{	
					return  GetCBHolderFromForm(form.Owner);
				}
				else
				{
					return holderByForm;
				}
			}
		}


		/// <summary>
		/// Tries the form's own holder, then each MdiParent upward, and returns null if none has
		/// one.
		/// </summary>
		private static CalviNixHolder GetCBHolderFromForm(Form form)
		{
			CalviNixHolder commandBarHolder = null;
			if(form!=null)
			{	
				commandBarHolder = CalviNixHolder.CommandHolderByForm(form);
			}
			if(commandBarHolder != null)
			{
				return commandBarHolder;
			}
			while(form != null)
			{
				form = form.MdiParent;
				if(form!=null)
				{
					commandBarHolder = CalviNixHolder.CommandHolderByForm(form);
					if(commandBarHolder != null)
					{
						return commandBarHolder;
					}		
				}
			}
			return null;
		}
		/// <summary>
		/// For a form that is not an MDI child, it walks the Owner chain until a holder is found,
		/// stopping at a modal form. An MDI child keeps its own holder only if the main menu cannot
		/// merge and the child contains focus; otherwise the nearest MdiParent holder is used.
		/// </summary>
		private static CalviNixHolder GetBottomMostCBHolder()
		{
			Form form = Form.ActiveForm;
			if(form!=null && form.ActiveMdiChild != null)
			{
				form = form.ActiveMdiChild;
			}
			if(form == null)
			{
				return CalviNixHolder.ActiveHolder;
			}
			CalviNixHolder holder = CalviNixHolder.CommandHolderByForm(form);
			if(!form.IsMdiChild)
			{
				while((holder == null) && (!form.Modal))
				{
					form = form.Owner;
					if(form == null)
					{
						break;
					}
					holder = CalviNixHolder.CommandHolderByForm(form);
				}
				return holder;
			}
			if ((holder != null) && (holder.MainMenu != null) && (!holder.MainMenu.CanMerge) && form.ContainsFocus)
			{
				return holder;
			}
			Form oMdiParent;
			while(form!=null)
			{
				oMdiParent = form.MdiParent;
				if(oMdiParent != null)
				{
					holder = CalviNixHolder.CommandHolderByForm(oMdiParent);
					if(holder != null)
					{
						return holder;
					}		
				}
				form = oMdiParent;
			}
			return null;
		}

		/// <summary>
		/// Returns the first holder on the MdiParent chain above the holder's owning form, never
		/// the holder itself. It returns null when the owner is not a Form.
		/// </summary>
		private static CalviNixHolder GetCBHolderForEscapeTo(CalviNixHolder holder)
		{
			Form form = holder.Owner as Form;
			while (form != null)
			{
				form = form.MdiParent;
				if (form != null)
				{
					holder = CalviNixHolder.CommandHolderByForm(form);
					if (holder != null)
					{
						return holder;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Virtual-key codes 18, 17 and 16 are Alt, Ctrl and Shift; a set high bit from GetKeyState
		/// means the key is down.
		/// </summary>
		private static void GetModifierKeys(out bool altDown, out bool controlDown, out bool shiftDown)
		{
			altDown = (NativeMethods.GetKeyState(18) & 0x8000) != 0;
			controlDown = (NativeMethods.GetKeyState(17) & 0x8000) != 0;
			shiftDown = (NativeMethods.GetKeyState(0x10) & 0x8000) != 0;
		}

		/// <summary>
		/// Combines wParam with the live modifier state into a Shortcut and searches from the
		/// active holder outward; the first match wins.
		/// </summary>
		private static CalviNix FindShortcutCommand(Message msg)
		{
			bool bAltKeyDown, bControlDown, bShiftDown;
			GetModifierKeys(out bAltKeyDown, out bControlDown, out bShiftDown);

			Shortcut shortCut = ShortcutText2.BuildShortcut((int)msg.WParam, bAltKeyDown, bControlDown, bShiftDown);
			if(shortCut == Shortcut.None)
			{
				return null;
			}

			CalviNixHolder cbHolder = GetCurrentActiveHolder();
			while(cbHolder!=null)
			{
				CalviNix oCommand = cbHolder.FindCommand(shortCut);

				if(oCommand != null)
				{
					return oCommand;
				}
				cbHolder = GetCBHolderForEscapeTo(cbHolder);
			}

			return null;
		}

		private static bool InvokeShortcut(Message msg)
		{
			return executeCommandLink(FindShortcutCommand(msg));
		}

		/// <summary>
		/// Returns whether a command was invoked, so a null from FindShortcutCommand simply yields
		/// false.
		/// </summary>
		private static bool executeCommandLink(CalviNix command)
		{
			if (command != null)
			{
				command.Invoke(new ClickEventArgs(ClickSourceEnum.Shortcut, null, null));
				return true;
			}
			return false;
		}

		private static Point GetDefaultMenuPoint(Control control)
		{
			Point result;
			if(control is TextBoxBase)
			{
				TextBoxBase textBox = control as TextBoxBase;
				int selectionStart = textBox.SelectionStart;
				// EM_POSFROMCHAR packs the client position of the character at the selection start
				// like an lParam.
				result = LParamToPoint((IntPtr)NativeMethods.SendMessage(textBox.Handle, EM_POSFROMCHAR, selectionStart, 0));
				// The menu goes one text row below the caret. A negative Y, as from a -1 result,
				// falls back to the centre, e.g. (100,20) for a 200×40 box.
				if(result.Y >= 0)
				{
					result.Y += anotherRowHeight(textBox);
				}
				else
				{
					result = new Point(control.Width / 2, control.Height / 2);
				}
			}
			else
			{
				result = new Point(control.Width / 2, control.Height / 2);
			}
			return result;
		}

		/// <summary>
		/// Prefers SelectionFont, as found on RichTextBox, then Font; returns 0 if neither exists
		/// or the value is not a Font.
		/// </summary>
		private static int anotherRowHeight(Control control)
		{
			Type type = control.GetType();
			PropertyInfo property = type.GetProperty("SelectionFont");
			if(property == null)
			{
				property = type.GetProperty("Font");
			}
			if(property == null)
			{
				return 0;
			}
			Font font = property.GetValue(control, null) as Font;
			if(font == null)
			{
				return 0;
			}
			return font.Height;
		}

		internal static Point LParamToPoint(IntPtr lParam)
		{
			// The low word is X and the high word is Y, each sign-extended through short:
			// 0x00140032 gives (50,20) and 0xFFFFFFFF gives (-1,-1).
			return new Point((int)(short)((int)lParam & 65535), (int)(short)((int)lParam >> 16));
		}

		private static CommandMessageFilter s_filter;
		private static ArrayList s_threads;
		private static bool g_bAltKeyDown;
		private static m s_popupTimer;
		private static long s_popupTick;
		private static m s_mouseTimer;
		private static Control g_oMouseDownControl;
		private static byte[] s_keyState;
		/// <summary>
		/// When true, HandleKeyMessage skips its menu-navigation branch.
		/// </summary>
		private static bool s_active;

		internal static bool IsActive()
		{
			return s_active;
		}

		internal static void SetActive(bool value)
		{
			s_active = value;
		}
	}
}
