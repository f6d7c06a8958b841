/*
 * Reads, holds and draws a PDF sound annotation, which has an icon name and an attached sound
 * object. Read lets the markup base class read its shared entries, then loads the icon name and
 * parses the sound stream. Draw picks one of three built-in icons from the name and paints it in
 * the annotation rectangle under the supplied matrix. It puts the caller's transform back
 * afterwards. The static constructor adds this class's two dictionary keys to the markup key set.
 */
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;

namespace GrapeCity.Documents.Pdf.Annotations
{
  internal class SoundAnnotation : MarkupAnnotation
  {
    private const string c_DefIcon = "Speaker";
    /// <summary>
    /// Starts as the default icon name, so a new annotation draws a speaker until Icon is set or
    /// Read runs.
    /// </summary>
    private string _icon = "Speaker";
    private SoundObject _sound;
    private protected static readonly HashSet<string> s_KnownProps;

    internal override HashSet<string> GetKnownProps() => SoundAnnotation.s_KnownProps;

    internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      base.Read(doc, pdh);
      // A dictionary without a Name entry gets "Speaker" rather than null.
      this._icon = pdh.GetName("Name", "Speaker");
      this._sound = pdh.GetObject<SoundObject, SoundObject, PdfStreamObject>(doc, "Sound", (PdfObjParser<SoundObject, PdfStreamObject>) SoundObject.Parser.Instance);
    }

    internal override string GetPdfType() => nameof (Sound);

    private protected override Color GetDefColor() => Color.Transparent;

    internal override void Draw(C1Graphics graphics, Matrix3x2 m, Matrix3x2 mNoRotate)
    {
      Matrix3x2 transform = graphics.GetTransform();
      // The caller's transform is saved first and restored at the end, so the matrix used here
      // does not leak into later drawing.
      graphics.SetTransform(m);
      PdfIcon pdfIcon;
      // Any name other than "Ear" or "Mic", including an unrecognised one, draws the speaker icon.
      switch (this._icon)
      {
        case "Ear":
          pdfIcon = PdfIcon.Ear;
          break;
        case "Mic":
          pdfIcon = PdfIcon.Microphone;
          break;
        default:
          pdfIcon = PdfIcon.Speaker;
          break;
      }
      pdfIcon.Draw(graphics, this.Rect, Color.Black, this.Color, this.Opacity);
      graphics.SetTransform(transform);
    }

    public string Icon
    {
      get => this._icon;
      set
      {
        if (this._icon == value)
          return;
        this._icon = value;
        this.OnPropertyAffectingAppearanceChanged();
      }
    }

    public SoundObject Sound
    {
      get => this._sound;
      set
      {
        // Unlike Icon, replacing the sound does not trigger an appearance update.
        if (this._sound == value)
          return;
        this._sound = value;
      }
    }

    static SoundAnnotation()
    {
      // The parent set is copied, so adding keys here leaves MarkupAnnotation.s_KnownProps
      // unchanged.
      HashSet<string> stringSet = new HashSet<string>((IEnumerable<string>) MarkupAnnotation.s_KnownProps);
      stringSet.Add("Name");
      stringSet.Add("Sound");
      SoundAnnotation.s_KnownProps = stringSet;
    }
  }
}
