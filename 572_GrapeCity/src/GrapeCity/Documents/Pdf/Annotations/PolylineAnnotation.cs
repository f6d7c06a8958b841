/*
 * Draws an open PDF polyline annotation through the base class's vertices and adds start and end
 * line-ending styles read from the LE entry. The FillColor (IC) that fills closed polygons is used
 * here as the fill for the line endings.
 */
using static GrapeCity.Documents.Pdf.Annotations.Appearance;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using C1.Xaml.Document.Util;
using C1.Xaml.Document;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Util;
using System.Linq;
using GrapeCity.Documents.Drawing;

namespace GrapeCity.Documents.Pdf.Annotations
{
    internal class PolyLineAnnotation : PolygonAnnotationBase
    {
        private const LineEndingStyle c_DefLineStartStyle = LineEndingStyle.None;
        private const LineEndingStyle c_DefLineEndStyle = LineEndingStyle.None;

        private LineEndingStyle _lineStartStyle;
        private LineEndingStyle _lineEndStyle;

		private protected static readonly HashSet<string> s_KnownProps = new HashSet<string>(PolygonAnnotationBase.s_KnownProps)
		{
			"LE"
		};

		internal override HashSet<string> GetKnownProps()
		{
			return s_KnownProps;
		}

		internal override string GetPdfType()
        {
            return "PolyLine";
        }

        internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            base.Read(doc, pdh);

			// LE is used only as an array of exactly two names, the first for the start and the
			// second for the end. Any other length keeps both styles as they were.
			if (pdh.TryGetNameArray("LE", out var le, false) && (le.Length == 2))
			{
				// A name that does not parse sets that style to the enum's default value, because
				// Enum.TryParse assigns default on failure.
				Enum.TryParse(le[0], out _lineStartStyle);
				Enum.TryParse(le[1], out _lineEndStyle);
			}
        }

		internal override void Draw(C1Graphics graphics, Matrix3x2 m, Matrix3x2 mNoRotate)
		{
			var color = PdfUtil.GetColor(Opacity, Color);

			// Unlike the polygon, nothing at all is drawn when the stroke is invisible or has no
			// width, because the line itself is the whole shape.
			if (Points == null || Points.Count <= 1 || LineWidth <= 0 || !color.IsVisible())
			{
				return;
			}

			var gm = graphics.GetTransform();
			graphics.SetTransform(m);

			// Points is copied into an array because DrawPdfLine takes a PointF array; the copy
			// works whatever IList implementation backs Points.
			var pts = new PointF[Points.Count];
			Points.CopyTo(pts, 0);

			// The stroke color and the endings' fill color are each combined with Opacity before
			// drawing.
			graphics.DrawPdfLine(pts, LineWidth, color, LineDashPattern.FromPdfDashPattern(LineWidth), _lineStartStyle, _lineEndStyle, PdfUtil.GetColor(Opacity, FillColor));

			graphics.SetTransform(gm);
		}

		/// <summary>
		/// Gets or sets the LineStartStyle.
		/// </summary>
		public LineEndingStyle LineStartStyle
		{
			get { return _lineStartStyle; }
			set
			{
				if (_lineStartStyle == value)
					return;
				_lineStartStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the LineEndingStyle.
		/// </summary>
		public LineEndingStyle LineEndStyle
		{
			get { return _lineEndStyle; }
			set
			{
				if (_lineEndStyle == value)
					return;
				_lineEndStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the color for the Line Endings Fill.
		/// </summary>
		public Color LineEndingsFillColor
		{
			// This is an alias of FillColor, so setting it also raises the base appearance change.
			get { return FillColor; }
			set { FillColor = value; }
		}
	}
}
