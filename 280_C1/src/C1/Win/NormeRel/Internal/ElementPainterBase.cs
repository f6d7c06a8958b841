/*
 * Base for painters hosted by the HTML engine, where one object acts as behavior factory, behavior
 * and painter, since FindBehavior returns the instance itself. Init stores the behavior site and
 * uses it as the paint site. Draw forwards to OnDraw only while the painter is enabled, and
 * GetPainterInfo reports the flags, z-order and bounds set through the setters. Subclasses
 * override OnDraw and OnNotify, and call Invalidate so the engine asks for the painter info again.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
internal abstract class ElementPainterBase : IHTMLPainter, IElementBehavior, IElementBehaviorFactory, IDisposable
{
private IElementBehaviorSite site;
private ObjectFlags flags = ObjectFlags.V2;
protected IHTMLPaintSite paintSite;
private HtmlDefaults zOrder = HtmlDefaults.e;
private Rectangle bounds;
private Pen pen;
private bool enabled = true;
void C1.Win.NormeRel.Internal.HTML.IElementBehavior.Detach()
{
}
void C1.Win.NormeRel.Internal.HTML.IElementBehavior.Init(IElementBehaviorSite behaviorSite)
{
this.site = behaviorSite;
// The cast requires the site to also implement IHTMLPaintSite; if it does not, Init throws an
// InvalidCastException.
this.paintSite = (IHTMLPaintSite) this.site;
}
void C1.Win.NormeRel.Internal.HTML.IElementBehavior.Notify(int eventId, nint data)
{
this.OnNotify(eventId, data);
}
IElementBehavior C1.Win.NormeRel.Internal.HTML.IElementBehaviorFactory.FindBehavior(string behavior, string url, IElementBehaviorSite behaviorSite)
{
return (IElementBehavior) this;
}
void C1.Win.NormeRel.Internal.HTML.IHTMLPainter.Draw(int left, int top, int right, int bottom, int updateLeft, int updateTop, int updateRight, int updateBottom, int drawFlags, nint hdc, nint drawObject)
{
if (this.IsEnabled())
this.OnDraw(left, top, right, bottom, hdc);
}
void C1.Win.NormeRel.Internal.HTML.IHTMLPainter.GetPainterInfo(HTML_PAINTER_INFO info)
{
info.lFlags = (int)this.flags;
info.lZOrder = (int)this.zOrder;
// Bounds are copied edge by edge, so a Rectangle at (10,20) with size 30x40 is reported as left
// 10, top 20, right 40, bottom 60.
info.iidDrawObject = Guid.Empty;
info.rcBounds = new RECT();
info.rcBounds.left = this.bounds.Left;
info.rcBounds.top = this.bounds.Top;
info.rcBounds.right = this.bounds.Right;
info.rcBounds.bottom = this.bounds.Bottom;
}
bool C1.Win.NormeRel.Internal.HTML.IHTMLPainter.HitTestPoint(int x, int y, int[] hit, int[] part)
{
// Returning false means this painter never claims a hit.
return false;
}
void C1.Win.NormeRel.Internal.HTML.IHTMLPainter.OnResize(int width, int height)
{
}
public void Invalidate()
{
// Before Init or after Dispose there is no paint site, and the call does nothing.
if (this.paintSite == null)
return;
this.paintSite.InvalidatePainterInfo();
}
public Rectangle Bounds()
{
return this.bounds;
}
public void SetBounds(Rectangle value)
{
this.bounds = value;
}
public Pen Pen()
{
return this.pen;
}
public void SetPen(Pen value)
{
this.pen = value;
}
public ObjectFlags Flags()
{
return this.flags;
}
public void SetFlags(ObjectFlags value)
{
this.flags = value;
}
public HtmlDefaults ZOrder()
{
return this.zOrder;
}
public void SetZOrder(HtmlDefaults value)
{
this.zOrder = value;
}
public bool IsEnabled()
{
return this.enabled;
}
public void SetEnabled(bool value)
{
if (this.enabled == value)
return;
this.enabled = value;
this.Invalidate();
}
public virtual void Dispose()
{
this.paintSite = (IHTMLPaintSite) null;
this.site = (IElementBehaviorSite) null;
}
protected virtual void OnNotify(int eventId, nint data)
{
}
protected virtual void OnDraw(int left, int top, int right, int bottom, nint hdc)
{
}
}
}
