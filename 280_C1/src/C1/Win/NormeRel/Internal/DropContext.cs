/*
 * Holds the inputs of one drop-target call (data, target, key state, point and effect) and lets a
 * handler write back a changed effect and a handled flag.
 */
using System;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
internal class DropContext : EventArgs
{
private DataObject data;
private HTML.IDropTarget dropTarget;
private uint keyState;
private uint effect;
private tagPOINT location;
private bool handled;
public DropContext(DataObject data, HTML.IDropTarget dropTarget, uint keyState, tagPOINT location, uint effect)
{
this.data = data;
this.dropTarget = dropTarget;
this.keyState = keyState;
this.effect = effect;
this.location = location;
// The context starts unhandled and only SetHandled changes that; Effect() returns the caller's
// value until SetEffect replaces it.
this.handled = false;
}
public DataObject Data()
{
return this.data;
}
public HTML.IDropTarget DropTarget()
{
return this.dropTarget;
}
public uint KeyState()
{
return this.keyState;
}
public tagPOINT Location()
{
return this.location;
}
public uint Effect()
{
return this.effect;
}
public void SetEffect(uint value)
{
this.effect = value;
}
public bool Handled()
{
return this.handled;
}
public void SetHandled(bool value)
{
this.handled = value;
}
}
}
