/*
 * Shows a system menu and a minimize/restore/close button strip for the active MDI child inside a
 * C1MainMenu, and removes them again. The controller builds one popup command and one toolbar
 * lazily on the first Attach, then reuses them. Attach inserts the popup link at the front of the
 * menu's links and docks the toolbar at the right edge. Detach takes both out unless a child is
 * still maximized. Each command takes its caption from the Win32 system menus, falling back to
 * English. A click acts on the active child window.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using C1.Win.CalviNix;
using App.Util;
using ClickEventHandler = C1.Win.CalviNix.ClickEventHandler;

namespace C1.Win.CalviNix
{
	internal class MdiSysMenuController
	{
		/// <summary>
		/// True only once all seven commands have found their caption in a native menu; until then
		/// each Attach retries the lookup.
		/// </summary>
		bool _recentImgEnabled = false;

		MdiSysMenuCommand _cmdRestore = null;
		MdiSysMenuCommand _cmdMaximize = null;
		MdiSysMenuCommand _cmdMinimize = null;
		MdiSysMenuCommand _cmdClose = null;
		MdiSysMenuCommand _cmdNext = null;
		MdiSysMenuCommand _cmdMove = null;
		MdiSysMenuCommand _cmdSize = null;

		CalviNixMenu _sysMenu = null;
		/// <summary>
		/// Largest toolbar width seen so far; it only grows, so the strip keeps a steady left edge
		/// when its width shrinks.
		/// </summary>
		int _tbWidth = 0;
		C1ToolBar _tbCtl = null;
		CalviNixLink _link = null;
		C1MainMenu _mainMenu = null;
		/// <summary>
		/// Attached flag; every public member tests it before touching the menu.
		/// </summary>
		bool _changed = false;

		public MdiSysMenuController(C1MainMenu m)
		{
			_mainMenu = m;
		}

		public bool IsAttached
		{
			get { return _changed; }
		}

		public int ToolBarWidth
		{
			get
			{
				if (_changed && _tbCtl != null)
					return _tbCtl.Width;
				return 0;
			}
		}

		public CalviNixLink ToolBarLink
		{
			get { return _link; }
		}

		public void Attach()
		{
			// The link and toolbar are inserted only on the first call after a Detach, while the
			// icon and layout below refresh on every call.
			if (!_changed)
			{
				if (_sysMenu == null)
					CreateStructures();
				else if (!_recentImgEnabled)
					UpdateStatus();
				
				_link.Command = _sysMenu;
				Form frm = ((IBarHost)_mainMenu).MasterForm;

				if (frm != null)
				{
					frm.SuspendLayout();
					// if Mdi Active Child - enable close or restore if need...
					Form child = ((IBarHost)_mainMenu).MasterForm.ActiveMdiChild;

					if (child != null)
					{
						_cmdMinimize.Enabled = child.MinimizeBox;
						_cmdRestore.Enabled = child.MaximizeBox;

						// Visibility requires a caption found in a native menu and a child with a
						// ControlBox, overriding the English-culture visibility that ResolveText
						// may have set.
						_cmdMinimize.Visible = _cmdMinimize.TextFound && child.ControlBox;
						_cmdRestore.Visible = _cmdRestore.TextFound && child.ControlBox;
						_cmdClose.Visible = _cmdClose.TextFound && child.ControlBox;

						// Index 0 puts the system-menu link ahead of the menu's own items.
						if (child.ControlBox)
							_mainMenu.CommandLinks.Insert(0, _link);
						// The strip is added only if at least one of its three buttons will show.
						if (_cmdMinimize.Visible || _cmdRestore.Visible || _cmdClose.Visible)
							_mainMenu.Controls.Add(_tbCtl);
					}
					frm.ResumeLayout();
				}
				// Set even when there is no master form or active child, so a later Detach still
				// runs.
				_changed = true;
			}
			// Runs on every call, so the icon follows whichever child is now active, or the master
			// once none is left.
			_sysMenu.Icon = GetIcon();		// needed in situations when last child closed
			LayoutToolBar();
		}

		public void Detach()
		{
			if (!_changed) return;
			// Stays attached while the parent has an active child and any child is maximized.
			if (HasSwitch(((IBarHost)_mainMenu).MasterForm)) return;
			_changed = false;
			_mainMenu.SuspendLayout();
			_mainMenu.CommandLinks.Remove(_link);
			_link.Command = null;
			_mainMenu.Controls.Remove(_tbCtl);
			_mainMenu.ResumeLayout();

		}

		public void LayoutToolBar()
		{
			if (!_changed) return;
			Form master = ((IBarHost)_mainMenu).MasterForm;
			if (master == null) return;
			if (_tbWidth < _tbCtl.Width)
				_tbWidth = _tbCtl.Width;
			// Right-aligns the strip: client width 800 and _tbWidth 54 give Left = 745.
			_tbCtl.Left = master.ClientSize.Width - _tbWidth - 1;
			// Aims for 2 px from the top but moves up when the menu is short: menu height 20 and
			// strip height 19 give 1, and a negative result is clamped to 0.
			_tbCtl.Top = Math.Min(2, _mainMenu.Height - _tbCtl.Height);
			if (_tbCtl.Top < 0) 
				_tbCtl.Top = 0;
			_tbCtl.Width = _tbWidth;
		}

		internal bool HasToolBar
		{
			get { return _tbCtl != null; }
		}

		// determines if there are maximized children in mdi parent
		private bool HasSwitch(Form parent)
		{
			if ((parent == null) || !parent.IsMdiContainer)
				return false;
			if (parent.ActiveMdiChild == null)
				return false;
			foreach (Form child in parent.MdiChildren)
			{
				if (child.WindowState == FormWindowState.Maximized)
					return true;
			}
			return false;
		}

		/// <summary>
		/// h1 is the master's system menu and h2 the active child's; either stays IntPtr.Zero when
		/// there is no form or no child.
		/// </summary>
		private void GetMenuHandles(out IntPtr h1, out IntPtr h2)
		{
			h1 = IntPtr.Zero;
			h2 = IntPtr.Zero;
			Form Frm = ((IBarHost)_mainMenu).MasterForm;
			if (Frm != null)
			{
				h1 = NativeMethods.GetSystemMenu(Frm.Handle, false);
				if (Frm.ActiveMdiChild != null)
					h2 = NativeMethods.GetSystemMenu(Frm.ActiveMdiChild.Handle, false);
			}
		}

		private void CreateStructures()
		{
			IntPtr h1, h2;
			GetMenuHandles(out h1, out h2);

			CalviNixHolder ch = ((IBarHost)_mainMenu).CommandHolder;
			_sysMenu = ch.CreateCommand(typeof(CalviNixMenu)) as CalviNixMenu;
			_sysMenu.HideNonRecentLinks = false;
			_sysMenu.Name = "_popSysMenu";
			_sysMenu.Icon = GetIcon();
			_sysMenu.CommandLinks.BeginUpdate();

			// Restore button
			_cmdRestore = new MdiSysMenuCommand(h1, h2, ch, MdiSysMenuCommand.SC_RESTORE, "Restore", Shortcut.None, true, true);
			_sysMenu.CommandLinks.Add(new CalviNixLink(_cmdRestore));

			// Move button
			_cmdMove = new MdiSysMenuCommand(h1, h2, ch, MdiSysMenuCommand.SC_MOVE, "Move", Shortcut.None, false, false);
			int idx = _sysMenu.CommandLinks.Add(new CalviNixLink(_cmdMove));
			_sysMenu.CommandLinks[idx].ButtonLook = ButtonLookFlags.Text;

			// Size button
			_cmdSize = new MdiSysMenuCommand(h1, h2, ch, MdiSysMenuCommand.SC_SIZE, "Size", Shortcut.None, false, false);
			idx = _sysMenu.CommandLinks.Add(new CalviNixLink(_cmdSize));
			_sysMenu.CommandLinks[idx].ButtonLook = ButtonLookFlags.Text;

			// Minimize button
			_cmdMinimize = new MdiSysMenuCommand(h1, h2, ch, MdiSysMenuCommand.SC_MINIMIZE, "Minimize", Shortcut.None, true, true);
			_sysMenu.CommandLinks.Add(new CalviNixLink(_cmdMinimize));

			// Maximize button
			_cmdMaximize = new MdiSysMenuCommand(h1, h2, ch, MdiSysMenuCommand.SC_MAXIMIZE, "Maximize", Shortcut.None, true, false);
			_sysMenu.CommandLinks.Add(new CalviNixLink(_cmdMaximize));

			// Close button
			_cmdClose = new MdiSysMenuCommand(h1, h2, ch, MdiSysMenuCommand.SC_CLOSE, "Close", Shortcut.CtrlF4, true, true);
			idx = _sysMenu.CommandLinks.Add(new CalviNixLink(_cmdClose));
			_sysMenu.CommandLinks[idx].Delimiter = true;

			// Next button
			_cmdNext = new MdiSysMenuCommand(h1, h2, ch, MdiSysMenuCommand.SC_NEXTWINDOW, "Next", Shortcut.CtrlF6, false, true);
			idx = _sysMenu.CommandLinks.Add(new CalviNixLink(_cmdNext));
			_sysMenu.CommandLinks[idx].ButtonLook = ButtonLookFlags.Text;

			_sysMenu.CommandLinks.EndUpdate();

			// All seven must succeed; if any fails, the next Attach calls UpdateStatus to try
			// again.
			_recentImgEnabled = _cmdRestore.TextFound && _cmdMinimize.TextFound && _cmdMaximize.TextFound && 
				_cmdClose.TextFound && _cmdMove.TextFound && _cmdNext.TextFound && _cmdSize.TextFound;

			// create main link
			_link = new CalviNixLink();
			_link.ButtonLook = ButtonLookFlags.Image;
			// create container
			_tbCtl = new C1ToolBar();
			((IBarHost)_tbCtl).Attach(_mainMenu.CommandHolder, _mainMenu.FindForm());
			_tbCtl.Name = "_barMDISys";
			_tbCtl.BackColor = Color.Transparent;
			_tbCtl.Text = "MDISysMenu";
			_tbCtl.ButtonLookHorz = ButtonLookFlags.Image;
			_tbCtl.CommandLinks.BeginUpdate();
			// These links wrap the same command instances as the popup, so Enabled and Visible set
			// in Attach apply to the strip too.
			_tbCtl.CommandLinks.Add(new CalviNixLink(_cmdMinimize));
			_tbCtl.CommandLinks.Add(new CalviNixLink(_cmdRestore));
			_tbCtl.CommandLinks.Add(new CalviNixLink(_cmdClose));
			_tbCtl.CommandLinks.EndUpdate();
			_tbCtl.MinButtonSize = 18;
		}

		private void UpdateStatus()
		{
			IntPtr h1, h2;
			GetMenuHandles(out h1, out h2);

			bool res = _cmdRestore.ResolveText(h1, h2);
			// ResolveText sits in the condition so it runs for every command; a single failure
			// makes res false without skipping the remaining lookups.
			res = _cmdMinimize.ResolveText(h1, h2) ? res : false;
			res = _cmdMaximize.ResolveText(h1, h2) ? res : false;
			res = _cmdClose.ResolveText(h1, h2) ? res : false;
			res = _cmdMove.ResolveText(h1, h2) ? res : false;
			res = _cmdNext.ResolveText(h1, h2) ? res : false;
			res = _cmdSize.ResolveText(h1, h2) ? res : false;

			_recentImgEnabled = res;
		}

		private Icon GetIcon() // returns the active child's icon, else the master's
		{
			Form parent = ((IBarHost)_mainMenu).MasterForm;
			if (parent != null)
			{
				Form child = parent.ActiveMdiChild;
				// A child without an icon falls through to the master's icon.
				if ((child != null) && (child.Icon != null))
					return child.Icon;
				if (parent.Icon != null)
					return parent.Icon;
			}
			return null;
		}
	}

	internal class MdiSysMenuCommand : CalviNix
	{
		/// <summary>
		/// Win32 system-command IDs, used both to look up menu items by command and as the wParam
		/// of WM_SYSCOMMAND.
		/// </summary>
		internal const int SC_SIZE = 0xF000;
		internal const int SC_MOVE = 0xF010;
		internal const int SC_MINIMIZE = 0xF020;
		internal const int SC_MAXIMIZE = 0xF030;
		internal const int SC_NEXTWINDOW = 0xF040;
		internal const int SC_CLOSE = 0xF060;
		internal const int SC_RESTORE = 0xF120;
		internal const int WM_SYSCOMMAND = 0x0112;

		private int _id;
		private string _enText = string.Empty;
		/// <summary>
		/// Latches true on the first successful lookup; after that ResolveText returns at once
		/// without querying again.
		/// </summary>
		bool _found = false;
		
		public MdiSysMenuCommand(IntPtr menuH1, IntPtr menuH2, CalviNixHolder ch, int sc, string enText, 
			Shortcut sk, bool image, bool enabled)
		{
			_id = sc;
			_enText = enText;
			this.Name = "cmd"+ _enText;
			this.Category = "MDISysMenu";
			// Resolved before Enabled and Shortcut are set, so a lookup failure still leaves the
			// English caption in place.
			ResolveText(menuH1, menuH2);
			Enabled = enabled;
			Shortcut = sk;
			if (image)
			{
				Assembly asm = Assembly.GetAssembly(typeof(CalviNix));
				// The resource name comes from the English text, so "Restore" loads
				// Resources.Restore.bmp; magenta pixels become transparent.
				Image = new Bitmap(asm.GetManifestResourceStream("C1.Win.CalviNix.Resources." + _enText +".bmp"));
				((Bitmap)Image).MakeTransparent(Color.Magenta);
			}
			Click += new ClickEventHandler(VSCommand_Click);
			// Registers the command with the holder that the popup and the strip share.
			ch.Commands.Add(this);
		}

		public bool ResolveText(IntPtr h1, IntPtr h2)
		{
			if (!_found)
			{
				UpdateLastState(h1, h2);
				if (!_found)
					Text = _enText;
				// An unresolved command stays visible only under an English UI, where its fallback
				// caption fits.
				Visible = _found ? true :
					(System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en");
			}
			return _found;
		}

		public bool TextFound 
		{
			get { return _found; }
		}

		private void UpdateLastState(IntPtr h1, IntPtr h2)
		{
			// The master's menu is tried first; the child's is queried only if that lookup fails.
			DoUpdateLastState(h1);
			if (!_found)
				DoUpdateLastState(h2);
		}
		
		private void DoUpdateLastState(IntPtr h)
		{
			if (h == IntPtr.Zero)
				return;
			StringBuilder stb = new StringBuilder(128);
			// Flag 0 looks the item up by command ID; a return of 0 means the menu has no such
			// item or it has no text.
			int res = NativeMethods.GetMenuString(h, (uint)_id, stb, 128, 0u);
			if (res == 0) return;
			_found = true;

			string str = stb.ToString();
			int tab = str.IndexOf('\t');
			// Drops the accelerator text after a tab, so "Close\tCtrl+F4" becomes "Close"; a tab
			// at index 0 is left in place.
			if (tab > 0)
				str = str.Substring(0, tab);
			Text = str;
		}

		private void VSCommand_Click(object sender, ClickEventArgs e)
		{
			Form master = ((IBarHost)Owner.MainMenu).MasterForm;
			if (master == null) return;
			Form child = master.ActiveMdiChild;
			if (child == null) return;

			// Maximize, Move and Size have no case here, so clicking them does nothing.
			switch (_id)
			{
				case SC_MINIMIZE:
					child.WindowState = FormWindowState.Minimized;
					break;
				case SC_RESTORE:
					child.WindowState = FormWindowState.Normal;
					break;
				case SC_CLOSE:
					child.Close();
					if (Owner.MainMenu != null)
						Owner.MainMenu.MoreMenuInstance.Detach();
					break;
				case SC_NEXTWINDOW:
					// Passes the request to Windows as a system command on the child, which
					// activates the next MDI child.
					NativeMethods.SendMessage(child.Handle, WM_SYSCOMMAND, SC_NEXTWINDOW, 0);
					break;
			}
		}
	}
}
