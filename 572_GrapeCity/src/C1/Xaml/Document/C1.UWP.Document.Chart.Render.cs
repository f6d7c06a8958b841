/*
 * GraphicsRenderEngine turns a chart's abstract drawing calls into calls on a C1Graphics surface.
 * The setters SetFill, SetStroke, SetStrokePattern, SetStrokeThickness and SetFont only store the
 * current brush, pen and text format in fields, and each later draw or measure call reads them, so
 * state must be set before drawing. Every text operation reuses the graphics object's single
 * TextLayout, which BuildTextLayout resets first. Clips added by SetClipRect pile up until a null
 * rect or Dispose releases them. The file also declares two RenderObject types that are hidden
 * from the editor.
 */
using DorviRo;
using C1.Xaml.Document.Util;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using _Color = Windows.UI.Color;
using _Rect = DorviRo._Rect;
using _Point = DorviRo._Point;
using _Size = DorviRo._Size;

namespace C1.Xaml.Document
{
	internal class GraphicsRenderEngine : ICustomRenderEngine
	{
		C1Graphics _graphics;
		bool _gdiCompatible;
		/// <summary>
		/// A null brush means shapes get no fill; the text colour is kept in step with this brush
		/// by SetFill.
		/// </summary>
		C1Brush _brush;
		_Color _penColor;
		double _penThickness;
		/// <summary>
		/// Null means a solid line; otherwise this is a float copy of the dash pattern from
		/// SetStrokePattern.
		/// </summary>
		float[] _penPattern;
		C1TextFormat _textFormat;
		/// <summary>
		/// Clips still active from SetClipRect, in the order they were added; null when there are
		/// none.
		/// </summary>
		List<C1Graphics.Clip> _clipRegions;

		public GraphicsRenderEngine(C1Graphics graphics, bool gdiCompatible)
		{
			_graphics = graphics;
			_gdiCompatible = gdiCompatible;

			// Starts as a black fill, so shapes drawn before any SetFill are filled black.
			_brush = new C1SolidBrush(C1Colors.Black);

			_textFormat = new C1TextFormat();
			_textFormat.BackColor = C1Colors.Transparent;
			_textFormat.Culture = CultureInfo.CurrentUICulture;
			_textFormat.FontName = "Segoe UI";
			_textFormat.FontSize = 12;
			_textFormat.FontStretch = C1FontStretch.Normal;
			_textFormat.FontStyle = C1FontStyle.Normal;
			_textFormat.FontWeight = C1FontWeight.Normal;
			_textFormat.ForeColor = C1Colors.Black;
			_textFormat.TextDecoration = C1TextDecoration.None;
		}

		C1TextLayout BuildTextLayout(string s)
		{
			// The layout belongs to the graphics object and is shared by every text call, so each
			// property is reset to keep settings from an earlier call out; the returned layout is
			// only valid until the next call.
			C1TextLayout tl = _graphics.TextLayout;
			tl.Clear();
			tl.MaxHeight = null;
			tl.MaxWidth = null;
			tl.GdiCompatible = _gdiCompatible;
			tl.Highlight = null;
			tl.VerticalLines = false;
			tl.WordWrap = false;
			tl.RightToLeft = false;
			tl.NewParagraph = true;
			tl.JustifyLastLine = false;
			tl.LinesAlign = AlignVertEnum.Top;
			tl.LineSpacing = 1;
			tl.TextAlign = AlignHorzEnum.Near;
			tl.TextAngle = 0;
			tl.TextIndent = 0;
			tl.WritingMode = WritingMode.Horizontal;
			tl.TextFitMode = TextFitMode.None;
			tl.AddText(s, _textFormat);
			return tl;
		}

		void ClearClipRegions()
		{
			if (_clipRegions != null)
			{
				// Releases clips newest first, the reverse of the order SetClipRect created them.
				for (var i = _clipRegions.Count - 1; i >= 0; i--)
				{
					_clipRegions[i].Dispose();
				}
				_clipRegions = null;
			}
		}

		public void Dispose()
		{
			ClearClipRegions();
		}

		public void DrawImage(object source, double x, double y, double w, double h)
		{
		}

		public void DrawEllipse(double cx, double cy, double rx, double ry)
		{
			// A thickness of zero or less skips the whole shape, fill included.
			if (_penThickness <= 0)
				return;

			// Turns the centre and radii into a bounding box: cx=10, rx=4 gives left 6 and width
			// 8.
			var rect = new Windows.Foundation.Rect(cx - rx, cy - ry, rx * 2, ry * 2);
			if (_brush != null)
			{
				_graphics.FillEllipse(_brush, rect);
			}
			if (_penPattern == null)
			{
				_graphics.DrawEllipse(rect, _penColor, _penThickness, DashStyle.Solid);
			}
			else
			{
				_graphics.DrawEllipse(rect, _penColor, _penThickness, _penPattern);
			}
		}

		public void DrawLine(double x1, double y1, double x2, double y2)
		{
			if (_penThickness <= 0)
				return;

			if (_penPattern == null)
			{
				_graphics.DrawLine(x1, y1, x2, y2, _penColor, _penThickness, DashStyle.Solid);
			}
			else
			{
				_graphics.DrawLine(x1, y1, x2, y2, _penColor, _penThickness, _penPattern);
			}
		}

		public void DrawLines(double[] xs, double[] ys)
		{
			if (_penThickness <= 0)
				return;

			// Fewer than two points draws nothing; the loop runs over xs, so ys must be at least
			// as long.
			if (xs.Length <= 1 || ys.Length <= 1)
				return;

			using (var path = _graphics.CreatePath())
			{
				using (var sink = path.Open())
				{
					sink.BeginFigure(new Windows.Foundation.Point(xs[0], ys[0]), FigureBegin.Hollow);
					for (var i = 1; i < xs.Length; i++)
					{
						sink.AddLine(new Windows.Foundation.Point(xs[i], ys[i]));
					}
					sink.EndFigure(FigureEnd.Open);
					sink.Close();
				}
				if (_penPattern == null)
				{
					_graphics.DrawPath(path, _penColor, _penThickness, DashStyle.Solid);
				}
				else
				{
					_graphics.DrawPath(path, _penColor, _penThickness, _penPattern);
				}
			}
		}

		public void DrawPolygon(double[] xs, double[] ys)
		{
			// Unlike the other shapes, there is no thickness check here; the path is stroked and
			// then filled.
			if (xs.Length <= 1 || ys.Length <= 1)
				return;

			using (var path = _graphics.CreatePath())
			{
				using (var sink = path.Open())
				{
					sink.BeginFigure(new Windows.Foundation.Point(xs[0], ys[0]), FigureBegin.Filled);
					for (var i = 1; i < xs.Length; i++)
					{
						sink.AddLine(new Windows.Foundation.Point(xs[i], ys[i]));
					}
					sink.EndFigure(FigureEnd.Closed);
					sink.Close();

				}
				if (_penPattern == null)
				{
					_graphics.DrawPath(path, _penColor, _penThickness, DashStyle.Solid);
				}
				else
				{
					_graphics.DrawPath(path, _penColor, _penThickness, _penPattern);
				}
				if (_brush != null)
				{
					_graphics.FillPath(_brush, path);
				}
			}
		}

		public void DrawRect(double x, double y, double w, double h)
		{
			if (_penThickness <= 0)
				return;

			var rect = new Windows.Foundation.Rect(x, y, w, h);
			if (_brush != null)
			{
				_graphics.FillRectangle(_brush, rect);
				// The outline is skipped when the pen colour equals the fill colour. The cast
				// holds because this class only ever assigns C1SolidBrush to _brush.
				if (!C1Colors.AreColorsEqual(_penColor, ((C1SolidBrush)_brush).Color))
				{
					if (_penPattern == null)
					{
						_graphics.DrawRectangle(rect, _penColor, _penThickness, DashStyle.Solid);
					}
					else
					{
						_graphics.DrawRectangle(rect, _penColor, _penThickness, _penPattern);
					}
				}
			}
			else
			{
				if (_penPattern == null)
				{
					_graphics.DrawRectangle(rect, _penColor, _penThickness, DashStyle.Solid);
				}
				else
				{
					_graphics.DrawRectangle(rect, _penColor, _penThickness, _penPattern);
				}
			}
		}

		public void DrawString(string s, _Rect area, TextWrapping textWrapping = TextWrapping.NoWrap)
		{
			var tl = BuildTextLayout(s);
			Windows.Foundation.Rect? clip = null;
			// Wrap limits the line width to the area. Any mode other than NoWrap clips to the
			// area, while NoWrap passes a null clip and draws without bounds.
			if (textWrapping == TextWrapping.Wrap)
			{
				tl.MaxWidth = area.Width;
				tl.WordWrap = true;
			}
			if (textWrapping != TextWrapping.NoWrap)
			{
				clip = new Windows.Foundation.Rect(area.Left, area.Top, area.Width, area.Height);
			}
			using (_graphics.SetClip(clip))
			{
				tl.MeasureAndDraw(_graphics, area.Left, area.Top);
			}
		}

		public void DrawString(string s, _Point pos)
		{
			BuildTextLayout(s).MeasureAndDraw(_graphics, pos.X, pos.Y);
		}

		public void DrawStringRotated(string s, _Point pos, _Point center, double angle)
		{
			var tl = BuildTextLayout(s);
			// Measuring first gives tl.Height, which is used below so that pos marks the
			// bottom-left corner of the text.
			tl.MeasureAutoSize();
			tl.MeasureLayout();
			var oldmat = _graphics.Transform;
			// The angle is negated and the rotation is composed with the current transform, so it
			// turns about center in the caller's coordinates; the old transform is restored after
			// drawing.
			var newmat = C1Graphics.GetRotatedMatrix((float)-angle, center.X, center.Y);
			newmat = Extensions.Multiply(newmat, oldmat);
			_graphics.Transform = newmat;
			tl.Draw(_graphics, pos.X, pos.Y - tl.Height);
			_graphics.Transform = oldmat;
		}

		public _Size MeasureString(string s)
		{
			var tl = BuildTextLayout(s);
			// With no MaxWidth and no wrapping, this returns the natural single-line size.
			tl.MeasureAutoSize();
			return new _Size(tl.Width, tl.Height);
		}

		public _Size MeasureString(string s, _Size size)
		{
			var tl = BuildTextLayout(s);
			// Limiting the width with wrapping on lets the text grow taller rather than wider.
			tl.MaxWidth = size.Width;
			tl.WordWrap = true;
			tl.MeasureAutoSize();
			return new _Size(tl.Width, tl.Height);
		}

		public void SetClipRect(_Rect? rect)
		{
			if (rect != null)
			{
				var r = rect.Value;
				// Each non-null rect adds another clip on top of the earlier ones without removing
				// them.
				var clip = _graphics.SetClip(new Windows.Foundation.Rect(r.Left, r.Top, r.Width, r.Height));
				if (_clipRegions == null)
				{
					_clipRegions = new List<C1Graphics.Clip>();
				}
				_clipRegions.Add(clip);
			}
			else
			{
				ClearClipRegions();
			}
		}

		public void SetFill(object brush)
		{
			// A null or zero fill removes the shape fill and resets the text colour to black; any
			// other unrecognised type leaves both unchanged.
			if (brush is null)
			{
				_brush = null;
				_textFormat.ForeColor = C1Colors.Black;
				return;
			}
			if (brush is int)
			{
				int color = (int)brush;
				if (color == 0)
				{
					_brush = null;
					_textFormat.ForeColor = C1Colors.Black;
				}
				else
				{
					// A non-zero int is an ARGB colour and sets both the text colour and the fill.
					_textFormat.ForeColor = C1Colors.FromArgb(color);
					_brush = new C1SolidBrush(_textFormat.ForeColor);
				}
				return;
			}
			if (brush is Windows.UI.Xaml.Media.SolidColorBrush)
			{
				_textFormat.ForeColor = ((Windows.UI.Xaml.Media.SolidColorBrush)brush).Color;
				_brush = new C1SolidBrush(_textFormat.ForeColor);
			}
		}

		public void SetFont(object font)
		{
			// Values that are not a Font are ignored. The decoration is reset and then strikeout
			// and underline are ORed in, so both can apply together.
			var f = font as Font;
			if (f != null)
			{
				_textFormat.FontName = f.Name;
				_textFormat.FontSize = f.Size;
				_textFormat.FontStyle = f.Italic ? C1FontStyle.Italic : C1FontStyle.Normal;
				_textFormat.FontWeight = f.Bold ? C1FontWeight.Bold : C1FontWeight.Normal;
				_textFormat.TextDecoration = C1TextDecoration.None;
				if (f.Strikeout)
				{
					_textFormat.TextDecoration |= C1TextDecoration.Strikeout;
				}
				if (f.Underline)
				{
					_textFormat.TextDecoration |= C1TextDecoration.Underline;
				}
			}
		}

		public object SetOpacity(object brush, double opacity)
		{
			if (brush is int)
			{
				// The alpha is replaced, not scaled: an opacity of 0.5 gives (byte)127.5 = 127,
				// whatever the original alpha was.
				C1Colors.FromArgb((int)brush, out byte a, out byte r, out byte g, out byte b);
				return C1Colors.ToArgb((byte)(255 * opacity), r, g, b);
			}
			if (brush is Windows.UI.Xaml.Media.SolidColorBrush)
			{
				// Returns a new brush carrying the opacity, so the caller's brush is left
				// untouched; unrecognised types are returned as they are.
				var sb = new Windows.UI.Xaml.Media.SolidColorBrush();
				sb.Color = ((Windows.UI.Xaml.Media.SolidColorBrush)brush).Color;
				sb.Opacity = opacity;
				return sb;
			}
			return brush;
		}

		public void SetStroke(object brush)
		{
			// A null or zero stroke becomes a transparent pen; other unrecognised types leave the
			// pen colour unchanged.
			if (brush is null)
			{
				_penColor = C1Colors.Transparent;
				return;
			}
			if (brush is int)
			{
				int color = (int)brush;
				_penColor = color != 0 ? C1Colors.FromArgb(color) : C1Colors.Transparent;
			}
			else if (brush is Windows.UI.Xaml.Media.SolidColorBrush)
			{
				_penColor = ((Windows.UI.Xaml.Media.SolidColorBrush)brush).Color;
			}
		}

		public void SetStrokePattern(double[] pattern)
		{
			if (pattern == null)
			{
				_penPattern = null;
				return;
			}
			_penPattern = new float[pattern.Length];
			for (var i = 0; i < pattern.Length; i++)
			{
				_penPattern[i] = (float)pattern[i];
			}
		}

		public void SetStrokeThickness(double thickness)
		{
			_penThickness = thickness;
		}


		public void Attach(IChart chart)
		{
		}

		public void Detach()
		{
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderPdfSystem : RenderObject
	{
		/// <summary>
		/// Returns a fresh instance with nothing copied from this one.
		/// </summary>
		public override object CreateSame()
		{
			return new RenderPdfSystem();
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class RenderTextBase : RenderObject
	{
	}
}
