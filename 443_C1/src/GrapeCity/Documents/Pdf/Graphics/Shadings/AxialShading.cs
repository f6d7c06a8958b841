/*
 * Represents an axial shading between StartPoint and EndPoint, read from a dictionary with a
 * four-number Coords entry or built from colours and gradient stops. To draw it, CreateRenderer
 * samples the colour functions through ParseRenderer and returns a Renderer that fills the target
 * area with a linear gradient brush; if sampling fails it falls back to the base renderer. The
 * renderer keeps the sampled colours and re-applies the fill alpha only when that alpha changes
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Numerics;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Functions;
using GrapeCity.Documents.Pdf.Renderer;
using GrapeCity.Documents.Drawing;
using C1.Win.BeldaTor;

namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
    internal class AxialShading : AxialRadialShadingBase
    {
        #region HasKnownProps
        private protected static readonly HashSet<string> s_KnownProps =
          new HashSet<string>(AxialRadialShadingBase.s_KnownProps) { "Coords" };
        private protected override HashSet<string> GetKnownProps()
        {
            return s_KnownProps;
        }
        #endregion

        #region Ctor
        public AxialShading()
        { }
        #endregion

        #region Create

        /// <summary>
        /// RGB shading with one function per channel and both ends extended, so the end colours
        /// also fill the area beyond the axis.
        /// </summary>
        public AxialShading(PointF startPoint, PointF endPont, Color startColor, Color endColor, IList<GradientStop> gradientStops)
        {
            this.ColorSpace = ColorSpaces.ColorSpace.DeviceRGB;
            this.StartPoint = startPoint;
            this.EndPoint = endPont;
            CreateFunctions(startColor, endColor, gradientStops);
            this.ExtendBeyoundEndingPoint = true;
            this.ExtendBeyoundStartingPoint = true;
        }

        /// <summary>
        /// Gray shading whose single function carries the colours' alpha values, with both ends
        /// extended.
        /// </summary>
        public static AxialShading CreateAlphaShading(PointF startPoint, PointF endPont, Color startColor, Color endColor, IList<GradientStop> gradientStops)
        {
            var s = new AxialShading();
            s.ColorSpace = ColorSpaces.ColorSpace.DeviceGray;
            s.StartPoint = startPoint;
            s.EndPoint = endPont;
            s.CreateAlphaFunctions(startColor, endColor, gradientStops);
            s.ExtendBeyoundEndingPoint = true;
            s.ExtendBeyoundStartingPoint = true;
            return s;
        }

        #endregion

        #region Read

        private protected override bool Read(EldeRaDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
        {
            if (!base.Read(doc, pdh, pso))
                return false;

            float[] floats;
            // Coords must be exactly four numbers x0 y0 x1 y1; otherwise Read fails and the parser
            // yields no shading.
            if (!pdh.TryGetFloatArray("Coords", out floats, false) || floats.Length != 4)
                return false;

            StartPoint = new PointF(floats[0], floats[1]);
            EndPoint = new PointF(floats[2], floats[3]);
            return true;
        }

        private protected override ShadingBase.Renderer CreateRenderer(EldeRaDocument doc)
        {
            if (!ParseRenderer(doc, out var gss, out var sc, out var ec))
                return base.CreateRenderer(doc);
            // LastAlpha starts at 255, so the sampled colours are left as they are until a fill
            // alpha other than 255 is seen.
            return new Renderer()
            {
                Owner = this,
                LastAlpha = 255,
                GradientStops = gss,
                StartColor = sc,
                EndColor = ec,
            };
        }
        #endregion
        private class Renderer : ShadingBase.Renderer
        {
            public AxialShading Owner;
            public byte LastAlpha;
            public List<GradientStop> GradientStops;
            public Color StartColor;
            public Color EndColor;

            /// <summary>
            /// With a path, the fill is clipped to it under the graphics-state matrix times the
            /// device transform, and the axis ends are mapped through the pattern matrix, the
            /// initial shading matrix and the device transform; without a path, the ends use the
            /// graphics-state matrix and the current clip bounds are filled.
            /// </summary>
            public override void FillPath(ContentStreamRenderer csr, PathEx path, Matrix3x2? patternMatrix)
            {
                var m = csr.Graphics.GetTransform();
                var m1 = csr.CurrentGraphicsState.Matrix * m;
                RectangleF b;
                PointF sp;
                PointF ep;
                C1.Win.BeldaTor.Util.IClipRegion cr = null;
                if (path != null)
                {
                    csr.Graphics.SetTransform(m1);
                    cr = csr.Graphics.CreateClipRegion(path);
                    csr.Graphics.PushClip(cr);
                    b = path.GetBounds(m1);
                    var m2 = (patternMatrix.HasValue ? patternMatrix.Value : Matrix3x2.Identity) * csr.ShadingInitialMatrix * m;
                    sp = m2.Transform(Owner.StartPoint);
                    ep = m2.Transform(Owner.EndPoint);
                }
                else
                {
                    sp = m1.Transform(Owner.StartPoint);
                    ep = m1.Transform(Owner.EndPoint);
                    b = csr.GetClipBounds();
                }
                // Identity because the bounds and axis ends are already in device space.
                csr.Graphics.SetTransform(Matrix3x2.Identity);
                var a = (byte)Math.Round(csr.CurrentGraphicsState.NonstrokeAlpha * 255);
                if (LastAlpha != a)
                {
                    LastAlpha = a;
                    // Only extended ends are retinted; a non-extended end holds the background
                    // colour, which keeps its own alpha.
                    if (Owner.ExtendBeyoundStartingPoint)
                    {
                        StartColor = Color.FromArgb(a, StartColor);
                    }
                    if (Owner.ExtendBeyoundEndingPoint)
                    {
                        EndColor = Color.FromArgb(a, EndColor);
                    }
                    foreach (var gs in GradientStops)
                    {
                        gs.Color = Color.FromArgb(a, gs.Color.FromC1Color()).ToC1Color();
                    }
                }
                // Brush points are fractions of the fill rectangle: with bounds left 100 and width
                // 200, x 150 becomes 0.25.
                var startPoint = new PointF((sp.X - b.Left) / b.Width, (sp.Y - b.Top) / b.Height);
                var endPoint = new PointF((ep.X - b.Left) / b.Width, (ep.Y - b.Top) / b.Height);

                var brush = new C1LinearBrush();
                // Stops at 0 and 1 frame the sampled stops, which lie strictly inside, giving the
                // order start colour, samples, end colour.
                brush.GradientStops.Add(new GradientStop(0, StartColor.ToC1Color()));
                foreach (var gs in GradientStops)
                {
                    brush.GradientStops.Add(gs);
                }
                brush.GradientStops.Add(new GradientStop(1, EndColor.ToC1Color()));
                brush.StartPoint = startPoint.ToC1Point();
                brush.EndPoint = endPoint.ToC1Point();

                csr.Graphics.FillRectangle(b, brush);

                // Restores the clip and the saved transform so later drawing is unaffected.
                if (path != null)
                {
                    csr.Graphics.PopClip(cr);
                    cr.Dispose();
                }

                csr.Graphics.SetTransform(m);
            }
        }

        public PointF StartPoint;
        public PointF EndPoint;

        public override ShadingType Type
        {
            get { return ShadingType.AxialShading; }
        }

        /// <summary>
        /// Box spanned by the two axis points only.
        /// </summary>
        public override RectangleF GetBounds()
        {
            var r = new RectangleF();
            r.X = Math.Min(StartPoint.X, EndPoint.X);
            r.Y = Math.Min(StartPoint.Y, EndPoint.Y);
            r.Width = Math.Max(StartPoint.X, EndPoint.X) - r.X;
            r.Height = Math.Max(StartPoint.Y, EndPoint.Y) - r.Y;
            return r;
        }
    }
}
