/*
 * Represents a PDF text (note) annotation: its open flag, icon, review state and state model,
 * drawn as a fixed-size icon. The static constructor maps each TextAnnotationIcon value to a
 * built-in PdfIcon and adds the four dictionary keys that Read handles. Read fills each field,
 * using defaults for missing entries. Draw takes the icon's size from the icon itself, not from
 * the annotation rectangle. The two overrides report that page rotation and zoom are not used for
 * this drawing. The property setters only store values and raise no appearance updates.
 */
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;

namespace GrapeCity.Documents.Pdf.Annotations
{
  internal class TextAnnotation : MarkupAnnotation
  {
    /// <summary>
    /// Filled once in the static constructor and only read after that.
    /// </summary>
    private static readonly Dictionary<TextAnnotationIcon, PdfIcon> s_Icons;
    internal const bool c_DefOpen = false;
    internal const TextAnnotationIcon c_DefIcon = TextAnnotationIcon.Note;
    private bool _open;
    private TextAnnotationIcon _icon;
    private string _state;
    private string _stateModel;
    private protected static readonly HashSet<string> s_KnownProps;

    internal override HashSet<string> GetKnownProps() => TextAnnotation.s_KnownProps;

    internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      base.Read(doc, pdh);
      this._open = pdh.GetBool("Open", false);
      // A missing or unmatched Name entry gives Note.
      this._icon = pdh.GetEnum<TextAnnotationIcon>("Name", TextAnnotationIcon.Note);
      // State and StateModel stay null when the dictionary has no such entries.
      this._state = pdh.GetString("State", (string) null);
      this._stateModel = pdh.GetString("StateModel", (string) null);
    }

    internal override string GetPdfType() => "Text";

    /// <summary>
    /// With a transparent default, the icon's second color is transparent unless the dictionary or
    /// a caller sets one.
    /// </summary>
    private protected override Color GetDefColor() => Color.Transparent;

    internal override void Draw(C1Graphics graphics, Matrix3x2 m, Matrix3x2 mNoRotate)
    {
      PdfIcon pdfIcon;
      // Any value missing from the table falls back to the text-note icon.
      if (!TextAnnotation.s_Icons.TryGetValue(this._icon, out pdfIcon))
        pdfIcon = PdfIcon.TextNote;
      // Only the rectangle's X,Y corner goes through m; Width and Height come from the icon. For
      // example, a 20x20 icon is drawn 20x20 whatever the rectangle's size, and the graphics
      // transform is not changed here.
      PointF point = m.Transform(this.Rect.X, this.Rect.Y);
      RectangleF rect = new RectangleF(point.X, point.Y, pdfIcon.Width, pdfIcon.Height);
      pdfIcon.Draw(graphics, rect, Color.Black, this.Color, this.Opacity);
    }

    internal override bool DrawUsePageRotate => false;

    internal override bool DrawUsePageZoom => false;

    public bool Open
    {
      get => this._open;
      set
      {
        if (this._open == value)
          return;
        this._open = value;
      }
    }

    public TextAnnotationIcon Icon
    {
      get => this._icon;
      set
      {
        if (this._icon == value)
          return;
        this._icon = value;
      }
    }

    public string State
    {
      get => this._state;
      set
      {
        if (this._state == value)
          return;
        this._state = value;
      }
    }

    public string StateModel
    {
      get => this._stateModel;
      set
      {
        if (this._stateModel == value)
          return;
        this._stateModel = value;
      }
    }

    public TextAnnotation()
    {
    }

    static TextAnnotation()
    {
      Dictionary<TextAnnotationIcon, PdfIcon> dictionary = new Dictionary<TextAnnotationIcon, PdfIcon>();
      dictionary.Add(TextAnnotationIcon.Comment, PdfIcon.Comment);
      dictionary.Add(TextAnnotationIcon.Help, PdfIcon.Help);
      dictionary.Add(TextAnnotationIcon.Insert, PdfIcon.InsertText);
      dictionary.Add(TextAnnotationIcon.Key, PdfIcon.Key);
      dictionary.Add(TextAnnotationIcon.NewParagraph, PdfIcon.NewParagraph);
      dictionary.Add(TextAnnotationIcon.Note, PdfIcon.TextNote);
      dictionary.Add(TextAnnotationIcon.Paragraph, PdfIcon.Paragraph);
      TextAnnotation.s_Icons = dictionary;
      // The parent set is copied, so the four added keys stay local to this class.
      HashSet<string> stringSet = new HashSet<string>((IEnumerable<string>) MarkupAnnotation.s_KnownProps);
      stringSet.Add("Open");
      stringSet.Add("Name");
      stringSet.Add("State");
      stringSet.Add("StateModel");
      TextAnnotation.s_KnownProps = stringSet;
    }
  }
}
