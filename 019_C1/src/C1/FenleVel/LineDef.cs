/*
 * Describes a stroke by its absolute width, line color, background color, dash style and optional
 * dash pattern, and draws lines, rectangles, ellipses, paths, pies and arcs with it through either
 * GDI handles or a GDI+ Graphics. Each drawing method paints the background color first with an
 * undashed pen, then the line color with the dashed pen on top, and skips any pass whose color is
 * empty; the Default variants pass in the stored colors. Instances come from constructors, Parse
 * or native deserialization, and expose no public setters. The type converter and ToString go
 * through FormatString and Parse, while native serialization writes most values only when they
 * differ from the field defaults.
 */
using System;
using System.Text;
using System.Resources;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using C1.Win;
using C1.Util;
using C1.Util.Win;

namespace C1.FenleVel
{
	[TypeConverter(typeof(LineDef.TypeConverter))]
	public class LineDef
		: C1.FenleVel.NativeSerialization.IC1NativeSerializable
	{
		public LineDef()
		{
		}

		/// <summary>
		/// Leaves width and the other fields at their initializer defaults and skips the
		/// absolute-width check, since no width is supplied.
		/// </summary>
		public LineDef(Color color)
		{
			_color = color;
		}

		public LineDef(Unit width, Color color) : this(width, color, Color.Transparent, DashStyle.Solid)
		{
		}

		public LineDef(Unit width, Color color, DashStyle style) : this(width, color, Color.Transparent, style)
		{
		}

		public LineDef(Unit width, Color color, float[] dashPattern) : this(width, color, Color.Transparent, dashPattern)
		{
		}

		/// <summary>
		/// Throws through CheckWidth when the width is not absolute, before any field is assigned.
		/// </summary>
		public LineDef(Unit width, Color color, Color backColor, DashStyle style)
		{
			CheckWidth(width);
			_width = width;
			_color = color;
			_backColor = backColor;
			_dashStyle = style;
		}

		/// <summary>
		/// Supplying a pattern forces DashStyle.Custom, the only style under which the pen builders
		/// read the pattern.
		/// </summary>
		public LineDef(Unit width, Color color, Color backColor, float[] dashPattern)
		{
			CheckWidth(width);
			_width = width;
			_color = color;
			_backColor = backColor;
			_dashStyle = DashStyle.Custom;
			_dashPattern = dashPattern;
		}

		/// <summary>
		/// Read-only accessors; DashPattern hands back the stored array itself.
		/// </summary>
		public Color Color { get { return _color; } }
		public Unit Width { get { return _width; } }
		public Color BackColor { get { return _backColor; } }
		public DashStyle DashStyle { get { return _dashStyle; } }
		public float[] DashPattern { get { return _dashPattern; } }

		/// <summary>
		/// Width, dash style and both colors are written only when they differ from the same
		/// defaults the fields start with, so an instance built with the parameterless constructor
		/// writes at most the dash-pattern field.
		/// </summary>
		internal virtual void NS_Serialize(NativeWriter outs)
		{
			outs.WriteSerializableIfChanged(NS_LineWidth, _width, Unit.LineWidth);
			outs.WriteLongIfChanged(NS_DashStyle, (int)_dashStyle, (int)DashStyle.Solid);
			outs.WriteSingleArrayField(NS_DashPattern, _dashPattern);
			outs.WriteColorIfChanged(NS_Color, _color, Color.Black);
			outs.WriteColorIfChanged(NS_BackColor, _backColor, Color.Transparent);
		}

		/// <summary>
		/// Reads properties until the reader reports none are left, applying each one over the
		/// current field values; properties absent from the stream keep their existing values.
		/// </summary>
		internal virtual void NS_Deserialize(NativeReader ins)
		{
			while (ins.NextProp())
			{
				NS_DeserializeProp(ins);
			}
		}

		/// <summary>
		/// Dispatches on the tag constants declared in the fields region; a value matching none of
		/// them leaves every field unchanged.
		/// </summary>
		internal virtual void NS_DeserializeProp(NativeReader ins)
		{
			switch (ins.FormatVersion)
			{
				case NS_LineWidth: ins.ReadSerializableInPlace(ref _width); break;
				case NS_DashStyle: _dashStyle = (DashStyle)(int)ins.ReadLongValue(); break;
				case NS_DashPattern: _dashPattern = ins.ReadSingleArray(); break;
				case NS_Color: _color = ins.ReadColor(); break;
				case NS_BackColor: _backColor = ins.ReadColor(); break;
			}
		}

		private static void CheckWidth(Unit width)
		{
			// A width that is not absolute is rejected, and the localized message is formatted
			// with the offending width.
			if (!width.IsAbs)
				throw new Exception(String.Format(Localization.Strings.LineDef.Errors.WidthNotAbs, width));
		}

		/// <summary>
		/// Builds a geometric Win32 pen with mitered joins; one cap style covers both ends, so flat
		/// caps are used when either flag is set and square caps only when both are false. The
		/// caller owns the returned handle and must delete it.
		/// </summary>
		internal IntPtr CreateExtPen(float width, Color color, bool flat1, bool flat2)
		{
			Win32.LOGBRUSH lb = new Win32.LOGBRUSH();
			lb.lbColor = Win32.ColorToWin32(GraphicsUtils.ColorToWin32(color));
			int penStyle = Win32.PS_GEOMETRIC | Win32.PS_JOIN_MITER;
			if (flat1 | flat2)
				penStyle |= Win32.PS_ENDCAP_FLAT;
			else
				penStyle |= Win32.PS_ENDCAP_SQUARE;
			// A user style is used only for Custom with a non-empty pattern, whose entries are
			// multiples of the pen width: {3, 1} at width 2 becomes dashes of 6 and 2 after
			// rounding. A Custom style with a null or empty pattern reaches the switch below and
			// gets PS_SOLID.
			if (_dashStyle == DashStyle.Custom && _dashPattern != null && _dashPattern.Length > 0)
			{
				penStyle |= Win32.PS_USERSTYLE;
				int[] dashPattern = new int[_dashPattern.Length];
				for (int i = 0; i < _dashPattern.Length; ++i)
					dashPattern[i] = Utils.Round(_dashPattern[i] * width);
				return Win32.ExtCreatePen(penStyle, Utils.Round(width), ref lb, dashPattern.Length, dashPattern);
			}
			else
			{
				switch (_dashStyle)
				{
					case DashStyle.Dash: penStyle |= Win32.PS_DASH; break;
					case DashStyle.DashDot: penStyle |= Win32.PS_DASHDOT; break;
					case DashStyle.DashDotDot: penStyle |= Win32.PS_DASHDOTDOT; break;
					case DashStyle.Dot: penStyle |= Win32.PS_DOT; break;
					default: penStyle |= Win32.PS_SOLID; break;
				}
				return Win32.ExtCreatePen(penStyle, Utils.Round(width), ref lb, 0, IntPtr.Zero);
			}
		}

		internal Pen CreateLinePen(float width, bool flat1, bool flat2)
		{
			return CreatePenForColor(width, _color, flat1, flat2);
		}

		internal Pen CreateDefaultLinePen(float width)
		{
			return CreatePenForColor(width, _color, true, true);
		}

		#region Graphics functions for colors

		/// <summary>
		/// GDI+ counterpart of CreateExtPen, except that each end gets its own cap from its own
		/// flag. Solid needs no change to the new pen, Custom with a null pattern also stays solid,
		/// and any other style is copied onto the pen unchanged.
		/// </summary>
		internal Pen CreatePenForColor(float width, Color color, bool flat1, bool flat2)
		{
			Pen pen = new Pen(GraphicsUtils.ColorToWin32(color), width);
			pen.StartCap = flat1 ? LineCap.Flat : LineCap.Square;
			pen.EndCap = flat2 ? LineCap.Flat : LineCap.Square;
			switch (_dashStyle)
			{
				case DashStyle.Solid: break;
				case DashStyle.Custom: if (_dashPattern != null) pen.DashPattern = _dashPattern; break;
				default: pen.DashStyle = _dashStyle; break;
			}
			return pen;
		}

		/// <summary>
		/// Yields the same pen as CreateLinePen for the same arguments.
		/// </summary>
		internal Pen CreateLinePenAlt(float width, bool flat1, bool flat2)
		{
			return CreatePenForColor(width, _color, flat1, flat2);
		}

		internal Pen CreateDefaultLinePenAlt(float width)
		{
			return CreateLinePenAlt(width, true, true);
		}

		/// <summary>
		/// Undashed geometric pen used for background strokes; like CreateExtPen it picks flat caps
		/// when either flag is set, and the caller must delete the handle.
		/// </summary>
		internal IntPtr CreateWinPen(float width, Color color, bool flat1, bool flat2)
		{
			uint penStyle = Win32.PS_GEOMETRIC;
			if (flat1 | flat2)
				penStyle |= Win32.PS_ENDCAP_FLAT;
			else
				penStyle |= Win32.PS_ENDCAP_SQUARE;
			return Win32.CreatePen((int)penStyle, Utils.Round(width), Win32.ColorToWin32(GraphicsUtils.ColorToWin32(color)));
		}

		internal IntPtr CreateWinBackPen(float width, bool flat1, bool flat2)
		{
			return CreateWinPen(width, _backColor, flat1, flat2);
		}

		internal IntPtr CreateDefaultWinBackPen(float width)
		{
			return CreateWinBackPen(width, true, true);
		}

		/// <summary>
		/// Undashed GDI+ pen with a separate cap per end, used for background strokes; the caller
		/// disposes it.
		/// </summary>
		internal Pen CreateCapPen(float width, Color color, bool flat1, bool flat2)
		{
			return new Pen(GraphicsUtils.ColorToWin32(color), width)
			{
				StartCap = flat1 ? LineCap.Flat : LineCap.Square,
				EndCap = flat2 ? LineCap.Flat : LineCap.Square
			};
		}

		internal Pen CreateBackCapPen(float width, bool flat1, bool flat2)
		{
			return CreateCapPen(width, _backColor, flat1, flat2);
		}

		internal Pen CreateDefaultBackCapPen(float width)
		{
			return CreateBackCapPen(width, true, true);
		}
		#endregion

		#region Draw functions

		/// <summary>
		/// The undashed background stroke goes down first so the dashed line stroke lands on top
		/// and the back color shows through the dash gaps. Each pen is swapped back out for the
		/// previous object before DeleteObject, because GDI must not delete a pen that is still
		/// selected into a DC.
		/// </summary>
		internal void DrawGdiLine(GraphicsUtils.GdiDc dc, float width, Color clrLine, Color clrBack, int x1, int y1, int x2, int y2)
		{
			if (!Utils.IsColorEmpty(clrBack))
			{
				IntPtr hPen2 = CreateWinPen(width, clrBack, true, true);
				IntPtr hPenOld2 = Win32.SelectObject(dc.Dc, hPen2);
				Win32.MoveTo(dc.Dc, x1, y1);
				Win32.LineTo(dc.Dc, x2, y2);
				Win32.SelectObject(dc.Dc, hPenOld2);
				Win32.DeleteObject(hPen2);
			}
			if (!Utils.IsColorEmpty(clrLine))
			{
				IntPtr hPen = CreateExtPen(width, clrLine, true, true);
				IntPtr hPenOld = Win32.SelectObject(dc.Dc, hPen);
				Win32.MoveTo(dc.Dc, x1, y1);
				Win32.LineTo(dc.Dc, x2, y2);
				Win32.SelectObject(dc.Dc, hPenOld);
				Win32.DeleteObject(hPen);
			}
		}

		internal void DrawGdiLineDefault(GraphicsUtils.GdiDc dc, float width, int x1, int y1, int x2, int y2)
		{
			DrawGdiLine(dc, width, _color, _backColor, x1, y1, x2, y2);
		}

		/// <summary>
		/// GDI+ version of the same two passes; both pens use flat caps at both ends, and each
		/// using block disposes its pen right after the single draw.
		/// </summary>
		internal void DrawGraphicsLine(Graphics gr, float width, Color clrLine, Color clrBack, int x1, int y1, int x2, int y2)
		{
			if (!Utils.IsColorEmpty(clrBack))
			{
				using (Pen pen2 = CreateCapPen(width, clrBack, true, true))
				{
					gr.DrawLine(pen2, x1, y1, x2, y2);
				}
			}
			if (!Utils.IsColorEmpty(clrLine))
			{
				using (Pen pen1 = CreatePenForColor(width, clrLine, true, true))
				{
					gr.DrawLine(pen1, x1, y1, x2, y2);
				}
			}
		}

		internal void DrawGraphicsLineDefault(Graphics gr, float width, int x1, int y1, int x2, int y2)
		{
			DrawGraphicsLine(gr, width, _color, _backColor, x1, y1, x2, y2);
		}

		internal void DrawGdiRectangle(GraphicsUtils.GdiDc dc, float width, Color clrLine, Color clrBack, int x, int y, int cx, int cy)
		{
			// GDI Rectangle fills its interior with the selected brush, so the null stock brush is
			// selected for the whole call to draw only the outline, and the previous brush is
			// restored at the end.
			IntPtr hBrushOld = Win32.SelectObject(dc.Dc, Win32.GetStockObject(Win32.NULL_BRUSH));
			if (!Utils.IsColorEmpty(clrBack))
			{
				IntPtr hPen2 = CreateWinPen(width, clrBack, true, true);
				IntPtr hPenOld2 = Win32.SelectObject(dc.Dc, hPen2);
				Win32.Rectangle(dc.Dc, x, y, x + cx, y + cy);
				Win32.SelectObject(dc.Dc, hPenOld2);
				Win32.DeleteObject(hPen2);
			}
			if (!Utils.IsColorEmpty(clrLine))
			{
				IntPtr hPen = CreateExtPen(width, clrLine, true, true);
				IntPtr hPenOld = Win32.SelectObject(dc.Dc, hPen);
				Win32.Rectangle(dc.Dc, x, y, x + cx, y + cy);
				Win32.SelectObject(dc.Dc, hPenOld);
				Win32.DeleteObject(hPen);
			}
			Win32.SelectObject(dc.Dc, hBrushOld);
		}

		internal void DrawGdiRectangleDefault(GraphicsUtils.GdiDc dc, float width, int x, int y, int cx, int cy)
		{
			DrawGdiRectangle(dc, width, _color, _backColor, x, y, cx, cy);
		}


		internal void DrawGraphicsRectangle(Graphics gr, float width, Color clrLine, Color clrBack, int x, int y, int cx, int cy)
		{
			if (!Utils.IsColorEmpty(clrBack))
			{
				using (Pen pen2 = CreateCapPen(width, clrBack, true, true))
				{
					gr.DrawRectangle(pen2, x, y, cx, cy);
				}
			}
			if (!Utils.IsColorEmpty(clrLine))
			{
				using (Pen pen1 = CreatePenForColor(width, clrLine, true, true))
				{
					gr.DrawRectangle(pen1, x, y, cx, cy);
				}
			}
		}

		internal void DrawGraphicsRectangleDefault(Graphics gr, float width, int x, int y, int cx, int cy)
		{
			DrawGraphicsRectangle(gr, width, _color, _backColor, x, y, cx, cy);
		}

		internal void DrawGdiEllipse(GraphicsUtils.GdiDc dc, float width, Color clrLine, Color clrBack, int x, int y, int cx, int cy)
		{
			// The null brush keeps Ellipse from filling the interior, as in DrawGdiRectangle.
			IntPtr oldBr = Win32.SelectObject(dc.Dc, Win32.GetStockObject(Win32.NULL_BRUSH));
			if (!Utils.IsColorEmpty(clrBack))
			{
				IntPtr hPen2 = CreateWinPen(width, clrBack, true, true);
				IntPtr hPenOld2 = Win32.SelectObject(dc.Dc, hPen2);
				Win32.Ellipse(dc.Dc, x, y, x + cx, y + cy);
				Win32.SelectObject(dc.Dc, hPenOld2);
				Win32.DeleteObject(hPen2);
			}
			if (!Utils.IsColorEmpty(clrLine))
			{
				IntPtr hPen = CreateExtPen(width, clrLine, true, true);
				IntPtr hPenOld = Win32.SelectObject(dc.Dc, hPen);
				Win32.Ellipse(dc.Dc, x, y, x + cx, y + cy);
				Win32.SelectObject(dc.Dc, hPenOld);
				Win32.DeleteObject(hPen);
			}
			Win32.SelectObject(dc.Dc, oldBr);
		}

		internal void DrawGdiEllipseDefault(GraphicsUtils.GdiDc dc, float width, int x, int y, int cx, int cy)
		{
			DrawGdiEllipse(dc, width, _color, _backColor, x, y, cx, cy);
		}

		internal void DrawGraphicsEllipse(Graphics gr, float width, Color clrLine, Color clrBack, int x, int y, int cx, int cy)
		{
			if (!Utils.IsColorEmpty(clrBack))
			{
				using (Pen pen2 = CreateCapPen(width, clrBack, true, true))
					gr.DrawEllipse(pen2, x, y, cx, cy);
			}
			if (!Utils.IsColorEmpty(clrLine))
			{
				using (Pen pen1 = CreatePenForColor(width, clrLine, true, true))
					gr.DrawEllipse(pen1, x, y, cx, cy);
			}
		}

		internal void DrawGraphicsEllipseDefault(Graphics gr, float width, int x, int y, int cx, int cy)
		{
			DrawGraphicsEllipse(gr, width, _color, _backColor, x, y, cx, cy);
		}

		/// <summary>
		/// SaveDC returns an index for the saved state, which RestoreDC takes back to return to
		/// that state.
		/// </summary>
		[DllImport("gdi32.dll")]
		private static extern int SaveDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		private static extern bool RestoreDC(IntPtr hdc, int nSavedDC);

		/// <summary>
		/// StrokePath consumes the DC's current path, so the background stroke is bracketed by
		/// SaveDC and RestoreDC to restore the state saved before it ahead of the line stroke.
		/// </summary>
		internal void StrokeGdiPath(GraphicsUtils.GdiDc dc, float width, Color clrLine, Color clrBack, bool flat1, bool flat2)
		{
			if (!Utils.IsColorEmpty(clrBack))
			{
				IntPtr hPen2 = CreateWinPen(width, clrBack, true, true);
				IntPtr hPenOld2 = Win32.SelectObject(dc.Dc, hPen2);
				int savedDc = SaveDC(dc.Dc);
				Win32.StrokePath(dc.Dc);
				RestoreDC(dc.Dc, savedDc);
				Win32.SelectObject(dc.Dc, hPenOld2);
				Win32.DeleteObject(hPen2);
			}
			if (!Utils.IsColorEmpty(clrLine))
			{
				IntPtr hPen = CreateExtPen(width, clrLine, true, true);
				IntPtr hPenOld = Win32.SelectObject(dc.Dc, hPen);
				Win32.StrokePath(dc.Dc);
				Win32.SelectObject(dc.Dc, hPenOld);
				Win32.DeleteObject(hPen);
			}
		}

		internal void StrokeGdiPathWithFlags(GraphicsUtils.GdiDc dc, float width, bool flat1, bool flat2)
		{
			StrokeGdiPath(dc, width, _color, _backColor, flat1, flat2);
		}

		internal void StrokeGdiPathDefault(GraphicsUtils.GdiDc dc, float width)
		{
			StrokeGdiPath(dc, width, _color, _backColor, true, true);
		}

		/// <summary>
		/// Unlike the GDI path stroke, flat1 and flat2 reach both pens here, so each end of an open
		/// path keeps its own cap.
		/// </summary>
		internal void DrawGraphicsPath(Graphics gr, float width, Color clrLine, Color clrBack, GraphicsPath path, bool flat1, bool flat2)
		{
			if (!Utils.IsColorEmpty(clrBack))
			{
				using (Pen pen2 = CreateCapPen(width, clrBack, flat1, flat2))
					gr.DrawPath(pen2, path);
			}
			if (!Utils.IsColorEmpty(clrLine))
			{
				using (Pen pen1 = CreatePenForColor(width, clrLine, flat1, flat2))
					gr.DrawPath(pen1, path);
			}
		}

		internal void DrawGraphicsPathWithFlags(Graphics gr, float width, GraphicsPath path, bool flat1, bool flat2)
		{
			DrawGraphicsPath(gr, width, _color, _backColor, path, flat1, flat2);
		}

		internal void DrawGraphicsPathDefault(Graphics gr, float width, GraphicsPath path)
		{
			DrawGraphicsPathWithFlags(gr, width, path, true, true);
		}

		/// <summary>
		/// Both passes stroke the path already built in the DC rather than building one.
		/// </summary>
		internal void StrokeGdiPathInRect(GraphicsUtils.GdiDc dc, float width, Color clrLine, Color clrBack, Rectangle rc, float f1, float f2)
		{
			if (!Utils.IsColorEmpty(clrBack))
			{
				IntPtr hPen2 = CreateWinPen(width, clrBack, true, true);
				IntPtr hPenOld2 = Win32.SelectObject(dc.Dc, hPen2);
				Win32.StrokePath(dc.Dc);
				Win32.SelectObject(dc.Dc, hPenOld2);
				Win32.DeleteObject(hPen2);
			}
			if (!Utils.IsColorEmpty(clrLine))
			{
				IntPtr hPen = CreateExtPen(width, clrLine, true, true);
				IntPtr hPenOld = Win32.SelectObject(dc.Dc, hPen);
				Win32.StrokePath(dc.Dc);
				Win32.SelectObject(dc.Dc, hPenOld);
				Win32.DeleteObject(hPen);
			}
		}

		internal void StrokeGdiPathInRectDefault(GraphicsUtils.GdiDc dc, float width, Rectangle rc, float f1, float f2)
		{
			StrokeGdiPathInRect(dc, width, _color, _backColor, rc, f1, f2);
		}

		/// <summary>
		/// f1 and f2 go to DrawPie as the start and sweep angles in degrees, measured within rc.
		/// </summary>
		internal void DrawGraphicsPie(Graphics gr, float width, Color clrLine, Color clrBack, Rectangle rc, float f1, float f2)
		{
			if (!Utils.IsColorEmpty(clrBack))
			{
				using (Pen pen2 = CreateCapPen(width, clrBack, true, true))
					gr.DrawPie(pen2, rc, f1, f2);
			}
			if (!Utils.IsColorEmpty(clrLine))
			{
				using (Pen pen1 = CreatePenForColor(width, clrLine, true, true))
					gr.DrawPie(pen1, rc, f1, f2);
			}
		}

		internal void DrawGraphicsPieDefault(Graphics gr, float width, Rectangle rc, float f1, float f2)
		{
			DrawGraphicsPie(gr, width, _color, _backColor, rc, f1, f2);
		}

		internal void DrawGraphicsArc(Graphics gr, float width, Color clrLine, Color clrBack, Rectangle rc, float f1, float f2)
		{
			if (!Utils.IsColorEmpty(clrBack))
			{
				using (Pen pen2 = CreateCapPen(width, clrBack, true, true))
					gr.DrawArc(pen2, rc, f1, f2);
			}
			if (!Utils.IsColorEmpty(clrLine))
			{
				using (Pen pen1 = CreatePenForColor(width, clrLine, true, true))
					gr.DrawArc(pen1, rc, f1, f2);
			}
		}

		internal void DrawGraphicsArcDefault(Graphics gr, float width, Rectangle rc, float f1, float f2)
		{
			DrawGraphicsArc(gr, width, _color, _backColor, rc, f1, f2);
		}

		/// <summary>
		/// True only when both colors are empty, in which case every drawing method skips both of
		/// its passes.
		/// </summary>
		internal bool HasNoColor()
		{
			return Utils.IsColorEmpty(_color) && Utils.IsColorEmpty(_backColor);
		}

		/// <summary>
		/// Produces width;color;backcolor;style;pattern with pattern items joined by commas, for
		/// example a custom pattern {2, 1} ends in ";Custom;2,1"; Parse reads this semicolon form
		/// back.
		/// </summary>
		internal string FormatString(ITypeDescriptorContext context)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(_width.ToString());
			sb.Append(';');
			sb.Append(Utils.ColorToString(_color, context));
			sb.Append(';');
			sb.Append(Utils.ColorToString(_backColor, context));
			sb.Append(';');
			sb.Append(_dashStyle.ToString());
			sb.Append(';');
			sb.Append(Utils.ArrayToString(_dashPattern, ','));
			return sb.ToString();
		}
		#endregion

		#region Operations
		/// <summary>
		/// Compares everything except width, so two lines differing only in thickness count as the
		/// same style.
		/// </summary>
		public bool IsSameStyle(LineDef line)
		{
			return Color == line.Color && BackColor == line.BackColor && DashStyle == line.DashStyle && Utils.IsEqual(DashPattern, line.DashPattern);
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Arguments that are not LineDef fall back to object's reference equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			LineDef line = obj as LineDef;
			if (line != null)
			{
				return Width.Equals(line.Width) && IsSameStyle(line);
			}
			return base.Equals(obj);
		}

		/// <summary>
		/// XORs the field hashes and folds the dash pattern in order as h * 31 + item hash, so {a,
		/// b} contributes ha * 31 + hb and a null pattern contributes 0.
		/// </summary>
		public override int GetHashCode()
		{
			return _color.GetHashCode()
				^ _width.GetHashCode()
				^ _backColor.GetHashCode()
				^ (int)_dashStyle
				^ (_dashPattern == null ? 0 : _dashPattern.Aggregate(0, (h, f) => h * 31 + f.GetHashCode()));
		}

		public override string ToString()
		{
			return FormatString(null);
		}

		public static LineDef Parse(string s, bool throwOnError)
		{
			return Parse(s, throwOnError, null);
		}

		/// <summary>
		/// Accepts either a comma-separated string of exactly two or five pieces whose first piece
		/// parses as an absolute length, or the semicolon form that FormatString writes, with at
		/// least width and color. Missing trailing pieces leave a Transparent back color, Solid
		/// style and no pattern.
		/// </summary>
		public static LineDef Parse(string s, bool throwOnError, ITypeDescriptorContext context)
		{
			LengthBase w = null;
			string[] ww = s.Split(new char[] { ',' });
			if (ww.Length == 2 || ww.Length == 5)
			{
				double dw = 0;
				UnitTypeEnum uw = UnitTypeEnum.Default;
				if (LengthBase.ParseLengthAbs(ww[0], false, ref dw, ref uw))
				{
					w = new LengthAbs(dw, uw);
				}
			}
			// Reached when the comma form yields no width; a string with no commas splits into one
			// piece, fails the two-or-five test and is re-split here on semicolons.
			if (w == null)
			{
				ww = s.Split(new char[] { ';' });
				if (ww.Length < 2)
				{
					if (throwOnError)
						throw new Exception(String.Format(Localization.Strings.InvalidString, s, typeof(LineDef).Name));
					return null;
				}
				w = LengthBase.Parse(ww[0], false);
				if (w == null)
				{
					if (throwOnError)
						throw new Exception(String.Format(Localization.Strings.InvalidString, s, typeof(LineDef).Name));
					return null;
				}
			}
			// A color that fails to parse either throws the same invalid-string error or returns
			// null, depending on throwOnError.
			Color c1 = Color.Empty;
			try
			{
				Utils.StringToColor(ww[1], out c1);
			}
			catch
			{
				if (throwOnError)
					throw new Exception(String.Format(Localization.Strings.InvalidString, s, typeof(LineDef).Name));
				return null;
			}
			Color c2 = Color.Transparent;
			if (ww.Length > 2)
			{
				try
				{
					Utils.StringToColor(ww[2], out c2);
				}
				catch
				{
					if (throwOnError)
						throw new Exception(String.Format(Localization.Strings.InvalidString, s, typeof(LineDef).Name));
					return null;
				}
			}
			DashStyle dashStyle = DashStyle.Solid;
			if (ww.Length > 3)
			{
				dashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), ww[3]);
			}
			float[] dashPattern = null;
			if (ww.Length > 4)
			{
				dashPattern = Utils.StringToFloatArray(ww[4], ',');
			}
			// Fields are assigned directly so the parsed style is kept as written even when a
			// pattern is present, which the pattern constructor would otherwise force to Custom.
			LineDef ld = new LineDef(new Unit(w), c1);
			ld._backColor = c2;
			ld._dashStyle = dashStyle;
			ld._dashPattern = dashPattern;
			return ld;
		}
		#endregion

		#region Statics
		/// <summary>
		/// Shared instances returned by the properties below; every caller receives the same
		/// object.
		/// </summary>
		static LineDef _empty = new LineDef(Unit.Empty, Color.Empty);
		static LineDef _default = new LineDef(Unit.LineWidth, Color.Black);
		static LineDef _bold = new LineDef(Unit.BoldLineWidth, Color.Black);
		#endregion

		#region Public statics
		public static LineDef Empty { get { return LineDef._empty; } }
		public static LineDef Default { get { return LineDef._default; } }
		public static LineDef DefaultBold { get { return LineDef._bold; } }
		#endregion

		#region Fields
		/// <summary>
		/// These initializers are also the defaults that NS_Serialize compares against and that the
		/// parameterless constructor keeps.
		/// </summary>
		Color _color = Color.Black;
		Unit _width = Unit.LineWidth;
		Color _backColor = Color.Transparent;
		System.Drawing.Drawing2D.DashStyle _dashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
		float[] _dashPattern = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int WidthTag = 1;
		/// <summary>
		/// Tags that identify each property in the native stream; stored data reads back correctly
		/// only while they keep these values.
		/// </summary>
		const int NS_LineWidth = 1;
		const int NS_Color = 4;
		const int NS_BackColor = 5;
		const int NS_DashStyle = 2;
		const int NS_DashPattern = 3;
		#endregion

		#region TypeConverter
		/// <summary>
		/// Converts between LineDef and text using Parse with throwOnError set, so bad text raises
		/// an exception instead of yielding null.
		/// </summary>
		public class TypeConverter : C1.FenleVel.TypeConverterBase
		{
			protected override object ObjFromString(System.ComponentModel.ITypeDescriptorContext context, string str)
			{
				return LineDef.Parse(str, true, context);
			}
			protected override string StringFromObj(System.ComponentModel.ITypeDescriptorContext context, object o)
			{
				LineDef str2 = o as LineDef;
				if (str2 != null)
					return str2.FormatString(context);
				// Values that are not LineDef fall back to their own ToString.
				return o.ToString();
			}
		}
		#endregion
		#region IC1NativeSerializable Members

		/// <summary>
		/// The explicit interface members forward to the virtual NS_ methods, so subclasses can
		/// extend the stream by overriding those.
		/// </summary>
		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Serialize(NativeWriter outs)
		{
			NS_Serialize(outs);
		}

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Deserialize(NativeReader ins)
		{
			NS_Deserialize(ins);
		}

		#endregion
	}
}
