/*
 * Draws a dashed gray rectangle that previews an element being resized from one corner handle,
 * keeping the element's original width-to-height ratio. SetTarget records the element's origin,
 * size and ratio together with the handle, and SetAnchor then moves the dragged corner and
 * invalidates. Each draw recomputes the frame and stores its size for FrameWidth and FrameHeight.
 * Drawing is skipped when the handle is None or the frame is empty.
 */
using System;
using System.Drawing;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
internal class ResizeFramePainter : ElementPainterBase
{
private int tag;
private Pen framePen;
private IHTMLElement target;
private Point anchor;
private Point origin;
private double aspectRatio;
private Size originalSize;
private int frameWidth;
private int frameHeight;
private MediaResizeDesigner.ResizeHandle handle;
public ResizeFramePainter()
{
this.SetZOrder(HtmlDefaults.h);
this.SetEnabled(false);
this.tag = 0;
this.framePen = new Pen(Color.Gray, 1f);
this.framePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
this.anchor = new Point();
this.origin = new Point();
this.originalSize = new Size();
this.target = null;
this.handle = MediaResizeDesigner.ResizeHandle.None;
}
/// <summary>
/// Shrinks whichever side is too long for the stored ratio and never grows one. Example: with ratio
/// 2.0, width 300 and height 100 give 3.0, so width becomes 200; width 100 and height 100 give 1.0,
/// so height becomes 50. A zero height with a nonzero width gives infinity, and width becomes 0.
/// </summary>
private void KeepAspectRatio(ref int width, ref int height)
{
double ratio = (double) width / (double) height;
if (ratio > this.aspectRatio)
width = (int) (this.aspectRatio * (double) height);
else if (ratio < this.aspectRatio)
height = (int) ((double) width / this.aspectRatio);
}
/// <summary>
/// The bottom edge stays at the larger of the original bottom and the anchor Y. The frame is
/// measured from there up to the anchor, and after the ratio is applied y is moved so the frame
/// still ends at that bottom.
/// </summary>
private void GetTopRightFrame(out int x, out int y, out int width, out int height)
{
x = Math.Min(this.origin.X, this.anchor.X);
int bottom = Math.Max(this.origin.Y + this.originalSize.Height, this.anchor.Y);
width = Math.Abs(this.anchor.X - x);
height = Math.Abs(bottom - this.anchor.Y);
this.KeepAspectRatio(ref width, ref height);
y = bottom - height;
}
/// <summary>
/// Top-left stays fixed at the smaller of origin and anchor on each axis, so only the size changes
/// when the ratio is applied.
/// </summary>
private void GetBottomRightFrame(out int x, out int y, out int width, out int height)
{
x = Math.Min(this.origin.X, this.anchor.X);
y = Math.Min(this.origin.Y, this.anchor.Y);
width = Math.Abs(this.anchor.X - x);
height = Math.Abs(this.anchor.Y - y);
this.KeepAspectRatio(ref width, ref height);
}
/// <summary>
/// The right and bottom edges stay fixed, so after shrinking for the ratio, x and y are recomputed
/// to keep the frame's opposite corner in place.
/// </summary>
private void GetTopLeftFrame(out int x, out int y, out int width, out int height)
{
int right = Math.Max(this.origin.X + this.originalSize.Width, this.anchor.X);
int bottom = Math.Max(this.origin.Y + this.originalSize.Height, this.anchor.Y);
width = Math.Abs(right - this.anchor.X);
height = Math.Abs(bottom - this.anchor.Y);
this.KeepAspectRatio(ref width, ref height);
x = right - width;
y = bottom - height;
}
private void GetBottomLeftFrame(out int x, out int y, out int width, out int height)
{
int right = Math.Max(this.origin.X + this.originalSize.Width, this.anchor.X);
y = Math.Min(this.origin.Y, this.anchor.Y);
width = Math.Abs(right - this.anchor.X);
height = Math.Abs(this.anchor.Y - y);
this.KeepAspectRatio(ref width, ref height);
x = right - width;
}
protected override void OnDraw(int left, int top, int right, int bottom, nint hdc)
{
using (Graphics graphics = Graphics.FromHdc(hdc))
{
int x = 0;
int y = 0;
if (this.handle == MediaResizeDesigner.ResizeHandle.TopRight)
this.GetTopRightFrame(out x, out y, out this.frameWidth, out this.frameHeight);
else if (this.handle == MediaResizeDesigner.ResizeHandle.BottomRight)
this.GetBottomRightFrame(out x, out y, out this.frameWidth, out this.frameHeight);
else if (this.handle == MediaResizeDesigner.ResizeHandle.TopLeft)
this.GetTopLeftFrame(out x, out y, out this.frameWidth, out this.frameHeight);
else if (this.handle == MediaResizeDesigner.ResizeHandle.BottomLeft)
this.GetBottomLeftFrame(out x, out y, out this.frameWidth, out this.frameHeight);
else
return;
if (!this.HasFrame())
return;
graphics.DrawRectangle(this.framePen, x + left, y + top, this.frameWidth, this.frameHeight);
}
}
public void SetTarget(IHTMLElement element, MediaResizeDesigner.ResizeHandle resizeHandle)
{
this.target = element;
// With a null element the previous origin, size and ratio stay in place and only the handle
// changes.
if (this.target != null)
{
this.origin = ComHelper.a(this.target);
this.originalSize = new Size(this.target.offsetWidth, this.target.offsetHeight);
this.aspectRatio = (double) this.originalSize.Width / (double) this.originalSize.Height;
}
this.handle = resizeHandle;
}
public void SetAnchor(Point value)
{
if (this.anchor.Equals((object) value))
return;
this.anchor = value;
this.Invalidate();
}
public int Tag()
{
return this.tag;
}
public void SetTag(int value)
{
this.tag = value;
}
public int FrameWidth()
{
return this.frameWidth;
}
public int FrameHeight()
{
return this.frameHeight;
}
public bool HasFrame()
{
if (this.frameWidth > 0)
return this.frameHeight > 0;
return false;
}
}
}
