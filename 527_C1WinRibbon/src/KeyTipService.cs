/*
 * Runs ribbon key tip mode. Alt and F10 handling decides when root tips appear: at once, on Alt
 * release, or after a timer while Alt is held. Each level of tips comes from an IKeyTipGenerator
 * pushed on _ktStack, and KeyTipsVisible just means that stack is non-empty. Showing a level
 * enumerates owners into _ktList, fills pooled KeyTipWindows and gives focus to a KeyTipEventSink,
 * whose keys return through DispatchFromKeyTip. Typed characters build a prefix: a full match runs
 * the owner's action and may open the next level, a partial match filters windows, and Escape
 * steps back a level. Hiding restores the previously active controls and window.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;

namespace C1.Win.Ribbon
{
	internal class KeyTipService : IKeyTipService, IDisposable
	{
		private readonly IKeyTipControl _keyTipControl;
		/// <summary>
		/// A pool reused across levels. Only the first _ktWinCount entries belong to the current
		/// level.
		/// </summary>
		private readonly List<KeyTipWindow> _ktWindows = new List<KeyTipWindow>();
		/// <summary>
		/// Levels currently shown, with the current one last. HideKeyTips leaves it alone, so
		/// callers clear it or push onto it.
		/// </summary>
		private readonly List<IKeyTipGenerator> _ktStack = new List<IKeyTipGenerator>();
		private readonly List<IKeyTipOwner> _ktList = new List<IKeyTipOwner>();

		private Timer _ktTimer;
		/// <summary>
		/// The prefix typed at the current level. ShowKeyTips resets it to empty for each new
		/// level.
		/// </summary>
		private string _typedKeys = string.Empty;
		private bool _altDown;
		/// <summary>
		/// Set when a mouse button is down at Alt press, or by NoTipsOnAltUp. It blocks the timer
		/// and ShowRootKeyTips until Alt is released.
		/// </summary>
		private bool _noTipsOnAltUp;
		private List<Control> _activeControlChain;
		private KeyTipEventSink _kte;
		private int _ktWinCount;
		private Form _mdiParent;
		/// <summary>
		/// Milliseconds Alt must be held before tips appear. With 0, tips appear only on release. A
		/// negative value starts no timer, so HandleAltKeyUp shows nothing.
		/// </summary>
		private int _altKeyPressDelay = 800;

		public KeyTipService(IKeyTipControl keyTipControl)
		{
			_keyTipControl = keyTipControl;
		}

		#region IDisposable Members
		public void Dispose()
		{
			if (_ktTimer != null)
			{
				_ktTimer.Enabled = false;
				_ktTimer.Dispose();
				_ktTimer = null;
			}

			if (_kte != null)
			{
				_kte.Dispose();
				_kte = null;
			}

			for (int i = 0; i < _ktWindows.Count; i++)
				_ktWindows[i].Dispose();
			_ktWindows.Clear();
			_ktWinCount = 0;
		}
		#endregion

		public bool KeyTipsVisible
		{
			get
			{
				return _ktStack.Count > 0;
			}
		}

		public TipSourceKey TipSourceKey { get; set; }

		public bool HidingKeyTip { get; private set; }

		public void SetAltKeyPressDelay(int interval)
		{
			_altKeyPressDelay = interval;
			// Changing the interval affects an existing timer. A non-positive value cancels a
			// pending show.
			if (_ktTimer != null)
			{
				if (interval > 0)
					_ktTimer.Interval = interval;
				else
					_ktTimer.Enabled = false;
			}
		}

		/// <summary>
		/// Unlike StopKeyTipMode, this moves focus back and also disposes the pooled windows.
		/// </summary>
		public void HideKeyTips()
		{
			if (KeyTipsVisible)
			{
				HideKeyTips(true);
				_ktStack.Clear();
			}
			for (int i = 0; i < _ktWindows.Count; i++)
				_ktWindows[i].Dispose();
			_ktWindows.Clear();
		}

		public void NoTipsOnAltUp()
		{
			_noTipsOnAltUp = true;
		}

		/// <summary>
		/// In NoSysKeyUp mode only the flags reset here. Otherwise: a release with no registered
		/// press hides the tips. A release before the timer fires shows the root tips immediately.
		/// A release after the timer fired leaves the tips it showed.
		/// </summary>
		public void HandleAltKeyUp()
		{
			if (!_keyTipControl.NoSysKeyUp)
			{
				TipSourceKey = TipSourceKey.None;
				if (!_altDown)
					DispatchHideKeyTips(true, true);
				else if (_altKeyPressDelay == 0)
					ShowRootKeyTips();
				else if (_ktTimer != null && _ktTimer.Enabled)
				{
					_ktTimer.Enabled = false;
					ShowRootKeyTips();
				}
			}
			_noTipsOnAltUp = false;
			_altDown = false;
		}

		/// <summary>
		/// Returns true only in NoSysKeyUp mode, where each Alt press toggles the tips. Returns
		/// false on auto-repeat while Alt is already down.
		/// </summary>
		public bool HandleAltKeyDown()
		{
			if (_altDown)
				return false;

			// Alt pressed during a mouse drag never produces tips for this press.
			_noTipsOnAltUp = Control.MouseButtons != MouseButtons.None;

			if (_keyTipControl.NoSysKeyUp)
			{
				if (!KeyTipsVisible)
				{
					_altDown = true;
					TipSourceKey = TipSourceKey.None;
					ShowRootKeyTips();
				}
				else if (!_altDown)
					DispatchHideKeyTips(true, true);

				return true;
			}

			// Otherwise the press only arms the timer. The tips come later from ktTimer_Tick or
			// HandleAltKeyUp.
			if (!KeyTipsVisible && RibbonUtil.CanProcessMnemonic(_keyTipControl))
			{
				_keyTipControl.CloseAllPopups();
				_altDown = true;
				if (_altKeyPressDelay > 0 && !_noTipsOnAltUp)
				{
					if (_ktTimer == null)
					{
						_ktTimer = new Timer();
						_ktTimer.Interval = _altKeyPressDelay;
						_ktTimer.Tick += new EventHandler(ktTimer_Tick);
					}
					_ktTimer.Enabled = true;
				}
			}

			return false;
		}

		public void ResetAltKeyDown()
		{
			_altDown = false;
			StopKeyTipTimer();
		}

		public void HandleF10KeyUp()
		{
			TipSourceKey = TipSourceKey.None;
		}

		/// <summary>
		/// Auto-repeated F10 presses are ignored while the source is already F10. HandleF10KeyUp
		/// resets it, so the next press toggles the tips off.
		/// </summary>
		public void HandleF10KeyDown()
		{
			_noTipsOnAltUp = false;
			if (_keyTipControl.NoSysKeyUp)
			{
				if (!KeyTipsVisible)
				{
					TipSourceKey = TipSourceKey.F10;
					ShowRootKeyTips();
				}
				else if (TipSourceKey != TipSourceKey.F10)
					DispatchHideKeyTips(true, true);
			}
			else if (TipSourceKey != TipSourceKey.F10)
			{
				TipSourceKey = TipSourceKey.F10;
				if (!KeyTipsVisible)
					ShowRootKeyTips();
				else
					DispatchHideKeyTips(true, true);
			}
		}

		public void StopKeyTipMode()
		{
			if (KeyTipsVisible)
			{
				// Leaves focus where it is and keeps the pooled windows.
				HideKeyTips(false);
				_ktStack.Clear();
			}
		}

		public void StopKeyTipTimer()
		{
			if (_ktTimer != null)
				_ktTimer.Enabled = false;
		}

		public void DispatchHideKeyTips(bool moveFocus, bool activateMain)
		{
			if (KeyTipsVisible)
			{
				HideKeyTips(moveFocus);
				_ktStack.Clear();
				// activateMain also closes the popups of the topmost popup form.
				if (activateMain && BasePopupForm.TopForm != null)
					BasePopupForm.TopForm.CloseAllPopups();
			}
		}

		public void DispatchFromKeyTip(char keyChar)
		{
			switch ((int)keyChar)
			{
				case 27:	// ESC
					HideKeyTips(true);

					// Example: with a stack of ribbon, tab and popup, the popup is popped and
					// closed. The tab is then popped and shown again, which pushes it back. A
					// level that yields no tips is skipped. Popping past the root leaves the stack
					// empty, which ends the mode.
					IKeyTipGenerator ktg = PopKeyTipGenerator();
					if (ktg != null)
					{
						do
						{
							ktg.ClosePopup();
							ktg = PopKeyTipGenerator();
						}
						while (ktg != null && !ShowKeyTips(ktg));
					}
					break;
				default:
					if (char.IsLetterOrDigit(keyChar))
					{
						string typedKeys = _typedKeys + new String(keyChar, 1);
						KeyTipWindow ktw = null;
						// Characters that match nothing are dropped and the prefix stays
						// unchanged.
						KeyTipMatch match = FindKeyTip(typedKeys, ref ktw);
						if (match == KeyTipMatch.Full)
						{
							// HideKeyTips zeroes _ktWinCount, so ShowKeyTips can build the next
							// level. The parents stay on the stack for Escape.
							HideKeyTips(true);
							ktg = ktw.Owner.PerformAction();
							if (ktg != null && ShowKeyTips(ktg))
								return;
							_ktStack.Clear();
							_altDown = false;
						}
						else if (match == KeyTipMatch.Partial)
						{
							_typedKeys = typedKeys;
							FilterKeyTips();
						}
					}
					else if (keyChar == 0x08)	// VK_BACK
					{
						if (_typedKeys.Length > 0)
						{
							_typedKeys = _typedKeys.Substring(0, _typedKeys.Length - 1);
							if (_typedKeys.Length == 0)
								ShowAllKeyTips();
							else
								FilterKeyTips();
						}
					}
					break;
			}
		}

		public void DetachKte()
		{
			_kte = null;
		}

		/// <summary>
		/// Handles Alt+letter before any tips are shown. It enumerates the root owners and matches
		/// the character at once, so the action can run without the tips ever appearing. A false
		/// result lets the character go on to other mnemonic handling.
		/// </summary>
		public bool ProcessMnemonic(char charCode)
		{
			if (_keyTipControl.SupportsKeyTips &&
				((Control.ModifierKeys & Keys.Alt) != Keys.None) &&
				RibbonUtil.CanProcessMnemonic(_keyTipControl) &&
				char.IsLetterOrDigit(charCode))
			{
				if (_ktStack.Count > 0)
				{
					TipSourceKey = TipSourceKey.Alt;
					_altDown = true;
					return true;
				}
				else if (_altDown)
				{
					_ktWinCount = 0;
					TipSourceKey = TipSourceKey.Alt;
					_ktList.Clear();
					_keyTipControl.EnumerateElements(_ktList);
					PrepareKeyTipsFromList();
					if (_ktWinCount > 0)
					{
						string typedKeys = new String(charCode, 1);
						KeyTipWindow ktw = null;
						KeyTipMatch match = FindKeyTip(typedKeys, ref ktw);
						if (match == KeyTipMatch.None)
						{
							// The prepared windows were never shown. Zeroing the count discards
							// them.
							_ktWinCount = 0;
							return false;
						}
						_ktStack.Add(_keyTipControl);
						if (match == KeyTipMatch.Full)
						{
							HideKeyTips(true);
							IKeyTipGenerator ktg = ktw.Owner.PerformAction();
							if (ktg == null || !ShowKeyTips(ktg))
							{
								_ktStack.Clear();
								_altDown = false;
							}
						}
						else if (match == KeyTipMatch.Partial)
						{
							// Only the tips that match the prefix are shown, through
							// FilterKeyTips.
							ShowKeyTipEventSink();
							_typedKeys = typedKeys;
							FilterKeyTips();
						}
						return true;
					}
				}
			}
			return false;
		}

		private void ktTimer_Tick(object sender, EventArgs e)
		{
			// The timer is one-shot per Alt press. It shows the tips only if Alt is still held and
			// no mouse button went down.
			_ktTimer.Enabled = false;
			if (_altDown && !_noTipsOnAltUp)
			{
				TipSourceKey = TipSourceKey.Alt;
				if (Control.MouseButtons != MouseButtons.None)
					NoTipsOnAltUp();
				else
					ShowRootKeyTips();
			}
		}

		private void MdiParent_MoveSize(object sender, EventArgs e)
		{
			// Tips use screen coordinates, so moving or resizing the MDI parent would leave them
			// misplaced. Key tip mode ends instead.
			StopKeyTipMode();
		}

		private void ShowRootKeyTips()
		{
			if (_ktStack.Count == 0 && !_noTipsOnAltUp &&
				RibbonUtil.CanProcessMnemonic(_keyTipControl) &&
				(Control.MouseButtons == MouseButtons.None))
			{
				_keyTipControl.CloseAllPopups();
				_ktWinCount = 0;
				ShowKeyTips(_keyTipControl);
			}
		}

		/// <summary>
		/// Example: the form's ActiveControl is a panel whose ActiveControl is a text box, giving
		/// the chain [panel, text box]. The walk stops at the first non-container or null.
		/// </summary>
		private List<Control> GetActiveChain()
		{
			Control c = null;
			Form form = _keyTipControl.FindForm();
			if (form != null)
				c = form.ActiveControl;
			if (c == null)
				return null;

			List<Control> chain = new List<Control>();
			chain.Add(c);
			while (c is IContainerControl)
			{
				c = ((IContainerControl)c).ActiveControl;
				if (c != null)
					chain.Add(c);
			}
			return chain;
		}

		private bool ShowKeyTips(IKeyTipGenerator ktg)
		{
			// Returns false, pushing nothing, while another level's windows are still counted or
			// when no owner yields a tip. Callers hide first.
			if (_ktWinCount == 0)
			{
				_typedKeys = string.Empty;
				_ktList.Clear();
				ktg.EnumerateElements(_ktList);
				PrepareKeyTipsFromList();
				if (_ktWinCount > 0)
				{
					_ktStack.Add(ktg);
					ShowKeyTipEventSink();
					ShowAllKeyTips();
					return true;
				}
			}
			return false;
		}

		private void ShowKeyTipEventSink()
		{
			_activeControlChain = GetActiveChain();

			// Requires at least one prepared window. The sink is re-parented to the host of the
			// first tip's owner.
			Control owner = ((Element)_ktWindows[0].Owner).HostControl;
			if (_kte == null)
				_kte = new KeyTipEventSink(_keyTipControl);
			else
				_kte.Parent = null;
			owner.Controls.Add(_kte);
			_kte.Show();
			_kte.Active = true;
			_kte.Focus();

			if (owner is C1Ribbon)
			{
				C1RibbonForm form = owner.FindForm() as C1RibbonForm;
				if (form != null && form.IsMdiChild)
				{
					_mdiParent = form.MdiParent;
					if (_mdiParent != null)
					{
						// HideKeyTips removes these handlers.
						_mdiParent.Move += new EventHandler(MdiParent_MoveSize);
						_mdiParent.Resize += new EventHandler(MdiParent_MoveSize);
					}
				}
			}
		}

		private void HideKeyTips(bool moveFocus)
		{
			if (_ktStack.Count <= 0)
				return;

			if (_mdiParent != null)
			{
				_mdiParent.Move -= new EventHandler(MdiParent_MoveSize);
				_mdiParent.Resize -= new EventHandler(MdiParent_MoveSize);
				_mdiParent = null;
			}

			Control control = null;
			if (_kte != null && _kte.Visible)
			{
				bool activeControlRestored = false;

				// Stops the sink's OnLostFocus from calling back into hiding while focus moves.
				HidingKeyTip = true;

				if (_activeControlChain != null)
				{
					Form form = _keyTipControl.FindForm();
					if (form != null && form.Visible && !form.IsDisposed && Util.IsAppActive(form.Handle))
					{
						activeControlRestored = true;
						IContainerControl cont = form;
						for (int i = 0; i < _activeControlChain.Count; i++)
						{
							Control wasActive = _activeControlChain[i];
							// Each saved control must still be inside the previous container. A
							// miss abandons the restore, and focus goes to the sink's parent
							// instead.
							if (!(cont is Control) || !((Control)cont).Contains(wasActive))
							{
								activeControlRestored = false;
								break;
							}
							cont.ActiveControl = wasActive;
							cont = wasActive as IContainerControl;
						}
					}
					_activeControlChain = null;
				}

				if (!activeControlRestored)
					control = _kte.Parent;

				_kte.Active = false;
				_kte.Hide();
				HidingKeyTip = false;
			}

			if (moveFocus)
			{
                // Set the focus
                if (control != null)
					control.Focus();

				// Restore active window
				if (BasePopupForm.TopForm != null)
					BasePopupForm.TopForm.Activate();
				else if (_keyTipControl.RibbonForm != null)
				{
					Form form = (Form)_keyTipControl.RibbonForm;
					if (form.MdiParent != null)
						form.MdiParent.Activate();
					form.Activate();
				}
			}

			// Only the windows in use are hidden. The pool and _ktStack stay intact.
			for (int i = _ktWinCount - 1; i >= 0; i--)
				_ktWindows[i].Hide();
			_ktWinCount = 0;
		}

		private IKeyTipGenerator PopKeyTipGenerator()
		{
			IKeyTipGenerator ktg = null;
			int c = _ktStack.Count - 1;
			if (c >= 0)
			{
				ktg = _ktStack[c];
				_ktStack.RemoveAt(c);
			}
			return ktg;
		}

		private void ShowAllKeyTips()
		{
			for (int i = 0; i < _ktWinCount; i++)
				_ktWindows[i].ShowNoActivate();
		}

		private void PrepareKeyTipsFromList()
		{
			for (int i = 0; i < _ktList.Count; i++)
			{
				IKeyTipOwner keyTipOwner = _ktList[i];
				string keyTip = keyTipOwner.GetKeyTip();
				if (keyTip.Length == 0)
					continue;
				KeyTipWindow ktw;
				// Windows are reused from the current count onward. When PrepareTip fails, the
				// count does not advance and the next owner reuses that window.
				if (_ktWinCount < _ktWindows.Count)
					ktw = _ktWindows[_ktWinCount];
				else
				{
					ktw = new KeyTipWindow(_keyTipControl);
					_ktWindows.Add(ktw);
				}
				if (ktw.PrepareTip(keyTipOwner, keyTip, ((Element)keyTipOwner).IsEnabled))
					++_ktWinCount;
			}
		}

		/// <summary>
		/// Case-insensitive in the current culture, and disabled tips never match. Example with
		/// tips F and FP: typing F is Full whatever the order. A second exact match, such as a
		/// duplicate F, downgrades to Partial, so duplicates never act directly.
		/// </summary>
		private KeyTipMatch FindKeyTip(string typedKeys, ref KeyTipWindow fullMatch)
		{
			KeyTipMatch result = KeyTipMatch.None;
			CompareInfo ci = CultureInfo.CurrentCulture.CompareInfo;
			for (int i = 0; i < _ktWinCount; i++)
			{
				KeyTipWindow ktWindow = _ktWindows[i];
				if (!ktWindow.KeyTipEnabled)
					continue;
				if (ci.IsPrefix(ktWindow.KeyTip, typedKeys, CompareOptions.IgnoreCase))
				{
					if (ci.Compare(ktWindow.KeyTip, typedKeys, CompareOptions.IgnoreCase) == 0)
					{
						if (result != KeyTipMatch.Full)
						{
							result = KeyTipMatch.Full;
							fullMatch = ktWindow;
							continue;
						}
						result = KeyTipMatch.Partial;
						break;
					}
					else if (result == KeyTipMatch.None)
					{
						result = KeyTipMatch.Partial;
					}
				}
			}
			return result;
		}

		private void FilterKeyTips()
		{
			CompareInfo ci = CultureInfo.CurrentCulture.CompareInfo;
			for (int i = 0; i < _ktWinCount; i++)
			{
				KeyTipWindow ktWindow = _ktWindows[i];
				// Enabled state is not checked here, so disabled tips that fit the prefix still
				// show.
				if (!ci.IsPrefix(ktWindow.KeyTip, _typedKeys, CompareOptions.IgnoreCase))
					ktWindow.Hide();
				else
					ktWindow.ShowNoActivate();
			}
		}
	}
}
