/*
 * Highlights the selected cells of an HTML table by filling each cell's rectangle in black.
 * ApplySelection reads the document selection and, when it holds exactly one text range,
 * SelectRange collects the cells from the range's start cell to its end cell; SetElements takes a
 * given list instead. Both add elements through AddElement, which re-fetches each element by id,
 * and finish in UpdateBounds, which measures the elements and enables the painter only when at
 * least one rectangle exists. Dispose clears the list before the base disposal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
internal sealed class TableSelectionPainter : ElementPainterBase, IDisposable
{
private int generation;
private C1WebBrowserBase browser;
private System.Collections.Generic.List<Rectangle> cellBounds;
private List<IHTMLElement> elements;
/// <summary>
/// Lower-case tag names; when a range's parent element has one of them, the selection is treated as
/// a table selection and its cells are computed.
/// </summary>
private static List<string> tableTags = new List<string>((IEnumerable<string>) new string[5]{ "table", "tbody", "tfoot", "thead", "tr" });
public TableSelectionPainter(C1WebBrowserBase browser)
{
this.generation = 0;
this.SetZOrder(HtmlDefaults.d);
this.SetFlags(ObjectFlags.V2);
this.cellBounds = new List<Rectangle>();
this.elements = new List<IHTMLElement>();
this.browser = browser;
}
/// <summary>
/// Sums offsetLeft and offsetTop up the offsetParent chain and stops before body. Example: a cell
/// at 5,5 inside a table at 40,100 gives 45,105.
/// </summary>
private Point GetOffsetLocation(IHTMLElement element)
{
int x = 0;
int y = 0;
IHTMLElement current = element;
while (current != null && string.Compare(current.tagName, "body", true) != 0)
{
x += current.offsetLeft;
y += current.offsetTop;
IHTMLElement previous = current;
current = current.offsetParent;
if (previous != element)
ComHelper.b((object) previous);
}
return new Point(x, y);
}
private IHTMLTable FindTable(IHTMLElement element)
{
IHTMLElement current = element;
while (current != null && !(current is IHTMLTable))
{
IHTMLElement previous = current;
current = current.parentElement;
if (previous != element)
ComHelper.b((object) previous);
}
return current as IHTMLTable;
}
private IHTMLTableCell FindCell(IHTMLElement element)
{
IHTMLElement current = element;
while (current != null && !(current is IHTMLTableCell))
{
// A caption lies outside every cell, so the search jumps to the table's first cell; a range that
// starts or ends in the caption then still maps to a cell.
if (this.IsCaption(current))
{
IHTMLTable table = current.parentElement as IHTMLTable;
if (current != element)
ComHelper.b((object) current);
current = this.GetFirstCell(table);
ComHelper.b((object) table);
break;
}
IHTMLElement previous = current;
current = current.parentElement;
if (previous != element)
ComHelper.b((object) previous);
}
return current as IHTMLTableCell;
}
private bool IsCaption(IHTMLElement element)
{
if (element == null)
return false;
return string.Equals(element.tagName, "caption", StringComparison.OrdinalIgnoreCase);
}
/// <summary>
/// Looks only at the first row: returns its first cell, or null for a null table, no rows or an
/// empty first row.
/// </summary>
private IHTMLElement GetFirstCell(IHTMLTable table)
{
IHTMLElement firstCell = (IHTMLElement) null;
if (table != null)
{
IHTMLElementCollection rows = table.rows;
foreach (IHTMLTableRow row in rows)
{
IHTMLElementCollection cells = row.cells;
foreach (IHTMLTableCell cell in cells)
{
firstCell = (IHTMLElement) cell;
break;
}
ComHelper.b((object) cells);
break;
}
ComHelper.b((object) rows);
}
return firstCell;
}
private void SelectRange(IHTMLTxtRange range)
{
this.ClearElements();
IHTMLElement parent = range.parentElement();
if (parent != null)
{
if (tableTags.Contains(parent.tagName.ToLowerInvariant()))
{
IMarkupServices markupServices = this.browser.Document as IMarkupServices;
markupServices.CreateMarkupPointer(out IMarkupPointer startPointer);
markupServices.CreateMarkupPointer(out IMarkupPointer endPointer);
markupServices.MovePointersToRange(range, startPointer, endPointer);
startPointer.CurrentScope(out IHTMLElement startElement);
endPointer.CurrentScope(out IHTMLElement endElement);
ComHelper.b((object) startPointer);
ComHelper.b((object) endPointer);
IHTMLTableCell startCell = this.FindCell(startElement);
IHTMLTableCell endCell = this.FindCell(endElement);
if (startElement != startCell)
ComHelper.b((object) startElement);
if (endElement != endCell)
ComHelper.b((object) endElement);
IHTMLTable table = this.FindTable(parent);
IHTMLElementCollection rows = table.rows;
// started turns on at the start cell, and finished turns on after the end cell has been added, so
// cells from start to end inclusive are collected in row order. If the end cell comes before the
// start cell, nothing is collected.
bool started = false;
bool finished = false;
int cellCount = 0;
foreach (IHTMLTableRow row in rows)
{
IHTMLElementCollection cells = row.cells;
ComHelper.b((object) row);
cellCount += cells.length;
foreach (IHTMLTableCell cell in cells)
{
if (cell == startCell)
started = true;
if (started && !finished)
this.AddElement(cell as IHTMLElement);
if (cell == endCell)
finished = true;
ComHelper.b((object) cell);
}
}
// When every cell of the table was collected, the caption is added as well, so a whole-table
// selection highlights it too.
if (cellCount == this.elements.Count)
{
object caption = table.caption;
if (caption != null)
{
if (caption is IHTMLElement captionElement)
this.AddElement(captionElement);
ComHelper.b(caption);
}
}
ComHelper.b((object) rows);
if (table != parent)
ComHelper.b((object) table);
}
ComHelper.b((object) parent);
}
this.UpdateBounds();
}
private void UpdateBounds()
{
this.cellBounds.Clear();
foreach (IHTMLElement element in this.elements)
{
if (element is IHTMLTableCell || this.IsCaption(element))
{
Point location = this.GetOffsetLocation(element);
this.cellBounds.Add(new Rectangle(location.X, location.Y, element.offsetWidth, element.offsetHeight));
}
}
this.Invalidate();
// Invalidate runs first because SetEnabled repaints only when the enabled state actually changes.
this.SetEnabled(this.cellBounds.Count > 0);
}
private void ClearElements()
{
foreach (IHTMLElement element in this.elements)
ComHelper.b((object) element);
this.elements.Clear();
}
private void AddElement(IHTMLElement element)
{
// Elements without an id are skipped, and the reference stored is the one returned by
// getElementById, not the one passed in.
if (!(this.browser.Document is IHTMLDocument3 document) || string.IsNullOrEmpty(element.id))
return;
IHTMLElement found = document.getElementById(element.id);
if (found == null)
return;
this.elements.Add(found);
}
protected override void OnDraw(int left, int top, int right, int bottom, nint hdc)
{
using (Graphics graphics = Graphics.FromHdc(hdc))
{
foreach (Rectangle rectangle in this.cellBounds)
graphics.FillRectangle(Brushes.Black, left + rectangle.Left + 2, top + rectangle.Top + 2, rectangle.Width - 3, rectangle.Height - 3);
}
}
public void Refresh()
{
this.UpdateBounds();
}
public void SetElements(List<IHTMLElement> elementList)
{
this.ClearElements();
foreach (IHTMLElement element in elementList)
this.AddElement(element);
this.UpdateBounds();
}
public void ApplySelection()
{
object selection = (object) null;
object ranges = (object) null;
try
{
selection = this.browser.Document.selection;
if (selection == null)
return;
if (!(selection is IHTMLSelectionObject2 selectionObject))
return;
ranges = selectionObject.createRangeCollection();
if (ranges == null)
return;
if (!(ranges is IHTMLTxtRangeCollection rangeCollection))
return;
// When there are several ranges, nothing is called, and the current highlight stays as it is.
if (rangeCollection.length == 1)
{
foreach (IHTMLTxtRange range in rangeCollection)
{
this.SelectRange(range);
ComHelper.b((object) range);
}
}
}
finally
{
if (selection != null)
ComHelper.b(selection);
if (ranges != null)
ComHelper.b(ranges);
}
}
public int Generation()
{
return this.generation;
}
public void SetGeneration(int value)
{
this.generation = value;
}
public void ReleaseElements()
{
this.ClearElements();
base.Dispose();
}
public override void Dispose()
{
this.ReleaseElements();
}
}
}
