/*
 * Gives keyboard focus to the ribbon while key tips are shown and sends the keys it receives to
 * the key tip service. Typed characters go to DispatchFromKeyTip. Arrow and page keys end key tip
 * mode. Alt+F4 closes the ribbon form. Alt with a letter is turned into a character and
 * dispatched. Releasing Alt on its own hides the tips. Losing focus, or being disposed while
 * Active, also hides the tips, unless the service is the one moving focus away.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;

namespace C1.Win.Ribbon
{
	internal class KeyTipEventSink : Control
	{
		private readonly IKeyTipControl _keyTipControl;

		public KeyTipEventSink(IKeyTipControl keyTipControl)
		{
			_keyTipControl = keyTipControl;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Active is true from ShowKeyTipEventSink until HideKeyTips. The main window is
				// reactivated only when the application no longer has focus.
				if (Active)
					_keyTipControl.KeyTipService.DispatchHideKeyTips(false, !Element.ApplicationHasFocus(false));
				// This clears the service's reference, so its next ShowKeyTipEventSink creates a
				// new sink instead of reusing this disposed one.
				_keyTipControl.KeyTipService.DetachKte();
			}
			base.Dispose(disposing);
		}

		internal bool Active { get; set; }

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Prior:	// Page Up
				case Keys.Next:		// Page Down
				case Keys.Left:
				case Keys.Right:
					// Key tip mode ends with focus restored. Returning true makes these keys reach
					// OnKeyDown instead of being handled as dialog navigation.
					_keyTipControl.KeyTipService.DispatchHideKeyTips(true, false);
					return true;
				default:
					return base.IsInputKey(keyData);
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Escape (27) and backspace (8) also arrive here as characters, and DispatchFromKeyTip
			// handles them.
			_keyTipControl.KeyTipService.DispatchFromKeyTip(e.KeyChar);
			e.Handled = true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Menu)
            {
                // Pressing Alt alone clears the source, so OnKeyUp will hide the tips when Alt is
                // released.
                _keyTipControl.KeyTipService.TipSourceKey = TipSourceKey.None;
            }
			else if (e.Alt)
			{
				if (e.KeyCode == Keys.F4)
				{
					_keyTipControl.KeyTipService.DispatchHideKeyTips(false, true);
					Form form = _keyTipControl.RibbonForm as Form;
					if (form != null && form.IsHandleCreated)
						Win32.PostMessage(form.Handle, 274, new IntPtr(61536), IntPtr.Zero);	// WM_SYSCOMMAND, SC_CLOSE
				}
				else
				{
					// For Alt+F this returns 'F'. A zero result means the key has no character and
					// is ignored.
					int c = Win32.MapVirtualKey((int)e.KeyValue, 2);	// MAPVK_VK_TO_CHAR
					if (c > 0)
					{
						// Marking the source as Alt keeps the following Alt release from hiding
						// the tips this key may have opened.
						_keyTipControl.KeyTipService.TipSourceKey = TipSourceKey.Alt;
						_keyTipControl.KeyTipService.DispatchFromKeyTip((char)c);
					}
				}
			}
			e.Handled = true;
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Menu)
			{
				TipSourceKey savedKey = _keyTipControl.KeyTipService.TipSourceKey;
				_keyTipControl.KeyTipService.TipSourceKey = TipSourceKey.None;
				// Pressing and releasing Alt alone leaves the source at None, so the tips hide.
				// After Alt+F the source is Alt and they stay.
				if (savedKey != TipSourceKey.Alt)
					_keyTipControl.KeyTipService.DispatchHideKeyTips(true, true);
			}
			e.Handled = true;
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			
			// HidingKeyTip is true while HideKeyTips moves focus away. Focus loss caused by the
			// service itself therefore does not start a second hide.
			if (!_keyTipControl.KeyTipService.HidingKeyTip && Visible)
				_keyTipControl.KeyTipService.DispatchHideKeyTips(false, !Element.ApplicationHasFocus(false));
		}
	}
}
