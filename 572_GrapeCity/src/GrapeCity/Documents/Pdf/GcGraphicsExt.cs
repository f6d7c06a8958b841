/*
 * Renders PDF form fields, stamps, images and annotation lines onto a C1Graphics surface: check
 * boxes, combo and list boxes, comb and plain text boxes, push buttons and unsigned signature
 * placeholders. Most field painters follow the same order: fill the background, take the inner
 * rectangle from the Border, configure text through InitTextLayout, draw the text, then draw the
 * border last, in red when the field is required. The overloads that take a font, size and color
 * only build a C1TextFormat2 and forward to the format-based overload. Line drawing looks up a
 * LineEndingRenderer for each end style in a static table. Renderers that draw filled endings add
 * those shapes to a shared clip path, which DrawPdfLine turns into a clip region around the line
 * stroke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Numerics;

using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.AcroForms;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Text;
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>
    /// Static extension helpers that hang off C1Graphics. Most painters share g.TextLayout, so each
    /// painter resets it before use rather than keeping state between calls.
    /// </summary>
    internal static class GcGraphicsExt
    {
        /// <summary>
        /// Font size used when a caller passes zero or a negative size and automatic fitting is not
        /// enabled.
        /// </summary>
        internal const float c_DefFontSize = 8.0F;

        /// <summary>
        /// Wraps the path returned by the graphics object in a PathEx, which the painters and the
        /// line-ending renderers build and dispose through a using block.
        /// </summary>
        internal static PathEx CreatePath(C1.Xaml.Document.Util.C1Graphics g)
        {
            return new PathEx(g.CreatePath());
        }

        /// <summary>
        /// Fallback font applied whenever a format or caller supplies no font.
        /// </summary>
        internal static readonly IC1FontFaceProvider c_DefFont = StandardFonts.Helvetica;

        /// <summary>
        /// Prepares a text layout from an existing format. Automatic font sizing is used only when
        /// the size is not positive, the caller allows it, and both max width and height are given.
        /// Otherwise a non-positive size becomes 8. The layout is measured before returning, so
        /// callers can read its Width and Height at once.
        /// </summary>
        internal static void InitTextLayout(C1TextLayout textLayout, float? maxWidth, float? maxHeight, C1TextFormat2 tf,
            string text, bool allowZeroFontSize, AlignHorzEnum textAlignment, AlignVertEnum paragraphAlignment, bool wordWrap = false)
        {
            // Reset clears text and settings left over from the previous painter, because
            // g.TextLayout is shared between calls.
            textLayout.Reset();
            textLayout.WordWrap = wordWrap;
            // The format is copied so that replacing the font or size below does not change the
            // caller's C1TextFormat2.
            var format = new C1TextFormat2(tf);
            if (format.Font == null)
                format.Font = c_DefFont;
            textLayout.TextAlign = textAlignment;
            textLayout.LinesAlign = paragraphAlignment;
            textLayout.MaxWidth = maxWidth;
            textLayout.MaxHeight = maxHeight;
            // Example: FontSize 0 with a 100x20 box and allowZeroFontSize true gives AutoFontSize.
            // The same FontSize 0 with maxHeight null falls through and is drawn at 8pt.
            if (format.FontSize <= 0 && allowZeroFontSize && maxWidth != null && maxHeight != null)
            {
                textLayout.TextFitMode = TextFitMode.AutoFontSize;
            }
            else
            {
                textLayout.TextFitMode = TextFitMode.None;
                if (format.FontSize <= 0)
                    format.FontSize = c_DefFontSize;
            }
            textLayout.AddText(text, format);
            textLayout.MeasureLayout();
        }

        /// <summary>
        /// Same layout setup as the format-based overload, but builds the format from a font, size
        /// and color, substituting Helvetica for a null font.
        /// </summary>
        internal static void InitTextLayout(C1TextLayout textLayout, float? maxWidth, float? maxHeight, IC1FontFaceProvider font, float fontSize,
            Color foreColor, string text, bool allowZeroFontSize, AlignHorzEnum textAlignment, AlignVertEnum paragraphAlignment, bool wordWrap = false)
        {
            textLayout.Reset();
            textLayout.WordWrap = wordWrap;
            textLayout.MaxWidth = maxWidth;
            textLayout.MaxHeight = maxHeight;
            textLayout.TextAlign = textAlignment;
            textLayout.LinesAlign = paragraphAlignment;
            var format = new C1TextFormat2
            {
                Font = font == null ? c_DefFont : font,
                FontSize = fontSize,
                ForeColor = foreColor.ToC1Color()
            };
            // Automatic fitting needs both dimensions, because it has to fit the text inside a
            // bounded box.
            if (fontSize <= 0 && allowZeroFontSize && maxWidth != null && maxHeight != null)
            {
                // Unlike the format-based overload, the non-positive size is replaced by 1 before
                // AutoFontSize is switched on.
                format.FontSize = 1;
                textLayout.TextFitMode = TextFitMode.AutoFontSize;
            }
            else
            {
                if (format.FontSize <= 0)
                {
                    format.FontSize = c_DefFontSize;
                }
                textLayout.TextFitMode = TextFitMode.None;
            }
            textLayout.AddText(text, format);
            textLayout.MeasureLayout();
        }

        /// <summary>
        /// Maps PDF variable-text justification to horizontal alignment. Every value other than
        /// Centered and RightJustified, including LeftJustified, gives Near.
        /// </summary>
        internal static AlignHorzEnum GetTextAlignment(VariableTextJustification justification)
        {
            switch (justification)
            {
                case VariableTextJustification.Centered:
                    return AlignHorzEnum.Center;
                case VariableTextJustification.RightJustified:
                    return AlignHorzEnum.Far;
                default:
                    return AlignHorzEnum.Near;
            }
        }

        /// <summary>
        /// Draws word-wrapped, top-aligned text inside bounds. Passing fontSize 0 makes the text
        /// auto-fit the box, because both bounds dimensions are passed as the max width and height.
        /// </summary>
        internal static void DrawText(
            this C1.Xaml.Document.Util.C1Graphics g,
            string text,
            RectangleF bounds,
            VariableTextJustification justification,
            Text.Font font,
            float fontSize,
            Color foreColor
            )
        {
            var textLayout = g.TextLayout;
            // allowZeroFontSize is true here, so a zero size triggers fitting instead of the 8pt
            // default.
            InitTextLayout(textLayout, bounds.Width, bounds.Height, font, fontSize,
                foreColor, text, allowZeroFontSize: true,
                GetTextAlignment(justification), AlignVertEnum.Top, wordWrap: true);
            g.DrawTextLayout(textLayout, bounds.Location);
        }

        /// <summary>
        /// Draws a stamp: a tinted box with a centered italic caption and an optional smaller
        /// second line of details. The text is auto-fitted into the box inset by the border, and
        /// the border is stroked last.
        /// </summary>
        internal static void DrawStamp(this C1.Xaml.Document.Util.C1Graphics graphics, RectangleF bounds, string caption, string details,
            Text.Font font, float fontSize, Color color, float borderWidth)
        {
            // The background uses a lightened tint of the stamp color (factor 0.8), so the
            // full-strength caption color stays readable on it.
            graphics.FillRectangle(bounds, Drawing.Util.GetTintColor(color, 0.8F));
            var textBounds = bounds;
            // The text area is inset by 3 plus the border width on every side. Example: a 100x40
            // stamp with a 2pt border leaves a 90x30 text area.
            textBounds.Inflate(-(3 + borderWidth), -(3 + borderWidth));
            var textLayout = graphics.TextLayout;
            textLayout.Reset();
            textLayout.LinesAlign = AlignVertEnum.Center;
            textLayout.TextAlign = AlignHorzEnum.Center;
            textLayout.WordWrap = false;

            var textFormat = new C1TextFormat2
            {
                Font = font,
                ForeColor = color.ToC1Color(),
                FontSize = fontSize,
                FontStyle = C1FontStyle.Italic
            };

            textLayout.AddText(caption, textFormat);

            // The details line is added only when non-empty, so a stamp without details lays out a
            // single caption line.
            if (!String.IsNullOrEmpty(details))
            {
                var tf1 = new C1TextFormat2(textFormat);
                tf1.ForeColor = Drawing.Util.GetDarkColor(color, 0.4F).ToC1Color();
                tf1.FontSize = 8;
                // The line break uses the caption format, so its height follows the caption size
                // rather than the 8pt details size.
                textLayout.AddText("\r\n", textFormat);
                // Details use a copy of the caption format, darkened by 0.4 and fixed at 8pt.
                textLayout.AddText(details, tf1);
            }
            
            // Limits are set after all text has been added. AutoFontSize then fits the caption and
            // details together into the inset area.
            textLayout.MaxWidth = textBounds.Width;
            textLayout.MaxHeight = textBounds.Height;
            textLayout.TextFitMode = TextFitMode.AutoFontSize;
            textLayout.MeasureLayout();
            graphics.DrawTextLayout(textLayout, textBounds.Location);

            if (borderWidth > 0)
            {
                // The rectangle is inset by half the border width, so a stroke of that width
                // centred on its edges ends at bounds. Example: with a 4pt border the rectangle
                // shrinks by 2 on each side.
                var rect = RectangleF.Inflate(bounds, -borderWidth / 2, -borderWidth / 2);
                graphics.DrawRectangle(rect, color, borderWidth);
            }
        }

        #region form field rendering APIs

        /// <summary>
        /// Forwards to Page.Draw with the graphics object as the target. The defaults draw
        /// annotations and form fields and ignore errors.
        /// </summary>
        public static void DrawPdfPage(this C1.Xaml.Document.Util.C1Graphics g, Page page, RectangleF bounds,
            bool drawAnnotations = true, bool drawFormFields = true, RenderingCache renderingCache = null,
            bool print = false, bool ignoreErrors = true)
        {
            page.Draw(g, bounds, drawAnnotations, drawFormFields, renderingCache, print, ignoreErrors);
        }

        /// <summary>
        /// Draws a check box: background, then the mark when value is true, then the border. A mark
        /// of "●" switches both the background and the border to a circle; any other mark uses
        /// rectangles.
        /// </summary>
        public static void DrawCheckBox(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds,
            bool value, IC1FontFaceProvider font, float fontSize, Color foreColor, Color backColor, Border border, string checkMark = null)
        {
            // Null or empty marks fall back to a check-mark character.
            if (String.IsNullOrEmpty(checkMark))
                checkMark = "✓";

            if (checkMark == "●")
                g.FillEllipse(bounds, backColor);
            else
                g.FillRectangle(bounds, backColor);
            if (value)
            {
                // The mark is laid out inside the border's inner rectangle so it does not overlap
                // the border stroke.
                var innerBounds = (border == null) ? bounds : border.GetInnerRect(g, bounds);
                // ZapfDingbats is the default font for the mark, not the Helvetica used elsewhere.
                if (font == null)
                    font = StandardFonts.ZapfDingbats;
                var textLayout = g.TextLayout;
                // With fontSize 0 or less the mark auto-fits the inner box, because both
                // dimensions are supplied.
                InitTextLayout(textLayout, innerBounds.Width, innerBounds.Height, font, fontSize,
                    foreColor, checkMark, allowZeroFontSize: true, AlignHorzEnum.Center, AlignVertEnum.Center);
                g.DrawTextLayout(textLayout, innerBounds.Location);
            }
            // The border is drawn after the mark so it sits on top of the fill and the glyph.
            if (border != null)
            {
                if (checkMark == "●")
                    border.DrawCircle(g, bounds, null);
                else
                    border.Draw(g, bounds, null);
            }
        }

        /// <summary>
        /// Draws the closed combo box: background, the current text left-aligned and vertically
        /// centered in the inner rectangle, then the border. Empty text draws only the background
        /// and border.
        /// </summary>
        public static void DrawComboBox(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds, string fieldText,
            C1TextFormat2 textFormat, Color backColor, Border border, bool required)
        {
            g.FillRectangle(bounds, backColor);
            if (!String.IsNullOrEmpty(fieldText))
            {
                var innerBounds = (border == null) ? bounds : border.GetInnerRect(g, bounds);
                // This painter creates its own text layout instead of using the shared
                // g.TextLayout.
                var textLayout = g.CreateTextLayout();
                InitTextLayout(textLayout, innerBounds.Width, innerBounds.Height, textFormat, fieldText, allowZeroFontSize: true, 
                    AlignHorzEnum.Near, AlignVertEnum.Center);
                g.DrawTextLayout(textLayout, innerBounds.Location);
            }
            // A required field's border is drawn in red. Otherwise null is passed as the border
            // color.
            if (border != null)
                border.Draw(g, bounds, (required) ? Color.Red : (Color?)null);
        }

        public static void DrawComboBox(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds, string fieldText,
            Text.Font font, float fontSize, Color foreColor, Color backColor, Border border, bool required)
        {
            var textFormat = new C1TextFormat2
            {
                Font = font,
                FontSize = fontSize,
                ForeColor = foreColor.ToC1Color()
            };
            DrawComboBox(g, bounds, fieldText, textFormat, backColor, border, required);
        }

        /// <summary>
        /// Resolves the selected item's text and forwards to the string overload. A null or empty
        /// list, or an index outside 0..Count-1, yields null text, so only the background and
        /// border are drawn.
        /// </summary>
        public static void DrawComboBox(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds,
            IList<ChoiceFieldItem> items, int selectedIndex,
            C1TextFormat2 textFormat, Color backColor, Border border, bool required)
        {
            string s = null;
            if (items != null && items.Count > 0)
            {
                if (selectedIndex >= 0 && selectedIndex < items.Count)
                    s = items[selectedIndex].Text;
                else
                    s = null;
            }
            g.DrawComboBox(bounds, s, textFormat, backColor, border, required);
        }

        public static void DrawComboBox(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds,
            IList<ChoiceFieldItem> items, int selectedIndex,
            Text.Font font, float fontSize, Color foreColor, Color backColor, Border border, bool required)
        {
            var textFormat = new C1TextFormat2
            {
                Font = font,
                FontSize = fontSize,
                ForeColor = foreColor.ToC1Color()
            };
            g.DrawComboBox(bounds, items, selectedIndex, textFormat, backColor, border, required);
        }

        /// <summary>
        /// Draws a comb field. The inner width is split into maxLen equal cells, each character is
        /// laid out centered in its own cell, and a divider is drawn between neighbouring cells.
        /// Characters beyond maxLen are not drawn.
        /// </summary>
        public static void DrawCombTextBox(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds, string text, int maxLen,
            C1TextFormat2 textFormat, Color backColor, Border border, VariableTextJustification justification, bool required)
        {
            g.FillRectangle(bounds, backColor);

            var innerBounds = (border == null) ? bounds : border.GetInnerRect(g, bounds);
            // Cell width. Example: an inner width of 100 with maxLen 5 gives cells 20 wide.
            float charWidth = innerBounds.Width / maxLen;
            if (!String.IsNullOrEmpty(text))
            {
                var textLayout = g.TextLayout;
                textLayout.Reset();
                textLayout.WordWrap = false;
                var tf = new C1TextFormat2(textFormat);
                if (tf.Font == null)
                    tf.Font = c_DefFont;
                textLayout.LinesAlign = AlignVertEnum.Center;
                textLayout.TextAlign = AlignHorzEnum.Center;
                // The original format's size decides the fit mode, so a non-positive size
                // auto-fits each character into its cell, which is charWidth wide and the inner
                // height tall.
                if (textFormat.FontSize <= 0)
                    textLayout.TextFitMode = TextFitMode.AutoFontSize;
                else
                    textLayout.TextFitMode = TextFitMode.None;
                textLayout.MaxWidth = charWidth;
                textLayout.MaxHeight = innerBounds.Height;
                float cx = innerBounds.X;
                // Justification shifts the first character by whole cells only when the text is
                // shorter than maxLen.
                if (maxLen > text.Length)
                {
                    switch (justification)
                    {
                        case VariableTextJustification.Centered:
                            // The cell count uses integer division. Example: maxLen 10 and 3
                            // characters give 7/2 = 3 cells of offset, so odd leftovers lean left.
                            cx += charWidth * ((maxLen - text.Length) / 2);
                            break;
                        case VariableTextJustification.RightJustified:
                            cx += charWidth * (maxLen - text.Length);
                            break;
                    }
                }

                // Each character is laid out separately. Clear keeps the alignment and limits set
                // above and replaces only the text.
                for (int i = 0; i < maxLen && i < text.Length; i++)
                {
                    textLayout.Clear();
                    textLayout.AddText(new string(text[i], 1), tf);
                    textLayout.MeasureLayout();
                    g.DrawTextLayout(textLayout, new PointF(cx, innerBounds.Y));
                    cx += charWidth;
                }
            }
            if (border != null)
            {
                var color = (required) ? Color.Red : (Color?)null;
                
                // Dividers start one cell in from the inner left edge. Example: with maxLen 5 and
                // charWidth 20 they fall at X+20, X+40, X+60 and X+80, four in all.
                var x = innerBounds.X + charWidth;
                for (int i = 0; i < maxLen - 1; i++)
                {
                    // Dividers span the full outer height (bounds.Y and bounds.Height), not the
                    // inner rectangle.
                    border.DrawRightSide(g, x, bounds.Y, bounds.Height, color);
                    x += charWidth;
                }
                // The outer border is drawn after the dividers, in the same color.
                border.Draw(g, bounds, color);
            }
        }

        public static void DrawCombTextBox(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds, string text, int maxLen,
            Text.Font font, float fontSize, Color foreColor, Color backColor, Border border, VariableTextJustification justification, bool required)
        {
            var textFormat = new C1TextFormat2
            {
                Font = font,
                FontSize = fontSize,
                ForeColor = foreColor.ToC1Color()
            };
            g.DrawCombTextBox(bounds, text, maxLen, textFormat, backColor, border, justification, required);
        }

        /// <summary>
        /// Draws a list box. Rows are stacked from topIndex downward until the inner area is
        /// filled. Rows whose index appears in si get a highlight, and a non-positive font size
        /// triggers a shared shrink-to-fit scale for all visible items.
        /// </summary>
        public static void DrawListBox(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds, IList<ChoiceFieldItem> items, int[] si, int topIndex,
            C1TextFormat2 textFormat, Color backColor, Border border, bool required)
        {
            g.FillRectangle(bounds, backColor);
            if (items != null && items.Count > 0)
            {
                var innerBounds = (border == null) ? bounds : border.GetInnerRect(g, bounds);
                // The text is inset 1 unit from the left, while the selection highlight below
                // still spans the full inner width.
                var textBounds = new RectangleF(innerBounds.X + 1, innerBounds.Y, innerBounds.Width - 1, innerBounds.Height);
                // topIndex is clamped to 0..Count-1. Example: topIndex -3 gives 0, and topIndex 50
                // with 10 items gives 9.
                int startIndex = Math.Min(items.Count - 1, Math.Max(0, topIndex));
                List<string> itemList = new List<string>();
                for (int i = startIndex; i < items.Count; i++)
                {
                    var item = items[i];
                    // Empty item texts are replaced by a single space, so each row lays out a
                    // non-empty string.
                    itemList.Add((String.IsNullOrEmpty(item.Text)) ? " " : item.Text);
                }

                var textLayout = g.TextLayout;
                textLayout.Reset();
                textLayout.WordWrap = false;
                var tf = new C1TextFormat2(textFormat);
                if (tf.Font == null)
                    tf.Font = c_DefFont;
                textLayout.LinesAlign = AlignVertEnum.Top;
                textLayout.TextAlign = AlignHorzEnum.Near;
                textLayout.MaxWidth = textBounds.Width;
                // Height is left unbounded so each row is measured at its natural height.
                textLayout.MaxHeight = null;

                // Auto-size: every visible item is measured at 12pt, and the smallest ratio of
                // available width to measured width gives a common scale. Scale never exceeds 1.
                if (textFormat.FontSize <= 0)
                {
                    tf.FontSize = 12;
                    float scale = 1;
                    for (int i = 0; i < itemList.Count; i++)
                    {
                        textLayout.Clear();
                        textLayout.AddText(itemList[i], tf);
                        textLayout.MeasureLayout();
                        float width = (float)textLayout.Width;
                        if (width > textBounds.Width)
                        {
                            scale = Math.Min(scale, textBounds.Width / width);
                        }
                    }
                    // Example: the widest item measures 150 at 12pt in a 100-wide area, so scale
                    // is 0.667 and the font becomes 8pt. Items that already fit keep 12pt.
                    tf.FontSize = 12 * scale;
                }

                float y = innerBounds.Y;
                // The loop stops once y reaches the text bottom. The last drawn row can still
                // extend past it, because a row is drawn whenever it starts above the bottom.
                for (int i = startIndex; i < items.Count && y < textBounds.Bottom; i++)
                {
                    var s = itemList[i - startIndex];
                    // si is searched linearly for each row, and a null si means no row is
                    // highlighted.
                    var selected = si != null && si.Contains(i);
                    textLayout.Clear();
                    textLayout.AddText(s, tf);
                    textLayout.MeasureLayout();
                    // Each row advances y by its own measured height, so rows can differ in
                    // height.
                    float h = (float)textLayout.Height;
                    if (selected)
                    {
                        g.FillRectangle(new RectangleF(innerBounds.X, y, innerBounds.Width, h), 
                            Color.FromArgb(153, 193, 218));
                    }
                    g.DrawTextLayout(textLayout, new PointF(textBounds.X, y));
                    y += h;
                }
            }
            if (border != null)
                border.Draw(g, bounds, (required) ? Color.Red : (Color?)null);
        }

        public static void DrawListBox(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds, IList<ChoiceFieldItem> items, int[] si, int topIndex,
            Text.Font font, float fontSize, Color foreColor, Color backColor, Border border, bool required)
        {
            var textFormat = new C1TextFormat2
            {
                Font = font,
                FontSize = fontSize,
                ForeColor = foreColor.ToC1Color()
            };
            g.DrawListBox(bounds, items, si, topIndex, textFormat, backColor, border, required);
        }

        /// <summary>
        /// Builds a text format from font, size and color and forwards to the format-based push
        /// button painter.
        /// </summary>
        public static void DrawPushButton(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds, string caption, object image,
            Text.Font font, float fontSize, Color foreColor, Color backColor,
            ImageScale imageScale, CaptionImageRelation captionImageRelation, Border border)
        {
            var textFormat = new C1TextFormat2
            {
                Font = font,
                FontSize = fontSize,
                ForeColor = foreColor.ToC1Color()
            };
            g.DrawPushButton(bounds, caption, image, textFormat, backColor, imageScale, captionImageRelation, border);
        }

        /// <summary>
        /// Draws a push button. The caption and image are placed according to captionImageRelation,
        /// with the caption centered and auto-fitted when it has the whole area, or measured at its
        /// natural size when it shares space with the icon.
        /// </summary>
        public static void DrawPushButton(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds, string caption, object image,
            C1TextFormat2 textFormat, Color backColor, ImageScale imageScale, CaptionImageRelation captionImageRelation, Border border)
        {
            g.FillRectangle(bounds, backColor);
            var innerBounds = (border == null) ? bounds : border.GetInnerRect(g, bounds);
            // The image area ignores the border inset when no scale is given or the scale sets
            // IgnoreBorder.
            var imageRect = (imageScale == null || imageScale.IgnoreBorder) ? bounds : innerBounds;
            // The local function captures imageRect as a variable, so the adjustments made in the
            // switch below change where the icon is drawn. A null scale is drawn with
            // ImageScale.Default.
            void drawIcon()
            {
                DrawImage(g, image, imageRect, imageScale ?? ImageScale.Default);
            };
            C1TextLayout textLayout;
            // With NoIcon, or with no image at all, only the caption is drawn, centered in the
            // inner rectangle.
            if (captionImageRelation == CaptionImageRelation.NoIcon || image == null)
            {
                if (!String.IsNullOrEmpty(caption))
                {
                    textLayout = g.TextLayout;
                    InitTextLayout(textLayout, innerBounds.Width, innerBounds.Height, textFormat, caption, allowZeroFontSize: true, AlignHorzEnum.Center, AlignVertEnum.Center);
                    g.DrawTextLayout(textLayout, innerBounds.Location);
                }
            }
            else if (captionImageRelation == CaptionImageRelation.ImageOnly || String.IsNullOrEmpty(caption))
            {
                // ImageOnly, or an empty caption, draws just the icon.
                if (image != null)
                    drawIcon();
            }
            else if (captionImageRelation == CaptionImageRelation.CaptionOverlaid)
            {
                // Overlaid: the icon is drawn first so the caption paints over it.
                drawIcon();
                textLayout = g.TextLayout;
                InitTextLayout(textLayout, innerBounds.Width, innerBounds.Height, textFormat, caption, allowZeroFontSize: true, AlignHorzEnum.Center, AlignVertEnum.Center);
                g.DrawTextLayout(textLayout, innerBounds.Location);
            }
            else
            {
                textLayout = g.TextLayout;
                // Null max width and height turn off fitting and wrapping, so tw and th are the
                // caption's natural size. allowZeroFontSize false turns a non-positive size into
                // 8pt.
                InitTextLayout(textLayout, null, null, textFormat, caption, allowZeroFontSize: false, AlignHorzEnum.Near, AlignVertEnum.Top);
                float tw = (float)textLayout.Width;
                float th = (float)textLayout.Height;
                var textBounds = new RectangleF(0, 0, tw, th);
                switch (captionImageRelation)
                {
                    case CaptionImageRelation.CaptionAboveIcon:
                        textBounds.Y = innerBounds.Y + 2;
                        textBounds.X = innerBounds.X + (innerBounds.Width - tw) / 2;
                        // Caption above: the caption sits 2 units below the inner top, and the
                        // image area starts at the caption bottom. Example: imageRect.Y 0 and
                        // caption bottom 14 move the image to Y 14 and shrink its height by 14.
                        imageRect.Height -= textBounds.Bottom - imageRect.Y;
                        imageRect.Y = textBounds.Bottom;
                        break;
                    case CaptionImageRelation.CaptionAtLeft:
                        textBounds.Y = innerBounds.Y + (innerBounds.Height - th) / 2;
                        textBounds.X = innerBounds.X + 2;
                        // Caption at left: the image area is narrowed from the left so it starts
                        // at the caption's right edge.
                        imageRect.Width -= textBounds.Right - imageRect.X;
                        imageRect.X = textBounds.Right;
                        break;
                    case CaptionImageRelation.CaptionAtRight:
                        textBounds.Y = innerBounds.Y + (innerBounds.Height - th) / 2;
                        textBounds.X = innerBounds.Right - 2 - tw;
                        // Caption at right: the image width ends at the caption's left edge, while
                        // its X stays unchanged.
                        imageRect.Width = textBounds.Left - imageRect.X;
                        break;
                    case CaptionImageRelation.CaptionBelowIcon:
                        textBounds.Y = innerBounds.Bottom - 2 - th;
                        textBounds.X = innerBounds.X + (innerBounds.Width - tw) / 2;
                        // Caption below: the image height ends at the caption top.
                        imageRect.Height = textBounds.Top - imageRect.Y;
                        break;
                    default:
                        break;
                }
                // The icon is drawn before the caption text in every layout branch.
                drawIcon();
                g.DrawTextLayout(textLayout, textBounds.Location);
            }
            if (border != null)
                border.Draw(g, bounds, null);
        }

        /// <summary>
        /// Scales and positions an image (a GcBitmap or a FormXObject) inside bounds according to
        /// imageScale, then clamps the result into bounds. Other image types, and empty bounds,
        /// draw nothing.
        /// </summary>
        public static void DrawImage(this C1.Xaml.Document.Util.C1Graphics g, object image, RectangleF bounds,
            ImageScale imageScale)
        {
            // An empty or negative box returns before the scale divisions below.
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;
            SizeF imgSize;
            FormXObject formObj = null;

            if (image is Imaging.GcBitmap bmp)
            {
                imgSize = g.GetImageSize(bmp);
            }
            else if ((formObj = image as FormXObject) != null)
            {
                // Form bounds are in points (1/72 inch) and are converted to device units.
                // Example: a 72-point wide form at Resolution 96 measures 96.
                imgSize = new SizeF(formObj.Bounds.Width * g.Resolution / 72,
                    formObj.Bounds.Height * g.Resolution / 72);
            }
            else
                return;

            float hs = 1f;
            // Mode None always stretches to the box width. Smaller enlarges only images narrower
            // than the box, and Bigger shrinks only wider ones. Otherwise the horizontal scale
            // stays 1.
            if (imageScale.Mode == ImageScaleMode.None || (
                ((imgSize.Width < bounds.Width) && imageScale.Mode == ImageScaleMode.Smaller) ||
                ((imgSize.Width > bounds.Width) && imageScale.Mode == ImageScaleMode.Bigger)))
            {
                hs = bounds.Width / imgSize.Width;
            }
            float vs = 1f;
            if (imageScale.Mode == ImageScaleMode.None || (
                ((imgSize.Height < bounds.Height) && imageScale.Mode == ImageScaleMode.Smaller) ||
                ((imgSize.Height > bounds.Height) && imageScale.Mode == ImageScaleMode.Bigger)))
            {
                vs = bounds.Height / imgSize.Height;
            }
            SizeF destSize;
            // Proportional scaling uses the smaller factor for both axes. Example: a 200x50 image
            // in a 100x50 box with Bigger gives hs 0.5 and vs 1, so the image is drawn 100x25.
            if (imageScale.Proportional)
            {
                float s = Math.Min(hs, vs);
                destSize = new SizeF(imgSize.Width * s, imgSize.Height * s);
            }
            else
            {
                destSize = new SizeF(imgSize.Width * hs, imgSize.Height * vs);
            }
            // Position is a fraction of the box, with Y measured up from the bottom edge. (0.5,
            // 0.5) puts the image centre at the box centre.
            var pos = new PointF(bounds.X + imageScale.Position.X * bounds.Width, bounds.Bottom - imageScale.Position.Y * bounds.Height);

            // The destination rectangle is centred on the position point before clamping.
            var destRect = new RectangleF(pos.X - destSize.Width / 2, pos.Y - destSize.Height / 2, destSize.Width, destSize.Height);

            // Adjust location
            if (destRect.Bottom > bounds.Bottom)
            {
                // Bottom is clamped before top, so an image taller than bounds ends up aligned to
                // the top.
                destRect.Offset(0, bounds.Bottom - destRect.Bottom);
            }
            if (destRect.Top < bounds.Top)
            {
                destRect.Offset(0, bounds.Top - destRect.Top);
            }
            if (destRect.Right > bounds.Right)
            {
                destRect.Offset(bounds.Right - destRect.Right, 0);
            }
            if (destRect.Left < bounds.Left)
            {
                // Left is clamped last, so an image wider than bounds ends up aligned to the left
                // edge.
                destRect.Offset(bounds.Left - destRect.Left, 0);
            }

            if (image is Imaging.GcBitmap b)
            {
                g.DrawImage(b, destRect, bounds);
            }
            else if (formObj != null)
            {
                // The matrix scales the form to destRect and flips Y. The translation Y equals
                // destRect.Y + destRect.Height, so form y 0 lands on destRect's bottom and the
                // form's top lands on destRect.Y.
                Matrix3x2 m = new Matrix3x2((float)destRect.Width / formObj.Bounds.Width, 0,
                    0, (float)-destRect.Height / formObj.Bounds.Height,
                    destRect.X, destRect.Y + formObj.Bounds.Height * destRect.Height / formObj.Bounds.Height);
                // The form is drawn in its own 0,0-based coordinates through the matrix, and
                // content stream errors stop rendering of this form.
                formObj.Draw(g, new RectangleF(0, 0, formObj.Bounds.Width, formObj.Bounds.Height), m, null, null, Parser.ContentStreamErrorHandlingMode.Stop);
            }
        }

        /// <summary>
        /// Draws the placeholder for an empty signature field: background, the localized
        /// click-to-sign prompt centered inside bounds inset by 3 on each side, then the border.
        /// </summary>
        public static void DrawUnsignedSignature(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds,
            C1TextFormat2 textFormat, Color backColor, Border border)
        {
            g.FillRectangle(bounds, backColor);
            var textBounds = bounds;
            // The fixed 3-unit inset ignores the border width, unlike the other field painters,
            // which use Border.GetInnerRect.
            textBounds.Inflate(-3, -3);
            var textLayout = g.TextLayout;
            InitTextLayout(textLayout, textBounds.Width, textBounds.Height, textFormat,
                Localization.Strings.ClickToSign, allowZeroFontSize: true, AlignHorzEnum.Center, AlignVertEnum.Center);
            g.DrawTextLayout(textLayout, textBounds.Location);
            if (border != null)
                border.Draw(g, bounds, null);
        }

        public static void DrawUnsignedSignature(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds,
            Text.Font font, float fontSize, Color foreColor, Color backColor, Border border)
        {
            var textFormat = new C1TextFormat2
            {
                Font = font,
                FontSize = fontSize,
                ForeColor = foreColor.ToC1Color()
            };
            g.DrawUnsignedSignature(bounds, textFormat, backColor, border);
        }

        /// <summary>
        /// Draws a text field. Multi-line text wraps from the top and is never auto-fitted.
        /// Single-line text is vertically centered and auto-fits when the font size is not
        /// positive.
        /// </summary>
        public static void DrawTextBox(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds, string text, bool multiLine, C1TextFormat2 textFormat, Color backColor, Border border, VariableTextJustification justification, bool required)
        {
            g.FillRectangle(bounds, backColor);
            if (!string.IsNullOrEmpty(text))
            {
                var innerBounds = (border == null) ? bounds : border.GetInnerRect(g, bounds);
                var hAlign = GetTextAlignment(justification);
                var textLayout = g.TextLayout;
                // For multi-line text, allowZeroFontSize is false, so a non-positive size becomes
                // the 8pt default instead of shrinking to fit.
                if (multiLine)
                {
                    InitTextLayout(textLayout, innerBounds.Width, innerBounds.Height, textFormat, text, allowZeroFontSize: false, hAlign,
                        AlignVertEnum.Top, wordWrap: true);
                }
                else
                {
                    InitTextLayout(textLayout, innerBounds.Width, innerBounds.Height, textFormat, text, allowZeroFontSize: true, hAlign, AlignVertEnum.Center);
                }
                g.DrawTextLayout(textLayout, innerBounds.Location);
            }

            if (border != null)
                border.Draw(g, bounds, (required) ? Color.Red : (Color?)null);
        }
        public static void DrawTextBox(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds, string text, bool multiLine, Text.Font font, float fontSize, Color foreColor, Color backColor, Border border, VariableTextJustification justification, bool required)
        {
            var textFormat = new C1TextFormat2
            {
                Font = font,
                FontSize = fontSize,
                ForeColor = foreColor.ToC1Color()
            };
            g.DrawTextBox(bounds, text, multiLine, textFormat, backColor, border, justification, required);
        }

        /// <summary>
        /// Draws a rich text box as background, the plain-text form of the content, and a border
        /// that is red for required fields.
        /// </summary>
        internal static void DrawRichTextBox(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds, string richText, string styleString, Color backColor, Border border, bool required)
        {
            g.FillRectangle(bounds, backColor);
            g.DrawRichText(bounds, richText, styleString);
            if (border != null)
                border.Draw(g, bounds, (required) ? Color.Red : (Color?)null);
        }
        /// <summary>
        /// Only the plain text taken from the rich text is drawn. The style string is not applied,
        /// and the text is black and left-aligned.
        /// </summary>
        internal static void DrawRichText(this C1.Xaml.Document.Util.C1Graphics g, RectangleF bounds, string richText, string styleString)
        {
            string text = PdfUtil.GetPlainText(richText);
            if (string.IsNullOrEmpty(text))
                return;
            // A font size of 0 makes DrawText auto-fit the text to bounds.
            DrawText(g, text, bounds, VariableTextJustification.LeftJustified, FieldWriter.c_DefFont,
                0, Color.Black);
        }

        #endregion

        /// <summary>
        /// Draws a polyline with optional start and end decorations. Needs at least two points,
        /// because the endings use points[0] and points[1] and the last two points.
        /// </summary>
        public static void DrawPdfLine(this C1.Xaml.Document.Util.C1Graphics g, PointF[] points, float lineWidth, Color lineColor,
            float[] lineDashPattern, LineEndingStyle lineStartStyle, LineEndingStyle lineEndStyle,
            Color lineEndingsFillColor)
        {
            PathEx clipPath = null;
            // One pen carries the width and dash pattern for both the line and the endings.
            var pen = new Pen(lineColor, lineWidth) { DashPattern = lineDashPattern };
            // The start ending sits at points[0] and is oriented toward points[1]. Styles missing
            // from the renderer table draw nothing.
            var renderer = LineEndingRenderer.GetRenderer(lineStartStyle);
            if (renderer != null)
                renderer.Draw(g, points[0], points[1], pen, lineStartStyle, lineEndingsFillColor, ref clipPath);
            // The end ending is oriented from the last point back toward the one before it.
            renderer = LineEndingRenderer.GetRenderer(lineEndStyle);
            if (renderer != null)
                renderer.Draw(g, points[points.Length - 1], points[points.Length - 2], pen, lineEndStyle, lineEndingsFillColor, ref clipPath);
            C1.Xaml.Document.Util.IClipRegion clipRegion = null;
            // Filled endings have added their shapes to clipPath. Adding an enclosing rectangle
            // with alternate (even-odd) filling leaves a region of the rectangle with those shapes
            // cut out, so the line stroke does not paint over the filled endings.
            if (clipPath != null)
            {
                var bounds = points.GetEnclosingRectangle();
                // The rectangle is grown by one figure size plus twice the line width, so endings
                // and wide strokes near the points stay inside the clip.
                var inflate = LineEndingRenderer.GetFigureSize(lineWidth) + lineWidth * 2;
                bounds.Inflate(inflate, inflate);
                clipPath.AddRect(bounds, FigureEnd.Closed);
                clipPath.SetFillMode(FillMode.Alternate);
                clipPath.Close();
                clipRegion = g.CreateClipRegion(clipPath);
                // The clip is pushed before the line is drawn and popped after it, so it affects
                // only this stroke.
                g.PushClip(clipRegion);
            }
            // The polyline is an open figure through all points in order.
            using (var path = CreatePath(g))
            {
                path.BeginFigure(points[0]);
                for (int i = 1; i < points.Length; i++)
                {
                    path.AddLine(points[i]);
                }
                path.EndFigure(FigureEnd.Open);
                g.DrawPath(path, pen);
            }
            // The clip region and clip path exist only when a filled ending was drawn, and are
            // released here after the pop.
            if (clipRegion != null)
            {
                g.PopClip(clipRegion);
                clipRegion.Dispose();
                clipPath.Dispose();
            }
        }

        /// <summary>
        /// Base for the line-ending painters. Each Draw receives the ending point and a second
        /// point that sets its direction, and may add a filled shape to the shared clip path.
        /// </summary>
        internal abstract class LineEndingRenderer
        {
            public abstract void Draw(C1.Xaml.Document.Util.C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style, Color fillColor, ref PathEx clipPath);

            /// <summary>
            /// One shared renderer instance per style, built once by the static constructor and
            /// used only for lookups afterwards.
            /// </summary>
            static Dictionary<LineEndingStyle, LineEndingRenderer> s_Renderers;

            static LineEndingRenderer()
            {
                var ls = new Dictionary<LineEndingStyle, LineEndingRenderer>();
                ls.Add(LineEndingStyle.Circle, new CircleRenderer());
                ls.Add(LineEndingStyle.Square, new SquareRenderer());
                ls.Add(LineEndingStyle.Diamond, new DiamondRenderer());
                ls.Add(LineEndingStyle.OpenArrow, new OpenArrowRenderer());
                ls.Add(LineEndingStyle.ROpenArrow, new ROpenArrowRenderer());
                ls.Add(LineEndingStyle.ClosedArrow, new ClosedArrowRenderer());
                ls.Add(LineEndingStyle.RClosedArrow, new RClosedArrowRenderer());
                ls.Add(LineEndingStyle.Butt, new ButtRenderer());
                ls.Add(LineEndingStyle.Slash, new SlashRenderer());
                s_Renderers = ls;
            }

            /// <summary>
            /// The arrow tip is pulled back along the line by this many line widths.
            /// </summary>
            public const float c_ArrowOffset = 1f;
            /// <summary>
            /// The half-angle of an arrowhead, 30 degrees expressed in radians.
            /// </summary>
            public const float c_ArrowAngle = (float)(30 * Math.PI / 180);
            public const float c_SlashAngle = (float)(65 * Math.PI / 180);
            /// <summary>
            /// Moves point toward secondPoint by offset units along the unit vector between them.
            /// </summary>
            public static PointF OffsetPoint(PointF point, PointF secondPoint, float offset)
            {
                var dx = secondPoint.X - point.X;
                var dy = secondPoint.Y - point.Y;
                var l = (float)Math.Sqrt(dx * dx + dy * dy);
                return new PointF(point.X + offset * dx / l, point.Y + offset * dy / l);
            }

            /// <summary>
            /// Computes an arrowhead whose tip pt2 lies one line width in from lineStart, toward
            /// lineEnd. The wings pt1 and pt3 lie figureSize away from the tip, at plus and minus
            /// arrowAngle from the line direction, so they open back along the line.
            /// </summary>
            public static void GetArrowPoints(PointF lineStart, PointF lineEnd, float lineWidth, float arrowAngle, out PointF pt1, out PointF pt2, out PointF pt3)
            {
                pt2 = OffsetPoint(lineStart, lineEnd, c_ArrowOffset * lineWidth);
                float finalAngle = (float)Math.Atan2(lineEnd.Y - lineStart.Y, lineEnd.X - lineStart.X);
                float figureSize = LineEndingRenderer.GetFigureSize(lineWidth);
                var matrix = Matrix3x2.CreateRotation(arrowAngle + finalAngle);
                // Example: a line from (0,0) to (10,0) with width 1.5 gives figureSize 9 and tip
                // (1.5,0), so pt1 is about (9.29,4.5) and pt3 about (9.29,-4.5).
                pt1 = matrix.Transform(figureSize, 0f);
                pt1.X += pt2.X;
                pt1.Y += pt2.Y;
                matrix = Matrix3x2.CreateRotation(-arrowAngle + finalAngle);
                pt3 = matrix.Transform(figureSize, 0f);
                pt3.X += pt2.X;
                pt3.Y += pt2.Y;
            }

            /// <summary>
            /// Reversed arrowhead: the tip is exactly at lineStart and the wings are rotated by pi,
            /// so they spread away from the line instead of along it.
            /// </summary>
            public static void GetRArrowPoints(PointF lineStart, PointF lineEnd, float lineWidth, float arrowAngle, out PointF pt1, out PointF pt2, out PointF pt3)
            {
                pt2 = lineStart;
                var finalAngle = (float)Math.Atan2(lineEnd.Y - lineStart.Y, lineEnd.X - lineStart.X);
                var figureSize = LineEndingRenderer.GetFigureSize(lineWidth);
                var matrix = Matrix3x2.CreateRotation((float)Math.PI - arrowAngle + finalAngle);
                pt1 = matrix.Transform(figureSize, 0);
                pt1.X += pt2.X;
                pt1.Y += pt2.Y;
                matrix = Matrix3x2.CreateRotation((float)Math.PI + arrowAngle + finalAngle);
                pt3 = matrix.Transform(figureSize, 0);
                pt3.X += pt2.X;
                pt3.Y += pt2.Y;
            }

            /// <summary>
            /// Figure size scales linearly with line width, with a different divisor at widths up
            /// to 1. Example: width 3 gives 18, and width 1 gives 7.2.
            /// </summary>
            public static float GetFigureSize(float lineWidth)
            {
                // Actual figure size = 9 for a line width = 1.5pt
                // and  actual figure size = 9 for a line width = 1.25pt
                if (lineWidth > 1)
                    return 9 * lineWidth / 1.5f;
                return 9 * lineWidth / 1.25f;
            }

            /// <summary>
            /// Returns null for styles with no renderer, which callers treat as drawing no ending.
            /// </summary>
            public static LineEndingRenderer GetRenderer(LineEndingStyle style)
            {
                LineEndingRenderer obj;
                if (s_Renderers.TryGetValue(style, out obj))
                {
                    return obj;
                }
                return null;
            }

        }

        /// <summary>
        /// Circle ending centred on the line end, one figure size in diameter.
        /// </summary>
        class CircleRenderer : LineEndingRenderer
        {
            public override void Draw(C1.Xaml.Document.Util.C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style, Color fillColor, ref PathEx clipPath)
            {
                var figureSize = GetFigureSize(pen.Width);
                var bounds = new RectangleF(start.X - figureSize / 2, start.Y - figureSize / 2, figureSize, figureSize);
                // Only a visible fill color adds to the clip path, so an unfilled circle leaves
                // the line stroke running through it.
                if (fillColor.IsVisible())
                {
                    g.FillEllipse(bounds, fillColor);
                    if (clipPath == null)
                        clipPath = CreatePath(g);
                    // The clip ellipse is grown by half the pen width so it also covers the
                    // outline stroke.
                    clipPath.AddEllipse(RectangleF.Inflate(bounds, pen.Width / 2, pen.Width / 2), FigureEnd.Closed);
                }
                g.DrawEllipse(bounds, pen);
            }
        }

        /// <summary>
        /// Square ending centred on the line end, one figure size on each side, with the same fill
        /// and clip rules as the circle.
        /// </summary>
        class SquareRenderer : LineEndingRenderer
        {
            public override void Draw(C1.Xaml.Document.Util.C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style, Color fillColor, ref PathEx clipPath)
            {
                var figureSize = GetFigureSize(pen.Width);
                var bounds = new RectangleF(start.X - figureSize / 2, start.Y - figureSize / 2, figureSize, figureSize);
                if (fillColor.IsVisible())
                {
                    g.FillRectangle(bounds, fillColor);
                    if (clipPath == null)
                        clipPath = CreatePath(g);
                    clipPath.AddRect(RectangleF.Inflate(bounds, pen.Width / 2, pen.Width / 2), FigureEnd.Closed);
                }
                g.DrawRectangle(bounds, pen);
            }
        }

        /// <summary>
        /// Diamond ending: a square rotated 45 degrees whose corners lie half a figure size from
        /// the line end.
        /// </summary>
        class DiamondRenderer : LineEndingRenderer
        {
            public override void Draw(C1.Xaml.Document.Util.C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style, Color fillColor, ref PathEx clipPath)
            {
                var figureSize = GetFigureSize(pen.Width);
                using (var path = CreatePath(g))
                {
                    path.BeginFigure(new PointF(start.X, start.Y - figureSize / 2));
                    path.AddLine(new PointF(start.X + figureSize / 2, start.Y));
                    path.AddLine(new PointF(start.X, start.Y + figureSize / 2));
                    path.AddLine(new PointF(start.X - figureSize / 2, start.Y));

                    path.EndFigure(FigureEnd.Closed);
                    path.Close();
                    if (fillColor.IsVisible())
                    {
                        g.FillPath(path, fillColor);
                        if (clipPath == null)
                            clipPath = CreatePath(g);
                        // The clip diamond repeats the drawn outline without growing it by the pen
                        // width, unlike the circle and square.
                        clipPath.BeginFigure(new PointF(start.X, start.Y - figureSize / 2));
                        clipPath.AddLine(new PointF(start.X + figureSize / 2, start.Y));
                        clipPath.AddLine(new PointF(start.X, start.Y + figureSize / 2));
                        clipPath.AddLine(new PointF(start.X - figureSize / 2, start.Y));
                        clipPath.EndFigure(FigureEnd.Closed);
                    }
                    g.DrawPath(path, pen);
                }
            }
        }

        /// <summary>
        /// Open arrowhead drawn as two stroked wings. It is never filled and never adds to the clip
        /// path.
        /// </summary>
        class OpenArrowRenderer : LineEndingRenderer
        {
            public override void Draw(C1.Xaml.Document.Util.C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style, Color fillColor, ref PathEx clipPath)
            {
                PointF pt1, pt2, pt3;
                GetArrowPoints(start, end, pen.Width, c_ArrowAngle, out pt1, out pt2, out pt3);
                using (var path = CreatePath(g))
                {
                    path.BeginFigure(pt1);
                    path.AddLine(pt2);
                    path.AddLine(pt3);
                    path.EndFigure(FigureEnd.Open);
                    path.Close();
                    g.DrawPath(path, pen);
                }
            }
        }

        /// <summary>
        /// Reversed open arrowhead, with its tip at the line end and its wings opening away from
        /// the line.
        /// </summary>
        class ROpenArrowRenderer : LineEndingRenderer
        {
            public override void Draw(C1.Xaml.Document.Util.C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style, Color fillColor, ref PathEx clipPath)
            {
                PointF pt1, pt2, pt3;
                GetRArrowPoints(start, end, pen.Width, c_ArrowAngle, out pt1, out pt2, out pt3);
                using (var path = CreatePath(g))
                {
                    path.BeginFigure(pt1);
                    path.AddLine(pt2);
                    path.AddLine(pt3);

                    path.EndFigure(FigureEnd.Open);
                    path.Close();
                    g.DrawPath(path, pen);
                }
            }
        }


        /// <summary>
        /// Closed arrowhead: the triangle is filled and clipped when the fill color is visible, and
        /// always stroked.
        /// </summary>
        class ClosedArrowRenderer : LineEndingRenderer
        {
            public override void Draw(C1.Xaml.Document.Util.C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style, Color fillColor, ref PathEx clipPath)
            {
                PointF pt1, pt2, pt3;
                GetArrowPoints(start, end, pen.Width, c_ArrowAngle, out pt1, out pt2, out pt3);
                using (var path = CreatePath(g))
                {
                    path.BeginFigure(pt1);
                    path.AddLine(pt2);
                    path.AddLine(pt3);
                    path.EndFigure(FigureEnd.Closed);
                    path.Close();
                    if (fillColor.IsVisible())
                    {
                        g.FillPath(path, fillColor);
                        if (clipPath == null)
                            clipPath = CreatePath(g);
                        clipPath.BeginFigure(pt1);
                        clipPath.AddLine(pt2);
                        clipPath.AddLine(pt3);
                        clipPath.EndFigure(FigureEnd.Closed);
                    }
                    g.DrawPath(path, pen);
                }
            }
        }

        /// <summary>
        /// Reversed closed arrowhead with the same fill and clip handling as ClosedArrowRenderer.
        /// </summary>
        class RClosedArrowRenderer : LineEndingRenderer
        {
            public override void Draw(C1.Xaml.Document.Util.C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style, Color fillColor, ref PathEx clipPath)
            {
                PointF pt1, pt2, pt3;
                GetRArrowPoints(start, end, pen.Width, c_ArrowAngle, out pt1, out pt2, out pt3);
                using (var path = CreatePath(g))
                {
                    path.BeginFigure(pt1);
                    path.AddLine(pt2);
                    path.AddLine(pt3);
                    path.EndFigure(FigureEnd.Closed);
                    path.Close();
                    if (fillColor.IsVisible())
                    {
                        g.FillPath(path, fillColor);
                        if (clipPath == null)
                            clipPath = CreatePath(g);
                        clipPath.BeginFigure(pt1);
                        clipPath.AddLine(pt2);
                        clipPath.AddLine(pt3);
                        clipPath.EndFigure(FigureEnd.Closed);
                    }
                    g.DrawPath(path, pen);
                }
            }
        }

        /// <summary>
        /// Butt ending: a segment perpendicular to the line, centred on the line end, extending one
        /// figure size to each side.
        /// </summary>
        class ButtRenderer : LineEndingRenderer
        {
            public override void Draw(C1.Xaml.Document.Util.C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style, Color fillColor, ref PathEx clipPath)
            {
                float finalAngle = (float)Math.Atan2(end.Y - start.Y, end.X - start.X);
                float figureSize = LineEndingRenderer.GetFigureSize(pen.Width);

                // A rotation by plus and minus 90 degrees from the line direction gives the two
                // ends of the perpendicular.
                var matrix = Matrix3x2.CreateRotation((float)(Math.PI / 2) + finalAngle);
                var pt1 = matrix.Transform(figureSize, 0);
                pt1.X += start.X;
                pt1.Y += start.Y;

                matrix = Matrix3x2.CreateRotation(-(float)(Math.PI / 2) + finalAngle);
                var pt2 = matrix.Transform(figureSize, 0);
                pt2.X += start.X;
                pt2.Y += start.Y;
                g.DrawLine(pt1, pt2, pen);
            }
        }

        /// <summary>
        /// Slash ending: a straight segment through the line end, tilted 65 degrees from the line
        /// direction, one figure size to each side.
        /// </summary>
        class SlashRenderer : LineEndingRenderer
        {
            public override void Draw(C1.Xaml.Document.Util.C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style, Color fillColor, ref PathEx clipPath)
            {
                float finalAngle = (float)Math.Atan2(end.Y - start.Y, end.X - start.X);
                float figureSize = LineEndingRenderer.GetFigureSize(pen.Width);

                var matrix = Matrix3x2.CreateRotation(-LineEndingRenderer.c_SlashAngle + finalAngle);
                var pt1 = matrix.Transform(figureSize, 0);
                pt1.X += start.X;
                pt1.Y += start.Y;
                // Adding pi to the first angle gives the point opposite pt1, so the two points and
                // the line end lie on one straight line.
                matrix = Matrix3x2.CreateRotation((float)(Math.PI - LineEndingRenderer.c_SlashAngle) + finalAngle);
                var pt2 = matrix.Transform(figureSize, 0);
                pt2.X += start.X;
                pt2.Y += start.Y;
                g.DrawLine(pt1, pt2, pen);
            }
        }
    }
}
