/*
 * Shows system-command buttons and a popup for the active MDI child on a main menu, and hides them
 * again. On the first ShowSysCommands call, C1SysMDIMenu builds seven MdiSysCmd commands. All
 * seven go into a popup attached to a link inserted first in the owner's command links. Minimize,
 * Restore and Close also go onto a small toolbar added to the owner's controls. Each MdiSysCmd
 * reads its caption from the master or child window's system menu, falls back to an English text,
 * and on click acts on the active MDI child, while RefreshLocation keeps the toolbar at the right
 * edge of the master form's client area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	// MDI Sys menu management
	internal class C1SysMDIMenu
	{
		/// <summary>
		/// True once all seven commands found their caption in a system menu; while false, the next
		/// show retries the lookup through RetrieveTexts.
		/// </summary>
		private bool _complete = false;

		private MdiSysCmd _cmdSysRestore;
		private MdiSysCmd _cmdSysMinimize;
		private MdiSysCmd _cmdSysMaximize;
		private MdiSysCmd _cmdSysClose;
		private MdiSysCmd _cmdSysMove;
		private MdiSysCmd _cmdSysNext;
		private MdiSysCmd _cmdSysSize;
		private CalviNixMenu _popSysMenu;
		/// <summary>
		/// Widest toolbar width seen so far; it only grows, so the right-aligned bar keeps one
		/// position even if its measured width later shrinks.
		/// </summary>
		private int _barWidth = 0;
		private C1ToolBar _barMDISys;
		private CalviNixLink _linkSys;
		private C1MainMenu _owner;
		private bool _visible;

		public C1SysMDIMenu(C1MainMenu m) 
		{
			_owner = m;
		}

		public bool Visible
		{
			get 
			{ 
				return _visible; 
			}
		}

		/// <summary>
		/// Zero while hidden or before the toolbar exists, so callers reserve space only while the
		/// bar is shown.
		/// </summary>
		public int Width
		{
			get
			{
				if(_visible && _barMDISys != null)
				{
					return _barMDISys.Width;
				}
				return 0;
			}
		}

		public CalviNixLink LinkSys
		{
			get
			{
				return _linkSys;
			}
		}

		/// <summary>
		/// The build and attach work runs only on the hidden-to-visible transition; the icon and
		/// location refresh on every call, so calling again after the active child changes updates
		/// both.
		/// </summary>
		public void ShowSysCommands()
		{
			if(!_visible)
			{
				if(_popSysMenu == null)
					BuildSysCommands();
				else if(!_complete)
					RetrieveTexts();

				// Reattached on each show because HideSysCommands sets the link's command to null.
				_linkSys.Command = _popSysMenu;

				Form f = ((IBarInternal)_owner).MasterForm;
				if(f != null)
				{
					f.SuspendLayout();

					Form fc = ((IBarInternal)_owner).MasterForm.ActiveMdiChild;

					if(fc != null)
					{
						// sync state of window with mdi child
						_cmdSysMinimize.Enabled = fc.MinimizeBox;
						// Restore follows the child's MaximizeBox; Maximize is not synced here.
						_cmdSysRestore.Enabled	= fc.MaximizeBox;
						// This overwrites the Visible set by RetrieveText: a button shows only if
						// its caption was found and the child has a control box, so an English
						// fallback caption hides these three.
						_cmdSysMinimize.Visible = _cmdSysMinimize.Complete && fc.ControlBox;
						_cmdSysRestore.Visible	= _cmdSysRestore.Complete && fc.ControlBox;
						_cmdSysClose.Visible    = _cmdSysClose.Complete && fc.ControlBox;

                        // Index 0 puts the icon link first on the menu; the link and the toolbar
                        // are added under separate conditions.
                        if (fc.ControlBox)
                            _owner.CommandLinks.Insert(0, _linkSys);

                        if (_cmdSysMinimize.Visible || _cmdSysRestore.Visible || _cmdSysClose.Visible)
                            _owner.Controls.Add(_barMDISys);
                    }
					f.ResumeLayout();
				}
				
				// Set even when there is no master form or no active child, so nothing is retried
				// until HideSysCommands resets it.
				_visible = true;
			}
            _popSysMenu.Icon = ExtractIcon();
            RefreshLocation();
		}

		/// <summary>
		/// Does nothing while hidden or while any MDI child is still maximized; otherwise it
		/// detaches the link, clears its popup and removes the toolbar inside one layout
		/// suspension.
		/// </summary>
		public void HideSysCommands()
		{
			if(!_visible)
				return;

			if(IsMDIMaximized(((IBarInternal)_owner).MasterForm))
				return;

			_visible = false;

			_owner.SuspendLayout();
			_owner.CommandLinks.Remove(_linkSys);
			_linkSys.Command = null;
			_owner.Controls.Remove(_barMDISys);
			_owner.ResumeLayout();
		}

		public void RefreshLocation()
		{
			if(!_visible)
				return;

			Form masterForm = ((IBarInternal)_owner).MasterForm;

			if(masterForm == null)
				return;

			if(_barWidth < _barMDISys.Width)
				_barWidth = _barMDISys.Width;

			// Example: client width 800 and cached width 60 give Left = 800 - 61 = 739, one pixel
			// clear of the right edge.
			_barMDISys.Left = masterForm.ClientSize.Width - (_barWidth+1);
			// Two pixels down unless the owner is too short; e.g. owner height 20 and bar height
			// 19 give Min(2, 1) = 1, and a negative result is clamped to 0.
			_barMDISys.Top = System.Math.Min(2, _owner.Height - _barMDISys.Height);  
			if (_barMDISys.Top<0) _barMDISys.Top = 0;
			_barMDISys.Width = _barWidth;
		}

		internal bool HasMDISys
		{
			get
			{
				return _barMDISys != null;
			}
		}
		
		// Can't check the windowstate is maximized to determine if the MDISys 
		// is visible.  Must enumerate views looking for any maximized.
		private bool IsMDIMaximized(Form parentForm)
		{
			if(parentForm == null || !parentForm.IsMdiContainer)
				return false;

			// With no active child nothing counts as maximized, even if MdiChildren holds
			// maximized forms.
			if(parentForm.ActiveMdiChild == null)
				return false;

			foreach(Form f in parentForm.MdiChildren)
			{
				if(f.WindowState == FormWindowState.Maximized)
					return true;
			}
			return false;
		}

		/// <summary>
		/// GetSystemMenu with false returns each window's current system menu; a handle stays
		/// IntPtr.Zero when its form is absent.
		/// </summary>
		private void _getMenuHandles(out IntPtr master, out IntPtr child)
		{
			master = IntPtr.Zero;
			child = IntPtr.Zero;

			Form masterForm = ((IBarInternal)_owner).MasterForm;

			if(masterForm != null)
			{
				master = Win32.GetSystemMenu(masterForm.Handle, false);

				if(masterForm.ActiveMdiChild != null)
					child  = Win32.GetSystemMenu(masterForm.ActiveMdiChild.Handle, false);
			}
		}

		private void _destroyMenuHanles(IntPtr h1, IntPtr h2)
		{
			// menu destroy is not needed anymore
		}

		internal void OnVisualStyleChanged()
		{
			if (_barMDISys != null && _owner!=null)
			{
				// For Custom the bar takes the owner's VisualStyleBase instead of the Custom
				// value.
				if (_owner.VisualStyle!=VisualStyle.Custom)
				{
					_barMDISys.VisualStyle = _owner.VisualStyle;
				}
				else
				{
					_barMDISys.VisualStyle = _owner.VisualStyleBase;
				}
			}
		}

		internal void OnBackColorChanged()
		{
			// Needs _barMDISys to exist; BuildSysCommands calls this only after creating the bar.
			_barMDISys.BackColor = _owner.BackColor;
		}

		internal void OnBackHiColorChanged()
		{
		}

		/// <summary>
		/// Creates the popup through the owner's command holder and the seven commands in menu
		/// order, each looking up its caption with the handles read here.
		/// </summary>
		private void BuildSysCommands()
		{
			IntPtr h1, h2;
			_getMenuHandles(out h1, out h2);

			CalviNixHolder ch = ((IBarInternal)_owner).CommandHolder;

			_popSysMenu = ch.CreateCommand(typeof(CalviNixMenu)) as CalviNixMenu;
			_popSysMenu.HideNonRecentLinks = false;
			_popSysMenu.Name = "_popSysMenu";
			_popSysMenu.Icon = ExtractIcon();
			_popSysMenu.CommandLinks.BeginUpdate();

			// The last two arguments are image and enabled: Maximize has an image but starts
			// disabled, Move and Size have neither, and Next is enabled but text-only.
			_cmdSysRestore   = new MdiSysCmd(h1, h2, ch, 0xF120, "Restore", Shortcut.None   , true, true);
			_popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysRestore));

			_cmdSysMove      = new MdiSysCmd(h1, h2, ch, 0xF010, "Move", Shortcut.None      , false, false);
			int linkIdx = _popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysMove));
			_popSysMenu.CommandLinks[linkIdx].ButtonLook = ButtonLookFlags.Text;

			_cmdSysSize      = new MdiSysCmd(h1, h2, ch, 0xF000, "Size", Shortcut.None      , false, false);
			linkIdx = _popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysSize));
			_popSysMenu.CommandLinks[linkIdx].ButtonLook = ButtonLookFlags.Text;

			_cmdSysMinimize  = new MdiSysCmd(h1, h2, ch, 0xF020, "Minimize", Shortcut.None  , true, true);
			_popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysMinimize));
			
			_cmdSysMaximize  = new MdiSysCmd(h1, h2, ch, 0xF030, "Maximize", Shortcut.None  , true, false);
			_popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysMaximize));
			
			_cmdSysClose     = new MdiSysCmd(h1, h2, ch, 0xF060, "Close"   , Shortcut.CtrlF4  , true, true);
			linkIdx = _popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysClose));
			// The Close link is marked as a delimiter.
			_popSysMenu.CommandLinks[linkIdx].Delimiter = true;

			_cmdSysNext      = new MdiSysCmd(h1, h2, ch, 0xF040, "Next"    , Shortcut.CtrlF6 , false, true);
			linkIdx = _popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysNext));
			_popSysMenu.CommandLinks[linkIdx].ButtonLook = ButtonLookFlags.Text;

			_popSysMenu.CommandLinks.EndUpdate();
			
			_destroyMenuHanles(h1, h2);

			_linkSys = new CalviNixLink();
			_linkSys.ButtonLook = ButtonLookFlags.Image;

			// The toolbar shares the owner's command holder and form, and gets its style and back
			// color before links are added.
			_barMDISys = new C1ToolBar(true);
			((IBarInternal)_barMDISys).SetHolderAndMasterForm(_owner.CommandHolder, _owner.FindForm());
			_barMDISys.Name = "_barMDISys";
			OnVisualStyleChanged();
			OnBackColorChanged();
			OnBackHiColorChanged();
			
			_barMDISys.Border.Width = 0;
			_barMDISys.Text = "MDISysMenu";
			_barMDISys.ButtonLookHorz = ButtonLookFlags.Image;
			_barMDISys.CommandLinks.BeginUpdate();
			// The same command objects as in the popup, so enabling or hiding one affects both
			// places.
			_barMDISys.CommandLinks.Add(new CalviNixLink(_cmdSysMinimize));
			_barMDISys.CommandLinks.Add(new CalviNixLink(_cmdSysRestore));
			_barMDISys.CommandLinks.Add(new CalviNixLink(_cmdSysClose));
			_barMDISys.CommandLinks.EndUpdate();
			_barMDISys.MinButtonSize = 18;

			// All seven must succeed; any failed lookup makes the next ShowSysCommands call
			// RetrieveTexts.
			_complete = _cmdSysRestore.Complete && _cmdSysMinimize.Complete && 
					    _cmdSysMaximize.Complete && _cmdSysClose.Complete && 
						_cmdSysMove.Complete && _cmdSysNext.Complete && _cmdSysSize.Complete;

		}

		private void RetrieveTexts()
		{
			IntPtr h1, h2;
			_getMenuHandles(out h1, out h2);

			bool complete;

			complete = _cmdSysRestore.RetrieveText(h1, h2);
			// RetrieveText runs before the && so every command gets its retry; putting complete
			// first would short-circuit and skip the rest after one failure.
			complete = _cmdSysMinimize.RetrieveText(h1, h2) && complete;
			complete = _cmdSysMaximize.RetrieveText(h1, h2) && complete;
			complete = _cmdSysClose.RetrieveText(h1, h2)    && complete; 
			complete = _cmdSysMove.RetrieveText(h1, h2)     && complete;
			complete = _cmdSysNext.RetrieveText(h1, h2)     && complete;
			complete = _cmdSysSize.RetrieveText(h1, h2)     && complete;

			_destroyMenuHanles(h1, h2);

			_complete = complete;
		}

		/// <summary>
		/// Prefers the active child's icon, then the master form's; null without a master form or
		/// when neither has one.
		/// </summary>
		private Icon ExtractIcon()
		{
			Form masterForm = ((IBarInternal)_owner).MasterForm;

			if(masterForm != null)
			{
				Form child = masterForm.ActiveMdiChild;

				if(child != null && child.Icon != null)
					return child.Icon;

				if(masterForm.Icon != null)
					return masterForm.Icon;
			}

			return null;
		}
	}
		
	/// <summary>
	/// A system-menu command identified by _sc; the English text is its caption fallback and also
	/// forms its name and bitmap resource name.
	/// </summary>
	internal class MdiSysCmd : CalviNix
	{
		private int _sc;
		private bool _complete;
		private string _enText = string.Empty; 
		
		public MdiSysCmd(IntPtr menuH1, IntPtr menuH2, CalviNixHolder ch, int sc, string enText, Shortcut sk, bool image, bool enabled)
		{
			_sc = sc;
			_enText = enText;
			// E.g. enText "Close" gives Name "cmdClose" and resource
			// "C1.Win.CalviNix.Resources.Close.bmp".
			Name = "cmd" + _enText;
			Category = "MDISysMenu";
			RetrieveText(menuH1, menuH2);
			Enabled = enabled;
			Shortcut = sk;

			if(image)
			{
				Assembly asm=Assembly.GetAssembly(typeof(CalviNix));
				Stream s=asm.GetManifestResourceStream("C1.Win.CalviNix.Resources." + _enText + ".bmp");
				// Magenta pixels are made transparent after loading.
				Image = new Bitmap(s);
				((Bitmap)Image).MakeTransparent(Color.Magenta);
			}

			Click += new ClickEventHandler(_onClick);

			// Registers itself in the holder's Commands, so each build adds seven commands there.
			ch.Commands.Add(this);
		}

		/// <summary>
		/// Once a caption is found, later calls return true without reading menus; until then Text
		/// is the English fallback and the command is visible only under an English UI culture.
		/// </summary>
		public bool RetrieveText(IntPtr menuH1, IntPtr menuH2)
		{
			if(!_complete)
			{
				_getSysCaption(menuH1, menuH2);

				if(!_complete)
					Text = _enText;

				Visible = _complete || CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en";
			}
			return _complete;
		}

		public bool Complete
		{
			get
			{
				return _complete;
			}
		}

		private void _getSysCaption(IntPtr menuH1, IntPtr menuH2)
		{
			// Tries the master form's menu first and the child's menu only if that found nothing.
			_getSysCaption(menuH1);

			if(!_complete)
				_getSysCaption(menuH2);
		}

		private void _getSysCaption(IntPtr menuHandle)
		{
			if(menuHandle == System.IntPtr.Zero)
				return;

			StringBuilder caption = new StringBuilder(128);
			// Flag 0 looks the item up by command id; a zero return leaves _complete false and
			// Text unchanged.
			if(Win32.GetMenuString(menuHandle, (uint)_sc, caption, 128, 0) == 0)
				return;
		
			_complete = true;
			string text = caption.ToString();
			// Text after a tab is the shortcut hint, e.g. "Close\tCtrl+F4" becomes "Close"; a tab
			// at index 0 is left in place.
			int pos = text.IndexOf('\t');

			if(pos > 0)
				text = text.Substring(0, pos);

			Text = text;
		}

		/// <summary>
		/// Acts on the main menu's master form's active MDI child and does nothing without one; the
		/// Maximize, Move and Size ids have no case here.
		/// </summary>
		private void _onClick(object sender, ClickEventArgs e)
		{
			Form masterForm = ((IBarInternal)Owner.MainMenu).MasterForm;

			if (masterForm == null)
				return;

			Form child = masterForm.ActiveMdiChild;

			if (child == null)
				return;

			switch(_sc)
			{
				case 0xF020:
					child.WindowState = FormWindowState.Minimized;
					break;

				case 0xF120:
					child.WindowState = FormWindowState.Normal;
					break;

				case 0xF060:
					child.Close();

					// HideSysCommands still keeps the commands if another child remains maximized.
					if (Owner.MainMenu != null)
						Owner.MainMenu.SysMDIMenu.HideSysCommands();

                    break;
                    
                case 0xF040:
                    // WM_SYSCOMMAND, SC_NEXTWINDOW
                    Win32.SendMessage(child.Handle, 0x0112, 0xF040, 0);
                    break;
			}
		}

	}
}
