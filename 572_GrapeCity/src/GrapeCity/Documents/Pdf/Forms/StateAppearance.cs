/*
 * Holds the caption and image for one widget appearance state. Read takes both dictionary keys as
 * arguments, so the same class can serve different states. Image accepts only null, a FormXObject
 * or an IImage, and each setter raises PropertyChanged only when the value changes.
 */
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using System;

namespace GrapeCity.Documents.Pdf.Forms
{
  internal class StateAppearance : NotifyObject
  {
    private string _caption;
    private object _image;

    internal void Read(GcPdfDocument doc, IPdfDictHolder pdh, string captionKey, string imageKey)
    {
      // Both fields become null when their keys are missing.
      this._caption = pdh.GetString(captionKey, (string) null);
      // Whatever XObjectParser returns is stored without the type check that the Image setter
      // applies.
      this._image = pdh.GetObject<IXObject, IXObject, PdfStreamObject>(doc, imageKey, (PdfObjParser<IXObject, PdfStreamObject>) XObjectParser.Instance);
    }

    public string Caption
    {
      get => this._caption;
      set
      {
        // Strings are compared by value, so assigning an equal caption raises no notification.
        if (!(this._caption != value))
          return;
        this._caption = value;
        this.OnPropertyChanged(nameof (Caption));
      }
    }

    public object Image
    {
      get => this._image;
      set
      {
        if (this._image == value)
          return;
        // Any other type throws ArgumentException before anything is stored or announced.
        if (value != null && !(value is FormXObject) && !(value is IImage))
          throw new ArgumentException(Strings.WidgetAnnotationInvalidImage);
        this._image = value;
        this.OnPropertyChanged(nameof (Image));
      }
    }
  }
}
