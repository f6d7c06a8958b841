/*
 * A menu command that mirrors one entry of a window's system menu, picked by its SC_ command code,
 * and applies that command to the active MDI child when clicked. Its caption comes from the menu
 * text found by TryResolve, and the fallback name is shown until an entry is found.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Globalization;
using C1.Win.CalviNix;
using C1.Util.Win;

internal class MdiSysCommand : CalviNix
{
	private int _flag;
	private string _text;
	private bool _available;

	public MdiSysCommand(IntPtr hWndMain, IntPtr hWndChild, CalviNixHolder c, int flag, string text, Shortcut shortcut, bool bImage, bool bEnabled)
	{
		_text = string.Empty;
		_flag = flag;
		_text = text;
		Name = "cmd" + _text;
		Category = "MDISysMenu";
		TryResolve(hWndMain, hWndChild);

		this.Enabled = bEnabled;
		this.Shortcut = shortcut;
		if (bImage)
		{
			Assembly assembly = Assembly.GetAssembly(typeof(CalviNix));
			// The embedded bitmap is looked up by the text argument, so Close loads
			// Resources.Close.bmp and a text without a matching resource cannot load. Magenta
			// pixels become transparent.
			this.Image = new Bitmap(assembly.GetManifestResourceStream("C1.Win.CalviNix.Resources." + _text + ".bmp"));
			((Bitmap)this.Image).MakeTransparent(Color.Magenta);
		}
		this.Click += new ClickEventHandler(MDISysCmd_Click);
		c.Commands.Add(this);
	}
	/// <summary>
	/// Probes the menus only while nothing has been found yet; once an entry is found, the result
	/// sticks. While still missing, the command shows the fallback text and stays visible only when
	/// the UI language is English.
	/// </summary>
	public bool TryResolve(IntPtr hWndMain, IntPtr hWndChild)
	{
		if (!_available)
		{
			CheckForHandle(hWndMain, hWndChild);

			if (!_available)
				this.Text = _text;
			this.Visible = _available || CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en";
		}
		return _available;
	}

	public bool Found
	{
		get
		{
			return _available;
		}
	}

	private void CheckForHandle(IntPtr hWndMain, IntPtr hWndChild)
	{
		GetText(hWndMain);
		if (!_available)
			GetText(hWndChild);
	}

	private void GetText(IntPtr hWnd)
	{
		if (hWnd == IntPtr.Zero) return;

		StringBuilder sb = new StringBuilder(128);
		// The flags argument is 0, a by-command lookup, so _flag is matched as a menu item id. A
		// zero return means the item is absent or has no text.
		if (Win32.GetMenuString(hWnd, (uint)_flag, sb, 128, 0) == 0)
			return;

		_available = true;
		string strText = sb.ToString();

		// Drops the accelerator after the tab, so Close\tCtrl+F4 becomes Close. A tab at position
		// 0 leaves the text whole.
		int pos = strText.IndexOf('\t');
		if (pos > 0)
			strText = strText.Substring(0, pos);

		this.Text = strText;
	}

	/// <summary>
	/// Acts on the active MDI child of the main menu's master form and does nothing when either
	/// form is missing. Closing the child also detaches the MDI system menu, and any flag without a
	/// case is ignored.
	/// </summary>
	private void MDISysCmd_Click(object sender, C1.Win.CalviNix.ClickEventArgs e)
	{
		Form formMain = ((IBarInternal)base.Owner.MainMenu).MasterForm;

		if (formMain == null)
			return;

		Form form = formMain.ActiveMdiChild;

		if (form == null) 
			return;

		switch (_flag)
		{
			case Win32.SC_MINIMIZE:
				form.WindowState = FormWindowState.Minimized;
				break;
			case Win32.SC_RESTORE:
				form.WindowState = FormWindowState.Normal;
				break;
			case Win32.SC_CLOSE:
				form.Close();
				if (base.Owner.MainMenu != null)
					base.Owner.MainMenu.MdiHandlerRef.Detach();
				break;
			case Win32.SC_NEXTWINDOW:
				Win32.SendMessage(form.Handle, Win32.WM_SYSCOMMAND, Win32.SC_NEXTWINDOW, 0);
				break;
			default:
				break;
		}

	}
}
