/*
 * Holds the state shared by axial and radial shadings: the colour functions, the parametric domain
 * MinT..MaxT and the two extend flags. That state is filled either by Read, after the base class
 * has read the common keys, or from colours and gradient stops through CreateFunctions and
 * CreateAlphaFunctions. ParseRenderer turns the functions back into a start colour, an end colour
 * and a list of gradient stops by sampling them through a ColorCalculator, and subclasses hand
 * these to a brush when drawing.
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
using C1.Win.BeldaTor;

namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
    internal abstract class AxialRadialShadingBase : ShadingBase
    {
        #region HasKnownProps
        /// <summary>
        /// Extends the base set so Function, Domain and Extend stay out of the unknown-properties
        /// dictionary.
        /// </summary>
        private protected static readonly HashSet<string> s_KnownProps =
          new HashSet<string>(ShadingBase.s_KnownProps) { "Function", "Domain", "Extend" };
        private protected override HashSet<string> GetKnownProps()
        {
            return s_KnownProps;
        }
        #endregion

        #region Read
        private protected override bool Read(EldeRaDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
        {
            // The base Read fails when ColorSpace is missing, so nothing below runs in that case.
            if (!base.Read(doc, pdh, pso))
                return false;

            // F
            if (!pdh.TryGetRealValueArray("Function", out object[] funcs, true))
                return false;
            // Each element becomes its own Function, appended in order; with several functions the
            // i-th one yields the i-th colour component, so order matters.
            foreach (var f in funcs)
            {
                Functions.Add(Function.Parser.Instance.Parse(doc.Parser, f));
            }


            // Domain
            float[] floats;
            // Domain is used only as an array of exactly two numbers; otherwise the range falls
            // back to 0..1.
            if (pdh.TryGetFloatArray("Domain", out floats, false) && floats.Length == 2)
            {
                MinT = floats[0];
                MaxT = floats[1];
            }
            else
            {
                MinT = c_DefMinT;
                MaxT = c_DefMaxT;
            }

            // Extend
            if (pdh.TryGetBoolArray("Extend", out bool[] bools, false) && bools.Length == 2)
            {
                // Extend likewise needs exactly two booleans; otherwise neither end is extended.
                ExtendBeyoundStartingPoint = bools[0];
                ExtendBeyoundEndingPoint = bools[1];
            }
            else
            {
                ExtendBeyoundStartingPoint = c_DefExtendBeyoundStartingPoint;
                ExtendBeyoundEndingPoint = c_DefExtendBeyoundEndingPoint;
            }

            return true;
        }

        /// <summary>
        /// Adds one single-input function per RGB channel, three in all. Without stops each channel
        /// is a sampled ramp from the start value to the end value; with stops, the stops are
        /// sorted by Offset and each channel gets a stitching function through the stop values. For
        /// example, stops at 0.5 (red 255) and 0.2 (red 0) become offsets 0.2, 0.5 with red values
        /// 0, 255.
        /// </summary>
        private protected void CreateFunctions(Color startColor, Color endColor, IList<GradientStop> gradientStops)
        {
            if (gradientStops == null || gradientStops.Count <= 0)
            {
                Functions.Add(FunctionSampled.CreateGradientFunction(startColor.R, endColor.R));
                Functions.Add(FunctionSampled.CreateGradientFunction(startColor.G, endColor.G));
                Functions.Add(FunctionSampled.CreateGradientFunction(startColor.B, endColor.B));
            }
            else
            {
                var gs = gradientStops.OrderBy(i_ => i_.Offset).ToList();
                var ts = new float[gs.Count];
                var cs = new byte[gs.Count];
                for (int i = 0; i < ts.Length; i++)
                {
                    ts[i] = (float)gs[i].Offset;
                    cs[i] = gs[i].Color.R;
                }
                Functions.Add(FunctionStitching.CreateGradientFunction(startColor.R, endColor.R, ts, cs));
                for (int i = 0; i < ts.Length; i++)
                {
                    cs[i] = gs[i].Color.G;
                }
                Functions.Add(FunctionStitching.CreateGradientFunction(startColor.G, endColor.G, ts, cs));
                for (int i = 0; i < ts.Length; i++)
                {
                    cs[i] = gs[i].Color.B;
                }
                Functions.Add(FunctionStitching.CreateGradientFunction(startColor.B, endColor.B, ts, cs));
            }
        }
        /// <summary>
        /// Same scheme as CreateFunctions for the alpha channel alone, giving a single function
        /// that fits the one-component colour space the alpha factory methods choose.
        /// </summary>
        private protected void CreateAlphaFunctions(Color startColor, Color endColor, IList<GradientStop> gradientStops)
        {
            if (gradientStops == null || gradientStops.Count <= 0)
                Functions.Add(FunctionSampled.CreateGradientFunction(startColor.A, endColor.A));
            else
            {
                var gs = gradientStops.OrderBy(i_ => i_.Offset).ToList();
                var ts = new float[gs.Count];
                var cs = new byte[gs.Count];
                for (int i = 0; i < ts.Length; i++)
                {
                    ts[i] = (float)gs[i].Offset;
                    cs[i] = gs[i].Color.A;
                }
                Functions.Add(FunctionStitching.CreateGradientFunction(startColor.A, endColor.A, ts, cs));
            }
        }


        /// <summary>
        /// Evaluates the shading functions for one input t placed in In[0], writing one value per
        /// colour component into Out.
        /// </summary>
        private protected class ColorCalculator
        {
            public float[] In;
            public float[] Out;

            private Function.ICalculator[] _calculators;

            public void Calculate()
            {
                // With one function, n equals the component count and that function fills all of
                // Out from index 0; with one function per component, n is 1 and calculator i
                // writes only Out[i]. For RGB, one function gives n = 3 and three functions give n
                // = 1 each.
                var n = Out.Length / _calculators.Length;
                for (int i = 0; i < _calculators.Length; i++)
                {
                    _calculators[i].Calculate(In, 0, Out, i, n);
                }
            }

            /// <summary>
            /// Returns null unless the functions cover the colour space: one function yielding
            /// every component, or exactly one function per component yielding one value each; any
            /// other count, or a function without a calculator, fails.
            /// </summary>
            public static ColorCalculator Create(AxialRadialShadingBase owner)
            {
                var n = owner.Functions.Count;
                var calcs = new Function.ICalculator[n];
                if (n == 1)
                {
                    calcs[0] = owner.Functions[0].GetCalculator(owner.ColorSpace.ColorComponentCount);
                    if (calcs[0] == null)
                        return null;
                }
                else
                {
                    if (n != owner.ColorSpace.ColorComponentCount)
                        return null;
                    for (int i = 0; i < n; i++)
                    {
                        calcs[i] = owner.Functions[i].GetCalculator(1);
                        if (calcs[i] == null)
                            return null;
                    }
                }
                return new ColorCalculator()
                {
                    _calculators = calcs,
                    In = new float[1],
                    Out = new float[owner.ColorSpace.ColorComponentCount],
                };
            }
        }

        /// <summary>
        /// Evaluates the functions at t and decodes the component values through the colour space;
        /// if reading or decoding fails the colour is transparent.
        /// </summary>
        private Color GetGradientColor(EldeRaDocument doc, ColorCalculator cc, float t)
        {
            cc.In[0] = t;
            cc.Calculate();

            var os = new object[cc.Out.Length];
            for (int i = 0; i < os.Length; i++)
            {
                os[i] = cc.Out[i];
            }
            var c = ColorSpace.ReadColor(os, 0, null);
            if (c != null && c.TryDecodeColor(255, out Color cd))
                return cd;
            return Color.Transparent;
        }

        /// <summary>
        /// Validates the shading, then samples it into stops for a gradient brush. It logs and
        /// fails when ColorSpace is missing, MinT exceeds MaxT, there are no functions, any
        /// function has other than one input, or no ColorCalculator can be built.
        /// </summary>
        private protected bool ParseRenderer(EldeRaDocument doc, out List<GradientStop> gradientStops, out Color startColor, out Color endColor)
        {
            gradientStops = null;
            startColor = Color.Empty;
            endColor = Color.Empty;

            if (ColorSpace == null)
            {
                EldeRaDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(this, "ColorSpace not specified."));
                return false;
            }
            if (MinT > MaxT)
            {
                EldeRaDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(this, "Invalid MinT, MaxT."));
                return false;
            }
            if (Functions.Count <= 0 || Functions.FirstOrDefault(f_ => f_.InCount != 1) != null)
            {
                EldeRaDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(this, "Invalid Functions."));
                return false;
            }
            var cc = ColorCalculator.Create(this);
            if (cc == null)
            {
                EldeRaDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(this, "Invalid Functions."));
                return false;
            }
            // Colour for the area outside a non-extended end; stays transparent when Background is
            // absent or undecodable.
            var bc = Color.Transparent;
            if (Background != null)
            {
                var c = ColorSpace.ReadColor(Background, 0, null);
                if (c != null && !c.TryDecodeColor(255, out bc))
                    bc = Color.Transparent;
            }

            gradientStops = new List<GradientStop>();
            const int c_GradientPointCount = 10;
            // The domain is cut into 10 steps; for MinT 0 and MaxT 1, step is 0.1.
            var step = (MaxT - MinT) / c_GradientPointCount;

            // An extended start takes the MinT colour as the start colour; otherwise the start
            // colour is the background and a stop just past offset 0 (1E-06) carries the real MinT
            // colour, giving a sharp edge.
            if (ExtendBeyoundStartingPoint)
            {
                startColor = GetGradientColor(doc, cc, MinT);
            }
            else
            {
                startColor = bc;
                gradientStops.Add(new GradientStop(GetGradientColor(doc, cc, MinT), 1E-06f));
            }

            // Interior stops sit at offset (t - MinT) / (MaxT - MinT), about nine for a 0..1
            // domain; when MinT equals MaxT, step is 0 and the step > 0 test adds none.
            for (float t = MinT + step; step > 0 && t <= (MaxT - step); t += step)
            {
                gradientStops.Add(new GradientStop(GetGradientColor(doc, cc, t), (t - MinT) / (MaxT - MinT)));
            }

            // Mirrors the start case, with the non-extended stop placed just before offset 1 (1 -
            // 1E-06).
            if (ExtendBeyoundEndingPoint)
            {
                endColor = GetGradientColor(doc, cc, MaxT);
            }
            else
            {
                endColor = bc;
                gradientStops.Add(new GradientStop(GetGradientColor(doc, cc, MaxT), 1 - 1E-06f));
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Single-input functions producing colour components, either one for all components or one
        /// per component, as ColorCalculator requires.
        /// </summary>
        public readonly List<Function> Functions = new List<Function>();
        public float MaxT = c_DefMaxT;
        public float MinT = c_DefMinT;
        public bool ExtendBeyoundStartingPoint = c_DefExtendBeyoundStartingPoint;
        public bool ExtendBeyoundEndingPoint = c_DefExtendBeyoundEndingPoint;

        /// <summary>
        /// Defaults applied when Domain or Extend is absent or malformed: domain 0..1 and no
        /// extension.
        /// </summary>
        private const float c_DefMinT = 0;
        private const float c_DefMaxT = 1;
        private const bool c_DefExtendBeyoundStartingPoint = false;
        private const bool c_DefExtendBeyoundEndingPoint = false;

        protected AxialRadialShadingBase()
        { }
    }
}
