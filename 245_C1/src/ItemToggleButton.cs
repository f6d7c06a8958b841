/*
 * Acts as the pressable inner panel of a DropDownItemElement, keeping a toggle state and passing
 * pressed and hot changes to its owner. Activate is reached through TriggerActivate, or through a
 * left mouse-up while the owner's Flag16 is set; it flips the toggle for toggle buttons and calls
 * the owner's OnClick.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

internal class ItemToggleButton : PressablePanel
{
	private DropDownItemElement _owner;
	private bool _isToggleButton;
	private bool _isToggled;

	internal ItemToggleButton(DropDownItemElement owner)
	{
		_owner = owner;
	}

	internal DropDownItemElement Owner
	{
		get { return _owner; }
	}

	internal bool IsToggleButton
	{
		get { return _isToggleButton; }
		set
		{
			if (_isToggleButton != value)
			{
				_isToggleButton = value;
				// While Flag16 is false, the toggle shows as this panel's pressed state: turning
				// it on restores the press from _isToggled, and turning it off releases a toggled
				// press.
				if (!((DropDownItemElementBase)_owner).Flag16)
				{
					if (value)
					{
						IsPressed = _isToggled;
						return;
					}
					if (_isToggled)
					{
						IsPressed = false;
					}
				}
			}
		}
	}

	internal bool IsToggled
	{
		get { return _isToggled; }
		set
		{
			if (_isToggled != value)
			{
				_isToggled = value;
				if (_isToggleButton)
				{
					// The toggled state is shown on the owner's Flag2 panel, and only for toggle
					// buttons.
					_owner.Flag2.IsPressed = value;
				}
			}
		}
	}

	public override void OnMouseLeave(EventArgs e)
	{
		// A focused owner keeps the item hot after the mouse leaves.
		if (!_owner.Focused)
		{
			IsHot = false;
		}
	}

	public override void OnMouseLeaveHover(EventArgs e)
	{
		if (!((DropDownItemElementBase)_owner).Flag16)
		{
			IsPressed = _isToggleButton ? IsToggled : false;
		}
	}

	public override void OnMouseUp(MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left && ((DropDownItemElementBase)_owner).Flag16)
		{
			Activate();
			IsPressed = false;
		}
	}

	protected override void Activate()
	{
		// Activation is skipped when Flag16 is false, the owner's ExpandedFlag is set and the
		// owner is not focused.
		if (((DropDownItemElementBase)_owner).Flag16 || !_owner.ExpandedFlag || _owner.Focused)
		{
			if (_isToggleButton)
			{
				IsToggled = !IsToggled;
			}
			if (!((DropDownItemElementBase)_owner).Flag16)
			{
				IsHot = false;
			}
			_owner.OnClick();
		}
	}

	protected override void OnStateChanged(Element.ElementFlags changed)
	{
		if (_owner != null)
		{
			if (IsPressed != ((ElementFlags.Pressed & changed) == ElementFlags.Pressed))
			{
				_owner.IsPressed = IsPressed;
				_owner.OnPressedStateChanged();
			}
			if (IsHot != ((ElementFlags.Hot & changed) == ElementFlags.Hot))
			{
				_owner.OnHotStateChanged();
			}
		}
	}
}
