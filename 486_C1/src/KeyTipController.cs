/*
 * Drives keyboard key tips for a ribbon. An Alt press arms the controller, and tips appear either
 * after a delay timer fires or on the Alt release; each tip is a label for a hot-key item of the
 * current container. Typed letters then narrow the shown tips or pick one. _items is a stack of
 * open containers with the ribbon at the bottom: picking a tip pushes the target's container and
 * Escape pops back. While tips show, an overlay control holds focus so its key handlers feed
 * ProcessKeyChar, and the focus chain saved beforehand is put back when they close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

internal class KeyTipController : KeyTipControllerBase, IDisposable
{
	private KeyTipRibbon _ribbon;

	/// <summary>
	/// Characters typed so far toward a tip; reset to empty whenever a container's tips are
	/// rebuilt.
	/// </summary>
	private string _keyString = string.Empty;

	private System.Windows.Forms.Timer _timer;

	/// <summary>
	/// Set when Alt arms the controller and cleared on release or reset; the timer tick and
	/// TryHandleAltKey act only while it is set.
	/// </summary>
	private bool _activate;

	/// <summary>
	/// True when a mouse button was down at the Alt press or at the timer tick; while true no tips
	/// are shown.
	/// </summary>
	private bool _tabKeyDown;

	/// <summary>
	/// Chain of focused controls captured by BeginChange before the overlay takes focus, replayed
	/// by CloseKeyTips.
	/// </summary>
	private List<System.Windows.Forms.Control> _activeTree;

	/// <summary>
	/// Pool of labels that only grows here; the first _tipIndex entries are bound to the current
	/// container, the rest are spare.
	/// </summary>
	private List<KeyTipLabel> _tips = new List<KeyTipLabel>();

	private List<IKeyTipContainer> _items = new List<IKeyTipContainer>();

	/// <summary>
	/// Scratch list filled by GetHotKeyItems and consumed by ResetTips.
	/// </summary>
	private List<GroupElement> _tempItems = new List<GroupElement>();

	/// <summary>
	/// Number of bound labels at the front of _tips; AppendCurrentItems only builds tips when it is
	/// 0.
	/// </summary>
	private int _tipIndex;

	/// <summary>
	/// Milliseconds Alt must stay down before tips appear; with 0, tips appear on the Alt release
	/// instead.
	/// </summary>
	private int _checkDelay = 800;

	/// <summary>
	/// MDI parent whose Move and Resize are hooked while tips show, so moving it closes them.
	/// </summary>
	private System.Windows.Forms.Form _parentMdiForm;

	private KeyTipOverlay _hostControl;

	private KeyTipMode _state;

	public bool HasPendingContainers => _items.Count > 0;

	public KeyTipMode Mode
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
		}
	}

	/// <summary>
	/// True only while CloseKeyTips moves focus, so the overlay's OnLostFocus does not end the
	/// session again.
	/// </summary>
	public bool IsSyncingFocus { get; private set; }

	public KeyTipController(KeyTipRibbon ribbon)
	{
		_ribbon = ribbon;
	}

	public void Dispose()
	{
		if (_timer != null)
		{
			_timer.Enabled = false;
			_timer.Dispose();
			_timer = null;
		}
		if (_hostControl != null)
		{
			_hostControl.Dispose();
			_hostControl = null;
		}
		for (int i = 0; i < _tips.Count; i++)
		{
			_tips[i].Dispose();
		}
		_tips.Clear();
		_tipIndex = 0;
	}

	/// <summary>
	/// A zero or negative delay stops a running timer; HandleAltPress starts the timer only for a
	/// positive delay.
	/// </summary>
	public void SetDelay(int checkDelay)
	{
		_checkDelay = checkDelay;
		if (_timer != null)
		{
			if (checkDelay > 0)
			{
				_timer.Interval = checkDelay;
			}
			else
			{
				_timer.Enabled = false;
			}
		}
	}

	public void ClearLabels()
	{
		if (HasPendingContainers)
		{
			CloseKeyTips(restoreFocus: true);
			_items.Clear();
		}
		for (int i = 0; i < _tips.Count; i++)
		{
			_tips[i].Dispose();
		}
		_tips.Clear();
	}

	public void MarkMouseHeld()
	{
		_tabKeyDown = true;
	}

	/// <summary>
	/// With key-up messages available: if Alt never armed the controller, open tips close;
	/// otherwise a zero delay or a timer that has not fired yet shows the tips now, so a quick tap
	/// still shows them.
	/// </summary>
	public void HandleAltRelease()
	{
		if (!_ribbon.NoSysKeyUp)
		{
			Mode = KeyTipMode.None;
			if (!_activate)
			{
				ExitKeyTips(restoreFocus: true, sendCloseMessage: true);
			}
			else if (_checkDelay == 0)
			{
				CheckKeyTipsOn();
			}
			else if (_timer != null && _timer.Enabled)
			{
				// Stopping the timer first keeps its tick from trying to show the tips a second
				// time.
				_timer.Enabled = false;
				CheckKeyTipsOn();
			}
		}
		// Every release disarms, whichever branch ran.
		_tabKeyDown = false;
		_activate = false;
	}

	/// <summary>
	/// Returns true only in the NoSysKeyUp branch, where the press itself toggles tips: shown if
	/// none are open, closed otherwise. In the other path it closes ribbon popups, arms, and starts
	/// the one-shot timer unless the delay is zero or a mouse button is down.
	/// </summary>
	public bool HandleAltPress()
	{
		// A further press while already armed does nothing.
		if (_activate)
		{
			return false;
		}
		_tabKeyDown = (Control.MouseButtons != 0);
		if (_ribbon.NoSysKeyUp)
		{
			if (!HasPendingContainers)
			{
				_activate = true;
				Mode = KeyTipMode.None;
				CheckKeyTipsOn();
			}
			else if (!_activate)
			{
				ExitKeyTips(restoreFocus: true, sendCloseMessage: true);
			}
			return true;
		}
		if (!HasPendingContainers && C1.Win.Ribbon.RibbonUtil.IsObjectShown(_ribbon))
		{
			_ribbon.CloseAllPopups();
			_activate = true;
			if (_checkDelay > 0 && !_tabKeyDown)
			{
				if (_timer == null)
				{
					_timer = new System.Windows.Forms.Timer();
					_timer.Interval = _checkDelay;
					_timer.Tick += timer_Tick;
				}
				_timer.Enabled = true;
			}
		}
		return false;
	}

	public void ResetAltState()
	{
		_activate = false;
		StopTimer();
	}

	public void SetModeNone()
	{
		Mode = KeyTipMode.None;
	}

	/// <summary>
	/// Toggles into KeyTipsOnly mode: shows the ribbon's tips if none are open, otherwise closes
	/// them unless already in that mode.
	/// </summary>
	public void HandleAltReleaseFromMenu()
	{
		_tabKeyDown = false;
		if (_ribbon.NoSysKeyUp)
		{
			if (!HasPendingContainers)
			{
				Mode = KeyTipMode.KeyTipsOnly;
				CheckKeyTipsOn();
			}
			else if (Mode != KeyTipMode.KeyTipsOnly)
			{
				ExitKeyTips(restoreFocus: true, sendCloseMessage: true);
			}
		}
		else if (Mode != KeyTipMode.KeyTipsOnly)
		{
			Mode = KeyTipMode.KeyTipsOnly;
			if (!HasPendingContainers)
			{
				CheckKeyTipsOn();
			}
			else
			{
				ExitKeyTips(restoreFocus: true, sendCloseMessage: true);
			}
		}
	}

	/// <summary>
	/// Closes every level without moving focus; also used when the MDI parent moves or resizes.
	/// </summary>
	public void CloseActivePopup()
	{
		if (HasPendingContainers)
		{
			CloseKeyTips(restoreFocus: false);
			_items.Clear();
		}
	}

	public void StopTimer()
	{
		if (_timer != null)
		{
			_timer.Enabled = false;
		}
	}

	/// <summary>
	/// Unlike Escape this drops the whole stack at once; sendCloseMessage also closes the active
	/// drop-down.
	/// </summary>
	public void ExitKeyTips(bool restoreFocus, bool sendCloseMessage)
	{
		if (HasPendingContainers)
		{
			CloseKeyTips(restoreFocus);
			_items.Clear();
			if (sendCloseMessage && DropDownContainer.ActiveDropDown != null)
			{
				DropDownContainer.ActiveDropDown.CloseDropDown();
			}
		}
	}

	/// <summary>
	/// Escape steps back one level, letters and digits extend the typed text, and Backspace removes
	/// the last typed character; other characters are ignored.
	/// </summary>
	public void ProcessKeyChar(char ch)
	{
		int num = ch;
		if (num == 27)
		{
			CloseKeyTips(restoreFocus: true);
			// The popped entry is the current level; the loop calls BackKeyTip on it, pops its
			// parent, and AppendCurrentItems pushes the parent back if it yields tips, else it
			// continues downward until the stack is empty.
			IKeyTipContainer container = PopItem();
			if (container != null)
			{
				do
				{
					container.BackKeyTip();
					container = PopItem();
					if (container == null)
					{
						return;
					}
				}
				while (!AppendCurrentItems(container));
				return;
			}
		}
		else if (char.IsLetterOrDigit(ch))
		{
			string text = _keyString + new string(ch, 1);
			KeyTipLabel tip = null;
			KeyTipMatch match = FindTips(text, ref tip);
			// Complete: the target's container becomes the next level; if it has no container or
			// no tips, the session ends and the controller disarms.
			if (match == KeyTipMatch.complete)
			{
				CloseKeyTips(restoreFocus: true);
				IKeyTipContainer item = tip.Target.GetKeyTipContainer();
				if (item != null && AppendCurrentItems(item))
				{
					return;
				}
				_items.Clear();
				_activate = false;
			}
			else if (match == KeyTipMatch.many)
			{
				_keyString = text;
				matchTips();
				return;
			}
		}
		else if (num == 8 && _keyString.Length > 0)
		{
			_keyString = _keyString.Substring(0, _keyString.Length - 1);
			// Deleting the last character shows every bound tip again.
			if (_keyString.Length == 0)
			{
				ShowTips();
				return;
			}
			matchTips();
		}
	}

	public void ClearOverlay()
	{
		_hostControl = null;
	}

	/// <summary>
	/// Lets Alt plus a letter or digit pick a tip without waiting for tips to appear. With tips
	/// already open it only switches to Altup and reports the key handled; otherwise, if armed, it
	/// binds the ribbon's tips and matches the key.
	/// </summary>
	public bool TryHandleAltKey(char ch)
	{
		if (!_ribbon.SupportsKeyTips || (Control.ModifierKeys & Keys.Alt) == 0 || !C1.Win.Ribbon.RibbonUtil.IsObjectShown(_ribbon) || !char.IsLetterOrDigit(ch))
		{
			return false;
		}
		if (_items.Count > 0)
		{
			Mode = KeyTipMode.Altup;
			_activate = true;
			return true;
		}
		if (!_activate)
		{
			return false;
		}
		_tipIndex = 0;
		Mode = KeyTipMode.Altup;
		_tempItems.Clear();
		_ribbon.GetHotKeyItems(_tempItems);
		ResetTips();
		if (_tipIndex > 0)
		{
			string text = new string(ch, 1);
			KeyTipLabel tip = null;
			KeyTipMatch match = FindTips(text, ref tip);
			// No tip matches: the labels are unbound again and false is returned.
			if (match == KeyTipMatch.none)
			{
				_tipIndex = 0;
				return false;
			}
			_items.Add(_ribbon);
			if (match == KeyTipMatch.complete)
			{
				CloseKeyTips(restoreFocus: true);
				IKeyTipContainer item = tip.Target.GetKeyTipContainer();
				if (item != null && AppendCurrentItems(item))
				{
					return true;
				}
				_items.Clear();
				_activate = false;
			}
			else if (match == KeyTipMatch.many)
			{
				// BeginChange must come after ResetTips because it reads _tips[0]; it shows the
				// overlay and only tips starting with the key are then shown.
				BeginChange();
				_keyString = text;
				matchTips();
			}
			return true;
		}
		return false;
	}

	private void timer_Tick(object sender, EventArgs e)
	{
		// The timer is one-shot per Alt press.
		_timer.Enabled = false;
		if (_activate && !_tabKeyDown)
		{
			Mode = KeyTipMode.Altup;
			// A button held at the tick blocks tips until the next release clears the flag.
			if (Control.MouseButtons != 0)
			{
				MarkMouseHeld();
			}
			else
			{
				CheckKeyTipsOn();
			}
		}
	}

	/// <summary>
	/// Shows the ribbon's top-level tips only when none are open, the ribbon is shown and no mouse
	/// button is held.
	/// </summary>
	private void CheckKeyTipsOn()
	{
		if (_items.Count == 0 && !_tabKeyDown && C1.Win.Ribbon.RibbonUtil.IsObjectShown(_ribbon) && Control.MouseButtons == MouseButtons.None)
		{
			_ribbon.CloseAllPopups();
			_tipIndex = 0;
			AppendCurrentItems(_ribbon);
		}
	}

	/// <summary>
	/// Follows ActiveControl from the host form down through nested containers; for form, panel,
	/// text box it returns [panel, text box]. Returns null when there is no form or no focused
	/// control.
	/// </summary>
	private List<System.Windows.Forms.Control> GetCurrentTree()
	{
		System.Windows.Forms.Control control = null;
		System.Windows.Forms.Form form = _ribbon.GetSite() as System.Windows.Forms.Form;
		if (form != null)
		{
			control = form.ActiveControl;
		}
		if (control == null)
		{
			return null;
		}
		List<System.Windows.Forms.Control> list = new List<System.Windows.Forms.Control>();
		list.Add(control);
		System.Windows.Forms.IContainerControl containerControl;
		while ((containerControl = control as System.Windows.Forms.IContainerControl) != null)
		{
			control = containerControl.ActiveControl;
			if (control != null)
			{
				list.Add(control);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns false, leaving the container off the stack, when tips are already bound or the
	/// container yields no bound tip.
	/// </summary>
	private bool AppendCurrentItems(IKeyTipContainer item)
	{
		if (_tipIndex == 0)
		{
			_keyString = string.Empty;
			_tempItems.Clear();
			item.GetHotKeyItems(_tempItems);
			ResetTips();
			if (_tipIndex > 0)
			{
				_items.Add(item);
				BeginChange();
				ShowTips();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Requires at least one bound tip. The focus chain is saved before the overlay, reparented
	/// into the host of the first tip's target, takes focus.
	/// </summary>
	private void BeginChange()
	{
		_activeTree = GetCurrentTree();
		System.Windows.Forms.Control control = ((C1.Framework.Element)_tips[0].Target).HostControl;
		if (_hostControl == null)
		{
			_hostControl = new KeyTipOverlay(_ribbon);
		}
		else
		{
			_hostControl.Parent = null;
		}
		control.Controls.Add(_hostControl);
		_hostControl.Show();
		_hostControl.HasFocusSession = true;
		_hostControl.Focus();
		if (control is C1.Win.Ribbon.C1Ribbon)
		{
			C1.Win.Ribbon.C1RibbonForm c1RibbonForm = control.FindForm() as C1.Win.Ribbon.C1RibbonForm;
			if (c1RibbonForm != null && c1RibbonForm.IsMdiChild)
			{
				_parentMdiForm = c1RibbonForm.MdiParent;
				if (_parentMdiForm != null)
				{
					_parentMdiForm.Move += OnMdiContainerControlMoveOrResize;
					_parentMdiForm.Resize += OnMdiContainerControlMoveOrResize;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing when no level is open; callers clear or pop _items afterwards.
	/// </summary>
	private void CloseKeyTips(bool restoreFocus)
	{
		if (_items.Count <= 0)
		{
			return;
		}
		if (_parentMdiForm != null)
		{
			_parentMdiForm.Move -= OnMdiContainerControlMoveOrResize;
			_parentMdiForm.Resize -= OnMdiContainerControlMoveOrResize;
			_parentMdiForm = null;
		}
		System.Windows.Forms.Control control = null;
		if (_hostControl != null && _hostControl.Visible)
		{
			bool flag = false;
			IsSyncingFocus = true;
			if (_activeTree != null)
			{
				System.Windows.Forms.Form form = _ribbon.GetSite() as System.Windows.Forms.Form;
				if (form != null && form.Visible && !form.IsDisposed && WinUtil.IsSameThreadAsForeground(form.Handle))
				{
					flag = true;
					System.Windows.Forms.IContainerControl containerControl = form;
					// Replays the saved chain level by level only while each saved control is
					// still inside its container; any broken link falls back to focusing the
					// overlay's parent instead.
					for (int i = 0; i < _activeTree.Count; i++)
					{
						System.Windows.Forms.Control control2 = _activeTree[i];
						if (!(containerControl is System.Windows.Forms.Control) || !((System.Windows.Forms.Control)containerControl).Contains(control2))
						{
							flag = false;
							break;
						}
						containerControl.ActiveControl = control2;
						containerControl = control2 as System.Windows.Forms.IContainerControl;
					}
				}
				_activeTree = null;
			}
			if (!flag)
			{
				control = _hostControl.Parent;
			}
			_hostControl.HasFocusSession = false;
			_hostControl.Hide();
			IsSyncingFocus = false;
		}
		// After focus, the active drop-down is reactivated, or else the ribbon's host form and its
		// MDI parent.
		if (restoreFocus)
		{
			if (control != null)
			{
				control.Focus();
			}
			if (DropDownContainer.ActiveDropDown != null)
			{
				DropDownContainer.ActiveDropDown.Activate();
			}
			else if (_ribbon.Host != null)
			{
				System.Windows.Forms.Form form2 = (System.Windows.Forms.Form)_ribbon.Host;
				if (form2.MdiParent != null)
				{
					form2.MdiParent.Activate();
				}
				form2.Activate();
			}
		}
		// Labels are hidden, not disposed, and _tipIndex 0 lets the next AppendCurrentItems rebind
		// them.
		for (int result = _tipIndex - 1; result >= 0; result--)
		{
			_tips[result].Hide();
		}
		_tipIndex = 0;
	}

	private IKeyTipContainer PopItem()
	{
		IKeyTipContainer result = null;
		int num = _items.Count - 1;
		if (num >= 0)
		{
			result = _items[num];
			_items.RemoveAt(num);
		}
		return result;
	}

	private void ShowTips()
	{
		for (int i = 0; i < _tipIndex; i++)
		{
			_tips[i].ShowWithoutActivate();
		}
	}

	/// <summary>
	/// Binds from the current _tipIndex onward, skipping items with empty tip text; a label whose
	/// Bind fails is not counted and is reused for the next item.
	/// </summary>
	private void ResetTips()
	{
		for (int i = 0; i < _tempItems.Count; i++)
		{
			GroupElement target = _tempItems[i];
			string text = target.GetKeyTipText();
			if (text.Length == 0)
			{
				continue;
			}
			KeyTipLabel tip;
			if (_tipIndex < _tips.Count)
			{
				tip = _tips[_tipIndex];
			}
			else
			{
				tip = new KeyTipLabel(_ribbon);
				_tips.Add(tip);
			}
			if (tip.Bind(target, text, ((C1.Framework.Element)target).IsEnabled))
			{
				_tipIndex++;
			}
		}
	}

	/// <summary>
	/// An exact match wins over prefix matches in any order; only two exact matches give many.
	/// Disabled tips never match. With tips F and FN, typing F gives complete; with two tips F, it
	/// gives many.
	/// </summary>
	private KeyTipMatch FindTips(string keyString, ref KeyTipLabel completed)
	{
		KeyTipMatch result = KeyTipMatch.none;
		System.Globalization.CompareInfo compareInfo = System.Globalization.CultureInfo.CurrentCulture.CompareInfo;
		for (int i = 0; i < _tipIndex; i++)
		{
			KeyTipLabel tip = _tips[i];
			if (!tip.TargetEnabled || !compareInfo.IsPrefix(tip.Text, keyString, System.Globalization.CompareOptions.IgnoreCase))
			{
				continue;
			}
			if (compareInfo.Compare(tip.Text, keyString, System.Globalization.CompareOptions.IgnoreCase) == 0)
			{
				if (result != KeyTipMatch.complete)
				{
					result = KeyTipMatch.complete;
					completed = tip;
					continue;
				}
				result = KeyTipMatch.many;
				break;
			}
			if (result == KeyTipMatch.none)
			{
				result = KeyTipMatch.many;
			}
		}
		return result;
	}

	/// <summary>
	/// Unlike FindTips this ignores the enabled flag, so disabled tips with a matching prefix stay
	/// visible.
	/// </summary>
	private void matchTips()
	{
		System.Globalization.CompareInfo compareInfo = System.Globalization.CultureInfo.CurrentCulture.CompareInfo;
		for (int i = 0; i < _tipIndex; i++)
		{
			KeyTipLabel tip = _tips[i];
			if (!compareInfo.IsPrefix(tip.Text, _keyString, System.Globalization.CompareOptions.IgnoreCase))
			{
				tip.Hide();
			}
			else
			{
				tip.ShowWithoutActivate();
			}
		}
	}

	private void OnMdiContainerControlMoveOrResize(object sender, EventArgs e)
	{
		CloseActivePopup();
	}
}
