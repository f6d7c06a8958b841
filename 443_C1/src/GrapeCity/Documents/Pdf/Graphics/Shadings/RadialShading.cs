/*
 * Represents a radial shading between two circles, holding each centre and radius. It is filled
 * either by Read from a six-number Coords entry, after the shared function, domain and extend data
 * are read, or by the constructor and CreateAlphaShading from colours and gradient stops.
 */
using System.Drawing;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using System.Collections.Generic;
using C1.Win.BeldaTor;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;

namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
    internal class RadialShading : AxialRadialShadingBase
    {
        #region HasKnownProps
        /// <summary>
        /// Adds Coords so it stays out of the unknown-properties dictionary.
        /// </summary>
        private protected static readonly HashSet<string> s_KnownProps =
          new HashSet<string>(AxialRadialShadingBase.s_KnownProps) { "Coords" };
        private protected override HashSet<string> GetKnownProps()
        {
            return s_KnownProps;
        }
        #endregion

        /// <summary>
        /// Circle geometry in Coords order: start circle centre and radius, then end circle centre
        /// and radius.
        /// </summary>
        public PointF StartCircleCenter;
        public float StartCircleRadius;
        public PointF EndCircleCenter;
        public float EndCircleRadius;

        #region Ctor
        public RadialShading()
        { }
        #endregion

        #region Create

        /// <summary>
        /// RGB shading with one function per channel built from the colours and stops; both circles
        /// are extended.
        /// </summary>
        public RadialShading(PointF startCircleCenter, float startCircleRadius, PointF endCircleCenter, float endCircleRadius,
            Color startColor, Color endColor, IList<GradientStop> gradientStops)
        {
            this.ColorSpace = ColorSpaces.ColorSpace.DeviceRGB;
            this.StartCircleCenter = startCircleCenter;
            this.StartCircleRadius = startCircleRadius;
            this.EndCircleCenter = endCircleCenter;
            this.EndCircleRadius = endCircleRadius;
            CreateFunctions(startColor, endColor, gradientStops);
            this.ExtendBeyoundEndingPoint = true;
            this.ExtendBeyoundStartingPoint = true;
        }

        /// <summary>
        /// Gray shading whose single function carries the colours' alpha values, with both circles
        /// extended.
        /// </summary>
        public static RadialShading CreateAlphaShading(PointF startCircleCenter, float startCircleRadius, PointF endCircleCenter, float endCircleRadius,
            Color startColor, Color endColor, IList<GradientStop> gradientStops)
        {
            var s = new RadialShading();
            s.ColorSpace = ColorSpaces.ColorSpace.DeviceGray;
            s.StartCircleCenter = startCircleCenter;
            s.StartCircleRadius = startCircleRadius;
            s.EndCircleCenter = endCircleCenter;
            s.EndCircleRadius = endCircleRadius;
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
            // Coords must be exactly six numbers x0 y0 r0 x1 y1 r1; any other length fails Read.
            if (!pdh.TryGetFloatArray("Coords", out floats, false) || floats.Length != 6)
                return false;

            StartCircleCenter = new PointF(floats[0], floats[1]);
            StartCircleRadius = floats[2];
            EndCircleCenter = new PointF(floats[3], floats[4]);
            EndCircleRadius = floats[5];
            return true;
        }
        #endregion

        public override ShadingType Type
        {
            get { return ShadingType.RadialShading; }
        }
    }
}
