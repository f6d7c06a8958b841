/*
 * Draws a closed PDF polygon annotation from the vertex list held by PolygonAnnotationBase, adding
 * only the optional border effect (BE) entry on top of the base keys.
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
    internal class PolygonAnnotation : PolygonAnnotationBase
    {
        private BorderEffect _borderEffect;

        public PolygonAnnotation()
        {
            // A default BorderEffect is created here and the field is never reassigned, so
            // BorderEffect is non-null even when the dictionary has no BE entry.
            _borderEffect = new BorderEffect();
            _borderEffect.PropertyChanged += (s, pn) => { };
        }

		private protected static readonly HashSet<string> s_KnownProps = new HashSet<string>(PolygonAnnotationBase.s_KnownProps)
		{
			"BE"
		};

		internal override HashSet<string> GetKnownProps()
		{
			return s_KnownProps;
		}

		internal override string GetPdfType()
        {
            return "Polygon";
        }

        internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            base.Read(doc, pdh);

            // The default effect is overwritten only when a BE dictionary is present.
            if (pdh.TryGetDict("BE", out var beDict))
            {
                _borderEffect.Read(beDict);
            }
        }

        internal override void Draw(C1Graphics graphics, Matrix3x2 m, Matrix3x2 mNoRotate)
        {
            var color = PdfUtil.GetColor(Opacity, Color);

            // At least two points are needed; a single vertex draws nothing.
            if (Points == null || Points.Count <= 1)
            {
                return;
            }

            // The current transform is saved and m is installed, so the vertices can be used as
            // they are; the saved transform is restored after the path is drawn.
            var gm = graphics.GetTransform();
            graphics.SetTransform(m);
            using (var path = new GrapeCity.Documents.Drawing.PathEx(graphics.CreatePath()))
            {
                path.BeginFigure(Points[0]);
                for (int i = 1; i < Points.Count; i++)
                {
                    path.AddLine(Points[i]);
                }
                // Closing the figure joins the last vertex back to the first. For example, three
                // points give a triangle with three edges.
                path.EndFigure(GrapeCity.Documents.Drawing.FigureEnd.Closed);

                var fillColor = PdfUtil.GetColor(Opacity, FillColor);
                // Fill is painted before the stroke so the outline stays on top of it.
                if (fillColor.IsVisible())
                {
                    graphics.FillPath(path, fillColor);
                }
                // The stroke is skipped for a zero or negative width or an invisible color, which
                // leaves a fill-only polygon possible.
                if (LineWidth > 0 && color.IsVisible())
                    graphics.DrawPath(path, color, LineWidth, LineDashPattern.FromPdfDashPattern(LineWidth));
            }
            graphics.SetTransform(gm);
        }

        public BorderEffect BorderEffect => _borderEffect;
    }
}
