// The chart's text drawing helpers on iOS: their Android form, over the iOS core's render engine and colours.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CoreGraphics;
using UIKit;

namespace C1.iOS.Chart
{
  class RenderUtils
  {
    private static readonly string EllipsisChars = "...";

    /// <summary>
    /// Degrees to radians (the axis labels' rotation).
    /// </summary>
    public static double Angle2Radian(double angle)
    {
      return angle * Math.PI / 180;
    }

    /// <summary>
    /// halign 1 centres and 2 right-aligns on pos. valign 1 and 2 move up by half or one text
    /// height. Returns the text rectangle, or Empty when test rejects it.
    /// </summary>
    public static _Rect RenderText(IRenderEngine engine, string text, _Point pos, int halign, int valign, _Style style = null, _Style bdrStyle = null, Func<_Rect, bool> test = null)
    {
      var extent = engine.MeasureString(text);
      var x = pos.X;
      var y = pos.Y;
      switch (halign)
      {
        case 1: x -= 0.5 * extent.Width; break;
        case 2: x -= extent.Width; break;
      }
      switch (valign)
      {
        case 1: y -= 0.5 * extent.Height; break;
        case 2: y -= extent.Height; break;
      }
      // The rectangle's top is one text height above y.
      var rect = new _Rect(x, y - extent.Height, extent.Width, extent.Height);
      bool shouldDraw = true;
      if (test != null)
      {
        shouldDraw = test(rect);
      }
      if (shouldDraw)
      {
        var margin = 2;
        if (style != null)
        {
          engine.SetFill(null);
          if (style.Fill != null)
            engine.SetFill(style.Fill);
          engine.SetStrokeThickness(style.StrokeThickness);
          engine.SetStroke(style.Stroke);

          if (bdrStyle != null)
          {
            engine.SetStroke(bdrStyle.Stroke);
            engine.SetStrokeThickness(bdrStyle.StrokeThickness);
            // The box is drawn from y, padded by 2 on every side.
            engine.DrawRect(rect.Left - margin, rect.Top - margin + rect.Height, rect.Width + 2 * margin, rect.Height + 2 * margin);
          }
        }
        if (style != null && style.Stroke != null)
        {
          // Text is drawn in the stroke colour. Fill is reset afterwards so later shapes do not
          // inherit it.
          engine.SetFill(style.Stroke);
          engine.DrawString(text, new CGPoint(x, y));
          engine.SetFill(null);
        }
        else
        {
          engine.DrawString(text, new CGPoint(x, y));
        }
      }
      else
      {
        rect = _Rect.Empty;
      }
      return rect;
    }

    public static void RenderRotatedText(IRenderEngine engine, string text, _Point pos, int halign, int valign, _Point center, double angle, _Style style = null, _Style bdrStyle = null)
    {
      var extent = engine.MeasureString(text);
      var x = pos.X;
      var y = pos.Y;
      switch (halign)
      {
        case 1: x -= 0.5 * extent.Width; break;
        case 2: x -= extent.Width; break;
      }
      switch (valign)
      {
        // Unlike RenderText, valign 0 moves up a full height here, 1 moves up half a height, and 2
        // leaves y unchanged.
        case 0: y -= extent.Height; break;
        case 1: y -= 0.5 * extent.Height; break;
      }
      var rect = new _Rect(x, y - extent.Height * 2, extent.Width, extent.Height);
      if (bdrStyle != null)
      {
        var margin = 2;
        rect.Top += 2 * rect.Height; 
        engine.SetFill(bdrStyle.Fill);
        engine.SetStroke(bdrStyle.Stroke);
        engine.SetStrokeThickness(bdrStyle.StrokeThickness);
        if (angle == 0)
        {
          rect.Inflate(margin, margin);
          engine.DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);
        }
        else
        {
          _Point[] pts = { new _Point(rect.Left, rect.Top), new _Point(rect.Left, rect.Bottom), new _Point(rect.Right, rect.Top), new _Point(rect.Right, rect.Bottom) };
          // Degrees to radians.
          Rotate(pts, center, angle * (Math.PI / 180.0));
          // Corners are visited in the order 0, 1, 3, 2 so the polygon goes around the box without
          // crossing itself.
          engine.DrawPolygon(new double[] { pts[0].X, pts[1].X, pts[3].X, pts[2].X, pts[0].X }, new double[] { pts[0].Y, pts[1].Y, pts[3].Y, pts[2].Y, pts[0].Y });
        }

        if (style != null)
        {
          engine.SetFill(style.Stroke);
          engine.SetStrokeThickness(style.StrokeThickness);
          engine.SetStroke(style.Stroke);
        }
      }
      engine.DrawStringRotated(text, new CGPoint(x, y), new CGPoint(center.X, center.Y), angle);
    }

    /// <summary>
    /// Rotates the points in place about center by an angle in radians. Positive angles turn
    /// clockwise on screen.
    /// </summary>
    private static void Rotate(_Point[] pts, _Point center, double angle)
    {
      double rsin = Math.Sin(angle);
      double rcos = Math.Cos(angle);

      for (int i = 0; i < pts.Length; i++)
      {
        var pt = pts[i];
        pt.X -= center.X;
        pt.Y -= center.Y;
        var x = pt.X * rcos - pt.Y * rsin;
        var y = pt.X * rsin + pt.Y * rcos;
        pts[i].X = x + center.X;
        pts[i].Y = y + center.Y;
      }
    }

    public static void RenderCircularText(IRenderEngine engine, string text, _Point pos, _Point center, double angle, double radius, _Style style = null, _Style bdrStyle = null)
    {
      var extent = engine.MeasureString(text);

      // For angles in (0, 180) or below -180, the characters are reversed and rotated -90 instead
      // of +90, so the text does not read upside down.
      var onLeft = (angle > 0 && angle < 180) || (angle < -180);

      var totalAngle = 0.0;
      for(int i = 1; i < text.Length; i++)
      {
        // Converts arc length to degrees: a width of 10 at radius 100 is about 5.7 degrees. The
        // first character is not counted.
        totalAngle += 180 * engine.MeasureString(new string(text[i], 1)).Width / (Math.PI * radius);
      }

      // Starting half the span back centres the text on angle.
      var a = angle - totalAngle / 2;

      if (bdrStyle != null)
      {
        var charWidthAngle = 180 * engine.MeasureString("R").Width / (Math.PI * radius);
        engine.SetFill(bdrStyle.Fill);
        engine.SetStroke(bdrStyle.Stroke);
        engine.SetStrokeThickness(bdrStyle.StrokeThickness);

        var r1 = radius + extent.Height / 2;
        var r2 = radius - extent.Height / 2;
        if (onLeft)
        {
          r2 -= 2;
        }
        else
        {
          r1 += 2;
        }
        // The backdrop ring extends one "R" width beyond each end of the text.
        engine.DrawDonutSegment(center.X, center.Y, r1, r2, (a - charWidthAngle) * (Math.PI / 180), (totalAngle + 2*charWidthAngle) * (Math.PI / 180));

        if (style != null)
        {
          engine.SetFill(style.Stroke);
          engine.SetStrokeThickness(style.StrokeThickness);
          engine.SetStroke(style.Stroke);
        }
      }

      var rx = center.X + radius * Math.Cos(a * (Math.PI / 180));
      var ry = center.Y + radius * Math.Sin(a * (Math.PI / 180));

      if (onLeft)
      {
        var arr = text.ToCharArray();
        Array.Reverse(arr);

        text = new string(arr);
      }

      totalAngle = 0;
      for (int i = 0; i < text.Length ; i++)
      {
        var c = new string(text[i], 1);
        var e = engine.MeasureString(c);
        // Each character is centred on its point of the circle and turned to follow the tangent.
        var rot = onLeft ? a + totalAngle - 90 : a + totalAngle + 90;
        engine.DrawStringRotated(String.Format("{0}", c, a + totalAngle), new CGPoint(rx - e.Width / 2, ry - e.Height / 2), new CGPoint(rx, ry), rot);
        totalAngle += 180 * e.Width / (Math.PI * radius);
        rx = center.X + radius * Math.Cos((a + totalAngle) * (Math.PI / 180));
        ry = center.Y + radius * Math.Sin((a + totalAngle) * (Math.PI / 180));
      }
    }

    public static object SetOpacity(object brush, double opacity)
    {
      // An int is treated as a packed ARGB colour; a colour takes the opacity 0..1 as its alpha. Any other brush
      // type is returned unchanged.
      if (brush is int)
        return ColorEx.FromArgb((int)brush).ColorWithAlpha((nfloat)opacity);
      else if (brush is UIColor)
        return ((UIColor)brush).ColorWithAlpha((nfloat)opacity);
      else
        return brush;
    }

    /// <summary>
    /// Halves the step each pass to find the most characters that still fit together with "...".
    /// Option bits 3 put the ellipsis in the middle, bit 2 alone puts it at the start, and
    /// otherwise it goes at the end. Returns "..." alone when no characters fit.
    /// </summary>
    public static string Compact(IRenderEngine engine, string s, double w, EllipsisFormat options = EllipsisFormat.End)
    {
      var extent = engine.MeasureString(s);
      if (extent.Width <= w)
        return s;
      int left = 0;
      int n = s.Length;
      string srs = "";
      while (n > 1)
      {
        n -= n / 2;
        int l = left + n;
        int r = s.Length;
        if (l <= r)
        {
          if (((int)options & 3) == 3)
          {
            r -= l / 2;
            l -= l / 2;
          }
          else if (((int)options & 2) != 0)
          {
            r -= l;
            l = 0;
          }
          var t = s.Substring(0, l) + EllipsisChars + s.Substring(r);
          extent = engine.MeasureString(t);
          if (extent.Width <= w)
          {
            left += n;
            srs = t;
          }
        }
      }
      if (left == 0)
        return EllipsisChars;
      return srs;
    }

    public static string Wrap(IRenderEngine engine, string s, double w, int maxLines = 0)
    {
      // Splits on single spaces and fills each line greedily up to w. A single word wider than w
      // makes the whole string compact to one line instead. Lines are joined with CRLF.
      var words = s.Split(' ');
      var lines = new List<string>();
      var sb = new StringBuilder();
      foreach (var word in words)
      {
        var line = sb.ToString();
        if (sb.Length > 0)
          sb.Append(" " + word);
        else
          sb.Append(word);
        var width = engine.MeasureString(sb.ToString()).Width;
        if (width > w)
        {
          if (line.Length > 0)
          {
            lines.Add(line);
            sb.Clear();
            sb.Append(word);
          }
          else return Compact(engine, s, w);
        }
      }
      if (sb.Length > 0)
        lines.Add(sb.ToString());

      if (maxLines > 0 && lines.Count > maxLines)
      {
        lines = lines.Take(maxLines).ToList();
        // The appended ellipsis marks the dropped lines. Compact shortens the line further only if
        // it no longer fits.
        lines[lines.Count - 1] = Compact(engine, lines[lines.Count - 1] + EllipsisChars, w);
      }
      else if(lines.Count > 0)
      {
        lines[lines.Count - 1] = Compact(engine, lines[lines.Count - 1], w);
      }

      return string.Join("\r\n", lines);
    }
  }
}
