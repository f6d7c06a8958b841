/*
 * Connects conditional-formatting rules to a grid model. It exposes column names and cell values
 * for rule evaluation, decides which cells may be formatted, and custom-paints a cell from a
 * rule's item style during owner-draw. RenderStyle drives the painting in a fixed order:
 * background, margins removed, border, border and padding removed, then histogram, icon and
 * content. DrawIcon narrows the shared rectangle so the content lands beside the icon.
 * GetStringFormat builds the StringFormat that sets both the icon's vertical placement and the
 * GDI+ text layout, and GetImageRect scales icons to the grid's default row height. The grid's
 * view supplies right-to-left mode, the default row size and the text rendering choice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.CoditionalFormatting;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra.CoditionalFormatting
{
    #region ** internal class RulesManagerHelper

    internal class RulesManagerHelper
    {
        /// <summary>
        /// Source of columns, rows, cell data and the view; GetFieldNames returns null when this is
        /// null.
        /// </summary>
        private GridModel _grid;

        public RulesManagerHelper(GridModel grid)
        {
            _grid = grid;
        }

        public IEnumerable<string> GetFieldNames()
        {
            if (_grid == null)
                return null;

            // Starting at or before index 0 puts fixed columns in the scan too; with Fixed = 1,
            // Min(0, 1) = 0, so column 0 is checked.
            int firstColIndex = Math.Min(0, _grid._cols.Fixed);  //is <= 0
            List<string> names = new List<string>();
            for (int i = firstColIndex; i < _grid._cols.Count; i++)
            {
                string name = _grid._cols[i].Name;
                // Unnamed columns are skipped, so the list can be shorter than the column count
                // and its positions do not match column indices.
                if (!string.IsNullOrEmpty(name))
                    names.Add(name);
            }
            return names;
        }

        public object GetValue(int row, string col)
        {
            // An unknown name or a fixed cell yields null, so rules only ever see values of
            // scrollable data cells.
            int c = _grid._cols.IndexOf(col);
            if (c < 0)
                return null;
            
            if (_grid.IsCellFixed(row, c))
                return null;

            return _grid.GetData(row, c);
        }

        public bool IsAllowFormatting(int row, int col)
        {
            // Only the row is range-checked here; the column index goes straight to IsCellFixed.
            if (row < 0 || row >= _grid._rows.Count)
                return false;
            
            if (_grid.IsCellFixed(row, col))
                return false;

            return true;
        }

        internal int GetFormatIconWidth(ItemFormattingEventArgs e, Style style, Rectangle contentRect)
        {
            // Returns 0 when there is no icon or the content area is empty. Otherwise it reuses
            // GetImageRect, so the width matches what DrawIcon will later cut from the cell.
            Image img = e.Style?.Icon;
            if (img!=null && contentRect.Width > 0 && contentRect.Height > 0)
            {
                Rectangle dstR, srcR;
                StringAlignment lineAlign;
                // Only the line alignment is read. The null text is treated as empty, so General
                // alignment resolves as non-numeric.
                using (StringFormat sf = GetStringFormat(style, e.Style, null, false))
                    lineAlign = sf.LineAlignment;
                GetImageRect(img, contentRect, lineAlign, out dstR, out srcR);
                return dstR.Width;
            }
            return 0;
        }

        internal void RenderStyle(OwnerDrawCellEventArgs ode, ItemFormattingEventArgs e)
        {
            if (e.Style == null)
                return;
            var s = e.Style;
            var styleDisplay = ode.StyleDisplay;
            // Highlighted cells keep the grid's own background (see DrawBackground) instead of the
            // rule's colour.
            bool isHighlighted = styleDisplay.GetName() == "Highlight";

            var rect = ode.Bounds;
            DrawBackground(ode, rect, s.BackColor, isHighlighted);
            Margins m = (Margins)styleDisplay.GetAttribute("Margins");
            // Margins are removed before the border is drawn, so the border sits inside the
            // margin. The border width and padding are removed afterwards to reach the content
            // area. If margins leave nothing, the method returns with Handled still false.
            rect = StyleContext.InnerRect(rect, m, _grid.View.Rtl);
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
                
            DrawBorder(ode, rect, s.BorderColor);

            var bd = (Border)styleDisplay.GetAttribute("Border");
            rect = bd.InnerRect(rect, _grid.View.Rtl);
            m = (Margins)styleDisplay.GetAttribute("Padding");
            rect = StyleContext.InnerRect(rect, m, _grid.View.Rtl);

            // Order matters: the histogram fills the content area first, then DrawIcon shrinks
            // rect by the icon width, so the content is drawn only in the space left over.
            DrawHistogram(ode, s, rect);
            DrawIcon(ode, s, ref rect);
            DrawContent(ode, styleDisplay, s, rect, isHighlighted);

            ode.Handled = true;
        }

        private void DrawBackground(OwnerDrawCellEventArgs ode, Rectangle rect, Color color, bool isHighlighted)
        {
            var isDefBack = color.IsEmpty;
            // && binds tighter than ||, so the grid paints its own background when no rule colour
            // is set, when the cell is highlighted, or when there are search matches.
            if (isDefBack|| isHighlighted || ode.Search!=null && ode.Search.Count>0)
                ode.DrawCell(DrawCellFlags.Background);
            else
                using (Brush b = new SolidBrush(color))
                    ode.Graphics.FillRectangle(b, rect);
        }

        /// <summary>
        /// Draws a one-pixel outline in the rule's border colour, or the grid's own border when the
        /// rule sets none.
        /// </summary>
        private void DrawBorder(OwnerDrawCellEventArgs ode, Rectangle rect, Color color)
        {
            if (!color.IsEmpty)
            {
                var r = rect;
                // The origin moves one pixel up and left only when it is positive, so it never
                // goes below zero; width and height stay unchanged. A 1-pixel DrawRectangle covers
                // Width+1 by Height+1 pixels.
                if (r.X > 0)
                    r.X -= 1;

                if (r.Y > 0)
                    r.Y -= 1;

                using (Pen p = new Pen(color))
                    ode.Graphics.DrawRectangle(p, r);
            }
            else
                ode.DrawCell(DrawCellFlags.Border);
        }

        private void DrawHistogram(OwnerDrawCellEventArgs ode, IItemStyle style, Rectangle rect)
        {
            // The image returned for this rectangle is disposed right after drawing, so the style
            // must hand out an image the caller owns.
            Image img = style.GetHistogramImage(rect);
            if (img != null)
            {
                ode.Graphics.DrawImage(img, rect);
                img.Dispose();
            }
        }

        private void DrawIcon(OwnerDrawCellEventArgs ode, IItemStyle style, ref Rectangle rect)
        {
            Image img = style.Icon;
            if (img != null)
            {
                Rectangle dstR, srcR;
                StringAlignment lineAlign;
                using (StringFormat sf = GetStringFormat(ode.StyleDisplay, style, ode.Text, false))
                    lineAlign = sf.LineAlignment;
                // The icon is placed at the left edge of the content area and scaled by
                // GetImageRect.
                GetImageRect(img, rect, lineAlign, out dstR, out srcR);
                
                ode.Graphics.DrawImage(img, dstR, srcR, GraphicsUnit.Pixel);
                // In left-to-right mode the remaining area starts right after the icon; otherwise
                // only its width shrinks. The ref parameter carries the smaller rectangle back to
                // RenderStyle.
                rect.Width -= dstR.Width;
                if (_grid.View.Rtl==false)
                    rect.X += dstR.Width;
            }
        }

        internal void GetImageRect(Image img, Rectangle contentRect,  StringAlignment a, out Rectangle dstR, out Rectangle srcR)
        {
            // Icons are scaled down to the default row height but never up, so the scale factor is
            // at most 1. Example: default height 20, a 40x40 icon and an area of 100x18 give wh =
            // 20 and s = 0.5. That makes dstR 20x18 and srcR 40 wide by min(40, round(18/0.5) =
            // 36) high.
            int wh = Math.Min(_grid.View.Rows.DefaultSizeDisplay, img.Height);
            float s = wh == img.Height ? 1 : (float)wh / img.Height;
            int dstWidth = Math.Min((int)Math.Round(img.Width * s), contentRect.Width);
            int dstHeight = Math.Min(wh, contentRect.Height);
            // Source sizes are the destination limits divided by the scale, capped at the image
            // size. Any part that does not fit is cropped from the image, not squeezed.
            int srcWidth = Math.Min(img.Width, (int)Math.Round((float)contentRect.Width / s));
            int srcHeight = Math.Min(img.Height, (int)Math.Round((float)contentRect.Height / s));

            dstR = new Rectangle(contentRect.X, contentRect.Y, dstWidth, dstHeight);
            srcR = new Rectangle(0, 0, srcWidth, srcHeight);

            // Near (the default) keeps both rectangles top-aligned. In the example above, Center
            // leaves dstR.Y unchanged since (18-18)/2 = 0, and sets srcR.Y = (40-36)/2 = 2,
            // cropping two source rows at the top and at the bottom.
            switch (a)
            {
                case StringAlignment.Center:
                    dstR.Y += (int)((contentRect.Height - dstHeight) * 0.5f);
                    srcR.Y = (int)((img.Height - srcHeight) * 0.5f);
                    break;
                case StringAlignment.Far:
                    dstR.Y += (contentRect.Height - dstHeight);
                    srcR.Y = img.Height - srcHeight;
                    break;
            }
        }

        private void DrawContent(OwnerDrawCellEventArgs ode, Style styleDisplay, IItemStyle s, Rectangle rect, bool isHighlighted)
        {
            // The grid draws the content itself when there is a sparkline, or when the rule
            // changes none of font style, fore colour, alignment or icon.
            if (ode.Sparkline == null && (s.FontStyle != FontStyle.Regular || !s.ForeColor.IsEmpty ||
                s.TextAlignment != 0 || s.Icon != null))
            {
                Image chkImg = ode.CheckImage;
                
                Image img = ode.Image;
                string text = ode.Text;
                DisplayEnum display = (DisplayEnum)styleDisplay.GetAttribute("Display");
                // ImageOnly drops the text and TextOnly drops the image. None returns without
                // drawing any content, check box included.
                switch (display)
                {
                    case DisplayEnum.ImageOnly:
                        text = null;
                        break;
                    case DisplayEnum.TextOnly:
                        img = null;
                        break;
                    case DisplayEnum.None:
                        return;
                }

                if (chkImg != null)
                {
                    RenderUtils.RenderImage(
                        styleDisplay,
                        ode.Graphics,
                        rect, chkImg,
                        (AlignImageEnum)styleDisplay.GetAttribute("AlignImage"),
                        _grid.View.Rtl);
                }

                var showImg = img != null;
                var showStr = !string.IsNullOrEmpty(text);
                if (showImg || showStr)
                {
                    // The check image is drawn first. A cell image then goes either to the image
                    // position or after the check box.
                    if (showImg && chkImg == null)
                        RenderUtils.RenderImage(styleDisplay, ode.Graphics, rect, ode.Image, (AlignImageEnum)styleDisplay.GetAttribute("AlignImage"), _grid.View.Rtl);
                    else if (showImg && chkImg != null)
                        RenderUtils.RenderImageAfterCheckbox(styleDisplay, ode.Graphics, rect, ode.Image, (AlignImageEnum)styleDisplay.GetAttribute("AlignImage"), _grid.View.Rtl, chkImg);
                    // Only in Stack display is the text area recomputed to leave out the image or
                    // check box; other modes draw text over the same rectangle.
                    if ((showImg|| chkImg != null) && showStr && display== DisplayEnum.Stack)
                        rect = RenderUtils.GetTextRectangle(styleDisplay, rect, img, _grid.View.Rtl, chkImg);

                    if (showStr)
                        DrawString(ode, styleDisplay, s, rect, isHighlighted);
                }
            }
            else
                ode.DrawCell(DrawCellFlags.Content);
        }

        /// <summary>
        /// Draws the cell text with the rule's font style and fore colour, falling back to the
        /// display style's font and colour. It uses the GDI TextRenderer or GDI+ DrawString as
        /// RenderUtils decides. In both paths any raised or inset effect is drawn first, and the
        /// final pass also paints search matches.
        /// </summary>
        private void DrawString(OwnerDrawCellEventArgs ode, Style styleDisplay, IItemStyle s, Rectangle rect, bool isHighlighted)
        {
            var txt = ode.Text;
            if (string.IsNullOrEmpty(txt) || rect.Width <= 0 || rect.Height <= 0)
                return;

            // Text longer than 32000 characters is cut to its first 32000 before measuring and
            // drawing.
            if (txt.Length > 32000)
                txt = txt.Substring(0, 32000);

            Font f = (Font)styleDisplay.GetAttribute("Font");
            if (s.FontStyle != FontStyle.Regular)
                f = new Font(f, s.FontStyle);
            Color c = s.ForeColor.IsEmpty ? ((SolidBrush)styleDisplay.GetAttribute("ForeColor")).Color : s.ForeColor;
            var sb = (Brush)styleDisplay.GetAttribute("SearchBackColor");
            var txtEffect = (TextEffectEnum)styleDisplay.GetAttribute("TextEffect");
            var txtDir = (TextDirEnum)styleDisplay.GetAttribute("Direction");
            if (RenderUtils.GetUseTextRenderer(txt, txtDir, !_grid.View.UseCompatibleTextRendering))
            {
                Color searchBackColor = ((SolidBrush)sb).Color;
                TextFormatFlags fmt = RenderUtils.GetTextFormatFlags(styleDisplay, s, txt, _grid.View.Rtl);

                // See DrawCore method in TextRenderer class:
                switch (txtEffect)
                {
                    case TextEffectEnum.Flat:
                        break;
                    default:
                        // Raised draws a shadow copy one pixel down-right; any other non-flat
                        // effect draws a light copy one pixel up-left. The rectangle is then
                        // restored so the main text stays in place.
                        int offset = txtEffect == TextEffectEnum.Raised ? 1 : -1;
                        SolidBrush b = txtEffect == TextEffectEnum.Raised ? StyleContext._shadowBrush : StyleContext._lightBrush;
                        rect.Offset(offset, offset);
                        TextRenderer.DrawText(ode.Graphics, txt, f, rect, b.Color, fmt);
                        rect.Offset(-offset, -offset);
                        break;
                }
                
                Win.Drawing.StringRendererGDI.HighlightSubstring(ode.Graphics, f, fmt, c, rect, txt, searchBackColor, ode.Search);
            }
            else
            {
                // A box no taller than one line of "A" is a short box. GetStringFormat then turns
                // off LineLimit and NoClip and forces top alignment, so a partly visible line
                // still shows from the top.
                bool shortBox = rect.Height <= ode.Graphics.MeasureString("A", f).Height;
                using (StringFormat fmt = GetStringFormat(styleDisplay, s, txt, shortBox))
                {
                    System.Drawing.Drawing2D.Matrix m = null;
                    System.Drawing.Drawing2D.GraphicsState gs = null;
                    // May save the graphics state and set a 180-degree transform. The state is
                    // restored and the matrix disposed before the StringFormat is released.
                    ApplyRotation(ode.Graphics, rect, txtDir, txt, fmt, out m, out gs);
                    
                    // See DrawCore method in TextRenderer class:
                    switch (txtEffect)
                    {
                        case TextEffectEnum.Flat:
                            break;
                        default:
                            int offset = txtEffect == TextEffectEnum.Raised ? 1 : -1;
                            SolidBrush b = txtEffect == TextEffectEnum.Raised ? StyleContext._shadowBrush : StyleContext._lightBrush;
                            rect.Offset(offset, offset);
                            ode.Graphics.DrawString(txt, f, b, rect, fmt);
                            rect.Offset(-offset, -offset);
                            break;
                    }
                    
                    using (var b = new SolidBrush(c))
                        Win.Drawing.StringRendererGDIPlus.HighlightSubstring(ode.Graphics, f, fmt, b, rect, txt, sb, ode.Search);
                    
                    if (gs != null)
                    {
                        ode.Graphics.Restore(gs);
                        m.Dispose();
                    }
                }
            }

            if (s.FontStyle != FontStyle.Regular)
                f.Dispose();
        }

        /// <summary>
        /// Returns null when the view is disposed. Otherwise it copies the display style's format
        /// and applies trimming and wrap. Alignment comes from the rule's TextAlignment when it is
        /// non-zero, or else from the style's AlignHorz and AlignVert.
        /// </summary>
        internal StringFormat GetStringFormat(Style styleDisplay, IItemStyle s, string str, bool shortBox)
        {
            if (_grid.View.IsDisposed)
                return null;

            if (str == null)
                str = string.Empty;

            bool rtl = _grid.View.Rtl;
            StringFormat format = new StringFormat(styleDisplay.GetStringFormat());
            format.Trimming = (StringTrimming)styleDisplay.GetAttribute("Trimming");
            bool wrap = (bool)styleDisplay.GetAttribute("Wrap");
            SetFormatFlag(format, StringFormatFlags.NoWrap, !wrap);

            if (s.TextAlignment != 0)
            {
                switch (s.TextAlignment)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.TopRight:
                        format.LineAlignment = StringAlignment.Near;
                        break;

                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        format.LineAlignment = StringAlignment.Center;
                        break;

                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        format.LineAlignment = StringAlignment.Far;
                        break;
                }

                switch (s.TextAlignment)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        format.Alignment = StringAlignment.Near;
                        break;

                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        format.Alignment = StringAlignment.Center;
                        break;

                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        format.Alignment = StringAlignment.Far;
                        break;
                }
            }
            else
            {
                switch ((AlignHorzEnum)styleDisplay.GetAttribute("AlignHorz"))
                {
                    case AlignHorzEnum.Near:
                    case AlignHorzEnum.Justify: // Justify is not supported
                        format.Alignment = StringAlignment.Near;
                        break;
                    case AlignHorzEnum.Far:
                        format.Alignment = StringAlignment.Far;
                        break;
                    case AlignHorzEnum.General:
                        // General alignment puts numeric text at Far (right) in left-to-right
                        // mode. In right-to-left mode it starts at Near, and the numeric branch
                        // below flips it to Far with the direction flag off, so numbers end up
                        // right-aligned either way.
                        format.Alignment = rtl ? StringAlignment.Near : (C1.Win.BrateTra.Util.Types.IsNumeric(str) ? StringAlignment.Far : StringAlignment.Near);
                        break;
                    case AlignHorzEnum.Center:
                        format.Alignment = StringAlignment.Center;
                        break;
                }
                
                switch ((AlignVertEnum)styleDisplay.GetAttribute("AlignVert"))
                {
                    case AlignVertEnum.Top:
                        format.LineAlignment = StringAlignment.Near;
                        break;
                    case AlignVertEnum.Center:
                        format.LineAlignment = StringAlignment.Center;
                        break;
                    case AlignVertEnum.Bottom:
                        format.LineAlignment = StringAlignment.Far;
                        break;
                }
            }
            
            // Short boxes show partial lines, clip and align to the top. Taller boxes limit output
            // to whole lines and skip clipping only when trimming is on.
            if (shortBox)
            {
                SetFormatFlag(format, StringFormatFlags.LineLimit, false);
                SetFormatFlag(format, StringFormatFlags.NoClip, false);
                format.LineAlignment = StringAlignment.Near;
            }
            else
            {
                SetFormatFlag(format, StringFormatFlags.LineLimit, true);
                SetFormatFlag(format, StringFormatFlags.NoClip, format.Trimming != StringTrimming.None);
            }

            // Trailing spaces are measured only when text is aligned to its trailing edge (Far in
            // left-to-right, Near in right-to-left), so they keep a gap at that edge. Otherwise
            // the flag is cleared.
            if (str.EndsWith(" ") && (format.Alignment == StringAlignment.Far && !rtl || format.Alignment == StringAlignment.Near && rtl))
                SetFormatFlag(format, StringFormatFlags.MeasureTrailingSpaces, true);
            else if ((format.FormatFlags & StringFormatFlags.MeasureTrailingSpaces) != 0)
                SetFormatFlag(format, StringFormatFlags.MeasureTrailingSpaces, false);

            // Numbers are laid out left-to-right even in right-to-left mode, with Near and Far
            // swapped to keep them on the same visual side.
            if (rtl && C1.Win.BrateTra.Util.Types.IsNumeric(str))
            {
                SetFormatFlag(format, StringFormatFlags.DirectionRightToLeft, false);
                switch (format.Alignment)
                {
                    case StringAlignment.Far:
                        format.Alignment = StringAlignment.Near;
                        break;
                    case StringAlignment.Near:
                        format.Alignment = StringAlignment.Far;
                        break;
                }
            }
            else
                SetFormatFlag(format, StringFormatFlags.DirectionRightToLeft, rtl);
            
            // Vertical layout is always cleared here; ApplyRotation sets it again for vertical
            // text directions.
            SetFormatFlag(format, StringFormatFlags.DirectionVertical, false);

            return format;
        }

        private void SetFormatFlag(StringFormat format, StringFormatFlags f, bool value)
        {
            // Does nothing once the view is disposed. Otherwise it sets or clears the bit, for
            // example value false gives FormatFlags & ~f.
            if (_grid.View.IsDisposed)
                return;
            format.FormatFlags = value ? format.FormatFlags | f : format.FormatFlags & ~f;
        }

        private void ApplyRotation(Graphics g, Rectangle r, TextDirEnum td, string str, StringFormat format, out System.Drawing.Drawing2D.Matrix m, out System.Drawing.Drawing2D.GraphicsState gs)
        {
            m = null;
            gs = null;
            // Horizontal text and any direction other than Up or Down leave the format and the
            // transform untouched, with m and gs left null.
            if (td != TextDirEnum.Horizontal)
            {
                bool isVertEastAsian = false;
                foreach (char c in str)
                {
                    if (c >= 0x3000 && c <= 0x303F || //IDEOGRAPHIC                    
                        c >= 0x3040 && c <= 0x309F || //HIRAGANA                      
                        c >= 0x30A0 && c <= 0x30FF || //KATAKANA
                        c >= 0xFF00 && c <= 0xFFEF || //Full-width Roman char.
                        c >= 0x4E00 && c <= 0x9FFF  //jp kanji
                        )
                    {
                        isVertEastAsian = true;
                        break;
                    }
                }
                // If any character falls in the listed East Asian ranges, Up is drawn as Down, so
                // such text always reads top to bottom.
                if (isVertEastAsian && td == TextDirEnum.Up)
                    td = TextDirEnum.Down;

                switch (td)
                {
                    // Up uses the vertical and right-to-left flags plus a 180-degree rotation
                    // about the rectangle's centre. The caller gets gs and m back so it can
                    // restore the state; Down sets the flags without any transform.
                    case TextDirEnum.Up:
                        SetFormatFlag(format, StringFormatFlags.DirectionVertical, true);
                        SetFormatFlag(format, StringFormatFlags.DirectionRightToLeft, true);
                        gs = g.Save();
                        m = new System.Drawing.Drawing2D.Matrix();
                        m.RotateAt(180, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
                        g.Transform = m;
                        break;
                    case TextDirEnum.Down:
                        SetFormatFlag(format, StringFormatFlags.DirectionVertical, true);
                        SetFormatFlag(format, StringFormatFlags.DirectionRightToLeft, true);
                        break;
                }
            }
        }
    }
    #endregion
}
