/*
 * A hit-testable dock panel that, after the base state handling, calls its owning item's
 * OnHotStateChanged depending on the hot flag and the changed flags.
 */
using C1.Framework;

internal class OwnerDockPanel : DockPanel
{
	private DropDownItemElementBase _owner;

	internal OwnerDockPanel(DropDownItemElementBase owner)
	{
		_owner = owner;
		HitTestable = true;
	}

	protected override void OnStateChanged(Element.ElementFlags changed)
	{
		base.OnStateChanged(changed);
		if (IsHot != ((ElementFlags.Hot & changed) == ElementFlags.Hot))
		{
			_owner.OnHotStateChanged();
		}
	}
}
