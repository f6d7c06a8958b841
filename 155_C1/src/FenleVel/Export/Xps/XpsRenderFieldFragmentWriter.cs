/*
 * Writes one field fragment as XPS markup. If the render object defines a slant line, that line is
 * drawn on its own and replaces the content. Otherwise the content type picks the output: an
 * image, RTF through the fallback painter, measured text for text and checkbox fields, or nothing.
 * Each of these paths then writes the children into the same rectangles.
 */
using System.Drawing;
using System.Windows.Media;
using C1.FenleVel;
using C1.FenleVel.Scripting;
using C1.FenleVel.Util;
using C1.TalleRen;

namespace C1.FenleVel.Export.Xps
{
  internal class XpsRenderFieldFragmentWriter : XpsRenderFragmentWriter
  {
    public XpsRenderFieldFragmentWriter(RenderFragment rf, XpsC1MarkupWriter xc1mw)
      : base (rf, xc1mw)
    {
    }

    /// <summary>
    /// Returns true only when a line was written. It returns false when there is no line
    /// definition, when the width converts to zero pixels, or when the slant value is unknown, so
    /// the caller falls back to normal content.
    /// </summary>
    bool _drawLineSlant(Rectangle draw, Rectangle clip)
    {
      LineDef ld = (_rf as RenderFieldFragment).RenderObject.GetLineSlant();
      if (ld == null)
      {
        return false;
      }
      // The width is resolved to absolute render units against the fragment's style, then
      // converted to whole pixels at the page's XPS DPI. A width that rounds to zero draws
      // nothing.
      int lineWidth = _xc1mw.Document.FromRU(_xc1mw.Document.GetLengthAbsValue(ld.Width.AsUnit, _rf.RenderObject.Style, _rf), _xc1mw.XpsC1DocPage.XpsDpi, false);
      if (lineWidth == 0)
      {
        return false;
      }
      PointD p1, p2;
      switch ((_rf as RenderFieldFragment).RenderObject.LineSlant)
      {
      case LineSlantEnum.Down:
        p1 = new PointD(draw.Left, draw.Top);
        p2 = new PointD(draw.Right, draw.Bottom);
        break;
      case LineSlantEnum.NoSlant:
        // When this check on width and height holds, the line runs along the top edge; otherwise
        // it runs down the left edge.
        if (_rf.FC.G(draw.Width, draw.Height))
        {
          p1 = new PointD(draw.Left, draw.Top);
          p2 = new PointD(draw.Right, draw.Top);
        }
        else
        {
          p1 = new PointD(draw.Left, draw.Top);
          p2 = new PointD(draw.Left, draw.Bottom);
        }
        break;
      case LineSlantEnum.Up:
        p1 = new PointD(draw.Left, draw.Bottom);
        p2 = new PointD(draw.Right, draw.Top);
        break;
      default:
        return false;
      }
      // An empty clip means no clipping. Otherwise the line sits in its own Canvas that carries
      // the clip, and the start and end of that element must stay paired.
      if (!clip.IsEmpty)
      {
        _xc1mw.XmlWriter.WriteStartElement("Canvas");
        _xc1mw.WriteCanvasClip(clip);
      }
      _xc1mw.DrawLine(p1, p2, ld.Color, lineWidth, XpsMarkupWriter.LineCap.Flat, XpsUtil.GetDashArray(ld));
      if (!clip.IsEmpty)
      {
        _xc1mw.XmlWriter.WriteEndElement();
      }
      return true;
    }

    public override void WriteContent(Rectangle draw, Rectangle clip)
    {
      if (_drawLineSlant(draw, clip))
      {
        return;
      }
      ImageAlign imageAlign;
      switch ((_rf as RenderFieldFragment).ContentType)
      {
      case RenderField.ContentTypeEnum.Image:
        imageAlign = _rf.RenderObject.Style.GetImageAlign(_rf);
        _xc1mw.WriteC1Image(draw, (_rf as RenderFieldFragment).RenderObject.GetRenderedImage(), null, imageAlign, null);
        WriteChildren(draw, clip);
        break;

      case RenderField.ContentTypeEnum.Rtf:
        // RTF has no native XPS path here, so ContentPainter renders it through the writer's
        // fallback.
        _xc1mw.FallbackWrite(draw, clip, ContentPainter, null, null);
        WriteChildren(draw, clip);
        break;

      case RenderField.ContentTypeEnum.CheckBox:
      case RenderField.ContentTypeEnum.Text:
        // The text is measured against the fragment's inner size before it is written, and it is
        // disposed before the children are written.
        using (C1.FenleVel.Util.C1TextBase tb = (_rf as IRenderTextFragment).BuildC1Text(true))
        {
          tb.Measure(_rf.Document, _rf.InnerWidth, _rf.InnerHeight, false, false);
          _xc1mw.WriteC1Text(_rf, draw, tb, clip);
        }
        WriteChildren(draw, clip);
        break;

      case RenderField.ContentTypeEnum.Empty:
      default:
        WriteChildren(draw, clip);
        break;
      }
    }
  }
}
