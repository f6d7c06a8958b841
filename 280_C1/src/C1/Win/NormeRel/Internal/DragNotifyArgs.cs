/*
 * Carries one drag notification: a kind plus an optional Windows Forms DragEventArgs, built either
 * directly or from raw drop-target values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
internal class DragNotifyArgs : EventArgs
{
private DragEventArgs args;
private DragEventKind kind;
public DragNotifyArgs()
{
this.kind = DragEventKind.c;
}
public DragNotifyArgs(DragEventKind kind, DragEventArgs args)
{
this.kind = kind;
this.args = args;
}
public DragNotifyArgs(DragEventKind kind, DataObject data, uint keyState, tagPOINT location, uint effect)
{
this.kind = kind;
// For kind c no DragEventArgs is built, so Args() returns null, as it also does after the
// parameterless constructor.
if (this.kind != DragEventKind.c)
{
DragDropEffects effects = (DragDropEffects) effect;
this.args = new DragEventArgs((System.Windows.Forms.IDataObject) data, (int)keyState, location.X, location.Y, effects, effects);
}
}
public DragEventKind Kind()
{
return this.kind;
}
public DragEventArgs Args()
{
return this.args;
}
}
}
