/*
 * Supplies the per-cell drawing pieces of the grid: it paints the outline button bar, picks header
 * theme states, gathers the glyphs a cell shows, finds the error text behind the error glyph,
 * chooses the state style for hover, search, highlight, focus and editing, marks search matches
 * and cycles check states. GetCellGlyphs calls its Get...Image helpers in a fixed order, and most
 * of them go through AddGlyph, which trims the width of one shared rectangle so that later glyphs
 * only get the space left over. Error reporting reads the shared _editorValidationFailedReason
 * field: while it holds a failure reason, GetErrorInfo builds text from the edited column's
 * validation rules instead of raising the row and cell error events, and the error glyph also
 * pushes the active editor aside. Check states come from the grid model and move through a
 * two-state or a tri-state cycle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Reflection;
using C1.Win.BrateTra.MultiRow;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.BaseControls;
using C1.Win.BrateTra.Util.Localization;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.CoditionalFormatting;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Base class for grid.
    /// </summary>
    public abstract partial class BrateTraBase : ScrollableControl, IFlexGridMultiRow, C1.Util.Localization.ICustomLocalizer, IFormattableView, IFlexDataGrid, global::System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Draws one outline button per tree level plus a final "*" button at the start of the
        /// cell, then renders the cell's own text and image in the width that is left, and returns
        /// that narrowed rectangle. Example: with MaxNodeLevel 1, maxIndent is 2, the loop draws
        /// buttons "1", "2" and "*", and the text area is narrowed by three button widths and, in
        /// left-to-right layout, moved right by the same amount.
        /// </summary>
        internal Rectangle DrawButtonBar(Graphics g, int row, int col, C1.Win.BrateTra.Util.Styles.Style s,  DrawCellFlags flags, Rectangle rc, string str, Image img, DrawColorMode colorMode = DrawColorMode.Color)
        {
            // The clone is what the loop changes (centered alignment, or a style from the
            // owner-draw handler), so the caller's style s keeps its own settings for the text
            // rendered after the buttons.
            var style = s.DeepClone(false);
            var sellaRex = new SellaRex(style);
            Rectangle buttonRectangle = Rectangle.Empty;
            string Text = string.Empty;
            Image image = null;
            // glyphWidthMax equals the number of buttons the loop draws (levels 0 through
            // maxIndent) and is used to reserve their total width.
            var maxIndent = _gridModel._rows.MaxNodeLevel + 1;
            var glyphWidthMax = maxIndent + 1;

            // Without themed headers the whole cell background is painted once up front, and only
            // when no element renderer is set; the Background flag is then cleared either way, so
            // neither the buttons nor the text refill it.
            if (!_themedColHeaders)
            {
                if (GetRenderer() == null && (flags & DrawCellFlags.Background) != 0)
                {
                    StyleRender(g, row, col, s, rc, null, null,
                        null, DrawCellFlags.Background, null, colorMode);
                }
                flags = flags & ~DrawCellFlags.Background;
            }
            for (int level = 0; level <= maxIndent; level++)
            {
                style.SetAttribute("AlignHorz", Util.Styles.AlignHorzEnum.Center, false);
                buttonRectangle = Tree.GetButtonRect(rc, level, Rtl);
                // Buttons are numbered from 1; the last button, at level maxIndent, shows "*".
                Text = (level == maxIndent) ? "*" : string.Format("{0}", level + 1);
                image = null;
                // In owner-draw mode a handler may draw the button itself (Handled skips the
                // default drawing) or change the style, text and image used for it; a replaced
                // style stays in the variable and so is also used for the following levels.
                if (_drawMode == DrawModeEnum.OwnerDraw)
                {
                    var e = new OwnerDrawOutlineButtonEventArgs(this, g, row, col, level, sellaRex, buttonRectangle, Text, image);
                    OnOwnerDrawOutlineButton(e);
                    if (e.Handled)
                        continue;
                    style = e.StyleDisplay;
                    Text = e.Text;
                    image = e.Image;
                }
                DrawOutlineButton(g, row, col, style, buttonRectangle, Text, image, flags, colorMode);
            }

            // The reserved width is the last button rectangle's width times the button count,
            // which matches the drawn buttons when they share one width. In right-to-left layout
            // the buttons sit on the right, so only the width shrinks and X stays.
            int glyphWidth = buttonRectangle.Width * glyphWidthMax;
            if (!Rtl)
            { rc.X += glyphWidth; }
            rc.Width -= glyphWidth;
            // Themed headers draw a header background behind the text area and then only the
            // content, so the style's own background and border are not drawn.
            if (_themedColHeaders)
            {
                if ((flags & DrawCellFlags.Background) != 0)
                {
                    int themeState = GetHeaderThemeState(row, col);
                    DrawHeader(g, rc, themeState, false);
                }

                if ((flags & DrawCellFlags.Content) != 0)
                {
                    // draw only string
                    s.Render(g, rc, str, img, RenderFlags.Content, colorMode);
                }
            }
            else
            {
                // DrawCellFlags values are cast straight to RenderFlags, so the two enums have to
                // keep matching bit values.
                RenderFlags renderflags = (RenderFlags)flags;
                s.Render(g, rc, str, img, renderflags, colorMode);
            }
            return rc;
        }

        /// <summary>
        /// Draws one outline button with the same rules the text area uses: a themed header
        /// background plus content only when headers are themed, otherwise the style renders
        /// whatever the flags ask for.
        /// </summary>
        internal void DrawOutlineButton(Graphics g, int row, int col, C1.Win.BrateTra.Util.Styles.Style s, Rectangle rc, string str,
            Image img, DrawCellFlags flags, DrawColorMode colorMode = DrawColorMode.Color)
        {
            if (_themedColHeaders)
            {
                if ((flags & DrawCellFlags.Background) != 0)
                {
                    int themeState = GetHeaderThemeState(row, col);
                    DrawHeader(g, rc, themeState, false);
                }

                if ((flags & DrawCellFlags.Content) != 0)
                {
                    // draw only string
                    s.Render(g, rc, str, img, RenderFlags.Content, colorMode);
                }
            }
            else
            {
                RenderFlags renderflags = (RenderFlags)flags;
                s.Render(g, rc, str, img, renderflags, colorMode);
            }
        }

        /// <summary>
        /// Renders a cell through its style. Fixed header cells under themed headers get the
        /// theme's header background instead of the style's background and border, unless an
        /// element renderer is set, in which case the style draws everything.
        /// </summary>
        internal void StyleRender(Graphics g, int row, int col, C1.Win.BrateTra.Util.Styles.Style s,
            Rectangle rc, string str, IList<CharacterRange> search, Image img, DrawCellFlags flags, Sparkline sparkline, DrawColorMode colorMode = DrawColorMode.Color,
            Image checkImage = null)
        {
            if (GetRenderer() == null) // expect element render skip default theme drawing
            {
                // && binds tighter than ||, so this holds for a fixed row under themed column
                // headers or for a fixed column under themed row headers.
                if (_themedColHeaders && row < Rows.Fixed || _themedRowHeaders && col < Cols.Fixed)
                {
                    if ((flags & (DrawCellFlags.Background | DrawCellFlags.Border)) != 0)
                    {
                        this.DrawHeader(g, rc, this.GetHeaderThemeState(row, col), false);
                        flags &= ~(DrawCellFlags.Background | DrawCellFlags.Border);
                    }
                }
            }
            // isFooter is true only when this row is the first row of the footer rows collection;
            // it is passed on to Style.Render.
            var isFooter = Footers.Rows.IndexOf(Rows[row]) == 0;
            s.Render(g, rc, str, search, img, (RenderFlags)flags, sparkline, isFooter, colorMode, checkImage);
        }

        /// <summary>
        /// Repaints every currently hovered range so the hover style is removed, then forgets them.
        /// </summary>
        internal virtual void ClearHoveredCells()
        {
            foreach (var r in HoveredCellRanges)
                Invalidate(r);

            HoveredCellRanges.Clear();
        }

        /// <summary>
        /// Recomputes the hovered range for the cell under the mouse. Nothing happens while
        /// hovering is off or while the mouse stays inside the current range, which avoids
        /// repainting on every move within the same row or column.
        /// </summary>
        internal virtual void UpdateHoverRange(int row, int col)
        {
            if (HoverMode == HoverMode.None || (HoveredCellRanges.Count > 0 && HoveredCellRanges[0].Contains(row, col)))
                return;

            ClearHoveredCells();

            // Negative indices mean the mouse is not over a cell, so the old hover is only
            // cleared.
            if (row < 0 || col < 0)
                return;

            // The shape of the range comes from the model's hover mode derived from the selection
            // mode, not from HoverMode itself; LastHoverMode records which one was applied.
            LastHoverMode = GridModel.HoverModeBySelectionMode;
            switch (GridModel.HoverModeBySelectionMode)
            {
                case HoverMode.Cell:
                    HoveredCellRanges.Add(this.GetCellRange(row, col));
                    break;

                case HoverMode.Row:
                    // Row hover spans from column 0 to RightCol, column hover (below) from row 0
                    // to BottomRow.
                    HoveredCellRanges.Add(this.GetCellRange(row, 0, row, RightCol));
                    break;

                case HoverMode.Column:
                    HoveredCellRanges.Add(this.GetCellRange(0, col, BottomRow, col));
                    break;
            }
            Invalidate(HoveredCellRanges.First());
        }

        /// <summary>
        /// Gets the theme state for the header cell at the specified row and column index.
        /// </summary>
        /// <param name="row">The header row index.</param>
        /// <param name="col">The header column index.</param>
        /// <returns>A value indicating the theme state of the header cell.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual int GetHeaderThemeState(int row, int col)
        {
            // HotTrack holds the column in X and the row in Y. Example: the hot-tracked cell in
            // the top-left fixed corner gets 3, other corner cells 1. All other cells get 2 when
            // hot-tracked and 1 when not, negated for cells in the fixed columns, so a hot-tracked
            // row header gives -2.
            var isCurrent = (HotTrack.Y == row && HotTrack.X == col);
            if (row < Rows.Fixed && col < Cols.Fixed)
            {
                return (!isCurrent) ? 1 : 3;
            }

            int state = isCurrent ? 2 : 1;
            if (col >= Cols.Fixed)
                return state;
            else
                return -state;
        }

        /// <summary>
        /// Public overload for callers that only need the left, right and sort glyphs; the
        /// expression, pin and detail glyphs are computed and discarded.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual bool GetCellGlyphs(int row, int col, Rectangle rc, out Image glyphLeft, out Image glyphRight, out Image glyphSort)
        {
            Image glyphExp = null;
            Image glyphP = null;
            Image glyphD = null;
            return GetCellGlyphs(row, col, rc, out glyphLeft, out glyphRight, out glyphSort, out glyphExp, out glyphP, out glyphD);
        }

        /// <summary>
        /// Collects up to six glyphs for a cell and returns true if any is present. Each helper
        /// that takes rc by ref narrows its width by the glyph it adds, so the order of the calls
        /// decides which glyphs win when space is short: error, filter, pin, expression, details,
        /// then the new-row or cursor glyph. A row 10 pixels high or less gets no glyphs at all.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual bool GetCellGlyphs(int row, int col, Rectangle rc, out Image glyphLeft, out Image glyphRight, out Image glyphSort, out Image glyphExpression, out Image glyphPin, out Image glyphDetails)
        {
            int dataCol;
             Image img = null;
            glyphDetails =  null;
            glyphSort = glyphLeft = glyphRight = glyphExpression = glyphPin = img;

            // Cannot draw glyph anywhere for too small row
            if(rc.Height <= 10)
                return false;
            // Filter, expression and sort are looked up by the data column, which can differ from
            // the visual column under multi-row layout; the other glyphs use the visual column.
            dataCol = MultiRow.GetDataColumnIndex(row, col);

            //if possible fit glyphs in cell
            glyphLeft = GetErrorInfoImage(row, col, ref rc);
            glyphRight = GetFilterImage(row, dataCol, ref rc);
            glyphPin = GetPinImage(row, col, ref rc);
            glyphExpression = GetExpressionImage(row, dataCol, ref rc); 
            // The sort glyph takes no width from rc, unlike the others.
            glyphSort = GetSortImage(row, dataCol);
            glyphDetails = GetDetailImage(row,col, ref rc);
            // New-row and cursor glyphs only fill the left slot while it is still empty, so an
            // error glyph takes precedence over both, and a new-row glyph over the cursor.
            glyphLeft = GetNewRowImage(row, col, ref rc, glyphLeft);
            glyphLeft = GetDBCursor(row, col, ref rc, glyphLeft);

            // The right-to-left swap only exchanges the left and right slots; the sort, pin,
            // expression and detail glyphs are returned unchanged.
            bool result = glyphLeft != null || glyphRight != null || glyphSort != null || glyphExpression != null
                || glyphPin != null || glyphDetails != null;
            // swap for RTL
            if (result && Rtl)
                SwapImages(ref glyphLeft, ref glyphRight);
            return result;
        }

        /// <summary>
        /// Prefers the error provider's own icon and falls back to the built-in ErrorInfo glyph;
        /// both shrink rc. When a glyph is produced, a failing editor in this cell is moved out of
        /// its way.
        /// </summary>
        private Image GetErrorInfoImage(int row, int col, ref Rectangle rc)
        {
            Image glyphLeft = null;

            if (_showErrors && GetErrorInfo(row, col) != null)
            {
                glyphLeft = GetC1ErrorProviderIconImage(row, col, ref rc);
                glyphLeft = glyphLeft ?? AddGlyph(row, col, ref rc, GlyphEnum.ErrorInfo);
            }

            if (glyphLeft != null)
            {
                UpdateEditorPostionForErrorInfo(row, col, glyphLeft.Width);
            }

            return glyphLeft;
        }

        /// <summary>
        /// Acts only while this cell is being edited and the editor has failed validation. Example:
        /// a 16-pixel icon frees 20 pixels (4 of padding); the editor is narrowed by 20 and, in
        /// left-to-right layout, also moved 20 pixels right, while in right-to-left layout the
        /// error glyph is swapped to the right side, so narrowing alone clears it.
        /// </summary>
        private void UpdateEditorPostionForErrorInfo(int rowIndex, int columnIndex, int errorImageWidth)
        {
            if (!IsCellEditing(rowIndex, columnIndex) || _editorValidationFailedReason is EditorValidationFailedReason.None)
                return;

            var editorRect = GetCellRectEditor(rowIndex, columnIndex);
            var width = errorImageWidth + 4;
            editorRect.Width -= width;
            if (!Rtl)
                editorRect.X += width;

            (Editor as IC1EmbeddedEditor)?.NormeRelUpdateBounds(editorRect);
        }

        /// <summary>
        /// Finds the column's position in the sort order; the loop does not stop at a match, so if
        /// the column appears more than once the last position counts. A glyph needs a sort
        /// position mode other than None and at least one fixed row.
        /// </summary>
        private Image GetSortImage(int row, int col)
        {
            Image glyphSort = null;
            int sortPos = -1;
            for (int i = 0; i < _gridModel.LastSortedColumns.Count; i++)
            {
                if (Cols[col] == _gridModel.LastSortedColumns[i])
                {
                    sortPos = i;
                }
            }

            if (ShowSortPosition != ShowSortPositionEnum.None && sortPos != -1 && Rows.Fixed > 0)
            {
                // With multi-row layout every fixed row below the column-header rows may show it;
                // otherwise only the glyph row does.
                var draw = MultiRow.MultiRowEnabled ? (row >= MultiRow.HeaderRowCount && row < Rows.Fixed) : (row == Rows.GetGlyphRow());
                if (draw && Rows.GlyphVisible)
                {
                    SortFlags sf = _gridModel.LastSortedColumns[sortPos].Sort;
                    if ((sf & (SortFlags.Ascending | SortFlags.Descending)) != 0)
                    {
                        // When both direction bits are set, Ascending wins.
                        GlyphEnum ge = ((sf & SortFlags.Ascending) != 0) ? GlyphEnum.Ascending : GlyphEnum.Descending;
                        glyphSort = Glyphs[ge];
                    }
                }
            }
            return glyphSort;
        }

        /// <summary>
        /// The filter handler reports GlyphEnum.Ascending to mean no filter glyph, so that value is
        /// never added here.
        /// </summary>
        private Image GetFilterImage(int row, int col, ref Rectangle rc)
        {
            Image result = null;
            if (row == Rows.GetGlyphRow() && Rows.GlyphVisible)
            {
                GlyphEnum g = _filterHandler.GetFilterGlyph(row, col);
                if (g != GlyphEnum.Ascending)
                    result = AddGlyph(row, col, ref rc, g);
            }

            return result;
        }

        /// <summary>
        /// Pin glyphs appear only on the glyph row while pinning is allowed. Fixed columns get none
        /// (Ascending again serves as the no-glyph value), frozen columns get Unpin and all other
        /// columns Pin.
        /// </summary>
        private Image GetPinImage(int row, int col, ref Rectangle rc)
        {
            Image glyphPin = null;
            if (_allowPinning != AllowPinning.None && row == Rows.GetGlyphRow() && Rows.GlyphVisible)
            {
                GlyphEnum g = GlyphEnum.Ascending;
                if (!Cols.IsFixed(col))
                {
                    if (Cols.IsFrozen(col))
                    {
                        g = GlyphEnum.Unpin;
                    }
                    else
                    {
                        g = GlyphEnum.Pin;
                    }
                }
                if (g != GlyphEnum.Ascending)
                    glyphPin = AddGlyph(row, col, ref rc, g);
            }
            return glyphPin;
        }

        /// <summary>
        /// The expression editor glyph is offered only where the model reports the column's
        /// expression as editable.
        /// </summary>
        private Image GetExpressionImage(int row, int col, ref Rectangle rc)
        {
            Image glyphExpression = null;
            if (row == Rows.GetGlyphRow() && Rows.GlyphVisible && _gridModel.ExpressionHelper.IsColumnExpressionEditable(col))
                glyphExpression = AddGlyph(row, col, ref rc, GlyphEnum.ExpressionEditor);
            return glyphExpression;
        }
        

        /// <summary>
        /// Shown only in the first column when fixed columns exist, for a row flagged New, if the
        /// remaining width exceeds c_minimumGlyphImageSize and no error glyph took the left slot.
        /// </summary>
        private Image GetNewRowImage(int row, int col, ref Rectangle rc, Image glyphLeft)
        {
            if (glyphLeft == null && col == 0 && Cols.Fixed > 0
                 && (_gridModel.Rows[row]._flags & RowColFlags.New) != 0 && rc.Width > c_minimumGlyphImageSize)
            {
                glyphLeft = AddGlyph(row, col, ref rc, GlyphEnum.DBAdd);
            }
            return glyphLeft;
        }

        /// <summary>
        /// Marks the current row in the first column with the same width and left-slot rules as the
        /// new-row glyph; _showCursor turns it off.
        /// </summary>
        internal virtual Image GetDBCursor(int row, int col, ref Rectangle rc, Image glyphLeft)
        {
            if (glyphLeft == null && col == 0 && Cols.Fixed > 0 && _showCursor &&
                row == this.Row && rc.Width > c_minimumGlyphImageSize)
            {
                glyphLeft = AddGlyph(row, col, ref rc, GlyphEnum.DBCursor);
            }
            return glyphLeft;
        }

        /// <summary>
        /// Only rows of type RowWithDetails get a detail glyph, Collapsed or Expanded to match the
        /// row's state; it is added even when the left slot already holds a glyph.
        /// </summary>
        private Image GetDetailImage(int row, int col, ref Rectangle rc)
        {
            Image detailImage = null;
            if (col == 0 && Cols.Fixed > 0 && rc.Width > c_minimumGlyphImageSize)
            {
                RowWithDetails rowDetails = Rows[row] as RowWithDetails;
                if (rowDetails != null)
                {
                    if (rowDetails.Collapsed)
                        detailImage = AddGlyph(row, col, ref rc, GlyphEnum.DetailCollapsed);
                    else
                        detailImage = AddGlyph(row, col, ref rc, GlyphEnum.DetailExpanded);
                }
            }
            return detailImage;
        }

        /// <summary>
        /// Used only in right-to-left layout, so the error, new-row and cursor glyphs end up in the
        /// right slot and the filter glyph in the left one.
        /// </summary>
        private void SwapImages(ref Image glyphLeft, ref Image glyphRight)
        {
            // swap LEFT RIGHT glyphs for RTL
            Image temp = glyphLeft;
            glyphLeft = glyphRight;
            glyphRight = temp;
        }
        
        /// <summary>
        /// Gets or sets the color of the DBCursor glyph.
        /// </summary>
        protected Color? DBCursorColor
        {
            // When this holds a color, AddGlyph draws the cursor glyph tinted with it; null keeps
            // the stock glyph.
            get
            {
                return _dBCursorColor;
            }
            set
            {
                _dBCursorColor = value;
            }
        }

        /// <summary>
        /// Adds the specified glyph and update the rectangle so that subsequent calls store their
        /// glyphs on different areas of the cell.
        /// </summary>
        /// <param name="glyphEnum">Type of glyph to add.</param>
        /// <param name="rc">Rectangle to store glyph.</param>
        /// <param name="useRect">True to check rectangle.</param>
        /// <returns>
        /// Image of added glyph or null if no room for a glyph.
        /// </returns>
        internal Image AddGlyph(int row, int col, ref Rectangle rc, GlyphEnum glyphEnum, bool useRect = true)
        {
            // Without a glyph set nothing can be added, and rc stays unchanged.
            if (Glyphs == null)
                return null;

            Image img = null;
            if (glyphEnum == GlyphEnum.DBCursor)
            {
                // A color set through DBCursorColor makes the image worker produce a tinted cursor
                // image; otherwise the cached glyph is used.
                img = _dBCursorColor.HasValue ? _imageWorker.GetColoredImage("DBCursor", null, _dBCursorColor.Value) : (Bitmap)Glyphs[glyphEnum];
            }
            else
                img = Glyphs[glyphEnum];

            // A glyph wider than the remaining space is dropped and rc is left as is; with useRect
            // false the check is skipped and the width is subtracted anyway. Only the width
            // shrinks and X never moves, so the drawing code decides on which side each glyph
            // goes.
            if (img.Width > rc.Width && useRect)
                return null;

            rc.Width -= img.Width;
            if (Rtl && glyphEnum == GlyphEnum.DBCursor)
            {
                // In right-to-left layout the cursor is mirrored horizontally into a new bitmap so
                // it points the other way; the cached glyph itself is not flipped.
                Bitmap bmp = new Bitmap(img);
                bmp.RotateFlip(RotateFlipType.RotateNoneFlipX);
                return bmp;
            }
            return img;
        }

        /// <summary>
        /// Reads a property named Icon of type Icon from the attached error provider by reflection.
        /// The icon is scaled to fit the ErrorInfo glyph's size with its aspect ratio kept, checked
        /// and subtracted from rc the way AddGlyph does it, and redrawn with bicubic interpolation
        /// into a new bitmap that is returned to the caller; the intermediate bitmap is disposed.
        /// Returns null when any step finds nothing or the icon does not fit.
        /// </summary>
        internal Bitmap GetC1ErrorProviderIconImage(int row, int col, ref Rectangle rc, bool useRect = true)
        {
            Component provider = C1SuperErrorProvider;
            if (provider != null)
            {
                PropertyInfo iconProp = provider.GetType().GetProperty("Icon", typeof(Icon));
                if (iconProp != null)
                {
                    Icon icon = iconProp.GetValue(provider, null) as Icon;
                    if (icon != null)
                    {
                        var imgGlyph = Glyphs[GlyphEnum.ErrorInfo];

                        using (Bitmap bitmap = icon.ToBitmap())
                        {
                            Size scaledSize = ScaleSizeToFitAnother(bitmap.Size, imgGlyph.Size);
                            #region skip too large images
                            if (scaledSize.Width > rc.Width && useRect)
                                return null;
                            rc.Width -= scaledSize.Width;
                            #endregion

                            // icon image must be resized as it was already resized in glyph image cache
                            Bitmap result = new Bitmap(scaledSize.Width, scaledSize.Height);
                            using (Graphics g = Graphics.FromImage(result))
                            {
                                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                g.DrawImage(bitmap,
                                    new Rectangle(0, 0, result.Width, result.Height),
                                    0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel);
                                return result;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scales a size to fit according by a standard size while saving aspect ratio of the size.
        /// </summary>
        /// <param name="sizeToFit">The size to scale to fit another standard size.</param>
        /// <param name="sizeStandard">The standard size</param>
        /// <returns>
        /// An <see cref="Size"/> that has been scaled to fit according another standard size. 
        /// If failed, Size.Empty will be return.
        /// </returns>
        private Size ScaleSizeToFitAnother(Size sizeToFit, Size sizeStandard)
        {
            // Compares aspect ratios: if the standard box is relatively wider than the source, the
            // height is set to the box and the width scaled, otherwise the width is set. Example:
            // 32x16 into 16x16 gives 16x8, and 16x32 into 16x16 gives 8x16. A zero-sized source
            // leads to NaN and thus Size.Empty; Convert.ToInt32 rounds to the nearest integer.
            double w1 = Convert.ToDouble(sizeToFit.Width);
            double h1 = Convert.ToDouble(sizeToFit.Height);
            double w2 = Convert.ToDouble(sizeStandard.Width);
            double h2 = Convert.ToDouble(sizeStandard.Height);
            double w = 0;
            double h = 0;
            if (w2 / h2 > w1 / h1)
            {
                w = h2 / h1 * w1;
                h = h2;
            }
            else
            {
                w = w2;
                h = w2 / w1 * h1;
            }
            Size result = Size.Empty;
            if (!double.IsNaN(w) && !double.IsNaN(h))
            {
                result = new Size(Convert.ToInt32(w), Convert.ToInt32(h));
            }
            return result;
        }

        /// <summary>
        /// Returns a description of an error associated with a grid cell, or null if there is no error.
        /// </summary>
        /// <remarks>
        /// Call this method to retrieve details of an error associated with a grid cell or row. If there is no error,
        /// the method returns null.
        /// </remarks> 
        internal string GetErrorInfo(int row, int col)
        {
            //bounds check for parameters
            if (row < 0 || col < 0)
                return null;

            // Sources are tried in turn and the first non-empty text wins: the event handlers or
            // the editor's validation failure, then the bound item's IDataErrorInfo.
            GetErrorInfoEventArgs e = new GetErrorInfoEventArgs(row, col);

            // While the editor holds no validation failure, the first column (when fixed columns
            // exist) raises the row error event, non-fixed cells raise the cell error event, and
            // other fixed cells raise neither. A failure replaces both events with text built from
            // the column's validation rules.
            if (_editorValidationFailedReason is EditorValidationFailedReason.None)
            {
                //raise appropriate events first
                if (col == 0 && Cols.Fixed > 0)
                {
                    OnGetRowErrorInfo(e);
                }
                else if (!IsCellFixed(row, col))
                {
                    OnGetCellErrorInfo(e);
                }
            }
            else
            {
                AssignEditorError(e, row, col);
            }

            if ((e.ErrorText != null) && (e.ErrorText.Length > 0))
                return e.ErrorText;

            //then data source stuff
            if (_gridModel.IsDataBound())
            {
                // Only rows whose bound item implements IDataErrorInfo contribute. A named column
                // asks for that property's error; an unnamed first column falls back to the item's
                // row-level Error. Empty strings are reported as null.
                IDataErrorInfo errorInfo = Rows[row].DataSource as IDataErrorInfo;
                if (errorInfo != null)
                {
                    string colName = Cols[col].Name;
                    if ((colName != null) && (colName.Length > 0))
                    {
                        string text = errorInfo[colName];
                        if ((text != null) && (text.Length > 0))
                            return text;
                        else
                            return null;
                    }
                    else if (col == 0 && Cols.Fixed > 0)
                    {
                        string text = errorInfo.Error;
                        if ((text != null) && (text.Length > 0))
                            return text;
                        else
                            return null;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Fills in the error text only for the cell the edit handler is editing, using the first
        /// validation rule of the type that failed. A rule's own message is preferred and an empty
        /// one falls back to a localized default. Placeholder {0} is always the column caption; for
        /// string length {1} is the maximum and {2} the minimum, for range {1} is the minimum and
        /// {2} the maximum, and for compare {1} is the caption of the column named by
        /// OtherProperty.
        /// </summary>
        private void AssignEditorError(GetErrorInfoEventArgs e, int rowIndex, int columnIndex)
        {
            GridEditHandler editHandler = EditHandler;
            if (editHandler == null)
                return;

            int editRowIndex = editHandler.Row;
            int editColumnIndex = editHandler.Col;

            if (editRowIndex != rowIndex || editColumnIndex != columnIndex)
                return;

            var column = Cols?[editColumnIndex];
            if (column == null)
                return;
            string caption = column?.Caption;

            switch (_editorValidationFailedReason)
            {
                case EditorValidationFailedReason.Required:
                    string messageRequired = column?.EditorValidation?.FirstOrDefault(r => r is RequiredRule)?.ErrorMessage;
                    messageRequired = string.IsNullOrEmpty(messageRequired) ? RuntimeStrings.Errors.ValidationRequired : messageRequired;
                    e.ErrorText = string.Format(messageRequired, caption);
                    break;
                case EditorValidationFailedReason.StringLength:
                    var stringLengthValidation = column?.EditorValidation?.FirstOrDefault(r => r is StringLengthRule) as StringLengthRule;
                    if (stringLengthValidation != null)
                    {
                        string messageLength = stringLengthValidation.ErrorMessage;
                        int minimum = stringLengthValidation.MinimumLength;
                        int maximum = stringLengthValidation.MaximumLength;
                        if (string.IsNullOrEmpty(messageLength))
                        {
                            // Example: limits 2 and 10 pick the between message; minimum 2 with
                            // maximum int.MaxValue picks the minimum message; minimum 0 with
                            // maximum 10 picks the maximum message.
                            if (minimum > 0 && maximum < int.MaxValue)
                                messageLength = RuntimeStrings.Errors.ValidationStringLengthBetween;
                            else if (minimum > 0)
                                messageLength = RuntimeStrings.Errors.ValidationStringLengthMinimum;
                            else if (maximum < int.MaxValue)
                                messageLength = RuntimeStrings.Errors.ValidationStringLengthMaximum;
                        }
                        e.ErrorText = string.Format(messageLength, caption, maximum, minimum);
                    }
                    break;
                case EditorValidationFailedReason.Range:
                    if (column?.EditorValidation?.FirstOrDefault(r => r is RangeRule) is RangeRule rangeValidation)
                    {
                        string messageRange = rangeValidation.ErrorMessage;
                        messageRange = string.IsNullOrEmpty(messageRange) ? RuntimeStrings.Errors.ValidationRange : messageRange;
                        object minimum = rangeValidation.Minimum;
                        object maximum = rangeValidation.Maximum;
                        e.ErrorText = string.Format(messageRange, caption, minimum, maximum);
                    }
                    break;
                case EditorValidationFailedReason.Compare:
                    if (column?.EditorValidation?.FirstOrDefault(r => r is CompareRule) is CompareRule compareValidation)
                    {
                        string messageCompare = compareValidation.ErrorMessage;
                        messageCompare = string.IsNullOrEmpty(messageCompare) ? RuntimeStrings.Errors.ValidationCompare : messageCompare;
                        string propertyToCompareWith = compareValidation.OtherProperty;
                        e.ErrorText = string.Format(messageCompare, caption, Cols[propertyToCompareWith]?.Caption);
                    }
                    break;
            }

            // Raised after the text is built, so handlers see it and may replace it; it is raised
            // even when no matching rule was found and the text stays unset.
            OnGetEditorErrorInfo(e);
        }

        /// <summary>
        /// Exposes the protected DesignMode flag to other grid classes.
        /// </summary>
        internal bool GetDesignMode()
        {
            return DesignMode;
        }
        /// <summary>
        /// Decides whether the cell would get an editor. Unless the cell is already being edited,
        /// this raises BeforeEdit as a probe and reports whether a handler cancelled it, so
        /// BeforeEdit handlers also run on this check.
        /// </summary>
        internal bool CellHasEditor(int row, int col)
        {
            //check bounds
            if (!IsEditingAllowed(row, col))
                return false;

            //if in DesignMode don't care about the event
            if (DesignMode)
                return false;

            //fast and easy check
            if (IsCellEditing(row, col))
                return true;

            //check event handler
            var e = new RowColEventArgs(row, col);
            OnBeforeEdit(e);
            return !e.Cancel;
        }

        /// <summary>
        /// Color, alignment, check box and toggle editors never show a button; other editor types
        /// follow the column's ShowButtons setting.
        /// </summary>
        internal bool CellHasButton(int row, int col, EditorTypeEnum et)
        {
            if (et == EditorTypeEnum.DropDownColor || et == EditorTypeEnum.DropDownColorAlpha || et == EditorTypeEnum.DropDownAlign ||
                et == EditorTypeEnum.Checkbox || et == EditorTypeEnum.ToggleText)
                return false;
            return ShowCellEditorButtons(row, col);
        }

        /// <summary>
        /// Inherit behaves like WithFocus: the button shows only on the cursor cell. WhenEditing
        /// also requires an active editor, and unknown values hide the button.
        /// </summary>
        private bool ShowCellEditorButtons(int row, int col)
        {
            switch (Cols[col].GetShowButtons())
            {
                case ShowButtonsEnum.Always:
                    return true;

                case ShowButtonsEnum.Never:
                    return false;

                case ShowButtonsEnum.WithFocus:
                case ShowButtonsEnum.Inherit:
                    return IsCellCursor(row, col);

                case ShowButtonsEnum.WhenEditing:
                    return IsCellCursor(row, col) && Editor != null;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Picks one state style to combine with the cell's display style, by first match in this
        /// order: hover, search on the cursor cell, highlight, selected column header, selected row
        /// header, focus without an editor, then editor. When none match, the display style is
        /// returned as is.
        /// </summary>
        internal C1.Win.BrateTra.Util.Styles.Style GetStyleDisplay(int row, int col)
        {
            // display styles
            var display = _gridModel.GetStyleDisplay(row, col);

            // hover
            if (IsCellHovered(row, col))
                return new C1.Win.BrateTra.Util.Styles.Style(_gridModel.GetStyle(SellaRexEnum.Hover), display);

            // searching or highlighted cell
            if (_kbdHandler.IsSearching() && IsCellCursor(row, col))
                return new C1.Win.BrateTra.Util.Styles.Style(_gridModel.GetStyle(SellaRexEnum.Search), display);

            if (IsCellHighlighted(row, col))
                return new C1.Win.BrateTra.Util.Styles.Style(_gridModel.GetStyle(SellaRexEnum.Highlight), display);

            // paint selected row and column headers
            if (HighLight == HighLightEnum.Always || (HighLight == HighLightEnum.WithFocus && ContainsFocus))
            {
                // Header selection styles only apply when HighLight is Always, or WithFocus while
                // the grid contains focus; column headers are checked first, so a cell that is
                // both gets the column header style.
                if (IsCellSelectedColumnHeader(row, col))
                {
                    return new C1.Win.BrateTra.Util.Styles.Style(_gridModel.GetStyle(SellaRexEnum.SelectedColumnHeader), display);
                }
                if (IsCellSelectedRowHeader(row, col))
                {
                    return new C1.Win.BrateTra.Util.Styles.Style(_gridModel.GetStyle(SellaRexEnum.SelectedRowHeader), display);
                }
            }

            // The focus style requires the grid itself to be focused, while the editor style
            // applies to the cursor cell whenever an editor exists.
            if (IsCellCursor(row, col) && Focused && Editor == null)
                return new C1.Win.BrateTra.Util.Styles.Style(_gridModel.GetStyle(SellaRexEnum.Focus), display);
            if (IsCellCursor(row, col) && Editor != null)
                return new C1.Win.BrateTra.Util.Styles.Style(_gridModel.GetStyle(SellaRexEnum.Editor), display);

            return display;
        }

        /// <summary>
        /// Only scrollable cells are searched, and only when a search criterion with a highlight
        /// mode is set; otherwise null is returned. Matches for the All terms are used if any are
        /// found, else the Any terms are tried.
        /// </summary>
        internal IList<CharacterRange> GetSearchDisplay(string text, int row, int col)
        {
            IList<CharacterRange> search = null;
            if (col >= Cols.Fixed && row >= Rows.Fixed)
            {
                if (this.SearchCriterion != null && this.SearchCriterion.HighlightMode != SearchHighlightMode.None)
                {
                    search = FindStringsInList(text, SearchCriterion.All);
                    if (search.Count == 0)
                    {
                        search = FindStringsInList(text, SearchCriterion.Any);
                    }
                }
            }
            return search;
        }

        /// <summary>
        /// Returns character ranges to highlight, matching case-insensitively with the invariant
        /// culture. Duplicate terms are removed and empty ones skipped. In OnlyFirst mode the first
        /// occurrence of the first term found anywhere is returned alone. Otherwise each occurrence
        /// is collected, searching on past each match so one term's hits do not overlap, and a hit
        /// whose first or last character falls inside an already recorded range is dropped.
        /// Example: in "abcabc" with terms "abc" and "bca", "abc" yields (0,3) and (3,3), and "bca"
        /// at 1 falls inside (0,3) and is skipped.
        /// </summary>
        private IList<CharacterRange> FindStringsInList(string text, IList<string> patterns)
        {
            var result = new List<CharacterRange>();
            if (patterns.Count == 0)
                return result;

            patterns = patterns.Distinct().ToList();
            foreach (var criterion in patterns)
            {
                if (criterion.Length == 0)
                    continue;

                var index = text.IndexOf(criterion, 0, StringComparison.InvariantCultureIgnoreCase);
                if (index >= 0 && this.SearchCriterion.HighlightMode == SearchHighlightMode.OnlyFirst)
                {
                    result.Add(new CharacterRange(index, criterion.Length));
                    return result;
                }

                while (index >= 0)
                {
                    bool skip = false;
                    foreach (var cr in result)
                    {
                        int indexEnd = index + criterion.Length - 1;
                        if ((index >= cr.First && index < (cr.First + cr.Length))
                            || (indexEnd >= cr.First && indexEnd < (cr.First + cr.Length)))
                        {
                            skip = true;
                            break;
                        }
                    }

                    if (!skip)
                        result.Add(new CharacterRange(index, criterion.Length));

                    index = text.IndexOf(criterion, index + criterion.Length, StringComparison.InvariantCultureIgnoreCase);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes a value through the model under _thisLock. When the model refuses the value, an
        /// ArgumentException naming the value and column index is handed to OnGridError rather than
        /// thrown here, and false is returned.
        /// </summary>
        internal bool SetDataInternal(int row, int col, object data, bool coerce)
        {
            lock (_thisLock)
            {
                bool result = _gridModel.SetData(row, col, data, coerce, true);
                if (!result)
                {
                    var error = new ArgumentException(
                       string.Format(CultureInfo.CurrentCulture, "Cannot assign value '{0}' to column {1}.", data, col));
                    OnGridError(row, col, error, true);
                }
                return result;
            }
        }
        /// <summary>
        /// Returns the check state of the specified cell.
        /// </summary>
        /// <param name="row">Row to check.</param>
        /// <param name="col">Column to check.</param>
        public virtual CheckEnum GetCellCheck(int row, int col)
        {
            // Check states are stored and read by the grid model; these public methods only
            // forward to it.
            return _gridModel.GetCellCheck(row, col);
        }

        /// <summary>
        /// Assigns a check state to the specified cell.
        /// </summary>
        /// <param name="row">Row to check.</param>
        /// <param name="col">Column to check.</param>
        /// <param name="check">Check state to assign.</param>
        public virtual void SetCellCheck(int row, int col, CheckEnum check)
        {
            _gridModel.SetCellCheck(row, col, check);
        }

        /// <summary>
        /// Assigns a check state to the editing cell.
        /// </summary>
        /// <param name="row">Row to check.</param>
        /// <param name="col">Column to check.</param>
        /// <param name="check">Check state to assign.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void SetCellCheckEdit(int row, int col, CheckEnum check)
        {
            // The default forwards to the virtual SetCellCheck, so an override of SetCellCheck
            // also applies to check changes made while editing.
            SetCellCheck(row, col, check);
        }

        /// <summary>
        /// A state with no successor, such as CheckEnum.None, leaves the cell unchanged, so
        /// toggling a cell without a check state does nothing.
        /// </summary>
        internal void ToggleCellCheck(int row, int col)
        {
            //get next check value
            var chk = GetNextCheckValue(row, col);
            
            //assign new check value
            if (chk != CheckEnum.None)
                SetCellCheck(row, col, chk);
        }

        /// <summary>
        /// Two-state values cycle between Checked and Unchecked, with Grayed going to Checked;
        /// tri-state values cycle TSChecked, TSUnchecked, TSGrayed and back. A value never moves
        /// into the other family.
        /// </summary>
        internal CheckEnum GetNextCheckValue(CheckEnum chk)
        {
            switch (chk)
            {
                case CheckEnum.Checked:
                    return CheckEnum.Unchecked;
                case CheckEnum.Unchecked:
                    return CheckEnum.Checked;
                case CheckEnum.Grayed:
                    return CheckEnum.Checked;
                case CheckEnum.TSChecked:
                    return CheckEnum.TSUnchecked;
                case CheckEnum.TSUnchecked:
                    return CheckEnum.TSGrayed;
                case CheckEnum.TSGrayed:
                    return CheckEnum.TSChecked;
                default:
                    return CheckEnum.None;
            }
        }

       internal CheckEnum GetNextCheckValue(int row, int col)
       {
           return GetNextCheckValue(GetCellCheck(row, col));
       }

        /// <summary>
        /// The two-state and tri-state values of the same state share one glyph, and any other
        /// value returns null. The glyph is scaled for the given style before it is returned.
        /// </summary>
        internal Image GetCheckImage(CheckEnum chk, C1.Win.BrateTra.Util.Styles.Style s)
        {
            GlyphEnum ge = GlyphEnum.Checked;
            switch (chk)
            {
                case CheckEnum.Checked:
                case CheckEnum.TSChecked:
                    ge = GlyphEnum.Checked;
                    break;
                case CheckEnum.Unchecked:
                case CheckEnum.TSUnchecked:
                    ge = GlyphEnum.Unchecked;
                    break;
                case CheckEnum.Grayed:
                case CheckEnum.TSGrayed:
                    ge = GlyphEnum.Grayed;
                    break;
                default:
                    return null;
            }
            Image retImage = Glyphs[ge];
            return ScaleImage(retImage, s);
        }
    }
}
