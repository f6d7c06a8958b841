/*
 * Lets a repeat button keep firing clicks only while the left mouse button is down and the pointer
 * stays over the element; otherwise the click is dropped and the pressed state cleared.
 */
using System;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.GaldaZo;

internal class AutoRepeatButton : RepeatButtonElement
{
	private bool _inMouseDown;

	internal AutoRepeatButton()
	{
	}

	public override void OnMouseEnter(EventArgs e)
	{
		base.OnMouseEnter(e);
		IsHot = true;
	}

	public override void OnMouseDown(MouseEventArgs e)
	{
		// Marks a click raised while the base handler runs, so it passes the check in OnClick even
		// if IsPressed is still false.
		_inMouseDown = true;
		base.OnMouseDown(e);
		_inMouseDown = false;
	}

	protected override void OnClick()
	{
		if (_inMouseDown || IsPressed)
		{
			// repeat only while the left button is held over the element
			if ((System.Windows.Forms.Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left && InputUtil.IsElementHot(this))
			{
				base.OnClick();
				return;
			}
			IsPressed = false;
		}
	}
}
