#if WinCore || UWP
using GrapeCity.Documents.Drawing;
#else
using GrapeCity.Documents.Drawing.Internal;
#endif
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using static GrapeCity.Documents.Pdf.Text.Font;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Numerics;

namespace GrapeCity.Documents.Pdf.Recognition.Core
{
  internal class ContentMap : IContentMapOptions
  {
    public const float c_DefCoefPrecision = 0.25f;
    public const float c_DefCoefTokenization = 0.08f;
    public const bool c_DefBuildImages = true;
    public const bool c_DefBuildPaths = false;
    public const float c_DefCoefDuplicateTokens = 0.85f;
    public const float c_DefCoefHorzOverlay = 0.1f;
    public const float c_DefCoefVertOverlay = 0.12f;
    public const bool c_DefIncludeInvisibleText = true;

    public const float c_TextMapHeightIncreaseRatio = 0.1f;
    private const float c_AngleCompareProcision = 0.008726646f;

    public const string c_UnknownChar = "?";

    float IContentMapOptions.CoefDuplicateTokens => c_DefCoefDuplicateTokens;
    float IContentMapOptions.CoefVertOverlay => c_DefCoefVertOverlay;
    float IContentMapOptions.CoefHorzOverlay => c_DefCoefHorzOverlay;
    float IContentMapOptions.CoefPrecision => c_DefCoefPrecision;
    float IContentMapOptions.CoefTokenization => c_DefCoefTokenization;
    bool IContentMapOptions.BuildImages => c_DefBuildImages;
    bool IContentMapOptions.BuildPaths => c_DefBuildPaths;
    bool IContentMapOptions.IncludeInvisibleText => c_DefIncludeInvisibleText;
    bool IContentMapOptions.DetectOverlays => true;
    bool IContentMapOptions.RemoveDuplicateTokens => true;

    public readonly List<Layer> Layers = new List<Layer>();
    public readonly List<PdfPath> Paths = new List<PdfPath>();

    class TokenOverlayInfo
    {
      public readonly TextToken Token;
      public readonly HashSet<TextToken> OverlayWith = new HashSet<TextToken>();

      public TokenOverlayInfo(TextToken token)
      {
        Token = token;
      }
    }

    class TokenOverlayInfoList : KeyedCollection<TextToken, TokenOverlayInfo>
    {
      protected override TextToken GetKeyForItem(TokenOverlayInfo item)
      {
        return item.Token;
      }

      public void AddOverlayInfo(TextToken tt1, TextToken tt2)
      {
        TokenOverlayInfo toi;
        if (Dictionary == null || !Dictionary.TryGetValue(tt1, out toi))
        {
          toi = new TokenOverlayInfo(tt1);
          Add(toi);
        }
        toi.OverlayWith.Add(tt2);

        if (!Dictionary.TryGetValue(tt2, out toi))
        {
          toi = new TokenOverlayInfo(tt2);
          Add(toi);
        }
        toi.OverlayWith.Add(tt1);
      }

      public void Sort(Comparison<TokenOverlayInfo> comparison)
      {
        ((List<TokenOverlayInfo>)Items).Sort(comparison);
      }
    }

    class Overlay
    {
      public readonly TextAttrs Attrs;
      public int TextLength;
      public readonly List<TextToken> Tokens = new List<TextToken>();
      public readonly List<TokenOverlayInfo> OverlayTokensInfos = new List<TokenOverlayInfo>();

      public Overlay(TextAttrs attrs)
      {
        Attrs = attrs;
      }
    }

    class Comparer
    {
      public readonly IContentMapOptions Options;

      public Comparer(IContentMapOptions options)
      {
        Options = options;
      }

      public int Compare_GBoundsRLeft(TextToken x, TextToken y)
      {
        return Math.Sign(x.GBoundsR.X - y.GBoundsR.X);
      }

      public int Compare_BoundsRLeft(TextToken x, TextToken y)
      {
        return Math.Sign(x.BoundsR.X - y.BoundsR.X);
      }

      public int Compare_PositionRY_BoundsRLeft(TextToken x, TextToken y)
      {
        float dLine = x.PositionRY - y.PositionRY;
        float f = Math.Min(x.Attrs.FontSizeY, y.Attrs.FontSizeY);
        if (Math.Abs(dLine) < Options.CoefPrecision * f)
          return Math.Sign(x.BoundsR.X - y.BoundsR.X);
        else
          return Math.Sign(dLine);
      }

      public int Compare_BoundsR_Top(TextToken x, TextToken y)
      {
        return Math.Sign(x.BoundsR.Top - y.BoundsR.Top);
      }
    }

    internal class Builder : ContentStreamProcessor
    {
      public readonly ContentMap Map;
      private int _operatorIndex = 0;
      private RectangleF _pageBounds;
      private IContentMapOptions _options;

      public Builder(IContentStreamEnumerator enumerator, Matrix3x2 userToDeviceMatrix, ResourceDictionary resourceDictionary,
        ContentMap map, RectangleF pageBounds, ContentStreamErrorHandlingMode errorHandlingMode, IContentMapOptions options) :
        base(enumerator, userToDeviceMatrix, resourceDictionary, errorHandlingMode)
      {
        Map = map;
        _pageBounds = pageBounds;
        _options = options;
      }

      protected override void ProcessImage(string imageResourceName, IPdfImageEx image)
      {
        if (_options.BuildImages)
          Map.ProcessImage(image, CurrentGraphicsState, _pageBounds, _operatorIndex);
        ++_operatorIndex;
      }

      protected override void ShowText(PdfString str)
      {
        if (m_CurrentGraphicsState.Font != null)
        {
          var textArray = new PdfArray() { str };
          var trm = m_CurrentGraphicsState.GetTextRenderingMatrix();
          var tb = m_CurrentGraphicsState.Font.BuildTextBlock(this, textArray, true);
          if (tb != null && tb.Count > 0)
            Map.ProcessTextBlock(tb, CurrentGraphicsState, trm, _pageBounds, _operatorIndex, _options);
        }
        ++_operatorIndex;
      }

      protected override void OpShowTextGlyphPositioning(IPdfArrayHolder str)
      {
        if (m_CurrentGraphicsState.Font != null)
        {
          var trm = m_CurrentGraphicsState.GetTextRenderingMatrix();
          var tb = m_CurrentGraphicsState.Font.BuildTextBlock(this, str.Value, true);
          if (tb != null && tb.Count > 0)
            Map.ProcessTextBlock(tb, CurrentGraphicsState, trm, _pageBounds, _operatorIndex, _options);
        }
        ++_operatorIndex;
      }
      protected override void OpStrokePath()
      {
        if (!_options.BuildPaths)
          return;
        Map.ProcessPath(CurrentPath.Clone(), "S", CurrentGraphicsState, _operatorIndex++);
      }

      protected override void OpCloseStrokePath()
      {
        if (!_options.BuildPaths)
          return;
        var path = CurrentPath.Clone();
        path.CloseSubPath();
        Map.ProcessPath(path, "s", CurrentGraphicsState, _operatorIndex++);
      }

      protected override void OpFillNonZeroWindingPath()
      {
        if (!_options.BuildPaths)
          return;
        Map.ProcessPath(CurrentPath.Clone(), "f", CurrentGraphicsState, _operatorIndex++);
      }

      protected override void OpFillEvenOddPath()
      {
        if (!_options.BuildPaths)
          return;
        Map.ProcessPath(CurrentPath.Clone(), "f*", CurrentGraphicsState, _operatorIndex++);
      }

      protected override void OpFillStrokeNonZeroWindingPath()
      {
        if (!_options.BuildPaths)
          return;
        Map.ProcessPath(CurrentPath.Clone(), "B", CurrentGraphicsState, _operatorIndex++);
      }

      protected override void OpFillStrokeEvenOddPath()
      {
        if (!_options.BuildPaths)
          return;
        Map.ProcessPath(CurrentPath.Clone(), "B*", CurrentGraphicsState, _operatorIndex++);
      }

      protected override void OpCloseFillStrokeNonZeroWindingPath()
      {
        if (!_options.BuildPaths)
          return;
        var path = CurrentPath.Clone();
        path.CloseSubPath();
        Map.ProcessPath(path, "b", CurrentGraphicsState, _operatorIndex++);
      }

      protected override void OpCloseFillStrokeEvenOddPath()
      {
        if (!_options.BuildPaths)
          return;
        var path = CurrentPath.Clone();
        path.CloseSubPath();
        Map.ProcessPath(path, "b*", CurrentGraphicsState, _operatorIndex++);
      }

      protected override void OpClosePath()
      {
      }

      protected override void OpSetClippingPathNonZeroWinding()
      {
        if (!_options.BuildPaths)
          return;
        Map.ProcessPath(CurrentPath.Clone(), "W", CurrentGraphicsState, _operatorIndex++);
      }

      protected override void OpSetClippingPathEvenOdd()
      {
        if (!_options.BuildPaths)
          return;
        Map.ProcessPath(CurrentPath.Clone(), "W*", CurrentGraphicsState, _operatorIndex++);
      }
    }

    public static readonly Tuple<string, string>[] Stages = new Tuple<string, string>[]
    {
      new Tuple<string, string>("Initialized", "Text tokens are created from PDF operators"),
      new Tuple<string, string>("Tokens merged", "Nearest text tokens with same formatting are merged"),
      new Tuple<string, string>("Overlays detected", "Overlay text tokens are separated")
    };

    static bool IsSpace(CharInfo ci)
    {
      return ci.IsSpace || ci.Text == " ";
    }

    TextToken FindTokenByAttrs(TextAttrs attrs, IEnumerable<TextToken> tokens, float coefPrecision)
    {
      return tokens.FirstOrDefault(tt_ => attrs.Equals(tt_.Attrs, coefPrecision));
    }

    bool AllTokensHaveSameAttrs(TextAttrs attrs, IEnumerable<TextToken> tokens, float coefPrecision)
    {
      foreach (var tt in tokens)
      {
        if (!attrs.Equals(tt.Attrs, coefPrecision))
          return false;
      }
      return true;
    }

    void FindTokensByAttrs(TextAttrs attrs, IEnumerable<TextToken> tokens, IList<TextToken> destTokens, float coefPrecision)
    {
      foreach (var tt in tokens)
      {
        if (attrs.Equals(tt.Attrs, coefPrecision))
          destTokens.Add(tt);
      }
    }

    static int GetTextLength(IEnumerable<TextToken> tokens)
    {
      int res = 0;
      foreach (var tt in tokens)
      {
        foreach (var tti in tt)
        {
          if (tti.CharInfo != null && tti.CharInfo.Text != null)
          {
            res += tti.CharInfo.Text.Length;
          }
        }
      }
      return res;
    }

    void ProcessPath(ContentStreamProcessor.Path path, string operatorName, GraphicsState gs, int operatorIndex)
    {
      Paths.Add(new PdfPath()
      {
        Path = path,
        Matrix = gs.Matrix,
        OperatorName = operatorName,
        OperatorIndex = operatorIndex
      });
    }

    void ProcessImage(IPdfImageEx image, GraphicsState gs, RectangleF pageBounds, int operatorIndex)
    {
      if (image == null)
        return;

      DMatrix dm;
      if (!DMatrix.TryCreate(gs.Matrix, out dm))
        return;
      if (dm.ScaleX == 0 || dm.ScaleY == 0)
        return;

      var q = Matrix3x2.Multiply(ContentStreamProcessor.c_ImageMatrix, gs.Matrix).Transform(new RectangleF(0, 0, 1, 1));
      if (!FC.AreIntersect(pageBounds, q))
        return;

      var angle = dm.Rotation;
      if (angle < 0)
        angle = (float)(2 * Math.PI + angle);
      var mc = Matrix3x2.CreateRotation(-angle);

      var layer = Layers.FirstOrDefault(item_ => Math.Abs(item_.RotationAngle - angle) < c_AngleCompareProcision);
      if (layer == null)
      {
        layer = new Layer(angle);
        Layers.Add(layer);
      }

      Image im = new Image();
      im.OperatorIndex = operatorIndex;
      im.Bounds = q;
      im.BoundsR = mc.Transform(q).ToRect();
      im.PdfImage = image;
      im.Owner = layer;
      layer.Images.Add(im);
    }

    void ProcessTextBlock(TextBlock tb, GraphicsState gs, Matrix3x2 m,
      RectangleF pageBounds, int operatorIndex, IContentMapOptions options)
    {
      TextRenderingMode textRenderingMode = gs.TextRenderingMode;
      if (textRenderingMode == TextRenderingMode.Clip ||
        (textRenderingMode == TextRenderingMode.Invisible && !options.IncludeInvisibleText))
      {
        return;
      }

      if (!FC.AreIntersect(pageBounds, tb.GetBounds()))
          return;

      DMatrix dm;
      if (!DMatrix.TryCreate(m, out dm))
        return;
      if (dm.ScaleX == 0 || dm.ScaleY == 0)
        return;

      bool isVerticalText = tb is VTextBlock;

      var attrs = new TextAttrs()
      {
        Font = gs.Font,
        FontSizeX = Math.Abs(dm.ScaleX),
        FontSizeY = Math.Abs(dm.ScaleY),
        RenderingMode = textRenderingMode,
        StrokeColor = gs.StrokeColor,
        StrokeAlpha = (byte)(gs.StrokeAlpha * 255 + 0.5f),
        NonstrokeColor = gs.NonstrokeColor,
        NonstrokeAlpha = (byte)(gs.NonstrokeAlpha * 255 + 0.5f)
      };

      var angle = dm.Rotation;
      if (angle < 0)
        angle = (float)(2 * Math.PI + angle);
      if (isVerticalText) {
        angle += (float)(Math.PI / 2 + dm.SkewX);
        if (angle > 2 * Math.PI)
          angle -= (float)(2 * Math.PI);
      }
      var mc = Matrix3x2.CreateRotation(-angle);

      var layer = Layers.FirstOrDefault(item_ => Math.Abs(item_.RotationAngle - angle) < c_AngleCompareProcision);
      if (layer == null)
      {
        layer = new Layer(angle);
        Layers.Add(layer);
      }

      TextToken last = null;
      float w = 0;

      for (int i = 0; i < tb.Count; )
      {
        while (i < tb.Count && (tb[i].CharInfo == null || IsSpace(tb[i].CharInfo)))
        {
          w += tb[i].Dimension + tb[i].Spacing;
          ++i;
        }
        if (i >= tb.Count)
          break;

        var tt = new TextToken();
        Matrix3x2 ttm;
        if (isVerticalText) {
          ttm = Matrix3x2.Multiply(new Matrix3x2(1, 0, 0, 1, 0, w), m);
          tt.Matrix = Matrix3x2.CreateRotation((float)(-Math.PI / 2), new Vector2(w, 0));
          tt.Matrix = Matrix3x2.Multiply(tt.Matrix, m);
        }
        else {
          ttm = Matrix3x2.Multiply(new Matrix3x2(1, 0, 0, 1, w, 0), m);
          tt.Matrix = ttm;
        }
        tt.OperatorIndex = operatorIndex;
        tt.Attrs = attrs;

        var pt = ttm.Transform(0, 0);
        var ptr = mc.Transform(pt);

        tt.PositionRY = ptr.Y;
        tt.BoundsR.X = ptr.X;

        float left = ptr.X;

        float top = float.MaxValue, bottom = float.MinValue;

        RectangleF maxGlyphBounds = tt.Attrs.Font.MaxGlyphRect;

        float vtextTop = float.MaxValue;
        float vtextBottom = float.MinValue;

        while (i < tb.Count && tb[i].CharInfo != null && !IsSpace(tb[i].CharInfo))
        {
          TextBlockItem tbi = tb[i];
          var tti = new TextTokenItem()
          {
            CharInfo = tbi.CharInfo
          };

          PointF tp;

          var fgb = tbi.CharInfo.FontGlyphBounds;
          if (isVerticalText) {
            tp = mc.Transform(m.Transform(0, w + tbi.Dimension));
            w += tbi.Dimension + tbi.Spacing;
            tti.GBoundsR.X = left + (tbi.CharInfo.Vy - fgb.Top) * attrs.FontSizeY;
            tti.GBoundsR.Y = ptr.Y + (tbi.CharInfo.Vx - fgb.Right) * attrs.FontSizeX;
            tti.GBoundsR.Width = fgb.Height * attrs.FontSizeY;
            tti.GBoundsR.Height = fgb.Width * attrs.FontSizeX;
            vtextTop = Math.Min(vtextTop, tti.GBoundsR.Top);
            vtextBottom = Math.Max(vtextBottom, tti.GBoundsR.Bottom);
          }
          else {
            tp = mc.Transform(m.Transform(w + tbi.Dimension, 0));
            w += tbi.Dimension + tbi.Spacing;
            tti.GBoundsR.X = left + fgb.Left * attrs.FontSizeX;
            tti.GBoundsR.Y = ptr.Y - fgb.Top * attrs.FontSizeY;
            tti.GBoundsR.Width = fgb.Width * attrs.FontSizeX;
            tti.GBoundsR.Height = fgb.Height * attrs.FontSizeY;
          }
          tti.DimensionR = tp.X - left;

          left = tp.X;

          top = Math.Min(top, tti.GBoundsR.Top);
          bottom = Math.Max(bottom, tti.GBoundsR.Bottom);

          tt.Add(tti);

          ++i;

          // stop after whitespace
          if (tbi.Spacing != 0)
            break;
        }
        if (isVerticalText) {
          tt.BoundsR.Y = vtextTop;
          tt.BoundsR.Height = vtextBottom - vtextTop;
        }
        else {
          tt.BoundsR.Y = ptr.Y - maxGlyphBounds.Top * attrs.FontSizeY;
          tt.BoundsR.Height = maxGlyphBounds.Height * attrs.FontSizeY;
        }
        tt.BoundsR.Width = left - tt.BoundsR.X;

        tt.GBoundsR.X = tt[0].GBoundsR.X;
        tt.GBoundsR.Y = top;
        tt.GBoundsR.Width = tt[tt.Count - 1].GBoundsR.Right - tt.GBoundsR.X;
        tt.GBoundsR.Height = bottom - top;

        tt.Layer = layer;

        layer.Tokens.Add(tt);
      }
    }

    void RemoveDuplicateTokens(Comparer comparer)
    {
      float CoefDuplicateTokens = comparer.Options.CoefDuplicateTokens;
      float CoefPrecision = comparer.Options.CoefPrecision;

      foreach (var layer in Layers)
      {
        for (int i = 0; i < layer.Tokens.Count; )
        {
          var tt1 = layer.Tokens[i];
          var b1 = tt1.BoundsR;

          int j = i + 1;
          while (j < layer.Tokens.Count)
          {
            var tt2 = layer.Tokens[j];

            if (Math.Abs(tt1.Attrs.FontSizeY - tt2.Attrs.FontSizeY) < Math.Min(tt1.Attrs.FontSizeY, tt2.Attrs.FontSizeY) * CoefPrecision &&
              Math.Abs(tt1.Attrs.FontSizeX - tt2.Attrs.FontSizeX) < Math.Min(tt1.Attrs.FontSizeX, tt2.Attrs.FontSizeX) * CoefPrecision)
            {
              var b2 = layer.Tokens[j].BoundsR;

              var its = RectangleF.Intersect(b1, b2);
              float AIts = its.Width * its.Height;

              float AivA1 = AIts / (b1.Width * b1.Height);
              float AivA2 = AIts / (b2.Width * b2.Height);

              if (AivA1 > CoefDuplicateTokens || AivA2 > CoefDuplicateTokens)
              {
                //remove token <b> to keep the text more readable
                if (AivA1 > AivA2)
                  break;
                layer.Tokens.RemoveAt(j);
                continue;
              }
            }
            ++j;
          }

          if (j < layer.Tokens.Count)
          {
            layer.Tokens.RemoveAt(i);
          }
          else
            ++i;
        }
      }
    }

    void Tokenization(Comparer comparer)
    {
      float CoefPrecision = comparer.Options.CoefPrecision;
      float CoefTokenization = comparer.Options.CoefTokenization;

      foreach (var layer in Layers)
      {
        for (int i = 0; i < layer.Tokens.Count - 1; ++i)
        {
          var tt1 = layer.Tokens[i];
          var b1 = tt1.BoundsR;

          int j = i + 1;
          while (j < layer.Tokens.Count)
          {
            var tt2 = layer.Tokens[j];

            float minFontSizeX = Math.Min(tt1.Attrs.FontSizeX, tt2.Attrs.FontSizeX);
            float minFontSizeY = Math.Min(tt1.Attrs.FontSizeY, tt2.Attrs.FontSizeY);

            var dLine = tt1.PositionRY - tt2.PositionRY;
            if (Math.Abs(dLine) > CoefPrecision * minFontSizeY)
              break; // no merge with tokens on other lines

            var equal = tt1.Attrs.Equals(tt2.Attrs, CoefPrecision);
            if (!equal)
              ++j;
            else
            {
              float l1 = b1.Left;
              float r1 = b1.Right;

              float l2 = tt2.BoundsR.X; // left of tt 2
              if (l2 > l1 && l2 - r1 < CoefTokenization * minFontSizeX)
              {
                // combine tt1 and tt2
                float dSpacing = l2 - r1;
                if (dSpacing > 0)
                  tt1[tt1.Count - 1].DimensionR += dSpacing;
                else
                  tt2[0].DimensionR += dSpacing;
                tt1.AddRange(tt2);
                tt1.BoundsR.Y = Math.Min(b1.Top, tt2.BoundsR.Top);
                tt1.BoundsR.Height = Math.Max(b1.Bottom, tt2.BoundsR.Bottom) - tt1.BoundsR.Y;
                tt1.BoundsR.Width = tt2.BoundsR.Right - tt1.BoundsR.Left;

                tt1.GBoundsR.Y = Math.Min(tt1.GBoundsR.Top, tt2.GBoundsR.Top);
                tt1.GBoundsR.Height = Math.Max(tt1.GBoundsR.Bottom, tt2.GBoundsR.Bottom) - tt1.GBoundsR.Y;
                tt1.GBoundsR.Width = tt2.GBoundsR.Right - tt1.GBoundsR.Left;

                tt1.OperatorIndex = Math.Min(tt1.OperatorIndex, tt2.OperatorIndex);

                layer.Tokens.RemoveAt(j);
                b1 = tt1.BoundsR;
              }
              else
                ++j;
            }
          }
        }
      }

      //detect images overlays
      foreach (var layer in Layers)
      {
        foreach (var image in layer.Images)
        {
          var b1 = image.Bounds;
          bool intersects = false;
          foreach (var l in Layers)
          {
            foreach (var tt in l.Tokens)
            {
              var b2 = tt.GetBounds();
              if (FC.Contains(b1, b2))
              {
                intersects = true;
                break;
              }
            }
          }
          if (intersects)
            image.Flags |= ImageFlags.IntersectsWithText;
        }
      }
    }

    private void TokenizationDetectOverlays(Comparer comparer)
    {
      var toil = new TokenOverlayInfoList();

      float coefPrecision = comparer.Options.CoefPrecision;

      float coefHorzOverlay = comparer.Options.CoefHorzOverlay;
      float coefVertOverlay = comparer.Options.CoefVertOverlay;

      var overlays = new List<Overlay>();

      foreach (var layer in Layers)
      {
        toil.Clear();

        layer.Tokens.Sort(comparer.Compare_GBoundsRLeft);
        for (int i1 = 0, cnt1 = layer.Tokens.Count; i1 < cnt1; ++i1)
        {
          var tt1 = layer.Tokens[i1];
          var b1 = tt1.GBoundsR;
          float outerSize = tt1.Attrs.FontSizeX * coefHorzOverlay;

          for (int i2 = i1 + 1; i2 < cnt1; ++i2)
          {
            var tt2 = layer.Tokens[i2];
            var b2 = tt2.GBoundsR;

            float d = b2.Left - b1.Right;
            if (d > outerSize)
              break;
            float minF = Math.Min(tt1.Attrs.FontSizeX, tt2.Attrs.FontSizeX);
            if (d < -minF * coefHorzOverlay && Util.GetIntersectionRatio(b1.Top, b1.Bottom, b2.Top, b2.Bottom) > coefVertOverlay)
            {
              toil.AddOverlayInfo(tt1, tt2);
            }
          }
        }

        if (toil.Count > 0)
        {
          int li = 1; // token layer index
          int i = 0;
          while (i < toil.Count)
          {
            var toi = toil[i];
            var attrs = toi.Token.Attrs;

            if (FindTokenByAttrs(attrs, toi.OverlayWith, coefPrecision) != null &&
              !AllTokensHaveSameAttrs(attrs, toi.OverlayWith, coefPrecision))
            {
              foreach (var tt in layer.Tokens)
              {
                if (attrs.Equals(tt.Attrs, coefPrecision))
                  tt.OverlayIndex = li;
              }
              RemoveOverlay(toil, toi);
              ++li;
            }
            else
              ++i;
          }

          if (toil.Count > 0)
          {
            overlays.Clear();

            for (i = 0; i < toil.Count; ++i)
            {
              var toi = toil[i];
              Overlay o = overlays.FirstOrDefault(o_ => o_.Attrs.Equals(toi.Token.Attrs, coefPrecision));
              if (o == null)
              {
                o = new Overlay(toi.Token.Attrs);
                overlays.Add(o);

                FindTokensByAttrs(o.Attrs, layer.Tokens, o.Tokens, coefPrecision);
                o.TextLength = GetTextLength(o.Tokens);
              }
              o.OverlayTokensInfos.Add(toi);
            }

            overlays.Sort((x, y) => Math.Sign(x.TextLength - y.TextLength));
            for (int k = 0; (toil.Count > 0) && k < overlays.Count; ++k)
            {
              var o = overlays[k];
              foreach (var tt in o.Tokens)
              {
                tt.OverlayIndex = li;
              }

              foreach (var toi in o.OverlayTokensInfos)
              {
                RemoveOverlay(toil, toi);
              }

              ++li;
            }
          }
        }
      }
    }

    static void RemoveOverlay(TokenOverlayInfoList toil, TokenOverlayInfo toi)
    {
      toil.Remove(toi);

      foreach (var tt in toi.OverlayWith)
      {
        var toi2 = toil.FirstOrDefault(toi_ => toi_.Token == tt);
        toi2.OverlayWith.Remove(toi.Token);
        if (toi2.OverlayWith.Count <= 0)
          toil.Remove(toi2);
      }
    }

    void Build(IContentMapOptions options, ContentMapCallback callback)
    {
      var comparer = new Comparer(options);

      //sort tokens
      foreach (var l in Layers)
      {
        l.Tokens.Sort(comparer.Compare_PositionRY_BoundsRLeft);
      }

      if (options.RemoveDuplicateTokens)
      {
        RemoveDuplicateTokens(comparer);
        if (callback != null)
          callback(this, 0);
      }

      Tokenization(comparer);
      if (callback != null)
        callback(this, 1);

      if (options.DetectOverlays)
      {
        TokenizationDetectOverlays(comparer);
        if (callback != null)
          callback(this, 2);
      }
    }

    public ContentMap Cut(RectangleF bounds)
    {
      var cmap = new ContentMap();
      foreach (var l in Layers)
      {
        var ll = l.Cut(bounds);
        if (ll != null)
          cmap.Layers.Add(ll);
      }
      return cmap;
    }

    public ContentMap Clone()
    {
      var cmap = new ContentMap();
      foreach (var l in Layers)
      {
        cmap.Layers.Add(l.Clone());
      }
      return cmap;
    }

    public static ContentMap Create(Page page, float dpiX, float dpiY, ContentStreamErrorHandlingMode errorHandlingMode,
      IContentMapOptions options = null, ContentMapCallback callback = null)
    {
      ContentMap cmap = new ContentMap();
      Stream stm = null;
      try
      {
        stm = page.GetStream();
        if (stm != null)
        {
          var sr = new ContentStreamReader(page.Doc, stm, false, page.ResourceDictionary);
          var userToDevice = page.GetUserToDeviceMatrix(dpiX, dpiY, false);

          var renderSize = page.GetRenderSize(dpiX, dpiY);
          var pageBounds = new RectangleF(0, 0, renderSize.Width, renderSize.Height);

          options = options ?? cmap;

          new ContentMap.Builder(sr, userToDevice, page.ResourceDictionary, cmap, pageBounds, errorHandlingMode, options).Do();
        }
      }
      catch (Exception ex)
      {
        GcPdfDocument.ParserLog?.AddItem(new Log.LogEntryException(Log.LogEntrySeverity.Warning,
          "Exception occurs when getting a page content stream.", ex));
        if (errorHandlingMode == ContentStreamErrorHandlingMode.ThrowException)
          throw;
      }
      finally
      {
        stm?.Dispose();
      }

      cmap.Build(options ?? cmap, callback);

      return cmap;
    }    
  }
}
