/*
 * Draws text-markup annotations (strike-out, underline, squiggly and the filled default style)
 * over a list of quadrilaterals. Area is an observable collection, and its change events mark the
 * appearance as stale. Read and UpdateCoords unhook that handler while they rewrite the items in
 * bulk, then hook it back. MarkupType supplies both the PDF subtype name and the drawing style.
 * For each quadrilateral, Draw gets a size and a local matrix from PdfUtil.MeasureQuadrilateral
 * and combines it with the page matrix. It then draws in a box centred on the origin, from -w/2 to
 * w/2 and -h/2 to h/2. The graphics transform is restored at the end.
 */
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Numerics;
using UwpMatrix = Windows.UI.Xaml.Media.Matrix;

namespace GrapeCity.Documents.Pdf.Annotations
{
  internal class TextMarkupAnnotation : MarkupAnnotation
  {
    private ObservableCollection<Quadrilateral> _area;
    /// <summary>
    /// Stays at the enum's default value unless the typed constructor or the MarkupType setter
    /// assigns one.
    /// </summary>
    private TextMarkupType _markupType;
    private protected static readonly HashSet<string> s_KnownProps;

    public TextMarkupAnnotation()
    {
      this._area = new ObservableCollection<Quadrilateral>();
      // Wired here for every instance; the typed constructor runs this one first.
      this._area.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnAreaChanged);
    }

    public TextMarkupAnnotation(TextMarkupType markupType)
      : this()
    {
      this._markupType = markupType;
    }

    /// <summary>
    /// Any add, remove or replace in Area asks for a new appearance.
    /// </summary>
    private void OnAreaChanged(object sender, EventArgs e) => this.OnPropertyAffectingAppearanceChanged();

    internal override HashSet<string> GetKnownProps() => TextMarkupAnnotation.s_KnownProps;

    internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      base.Read(doc, pdh);
      // Unhooked so that loading quad points does not fire an appearance change for each item,
      // then hooked back.
      this._area.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.OnAreaChanged);
      MarkupAnnotation.ReadQuadPoints(pdh, "QuadPoints", this._area);
      this._area.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnAreaChanged);
    }

    internal override void UpdateCoords()
    {
      base.UpdateCoords();
      this._area.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.OnAreaChanged);
      // Each quadrilateral is replaced in place by its converted form. The handler is detached so
      // these replacements raise no updates.
      for (int index = 0; index < this._area.Count; ++index)
        this._area[index] = this.Convert(this._area[index]);
      this._area.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnAreaChanged);
    }

    /// <summary>
    /// The enum member name becomes the PDF subtype, for example StrikeOut gives "StrikeOut".
    /// </summary>
    internal override string GetPdfType() => this._markupType.ToString();

    private protected override Color GetDefColor() => Color.Transparent;

    internal override void Draw(C1Graphics graphics, Matrix3x2 m, Matrix3x2 mNoRotate)
    {
      // Opacity and color are combined first. A result that is not visible returns before the
      // transform is touched.
      Color color = PdfUtil.GetColor(this.Opacity, this.Color);
      if (!color.IsVisible())
        return;
      var transform = graphics.Transform;
      for (int index = 0; index < this._area.Count; ++index)
      {
        PointF centerBefore;
        float deg;
        SizeF size;
        Matrix3x2 matrix;
        PdfUtil.MeasureQuadrilateral(this._area[index], out centerBefore, out size, out deg, out matrix);
        // System.Numerics multiplies row vectors, so the quadrilateral's local matrix is applied
        // before the page matrix m.
        graphics.SetTransform(Matrix3x2.Multiply(matrix, m));
        switch (this._markupType)
        {
          case TextMarkupType.StrikeOut:
            // The line sits 60% of the way down from the -h/2 edge. For height 10 that is y = 6 -
            // 5 = 1, with a pen width of 0.88.
            float y1 = (float) ((double) size.Height * 0.600000023841858 - (double) size.Height / 2.0);
            float width1 = size.Height * 0.088f;
            graphics.DrawLine((float) (-(double) size.Width / 2.0), y1, size.Width / 2f, y1, color, width1, C1.Xaml.Document.DashStyle.Solid);
            break;
          case TextMarkupType.Underline:
            // Same as strike-out but at 85%. For height 10, y = 8.5 - 5 = 3.5, near the bottom of
            // the box.
            float y2 = (float) ((double) size.Height * 0.850000023841858 - (double) size.Height / 2.0);
            float width2 = size.Height * 0.088f;
            graphics.DrawLine((float) (-(double) size.Width / 2.0), y2, size.Width / 2f, y2, color, width2, C1.Xaml.Document.DashStyle.Solid);
            break;
          case TextMarkupType.Squiggly:
            // The zigzag is clipped to the box, so the last segment, which can run past w/2, is
            // cut off.
            using (IClipRegion region = graphics.CreateClipRegion(new RectangleF((float) (-(double) size.Width / 2.0), (float) (-(double) size.Height / 2.0), size.Width, size.Height)))
            {
              graphics.PushClip(region);
              // Amplitude, pen width and horizontal step all scale with height. Height 20 gives
              // amplitude 1, pen 1 and step 2.5.
              float amplitude = size.Height * 0.05f;
              float penWidth = amplitude;
              float step = amplitude * 2.5f;
              using (PathEx path = new GrapeCity.Documents.Drawing.PathEx(graphics.CreatePath()))
              {
                float x = (float) (-(double) size.Width / 2.0);
                // Starts half a pen width above the h/2 edge, for example 10 - 0.5 = 9.5 for
                // height 20. Each step moves y by ±step, alternating direction.
                float y = (float) ((double) size.Height / 2.0 - (double) penWidth / 2.0);
                int direction = -1;
                path.BeginFigure(new PointF(x, y));
                // The do-while always adds at least one segment, and it stops once x reaches or
                // passes w/2.
                do
                {
                  x += step;
                  y += (float) direction * step;
                  direction = -direction;
                  path.AddLine(new PointF(x, y));
                }
                while ((double) x < (double) size.Width / 2.0);
                path.EndFigure(GrapeCity.Documents.Drawing.FigureEnd.Open);
                graphics.DrawPath(path, color, penWidth, C1.Xaml.Document.DashStyle.Solid);
              }
              graphics.PopClip(region);
              break;
            }
          // Any other type is filled as a band with straight edges and curved ends. The control
          // points lie halfHeight/2 beyond each side. For h = 8 the ends bulge out by 1 unit.
          default:
            using (PathEx path = new GrapeCity.Documents.Drawing.PathEx(graphics.CreatePath()))
            {
              float halfWidth = size.Width / 2f;
              float halfHeight = size.Height / 2f;
              path.BeginFigure(new PointF(-halfWidth, halfHeight));
              path.AddQuadraticBezier(new PointF((float) (-(double) halfWidth - (double) halfHeight / 2.0), 0.0f), new PointF(-halfWidth, -halfHeight));
              path.AddLine(new PointF(halfWidth, -halfHeight));
              path.AddQuadraticBezier(new PointF((float) ((double) halfWidth + (double) halfHeight / 2.0), 0.0f), new PointF(halfWidth, halfHeight));
              path.EndFigure(GrapeCity.Documents.Drawing.FigureEnd.Closed);
              path.Close();
              graphics.FillPath(path, color);
              break;
            }
        }
      }
      // Restores the transform captured before the loop, undoing every per-quadrilateral
      // SetTransform.
      graphics.Transform = transform;
    }

    internal override bool DrawOverPageContent => true;

    public TextMarkupType MarkupType
    {
      get => this._markupType;
      set
      {
        if (this._markupType == value)
          return;
        this._markupType = value;
        this.OnPropertyAffectingAppearanceChanged();
      }
    }

    /// <summary>
    /// The live collection is returned, so edits made by callers go through OnAreaChanged.
    /// </summary>
    public ObservableCollection<Quadrilateral> Area => this._area;

    static TextMarkupAnnotation()
    {
      HashSet<string> stringSet = new HashSet<string>((IEnumerable<string>) MarkupAnnotation.s_KnownProps);
      // The parent set is copied, so adding QuadPoints does not change
      // MarkupAnnotation.s_KnownProps.
      stringSet.Add("QuadPoints");
      TextMarkupAnnotation.s_KnownProps = stringSet;
    }
  }
}
