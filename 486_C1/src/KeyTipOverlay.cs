/*
 * Receives keyboard input while key tips show: the controller parents it into the ribbon's area
 * and focuses it, and its key handlers forward characters, Alt, arrows and Alt+F4 to the
 * controller. Losing focus, except during the controller's own focus restore, ends the session.
 * Disposing it while it holds focus ends the session too and makes the controller drop its
 * reference so a new overlay is created later.
 */
using System;
using System.Windows.Forms;

internal class KeyTipOverlay : System.Windows.Forms.Control
{
	private readonly KeyTipRibbon obj;

	private bool active;

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (HasFocusSession)
			{
				// The drop-down is closed as well only when the application has lost focus.
				obj.RibbonKeyTips.ExitKeyTips(restoreFocus: false, sendCloseMessage: !C1.Framework.Element.ApplicationHasFocus(fromItem: false));
			}
			obj.RibbonKeyTips.ClearOverlay();
		}
		base.Dispose(disposing);
	}

	internal bool HasFocusSession
	{
		get
		{
			return active;
		}
		set
		{
			active = value;
		}
	}

	public KeyTipOverlay(KeyTipRibbon rib)
	{
		obj = rib;
	}

	/// <summary>
	/// Arrow and page keys end the session, restoring focus, and are claimed as input keys.
	/// </summary>
	protected override bool IsInputKey(Keys keyData)
	{
		switch (keyData)
		{
		case Keys.Up:
		case Keys.Down:
		case Keys.PageUp:
		case Keys.PageDown:
		case Keys.Right:
		case Keys.Left:
			obj.RibbonKeyTips.ExitKeyTips(restoreFocus: true, sendCloseMessage: false);
			return true;
		default:
			return base.IsInputKey(keyData);
		}
	}

	protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
	{
		obj.RibbonKeyTips.ProcessKeyChar(e.KeyChar);
		e.Handled = true;
	}

	protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
	{
		bool flag = false;
		switch (e.KeyCode)
		{
		// Clearing the mode here makes OnKeyUp treat the following Alt release as ending the
		// session.
		case Keys.Menu:
			obj.RibbonKeyTips.Mode = KeyTipMode.None;
			break;
		case Keys.Left:
		case Keys.Up:
		case Keys.Right:
		case Keys.Down:
			flag = true;
			break;
		}
		bool flag2 = e.Alt && e.KeyCode == Keys.F4;
		if (flag2 || flag)
		{
			// Arrows exit without closing the drop-down and refocus the ribbon if it is
			// selectable; Alt+F4 exits, closes the drop-down and posts a message to the host form.
			obj.RibbonKeyTips.ExitKeyTips(restoreFocus: false, !flag);
			Form form = obj.Host as System.Windows.Forms.Form;
			System.Windows.Forms.Control control = obj as System.Windows.Forms.Control;
			C1.Win.Ribbon.IRibbonControl ribbonControl = obj as C1.Win.Ribbon.IRibbonControl;
			if ((form != null && form.IsHandleCreated) & flag2)
			{
				C1.Util.Win.Win32.PostMessage(form.Handle, 274, new IntPtr(61536), IntPtr.Zero);
			}
			else if (flag && ribbonControl != null && ribbonControl.Selectable && control != null && control.IsHandleCreated && !control.IsDisposed)
			{
				control.Focus();
			}
		}
		else if (e.Alt)
		{
			// MapVirtualKey turns the pressed key into a character, processed as a tip key in
			// Altup mode.
			int num = C1.Util.Win.Win32.MapVirtualKey(e.KeyValue, 2);
			if (num > 0)
			{
				obj.RibbonKeyTips.Mode = KeyTipMode.Altup;
				obj.RibbonKeyTips.ProcessKeyChar((char)num);
			}
		}
		e.Handled = true;
	}

	protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Menu)
		{
			KeyTipMode keyTipState = obj.RibbonKeyTips.Mode;
			obj.RibbonKeyTips.Mode = KeyTipMode.None;
			// Altup means a tip key was typed while Alt was held, so that release leaves the tips
			// open.
			if (keyTipState != KeyTipMode.Altup)
			{
				obj.RibbonKeyTips.ExitKeyTips(restoreFocus: true, sendCloseMessage: true);
			}
		}
		e.Handled = true;
	}

	protected override void OnLostFocus(EventArgs e)
	{
		base.OnLostFocus(e);
		if (!obj.RibbonKeyTips.IsSyncingFocus && base.Visible)
		{
			obj.RibbonKeyTips.ExitKeyTips(restoreFocus: false, !C1.Framework.Element.ApplicationHasFocus(fromItem: false));
		}
	}
}
