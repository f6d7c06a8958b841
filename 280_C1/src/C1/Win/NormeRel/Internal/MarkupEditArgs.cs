/*
 * Event data for markup edits that is fixed once constructed. Each constructor fills one group of
 * fields and leaves the rest null, false or EditOperation.a. The full form carries an owner
 * CaretTracker, a pointer pair and edit options; the element form carries an element and its name;
 * the pointer form carries only a start and an end pointer.
 */
using System;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
internal class MarkupEditArgs : EventArgs
{
private CaretTracker owner;
private IMarkupPointer startPointer;
private IMarkupPointer endPointer;
private IHTMLElement element;
private string elementName;
private bool insertMode;
private string label;
private bool isNested;
private bool isSilent;
private EditOperation editKind;
public MarkupEditArgs(CaretTracker owner, IMarkupPointer startPointer, IMarkupPointer endPointer, bool insertMode, string label, bool isNested, bool isSilent, EditOperation editKind)
{
this.owner = owner;
this.startPointer = startPointer;
this.endPointer = endPointer;
// This form never sets an element, so Element() and ElementName() return null for it.
this.element = null;
this.elementName = null;
this.insertMode = insertMode;
this.label = label;
this.isNested = isNested;
this.isSilent = isSilent;
this.editKind = editKind;
}
public MarkupEditArgs(IHTMLElement element, string elementName)
{
this.owner = null;
this.startPointer = null;
this.endPointer = null;
// Here StartPointer() and EndPointer() return null, so handlers must know which form they received
// before using the pointers.
this.element = element;
this.elementName = elementName;
this.insertMode = false;
this.label = null;
this.isNested = false;
this.isSilent = false;
this.editKind = EditOperation.a;
}
public MarkupEditArgs(IMarkupPointer startPointer, IMarkupPointer endPointer)
{
this.owner = null;
// Owner() returns null for this form, unlike the full constructor.
this.startPointer = startPointer;
this.endPointer = endPointer;
this.element = null;
this.elementName = null;
this.insertMode = false;
this.label = null;
this.isNested = false;
this.isSilent = false;
this.editKind = EditOperation.a;
}
public CaretTracker Owner()
{
return this.owner;
}
public IMarkupPointer StartPointer()
{
return this.startPointer;
}
public IMarkupPointer EndPointer()
{
return this.endPointer;
}
public IHTMLElement Element()
{
return this.element;
}
public string ElementName()
{
return this.elementName;
}
public bool InsertMode()
{
return this.insertMode;
}
public string Label()
{
return this.label;
}
public bool IsNested()
{
return this.isNested;
}
public bool IsSilent()
{
return this.isSilent;
}
public EditOperation EditKind()
{
return this.editKind;
}
}
}
