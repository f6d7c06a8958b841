/*
 * Draws a combo box widget from the field's items and its current selection, using the widget's
 * default appearance.
 */
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Text;
using Color = System.Drawing.Color;

namespace GrapeCity.Documents.Pdf.AcroForms
{
  internal class ComboBoxWriter : ChoiceWriter
  {
    public static readonly ComboBoxWriter Instance = new ComboBoxWriter();
    public override void DrawAnnotation(C1Graphics graphics,Field field, WidgetAnnotation wa)
    {
      Font font;
      float size;
      Color fontColor;
      // Defaults are the choice field font, 9 points and black, with auto-sizing on.
      wa.DefaultAppearance.GetValues(out font, out size, out fontColor, ChoiceField.c_DefFont, 9f, Color.Black, true);
      var items = GetItems(field);
      // Items may be null when the field is not a ChoiceField.
      graphics.DrawComboBox(wa.Rect, items, ChoiceField.GetIndex(field.Value), font, size, fontColor, wa.BackColor, wa.Border, field.Required);
    }
  }
}
