/*
 * Holds a PDF watermark annotation: its text or image content and a fixed-print placement made of
 * a matrix plus horizontal and vertical offsets. The constructor zeroes the border width and adds
 * the Print flag. Read takes the placement from the FixedPrint sub-dictionary and keeps the
 * defaults when that entry is missing. Text and Image changes ask for a new appearance, while the
 * placement setters only store values. The class derives from AnnotationBase rather than
 * MarkupAnnotation, so its known-key set is built from the base annotation keys plus FixedPrint.
 */
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Spec;
using System.Collections.Generic;
using System.Numerics;

namespace GrapeCity.Documents.Pdf.Annotations
{
  internal class WatermarkAnnotation : AnnotationBase
  {
    private const float c_DefHorzTranslate = 0.0f;
    private const float c_DefVertTranslate = 0.0f;
    /// <summary>
    /// Identity by default, meaning no extra transform in the fixed-print placement until Read or a
    /// caller sets one.
    /// </summary>
    private Matrix3x2 _matrix = Matrix3x2.Identity;
    private float _horzTranslate;
    private float _vertTranslate;
    private string _text;
    private IImage _image;
    private protected static readonly HashSet<string> s_KnownProps;

    public WatermarkAnnotation()
    {
      this.Border.Width = 0.0f;
      // OR-ing keeps any other flags and only adds Print.
      this.Flags |= AnnotationFlags.Print;
    }

    internal override HashSet<string> GetKnownProps() => WatermarkAnnotation.s_KnownProps;

    internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      base.Read(doc, pdh);
      IPdfDictHolder resultDict;
      // Without FixedPrint, the matrix and both offsets keep their defaults of identity and 0.
      if (!pdh.TryGetDict("FixedPrint", out resultDict))
        return;
      this._matrix = resultDict.GetMatrix("Matrix", Matrix3x2.Identity);
      this._horzTranslate = resultDict.GetFloat("H", 0.0f);
      this._vertTranslate = resultDict.GetFloat("V", 0.0f);
    }

    internal override string GetPdfType() => "Watermark";

    public string Text
    {
      get => this._text;
      set
      {
        if (this._text == value)
          return;
        this._text = value;
        this.OnPropertyAffectingAppearanceChanged();
      }
    }

    public IImage Image
    {
      get => this._image;
      set
      {
        if (this._image == value)
          return;
        this._image = value;
        this.OnPropertyAffectingAppearanceChanged();
      }
    }

    public Matrix3x2 Matrix
    {
      get => this._matrix;
      set
      {
        if (this._matrix == value)
          return;
        // Placement changes do not trigger an appearance update, unlike Text and Image.
        this._matrix = value;
      }
    }

    public float HorzTranslate
    {
      get => this._horzTranslate;
      set
      {
        if ((double) this._horzTranslate == (double) value)
          return;
        this._horzTranslate = value;
      }
    }

    public float VertTranslate
    {
      get => this._vertTranslate;
      set
      {
        if ((double) this._vertTranslate == (double) value)
          return;
        this._vertTranslate = value;
      }
    }

    static WatermarkAnnotation()
    {
      // The AnnotationBase key set is copied, so adding FixedPrint leaves the shared base set
      // unchanged.
      HashSet<string> stringSet = new HashSet<string>((IEnumerable<string>) AnnotationBase.s_KnownProps);
      stringSet.Add("FixedPrint");
      WatermarkAnnotation.s_KnownProps = stringSet;
    }
  }
}
