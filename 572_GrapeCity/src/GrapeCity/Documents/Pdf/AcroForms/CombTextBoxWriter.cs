/*
 * Draws a comb text box widget, whose text is laid out against the field's MaxLen. It takes the
 * text from the inherited GetTextToDraw and styling from the widget's default appearance. The
 * result goes to C1Graphics.DrawCombTextBox with the widget's justification and the field's
 * required flag.
 */
using Color = System.Drawing.Color;

using C1.Xaml.Document.Util;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.Pdf.AcroForms
{
  internal class CombTextBoxWriter : TextBoxWriter
  {
    public static readonly CombTextBoxWriter Instance = new CombTextBoxWriter();
    public override void DrawAnnotation(C1Graphics graphics, Field field, WidgetAnnotation wa)
    {
      string textToDraw = GetTextToDraw(field);
      Font font;
      float size;
      Color fontColor;
      // Falls back to the text field default font, 9 points and black, with auto-sizing enabled.
      wa.DefaultAppearance.GetValues(out font, out size, out fontColor, TextField.c_DefFont, 9f, Color.Black, true);
      graphics.DrawCombTextBox(wa.Rect, textToDraw, field.MaxLen, font, size, fontColor,wa.BackColor, wa.Border, wa.ActualJustification, field.Required);
    }
  }
}
