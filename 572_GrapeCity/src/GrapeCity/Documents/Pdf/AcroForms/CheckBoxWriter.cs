/*
 * Renders a check box widget and picks the form XObject that represents it. DrawAnnotation reads
 * the widget's default appearance, turns the field value into a checked flag and hands both to
 * C1Graphics.DrawCheckBox. GetAnnotationRenderFromXObject returns the widget's own normal
 * appearance stream for its current state, or falls back to the base writer when none exists.
 */
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Text;
using Color = System.Drawing.Color;

namespace GrapeCity.Documents.Pdf.AcroForms
{
  internal class CheckBoxWriter : FieldWriter
  {
    public static readonly CheckBoxWriter Instance = new CheckBoxWriter();
    public override void DrawAnnotation(C1Graphics graphics, Field field, WidgetAnnotation wa)
    {
      Font font;
      float size;
      Color fontColor;
      // Default size is 0 and autoSize is off; only size and color from the default appearance are
      // kept, because the font is replaced next.
      wa.DefaultAppearance.GetValues(out font, out size, out fontColor, CheckBoxField.c_DefFont, 0f, Color.Black, autoSize: false);
      font = CheckBoxField.c_DefFont;

      // Any value that is not a bool, including null, draws as unchecked.
      bool value = false;
      object v = field.Value;
      if (v is bool)
      {
        bool b = (bool)v;
        value = b;
      }

      // The button caption is passed to GetCheck together with a check mark character.
      graphics.DrawCheckBox(wa.Rect, value, font, size, fontColor, wa.BackColor, wa.Border, GetCheck(wa.ButtonAppearance.Caption, "✓"));
    }

    public override FormXObject GetAnnotationRenderFromXObject(Field field, WidgetAnnotation wa)
    {
      // Either a missing appearance dictionary or a missing normal entry sends rendering to the
      // base implementation.
      if (wa.mi_AppearanceStreams == null || wa.mi_AppearanceStreams.Normal == null)
      {
        return base.GetAnnotationRenderFromXObject(field, wa);
      }

      // Indexed by the widget's current appearance state.
      return wa.mi_AppearanceStreams.Normal[wa.AppearanceState];
    }
  }
}
