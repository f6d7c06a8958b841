/*
 * Draws PDF form-field widgets, stamps and annotation lines onto a C1Graphics surface as extension
 * methods. Most widget methods work in the same order. They fill the background, take the inner
 * rectangle from the Border when there is one, lay out text through InitTextLayout, and draw the
 * text. They draw the border last, so it sits on top of everything else. The overloads that take a
 * font, size and colour pack those into a C1TextFormat2 and forward to the format-based version.
 * DrawPdfLine draws each line ending through a LineEndingRenderer chosen by style. Filled endings
 * add their shapes to a shared clip path, so the line stroke is not painted over them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.AcroForms;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Text;
using System.Numerics;
using Font = GrapeCity.Documents.Text.Font;
using Pen = GrapeCity.Documents.Drawing.Pen;

namespace GrapeCity.Documents.Pdf.Util
{
    /// <summary>
    /// Static holder for the drawing helpers, their shared font defaults, and the nested
    /// line-ending renderers.
    /// </summary>
    static class GcGraphicsExt
    {
        /// <summary>
        /// Fallback size in points: InitTextLayout uses it when a non-positive size cannot be
        /// auto-fitted, and DrawStamp uses it for the details line.
        /// </summary>
        internal const float c_DefFontSize = 8f;
        /// <summary>
        /// Font substituted whenever a text format or call arrives with a null font, except in
        /// DrawCheckBox, which substitutes ZapfDingbats instead.
        /// </summary>
        internal static readonly IC1FontFaceProvider c_DefFont = StandardFonts.Helvetica;

        /// <summary>
        /// Wraps the surface's own path object in a PathEx; callers own the result, and the drawing
        /// code here disposes it through using blocks or at the end of DrawPdfLine.
        /// </summary>
        internal static PathEx CreatePath(C1Graphics g)
        {
            return new PathEx(g.CreatePath());
        }

        /// <summary>
        /// Draws word-wrapped, top-aligned text inside bounds. Both box dimensions are passed, so a
        /// fontSize of zero or less turns on auto-fit instead of falling back to 8.
        /// </summary>
        internal static void DrawText(this C1Graphics g, string text, RectangleF bounds, VariableTextJustification justification, Font font, float fontSize, Color foreColor)
        {
            C1TextLayout textLayout = g.TextLayout;
            InitTextLayout(textLayout, bounds.Width, bounds.Height, font, fontSize, foreColor, text, true,
                GetTextAlignment(justification), AlignVertEnum.Top, true);
            g.DrawTextLayout(textLayout, bounds.Location);
        }

        /// <summary>
        /// Any justification other than Centered or RightJustified, including LeftJustified, maps
        /// to Near.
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
        /// Prepares a text layout and leaves it measured, so callers can read Width and Height or
        /// draw it at once. Size rule: if fontSize is zero or less, zero is allowed and both limits
        /// are given, the layout auto-fits. Otherwise any non-positive size becomes 8. For example,
        /// fontSize 0 with maxWidth null gives fixed 8pt text.
        /// </summary>
        internal static void InitTextLayout(C1TextLayout textLayout, float? maxWidth, float? maxHeight,
            IC1FontFaceProvider font, float fontSize, Color foreColor, string text, bool allowZeroFontSize,
            AlignHorzEnum textAlignment, AlignVertEnum paragraphAlignment, bool wordWrap = false)
        {
            // Reset runs before any setting, so the values below apply to a fresh layout rather
            // than one shaped by an earlier drawing call on the same surface.
            textLayout.Reset();
            textLayout.WordWrap = wordWrap;
            textLayout.MaxWidth = maxWidth;
            textLayout.MaxHeight = maxHeight;
            textLayout.TextAlign = textAlignment;
            textLayout.LinesAlign = paragraphAlignment;
            C1TextFormat2 tf = new C1TextFormat2();
            // A null font falls back to the Helvetica default.
            tf.Font = font == null ? c_DefFont : font;
            tf.ForeColor = foreColor.ToC1Color();
            // Auto-fit needs a box to fit into, so it is chosen only when both maximum dimensions
            // are known.
            if (fontSize <= 0 && allowZeroFontSize && maxWidth != null && maxHeight != null)
            {
                // The format gets a size of 1 and the fit mode is set to AutoFontSize for this
                // text.
                tf.FontSize = 1f;
                textLayout.TextFitMode = TextFitMode.AutoFontSize;
            }
            else
            {
                tf.FontSize = fontSize;
                // A negative or zero size that cannot be auto-fitted is replaced by the 8pt
                // default.
                if (tf.FontSize <= 0)
                    tf.FontSize = c_DefFontSize;
                textLayout.TextFitMode = TextFitMode.None;
            }
            // MeasureLayout must follow AddText; DrawPushButton reads Width and Height right after
            // this call returns.
            textLayout.AddText(text, tf);
            textLayout.MeasureLayout();
        }

        /// <summary>
        /// Same as the overload above, but it takes a ready text format. In the auto-fit branch the
        /// format's own non-positive size is left as it is, instead of being set to 1.
        /// </summary>
        internal static void InitTextLayout(C1TextLayout textLayout, float? maxWidth, float? maxHeight,
            C1TextFormat2 tf, string text, bool allowZeroFontSize, AlignHorzEnum textAlignment,
            AlignVertEnum paragraphAlignment, bool wordWrap = false)
        {
            textLayout.Reset();
            textLayout.WordWrap = wordWrap;
            textLayout.MaxWidth = maxWidth;
            textLayout.MaxHeight = maxHeight;
            textLayout.TextAlign = textAlignment;
            textLayout.LinesAlign = paragraphAlignment;
            // The format is copied first, so filling in the default font or size never changes the
            // caller's object. The DrawComboBox and DrawListBox overloads pass their format
            // objects in here.
            tf = new C1TextFormat2(tf);
            if (tf.Font == null)
                tf.Font = c_DefFont;
            if (tf.FontSize <= 0 && allowZeroFontSize && maxWidth != null && maxHeight != null)
            {
                textLayout.TextFitMode = TextFitMode.AutoFontSize;
            }
            else
            {
                if (tf.FontSize <= 0)
                    tf.FontSize = c_DefFontSize;
                textLayout.TextFitMode = TextFitMode.None;
            }
            textLayout.AddText(text, tf);
            textLayout.MeasureLayout();
        }

        /// <summary>
        /// Draws a stamp: a tinted fill, a centred italic caption, an optional smaller and darker
        /// details line, then an optional border. Text is always auto-fitted into the box.
        /// </summary>
        internal static void DrawStamp(this C1Graphics graphics, RectangleF bounds, string caption, string details,
            Font font, float fontSize, Color color, float borderWidth)
        {
            graphics.FillRectangle(bounds, color.GetTintColor(0.8f));
            var rc = bounds;
            // The text box is inset by 3 plus the border width on each side; for example, bounds
            // of 100x40 with borderWidth 2 leave a 90x30 text area.
            rc.Inflate(-(3 + borderWidth), -(3 + borderWidth));
            C1TextLayout textLayout = graphics.TextLayout;
            textLayout.Reset();
            textLayout.LinesAlign = AlignVertEnum.Center;
            textLayout.TextAlign = AlignHorzEnum.Center;
            textLayout.WordWrap = false;
            var tf = new C1TextFormat2()
            {
                Font = font,
                ForeColor = color.ToC1Color(),
                FontSize = fontSize,
                FontStyle = C1FontStyle.Italic
            };
            textLayout.AddText(caption, tf);
            // The details line is added only when it has text, so a stamp without details is a
            // single centred caption.
            if (!string.IsNullOrEmpty(details))
            {
                var tfDetails = new C1TextFormat2(tf)
                {
                    ForeColor = color.GetDarkColor(0.4f).ToC1Color(),
                    FontSize = c_DefFontSize
                };
                // The line break uses the caption's format, and only the details text itself uses
                // the darker colour and 8pt size.
                textLayout.AddText("\r\n", tf);
                textLayout.AddText(details, tfDetails);
            }
            textLayout.MaxWidth = rc.Width;
            textLayout.MaxHeight = rc.Height;
            textLayout.TextFitMode = TextFitMode.AutoFontSize;
            textLayout.MeasureLayout();
            graphics.DrawTextLayout(textLayout, rc.Location);
            // The border is drawn after the text. Its rectangle is inset by half the border width,
            // so a stroke centred on that edge stays within bounds; width 2 gives a 1-unit inset.
            if (borderWidth > 0)
            {
                var rcBorder = RectangleF.Inflate(bounds, -borderWidth / 2, -borderWidth / 2);
                graphics.DrawRectangle(rcBorder, color, borderWidth);
            }
        }

        /// <summary>
        /// Forwards every argument unchanged to page.Draw, so pages can be drawn with the same
        /// extension-method style as the widgets.
        /// </summary>
        public static void DrawPdfPage(this C1Graphics g, Page page, RectangleF bounds, bool drawAnnotations = true,
                                       bool drawFormFields = true, RenderingCache renderingCache = null, bool print = false,
                                       bool ignoreErrors = true)
        {
            page.Draw(g, bounds, drawAnnotations, drawFormFields, renderingCache, print, ignoreErrors);
        }

        /// <summary>
        /// Draws a check box or radio button. The mark is drawn only when value is true, centred in
        /// the inner rectangle and auto-fitted when fontSize is zero or less. A null or empty
        /// checkMark becomes a tick character.
        /// </summary>
        public static void DrawCheckBox(this C1Graphics g, RectangleF bounds, bool value, IC1FontFaceProvider font,
            float fontSize, Color foreColor, Color backColor, Border border, string checkMark = null)
        {
            if (string.IsNullOrEmpty(checkMark))
                checkMark = "✓";

            // Only this exact dot character selects the round shape, for both the fill and the
            // border; every other mark gets a rectangle.
            if (checkMark == "●")
                g.FillEllipse(bounds, backColor);
            else
                g.FillRectangle(bounds, backColor);

            if (value)
            {
                RectangleF captionRect = border == null ? bounds : border.GetInnerRect(g, bounds);
                // A null font here becomes ZapfDingbats rather than the Helvetica default that
                // InitTextLayout would otherwise apply.
                if (font == null)
                    font = StandardFonts.ZapfDingbats;
                C1TextLayout textLayout = g.TextLayout;
                InitTextLayout(textLayout, captionRect.Width, captionRect.Height, font, fontSize, foreColor, checkMark,
                    true, AlignHorzEnum.Center, AlignVertEnum.Center);
                g.DrawTextLayout(textLayout, captionRect.Location);
            }

            if (border != null)
            {
                if (checkMark == "●")
                {
                    border.DrawCircle(g, bounds);
                }
                else
                {
                    border.Draw(g, bounds);
                }
            }
        }

        /// <summary>
        /// Draws a closed combo box showing one text, left-aligned and vertically centred in the
        /// inner rectangle without wrapping, and auto-fitted when the format's size is zero or
        /// less. Required fields get a red border; otherwise null is passed as the border colour.
        /// </summary>
        public static void DrawComboBox(this C1Graphics g, RectangleF bounds, string fieldText,
            C1TextFormat2 textFormat, Color backColor, Border border, bool required)
        {
            g.FillRectangle(bounds, backColor);

            if (!string.IsNullOrEmpty(fieldText))
            {
                RectangleF rc = border == null ? bounds : border.GetInnerRect(g, bounds);
                // This overload lays out its text on a layout newly created from the surface,
                // rather than the one obtained from g.TextLayout.
                var textLayout = g.CreateTextLayout();
                InitTextLayout(textLayout, rc.Width, rc.Height, textFormat, fieldText, true,
                    AlignHorzEnum.Near, AlignVertEnum.Center);
                g.DrawTextLayout(textLayout, rc.Location);
            }

            if (border != null)
            {
                border.Draw(g, bounds, required ? Color.Red : (Color?)null);
            }
        }

        /// <summary>
        /// Packs font, size and colour into a text format and forwards to the format-based
        /// overload.
        /// </summary>
        public static void DrawComboBox(this C1Graphics g, RectangleF bounds, string fieldText,
            Font font, float fontSize, Color foreColor, Color backColor, Border border, bool required)
        {
            var textFormat = new C1TextFormat2() { Font = font, FontSize = fontSize, ForeColor = foreColor.ToC1Color() };
            DrawComboBox(g, bounds, fieldText, textFormat, backColor, border, required);
        }

        /// <summary>
        /// Picks the text to show from items. An empty or null list, or a selectedIndex outside
        /// 0..Count-1, leaves fieldText null, so only the background and border are drawn.
        /// </summary>
        public static void DrawComboBox(this C1Graphics g, RectangleF bounds, IList<ChoiceFieldItem> items, int selectedIndex,
            C1TextFormat2 textFormat, Color backColor, Border border, bool required)
        {
            string fieldText = null;
            if (items != null && items.Count > 0)
            {
                if (selectedIndex >= 0 && selectedIndex < items.Count)
                {
                    fieldText = items[selectedIndex].Text;
                }
                else
                {
                    fieldText = null;
                }
            }
            DrawComboBox(g, bounds, fieldText, textFormat, backColor, border, required);
        }

        /// <summary>
        /// Packs font, size and colour into a text format and forwards to the item-list overload.
        /// </summary>
        public static void DrawComboBox(this C1Graphics g, RectangleF bounds, IList<ChoiceFieldItem> items, int selectedIndex,
            Font font, float fontSize, Color foreColor, Color backColor, Border border, bool required)
        {
            var textFormat = new C1TextFormat2() { Font = font, FontSize = fontSize, ForeColor = foreColor.ToC1Color() };
            DrawComboBox(g, bounds, items, selectedIndex, textFormat, backColor, border, required);
        }

        /// <summary>
        /// Draws a comb field: the inner width is split into maxLen equal cells, with one character
        /// centred in each cell and divider lines between cells. For example, an inner width of 100
        /// with maxLen 5 gives cells 20 wide. Characters past maxLen are not drawn.
        /// </summary>
        public static void DrawCombTextBox(this C1Graphics g, RectangleF bounds, string text, int maxLen,
            C1TextFormat2 textFormat, Color backColor, Border border, VariableTextJustification justification, bool required)
        {
            g.FillRectangle(bounds, backColor);

            var rc = border == null ? bounds : border.GetInnerRect(g, bounds);
            float w = rc.Width / maxLen;

            if (!string.IsNullOrEmpty(text))
            {
                C1TextLayout textLayout = g.TextLayout;
                textLayout.Reset();
                textLayout.WordWrap = false;
                var tf = new C1TextFormat2(textFormat);
                if (tf.Font == null)
                    tf.Font = c_DefFont;
                textLayout.LinesAlign = AlignVertEnum.Center;
                textLayout.TextAlign = AlignHorzEnum.Center;
                // A non-positive size turns on auto-fit for every character, each within its own
                // cell. Unlike InitTextLayout, this method never replaces that size with 8.
                if (textFormat.FontSize <= 0)
                {
                    textLayout.TextFitMode = TextFitMode.AutoFontSize;
                }
                else
                {
                    textLayout.TextFitMode = TextFitMode.None;
                }
                // Each character is limited to one cell's width and the full inner height.
                textLayout.MaxWidth = w;
                textLayout.MaxHeight = rc.Height;

                float x = rc.X;

                // Justification only shifts the starting cell when the text is shorter than the
                // comb. A text that fills the comb starts at the left edge.
                if (maxLen > text.Length)
                {
                    switch (justification)
                    {
                        case VariableTextJustification.Centered:
                            // Integer division picks the offset. With maxLen 5 and 2 characters,
                            // (5-2)/2 is 1, so drawing starts one cell (20 units) in and the spare
                            // cell falls on the right. RightJustified would start 3 cells (60
                            // units) in.
                            x += w * ((maxLen - text.Length) / 2);
                            break;
                        case VariableTextJustification.RightJustified:
                            x += w * (maxLen - text.Length);
                            break;
                    }
                }

                for (int i = 0; i < maxLen && i < text.Length; i++)
                {
                    // Clear, not Reset, runs for each character, so the wrap, alignment, fit mode
                    // and limits set above stay in force while only the text is replaced.
                    textLayout.Clear();
                    textLayout.AddText(new string(text[i], 1), tf);
                    textLayout.MeasureLayout();
                    g.DrawTextLayout(textLayout, new PointF(x, rc.Y));
                    x += w;
                }
            }

            if (border != null)
            {
                Color? borderColor = required ? Color.Red : (Color?)null;
                // The maxLen-1 dividers sit at whole-cell offsets from the inner left edge. With 5
                // cells of 20 they fall at 20, 40, 60 and 80, and each runs the full height of
                // bounds.
                float x = rc.X + w;
                for (int i = 0; i < maxLen - 1; i++)
                {
                    border.DrawRightSide(g, x, bounds.Y, bounds.Height, borderColor);
                    x += w;
                }

                // The outer border is drawn after the dividers, with the same red-when-required
                // colour.
                border.Draw(g, bounds, borderColor);
            }
        }

        public static void DrawCombTextBox(this C1Graphics g, RectangleF bounds, string text, int maxLen,
            Font font, float fontSize, Color foreColor, Color backColor, Border border, VariableTextJustification justification, bool required)
        {
            var textFormat = new C1TextFormat2() { Font = font, FontSize = fontSize, ForeColor = foreColor.ToC1Color() };
            DrawCombTextBox(g, bounds, text, maxLen, textFormat, backColor, border, justification, required);
        }

        /// <summary>
        /// Draws a list box from topIndex downward, highlighting the item indices listed in si.
        /// Rows stack by their measured height, and a row is drawn only if it starts above the
        /// bottom of the text area. A font size of zero or less is replaced by one size that lets
        /// the widest visible item fit the width.
        /// </summary>
        public static void DrawListBox(this C1Graphics g, RectangleF bounds, IList<ChoiceFieldItem> items, int[] si, int topIndex,
            C1TextFormat2 textFormat, Color backColor, Border border, bool required)
        {
            g.FillRectangle(bounds, backColor);

            if (items != null && items.Count > 0)
            {
                RectangleF rc = border == null ? bounds : border.GetInnerRect(g, bounds);
                // The text area is moved 1 unit right of the inner edge, while selection
                // highlights still span the full inner width.
                RectangleF rc2 = new RectangleF(rc.X + 1, rc.Y, rc.Width - 1, rc.Height);
                // topIndex is clamped to 0..Count-1; with 4 items, -3 becomes 0 and 10 becomes 3.
                int ti = Math.Min(items.Count - 1, Math.Max(0, topIndex));
                List<string> texts = new List<string>();

                for (int i = ti; i < items.Count; i++)
                {
                    ChoiceFieldItem item = items[i];
                    // An empty item text is replaced by a space, so that item still gets text to
                    // lay out and keeps its place as a row.
                    texts.Add(string.IsNullOrEmpty(item.Text) ? " " : item.Text);
                }

                C1TextLayout textLayout = g.TextLayout;
                textLayout.Reset();
                textLayout.WordWrap = false;
                var tf = new C1TextFormat2(textFormat);
                if (tf.Font == null)
                    tf.Font = c_DefFont;
                textLayout.LinesAlign = AlignVertEnum.Top;
                textLayout.TextAlign = AlignHorzEnum.Near;
                textLayout.MaxWidth = rc2.Width;
                // Height is unlimited because rows are stacked by hand below and stop at the
                // bottom edge.
                textLayout.MaxHeight = null;
                // This tests the caller's format; tf is a copy whose size is replaced here. Each
                // item is measured at 12pt, and the smallest ratio of available width to item
                // width scales that size. For example, an area 80 wide and a widest item of 160 at
                // 12pt give a scale of 0.5, so 6pt.
                if (textFormat.FontSize <= 0)
                {
                    tf.FontSize = 12f;
                    float textScale = 1f;
                    for (int i = 0; i < texts.Count; i++)
                    {
                        textLayout.Clear();
                        textLayout.AddText(texts[i], tf);
                        textLayout.MeasureLayout();
                        float w = (float) textLayout.Width;
                        if (w > rc2.Width)
                        {
                            textScale = Math.Min(textScale, rc2.Width / w);
                        }
                    }
                    tf.FontSize = 12f * textScale;
                }

                float y = rc.Y;

                for (int i = ti; i < items.Count && y < rc2.Bottom; i++)
                {
                    // texts starts at the clamped top index, so it is read with the offset i - ti.
                    string text = texts[i - ti];
                    // si holds absolute item indices, not positions relative to the first visible
                    // row. Each row runs a linear search through it.
                    bool selected = si != null && si.Contains(i);

                    textLayout.Clear();
                    textLayout.AddText(text, tf);
                    textLayout.MeasureLayout();
                    float th = (float) textLayout.Height;

                    // The highlight is filled before the text is drawn, so the text stays on top
                    // of it.
                    if (selected)
                    {
                        var rcBoundkg = new RectangleF(rc.X, y, rc.Width, th);
                        g.FillRectangle(rcBoundkg, Color.FromArgb(153, 193, 218));
                    }

                    g.DrawTextLayout(textLayout, new PointF(rc2.X, y));

                    y += th;
                }
            }

            if (border != null)
            {
                border.Draw(g, bounds, required ? Color.Red : (Color?)null);
            }
        }

        /// <summary>
        /// Packs font, size and colour into a text format and forwards to the format-based list box
        /// overload.
        /// </summary>
        public static void DrawListBox(this C1Graphics g, RectangleF bounds, IList<ChoiceFieldItem> items, int[] si, int topIndex,
            Font font, float fontSize, Color foreColor, Color backColor, Border border, bool required)
        {
            var textFormat = new C1TextFormat2() { Font = font, FontSize = fontSize, ForeColor = foreColor.ToC1Color() };
            DrawListBox(g, bounds, items, si, topIndex, textFormat, backColor, border, required);
        }


        /// <summary>
        /// Packs font, size and colour into a text format and forwards to the format-based push
        /// button overload.
        /// </summary>
        public static void DrawPushButton(this C1Graphics g, RectangleF bounds, string caption, object image,
            Font font, float fontSize, Color foreColor, Color backColor,
            ImageScale imageScale, CaptionImageRelation captionImageRelation, Border border)
        {
            var textFormat = new C1TextFormat2() { Font = font, FontSize = fontSize, ForeColor = foreColor.ToC1Color() };
            DrawPushButton(g, bounds, caption, image, textFormat, backColor, imageScale, captionImageRelation, border);
        }

        /// <summary>
        /// Draws a push button with a caption, an image, or both, placed according to
        /// captionImageRelation. The image area is the full bounds when imageScale is null or
        /// ignores the border, and the inner rectangle otherwise. The border is drawn last, over
        /// both the caption and the image.
        /// </summary>
        public static void DrawPushButton(this C1Graphics g, RectangleF bounds, string caption, object image,
            C1TextFormat2 textFormat, Color backColor,
            ImageScale imageScale, CaptionImageRelation captionImageRelation, Border border)
        {
            g.FillRectangle(bounds, backColor);

            RectangleF captionRect = border == null ? bounds : border.GetInnerRect(g, bounds);
            RectangleF imageRect = imageScale == null || imageScale.IgnoreBorder ? bounds : captionRect;

            // Local helper shared by the branches below. It reads imageRect when called, so the
            // layout cases can shrink that rectangle before calling it. A missing imageScale
            // becomes a default ImageScale.
            void drawImage()
            {
                g.DrawImage(image, imageRect, imageScale ?? new ImageScale());
            }

            // The branches are tested in order: CaptionOnly or a missing image wins first, then
            // ImageOnly or an empty caption. A button with no image therefore always takes this
            // caption-only path.
            if (captionImageRelation == CaptionImageRelation.CaptionOnly || image == null)
            {
                if (!string.IsNullOrEmpty(caption))
                {
                    C1TextLayout textLayout = g.TextLayout;
                    InitTextLayout(textLayout, captionRect.Width, captionRect.Height, textFormat, caption, true,
                        AlignHorzEnum.Center, AlignVertEnum.Center);
                    g.DrawTextLayout(textLayout, captionRect.Location);
                }
            }
            else if (captionImageRelation == CaptionImageRelation.ImageOnly || string.IsNullOrEmpty(caption))
            {
                if (image != null)
                {
                    drawImage();
                }
            }
            else if (captionImageRelation == CaptionImageRelation.CaptionOverlaid)
            {
                // For the overlaid case, the image goes down first and the centred caption is
                // drawn on top of it.
                drawImage();
                C1TextLayout textLayout = g.TextLayout;
                InitTextLayout(textLayout, captionRect.Width, captionRect.Height, textFormat, caption, true,
                    AlignHorzEnum.Center, AlignVertEnum.Center);
                g.DrawTextLayout(textLayout, captionRect.Location);
            }
            else
            {
                C1TextLayout textLayout = g.TextLayout;
                // Measures the caption with no limits so that w and h are its natural size. Zero
                // is not allowed, so a non-positive size becomes 8pt.
                InitTextLayout(textLayout, null, null, textFormat, caption, false, AlignHorzEnum.Near, AlignVertEnum.Top);

                float w = (float)textLayout.Width;
                float h = (float)textLayout.Height;
                RectangleF rcCaption = new RectangleF(0, 0, w, h);

                switch (captionImageRelation)
                {
                    // The caption sits 2 units below the top, and the image takes the space under
                    // it. For example, with captionRect.Y 10, h 12 and an image area at Y 10 of
                    // height 50, the caption ends at 24 and the image becomes Y 24 with height 36.
                    case CaptionImageRelation.CaptionAboveIcon:
                        rcCaption.Y = captionRect.Y + 2;
                        rcCaption.X = captionRect.X + (captionRect.Width - w) / 2;
                        imageRect.Height -= rcCaption.Bottom - imageRect.Y;
                        imageRect.Y = rcCaption.Bottom;
                        break;
                    // The caption sits 2 units in from the left, vertically centred, and the image
                    // area starts at the caption's right edge, losing the width it covers.
                    case CaptionImageRelation.CaptionAtLeft:
                        rcCaption.Y = captionRect.Y + (captionRect.Height - h) / 2;
                        rcCaption.X = captionRect.X + 2;
                        imageRect.Width -= rcCaption.Right - imageRect.X;
                        imageRect.X = rcCaption.Right;
                        break;
                    // The caption sits 2 units in from the right; the image keeps its left edge,
                    // and its width now ends where the caption starts.
                    case CaptionImageRelation.CaptionAtRight:
                        rcCaption.Y = captionRect.Y + (captionRect.Height - h) / 2;
                        rcCaption.X = captionRect.Right - 2 - w;
                        imageRect.Width = rcCaption.Left - imageRect.X;
                        break;
                    // The caption sits 2 units above the bottom; the image keeps its top, and its
                    // height now ends where the caption starts.
                    case CaptionImageRelation.CaptionBelowIcon:
                        rcCaption.Y = captionRect.Bottom - 2 - h;
                        rcCaption.X = captionRect.X + (captionRect.Width - w) / 2;
                        imageRect.Height = rcCaption.Top - imageRect.Y;
                        break;
                }
                // The image is drawn before the caption, so where they overlap the caption stays
                // visible.
                drawImage();
                g.DrawTextLayout(textLayout, rcCaption.Location);
            }

            if (border != null) border.Draw(g, bounds);
        }

        /// <summary>
        /// Draws a GcBitmap or a FormXObject into bounds according to imageScale's mode, proportion
        /// and position. Any other object, or bounds with no area, draws nothing. imageScale must
        /// be non-null here, because its members are read without a check.
        /// </summary>
        public static void DrawImage(this C1Graphics g, object image, RectangleF bounds, ImageScale imageScale)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;

            SizeF sizeImage;
            FormXObject form = null;
            GcBitmap bitmap = image as GcBitmap;
            if (bitmap != null)
            {
                sizeImage = g.GetImageSize(bitmap);
            }
            else
            {
                form = image as FormXObject;
                if (form != null)
                {
                    // Form bounds are in points and are converted to device units with
                    // Resolution/72; for example, a form 144 points wide at a resolution of 96
                    // counts as 192 wide.
                    sizeImage = new SizeF(form.Bounds.Width * g.Resolution / 72, form.Bounds.Height * g.Resolution / 72);
                }
                else
                {
                    return;
                }
            }

            // Always scales each axis to fill bounds, Smaller scales only an axis where the image
            // is smaller than the bounds, and Bigger scales only an axis where it is larger.
            // Otherwise the factor stays 1.
            float sx = 1;
            if (imageScale.Mode == ImageScaleMode.Always ||
                (sizeImage.Width < bounds.Width && imageScale.Mode == ImageScaleMode.Smaller) ||
                (sizeImage.Width > bounds.Width && imageScale.Mode == ImageScaleMode.Bigger))
            {
                sx = bounds.Width / sizeImage.Width;
            }
            float sy = 1;
            if (imageScale.Mode == ImageScaleMode.Always ||
                (sizeImage.Height < bounds.Height && imageScale.Mode == ImageScaleMode.Smaller) ||
                (sizeImage.Height > bounds.Height && imageScale.Mode == ImageScaleMode.Bigger))
            {
                sy = bounds.Height / sizeImage.Height;
            }
            SizeF sizeImage2;
            // Proportional mode uses the smaller factor on both axes. For example, a 200x100 image
            // in 100x80 bounds under Always gives 0.5 and 0.8, so the result is 100x50.
            if (imageScale.Proportional)
            {
                float minS = Math.Min(sx, sy);
                sizeImage2 = new SizeF(sizeImage.Width * minS, sizeImage.Height * minS);
            }
            else
            {
                sizeImage2 = new SizeF(sizeImage.Width * sx, sizeImage.Height * sy);
            }

            // Position holds fractions of the bounds. X is measured from the left and Y from the
            // bottom upward, and the image is centred on the resulting point.
            PointF pt = new PointF(
                bounds.X + imageScale.Position.X * bounds.Width,
                bounds.Bottom - imageScale.Position.Y * bounds.Height);

            RectangleF rcImage = new RectangleF(pt.X - sizeImage2.Width / 2, pt.Y - sizeImage2.Height / 2,
                sizeImage2.Width, sizeImage2.Height);

            // The image is pushed back inside bounds. Top runs after bottom and left after right,
            // so an image larger than bounds ends up aligned to the top-left.
            if (rcImage.Bottom > bounds.Bottom)
                rcImage.Offset(0, bounds.Bottom - rcImage.Bottom);
            if (rcImage.Top < bounds.Top)
                rcImage.Offset(0, bounds.Top - rcImage.Top);
            if (rcImage.Right > bounds.Right)
                rcImage.Offset(bounds.Right - rcImage.Right, 0);
            if (rcImage.Left < bounds.Left)
                rcImage.Offset(bounds.Left - rcImage.Left, 0);

            if (bitmap != null)
            {
                g.DrawImage(bitmap, rcImage, bounds, ImageAlign.StretchImage);
            }
            else if (form != null)
            {
                // Maps form space onto rcImage with Y flipped. The Y scale is negative and the Y
                // offset is rcImage.Y plus rcImage.Height, because form height times rcImage
                // height over form height is rcImage height. Form y=0 therefore lands on the
                // image's bottom edge and y=height on its top edge.
                var m = new Matrix3x2(rcImage.Width / form.Bounds.Width, 0, 0, -rcImage.Height / form.Bounds.Height,
                    rcImage.X, rcImage.Y + form.Bounds.Height * rcImage.Height / form.Bounds.Height);
                form.Draw(g, new RectangleF(0, 0, form.Bounds.Width, form.Bounds.Height), m, null, null,
                    ContentStreamErrorHandlingMode.Stop);
            }
        }

        /// <summary>
        /// Draws an unsigned signature field: the background, the Strings.ClickToSign text centred
        /// in bounds inset by 3 on every side, then the optional border. The text is auto-fitted
        /// when the format's size is zero or less.
        /// </summary>
        public static void DrawUnsignedSignature(this C1Graphics g, RectangleF bounds, C1TextFormat2 textFormat, Color backColor, Border border)
        {
            g.FillRectangle(bounds, backColor);

            // This box uses a fixed 3-unit inset rather than the Border's inner rectangle.
            RectangleF rc = bounds;
            rc.Inflate(-3, -3);

            C1TextLayout textLayout = g.TextLayout;
            InitTextLayout(textLayout, rc.Width, rc.Height, textFormat, Strings.ClickToSign, true,
                AlignHorzEnum.Center, AlignVertEnum.Center);
            g.DrawTextLayout(textLayout, rc.Location);

            if (border != null)
                border.Draw(g, bounds);
        }

        /// <summary>
        /// Packs font, size and colour into a text format and forwards to the format-based
        /// signature overload.
        /// </summary>
        public static void DrawUnsignedSignature(this C1Graphics g, RectangleF bounds, Font font, float fontSize, Color foreColor,
            Color backColor, Border border)
        {
            var textFormat = new C1TextFormat2() { Font = font, FontSize = fontSize, ForeColor = foreColor.ToC1Color() };
            DrawUnsignedSignature(g, bounds, textFormat, backColor, border);
        }

        /// <summary>
        /// Draws a text field. Multi-line text wraps from the top; single-line text stays on one
        /// line and is vertically centred. Justification sets the horizontal alignment in both
        /// cases.
        /// </summary>
        public static void DrawTextBox(this C1Graphics g, RectangleF bounds, string text, bool multiLine,
            C1TextFormat2 textFormat, Color backColor, Border border, VariableTextJustification justification, bool required)
        {
            g.FillRectangle(bounds, backColor);

            if (!string.IsNullOrEmpty(text))
            {
                RectangleF rc = border == null ? bounds : border.GetInnerRect(g, bounds);
                AlignHorzEnum alignment = GetTextAlignment(justification);

                C1TextLayout textLayout = g.TextLayout;
                if (multiLine)
                {
                    // Zero is not allowed for multi-line text, so a non-positive size becomes 8pt
                    // instead of auto-fitting. Only the single-line path below can auto-fit.
                    InitTextLayout(textLayout, rc.Width, rc.Height, textFormat, text, false, alignment, AlignVertEnum.Top, true);
                }
                else
                {
                    InitTextLayout(textLayout, rc.Width, rc.Height, textFormat, text, true, alignment, AlignVertEnum.Center);
                }

                g.DrawTextLayout(textLayout, rc.Location);
            }

            if (border != null)
            {
                border.Draw(g, bounds, required ? Color.Red : (Color?)null);
            }
        }

        /// <summary>
        /// Packs font, size and colour into a text format and forwards to the format-based text box
        /// overload.
        /// </summary>
        public static void DrawTextBox(this C1Graphics g, RectangleF bounds, string text, bool multiLine,
            Font font, float fontSize, Color foreColor, Color backColor, Border border, VariableTextJustification justification, bool required)
        {
            var textFormat = new C1TextFormat2() { Font = font, FontSize = fontSize, ForeColor = foreColor.ToC1Color() };
            DrawTextBox(g, bounds, text, multiLine, textFormat, backColor, border, justification, required);
        }

        /// <summary>
        /// Fills the background, draws the rich text, then draws the border, in red when the field
        /// is required.
        /// </summary>
        internal static void DrawRichTextBox(this C1Graphics g, RectangleF bounds, string richText, string styleString,
            Color backColor, Border border, bool required)
        {
            g.FillRectangle(bounds, backColor);

            DrawRichText(g, bounds, richText, styleString);

            if (border != null)
            {
                border.Draw(g, bounds, required ? Color.Red : (Color?)null);
            }
        }

        /// <summary>
        /// Reduces the rich text to plain text and draws it left-justified in black with
        /// FieldWriter's default font. Size 0 means it is auto-fitted into bounds. Nothing is drawn
        /// when the plain text is empty.
        /// </summary>
        internal static void DrawRichText(this C1Graphics g, RectangleF bounds, string richText, string styleString)
        {
            string plainText = richText.GetPlainText();
            if (string.IsNullOrEmpty(plainText))
                return;

            DrawText(g, plainText, bounds,
                VariableTextJustification.LeftJustified,
                FieldWriter.c_DefFont,
                0f,
                Color.Black);
        }

        /// <summary>
        /// Draws a polyline with optional endings at both ends. The first ending sits at points[0]
        /// and faces points[1], and the last sits at the final point and faces the one before it,
        /// so points needs at least two entries. Endings are drawn before the line.
        /// </summary>
        public static void DrawPdfLine(this C1Graphics g, PointF[] points, float lineWidth, Color lineColor, float[] lineDashPattern,
            LineEndingStyle lineStartStyle, LineEndingStyle lineEndStyle, Color lineEndingsFillColor)
        {
            PathEx clipPath = null;
            Pen pen = new Pen(lineColor, lineWidth) { DashPattern = lineDashPattern };

            var rendererStart = LineEndingRenderer.GetRenderer(lineStartStyle);
            if (rendererStart != null)
                rendererStart.Draw(g, points[0], points[1], pen, lineStartStyle, lineEndingsFillColor, ref clipPath);

            var rendererEnd = LineEndingRenderer.GetRenderer(lineEndStyle);
            if (rendererEnd != null)
                rendererEnd.Draw(g, points[points.Length - 1], points[points.Length - 2], pen, lineEndStyle, lineEndingsFillColor, ref clipPath);

            IClipRegion clipRegion = null;

            // Filled endings left shapes in clipPath. An enclosing rectangle is added around them,
            // and even-odd filling makes the clip the rectangle minus those shapes, so the line
            // stroke is not painted over the filled endings.
            if (clipPath != null)
            {
                RectangleF rc = points.GetEnclosingRectangle();
                // The margin keeps the whole line and its endings inside the rectangle. For
                // lineWidth 2, the figure size is 12 and the margin is 12 + 4 = 16.
                float clipMargin = LineEndingRenderer.GetFigureSize(lineWidth) + lineWidth * 2;

                rc.Inflate(clipMargin, clipMargin);
                clipPath.AddRect(rc, FigureEnd.Closed);
                clipPath.SetFillMode(FillMode.Alternate);
                clipPath.Close();

                clipRegion = g.CreateClipRegion(clipPath);
                g.PushClip(clipRegion);
            }

            using (PathEx path = CreatePath(g))
            {
                path.BeginFigure(points[0]);
                for (int i = 1; i < points.Length; i++)
                {
                    path.AddLine(points[i]);
                }
                path.EndFigure(FigureEnd.Open);
                g.DrawPath(path, pen);
            }

            // The clip is popped and both the region and the path are disposed only when a clip
            // was pushed. With no filled endings, clipPath stayed null and there is nothing to
            // release.
            if (clipRegion != null)
            {
                g.PopClip(clipRegion);
                clipRegion.Dispose();
                if (clipPath != null)
                    clipPath.Dispose();
            }
        }

        /// <summary>
        /// Base for the line-ending shapes. Draw receives start as the endpoint that carries the
        /// figure and end as its neighbouring point, which gives the direction. Renderers that fill
        /// may add their shape to clipPath, creating it when it is null.
        /// </summary>
        internal abstract class LineEndingRenderer
        {
            /// <summary>
            /// The arrow tip is pulled back this many line widths from the endpoint.
            /// </summary>
            public const float c_ArrowOffset = 1f;
            /// <summary>
            /// Half-angle of the arrow head in radians, π/6 (30°), so the two barbs open 60° apart.
            /// </summary>
            public const float c_ArrowAngle = 0.5235988f;
            /// <summary>
            /// Angle in radians (about 65°) between the line direction and the slash stroke.
            /// </summary>
            public const float c_SlashAngle = 1.134464f;

            /// <summary>
            /// One shared instance per style; the renderers keep no fields, so a single instance
            /// can serve every call.
            /// </summary>
            private static Dictionary<LineEndingStyle, LineEndingRenderer> s_Renderers =
                new Dictionary<LineEndingStyle, LineEndingRenderer>()
                {
                    { LineEndingStyle.Circle, new CircleRenderer() },
                    { LineEndingStyle.Square, new SquareRenderer() },
                    { LineEndingStyle.Diamond, new DiamondRenderer() },
                    { LineEndingStyle.OpenArrow, new OpenArrowRenderer() },
                    { LineEndingStyle.ROpenArrow, new ROpenArrowRenderer() },
                    { LineEndingStyle.ClosedArrow, new ClosedArrowRenderer() },
                    { LineEndingStyle.RClosedArrow, new RClosedArrowRenderer() },
                    { LineEndingStyle.Butt, new ButtRenderer() },
                    { LineEndingStyle.Slash, new SlashRenderer() },
                };

            /// <summary>
            /// Styles missing from the table return null, which DrawPdfLine treats as having no
            /// ending.
            /// </summary>
            public static LineEndingRenderer GetRenderer(LineEndingStyle style)
            {
                LineEndingRenderer r;
                if (!s_Renderers.TryGetValue(style, out r))
                    r = null;
                return r;
            }


            public abstract void Draw(C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style, Color fillColor, ref PathEx clipPath);

            /// <summary>
            /// Moves point toward secondPoint by offset along the unit direction; from (0,0) toward
            /// (3,4) with offset 2, the length is 5 and the result is (1.2, 1.6).
            /// </summary>
            public static PointF OffsetPoint(PointF point, PointF secondPoint, float offset)
            {
                float x2 = secondPoint.X - point.X;
                float y2 = secondPoint.Y - point.Y;
                float len = (float) Math.Sqrt(x2 * x2 + y2 * y2);
                var pt = new PointF(point.X + offset * x2 / len, point.Y + offset * y2 / len);
                return pt;
            }

            /// <summary>
            /// The tip pt2 lies one line width in from lineStart along the line. The barbs pt1 and
            /// pt3 are figureSize from the tip, rotated by plus and minus arrowAngle from the
            /// direction into the line. For a line from (0,0) to (100,0) at width 1, the tip is
            /// (1,0) and the barbs are about (7.24, ±3.6).
            /// </summary>
            public static void GetArrowPoints(PointF lineStart, PointF lineEnd, float lineWidth, float arrowAngle,
                out PointF pt1, out PointF pt2, out PointF pt3)
            {
                pt2 = OffsetPoint(lineStart, lineEnd, c_ArrowOffset * lineWidth);

                float angle = (float)Math.Atan2(lineEnd.Y - lineStart.Y, lineEnd.X - lineStart.X);
                float figureSize = GetFigureSize(lineWidth);
                Matrix3x2 mtxRot = Matrix3x2.CreateRotation(arrowAngle + angle);
                pt1 = mtxRot.Transform(figureSize, 0);
                pt1.X += pt2.X; pt1.Y += pt2.Y;
                mtxRot = Matrix3x2.CreateRotation(-arrowAngle + angle);
                pt3 = mtxRot.Transform(figureSize, 0);
                pt3.X += pt2.X; pt3.Y += pt2.Y;
            }

            /// <summary>
            /// Reversed arrow: the tip sits exactly on lineStart, and adding π to the rotation
            /// turns the barbs outward, away from the line. The same example gives barbs at about
            /// (-6.24, ±3.6).
            /// </summary>
            public static void GetRArrowPoints(PointF lineStart, PointF lineEnd, float lineWidth, float arrowAngle,
                out PointF pt1, out PointF pt2, out PointF pt3)
            {
                pt2 = lineStart;

                float angle = (float)Math.Atan2(lineEnd.Y - lineStart.Y, lineEnd.X - lineStart.X);
                float figureSize = GetFigureSize(lineWidth);
                Matrix3x2 mtxRot = Matrix3x2.CreateRotation((float)Math.PI - arrowAngle + angle);
                pt1 = mtxRot.Transform(figureSize, 0);
                pt1.X += pt2.X; pt1.Y += pt2.Y;
                mtxRot = Matrix3x2.CreateRotation((float)Math.PI + arrowAngle + angle);
                pt3 = mtxRot.Transform(figureSize, 0);
                pt3.X += pt2.X; pt3.Y += pt2.Y;
            }

            /// <summary>
            /// Ending size scales with line width: 6 times the width above 1, and 7.2 times at 1 or
            /// below. Width 1 gives 7.2, width 3 gives 18, and width 0.5 gives 3.6.
            /// </summary>
            public static float GetFigureSize(float lineWidth)
            {
                if (lineWidth > 1f)
                    return 9 * lineWidth / 1.5f;
                return 9 * lineWidth / 1.25f;
            }
        }

        /// <summary>
        /// Draws a circle of diameter figureSize centred on the endpoint. It is filled only when
        /// fillColor is visible, and the outline is drawn after the fill.
        /// </summary>
        private class CircleRenderer : LineEndingRenderer
        {
            public override void Draw(C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style,
                Color fillColor, ref PathEx clipPath)
            {
                float figureSize = GetFigureSize(pen.Width);
                var rc = new RectangleF(start.X - figureSize / 2, start.Y - figureSize / 2, figureSize, figureSize);

                if (fillColor.IsVisible())
                {
                    g.FillEllipse(rc, fillColor);

                    if (clipPath == null)
                        clipPath = CreatePath(g);
                    // The clip shape is grown by half the pen width, so the clip also covers the
                    // outline stroke around the fill.
                    clipPath.AddEllipse(RectangleF.Inflate(rc, pen.Width / 2, pen.Width / 2), FigureEnd.Closed);
                }

                g.DrawEllipse(rc, pen);
            }
        }

        /// <summary>
        /// Draws a square of side figureSize centred on the endpoint, with the same fill, clip and
        /// outline order as the circle.
        /// </summary>
        private class SquareRenderer : LineEndingRenderer
        {
            public override void Draw(C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style,
                Color fillColor, ref PathEx clipPath)
            {
                float figureSize = GetFigureSize(pen.Width);
                var rc = new RectangleF(start.X - figureSize / 2, start.Y - figureSize / 2, figureSize, figureSize);

                if (fillColor.IsVisible())
                {
                    g.FillRectangle(rc, fillColor);

                    if (clipPath == null)
                        clipPath = CreatePath(g);
                    clipPath.AddRect(RectangleF.Inflate(rc, pen.Width / 2, pen.Width / 2), FigureEnd.Closed);
                }

                g.DrawRectangle(rc, pen);
            }
        }

        /// <summary>
        /// Draws a diamond with its corners figureSize/2 above, right of, below and left of the
        /// endpoint. When filled, the same four corners are added to the clip path.
        /// </summary>
        private class DiamondRenderer : LineEndingRenderer
        {
            public override void Draw(C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style,
                Color fillColor, ref PathEx clipPath)
            {
                float figureSize = GetFigureSize(pen.Width);

                using (PathEx path = CreatePath(g))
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
        /// Draws an open arrow as a barb-tip-barb polyline. It never fills or adds to the clip, so
        /// the line stroke runs through to the tip.
        /// </summary>
        private class OpenArrowRenderer : LineEndingRenderer
        {
            public override void Draw(C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style,
                Color fillColor, ref PathEx clipPath)
            {
                PointF pt1, pt2, pt3;
                GetArrowPoints(start, end, pen.Width, c_ArrowAngle, out pt1, out pt2, out pt3);
                using (PathEx path = CreatePath(g))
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
        /// Same open polyline as the open arrow, but using the reversed points, with the tip on the
        /// endpoint and the barbs pointing away from the line.
        /// </summary>
        private class ROpenArrowRenderer : LineEndingRenderer
        {
            public override void Draw(C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style,
                Color fillColor, ref PathEx clipPath)
            {
                PointF pt1, pt2, pt3;
                GetRArrowPoints(start, end, pen.Width, c_ArrowAngle, out pt1, out pt2, out pt3);
                using (PathEx path = CreatePath(g))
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
        /// Closed arrow triangle: it is filled and added to the clip path when fillColor is
        /// visible, then outlined.
        /// </summary>
        private class ClosedArrowRenderer : LineEndingRenderer
        {
            public override void Draw(C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style,
                Color fillColor, ref PathEx clipPath)
            {
                PointF pt1, pt2, pt3;
                GetArrowPoints(start, end, pen.Width, c_ArrowAngle, out pt1, out pt2, out pt3);
                using (PathEx path = CreatePath(g))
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
        /// Closed triangle built from the reversed arrow points, with the same fill, clip and
        /// outline order as the closed arrow.
        /// </summary>
        private class RClosedArrowRenderer : LineEndingRenderer
        {
            public override void Draw(C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style,
                Color fillColor, ref PathEx clipPath)
            {
                PointF pt1, pt2, pt3;
                GetRArrowPoints(start, end, pen.Width, c_ArrowAngle, out pt1, out pt2, out pt3);
                using (PathEx path = CreatePath(g))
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
        /// Draws a segment perpendicular to the line, centred on the endpoint and reaching
        /// figureSize to each side; at width 1 it is 14.4 long.
        /// </summary>
        private class ButtRenderer : LineEndingRenderer
        {
            public override void Draw(C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style,
                Color fillColor, ref PathEx clipPath)
            {
                float angle = (float)Math.Atan2(end.Y - start.Y, end.X - start.X);
                float figureSize = GetFigureSize(pen.Width);
                Matrix3x2 mtxRot = Matrix3x2.CreateRotation((float)Math.PI / 2 + angle);
                PointF pt1 = mtxRot.Transform(figureSize, 0);
                pt1.X += start.X; pt1.Y += start.Y;
                mtxRot = Matrix3x2.CreateRotation(-(float)Math.PI / 2 + angle);
                PointF pt2 = mtxRot.Transform(figureSize, 0);
                pt2.X += start.X; pt2.Y += start.Y;
                g.DrawLine(pt1, pt2, pen);
            }
        }

        /// <summary>
        /// Draws a straight segment through the endpoint, tilted c_SlashAngle from the line
        /// direction. Its two halves use opposite rotations, each figureSize long.
        /// </summary>
        private class SlashRenderer : LineEndingRenderer
        {
            public override void Draw(C1Graphics g, PointF start, PointF end, Pen pen, LineEndingStyle style,
                Color fillColor, ref PathEx clipPath)
            {
                float angle = (float)Math.Atan2(end.Y - start.Y, end.X - start.X);
                float figureSize = GetFigureSize(pen.Width);
                Matrix3x2 mtxRot = Matrix3x2.CreateRotation(-c_SlashAngle + angle);
                PointF pt1 = mtxRot.Transform(figureSize, 0);
                pt1.X += start.X; pt1.Y += start.Y;
                mtxRot = Matrix3x2.CreateRotation((float)Math.PI - c_SlashAngle + angle);
                PointF pt2 = mtxRot.Transform(figureSize, 0);
                pt2.X += start.X; pt2.Y += start.Y;
                g.DrawLine(pt1, pt2, pen);
            }
        }
    }
}
