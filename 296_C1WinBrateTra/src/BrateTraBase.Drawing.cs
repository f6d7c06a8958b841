using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Printing;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.BrateTra.MultiRow;
using C1.Win.BrateTra.Util.BaseControls;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Extends the <see cref="System.Windows.Forms.Control"/> class and defines 
	/// functionality that is specific to <see cref="BrateTraBase"/> controls.
	/// </summary>
	public abstract partial class BrateTraBase : Util.BaseControls.ScrollableControl, IFlexGridMultiRow, C1.Util.Localization.ICustomLocalizer, CoditionalFormatting.IFormattableView, IFlexDataGrid, System.ComponentModel.ISupportInitialize
	{
		#region Drawing
		private void DrawGrid(PaintEventArgs e, DrawColorMode colorMode = DrawColorMode.Color)
		{
			Graphics g = e.Graphics;
			// With no rows or no columns there are no cells to paint, so the whole client area is
			// filled with the EmptyArea back color and nothing else is drawn.
			if (Rows.Count == 0 || Cols.Count == 0)
			{
				SellaRex cs = this.Styles[SellaRexEnum.EmptyArea];
				if (colorMode == DrawColorMode.Grayscale)
				{
                    // The grayscale brush is a new object, so it is disposed here; the style's own
                    // brush is not.
                    using (Brush temp = cs.BackColorBrush.ConvertToGrayscale())
                    {
                        g.FillRectangle(temp, this.ClientRectangle);
                    }
				}   
                else
				{
                    g.FillRectangle(cs.BackColorBrush, this.ClientRectangle);
				}
                    
				return;
			}

			// define extended styles for the headers
			_themedRowHeaders = _themedColHeaders = false;
			// Header theming applies only when XP themes are enabled and no Theme object is set;
			// otherwise both flags stay false.
			if (XpTheme.Enabled && Theme == null)
			{
				switch (_themedHeaders)
				{
					case ShowThemedHeadersEnum.Auto:
						if (this.BorderStyle == BorderStyleEnum.XpThemes)
						   _themedRowHeaders = _themedColHeaders = true;
						break;

					case ShowThemedHeadersEnum.Rows:
						_themedRowHeaders = true;
						break;

					case ShowThemedHeadersEnum.Columns:
						_themedColHeaders = true;
						break;

					case ShowThemedHeadersEnum.Both:
						_themedRowHeaders = true;
						_themedColHeaders = true;
						break;
				}
			}

			// Selected header styles are applied only when they define at least one element of
			// their own.
			_invColHeaders = (Styles.SelectedColumnHeader.DefinedElements != 0);
			_invRowHeaders = (Styles.SelectedRowHeader.DefinedElements != 0);

			// Set only while double buffering and the control's back color matches the Normal
			// style's back color; other drawing code can read it to skip refilling a background
			// that is already that color. In grayscale a converted brush is created here, owned by
			// this method and disposed after the scrollable rows are drawn.
			SkipBrush = DoubleBuffer
                && BackColor == Styles.Normal.BackColor ? colorMode == DrawColorMode.Grayscale ? Styles.Normal.BackColorBrush.ConvertToGrayscale(): Styles.Normal.BackColorBrush : null;

			// Index of the first scrollable row: fixed rows plus frozen rows. With 1 fixed and 2
			// frozen rows, scrollable drawing starts at row 3 or at TopRow, whichever is larger.
			int fixedPartEnd = Rows.Fixed + Rows.Frozen;

			int from = Math.Max(fixedPartEnd, this.TopRow);
			int to = Math.Min(this.BottomRow, Rows.Count - 1);

			// Keep the current clip, because DrawRow narrows it while drawing scrollable cells; it
			// is restored before the fixed and frozen rows are painted over them.
			Region reg = g.Clip;
			for (int r = from; r <= to; r++)
				DrawRow(e, r, colorMode);
			g.Clip = reg;
			reg.Dispose();

			// Only the grayscale brush was created here; in color mode SkipBrush is the style's
			// own brush and must not be disposed.
			if (SkipBrush != null && colorMode == DrawColorMode.Grayscale)
				SkipBrush.Dispose();
			SkipBrush = null;

			// draw fixed and frozen rows
			for (int r = 0; r < fixedPartEnd; r++)
				DrawRow(e, r, colorMode);

			// Footer rows are drawn last so that they cover any scrollable rows beneath them.
			if (Footers.HasFixed)
				foreach(Row row in Footers.Rows)
					DrawRow(e, row.Index, colorMode);

			// free any grayscale images in cache
			GridModel._styles._styleCtx.ClearGrayscaleImageCache();

			// draw empty space
			Rectangle rcClient = this.ClientRectangle;
			// Display rectangle of the last cell; its Bottom and Right mark where the empty area
			// below and beside the grid begins.
			Rectangle rc = GetCellRectDisplay(Rows.Count - 1, Cols.Count - 1, false, false);

			int col;

			// Hidden-column masks cover the visible scrollable columns first and then the fixed
			// and frozen ones, matching the order rows are drawn in.
			if (_gridModel.ShowHiddenColumns && Rows.Count > 0)
			{
				int left = this.LeftCol;
				int right = this.RightCol;
				if (left > -1 && right > -1)
				{
					for (col = left; col <= right; col++)
						DrawHiddenMask(e, col, rc.Bottom, colorMode);
				}

				int fixedColEnd = Cols.Fixed + Cols.Frozen;
				for (col = 0; col < fixedColEnd; col++)
					DrawHiddenMask(e, col, rc.Bottom, colorMode);
			}

			// Strip below the last row, across the full client width; its height is zero or less
			// when rows fill the client area.
			Rectangle rcH = new Rectangle(0, rc.Bottom, rcClient.Width, rcClient.Bottom - rc.Bottom);
			// Strip beside the last column, up to the bottom of the rows. In right-to-left layout
			// it runs from 0 to the grid's left edge; otherwise from the grid's right edge to the
			// client's right edge.
			Rectangle rcV = new Rectangle(Rtl ? 0 : rc.Right, 0, Rtl ? rc.X : rcClient.Right - rc.Right, rc.Bottom);

			if (rcH.Height > 0 || rcV.Width > 0)
			{
				SellaRex cs = this.Styles[SellaRexEnum.EmptyArea];

				Brush backBrush = cs.BackColorBrush;
				Brush borderBrush = cs.BorderBrush;
				// In grayscale these are new brushes owned by this method and disposed at the end
				// of the block; in color they belong to the style.
				if (colorMode == DrawColorMode.Grayscale)
				{
					backBrush = backBrush.ConvertToGrayscale();
					borderBrush = borderBrush.ConvertToGrayscale();
                }

				int borderWidth = cs.Border.Width;

				if (rcV.Width > 0)
				{
					// color of empty space area to the right of the rows
					g.FillRectangle(backBrush, rcV);
					if (borderBrush != null && borderWidth > 0)
					{
						BorderDirEnum borderDir = cs.Border.Direction;
						// A vertical border line is drawn at the grid's edge when the border
						// direction is None or Vertical. It extends one border width below the
						// rows so it meets the horizontal line.
						if (borderDir == BorderDirEnum.None || borderDir == BorderDirEnum.Vertical)
						{
							int i = Rtl ? rcV.Right : rcV.X; 
							g.FillRectangle(borderBrush, i, 0, borderWidth, rc.Bottom + borderWidth);
						}
					}
				}

				if (rcH.Height > 0)
				{
					// color of empty space area under the rows
					g.FillRectangle(backBrush, rcH);
					if (borderBrush != null && borderWidth > 0)
					{
						BorderDirEnum borderDir = cs.Border.Direction;
						// The horizontal line stops where the vertical strip starts, so the two
						// lines do not overlap.
						if (borderDir == BorderDirEnum.None || borderDir == BorderDirEnum.Horizontal)
							g.FillRectangle(borderBrush, Rtl ? rc.X : 0, rc.Bottom, rcClient.Width - rcV.Width, borderWidth);
					}
				}

                if (colorMode == DrawColorMode.Grayscale)
                {
                    backBrush.Dispose();
                    borderBrush.Dispose();
                }
			}
		}

		/// <summary>
		/// Draws a row.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.PaintEventArgs"/> object that contains the event data.</param>
		/// <param name="row">The index of the cell's row.</param>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void DrawRow(PaintEventArgs e, int row)
		{
           DrawRow(e, row, DrawColorMode.Color);
        }

		/// <summary>
		/// Draws a row.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.PaintEventArgs"/> object that contains the event data.</param>
		/// <param name="row">The index of the cell's row.</param>
		/// <param name="colorMode">A value that indicates whether to convert colors to gray before output.</param>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void DrawRow(PaintEventArgs e, int row, DrawColorMode colorMode)
		{
			if (row >= Rows.Count || row < 0)
				return;

			// Hidden rows, whose display height is zero, and grids with no columns are skipped.
			if (this.Cols.Count == 0 || this.Rows[row].HeightDisplay == 0)
				return;

			// draw scrollable cells: left to right
			Region reg = e.Graphics.Clip;
			// Scrollable cells are clipped to the scrollable area so they cannot paint over fixed
			// or frozen columns, which are drawn afterwards.
			e.Graphics.IntersectClip(this.BuildScrollableRectangle(Util.BaseControls.ScrollableControl.ScrollbarTypeEnum.Horizontal));

			int left = this.LeftCol;
			int right = this.RightCol;

			if (left > -1 && right > -1)
			{
				for (int col = left; col <= right; col++)
					DrawCell(e, row, col, colorMode);
			}

			e.Graphics.Clip = reg;
			reg.Dispose();

			// draw fixed and frozen columns (left to right)
			int fixedColEnd = Cols.Fixed + Cols.Frozen;

			// SkipBrush is cleared while fixed and frozen columns are drawn, so their backgrounds
			// are always painted, and it is restored on exit.
			Brush saveSkip = SkipBrush;
			if (saveSkip != null)
				SkipBrush = null;

			for (int col = 0; col < fixedColEnd; col++)
				DrawCell(e, row, col, colorMode);

			// The watermark spans the scrollable width of a new row and is shown only while that
			// row is not part of the selection.
			if (!String.IsNullOrEmpty(this.NewRowWatermark) && Rows[row].IsNew && !Selection.ContainsRow(row))
			{
				Rectangle cellrc = GetCellRectDisplay(row, 0);

				// get the rc for the scrollable part only
				Rectangle rc = this.GetScrollableRectangle(false);
				rc.Y = cellrc.Y;
				rc.Height = cellrc.Height;
				Styles.NewRow.Render(e.Graphics, rc, this.NewRowWatermark, colorMode);
			}

			SkipBrush = saveSkip;
		}



		// Summary:
		//     Called to draw the contents of a cell.
		//
		// Parameters:
		//   e:
		//     A System.Windows.Forms.PaintEventArgs that contains the event data.
		//
		//   row:
		//     The row index of the cell.
		//
		//   col:
		//     The column index of the cell.
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual int DrawCell(PaintEventArgs e, int row, int col)
		{
			return DrawCell(e, row, col, DrawColorMode.Color);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual int DrawCell(PaintEventArgs e, int row, int col, DrawColorMode colorMode)
		{
			// Returns the column index in every case. Off-screen, zero-width, clipped-out or
			// non-dirty cells return early without drawing.
			Rectangle rc = GetCellRectDisplay(row, col);

			Rectangle rcClient = this.ClientRectangle;
			if (rc.Width == 0 || rc.Left > rcClient.Right || rc.Right < rcClient.Left)
				return col;

			if (!e.Graphics.IsVisible(rc)) 
				return col;

			if (!IsDirty(rc)) 
				return col;

			// get cell data
			Image img;
			CheckEnum chk;
			string str = GetDataDisplay(row, col, out img, out chk);
			// and styles
			C1.Win.BrateTra.Util.Styles.Style s = GetStyleDisplay(row, col);
			// let GridModel worry about highlighting search text
			IList<CharacterRange> search = GetSearchDisplay(str, row, col);

			// finally draw the damned thing
			Sparkline sparkline = null;
			// The column's single Sparkline object is reused for every cell, so its Data is
			// replaced with this cell's value before it is drawn.
			if (Cols[col].ShowSparkline)
			{
				sparkline = Cols[col].Sparkline;
				sparkline.Data = GetData(row, col);
			}      

			DrawCell(e.Graphics, row, col, s, rc, str, search, img, chk, sparkline, colorMode);

			return col;
		}

		internal void DrawCell(Graphics g, int row, int col, C1.Win.BrateTra.Util.Styles.Style s, Rectangle rc, string str, IList<CharacterRange> search, Image img, CheckEnum chk, Sparkline sparkline, DrawColorMode colorMode = DrawColorMode.Color)
		{
            // Sparklines are drawn only for cells that are not being edited and are not in fixed
            // rows; all other cells take the full path with buttons, check boxes and focus.
            if (sparkline == null || this.IsCellEditing(row, col) || this.Rows.IsFixed(row))
            {
                // draw cell buttons, if any
                bool isCursor = IsCellCursor(row, col);
                Rectangle rcBtn = Rectangle.Empty;
                // Keep the full cell rectangle for the editor button border, because rc is
                // narrowed below to leave room for the button.
                Rectangle rcEdge = rc;
                EditorTypeEnum et = EditorTypeEnum.None;
                if (ShowCellEditorButtons(row, col) && CellHasEditor(row, col))
                {
                    et = EditHandler.GetEditorType(row, col);
                    if (et == EditorTypeEnum.DropDown || et == EditorTypeEnum.PopUp || et == EditorTypeEnum.PopEdit
                        || et == EditorTypeEnum.DatePicker || et == EditorTypeEnum.DatePickerNullable)
                    {
                        // shouldn't happen, but...
                        // issue: ensure that the current cell setting is not reversed in some of the events triggered by 
                        // CheckShowEditor. If setting is ever broken, either disable CheckShowEditor call or restore.
                        if (isCursor != IsCellCursor(row, col))
                        {
                            Invalidate();
                            return;
                        }

                        rcBtn = EditHandler.GetButtonRect(rc, s);
                        // Text area loses the button's width; in right-to-left layout the button
                        // sits on the left, so the text area also shifts right.
                        rc.Width -= rcBtn.Width;
                        if (Rtl)
                            rc.X += rcBtn.Width;
                    }
                }

                // draw glyph for check box
                Image imgChkBox = GetCheckImage(chk, s);
                // With a check box glyph, the image is dropped unless tree mode is enabled, and
                // the text is dropped for check box cells.
                if (imgChkBox != null)
                {
                    if (!Tree.Enabled)
                        img = null;
                    if (IsCellCheckBox(row, col))
                        str = null;
                }

                // draw cell itself
                DrawCellBody(g, row, col, s, rc, str, search, img, null, colorMode, imgChkBox);
                // Frozen edges are drawn after the body so the separator line lies on top of the
                // cell background.
                DrawFrozenEdges(g, row, col, rc, colorMode);
                DrawFocusedCellRectangle(g, row, col, s, rc, img, colorMode, imgChkBox);

                // draw button and crossing the line between span and edge
                DrawCellEditorButton(g, row, col, s, rcEdge, rcBtn, et, colorMode);

                // fix for TFS issue 44902: Regression: In edit on focus mode, when checkbox
                //  option is true, and cell has a combo, editing is coming up as false.
                if (isCursor && Focused && _editHandler.Editor == null && !GetEditOption(EditFlags.EditOnRequest))
                {
                    // editor was not shown because "CheckShowEditor" was trigered when another editor already was active.
                    _editHandler.EnsureEditorActive();
                    // invalidate to restore glyphs (including combo box button)
                    if (_editHandler.Editor != null)
                    {
                        Invalidate();
                        return;
                    }
                }
            }
            else
                DrawCellBody(g, row, col, s, rc, str, search, img, sparkline, colorMode);
        }

        private void DrawFocusedCellRectangle(Graphics g, int row, int col, C1.Win.BrateTra.Util.Styles.Style s, Rectangle rc, Image img, DrawColorMode colorMode = DrawColorMode.Color, Image checkImage = null)
        {
            // draw focus rectangle
            if (IsCellCursor(row, col) && Focused
                && _focusRect != FocusRectEnum.None && !IsCellFixed(row, col)) // TFS 233129 - don't draw focus rect around fixed cells
            {
                // fix for TFS 29095, TFS 215678
                rc = s.GetContentRectangle(rc);

                // fix for TFS 14409C
                int indent = _gridModel.Tree.GetCellIndent(row, col);
                // For indented tree cells, the focus rectangle is limited to the text area and
                // then moved past the indent; in right-to-left layout only the width shrinks.
                if (indent > 0 && rc.Width > c_minimumGlyphImageSize)
                {
                    rc = s.GetTextRectangle(rc, img, checkImage);
                    if (!Rtl)
                        rc.X += indent;
                    rc.Width -= indent;
                }
                DrawFocusRect(g, rc, _focusRect, colorMode);
            }
        }

        private void DrawCellEditorButton(Graphics g, int row, int col, C1.Win.BrateTra.Util.Styles.Style s, Rectangle rc, Rectangle rcBtn, EditorTypeEnum et, DrawColorMode colorMode = DrawColorMode.Color)
        {
            if (rcBtn.Width > 0)
            {
                ButtonState flags = this._flatStyle ? ButtonState.Flat : ButtonState.Normal;
                // Redraws only the border over the full cell, including the button area, before
                // the button itself is drawn.
                s.Render(g, rc, string.Empty, null, RenderFlags.Border, colorMode);

                switch (et)
                {
                    default:
                        break;

                    case EditorTypeEnum.Checkbox:
                        // checkbox, nothing to do
                        break;

                    case EditorTypeEnum.DropDown:
                    case EditorTypeEnum.DatePicker:
                    case EditorTypeEnum.DatePickerNullable:
                        // draw combo button
                        if (!IsCellEditing(row, col))
                            DrawComboButton(g, rcBtn, flags);
                        break;

                    // button
                    case EditorTypeEnum.PopUp:
                    case EditorTypeEnum.PopEdit:
                        DrawButton(g, rcBtn, flags);

                        C1.Win.BrateTra.Util.Styles.Style _glyphStyle = GridModel._glyphStyle;

                        // user specified custom image                    
                        if (CellButtonImage != null)
                            _glyphStyle.Render(g, rcBtn, CellButtonImage, colorMode);
                        else
                            _glyphStyle.Render(g, rcBtn, "...", colorMode);
                        break;
                }
            }
        }

		internal void DrawFrozenEdges(Graphics g, int row, int col, Rectangle rc, DrawColorMode colorMode = DrawColorMode.Color)
		{
			if (this.Rows.Frozen > 0)
			{
				// Last frozen row, stepping back over hidden rows but never below the first row
				// after the fixed rows. The one-pixel line is drawn along the bottom of that row.
				int r = this.Rows.Fixed + this.Rows.Frozen - 1;
				while ((r > this.Rows.Fixed) && (this.Rows[r].Visible == false))
					r--;

				if (row == r)
				{
					SellaRex s = this.Styles[SellaRexEnum.EmptyArea];
					if (s.BorderBrush != null)
					{
                        if (colorMode == DrawColorMode.Grayscale)
						{
							using(Brush tempBrush = s.BorderBrush.ConvertToGrayscale())
								g.FillRectangle(tempBrush, rc.X, rc.Bottom - 1, rc.Width + 1, 1);
						}
						else
							g.FillRectangle(s.BorderBrush, rc.X, rc.Bottom - 1, rc.Width + 1, 1);
					}
				}
			}

			if (this.Cols.Frozen > 0)
			{
				int c = this.Cols.Fixed + this.Cols.Frozen - 1;
				// Same search for the last visible frozen column. The line sits on its right edge,
				// or on its left edge in right-to-left layout.
				while ((c > this.Cols.Fixed) && (this.Cols[c].Visible == false))
					c--;

				if (col == c)
				{
					SellaRex s = this.Styles[SellaRexEnum.EmptyArea];

					if (s.BorderBrush != null)
                    {
						int left = this.Rtl ? rc.X : rc.Right - 1;
						if (colorMode == DrawColorMode.Grayscale)
						{
							using (Brush tempBrush = s.BorderBrush.ConvertToGrayscale())
								g.FillRectangle(tempBrush, left, rc.Y, 1, rc.Height);
						}
						else
							g.FillRectangle(s.BorderBrush, left, rc.Y, 1, rc.Height);

                    }
				}
			}
		}

		private void DrawFocusRect(Graphics g, Rectangle rc, FocusRectEnum focus,  DrawColorMode colorMode = DrawColorMode.Color)
		{
			switch (focus)
			{
				case FocusRectEnum.None:
					return;

				case FocusRectEnum.Light:
					ControlPaint.DrawFocusRectangle(g, rc);
					break;

				case FocusRectEnum.Heavy:
					ControlPaint.DrawFocusRectangle(g, rc);
					rc.Inflate(-1, -1);
					ControlPaint.DrawFocusRectangle(g, rc);
					break;

				case FocusRectEnum.Solid:
					// The width and height are reduced by one so DrawRectangle's outline stays
					// inside the cell.
					rc.Width--;
					rc.Height--;
                    Pen p = new Pen(Styles.Highlight.BackColor);
                    if (colorMode == DrawColorMode.Grayscale)
                        p = p.ConvertToGrayscale();
					g.DrawRectangle(p, rc);
                    p.Dispose();
					break;

				case FocusRectEnum.Inset:
					C1.Util.Win.Win32.DrawBorder3D(g, rc, Border3DStyle.SunkenInner);
					break;

				case FocusRectEnum.Raised:
					C1.Util.Win.Win32.DrawBorder3D(g, rc, Border3DStyle.RaisedOuter);
					break;

				default:
					return;
			}
		}

		// draw NORMAL cells
		internal void DrawCellBody(Graphics g, int row, int col, C1.Win.BrateTra.Util.Styles.Style s, Rectangle rc, string str, IList<CharacterRange> search, Image img, Sparkline sparkline, DrawColorMode colorMode = DrawColorMode.Color, Image checkImage = null)
		{
			bool handled = _drawMode == DrawModeEnum.OwnerDraw || GetRenderer() != null;
			// An event args object is built only when owner drawing, a renderer or conditional
			// formatting may change the cell. The style is copied, so handlers cannot change the
			// shared style.
			if (handled || IsCellFormatting)
			{
				// define everything that can be redefined
				OwnerDrawCellEventArgs ce = new OwnerDrawCellEventArgs(this, g, row, col, new SellaRex(s), rc, str, search, img, sparkline, colorMode, checkImage);

				if (handled)
				{
					OnOwnerDrawCellInternal(ce);
				}
				// Conditional formatting runs only when owner drawing did not already handle the
				// cell.
				if (IsCellFormatting && !ce.Handled)
				{
					OnCellFormatting(ce);
				}

				// break drawing
				if (ce.Handled)
				{
					return;
				}

				// update params
				str = ce.Text;
				img = ce.Image;
				s = ce.StyleDisplay;
			}

			DrawCellBase(g, row, col, s, rc, str, search, img, DrawCellFlags.All, sparkline, colorMode, checkImage);
		}


		internal void OnOwnerDrawCellInternal(OwnerDrawCellEventArgs e)
		{
			// _inOwnerDraw stays true while the OwnerDrawCell handler and the renderer run. The
			// renderer runs only when the cell is not yet handled and not being measured.
			_inOwnerDraw = true;
			if (DrawMode == DrawModeEnum.OwnerDraw)
			{
				OnOwnerDrawCell(e);
			}
			if (!e.Handled && !e.Measuring)
			{
				var renderer = GetRenderer();
				if (renderer != null)
				{
					renderer.OnDrawCell(this, e);
				}
			}
			_inOwnerDraw = false;
		}

		/// <summary>
		/// Draws a cell self-rendering control with the image and/or text it
		/// contains.
		/// </summary>
		/// <remarks>
		/// This method is useful if you need to draw a control when the standard
		/// functionality does not suffice. For example, you may want to draw a cell
		/// with a frame so that input support looks more effective. See an example at
		/// <see cref='DrawMode'/>.
		/// </remarks>
		/// <param name="g">The <see cref="Graphics"/> object on which the method will paint.</param>
		/// <param name="row">The zero-based index of the row containing the cell to be painted.</param>
		/// <param name="col">The zero-based index of the column containing the cell to be painted.</param>
		/// <param name="s">The <see cref="SellaRex"/> object that defines the cell's style.</param>
		/// <param name="rc">The <see cref="Rectangle"/> that represents the cell. This is a cell to be 
		/// rendered.</param>
		/// <param name="str">The <see cref="string"/> that defines the cell's text value.</param>
		/// <param name="img">An <see cref="Image"/> that defines the cell's image value.</param>
		/// <param name="flags">
		/// A bitwise combination of values from the <see cref="DrawCellFlags"/> 
		/// enumeration.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void DrawCellBase(Graphics g, int row, int col, C1.Win.BrateTra.Util.Styles.Style s, Rectangle rc, string str, Image img, DrawCellFlags flags)
		{
			DrawCellBase(g, row, col, s, rc, str, img, flags, DrawColorMode.Color);
		}


		/// <summary>
		/// Draws a cell self-rendering control with the image and/or text it
		/// contains.
		/// </summary>
		/// <remarks>
		/// This method is useful if you need to draw a control when the standard
		/// functionality does not suffice. For example, you may want to draw a cell
		/// with a frame so that input support looks more effective. See an example at
		/// <see cref='DrawMode'/>.
		/// </remarks>
		/// <param name="g">The <see cref="Graphics"/> object on which the method will paint.</param>
		/// <param name="row">The zero-based index of the row containing the cell to be painted.</param>
		/// <param name="col">The zero-based index of the column containing the cell to be painted.</param>
		/// <param name="s">The <see cref="SellaRex"/> object that defines the cell's style.</param>
		/// <param name="rc">The <see cref="Rectangle"/> that represents the cell. This is a cell to be 
		/// rendered.</param>
		/// <param name="str">The <see cref="string"/> that defines the cell's text value.</param>
		/// <param name="img">An <see cref="Image"/> that defines the cell's image value.</param>
		/// <param name="flags">
		/// A bitwise combination of values from the <see cref="DrawCellFlags"/> 
		/// enumeration.
		/// </param>
		/// <param name="colorMode">
		/// A <see cref="DrawColorMode"/> value that indicates whether to convert colors to gray before output.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void DrawCellBase(Graphics g, int row, int col, C1.Win.BrateTra.Util.Styles.Style s, Rectangle rc, string str, Image img, DrawCellFlags flags, DrawColorMode colorMode = DrawColorMode.Color)
		{
			DrawCellBase(g, row, col, s, rc, str, null, img, flags, null, colorMode);
		}

		internal void DrawCellBase(Graphics g, int row, int col, C1.Win.BrateTra.Util.Styles.Style s, Rectangle rc, string str, IList<CharacterRange> search, Image img, DrawCellFlags flags, Sparkline sparkline, DrawColorMode colorMode = DrawColorMode.Color, Image checkImage = null)
		{
			if (sparkline != null)
			{
				// style, with margin adjustment
				StyleRender(g, row, col, s, rc, str, search, img, flags, sparkline, colorMode, checkImage);
				return;
			}

			// The editor control shows the text of the cell being edited, so it is not painted
			// underneath.
			if (IsCellEditing(row, col))
				flags &= ~DrawCellFlags.Text;

			// for total row, we still allow tree nodes
			int treew = !Rows[row].IsFooter
				? Tree.TreeWidth(col)
				: 0;

			// tree glyph and border
			if (row == 0 && Rows.Fixed > 0 && treew > 0 && _gridModel.Tree.IsFlagSet(TreeStyleFlags.ButtonBar))
			{
				rc = DrawButtonBar(g, row, col, s, flags, rc, str, img, colorMode);
				// we have drawn it already
				flags &= ~DrawCellFlags.BackgroundAndBorder;
			}
			else if (treew > 0 && rc.Width > c_minimumGlyphImageSize)
			{
				if (row >= Rows.Fixed || SubtotalPosition == SubtotalPositionEnum.None)
				{
					Node node = Rows[row].Node;
					if (node != null && node.Level >= 0)
					{
						// The text is indented by (Level+1)*Indent; for example, level 1 with an
						// indent of 16 gives 32 pixels. The shared Padding margins are widened
						// only while rendering and then restored.
						int textIndent = (node.Level + 1) * _gridModel.Tree.Indent;
						Margins margins = (Margins)s.GetAttribute("Padding");
						margins.Left += textIndent;
						StyleRender(g, row, col, s, rc, str, search, img, flags, null, colorMode, checkImage);
						margins.Left -= textIndent;
						_gridModel.Tree.DrawNode(this, g, rc, node, row, colorMode);
						return;
					}
				}
			}

			// sort glyph
			bool beforeText = ShowSortPosition == ShowSortPositionEnum.Top
				|| (ShowSortPosition == ShowSortPositionEnum.Auto && (AllowFiltering || _allowPinning != AllowPinning.None));

			Image imgLeft = null;
			Image imgRight = null;
			Image imgSort = null;
			Image imgPin = null;
			Image imgLeftPin = null;
            Image imgFilter = null;

			if (GetCellGlyphs(row, col, rc, out imgLeft, out imgRight, out imgSort, out imgPin, out imgLeftPin, out imgFilter))
			{
				int dataIndex = MultiRow.GetDataColumnIndex(row, col);
				Margins m = (Margins)s.GetAttribute("Padding");
				// The Padding object is changed in place so StyleRender leaves room for the
				// glyphs; the clone keeps the original values so they can be restored afterwards.
				Margins margins = (Margins)m.Clone();
                
				// reduce rectangle
				if (imgLeft != null)
				{
					if (Rtl)
						m.Right += imgLeft.Width;
					else
						m.Left += imgLeft.Width;
				}
				if (imgRight != null)
				{
					if (Rtl)
						m.Left += imgRight.Width;
					else
						m.Right += imgRight.Width;
				}
				// A sort glyph placed before the text takes no room from the right margin.
				if (imgSort != null && !beforeText)
					m.Right += imgSort.Width;
				// Pin glyphs reserve right margin only in left-to-right layout.
				if (imgPin != null && !Rtl)
					m.Right += imgPin.Width;
				if (imgLeftPin != null && !Rtl)
					m.Right += imgLeftPin.Width;

				StyleRender(g, row, col, s, rc, str, search, img, flags, null, colorMode, checkImage);

				m.Left = margins.Left;
				m.Right = margins.Right;

				C1.Win.BrateTra.Util.Styles.Style _glyphStyle = GridModel._glyphStyle;

				// draw glyphs
				if (imgLeft != null)
				{
					Rectangle r = rc;
					r.Width = imgLeft.Width;
					_glyphStyle.Render(g, r, imgLeft, colorMode);
					r.X += imgLeft.Width;
				}

				if (imgRight != null)
				{
					Rectangle r = rc;
					r.X = r.Right - imgRight.Width;
					r.Width = imgRight.Width;
					_glyphStyle.Render(g, r, imgRight, colorMode);
					r.Width = 0;
				}

				// pin glyph
				if (imgPin != null)
				{
					Rectangle r = rc;
					if (Rtl)
						r.X += imgLeft != null ? imgLeft.Width : 4;
					else
                        r.X = r.Right - (imgRight != null ? imgRight.Width : 0) - imgPin.Width;
					r.Width = imgPin.Width;
					_glyphStyle.Render(g, r, imgPin, colorMode);
					r.Width = 0;
				}

				if (imgLeftPin != null)
				{
					Rectangle r = rc;
					if (Rtl)
						r.X += (imgLeft != null ? imgLeft.Width : 4) + (imgPin != null ? imgPin.Width : 0);
					else
						r.X = r.Right - (imgRight != null ? imgRight.Width : 0) - (imgPin != null ? imgPin.Width : 0) - imgLeftPin.Width;
					r.Width = imgLeftPin.Width;
					_glyphStyle.Render(g, r, imgLeftPin, colorMode);
					r.Width = 0;
				}

				// center glyph
				if (imgFilter != null)
				{
					Rectangle r = rc;
					if (Rtl)
					{
						// The filter glyph is centered in the cell; in right-to-left layout the
						// position is measured from the right edge.
						r.X = r.Right - imgFilter.Width - (r.Width - imgFilter.Width) / 2;
						r.Width = imgFilter.Width;
						_glyphStyle.Render(g, r, imgFilter, colorMode);
						r.Width = 0;
					}
					else
					{
						r.X = rc.X + (rc.Width - imgFilter.Width) / 2;
						r.Width = imgFilter.Width;
						_glyphStyle.Render(g, r, imgFilter, colorMode);
						r.X += imgFilter.Width;
					}

				}

				// sort glyph
				if (imgSort != null)
				{
					Rectangle r = rc;

					// multi-column sort? get "order" glyph
					string sortNumber = null;
					C1.Win.BrateTra.Util.Styles.Style asn = null;
					if (this._sortColumnIndexes != null && this._sortColumnIndexes.Count > 1)
					{
						// An order number is shown only when more than one column is sorted; it is
						// the column's 1-based position in the sort list.
						int index = this._sortColumnIndexes.IndexOf(Cols[dataIndex]) + 1;
						if (index > 0)
						{
							sortNumber = index.ToString();

							asn = s.DeepClone(false);

							Font f = s.GetAttribute("Font") as Font;
							asn.SetAttribute("AlignHorz", AlignHorzEnum.Center);
							asn.SetAttribute("AlignVert", AlignVertEnum.Center);
							if (f != null)
							{
								// The number's font height is the sort glyph height plus 3 pixels;
								// for example, an 8-pixel glyph gives an 11-pixel font.
								f = new Font(f.FontFamily, (float)(imgSort.Height + 3), f.Style, GraphicsUnit.Pixel, f.GdiCharSet, f.GdiVerticalFont);
								asn.SetAttribute("Font", f);
							}
						}
					}

					// calculate sort number rect
					//
					// issue: there are two rectangles - one for the number, which has image size and
					// does not overlap with the sortImage and one for the text, which has text size 
					// and may overlap with the image.
					Rectangle rcsn = Rectangle.Empty;
					int textWidth = -1, textHeight = -1;
					if (!string.IsNullOrEmpty(sortNumber))
					{
						textWidth = asn.GetWidth(g, sortNumber);
						textHeight = asn.GetHeight(g, textWidth, sortNumber);
						rcsn = r;
					}

					if (beforeText)
					{
						if (this.Rtl)
						{
							if (!rcsn.IsEmpty)
							{
								r.X += imgSort.Width / 2;
								rcsn.X = r.X - imgSort.Width;
							}
						}
						else
						{
							if (!rcsn.IsEmpty)
							{
								r.X -= imgSort.Width / 2;
								rcsn.X = r.X + imgSort.Width;
							}
						}

						if (!rcsn.IsEmpty)
						{
							rcsn.Y = r.Y - textHeight / 4;
							rcsn.Height = textHeight;
						}

						r.Height = imgSort.Height;
					}
					else
					{
						if (Rtl)
						{
							r.X += imgLeft != null ? imgLeft.Width : 4;
							if (!rcsn.IsEmpty)
							{
								r.X += imgSort.Width / 2;
								rcsn.X = r.X - imgSort.Width / 3 * 2;
							}
						}
						else
						{
							// Right-aligned sort glyph placement: leave room for the right glyph,
							// or 4 pixels when there is none, and for any pin glyph.
							r.X = r.Right - imgSort.Width - (imgRight != null ? imgRight.Width : 4) - (imgPin != null ? imgPin.Width : 0);
							if (!rcsn.IsEmpty)
							{
								r.X -= imgSort.Width / 2;
								rcsn.X = r.X + imgSort.Width / 3 * 2;
							}
						}

						if (!rcsn.IsEmpty)
						{
							rcsn.Y = r.Y - textHeight / 3;
							rcsn.Width = textWidth;
						}
						r.Width = imgSort.Width;
					}

					// draw the number
					if (!string.IsNullOrEmpty(sortNumber))
						asn.Render(g, rcsn, sortNumber, null, RenderFlags.Content, colorMode);

					// draw the sort glyph
					_glyphStyle.Render(g, r, imgSort, colorMode);
				}
				return;
			}

			// draw the column picker tool icon at the [0,0] cell when it is hot
			if (row == 0 && col == 0 && ColumnPickerInfo.ShowToolButton && str.Length > 0)
			{
				if (row == HotTrack.X && col == HotTrack.Y)
				{
					Rectangle r = rc;
					r.Width = ColumnPickerToolIcon.Width;
					if (!Rtl) r.X = rc.Width - ColumnPickerToolIcon.Width;

					Margins m = (Margins)s.GetAttribute("Padding");
					int margin = m.Right;
					m.Right += r.Width;
					StyleRender(g, row, col, s, rc, str, search, img, flags, null, colorMode, checkImage);
					m.Right = margin;

					C1.Win.BrateTra.Util.Styles.Style _glyphStyle = GridModel._glyphStyle;
					_glyphStyle.Render(g, r, ColumnPickerToolIcon, colorMode);
					return;
				}
			}

			// draw the tool icon at the [0,0] cell when it has no text
			if (row == 0 && col == 0 && ColumnPickerInfo.ShowToolButton && str.Length == 0)
			{
				StyleRender(g, row, col, s, rc, str, search, img, flags, null, colorMode, checkImage);

				C1.Win.BrateTra.Util.Styles.Style _glyphStyle = GridModel._glyphStyle;
				_glyphStyle.Render(g, rc, ColumnPickerToolIcon, colorMode);
				return;
			}

			// style, with margin adjustment
			StyleRender(g, row, col, s, rc, str, search, img, flags, sparkline, colorMode, checkImage);
		}

		#endregion
	}
}
