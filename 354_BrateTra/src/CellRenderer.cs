/*
 * Paints grid cells whose conditional-format style (ItemFormattingEventArgs.Style) sets a back
 * color, border color, font style, fore color, alignment, icon or histogram, and hands the parts
 * the format leaves unset back to the grid's own DrawCell. OnOwnerDrawCell runs the pass in a
 * fixed order: background, then margins removed, borders drawn, the border and padding rectangles
 * subtracted, histogram and icon drawn, and whatever rectangle remains given to DrawContent and
 * DrawText. CreateStringFormat and CalcIconLayout serve both painting and GetIconWidth, so a
 * measured icon width matches the painted one. The class also reads column names, and cell values
 * by column name, from the wrapped Grid2, and returns null for disabled cells.
 */
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.CoditionalFormatting;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using static C1.Win.BrateTra.Util.Styles.StyleContext;


internal class CellRenderer
{
    /// <summary>
    /// Grid that supplies the columns, the data, the disabled-state checks and the inner control
    /// (_flex) used for every layout query; only GetColumnNames checks it for null.
    /// </summary>
    Grid2 _flexImpl;

    public CellRenderer(Grid2 flexImpl)
    {
        _flexImpl = flexImpl;
    }

    /// <summary>
    /// Returns null rather than an empty list when no grid is wrapped.
    /// </summary>
    public IEnumerable<string> GetColumnNames()
    {
        if (_flexImpl == null)
        {
            return null;
        }

        int start = Math.Min(0, _flexImpl.Cols.Fixed);
        List<string> names = new List<string>();
        for (int col = start; col < _flexImpl.Cols.Count; col++)
        {
            string name = _flexImpl.Cols[col].Name;
            // Unnamed columns are skipped, so the list can be shorter than Cols.Count and its
            // positions need not match column indexes.
            if (!string.IsNullOrEmpty(name))
            {
                names.Add(name);
            }
        }
        return names;
    }

    /// <summary>
    /// Looks the column up by name through Cols.IndexOf. An unknown name and a disabled cell both
    /// return null, so a caller cannot tell them apart from a cell whose value is null.
    /// </summary>
    public object GetValueByColumnName(int row, string columnName)
    {
        int col = _flexImpl.Cols.IndexOf(columnName);
        if (col < 0)
        {
            return null;
        }
        if (_flexImpl.IsCellDisabled(row, col))
        {
            return null;
        }
        return _flexImpl.GetData(row, col);
    }

    public bool IsCellEnabled(int row, int col)
    {
        // Rows outside 0..Rows.Count-1 count as not enabled without calling IsCellDisabled; the
        // column index is not range-checked here.
        if (row < 0 || row >= _flexImpl.Rows.Count)
        {
            return false;
        }
        return !_flexImpl.IsCellDisabled(row, col);
    }

    #region Icons

    /// <summary>
    /// Gives the pixel width the icon will take inside bounds. It uses the same CalcIconLayout call
    /// as DrawIcon, so space reserved by callers matches what is painted. Returns 0 when there is
    /// no style, no icon, or bounds of zero width or height.
    /// </summary>
    internal int GetIconWidth(ItemFormattingEventArgs e, Style textStyle, Rectangle bounds)
    {
        Image icon = e.Style == null ? null : e.Style.Icon;
        if (icon != null && bounds.Width > 0 && bounds.Height > 0)
        {
            Rectangle iconSrc, iconDst;
            // Only LineAlignment is read, and it comes from the format or the style's AlignVert,
            // not from the text, so passing null text (treated as empty) is enough.
            StringAlignment lineAlignment = CreateStringFormat(textStyle, e.Style, null, false).LineAlignment;
            
            // find out requested size and part of image used
            // considering aligment can be vertical in some modes
            CalcIconLayout(icon, bounds, lineAlignment, out iconDst, out iconSrc);

            return iconDst.Width;
        }
        return 0;
    }

    #endregion Icons

    #region Draw
    /// <summary>
    /// Paints the cell's visuals in accordigly to text format style and format.
    /// </summary>
    internal void OnOwnerDrawCell(OwnerDrawCellEventArgs e, ItemFormattingEventArgs s)
    {
        // Without a conditional style the event stays unhandled and the grid paints the cell in
        // its usual way.
        if (s.Style == null)
        {
            return;
        }

        IItemStyle format = s.Style;
        Style textStyle = e.StyleDisplay;
        // Cells drawn with the "Highlight" style keep the grid's own background even when the
        // format sets a back color (see DrawBackground).
        bool isHighlighted = textStyle.GetName() == "Highlight";
        Rectangle bounds = e.Bounds;

        // The background covers the full cell rectangle, before margins are taken off.
        DrawBackground(e, bounds, format.BackColor, isHighlighted);

        // exclude margins and borders
        // margins
        Margins margins = (Margins)textStyle.GetAttribute("Margins");
        // Margins are removed before borders are drawn, so the border outlines the area inside the
        // margins.
        bounds = InnerRect(bounds, margins, _flexImpl._flex.IsRightToLeft);

        // Nothing is left to paint once the margins use up the cell; this return also skips the
        // e.Handled assignment at the end.
        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            return;
        }

        DrawBorders(e, bounds, format.BorderColor);

        // cell borders
        BorderInfo borderStyle = ((BorderInfo)textStyle.GetAttribute("Border"));
        // Replaces the rectangle with the area inside the style's borders, passing the
        // right-to-left flag through.
        bounds = borderStyle.GetCellRectangle(bounds, _flexImpl._flex.IsRightToLeft);

        // content
        // paddings
        Margins padding = (Margins)textStyle.GetAttribute("Padding");
        bounds = InnerRect(bounds, padding, _flexImpl._flex.IsRightToLeft);

        // draw things
        DrawHistogramImage(e, format, bounds);
        // The histogram fills the whole padded area. DrawIcon then takes bounds by ref and shrinks
        // it by the icon width, so the text starts beside the icon.
        DrawIcon(e, format, ref bounds);

        // find out whether Image and Text should be drawn
        DrawContent(e, textStyle, format, bounds, isHighlighted);

        // Marks the cell as painted so the grid does not draw it again.
        e.Handled = true;
    }


    /// <summary>
    /// Draws the background.
    /// </summary>
    /// <param name="e"></param>
    /// <param name="bounds"></param>
    /// <param name="backColor"></param>
    private void DrawBackground(OwnerDrawCellEventArgs e, Rectangle bounds, Color backColor, bool isHighlighted)
    {
        // draw background information
        if (backColor.IsEmpty || isHighlighted || (e.SearchRegions != null && e.SearchRegions.Count > 0))
        {
            // in case background color is empty we should not suppress drawing for backgroung
            // otherwise, we should draw it with backColor parameter set to empty too.
            e.DrawCell(DrawCellFlags.Background);
        }
        else
        {
            // An explicit back color fills only bounds, with no grid fallback. The DrawCell path
            // is taken instead when the color is empty, the cell is highlighted, or search hits
            // must be shown.
            using (Brush backBrush = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(backBrush, bounds);
            }
        }
    }


    /// <summary>
    /// Draws the borders.
    /// </summary>
    /// <param name="e"></param>
    /// <param name="bounds"></param>
    /// <param name="borderColor"></param>
    private void DrawBorders(OwnerDrawCellEventArgs e, Rectangle bounds, Color borderColor)
    {
        // A set border color draws a one-pixel outline; an empty one falls back to the grid's
        // default border painting.
        if (!borderColor.IsEmpty)
        {
            Rectangle bordersBounds = bounds;

            // The outline moves up and left by one pixel, but never past 0. DrawRectangle also
            // covers one pixel past Width and Height, so bounds (10,5,50,20) give an outline from
            // x 9 to 59 and y 4 to 24.
            if (bordersBounds.X > 0)
            {
                bordersBounds.X -= 1;
            }
            if (bordersBounds.Y > 0)
            {
                bordersBounds.Y -= 1;
            }

            using (Pen borderPen = new Pen(borderColor))
            {
                e.Graphics.DrawRectangle(borderPen, bordersBounds);
            }
        }
        else
        {
            e.DrawCell(DrawCellFlags.Border);
        }
    }


    /// <summary>
    /// Draws the cell histogram image.
    /// </summary>
    /// <param name="e"></param>
    /// <param name="format"></param>
    /// <param name="bounds"></param>
    private void DrawHistogramImage(OwnerDrawCellEventArgs e, IItemStyle format, Rectangle bounds)
    {
        // The returned image is owned here and disposed right after drawing; null means there is
        // no histogram.
        Image histogram = format.GetHistogramImage(bounds);
        if (histogram != null)
        {
            e.Graphics.DrawImage(histogram, bounds);
            histogram.Dispose();
        }
    }


    /// <summary>
    /// Draws the icon.
    /// </summary>
    /// <param name="e"></param>
    /// <param name="format"></param>
    /// <param name="bounds"></param>
    private void DrawIcon(OwnerDrawCellEventArgs e, IItemStyle format, ref Rectangle bounds)
    {
        Image icon = format.Icon;
        if (icon != null)
        {
            Rectangle iconSrc, iconDst;
            // Uses the displayed style and the cell text, so the icon's vertical position follows
            // the same alignment as the text.
            StringAlignment lineAlignment = CreateStringFormat(e.StyleDisplay, format, e.Text, false).LineAlignment;

            CalcIconLayout(icon, bounds, lineAlignment, out iconDst, out iconSrc);

            // In right-to-left mode the icon moves to the right edge; bounds with X=10 and
            // Width=100 and a 16-pixel icon place it at X=94.
            if (_flexImpl._flex.IsRightToLeft)
            {
                iconDst.X = bounds.Right - iconDst.Width;
            }

            e.Graphics.DrawImage(icon, iconDst, iconSrc, GraphicsUnit.Pixel);

            // exclude area used by the icon
            bounds.Width -= iconDst.Width;
            // In right-to-left layout the icon sits at the right, so the text area only shrinks
            // from the right and X stays put.
            if (!_flexImpl._flex.IsRightToLeft)
            {
                bounds.X += iconDst.Width;
            }
        }
    }


    /// <summary>
    /// Works out where the icon is drawn (iconDst) and which part of the image is used (iconSrc).
    /// Icons are scaled down to fit the default row height, and they are cropped rather than shrunk
    /// further when bounds are smaller.
    /// </summary>
    internal void CalcIconLayout(Image image, Rectangle bounds, StringAlignment lineAlignment, out Rectangle iconDst, out Rectangle iconSrc)
    {
        // An image taller than Rows.DefaultSizeDisplay is scaled down to that height; a shorter
        // one is never scaled up.
        int maxSize = Math.Min(_flexImpl._flex.Rows.DefaultSizeDisplay, image.Height);

        // k is the scale factor. A 32x32 image with 20-pixel rows gives k=0.625, width 20 and
        // height 20, as long as bounds are at least that large.
        float k = maxSize == image.Height ? 1 : (float)maxSize / (float)image.Height;

        int width = Math.Min((int)Math.Round(image.Width * k), bounds.Width);
        int height = Math.Min(maxSize, bounds.Height);

        // Source pixels are counted in unscaled units. With k=0.625 and bounds 12 wide, the
        // destination is 12 wide and usedSrcWidth is round(12/0.625)=19 of the 32 source pixels,
        // so the icon is cropped, not squeezed.
        int usedSrcWidth = Math.Min(image.Width, (int)Math.Round(bounds.Width / k));
        int usedSrcHeight = Math.Min(image.Height, (int)Math.Round(bounds.Height / k));

        // compute destination
        iconDst = new Rectangle(bounds.X, bounds.Y, width, height);

        // compute source
        iconSrc = new Rectangle(0, 0, usedSrcWidth, usedSrcHeight);

        // Horizontal placement stays at bounds.X. Near keeps the top, Center centres both the
        // destination and the source crop, and Far aligns both to the bottom. For example, bounds
        // 30 high with a 20-high icon centred gives iconDst.Y = bounds.Y + 5.
        switch (lineAlignment)
        {
            case StringAlignment.Center:
                iconDst.Y += (int)((bounds.Height - height) * 0.5f);
                iconSrc.Y = (int)((image.Height - usedSrcHeight) * 0.5f);
                break;

            case StringAlignment.Far:
                iconDst.Y += bounds.Height - height;
                iconSrc.Y = image.Height - usedSrcHeight;
                break;
        }
    }


    /// <summary>
    /// Draws the content: text and image.
    /// </summary>
    private void DrawContent(OwnerDrawCellEventArgs e, Style textStyle, IItemStyle format, Rectangle bounds, bool isHighlighted)
    {
        // When e.OwnerDrawCell is set, or the format changes nothing about the text or icon,
        // content falls through to the grid's DrawCell at the end.
        if (e.OwnerDrawCell == null)
        {
            // use custom drawing only in case format settings are different from default one

            if (format.FontStyle != FontStyle.Regular || !format.ForeColor.IsEmpty || format.TextAlignment != 0 || format.Icon != null)
            {
                // Local copies let the Display setting blank the text or the image without
                // changing e.
                Image image = e.Image;
                string text = e.Text;
                // automatic image
                Image autoImage = e.Image2;
                DisplayEnum display = (DisplayEnum)textStyle.GetAttribute("Display");
                // Display None returns before DrawCell, so the cell shows only the background,
                // borders, histogram and icon.
                switch (display)
                {
                    case DisplayEnum.ImageOnly: text = null; break;
                    case DisplayEnum.TextOnly: image = null; break;
                    case DisplayEnum.None: return;
                }

                // draw images
                if (autoImage != null)
                {
                    // The automatic image (e.Image2) is drawn first, whatever the Display setting
                    // is.
                    CellDrawingHelper.DrawImage(textStyle, e.Graphics, bounds, autoImage,
                        (CellImageAlignment)textStyle.GetAttribute("AlignImage"), _flexImpl._flex.IsRightToLeft);
                }

                bool isImage = image != null;
                bool hasText = text != null && text.Length > 0;
                if (isImage || hasText)
                {
                    // isImage follows Display, so TextOnly skips both branches even though they
                    // pass e.Image.
                    if (isImage && autoImage == null)
                    {
                        CellDrawingHelper.DrawImage(textStyle, e.Graphics, bounds, e.Image, (CellImageAlignment)textStyle.GetAttribute("AlignImage"), _flexImpl._flex.IsRightToLeft);
                    }
                    else if (isImage && autoImage != null)
                    {
                        CellDrawingHelper.DrawImage(textStyle, e.Graphics, bounds, e.Image, (CellImageAlignment)textStyle.GetAttribute("AlignImage"), _flexImpl._flex.IsRightToLeft, autoImage);
                    }

                    // compute again new size if automatic image has been drawn
                    // and both text and image exist
                    if ((isImage || autoImage != null) && hasText && display == DisplayEnum.Stack)
                    {
                        // Only Stack display recomputes the text area to exclude the images; in
                        // other modes the text uses the full bounds.
                        bounds = CellDrawingHelper.GetAutoImageBounds(textStyle, bounds, image, _flexImpl._flex.IsRightToLeft, autoImage);
                    }

                    if (hasText)
                    {
                        DrawText(e, textStyle, format, bounds, isHighlighted);
                    }
                }
                // Returning here skips DrawCell(Content), so this custom drawing replaces the
                // default content.
                return;
            }
        }

        // restore text from the source
        e.DrawCell(DrawCellFlags.Content);
    }

    /// <summary>
    /// Draws the text.
    /// </summary>
    private void DrawText(OwnerDrawCellEventArgs e, Style textStyle, IItemStyle format, Rectangle bounds, bool isHighlighted)
    {
        string text = e.Text;
        Graphics g = e.Graphics;

        // Empty text or an area with no width or height draws nothing.
        if (text == null || text.Length == 0 || bounds.Width <= 0 || bounds.Height <= 0)
        {
            return;
        }

        // Text is cut to its first 32000 characters before it is drawn.
        if (text.Length > 32000)
        {
            text = text.Substring(0, 32000);
        }

        Font font = (Font)textStyle.GetAttribute("Font");

        // A font with the format's style is created only in this case, and only that font is
        // disposed at the end; the style's own font is left alone.
        if (format.FontStyle != FontStyle.Regular)
        {
            font = new Font(font, format.FontStyle);
        }

        // An empty format fore color falls back to the style's ForeColor, which this code reads as
        // a SolidBrush.
        Color foreColor = format.ForeColor.IsEmpty ? ((SolidBrush)textStyle.GetAttribute("ForeColor")).Color : format.ForeColor;
        Brush searchBackColor = (Brush)textStyle.GetAttribute("SearchBackColor");
        TextEffectEnum textEffect = (TextEffectEnum)textStyle.GetAttribute("TextEffect");
        TextDirection2 textDirection = (TextDirection2)textStyle.GetAttribute("Direction");

        // IsSimpleText, which is also told whether compatible text rendering is off, picks the GDI
        // TextRenderer path. Otherwise GDI+ DrawString is used with a StringFormat, and that path
        // can rotate the text.
        if (CellDrawingHelper.IsSimpleText(text, textDirection, !_flexImpl._flex.UseCompatibleTextRendering))
        {
            //Lets draw simple text
            Color hackColor = ((SolidBrush)searchBackColor).Color;

            TextFormatFlags tff = CellDrawingHelper.GetTextFormatFlags(textStyle, format, text, _flexImpl._flex.IsRightToLeft);

            // Raised or inset text first draws a shadow copy shifted one pixel (down-right for
            // Raised, up-left otherwise), then puts bounds back before the main text is drawn.
            if (textEffect != TextEffectEnum.Flat)
            {
                int offset = textEffect == TextEffectEnum.Raised ? 1 : -1;

                var shadowColor = (textEffect == TextEffectEnum.Raised) ? StyleContext.RaisedShadowBrush.Color : StyleContext.InsetShadowBrush.Color;
                bounds.Offset(offset, offset);
                TextRenderer.DrawText(g, text, font, bounds, shadowColor, tff);
                bounds.Offset(-offset, -offset);
            }
            // Draws the text in foreColor and highlights the SearchRegions matches with the search
            // back color.
            C1.Win.Drawing.StringRendererGDI.HighlightSubstring(g, font, tff, foreColor, bounds, text, hackColor, e.SearchRegions);
        }
        else
        {
            // The area counts as single-line when it is no taller than one line of "A" in this
            // font; CreateStringFormat then drops LineLimit and top-aligns the text.
            bool isSingleLine = bounds.Height <= e.Graphics.MeasureString("A", font).Height; ;

            using (StringFormat sf = CreateStringFormat(textStyle, format, text, isSingleLine))
            {
                Matrix matrixWithInvertedRotationAngle = null;
                GraphicsState g_state = null;
                // For rotated directions this sets the vertical flags. For counter-clockwise it
                // also saves the graphics state and applies a 180° turn, which must be undone
                // below.
                EnableVerticalText(g, bounds, textDirection, text, sf, out matrixWithInvertedRotationAngle, out g_state);

                if (textEffect != TextEffectEnum.Flat)
                {
                    int offset = textEffect == TextEffectEnum.Raised ? 1 : -1;

                    var shadow = (textEffect == TextEffectEnum.Raised) ? StyleContext.RaisedShadowBrush : StyleContext.InsetShadowBrush;
                    bounds.Offset(offset, offset);
                    g.DrawString(text, font, shadow, bounds, sf);
                    bounds.Offset(-offset, -offset);
                }

                using (SolidBrush sb = new SolidBrush(foreColor))// not use a singleton as this class is not thread safe!
                {
                    C1.Win.Drawing.StringRendererGDIPlus.HighlightSubstring(g, font, sf, sb, bounds, text, searchBackColor, e.SearchRegions);
                }

                // finish vertical text if needed
                if (matrixWithInvertedRotationAngle != null)
                {
                    // Restoring the saved state removes the rotation before anything else is
                    // painted; only the counter-clockwise case returns a matrix.
                    e.Graphics.Restore(g_state);
                    matrixWithInvertedRotationAngle.Dispose();
                }
            }
        }

        // Disposes only the font created above.
        if (format.FontStyle != FontStyle.Regular)
        {
            font.Dispose();
        }
    }


    /// <summary>
    /// Creates the string format for the text of the cell.
    /// </summary>
    internal StringFormat CreateStringFormat(Style textStyle, IItemStyle format, string text, bool isSingleLine)
    {
        // Returns null once the inner control is disposed. Otherwise each call builds a new
        // StringFormat, which DrawText disposes with using.
        if (_flexImpl._flex.IsDisposed)
        {
            return null;
        }

        if (text == null)
        {
            text = string.Empty;
        }

        bool isRightToLeft = _flexImpl._flex.IsRightToLeft;
        // Copies the style's base format, so the changes below do not alter that base.
        StringFormat sf = new StringFormat(textStyle.GetBaseStringFormat());
        sf.Trimming = (StringTrimming)textStyle.GetAttribute("Trimming");
        bool wrap = (bool)textStyle.GetAttribute("Wrap");
        // NoWrap is on exactly when the style's Wrap is false.
        SetStringFormatFlags(sf, StringFormatFlags.NoWrap, !wrap);

        // A non-zero format TextAlignment sets both axes; 0 means unset, and the cell style's
        // AlignHorz and AlignVert apply instead.
        if (format.TextAlignment != 0)
        {
            // alignment of the format
            switch (format.TextAlignment)
            {
                case ContentAlignment.TopLeft:
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopCenter:
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.TopRight:
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.MiddleLeft:
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.MiddleCenter:
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleRight:
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomLeft:
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.BottomCenter:
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.BottomRight:
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Far;
                    break;
            }
        }
        else
        {
            // alignment of the cell style
            switch ((CellHorzAlign)textStyle.GetAttribute("AlignHorz"))
            {
                case CellHorzAlign.Left:
                case CellHorzAlign.Justify:
                    sf.Alignment = StringAlignment.Near;
                    break;
                case CellHorzAlign.Right:
                    sf.Alignment = StringAlignment.Far;
                    break;
                case CellHorzAlign.General:
                    // General puts numeric text at Far and other text at Near in left-to-right
                    // layout. In right-to-left layout it picks Near, which the numeric block below
                    // turns into Far.
                    sf.Alignment = !isRightToLeft && Types.IsNumeric(text) ? StringAlignment.Far : StringAlignment.Near;
                    break;
                case CellHorzAlign.Center:
                    sf.Alignment = StringAlignment.Center;
                    break;
            }

            switch ((CellVertAlign)textStyle.GetAttribute("AlignVert"))
            {
                case CellVertAlign.Top:
                    sf.LineAlignment = StringAlignment.Near;
                    break;
                case CellVertAlign.Center:
                    sf.LineAlignment = StringAlignment.Center;
                    break;
                case CellVertAlign.Bottom:
                    sf.LineAlignment = StringAlignment.Far;
                    break;
            }
        }

        // Single-line areas clear LineLimit and NoClip and force Near line alignment, overriding
        // the vertical alignment chosen above. Multi-line areas set LineLimit and turn NoClip on
        // only when a trimming mode is set.
        if (isSingleLine)
        {
            SetStringFormatFlags(sf, StringFormatFlags.LineLimit, false);
            SetStringFormatFlags(sf, StringFormatFlags.NoClip, false);
            sf.LineAlignment = StringAlignment.Near;
        }
        else
        {
            SetStringFormatFlags(sf, StringFormatFlags.LineLimit, true);
            SetStringFormatFlags(sf, StringFormatFlags.NoClip, sf.Trimming != StringTrimming.None);
        }

        // measure trailing spaces when they stand at the far side of the text
        if (text.EndsWith(" ") && ((sf.Alignment == StringAlignment.Far && !isRightToLeft) || (sf.Alignment == StringAlignment.Near && isRightToLeft)))
        {
            // For example, right-aligned "12 " in left-to-right layout keeps its trailing space,
            // so the digits sit one space in from the edge.
            SetStringFormatFlags(sf, StringFormatFlags.MeasureTrailingSpaces, true);
        }
        else if ((sf.FormatFlags & StringFormatFlags.MeasureTrailingSpaces) != 0)
        {
            // Clears the flag if the base format already carried it.
            SetStringFormatFlags(sf, StringFormatFlags.MeasureTrailingSpaces, false);
        }

        // numbers are kept left to right
        if (isRightToLeft && Types.IsNumeric(text))
        {
            // Numeric text drops the right-to-left direction and swaps Near and Far, so it stays
            // on the same visual side while its digits run left to right.
            SetStringFormatFlags(sf, StringFormatFlags.DirectionRightToLeft, false);
            switch (sf.Alignment)
            {
                case StringAlignment.Near:
                    sf.Alignment = StringAlignment.Far;
                    break;
                case StringAlignment.Far:
                    sf.Alignment = StringAlignment.Near;
                    break;
            }
        }
        else
        {
            SetStringFormatFlags(sf, StringFormatFlags.DirectionRightToLeft, isRightToLeft);
        }

        // The vertical direction is always cleared here; EnableVerticalText sets it afterwards for
        // rotated text.
        SetStringFormatFlags(sf, StringFormatFlags.DirectionVertical, false);
        return sf;
    }


    private void SetStringFormatFlags(StringFormat sf, StringFormatFlags flags, bool value)
    {
        // Does nothing once the inner control is disposed.
        if (_flexImpl._flex.IsDisposed)
        {
            return;
        }

        // Setting ORs the flags in, and clearing ANDs with their complement, so other flags are
        // left as they were.
        sf.FormatFlags = value ? sf.FormatFlags | flags : sf.FormatFlags & ~flags;
    }


    /// <summary>
    /// Prepares sf and g for rotated text. gs and the matrix are non-null only for
    /// counter-clockwise, and the caller must then restore gs and dispose the matrix.
    /// </summary>
    private void EnableVerticalText(Graphics g, Rectangle bounds, TextDirection2 textFlow, string text, StringFormat sf, 
        out Matrix matrixWithInvertedRotationAngle, out GraphicsState gs)
    {
        matrixWithInvertedRotationAngle = null;
        gs = null;

        if (textFlow != TextDirection2.None)
        {
            // Any character in the listed CJK blocks marks the text as Asian.
            bool asian = false;
            foreach (char ch in text)
            {
                // CJK ranges 
                if ((ch >= '\u3000' && ch <= '\u303f') ||
                    (ch >= '\u3040' && ch <= '\u309f') ||
                    (ch >= '\u30a0' && ch <= '\u30ff') ||
                    (ch >= '\uff00' && ch <= '\uffef') ||
                    (ch >= '\u4e00' && ch <= '\u9fff'))
                {
                    asian = true;
                    break;
                }
            }
            // Asian text never takes the counter-clockwise path; it is drawn clockwise instead.
            if (asian && textFlow == TextDirection2.RotateCCW)
            {
                textFlow = TextDirection2.RotateCW;
            }

            switch (textFlow)
            {
                // rotated counter-clockwise
                case TextDirection2.RotateCCW:
                    // Counter-clockwise text is drawn vertically and turned 180° about the centre
                    // of bounds, so bounds (0,0,20,100) rotate about (10,50).
                    SetStringFormatFlags(sf, StringFormatFlags.DirectionVertical, true);
                    SetStringFormatFlags(sf, StringFormatFlags.DirectionRightToLeft, true);
                    gs = g.Save();
                    matrixWithInvertedRotationAngle = new Matrix();
                    matrixWithInvertedRotationAngle.RotateAt(180, new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
                    // Assigning g.Transform replaces any existing transform; the saved state
                    // brings it back afterwards.
                    g.Transform = matrixWithInvertedRotationAngle; break;
                // rotated clockwise
                case TextDirection2.RotateCW:
                    SetStringFormatFlags(sf, StringFormatFlags.DirectionVertical, true);
                    SetStringFormatFlags(sf, StringFormatFlags.DirectionRightToLeft, true);
                    // Clockwise text needs only the format flags, so no state or matrix is
                    // returned.
                    return;
            }
        }
    }

    #endregion Draw
}
