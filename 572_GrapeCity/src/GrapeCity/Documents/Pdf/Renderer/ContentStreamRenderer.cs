/*
 * Renders a PDF content stream onto a C1Graphics by overriding the processor's hooks for paths,
 * clips, text, images, shadings, form XObjects and soft masks. Each drawing hook combines the
 * current graphics state matrix with the surface's own transform, draws, and then puts the saved
 * transform back. Pushed clips are kept in a list so they can be popped in reverse order, and any
 * clips still on it are popped when Do finishes. Form XObjects, Type 3 glyph procedures and tiling
 * pattern cells are rendered the same way: save the state, swap in a new enumerator and resource
 * dictionary, enumerate the nested stream, and restore everything in a finally block. When blend
 * modes are used and supported, the whole stream is drawn into an isolated transparency group that
 * is composited onto Graphics at the end.
 */
using System;
using System.Drawing;
using C1.Xaml.Document.Util;
using System.IO;
using GrapeCity.Documents.Pdf.Graphics;
using System.Numerics;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Drawing.Internal;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Graphics.Shadings;
using GrapeCity.Documents.Pdf.Text;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Internal;
using GrapeCity.Documents.Pdf.Graphics.Patterns;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Common;
using C1.Xaml.Document;
using FillMode = GrapeCity.Documents.Drawing.FillMode;
using FigureEnd = GrapeCity.Documents.Drawing.FigureEnd;
using FC = GrapeCity.Documents.Common.FC;

namespace GrapeCity.Documents.Pdf.Renderer
{
  internal class ContentStreamRenderer : ContentStreamProcessor
  {
    public const float c_MinLineWidthCoef = 2;

    public readonly C1Graphics Graphics;
    public readonly RenderingCache RenderingCache;
    /// <summary>
    /// Passed to CreateStrokePen as the thinnest stroke. FillTilingPattern also subtracts it from
    /// each tile step, so neighbouring cells overlap by this amount.
    /// </summary>
    public readonly float MinLineWidth;
    public readonly GcGraphicsFeatures GraphicsFeatures;

    /// <summary>
    /// When true, Do skips the transparency feature scan, so no stream-level transparency group is
    /// ever created.
    /// </summary>
    public readonly bool FormXObjectRendering;

    /// <summary>
    /// Render area in device space. Do rounds it outward to whole pixels in m_RenderBoundsPx. While
    /// a transparency group is being drawn, m_RenderBoundsPx is moved to the group's origin.
    /// </summary>
    protected RectangleF m_RenderBounds;
    protected Rectangle m_RenderBoundsPx;

    /// <summary>
    /// The surface that drawing goes to: either Graphics or the graphics of the transparency group
    /// currently being filled. Code that swaps it always restores the previous value afterwards.
    /// </summary>
    public C1Graphics ActiveGraphics;
    /// <summary>
    /// Clips in the order they were pushed. PopClipPath takes the last one and disposes it,
    /// GetClipBounds intersects all of them, and Do's finally block empties the list.
    /// </summary>
    List<ClipItem> _currentClipping = new List<ClipItem>();

    public ContentStreamRenderer(IContentStreamEnumerator enumerator, Matrix3x2 userToDeviceMatrix, ResourceDictionary resourceDictionary, C1Graphics graphics,
      RenderingCache renderingCache, float minLineWidth, ContentStreamErrorHandlingMode errorHandlingMode, RectangleF renderBounds, bool formXObjectRendering)
      : base(enumerator, userToDeviceMatrix, resourceDictionary, errorHandlingMode)
    {
      Graphics = graphics;
      GraphicsFeatures = graphics.Features;
      ActiveGraphics = graphics;
      RenderingCache = renderingCache;
      MinLineWidth = minLineWidth;
      FormXObjectRendering = formXObjectRendering;

      m_RenderBounds = renderBounds;
    }

    /// <summary>
    /// Rounds a device rectangle outward to whole pixels and returns the fractional shift. Example:
    /// X=10.4, Right=13.6, Y=5, Bottom=7 gives a pixel rect of X=10, Width=4, Y=5, Height=2, with
    /// offset (0.4, 0). Floor keeps negative origins correct: -1.5 becomes -2.
    /// </summary>
    static void Align(RectangleF bounds, out Rectangle pixelBounds, out PointF pixelOffset)
    {
      pixelBounds = new Rectangle();
      pixelBounds.X = (int)Math.Floor(bounds.X);
      pixelBounds.Y = (int)Math.Floor(bounds.Y);
      pixelBounds.Width = (int)Math.Ceiling(bounds.Right) - pixelBounds.X;
      pixelBounds.Height = (int)Math.Ceiling(bounds.Bottom) - pixelBounds.Y;

      pixelOffset = new PointF();
      pixelOffset.X = bounds.X - pixelBounds.X;
      pixelOffset.Y = bounds.Y - pixelBounds.Y;
    }

    /// <summary>
    /// Builds a native path from a PDF path. NonZero maps to Winding and any other rule to
    /// Alternate. Segments that are neither lines nor Béziers are skipped. The caller owns the
    /// returned PathEx and must dispose it or hand it on.
    /// </summary>
    private PathEx CreateGraphicsPath(C1Graphics graphics, Path path, FillRule fillRule)
    {
      PathEx p = new PathEx(graphics.CreatePath());
      p.SetFillMode(fillRule == FillRule.NonZero ? FillMode.Winding : FillMode.Alternate);
      foreach (SubPath sub in path.SubPaths)
      {
        p.BeginFigure(new PointF(sub.X, sub.Y));
        foreach (var s in sub.Segments)
        {
          LineSegment l = s as LineSegment;
          if (l != null)
            p.AddLine(new PointF(l.X, l.Y));
          else
          {
            BezierSegment b = s as BezierSegment;
            if (b != null)
              p.AddBezier(new PointF(b.X1, b.Y1), new PointF(b.X2, b.Y2), new PointF(b.X3, b.Y3));
          }
        }
        p.EndFigure(sub.Closed ? FigureEnd.Closed : FigureEnd.Open);
      }

      p.Close();
      return p;
    }

    /// <summary>
    /// If no font is selected, the string is dropped and nothing is drawn. Otherwise the font draws
    /// the string through this renderer.
    /// </summary>
    protected override void ShowText(PdfString str)
    {
      if (m_CurrentGraphicsState.Font != null)
        m_CurrentGraphicsState.Font.Draw(this, str);
    }

    /// <summary>
    /// Handles fill colors that TryGetNonstrokeColor cannot turn into a solid color. Colored and
    /// uncolored pattern colors look up their pattern by name in the current resources. An
    /// uncolored pattern also passes its Underlying color on to be used as the cell color. A
    /// missing pattern, or any other color type, draws nothing.
    /// </summary>
    protected virtual void FillPathComplex(PathEx graphicsPath, GrapeCity.Documents.Pdf.Graphics.ColorSpaces.ColorSpace.ColorBase c)
    {
      GrapeCity.Documents.Pdf.Graphics.ColorSpaces.Pattern.Color pc = c as GrapeCity.Documents.Pdf.Graphics.ColorSpaces.Pattern.Color;
      if (pc != null)
      {
        PatternBase pattern = m_ResourceDictionary?.GetPattern(pc.PatternName);
        if (pattern != null)
        {
          pattern.FillPath(this, graphicsPath, null);
          return;
        }
      }
      else
      {
        var uc = c as GrapeCity.Documents.Pdf.Graphics.ColorSpaces.UncoloredPattern.Color;
        if (uc != null)
        {
          PatternBase pattern = m_ResourceDictionary?.GetPattern(uc.PatternName);
          if (pattern != null)
            pattern.FillPath(this, graphicsPath, uc.Underlying);
        }
      }
    }

    /// <summary>
    /// Stroking with a color that TryGetStrokeColor cannot resolve ends here, and in this class
    /// nothing is drawn.
    /// </summary>
    protected virtual void DrawPathComplex(PathEx graphicsPath, GrapeCity.Documents.Pdf.Graphics.ColorSpaces.ColorSpace.ColorBase c)
    {
    }

    /// <summary>
    /// A null fillRule means stroke only. The path is still built with NonZero, because without a
    /// fill the rule does not matter. fillDrawn records whether the surface transform has already
    /// been switched to user space, so that it is switched at most once and reset before a complex
    /// stroke.
    /// </summary>
    protected override void DrawPath(bool stroke, FillRule? fillRule)
    {
      bool fillDrawn = false;

      // Holds the surface's current transform, not its inverse. It is put back at the end.
      Matrix3x2 inverted = ActiveGraphics.GetTransform();

      using (var graphicsPath = CreateGraphicsPath(ActiveGraphics, m_CurrentPath, fillRule ?? FillRule.NonZero))
      {
        // With System.Numerics row vectors, user coordinates first pass through the state matrix
        // and then through the surface's base transform.
        var matrix = Matrix3x2.Multiply(m_CurrentGraphicsState.Matrix, inverted);

        if (fillRule.HasValue)
        {
          if (m_CurrentGraphicsState.TryGetNonstrokeColor(out var color))
          {
            ActiveGraphics.SetTransform(matrix);
            fillDrawn = true;
            ActiveGraphics.FillPath(graphicsPath, color);
          }
          else
          {
            // The surface transform is left at its base value here, because pattern fills set up
            // their own transforms.
            FillPathComplex(graphicsPath, m_CurrentGraphicsState.NonstrokeColor);
          }
        }

        if (stroke)
        {
          if (m_CurrentGraphicsState.TryGetStrokeColor(out var color))
          {
            if (!fillDrawn)
              ActiveGraphics.SetTransform(matrix);
            ActiveGraphics.DrawPath(graphicsPath, CreateStrokePen(color, MinLineWidth));
          }
          else
          {
            // Complex strokes expect the base transform, so the one set for the solid fill is
            // undone first.
            if (fillDrawn)
              ActiveGraphics.SetTransform(inverted);
            DrawPathComplex(graphicsPath, m_CurrentGraphicsState.StrokeColor);
          }
        }
      }

      ActiveGraphics.SetTransform(inverted);
    }

    /// <summary>
    /// The region is built while the user-space transform is active, so the path is read in user
    /// units. Its bounds are stored in device space using the same matrix. The ClipItem takes
    /// ownership of graphicsPath and disposes it on pop.
    /// </summary>
    protected override void PushClipPath(Path path, FillRule fillRule)
    {
      Matrix3x2 inverted = ActiveGraphics.GetTransform();

      var matrix = Matrix3x2.Multiply(CurrentGraphicsState.Matrix, inverted);
      ActiveGraphics.SetTransform(matrix);

      var graphicsPath = CreateGraphicsPath(ActiveGraphics, path, fillRule);
      IClipRegion region = ActiveGraphics.CreateClipRegion(graphicsPath);

      _currentClipping.Add(new ClipItem(region, graphicsPath, graphicsPath.GetBounds(matrix)));

      ActiveGraphics.PushClip(region);

      ActiveGraphics.SetTransform(inverted);
    }

    /// <summary>
    /// Clips to a glyph outline for the text clip modes. The outline is flipped with a scale of -1
    /// on y before the text rendering matrix is applied, the same mapping DrawGlyphPath uses for
    /// filling. The clip is also counted in the graphics state's ClipPathCount.
    /// </summary>
    protected void PushGlyphPathClip(PathEx path)
    {
      Matrix3x2 inverted = ActiveGraphics.GetTransform();
      var matrix = Matrix3x2.Multiply(GetTextRenderingMatrix(), inverted);
      Matrix3x2 y = Matrix3x2.Identity;
      y.M22 = -1;
      matrix = Matrix3x2.Multiply(y, matrix);

      ActiveGraphics.SetTransform(matrix);

      IClipRegion region = ActiveGraphics.CreateClipRegion(path);

      _currentClipping.Add(new ClipItem(region, path, path.GetBounds(matrix)));

      ActiveGraphics.PushClip(region);

      ActiveGraphics.SetTransform(inverted);

      m_CurrentGraphicsState.ClipPathCount++;
    }

    /// <summary>
    /// Clips to a rectangle in current user space. No path is stored, so popping disposes only the
    /// region. The stored bounds are the bounding box of the transformed rectangle.
    /// </summary>
    protected void PushClipRect(RectangleF bounds)
    {
      Matrix3x2 inverted = ActiveGraphics.GetTransform();
      var matrix = Matrix3x2.Multiply(CurrentGraphicsState.Matrix, inverted);
      ActiveGraphics.SetTransform(matrix);

      IClipRegion region = ActiveGraphics.CreateClipRegion(bounds);

      _currentClipping.Add(new ClipItem(region, null, matrix.Transform(bounds).ToRect()));

      ActiveGraphics.PushClip(region);

      ActiveGraphics.SetTransform(inverted);
    }

    /// <summary>
    /// Pops the most recently pushed clip. At least one clip must be on the list, otherwise the
    /// index -1 throws.
    /// </summary>
    protected override void PopClipPath()
    {
      var p = _currentClipping[_currentClipping.Count - 1];
      _currentClipping.RemoveAt(_currentClipping.Count - 1);
      ActiveGraphics.PopClip(p.Region);
      p.Dispose();
    }

    /// <summary>
    /// Passes null for both the path and the underlying color to the shading's renderer.
    /// </summary>
    protected override void ProcessShading(string shadingResourceName, ShadingBase shading)
    {
      if (shading != null)
        shading.GetRenderer(Doc).FillPath(this, null, null);
    }

    /// <summary>
    /// The nonstroke color, or black if it cannot be resolved, is passed as the color for unmasked
    /// pixels. Images from the cache belong to the cache and are never disposed here. Images
    /// decoded directly are disposed only when DecodeImage asks for it.
    /// </summary>
    protected override void ProcessImage(string imageResourceName, IPdfImageEx pdfImage)
    {
      GcBitmap image = null;
      bool disposeImage;
      var cacheKey = pdfImage.GetCacheKey();
      if (!m_CurrentGraphicsState.TryGetNonstrokeColor(out var replaceColor))
        replaceColor = Color.Black;

      if (RenderingCache != null && cacheKey != null)
      {
        image = RenderingCache.GetImage(pdfImage, cacheKey, replaceColor);
        disposeImage = false;
      }
      else
      {
        image = DecodeImage(pdfImage, replaceColor, out disposeImage);
      }

      if (image != null)
      {
        Matrix3x2 inverted = ActiveGraphics.GetTransform();
        var matrix = Matrix3x2.Multiply(CurrentGraphicsState.Matrix, inverted);
        // c_ImageMatrix is applied before the state matrix, so the unit rectangle drawn below is
        // stretched onto the image's place on the page.
        matrix = Matrix3x2.Multiply(c_ImageMatrix, matrix);
        ActiveGraphics.SetTransform(matrix);

        ActiveGraphics.DrawImage(image, new RectangleF(0, 0, 1, 1), null, ImageAlign.StretchImage, m_CurrentGraphicsState.NonstrokeAlpha);

        if (disposeImage)
          image.Dispose();

        ActiveGraphics.SetTransform(inverted);
      }
    }

    /// <summary>
    /// Renders a form into its own transparency group sized to the form's BBox in device pixels and
    /// cut to the current render area. If the two do not overlap, fxoGroup stays null and nothing
    /// is drawn. Soft mask and alphas are reset for the group's content; the group is later
    /// composited with the alpha restored by the caller.
    /// </summary>
    private void RenderFormXObjectTransparencyGroup(FormXObject fxo, bool isolated, bool knockout, bool softMask,
      out IGcTransparencyGroup fxoGroup, out Rectangle fxoBounds)
    {
      var oldActiveGraphics = ActiveGraphics;
      var oldSoftMaskObject = m_CurrentGraphicsState.SoftMaskObject;
      var oldsRenderBoundsPx = m_RenderBoundsPx;

      fxoGroup = null;
      fxoBounds = Rectangle.Empty;

      try
      {
        Matrix3x2 inverted = ActiveGraphics.GetTransform();
        var matrix = Matrix3x2.Multiply(m_CurrentGraphicsState.Matrix, inverted);
        PointF offsetBmp;
        Align(matrix.Transform(fxo.Bounds).ToRect(), out fxoBounds, out offsetBmp);

        int x0 = Math.Max(fxoBounds.Left, m_RenderBoundsPx.Left);
        int y0 = Math.Max(fxoBounds.Top, m_RenderBoundsPx.Top);

        int x1 = Math.Min(fxoBounds.Right, m_RenderBoundsPx.Right);
        int y1 = Math.Min(fxoBounds.Bottom, m_RenderBoundsPx.Bottom);

        fxoBounds = Rectangle.FromLTRB(x0, y0, x1, y1);

        if (fxoBounds.Width > 0 && fxoBounds.Height > 0)
        {
          fxoGroup = ActiveGraphics.CreateTransparencyGroup(fxoBounds, isolated, knockout, softMask);

          // Shifts the base transform so that the group's top-left device pixel becomes group
          // pixel (0,0). Example: with bounds at (100,50), a translation of (100,50) turns into
          // (0,0).
          inverted.M31 -= fxoBounds.X;
          inverted.M32 -= fxoBounds.Y;
          fxoGroup.Graphics.SetTransform(inverted);

          m_RenderBoundsPx = new Rectangle(0, 0, fxoBounds.Width, fxoBounds.Height);

          m_CurrentGraphicsState.SoftMaskObject = null;
          ActiveGraphics = fxoGroup.Graphics;

          m_CurrentGraphicsState.NonstrokeAlpha = 1;
          m_CurrentGraphicsState.StrokeAlpha = 1;

          RenderFormXObjectCurrentContext(fxo);
        }
      }
      finally
      {
        // A soft mask set inside the group's content is disposed here, and the one that was active
        // before is put back.
        if (m_CurrentGraphicsState.SoftMaskObject != oldSoftMaskObject)
          m_CurrentGraphicsState.SoftMaskObject?.Dispose();

        m_RenderBoundsPx = oldsRenderBoundsPx;
        ActiveGraphics = oldActiveGraphics;
        m_CurrentGraphicsState.SoftMaskObject = oldSoftMaskObject;
      }
    }

    /// <summary>
    /// Clips to the form's BBox, then enumerates the form's stream with a new reader. The caller
    /// restores the previous enumerator. If the stream is null, only the clip is pushed and popped.
    /// </summary>
    private void RenderFormXObjectCurrentContext(FormXObject fxo)
    {
      Path p = new Path();
      p.AppendRectangle(fxo.Bounds.X, fxo.Bounds.Y, fxo.Bounds.Width, fxo.Bounds.Height);
      // The clip is a single rectangle, so the even-odd rule gives the same area as non-zero.
      PushClipPath(p, FillRule.EvenOdd);

      using (var stream = fxo.GetStream())
      {
        if (stream != null)
        {
          m_Enumerator = new ContentStreamReader(m_Enumerator.Doc, stream, m_Enumerator.ParseInlineImages, m_ResourceDictionary);
          Enumerate();
        }
      }

      PopClipPath();
    }

    /// <summary>
    /// Prepends the form matrix to both Transform and Matrix, and resets the shading and tiling
    /// base matrices to the form's space. It then uses the form's resources if it has any. The
    /// previous dictionary goes onto the stack only when one existed, so the finally block removes
    /// an entry only if one was added. All changes are undone in the finally block, ending with
    /// RestoreGraphicsState.
    /// </summary>
    private void ProcessFormXObject(FormXObject fxo, bool transparencyGroup, bool isolated, bool knockout, bool softMask,
      out IGcTransparencyGroup fxoGroup, out Rectangle fxoBounds)
    {
      SaveGraphicsState();

      var oldEnumerator = m_Enumerator;
      var oldResourceDictionary = m_ResourceDictionary;
      var pushedResourceDictionary = false;
      var oldInitialShadingMatrix = m_ShadingInitialMatrix;
      var oldInitialTillingMatrix = m_TillingInitialMatrix;

      fxoGroup = null;
      fxoBounds = Rectangle.Empty;

      try
      {
        m_CurrentGraphicsState.Transform = Matrix3x2.Multiply(fxo.Matrix, m_CurrentGraphicsState.Transform);
        m_CurrentGraphicsState.Matrix = Matrix3x2.Multiply(fxo.Matrix, m_CurrentGraphicsState.Matrix);
        m_ShadingInitialMatrix = m_CurrentGraphicsState.Matrix;
        m_TillingInitialMatrix = m_CurrentGraphicsState.Matrix;

        if (fxo.ResourceDictionary != null)
        {
          if (m_ResourceDictionary != null)
          {
            m_ResourceDictionaryStack.Add(m_ResourceDictionary);
            pushedResourceDictionary = true;
          }
          m_ResourceDictionary = fxo.ResourceDictionary;
        }

        if (transparencyGroup)
        {
          RenderFormXObjectTransparencyGroup(fxo, isolated, knockout, softMask, out fxoGroup, out fxoBounds);
        }
        else
        {
          RenderFormXObjectCurrentContext(fxo);
        }
      }
      finally
      {
        m_Enumerator = oldEnumerator;
        m_ResourceDictionary = oldResourceDictionary;
        if (pushedResourceDictionary)
          m_ResourceDictionaryStack.RemoveAt(m_ResourceDictionaryStack.Count - 1);
        m_ShadingInitialMatrix = oldInitialShadingMatrix;
        m_TillingInitialMatrix = oldInitialTillingMatrix;

        RestoreGraphicsState();
      }
    }

    [Flags]
    enum PdfGroupFlags
    {
      None = 0,
      Isolated = 1,
      Knockout = 2,
    }

    /// <summary>
    /// Form groups become real transparency groups only when the active surface supports them;
    /// otherwise the form is drawn straight onto the current surface. The group is composited at
    /// its device location using the nonstroke alpha, which by then has been restored to the
    /// caller's state.
    /// </summary>
    protected override void ProcessFormXObject(string formResourceName, FormXObject fxo)
    {
      bool transparencyGroup = false;
      bool isolated = false;
      bool knockout = false;

      var gf = ActiveGraphics.Features;

      if (fxo.Group is GroupTransparency && (gf & GcGraphicsFeatures.SupportsTransparencyGroups) != 0)
      {
        transparencyGroup = true;
        var gt = fxo.Group as GroupTransparency;
        isolated = gt.Isolated;
        knockout = gt.Knockout;
      }

      ProcessFormXObject(fxo, transparencyGroup, isolated, knockout, false, out var fxoGroup, out var fxoBounds);

      if(fxoGroup != null)
      {
        ActiveGraphics.Composite(fxoGroup, new Rectangle(0,0, fxoBounds.Width, fxoBounds.Height), fxoBounds.Location, m_CurrentGraphicsState.NonstrokeAlpha);

        if (fxoGroup is IDisposable)
          ((IDisposable)fxoGroup).Dispose();
      }
    }

    /// <summary>
    /// Returns null when the surface lacks transparency groups. Otherwise the mask form is rendered
    /// into a group flagged as a soft mask. The group is turned into an alpha or luminance mask
    /// covering the same pixel bounds and then disposed. The result is also null when the form
    /// produces no group or no mask.
    /// </summary>
    protected override ContentStreamProcessor.SoftMask CreateSoftMask(Graphics.SoftMask softMaskDef)
    {
      if ((ActiveGraphics.Features & GcGraphicsFeatures.SupportsTransparencyGroups) == 0)
        return null;

      bool isolated = false;
      bool knockout = false;

      if (softMaskDef.FormXObject.Group is GroupTransparency)
      {
        var gt = softMaskDef.FormXObject.Group as GroupTransparency;
        isolated = gt.Isolated;
        knockout = gt.Knockout;
      }

      ProcessFormXObject(softMaskDef.FormXObject, true, isolated, knockout, true, out var fxoGroup, out var fxoBounds);

      ContentStreamProcessor.SoftMask res = null;

      if (fxoGroup != null)
      {
        var nm = ActiveGraphics.CreateTransparencyMask(fxoGroup, softMaskDef.Subtype == SoftMaskType.Alpha ? TransparencyMaskType.Alpha : TransparencyMaskType.Luminance, fxoBounds);
        if(nm != null)
        {
          res = new ContentStreamProcessor.SoftMask() { Bounds = fxoBounds, NativeMask = nm };
        }
        if(fxoGroup is IDisposable)
        {
          ((IDisposable)fxoGroup).Dispose();
        }
      }

      return res;
    }

    /// <summary>
    /// A null softMask clears the surface's transparency mask.
    /// </summary>
    protected override void SetSoftMask(ContentStreamProcessor.SoftMask softMask)
    {
      ActiveGraphics.SetTransparencyMask(softMask != null ? softMask.NativeMask : null);
    }

    /// <summary>
    /// Blend modes are ignored on surfaces that do not support them.
    /// </summary>
    protected override void SetBlendMode(PdfBlendMode blendMode)
    {
      if ((ActiveGraphics.Features & GcGraphicsFeatures.SupportsBlendMode) != 0)
        ActiveGraphics.BlendMode = PdfUtil.PdfBlendModeToBlendMode(blendMode);
    }

    /// <summary>
    /// The feature scan reads through the enumerator, so it is rewound before base.Do enumerates it
    /// again. When the stream uses blend modes and the surface supports both blend modes and
    /// groups, drawing goes into an isolated, non-knockout group. The group's transform and render
    /// bounds are shifted to its origin, and the group is composited back once at the end. The
    /// finally block pops any clips left by unbalanced content and disposes the group.
    /// </summary>
    public override void Do()
    {
      IGcTransparencyGroup fxoGroup = null;

      try
      {
        TransparencyFeatures fxoFeatures;
        if (FormXObjectRendering)
          fxoFeatures = TransparencyFeatures.None;
        else
          fxoFeatures = TransparencyFeaturesChecker.GetFeatures(m_Enumerator, m_ResourceDictionary, m_ErrorHandlingMode);
        m_Enumerator.Reset();

        Align(m_RenderBounds, out m_RenderBoundsPx, out var pixelOffset);

        var supportedFeatures = ActiveGraphics.Features;

        if ((fxoFeatures & TransparencyFeatures.ContentStreamUsesBlendMode) != 0
          && (supportedFeatures & GcGraphicsFeatures.SupportsBlendMode) != 0
          && (supportedFeatures & GcGraphicsFeatures.SupportsTransparencyGroups) != 0)
        {
          fxoGroup = Graphics.CreateTransparencyGroup(m_RenderBoundsPx, true, false, false);

          var m = Graphics.GetTransform();
          m.M31 -= m_RenderBoundsPx.X;
          m.M32 -= m_RenderBoundsPx.Y;
          fxoGroup.Graphics.SetTransform(m);

          var bounds = m_RenderBoundsPx;
          m_RenderBoundsPx.X = 0;
          m_RenderBoundsPx.Y = 0;

          ActiveGraphics = fxoGroup.Graphics;

          base.Do();

          Graphics.Composite(fxoGroup, new Rectangle(0, 0, bounds.Width, bounds.Height), bounds.Location, null);
        }
        else
        {
          ActiveGraphics = Graphics;

          base.Do();
        }
      }
      finally
      {
        while (_currentClipping.Count > 0)
          PopClipPath();

        if (fxoGroup is IDisposable)
          ((IDisposable)fxoGroup).Dispose();
      }
    }

    /// <summary>
    /// Any decoding exception is logged to ParserLog, if one is set, and null is returned with
    /// disposeAfterUsage set to false. Transparent is passed as the second color.
    /// </summary>
    public static GcBitmap DecodeImage(IPdfImageEx pdfImage, Color unmaskedColor, out bool disposeAfterUsage)
    {
      try
      {
        return pdfImage.GetRenderImage(unmaskedColor, Color.Transparent, out disposeAfterUsage);
      }
      catch (Exception exc)
      {
        GcPdfDocument.ParserLog?.AddItem(new LogEntryException(exc));
      }

      disposeAfterUsage = false;
      return null;
    }

    /// <summary>
    /// Same as the static overload, using the nonstroke color, or black if it cannot be resolved,
    /// for unmasked pixels.
    /// </summary>
    public GcBitmap DecodeImage(IPdfImageEx pdfImage, out bool disposeAfterUsage)
    {
      try
      {
        if (!m_CurrentGraphicsState.TryGetNonstrokeColor(out var color))
          color = Color.Black;
        return DecodeImage(pdfImage, color, out disposeAfterUsage);
      }
      catch (Exception exc)
      {
        GcPdfDocument.ParserLog?.AddItem(new LogEntryException(exc));
      }

      disposeAfterUsage = false;
      return null;
    }

    /// <summary>
    /// Three independent steps driven by the text rendering mode: fill, then stroke, then clip. A
    /// FillStrokeClip glyph goes through all three; modes not listed draw nothing. disposePath is
    /// false only when the path was handed to the clip list, which disposes it on pop; otherwise
    /// the caller must dispose it.
    /// </summary>
    public void DrawGlyphPath(PathEx path, out bool disposePath)
    {
      var gs = CurrentGraphicsState;

      switch (gs.TextRenderingMode)
      {
        case TextRenderingMode.Fill:
        case TextRenderingMode.FillClip:
        case TextRenderingMode.FillStroke:
        case TextRenderingMode.FillStrokeClip:
          {
            if (gs.TryGetNonstrokeColor(out var color))
            {
              {
                var i = ActiveGraphics.GetTransform();

                Matrix3x2 y = Matrix3x2.Identity;
                y.M22 = -1;

                var m = Matrix3x2.Multiply(GetTextRenderingMatrix(), i);

                ActiveGraphics.SetTransform(Matrix3x2.Multiply(y, m));

                ActiveGraphics.FillPath(path, color);

                ActiveGraphics.SetTransform(i);
              }
            }
            else
            {
              // A complex fill reads the state matrices rather than the surface transform. They
              // are set to glyph space, with the same y flip, for the pattern fill and restored
              // right after.
              var old_m = m_CurrentGraphicsState.Matrix;
              var old_t = m_CurrentGraphicsState.Transform;

              {
                Matrix3x2 y = Matrix3x2.Identity;
                y.M22 = -1;

                m_CurrentGraphicsState.Matrix = Matrix3x2.Multiply(y, GetTextRenderingMatrix());
                m_CurrentGraphicsState.Transform = Matrix3x2.Multiply(y, Matrix3x2.Multiply(GetTextRenderingMatrixUserSpace(), m_CurrentGraphicsState.Transform));

                FillPathComplex(path, gs.NonstrokeColor);
              }

              m_CurrentGraphicsState.Matrix = old_m;
              m_CurrentGraphicsState.Transform = old_t;
            }
          }
          break;
      }

      switch (gs.TextRenderingMode)
      {
        case TextRenderingMode.Stroke:
        case TextRenderingMode.StrokeClip:
        case TextRenderingMode.FillStroke:
        case TextRenderingMode.FillStrokeClip:
          {
            if (gs.TryGetStrokeColor(out var color))
            {
              // If no pen can be created, the stroke is skipped.
              var pen = gs.CreateGlyphStrokePen(color);
              if (pen != null)
              {
                var i = ActiveGraphics.GetTransform();

                Matrix3x2 y = Matrix3x2.Identity;
                y.M22 = -1;

                var m = Matrix3x2.Multiply(GetTextRenderingMatrix(), i);

                ActiveGraphics.SetTransform(Matrix3x2.Multiply(y, m));

                ActiveGraphics.DrawPath(path, pen);

                ActiveGraphics.SetTransform(i);

              }
            }
          }
          break;
      }

      if (gs.TextRenderingMode == TextRenderingMode.Clip ||
      gs.TextRenderingMode == TextRenderingMode.FillClip ||
      gs.TextRenderingMode == TextRenderingMode.FillStrokeClip ||
      gs.TextRenderingMode == TextRenderingMode.StrokeClip)
      {
        disposePath = false;
        PushGlyphPathClip(path);
      }
      else
        disposePath = true;
    }

    /// <summary>
    /// Runs a Type 3 glyph procedure with the font matrix applied before the text rendering matrix.
    /// The current path is copied and cleared so the glyph's path operators start from an empty
    /// path, and the copy is restored afterwards. The font's resources are used when it has them;
    /// otherwise the current ones stay.
    /// </summary>
    public void DrawType3Glyph(FontType3 pdfFont, FontType3.Type3CharInfo ci)
    {
      SaveGraphicsState();

      var oldEnumerator = m_Enumerator;
      var oldResourceDictionary = m_ResourceDictionary;
      var oldPath = m_CurrentPath.Clone();
      m_CurrentPath.Clear();

      try
      {
        m_CurrentGraphicsState.Matrix = Matrix3x2.Multiply(pdfFont.FontMatrix, GetTextRenderingMatrix());
        m_CurrentGraphicsState.Transform = Matrix3x2.Multiply(pdfFont.FontMatrix, GetTextRenderingMatrixUserSpace());

        if (pdfFont.ResourceDictionary != null)
          m_ResourceDictionary = pdfFont.ResourceDictionary;

        using (Stream s = new MemoryStream(ci.ContentStreamData))
        {
          m_Enumerator = new ContentStreamReader(m_Enumerator.Doc, s, true, m_ResourceDictionary);
          Enumerate();
        }
      }
      finally
      {
        m_Enumerator = oldEnumerator;
        m_ResourceDictionary = oldResourceDictionary;
        m_CurrentPath = oldPath;

        RestoreGraphicsState();
      }
    }

    /// <summary>
    /// Tiles a pattern cell over the path. The path's bounds are mapped into pattern space, and the
    /// grid of cells is walked from the aligned start until it passes the right and bottom edges.
    /// Each cell gets a translated matrix, a clip to the BBox size, and a fresh enumeration of the
    /// rewound cell stream. A pattern matrix that cannot be inverted draws nothing.
    /// </summary>
    public void FillTilingPattern(PathEx path, TilingPattern tp, ColorSpace.ColorBase underlyingColor)
    {
      var bounds = path.GetBounds(m_CurrentGraphicsState.Transform);

      var xform = tp.Matrix.HasValue ? tp.Matrix.Value : Matrix3x2.Identity;
      Matrix3x2 xformInv;
      if (!Matrix3x2.Invert(xform, out xformInv))
        return;

      SaveGraphicsState();

      var oldEnumerator = m_Enumerator;
      var oldResourceDictionary = m_ResourceDictionary;
      if (tp.ResourceDictionary != null)
        m_ResourceDictionary = tp.ResourceDictionary;

      try
      {
        // For uncolored patterns, the cell content is painted with the underlying color.
        if (underlyingColor != null)
          m_CurrentGraphicsState.NonstrokeColor = underlyingColor;

        var q = xformInv.Transform(bounds);

        var bounds2 = q.ToRect();

        float xStep = Math.Abs(tp.XStep);
        float yStep = Math.Abs(tp.YStep);

        // Finds the first grid line at or before the bounds edge, with the grid anchored at the
        // BBox origin. Example with step 10: bbox 0 and bounds 25 gives 0 + 2*10 = 20; bbox 30 and
        // bounds 5 gives 30 - ceil(2.5)*10 = 0.
        float GetCoord(float boundsCoord, float bboxCoord, float step)
        {
          if (bboxCoord < boundsCoord)
            return bboxCoord + (int)((boundsCoord - bboxCoord) / step) * step;
          else
            return bboxCoord - (float)Math.Ceiling((bboxCoord - boundsCoord) / step) * step;
        }

        float x = GetCoord(bounds2.X, tp.BBox.X, xStep);
        float y = GetCoord(bounds2.Y, tp.BBox.Y, yStep);

        var gsm = ActiveGraphics.GetTransform();
        var mg = Matrix3x2.Multiply(CurrentGraphicsState.Matrix, gsm);
        ActiveGraphics.SetTransform(mg);

        // The outer clip to the fill path is built in user space. The base transform is then
        // restored for the cells, which set their own matrices.
        using (var rr = ActiveGraphics.PushClip(path))
        {
          ActiveGraphics.SetTransform(gsm);

          using (Stream s = tp.ContentStream.GetStream())
          {
            var xx = Matrix3x2.Identity;

            float right = bounds2.Right;
            float bottom = bounds2.Bottom;

            xx.M32 = y;
            while (xx.M32 < bottom)
            {
              xx.M31 = x;
              while (xx.M31 < right)
              {
                var m_Matrix = Matrix3x2.Multiply(xx, xform);
                m_CurrentGraphicsState.Matrix = Matrix3x2.Multiply(m_Matrix, TillingInitialMatrix);
                m_CurrentGraphicsState.Transform = m_Matrix;

                PushClipRect(new RectangleF(0, 0, tp.BBox.Width, tp.BBox.Height));

                s.Seek(0, SeekOrigin.Begin);
                m_Enumerator = new ContentStreamReader(m_Enumerator.Doc, s, true, m_ResourceDictionary);
                Enumerate();

                PopClipPath();

                // Each step is shortened by MinLineWidth so cells overlap slightly. Example: step
                // 10 with MinLineWidth 0.5 advances 9.5. The loop stops if the step is zero or
                // would not move forward, which prevents an endless loop.
                float nextX = xx.M31 + xStep - MinLineWidth;
                if (FC.EQ(xStep, 0) || !(nextX > xx.M31))
                  break;
                xx.M31 = nextX;
              }
              float nextY = xx.M32 + yStep - MinLineWidth;
              if (FC.EQ(yStep, 0) || !(nextY > xx.M32))
                break;
              xx.M32 = nextY;
            }
          }
        }
      }
      finally
      {
        m_Enumerator = oldEnumerator;
        m_ResourceDictionary = oldResourceDictionary;

        RestoreGraphicsState();
      }
    }

    /// <summary>
    /// Returns the intersection of the device-space bounds of all pushed clips. Empty is returned
    /// both when nothing is pushed and when the clips do not overlap.
    /// </summary>
    public RectangleF GetClipBounds()
    {
      if (_currentClipping.Count > 0)
      {
        var b = _currentClipping[0].Bounds;

        for (int i = 1; i < _currentClipping.Count; i++)
        {
          b = RectangleF.Intersect(b, _currentClipping[i].Bounds);
        }

        return b;
      }
      return RectangleF.Empty;
    }

    /// <summary>
    /// Owns a clip region and, optionally, its path. Dispose sets the fields to null, so a second
    /// call does nothing.
    /// </summary>
    class ClipItem : IDisposable
    {
      public IClipRegion Region;
      public PathEx Path;
      public RectangleF Bounds;

      public ClipItem(IClipRegion region, PathEx path, RectangleF bounds)
      {
        Region = region;
        Path = path;
        Bounds = bounds;
      }

      public void Dispose()
      {
        if (Region != null)
        {
          Region.Dispose();
          Region = null;
        }
        if (Path != null)
        {
          Path.Dispose();
          Path = null;
        }
      }
    }
  }
}
