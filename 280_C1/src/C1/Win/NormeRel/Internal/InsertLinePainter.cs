/*
 * Draws a dashed gray one-pixel guide line inside the element's draw rectangle: horizontal at
 * rowOffset from the top, otherwise vertical at columnOffset from the left. The painter starts
 * disabled, so nothing is drawn until SetEnabled(true).
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
internal class InsertLinePainter : ElementPainterBase
{
private int columnOffset;
private int rowOffset;
private bool horizontal;
private int spacing;
private Pen linePen;
public InsertLinePainter()
{
this.SetZOrder(HtmlDefaults.h);
this.SetEnabled(false);
this.spacing = 0;
this.linePen = new Pen(Color.Gray, 1f);
this.linePen.DashStyle = DashStyle.Dash;
}
protected override void OnDraw(int left, int top, int right, int bottom, nint hdc)
{
using (Graphics graphics = Graphics.FromHdc(hdc))
{
if (this.IsHorizontal())
{
// Example: top 100 and rowOffset 15 place the line at y 115, running from left to right.
graphics.DrawLine(this.linePen, left, top + this.rowOffset, right, top + this.rowOffset);
}
else
{
graphics.DrawLine(this.linePen, left + this.columnOffset, top, left + this.columnOffset, bottom);
}
}
}
public int ColumnOffset()
{
return this.columnOffset;
}
public void SetColumnOffset(int value)
{
if (this.columnOffset == value)
return;
this.columnOffset = value;
// Only the offset used by the current orientation triggers a repaint; the other one is stored for
// later. SetHorizontal itself does not invalidate.
if (this.IsHorizontal())
return;
this.Invalidate();
}
public int RowOffset()
{
return this.rowOffset;
}
public void SetRowOffset(int value)
{
if (this.rowOffset == value)
return;
this.rowOffset = value;
if (!this.IsHorizontal())
return;
this.Invalidate();
}
public bool IsHorizontal()
{
return this.horizontal;
}
public void SetHorizontal(bool value)
{
this.horizontal = value;
}
public int Spacing()
{
return this.spacing;
}
public void SetSpacing(int value)
{
this.spacing = value;
}
}
}
