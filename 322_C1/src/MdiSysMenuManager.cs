/*
 * Puts the system menu and the minimize, restore and close buttons of the active MDI child onto a
 * C1MainMenu. The first Attach builds a popup of seven MdiSysCommands, an icon link at the front
 * of the menu's links, and a small toolbar at the menu's right edge. Detach takes them off again
 * unless an MDI child is still maximized, and PositionToolBar keeps the toolbar right-aligned.
 * _sysPopup records whether every command found its system menu entry, and later Attach calls
 * retry the lookup until it does.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Util.Win;

internal class MdiSysMenuManager
{
	/// <summary>
	/// specifies if popup menu is initialized
	/// </summary>
	private bool _sysPopup;

	private MdiSysCommand _barRestore;
	private MdiSysCommand _barMinimize;
	private MdiSysCommand _barMaximize;
	private MdiSysCommand _barClose;
	private MdiSysCommand _barNext;
	private MdiSysCommand _barMove;
	private MdiSysCommand _barSize;


	private CalviNixMenu _menuSys;
	/// <summary>
	/// Widest toolbar width seen so far. It only grows, so the toolbar never becomes narrower than
	/// it has been.
	/// </summary>
	private int _width;
	private C1ToolBar _barSys;
	private CalviNixLink _link;

	private C1MainMenu _mainMenu;
	private bool _visible;

	public MdiSysMenuManager(C1MainMenu c1MainMenu)
	{
		_mainMenu = c1MainMenu;
	}

	public bool IsAttached
	{
		get
		{
			return _visible;
		}
	}
	public int ToolBarWidth
	{
		get
		{
			if (_visible && _barSys != null)
			return _barSys.Width;
			else
			return 0;
		}
	}

	public CalviNixLink SysMenuLink
	{
		get { return _link; }
	}

	/// <summary>
	/// When already attached, only the icon and the toolbar position are refreshed, so repeated
	/// calls act as an update. On a first call with no active MDI child nothing is added, yet
	/// _visible still becomes true.
	/// </summary>
	public void Attach()
	{
		if (!_visible)
		{
			if (_menuSys == null)
				InitSysPopup();
			else if (_sysPopup == false )
				CheckStatus();

			_link.Command = _menuSys;

			Form masterForm = ((IBarInternal)_mainMenu).MasterForm;
			if (masterForm != null)
			{
				masterForm.SuspendLayout();

				Form form = ((IBarInternal)_mainMenu).MasterForm.ActiveMdiChild;
				if (form != null)
				{
					// The buttons follow the child form: minimize and restore are enabled from
					// MinimizeBox and MaximizeBox. Each button shows only if its system menu entry
					// was found and the child has a control box.
					_barMinimize.Enabled = form.MinimizeBox;
					_barRestore.Enabled = form.MaximizeBox;
					_barMinimize.Visible = _barMinimize.Found && form.ControlBox;
					_barRestore.Visible = _barRestore.Found && form.ControlBox;
					_barClose.Visible = _barClose.Found && form.ControlBox;

					if (form.ControlBox)
						_mainMenu.CommandLinks.Insert(0, _link);

					if (_barMinimize.Visible || _barRestore.Visible || _barClose.Visible)
						_mainMenu.Controls.Add(_barSys);
				}

				masterForm.ResumeLayout();
			}

			_visible = true;
		}
		_menuSys.Icon = GetIcon();

		PositionToolBar();
	}


	/// <summary>
	/// Leaves everything in place while any MDI child is maximized. Otherwise it removes the link
	/// and the toolbar from the menu and clears the link's command.
	/// </summary>
	public void Detach()
	{
		if (_visible == false)
			return;

		// if MDI child form window state is maximized, does not close
		if (CheckMDIMaximized(((IBarInternal)_mainMenu).MasterForm))
			return;

		_visible = false;

		_mainMenu.SuspendLayout();
		_mainMenu.CommandLinks.Remove(_link);
		_link.Command = null;
		_mainMenu.Controls.Remove(_barSys);
		_mainMenu.ResumeLayout();
	}

	public void PositionToolBar()
	{
		if (!_visible)
			return;

		Form form = ((IBarInternal)_mainMenu).MasterForm;
		if (form == null)
			return;

		if (_width < _barSys.Width)
			_width = _barSys.Width;

		// Right-aligns the toolbar with a 1 pixel gap: with a client width of 800 and _width of
		// 60, Left is 739. Top is at most 2 and never negative: a menu 24 high with a bar 20 high
		// gives 2, and a menu 20 high with a bar 22 high gives 0.
		_barSys.Left = form.ClientSize.Width - _width - 1;
		_barSys.Top = Math.Min(2, _mainMenu.Height - _barSys.Height);
		if (_barSys.Top < 0)
			_barSys.Top = 0;

		_barSys.Width = _width;
	}

	internal bool HasToolBar
	{
		get
		{
			return _barSys != null;
		}
	}

	/// <summary>
	/// True only for an MDI container with an active child in which some child, not necessarily the
	/// active one, is maximized.
	/// </summary>
	private bool CheckMDIMaximized(Form form)
	{
		if (form == null || form.IsMdiContainer == false)
			return false; 

		if (form.ActiveMdiChild == null)
			return false;

		foreach (Form f in form.MdiChildren)
		{
			if (f.WindowState == FormWindowState.Maximized)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Both handles stay zero when there is no master form, and the child handle stays zero when
	/// there is no active child; GetText skips zero handles. GetSystemMenu with false reads the
	/// window's current system menu without resetting it.
	/// </summary>
	private void GetMenuHandle(out IntPtr hWndMain, out IntPtr hWndChild)
	{
		hWndMain = IntPtr.Zero;
		hWndChild = IntPtr.Zero;

		Form masterForm = ((IBarInternal)_mainMenu).MasterForm;
		if (masterForm != null)
		{
			hWndMain = Win32.GetSystemMenu(masterForm.Handle, false);
			if (masterForm.ActiveMdiChild != null)
				hWndChild = Win32.GetSystemMenu(masterForm.ActiveMdiChild.Handle, false);
		}

	}

	private void DestroyHandle(IntPtr hWndMain, IntPtr hWndChild)
	{
	}

	/// <summary>
	/// Under the Custom style the toolbar takes the menu's base style instead.
	/// </summary>
	internal void ApplyVisualStyle()
	{
		if (_barSys != null && _mainMenu != null)
		{
			if (_mainMenu.VisualStyle != VisualStyle.Custom)
				_barSys.VisualStyle = _mainMenu.VisualStyle;
			else
				_barSys.VisualStyle = _mainMenu.VisualStyleBase;
		}
	}

	internal void ApplyBackColor()
	{
		// Uses _barSys without a null check, so it must run only after InitSysPopup has created
		// the toolbar.
		_barSys.BackColor = _mainMenu.BackColor;
	}

	internal void InitializeHook()
	{
	}

	/// <summary>
	/// Builds the popup, link and toolbar once, from the system menus of the master form and its
	/// current active child. The toolbar links point at the same minimize, restore and close
	/// command objects that the popup uses.
	/// </summary>
	private void InitSysPopup()
	{
		IntPtr hWndMain, hWndChild;
		GetMenuHandle(out hWndMain, out hWndChild);

		CalviNixHolder cmdHolder = ((IBarInternal)_mainMenu).CommandHolder;
		_menuSys = cmdHolder.CreateCommand(typeof(CalviNixMenu)) as CalviNixMenu;
		_menuSys.HideNonRecentLinks = false;
		_menuSys.Name = "_popSysMenu";
		_menuSys.Icon = GetIcon();

		_menuSys.CommandLinks.BeginUpdate();
		_barRestore = new MdiSysCommand(hWndMain, hWndChild, cmdHolder, Win32.SC_RESTORE, "Restore", Shortcut.None, true, true);
		_menuSys.CommandLinks.Add(new CalviNixLink(_barRestore));
		_barMove = new MdiSysCommand(hWndMain, hWndChild, cmdHolder, Win32.SC_MOVE, "Move", Shortcut.None, false, false);
		int index = _menuSys.CommandLinks.Add(new CalviNixLink(_barMove));
		_menuSys.CommandLinks[index].ButtonLook = ButtonLookFlags.Text;
		_barSize = new MdiSysCommand(hWndMain, hWndChild, cmdHolder, Win32.SC_SIZE, "Size", Shortcut.None, false, false);
		index = _menuSys.CommandLinks.Add(new CalviNixLink(_barSize));
		_menuSys.CommandLinks[index].ButtonLook = ButtonLookFlags.Text;
		_barMinimize = new MdiSysCommand(hWndMain, hWndChild, cmdHolder, Win32.SC_MINIMIZE, "Minimize", Shortcut.None, true, true);
		_menuSys.CommandLinks.Add(new CalviNixLink(_barMinimize));
		_barMaximize = new MdiSysCommand(hWndMain, hWndChild, cmdHolder, Win32.SC_MAXIMIZE, "Maximize", Shortcut.None, true, false);
		_menuSys.CommandLinks.Add(new CalviNixLink(_barMaximize));
		_barClose = new MdiSysCommand(hWndMain, hWndChild, cmdHolder, Win32.SC_CLOSE, "Close", Shortcut.CtrlF4, true, true);
		index = _menuSys.CommandLinks.Add(new CalviNixLink(_barClose));
		_menuSys.CommandLinks[index].Delimiter = true;
		_barNext = new MdiSysCommand(hWndMain, hWndChild, cmdHolder, Win32.SC_NEXTWINDOW, "Next", Shortcut.CtrlF6, false, true);
		index = _menuSys.CommandLinks.Add(new CalviNixLink(_barNext));
		_menuSys.CommandLinks[index].ButtonLook = ButtonLookFlags.Text;
		_menuSys.CommandLinks.EndUpdate();

		DestroyHandle(hWndMain, hWndChild);

		_link = new CalviNixLink();
		_link.ButtonLook = ButtonLookFlags.Image;
		_barSys = new C1ToolBar(true);
		((IBarInternal)_barSys).SetHolderAndMasterForm(_mainMenu.CommandHolder, _mainMenu.FindForm());
		_barSys.Name = "_barMDISys";

		ApplyVisualStyle();
		ApplyBackColor();
		InitializeHook();

		_barSys.Border.Width = 0;
		_barSys.Text = "MDISysMenu";
		_barSys.ButtonLookHorz = ButtonLookFlags.Image;
		_barSys.CommandLinks.BeginUpdate();
		_barSys.CommandLinks.Add(new CalviNixLink(_barMinimize));
		_barSys.CommandLinks.Add(new CalviNixLink(_barRestore));
		_barSys.CommandLinks.Add(new CalviNixLink(_barClose));
		_barSys.CommandLinks.EndUpdate();
		_barSys.MinButtonSize = 18;

		// True only when all seven commands found their entry; otherwise later Attach calls go
		// through CheckStatus.
		_sysPopup = _barRestore.Found && _barMinimize.Found && _barMaximize.Found && _barClose.Found && _barMove.Found && _barNext.Found && _barSize.Found;

	}

	private void CheckStatus()
	{
		IntPtr hWndMain, hWndChild;
		GetMenuHandle(out hWndMain, out hWndChild);

		// &= does not short-circuit, so every command still gets TryResolve after an earlier one
		// has failed, and each can pick up its entry on its own.
		bool available = _barRestore.TryResolve(hWndMain, hWndChild);
		available &= _barMinimize.TryResolve(hWndMain, hWndChild);
		available &= _barMaximize.TryResolve(hWndMain, hWndChild);
		available &= _barClose.TryResolve(hWndMain, hWndChild);
		available &= _barMove.TryResolve(hWndMain, hWndChild);
		available &= _barNext.TryResolve(hWndMain, hWndChild);
		available &= _barSize.TryResolve(hWndMain, hWndChild);

		DestroyHandle(hWndMain, hWndChild);	
		_sysPopup = available;
	}

	/// <summary>
	/// Prefers the active MDI child's icon, then the master form's icon. Gives null when there is
	/// no master form or neither form has an icon.
	/// </summary>
	private Icon GetIcon()
	{
		Form form = ((IBarInternal)_mainMenu).MasterForm;
		if (form != null)
		{
			Form activeForm = form.ActiveMdiChild;
			if (activeForm != null && activeForm.Icon != null)
				return activeForm.Icon;
			if (form.Icon != null)
				return form.Icon;
		}
		return null;
	}
}
