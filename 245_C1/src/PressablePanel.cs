/*
 * A horizontal, hit-testable stack panel that turns hot on mouse entry; TriggerActivate forwards
 * to the Activate that each subclass supplies.
 */
using System;
using C1.Framework;

internal abstract class PressablePanel : StackPanel
{
	protected abstract void Activate();

	internal PressablePanel()
	{
		HitTestable = true;
		Orientation = System.Windows.Forms.Orientation.Horizontal;
	}

	internal virtual void TriggerActivate()
	{
		Activate();
	}

	public override void OnMouseEnter(EventArgs e)
	{
		IsHot = true;
	}
}
