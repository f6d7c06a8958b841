/*
 * Shared base for axial and radial shadings: it reads the Function, Domain and Extend entries of a
 * shading dictionary, builds per-channel gradient functions when a shading is made from colors,
 * and turns those functions into gradient stops plus start and end colors for drawing. Read fills
 * Functions, MinT/MaxT and the two extend flags. ParseRenderer then checks them, builds a
 * ColorCalculator over Functions and samples it across the domain. The known-property set adds
 * these three keys to the ShadingBase set.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GrapeCity.Documents.Pdf.Functions;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using System;
using System.Drawing;
using C1.Xaml.Document;

namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
  internal abstract class AxialRadialShadingBase : ShadingBase
  {
    #region default values
    private const float c_DefMinT = 0f;
    private const float c_DefMaxT = 1f;
    private const bool c_DefExtendBeyoundStartingPoint = false;
    private const bool c_DefExtendBeyoundEndingPoint = false;
    #endregion

    #region public fields
    /// <summary>
    /// Holds either one function that yields every color component or one function per component;
    /// ColorCalculator.Create rejects any other count. Read and the Create*Functions methods append
    /// to it.
    /// </summary>
    public readonly List<Function> Functions = new List<Function>();
    public float MinT = c_DefMinT; //Default 0: the starting and ending values of the parametric variable. 
    public float MaxT = c_DefMaxT; //Default 1: the starting and ending values of the parametric variable. 
    public bool ExtendBeyoundStartingPoint = c_DefExtendBeyoundStartingPoint; //Default false: whether to extend the shading beyond the starting and ending points of the axis.
    public bool ExtendBeyoundEndingPoint = c_DefExtendBeyoundEndingPoint; //Default false: whether to extend the shading beyond the starting and ending points of the axis.
    #endregion

    #region known props
    static AxialRadialShadingBase()
    {
      // Copies the base set so that adding keys here leaves ShadingBase.s_KnownProps unchanged;
      // each subclass repeats this with its own keys.
      var set=new HashSet<string>(ShadingBase.s_KnownProps);
      set.Add("Function");
      set.Add("Domain");
      set.Add("Extend");
      s_KnownProps = set;
    }
    private protected static readonly HashSet<string> s_KnownProps;
    private protected override HashSet<string> GetKnownProps()
    {
      return s_KnownProps;
    }
    #endregion

    #region protected methods

    private protected override bool Read(GcPdfDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
    {
      if (!base.Read(doc, pdh, pso))
        return false;
      // A missing Function entry fails the read. Array elements are parsed in order, so element
      // order becomes color-component order.
      if (!pdh.TryGetRealValueArray("Function", out var fns,true))
        return false;
      foreach (var fno in fns)
        Functions.Add(Function.Parser.Instance.Parse<Function>(doc.Parser, fno));

      // A missing Domain, or one whose length is not two, falls back to 0..1.
      if (pdh.TryGetFloatArray("Domain", out var domain) && domain.Length == 2)
      {
        MinT = domain[0];
        MaxT = domain[1];
      }
      else
      {
        MinT = c_DefMinT;
        MaxT = c_DefMaxT;
      }
      // A missing Extend, or one whose length is not two, falls back to no extension at either
      // end.
      if (pdh.TryGetBoolArray("Extend", out var ext) && ext.Length == 2)
      {
        this.ExtendBeyoundStartingPoint = ext[0];
        this.ExtendBeyoundEndingPoint = ext[1];
      }
      else
      {
        this.ExtendBeyoundStartingPoint = c_DefExtendBeyoundStartingPoint;
        this.ExtendBeyoundEndingPoint = c_DefExtendBeyoundEndingPoint;
      }
      return true;
    }

    private protected void CreateFunctions(Color startColor,Color endColor, IList<GradientStop> gradientStops)
    {
      // With no stops, each RGB channel gets a sampled function from the start color's value to
      // the end color's value. That gives three functions, one per DeviceRGB component.
      if (gradientStops == null|| gradientStops.Count<=0)
      {
        Functions.Add(FunctionSampled.CreateGradientFunction(startColor.R,endColor.R));
        Functions.Add(FunctionSampled.CreateGradientFunction(startColor.G, endColor.G));
        Functions.Add(FunctionSampled.CreateGradientFunction(startColor.B, endColor.B));
      }
      else
      {
        // Stops are sorted by offset so the domain ascends. The same domain array and one byte
        // array feed all three stitching functions, and the byte array is refilled with G and then
        // B values between calls.
        var stops=gradientStops.OrderBy(i_=>i_.Offset).ToList();
        float[] domain = new float[stops.Count];
        byte[] ranges=new byte[stops.Count];
        for (int i = 0; i < domain.Length; i++)
        {
          domain[i]=(float)stops[i].Offset;
          ranges[i]=stops[i].Color.R;
        }
        Functions.Add(FunctionStitching.CreateGradientFunction(startColor.R, endColor.R, domain, ranges));
        for (int i = 0; i < domain.Length; i++)
          ranges[i] = stops[i].Color.G;
        Functions.Add(FunctionStitching.CreateGradientFunction(startColor.G, endColor.G, domain,ranges));
        for (int i = 0; i < domain.Length; i++)
          ranges[i] = stops[i].Color.B;
        Functions.Add(FunctionStitching.CreateGradientFunction(startColor.B, endColor.B, domain, ranges));
      }
    }
    /// <summary>
    /// Alpha-only counterpart of CreateFunctions: it adds a single function, which fits a
    /// one-component gray color space.
    /// </summary>
    private protected void CreateAlphaFunctions(Color startColor, Color endColor, IList<GradientStop> gradientStops)
    {
      if (gradientStops == null || gradientStops.Count <= 0)
      {
        Functions.Add(FunctionSampled.CreateGradientFunction(startColor.A, endColor.A));
      }
      else
      {
        var stops = gradientStops.OrderBy(i_ => i_.Offset).ToList();
        float[] domain = new float[stops.Count];
        byte[] ranges = new byte[stops.Count];
        for (int i = 0; i < domain.Length; i++)
        {
          domain[i] = (float)stops[i].Offset;
          ranges[i] = stops[i].Color.A;
        }
        Functions.Add(FunctionStitching.CreateGradientFunction(startColor.A, endColor.A, domain, ranges));
      }
    }



    /// <summary>
    /// Evaluates Functions at one parameter value: In[0] holds t, and Out receives one value per
    /// color component.
    /// </summary>
    private protected class ColorCalculator
    {
      public float[] In;
      public float[] Out;
      Function.ICalculator[] _calculators;

      public void Calculate()
      {
        // ccc is the number of outputs per calculator. One function over three components gives
        // ccc 3 and fills Out[0..2]. Three functions give ccc 1, and calculator i writes Out[i].
        int ccc = Out.Length/_calculators.Length;
        for (int i = 0; i < _calculators.Length; i++)
        {
          _calculators[i].Calculate(In, 0, Out, i, ccc);
        }

      }
      public static ColorCalculator Create(AxialRadialShadingBase owner)
      {
        // Two shapes are accepted: one function asked for every component, or exactly one function
        // per component asked for one output each. Any other count, or any function without a
        // calculator, gives null.
        int fc = owner.Functions.Count;
        var fs = new Function.ICalculator[fc];

        if (fc == 1) //spec changeable: all color component uses the output of the function
        {
          fs[0] = owner.Functions[0].GetCalculator(owner.ColorSpace.ColorComponentCount);
          if (fs[0] == null)
            return null;
        }
        else if (fc == owner.ColorSpace.ColorComponentCount)
        {
          for (int i = 0; i < fc; i++)
          {
            fs[i] = owner.Functions[i].GetCalculator(1);
            if (fs[i] == null)
              return null;
          }
        }
        else
        {
          return null;
        }

        return new ColorCalculator()
        {
          _calculators = fs,
          In = new float[1],
          Out = new float[owner.ColorSpace.ColorComponentCount]
        };
      }
    }


    /// <summary>
    /// Runs the functions at t, reads their outputs through the shading's color space and decodes
    /// them with a 255 scale. If reading or decoding fails, the result is Transparent.
    /// </summary>
    private Color GetGradientColor(GcPdfDocument doc, ColorCalculator cc, float t)
    {
      cc.In[0] = t;
      cc.Calculate();
      var rgbColor = new object[cc.Out.Length];
      for (int i = 0; i < rgbColor.Length; i++)
      {
        rgbColor[i] = cc.Out[i];
      }
      var val = ColorSpace.ReadColor(rgbColor, 0, null);
      if (val != null && val.TryDecodeColor(255, out var c))
      {
        return c;
      }
      return Color.Transparent;
    }

    /// <summary>
    /// Logs and returns false when the color space is missing, MinT exceeds MaxT, there are no
    /// functions, any function takes other than one input, or no calculator can be built. Otherwise
    /// it samples the functions into stops.
    /// </summary>
    private protected bool ParseRenderer(GcPdfDocument doc, out List<GradientStop> gradientStops, out Color startColor, out Color endColor)
    {
      gradientStops = null;
      startColor = Color.Empty;
      endColor = Color.Empty;
      #region validation

      if (ColorSpace == null)
      {
        GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(this, "ColorSpace not specified."));
        return false;
      }

      if (MinT > MaxT)
      {
        GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(this, "Invalid MinT, MaxT."));
        return false;
      }

      if (Functions.Count <= 0 || Functions.FirstOrDefault(f_ => f_.InCount != 1) != null)
      {
        GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(this, "Invalid Functions."));
        return false;
      }

      var cc = ColorCalculator.Create(this);
      if (cc == null)
      {
        GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(this, "Invalid Functions."));
        return false;
      }
      // Stays Transparent when Background is absent or cannot be decoded. It colors the area
      // outside the axis at an end that is not extended.
      Color background = Color.Transparent;
      if (Background != null)
      {
        var val = ColorSpace.ReadColor(Background, 0, null);
        if (val != null && !val.TryDecodeColor(255, out background))
          background= Color.Transparent;
      }
      #endregion

      gradientStops = new List<GradientStop>();
      // Splits the domain into c_GradientPointCount steps. For 0..1, dt is 0.1 and the loop adds
      // stops near 0.1, 0.2 and onward to about 0.9, with float rounding deciding whether the last
      // one is reached. When MinT equals MaxT, dt is 0 and the loop adds nothing.
      float dt = (MaxT - MinT) / c_GradientPointCount;
      // When extended, the color at MinT fills the area before the start. Otherwise that area
      // takes the background, and the MinT color sits as a stop just above offset 0, so the change
      // from background to gradient is almost a hard edge.
      if (ExtendBeyoundStartingPoint)
      {
        startColor = GetGradientColor(doc, cc, MinT);
      }
      else
      {
        startColor = background;
        gradientStops.Add(new GradientStop(GetGradientColor(doc, cc, MinT), 0.000001f));
      }
      for (float t = MinT + dt; dt > 0 && t <= MaxT - dt; t += dt)
      {
        // Offset is t minus MinT divided by the domain width, so it falls within 0..1 for any
        // domain.
        gradientStops.Add(new GradientStop(GetGradientColor(doc, cc, t), (t - MinT) / (MaxT - MinT)));
      }
      // Mirrors the start case: the MaxT color either fills past the end or becomes a stop just
      // below offset 1, with the background beyond it.
      if (ExtendBeyoundEndingPoint)
      {
        endColor = GetGradientColor(doc, cc, MaxT);
      }
      else
      {
        endColor = background;
        gradientStops.Add(new GradientStop(GetGradientColor(doc, cc, MaxT), 0.999999f));
      }
      return true;
    }
    /// <summary>
    /// Number of sampling intervals ParseRenderer uses across the domain.
    /// </summary>
    private const int c_GradientPointCount = 10;

    #endregion
  }
}
