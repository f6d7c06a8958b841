/*
 * Paints single grid cells and sizes rows and columns to fit their content. DrawCellContent is the
 * paint entry point. It takes room for an editor button and swaps in check glyphs. It then calls
 * DrawCellWithRenderer, which lets the owner-draw event or a renderer change or take over the cell
 * before DrawCellBase runs. DrawCellBase chooses between the outline button bar, tree indentation,
 * glyph padding or a plain DrawCellPart. After that, frozen edges, the focus rectangle and the
 * button are drawn on top, and editing may start. ResolveSellaRex stacks search, highlight,
 * selection, focus and editor styles over the core style. The AutoSize overloads all lead to the
 * range versions, which wrap the work in BeginUpdate/EndUpdate around a temporary Graphics.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
	public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, C1.Util.Localization.ILocalizableGrid, System.ComponentModel.ISupportInitialize
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void DrawCellContent(Graphics g,
			int row, int col, C1.Win.BrateTra.Util.Styles.Style style, Rectangle rc, string text, Image img, CheckEnum check)
		{
			// The cursor state is read before the edit handler runs. If it differs at the later
			// check, this paint is stale, so the control invalidates itself and returns without
			// drawing.
			bool isCursor = this.IsCellCursor(row, col);
			Rectangle buttonRect = Rectangle.Empty;
			Rectangle cellRect = rc;
			CellEditorType editorType = CellEditorType.None;
			// editorType is still None here, so ShouldShowButton decides only by ShowButtons2.
			// Because the && short-circuits, CanEditCell (which may raise BeforeEdit) runs only
			// when a button would show.
			if (this.ShouldShowButton(row, col, editorType) && this.CanEditCell(row, col))
			{
				editorType = this.EditHandler.GetEditStyle(row, col);
				switch (editorType)
				{
					case CellEditorType.DropDown:
					case CellEditorType.Ellipsis:
					case CellEditorType.TextEllipsis:
					case CellEditorType.DateDropDown:
					case CellEditorType.ColorDropDown:
						if (isCursor != this.IsCellCursor(row, col))
						{
							this.Invalidate();
							return;
						}
						// The button width comes out of the content rectangle. In RTL the button
						// sits on the left, so X moves too. For example, rc 100 wide with a 16 px
						// button leaves 84 px of content, starting 16 px further right in RTL.
						buttonRect = this.EditHandler.GetButtonRect(rc, style);
						rc.Width -= buttonRect.Width;
						if (this.Rtl)
						{
							rc.X += buttonRect.Width;
						}
						break;
				}
			}
			// A check state turns into a glyph that replaces the cell image. Checkbox cells also
			// drop their text, so only the glyph shows.
			Image checkImage = this.GetCheckGlyph(check);
			if (checkImage != null)
			{
				img = checkImage;
				if (this.IsCellCheckBox(row, col))
				{
					text = null;
				}
			}
			this.DrawCellWithRenderer(g, row, col, style, rc, text, img);
			// Frozen edges are drawn after the content so the divider line is not painted over.
			this.DrawFrozenEdges(g, row, col, rc);
			// Fixed cells never get a focus rectangle. The rectangle is shrunk to the style's
			// content bounds, and in tree columns also past the indent, so it frames the text
			// rather than the whole cell.
			if (isCursor && this.Focused && this.FocusRect2 != FocusRectEnum.None && !this.IsCellFixed(row, col))
			{
				rc = style.GetBounds(rc);
				int indent = this.Core.Tree.GetRowIndent(row, col);
				if (indent > 0 && rc.Width > 12)
				{
					rc = style.GetBounds(rc, img);
					if (!this.Rtl)
					{
						rc.X += indent;
					}
					rc.Width -= indent;
				}
				this.DrawFocusRect(g, rc, this.FocusRect2);
			}
			// cellRect still holds the full, unshrunk rectangle, so the border covers both the
			// content and the button.
			if (buttonRect.Width > 0)
			{
				ButtonState state = this.IsButtonPressed ? ButtonState.Pushed : ButtonState.Normal;
				style.Draw(g, cellRect, string.Empty, null, DrawCellFlagsKind.Border);
				switch (editorType)
				{
					case CellEditorType.DropDown:
					case CellEditorType.DateDropDown:
					case CellEditorType.ColorDropDown:
						// Drop-down style buttons get their background only while no visible,
						// nonzero-width editor is on the cursor cell.
						if (!(isCursor && this.Editor != null && this.Editor.Visible && this.Editor.Width > 0))
						{
							this.DrawButtonBackground(g, buttonRect, state);
						}
						break;
					case CellEditorType.Ellipsis:
					case CellEditorType.TextEllipsis:
						base.DrawButton(g, buttonRect, state);
						C1.Win.BrateTra.Util.Styles.Style buttonStyle = GridCore.ButtonStyle;
						if (this.CellButtonImage != null)
						{
							buttonStyle.Draw(g, buttonRect, this.CellButtonImage);
						}
						else
						{
							buttonStyle.Draw(g, buttonRect, "...");
						}
						break;
				}
			}
			// Unless EditOnRequest is set, painting the focused cursor cell starts editing. If an
			// editor was created, the control invalidates so the next paint takes the editing path
			// in DrawCellBase.
			if (isCursor && this.Focused && this.EditState.EditorControl == null && !this.HasEditFlag(EditFlags.EditOnRequest))
			{
				this.EditState.EditCurrentCell();
				if (this.EditState.EditorControl != null)
				{
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Draws a one-pixel divider in the EmptyArea border brush after the last frozen row and
		/// after the last frozen column. Nothing is drawn when that brush is null.
		/// </summary>
		internal void DrawFrozenEdges(Graphics g, int row, int col, Rectangle rc)
		{
			if (this.Rows.Frozen > 0)
			{
				// The search starts at the last frozen row and steps back over hidden rows, but
				// never below Fixed. For example, with Fixed=1 and Frozen=3 it starts at row 3, or
				// row 2 if row 3 is hidden.
				int lastFrozenRow = this.Rows.Fixed + this.Rows.Frozen - 1;
				while (!this.Rows[lastFrozenRow].Visible && lastFrozenRow > this.Rows.Fixed)
				{
					lastFrozenRow--;
				}
				if (row == lastFrozenRow)
				{
					SellaRex emptyStyle =
						this.Styles[SellaRexEnum.EmptyArea];
					if (emptyStyle.BorderBrush != null)
					{
						// The line runs along the bottom pixel row of the cell and is one pixel
						// wider than the cell, so it meets the next cell's edge.
						g.FillRectangle(emptyStyle.BorderBrush,
							rc.X, rc.Bottom - 1, rc.Width + 1, 1);
					}
				}
			}
			if (this.Cols.Frozen > 0)
			{
				int lastFrozenCol = this.Cols.Fixed + this.Cols.Frozen - 1;
				while (!this.Cols[lastFrozenCol].Visible && lastFrozenCol > this.Cols.Fixed)
				{
					lastFrozenCol--;
				}
				if (col == lastFrozenCol)
				{
					SellaRex emptyStyle =
						this.Styles[SellaRexEnum.EmptyArea];
					if (emptyStyle.BorderBrush != null)
					{
						// In RTL, frozen columns end on their left side, so the line goes at rc.X
						// instead of the right edge.
						int x = this.Rtl ? rc.X : rc.Right - 1;
						g.FillRectangle(emptyStyle.BorderBrush,
							x, rc.Y, 1, rc.Height);
					}
				}
			}
		}

		/// <summary>
		/// Each FocusRectEnum value picks its own drawing. Heavy draws two dotted rectangles one
		/// pixel apart. Any value not listed draws nothing.
		/// </summary>
		private void DrawFocusRect(Graphics g, Rectangle rc, FocusRectEnum focusRect)
		{
			switch (focusRect)
			{
				case FocusRectEnum.Light:
					ControlPaint.DrawFocusRectangle(g, rc);
					break;
				case FocusRectEnum.Heavy:
					ControlPaint.DrawFocusRectangle(g, rc);
					rc.Inflate(-1, -1);
					ControlPaint.DrawFocusRectangle(g, rc);
					break;
				case FocusRectEnum.Solid:
					// DrawRectangle outlines one pixel past width and height, so both shrink by
					// one to keep the line inside the cell.
					rc.Width -= 1;
					rc.Height -= 1;
					using (Pen pen = new Pen(this.Styles.Highlight.BackColor))
					{
						g.DrawRectangle(pen, rc);
					}
					break;
				case FocusRectEnum.Inset:
					ControlPaint.DrawBorder3D(g,
						rc, Border3DStyle.SunkenInner);
					break;
				case FocusRectEnum.Raised:
					ControlPaint.DrawBorder3D(g,
						rc, Border3DStyle.RaisedOuter);
					break;
			}
		}

		/// <summary>
		/// A handler that sets Handled skips all default drawing. Otherwise the cell is drawn with
		/// the text, image and style the handler leaves in the event args.
		/// </summary>
		internal void DrawCellWithRenderer(Graphics g,
			int row, int col, C1.Win.BrateTra.Util.Styles.Style style, Rectangle rc, string text, Image img)
		{
			if (this.DrawModeState == DrawModeEnum.OwnerDraw ||
				this.GetRenderer() != null)
			{
				// The event gets its own SellaRex, and a handler may return different text, image
				// or style, which replace the caller's values.
				SellaRex sellaRex = new SellaRex(style);
				OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(
					this, g, row, col, sellaRex, rc, text, img);
				this.RaiseOwnerDrawCell(e);
				if (e.Handled) return;
				text = e.Text;
				img = e.Image;
				style = e.StyleDisplay;
			}
			this.DrawCellBase(g, row, col, style, rc, text, img, DrawCellFlags.All);
		}

		/// <summary>
		/// InOwnerDraw is true only while the handler and renderer run. The OwnerDrawCell handler
		/// runs first, and the renderer draws only if the handler did not handle the cell and the
		/// call is not a measuring pass.
		/// </summary>
		internal void RaiseOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			this.InOwnerDraw = true;
			if (this.DrawMode == DrawModeEnum.OwnerDraw)
			{
				this.OnOwnerDrawCell(e);
			}
			if (!e.Handled && !e.Measuring)
			{
				BrateTraRenderer renderer = this.GetRenderer();
				if (renderer != null)
				{
					renderer.OnDrawCell(this, e);
				}
			}
			this.InOwnerDraw = false;
		}

		/// <summary>
		/// Draws the cell by one of four paths, checked in order: the outline button bar header, an
		/// indented tree node, a cell with glyphs, or a plain cell.
		/// </summary>
		protected internal void DrawCellBase(Graphics g,
			int row, int col, C1.Win.BrateTra.Util.Styles.Style s, Rectangle rc, string str, Image img, DrawCellFlags flags)
		{
			bool isCursor = this.IsCellCursor(row, col);
			// When a visible editor covers the cursor cell, only the Content flag is removed, so
			// background and border still paint under the editor.
			bool editing = isCursor && this.Editor != null &&
				this.Editor.Visible && this.Editor.Width > 0;
			if (editing)
			{
				flags &= ~DrawCellFlags.Content;
			}
			int treeIndent = this.Core.Tree.GetColumnIndent(col);
			// The button bar is only drawn in row 0, when fixed rows exist and the tree column
			// uses the ButtonBar style.
			if (row == 0 && this.Rows.Fixed > 0 && treeIndent > 0 &&
				this.Core.Tree.HasStyle(TreeStyleFlags.ButtonBar))
			{
				this.DrawTreeCell(g, row, col, s, flags, rc, str, img);
				return;
			}
			if (treeIndent > 0 && rc.Width > 12 &&
				(row >= this.Rows.Fixed || SubtotalPosition == 0))
			{
				Node node = this.Rows[row].Node;
				if (node != null && node.Level >= 0)
				{
					// The indent grows with node depth. For example, Level 1 with Tree.Indent 15
					// gives 30 px added to the left padding for this draw only. The padding is put
					// back before the tree lines are drawn over the indent.
					int indent = (node.Level + 1) * this.Core.Tree.Indent;
					Margins padding = (Margins)s.GetAttribute("Padding");
					padding.Left += indent;
					this.DrawCellPart(g, row, col, s, rc, str, img, flags);
					padding.Left -= indent;
					this.Core.Tree.DrawTreeLines(this, g, rc, node, row);
					return;
				}
			}
			// && binds tighter than ||, so the sort glyph sits on top when set to Top, or when set
			// to Auto and filtering is allowed.
			bool sortOnTop = this.ShowSortPosition == ShowSortPositionEnum.Top || this.ShowSortPosition == ShowSortPositionEnum.Auto && this.AllowFiltering;
			Image glyphLeft = null;
			Image glyphRight = null;
			Image glyphSort = null;
			if (this.GetCellGlyphs(row, col, rc, out glyphLeft, out glyphRight, out glyphSort))
			{
				// Left and right padding grow by each glyph's width so the content does not draw
				// under the glyphs. A clone keeps the old values, and they are restored right
				// after DrawCellPart.
				Margins padding = (Margins)
					s.GetAttribute("Padding");
				Margins savedPadding = (Margins)
					padding.Clone();
				if (glyphLeft != null)
				{
					if (this.Rtl)
						padding.Right += glyphLeft.Width;
					else
						padding.Left += glyphLeft.Width;
				}
				if (glyphRight != null)
				{
					if (this.Rtl)
						padding.Left += glyphRight.Width;
					else
						padding.Right += glyphRight.Width;
				}
				// A sort glyph drawn on top takes vertical space, so it only adds right padding
				// when drawn beside the text.
				if (glyphSort != null && !sortOnTop)
				{
					padding.Right += glyphSort.Width;
				}
				this.DrawCellPart(g, row, col, s, rc, str, img, flags);
				padding.Left = savedPadding.Left;
				padding.Right = savedPadding.Right;
				C1.Win.BrateTra.Util.Styles.Style glyphStyle = GridCore.ButtonStyle;
				if (glyphLeft != null)
				{
					Rectangle leftRect = rc;
					leftRect.Width = glyphLeft.Width;
					glyphStyle.Draw(g, leftRect, glyphLeft);
				}
				if (glyphRight != null)
				{
					Rectangle rightRect = rc;
					rightRect.X = rightRect.Right - glyphRight.Width;
					rightRect.Width = glyphRight.Width;
					glyphStyle.Draw(g, rightRect, glyphRight);
				}
				if (glyphSort != null)
				{
					Rectangle sortRect = rc;
					if (sortOnTop)
					{
						sortRect.Height = glyphSort.Height;
						glyphStyle.Draw(g, sortRect, glyphSort);
					}
					else if(this.Rtl)
					{
						sortRect.X = sortRect.X + (glyphLeft != null ? glyphLeft.Width : 4);
						sortRect.Width = glyphSort.Width;
						glyphStyle.Draw(g, sortRect, glyphSort);
					}
					else
					{
						// The side sort glyph goes next to the right glyph, or 4 px from the edge.
						// For example, with rc.Right 200, a 9 px glyph and no right glyph, X is
						// 187.
						sortRect.X = sortRect.Right - glyphSort.Width - (glyphRight != null ? glyphRight.Width : 4);
						sortRect.Width = glyphSort.Width;
						glyphStyle.Draw(g, sortRect, glyphSort);
					}
				}
			}
			else
			{
				this.DrawCellPart(g, row, col, s, rc, str, img, flags);
			}
		}        

		/// <summary>
		/// Draws the outline header: one numbered button per node level plus a final "*" button,
		/// then the cell content in the space left over.
		/// </summary>
		internal void DrawTreeCell(Graphics g,
			int row, int col, C1.Win.BrateTra.Util.Styles.Style style, DrawCellFlags flags,
			Rectangle rc, string text, Image img)
		{
			if (this.ThemedColumns)
			{
				int themeState = this.GetHeaderThemeState(row, col);
				int maxLevel = this.Core.Rows.MaxNodeLevel;
				for (int level = 0; level <= maxLevel + 1; level++)
				{
					Rectangle levelRect = this.Tree.GetLevelRect(rc, level, this.Rtl);
					// Labels are 1-based. With MaxNodeLevel 2, the buttons read "1", "2", "3" and
					// "*".
					string levelText = level > maxLevel ? "*" : string.Format("{0}", level + 1);
					C1.Win.BrateTra.Util.Styles.Style levelStyle = style;
					Image levelImage = null;
					// When the outline-button owner-draw hook returns true, that button is
					// skipped.
					if (this.RaiseOwnerDrawOutlineButton(g, row, col, level, levelRect, ref levelStyle, ref levelText, ref levelImage))
						continue;
					if ((flags & DrawCellFlags.Background) != 0)
						base.DrawFlatBorder(g, levelRect, themeState);
					levelStyle.Draw(g, levelRect, levelText, levelImage, DrawCellFlagsKind.Content);
				}
				Rectangle allRect = this.Tree.GetLevelRect(rc, maxLevel + 1, this.Rtl);
				// The bar width is the last button's width times the number of buttons (maxLevel +
				// 2). The content rectangle loses that width, and in LTR it also moves right by
				// it.
				int barWidth = allRect.Width * (maxLevel + 2);
				if (!this.Rtl)
				{
					rc.X += barWidth;
				}
				rc.Width -= barWidth;
				if ((flags & DrawCellFlags.Background) != 0)
					base.DrawFlatBorder(g, rc, themeState);
				if ((flags & DrawCellFlags.Content) != 0)
				{
					style.Draw(g, rc, text, img, DrawCellFlagsKind.Content);
				}
			}
			else
			{
				// In the unthemed path, the background is painted once for the whole cell, and
				// only when no renderer is set. Every button and the content are then drawn
				// without their own background.
				if (this.GetRenderer() == null &&
					(flags & DrawCellFlags.Background) != 0)
				{
					this.DrawCellPart(g, row, col, style, rc, null, null,
						DrawCellFlags.Background);
				}
				DrawCellFlagsKind drawFlags = ~DrawCellFlagsKind.Background;
				int maxLevel = this.Core.Rows.MaxNodeLevel;
				for (int level = 0; level <= maxLevel + 1; level++)
				{
					Rectangle levelRect = this.Tree.GetLevelRect(rc, level, this.Rtl);
					string levelText = level > maxLevel ? "*" : string.Format("{0}", level + 1);
					C1.Win.BrateTra.Util.Styles.Style levelStyle = style;
					Image levelImage = null;
					if (this.RaiseOwnerDrawOutlineButton(g, row, col, level, levelRect, ref levelStyle, ref levelText, ref levelImage))
						continue;
					levelStyle.Draw(g, levelRect, levelText, levelImage, drawFlags);
				}
				Rectangle allRect = this.Tree.GetLevelRect(rc, maxLevel + 1, this.Rtl);
				int barWidth = allRect.Width * (maxLevel + 2);
				if (!this.Rtl)
				{
					rc.X += barWidth;
				}
				rc.Width -= barWidth;
				style.Draw(g, rc, text, img, drawFlags);
			}
		}
		
		/// <summary>
		/// Passes the cell to the style's Draw method. Without a renderer, themed header cells get
		/// the theme border instead, and Background and Border are cleared so the style does not
		/// paint over it.
		/// </summary>
		internal void DrawCellPart(Graphics g,
			int row, int col, C1.Win.BrateTra.Util.Styles.Style style, Rectangle rc,
			string text, Image img, DrawCellFlags flags)
		{
			if (this.GetRenderer() == null)
			{
				if ((this.ThemedColumns && row < this.Rows.Fixed) ||
					(this.ThemedRows && col < this.Cols.Fixed))
				{
					if ((flags & (DrawCellFlags.Background | DrawCellFlags.Border)) != 0)
					{
						base.DrawFlatBorder(g, rc, this.GetHeaderThemeState(row, col));
						flags &= ~(DrawCellFlags.Background | DrawCellFlags.Border);
					}
				}
			}
			style.Draw(g, rc, text, img, (DrawCellFlagsKind)
				flags);
		}

		/// <summary>
		/// Returns 1 for a normal header and 2 for a hot-tracked one. A hot cell in the fixed
		/// corner gives 3. Row headers, which are fixed columns below the fixed rows, get the
		/// negative value, for example -2 when hot.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual int GetHeaderThemeState(int row, int col)
		{
			bool hot = this.HotTrack.Y == row && this.HotTrack.X == col;
			if (row < this.Rows.Fixed && col < this.Cols.Fixed)
			{
				return hot ? 3 : 1;
			}
			int state = hot ? 2 : 1;
			return col >= this.Cols.Fixed ? state : -state;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal virtual bool GetCellGlyphs(int row, int col, Rectangle rc,
			out Image glyphLeft, out Image glyphRight, out Image glyphSort)
		{
			glyphSort = glyphLeft = glyphRight = null;
			// Cells 10 px tall or shorter never get glyphs.
			if (rc.Height <= 10) return false;
			if (this.ShowErrorGlyph && this.GetCellErrorText(row, col) != null)
			{
				// TakeGlyph takes each glyph's width from the local rc, so later glyphs see less
				// room. The caller's rectangle is not changed.
				glyphLeft = this.TakeGlyph(ref rc, GlyphEnum.ErrorInfo);
			}
			if (row == this.Rows.ResolveGlyphRow())
			{
				GlyphEnum filterGlyph = this.FilterManager.GetGlyph(row, col);
				if (filterGlyph != 0)
				{
					glyphRight = this.TakeGlyph(ref rc, filterGlyph);
				}
			}
			// The sort glyph only goes on the glyph row of the sorted column, and only when fixed
			// rows exist. It takes no width from rc.
			if (ShowSortPosition != 0 &&
				this.Cols[col] == this.Core.SortedColumn &&
				this.Rows.Fixed > 0 && row == this.Rows.ResolveGlyphRow())
			{
				SortFlags sort = this.Core.SortedColumn.Sort;
				if ((sort & (SortFlags.Ascending | SortFlags.Descending)) != 0)
				{
					glyphSort = (sort & SortFlags.Ascending) != 0 ?
						this.Glyphs[GlyphEnum.Ascending] :
						this.Glyphs[GlyphEnum.Descending];
				}
			}
			// The first column, when it is fixed, can show one record glyph. DBAdd is used when
			// bit 1024 of the row's flags is set. DBCursor is used when a layout is pending on the
			// current row. Either one needs the cell to be wider than 12 px.
			if (col == 0 && this.Cols.Fixed > 0)
			{
				if (glyphLeft == null &&
					0 != (((short)
						this.Rows[
						row].flags) & 1024))
				{
					if (rc.Width > 12)
					{
						glyphLeft = this.TakeGlyph(ref rc, GlyphEnum.DBAdd);
					}
				}
				if (glyphLeft == null &&
					this.IsLayoutPending && row == this.Row)
				{
					if (rc.Width > 12)
					{
						glyphLeft = this.TakeGlyph(ref rc, GlyphEnum.DBCursor);
					}
				}
			}
			bool hasGlyphs = glyphLeft != null || glyphRight != null || glyphSort != null;
			// In RTL the left and right glyphs are swapped, so the error glyph ends up on the
			// right and the filter glyph on the left.
			if (hasGlyphs && this.Rtl)
			{
				Image swap = glyphLeft;
				glyphLeft = glyphRight;
				glyphRight = swap;
			}
			return hasGlyphs;
		}

		/// <summary>
		/// Returns null when the glyph is wider than the remaining space. In RTL, DBCursor is
		/// returned as a new, horizontally flipped copy each time.
		/// </summary>
		private Image TakeGlyph(ref Rectangle rc, GlyphEnum glyph)
		{
			Bitmap bitmap = (Bitmap)
				this.Glyphs[glyph];
			if (bitmap.Width > rc.Width) return null;
			rc.Width -= bitmap.Width;
			if (this.Rtl && glyph == GlyphEnum.DBCursor)
			{
				Bitmap flipped = new Bitmap(bitmap);
				flipped.RotateFlip(RotateFlipType.RotateNoneFlipX);
				return flipped;
			}
			return bitmap;
		}

		/// <summary>
		/// Text set by the event wins when it is non-empty. Next, a data-bound row that implements
		/// IDataErrorInfo is asked by column name. An unnamed fixed first column asks for the row's
		/// Error instead.
		/// </summary>
		internal string GetCellErrorText(int row, int col)
		{
			if (row < 0 || col < 0) return null;
			GetErrorInfoEventArgs e =
				new GetErrorInfoEventArgs(row, col);
			// The fixed first column raises the row error event, and other non-fixed cells raise
			// the cell error event. Any other fixed cell raises neither.
			if (col == 0 && this.Cols.Fixed > 0)
			{
				this.OnGetRowErrorInfo(e);
			}
			else if (!this.IsCellFixed(row, col))
			{
				this.OnGetCellErrorInfo(e);
			}
			if (e.ErrorText != null && e.ErrorText.Length > 0)
			{
				return e.ErrorText;
			}
			if (this.Core.IsDataBound())
			{
				IDataErrorInfo errorInfo = this.Rows[row].DataSource as IDataErrorInfo;
				if (errorInfo != null)
				{
					string colName = this.Cols[col].Name;
					if (colName != null && colName.Length > 0)
					{
						string cellError = errorInfo[colName];
						if (cellError != null && cellError.Length != 0)
						{
							return cellError;
						}
					}
					else if (col == 0 && this.Cols.Fixed > 0)
					{
						string rowError = errorInfo.Error;
						if (rowError != null && rowError.Length != 0)
						{
							return rowError;
						}
					}
				}
			}
			return null;
		}
		
		internal bool IsInDesignMode()
		{
			return this.DesignMode;
		}

		/// <summary>
		/// The checks run from cheapest to most costly. A cell that already has a visible editor
		/// returns true without raising BeforeEdit again. Otherwise BeforeEdit is raised, which
		/// also happens during painting, and a Cancel from it refuses the edit.
		/// </summary>
		internal bool CanEditCell(int row, int col)
		{
			if (!this.AllowEditing) return false;
			if (this.Core.IsCellOutOfRange(row, col)) return false;
			if (!this.Cols[col].AllowEditing ||
				!this.Rows[row].AllowEditing) return false;
			if (this.DesignMode) return false;
			if (this.IsCellCursor(row, col) &&
				this.Editor != null && this.Editor.Visible && this.Editor.Width > 0)
			{
				return true;
			}
			RowColEventArgs e =
				new RowColEventArgs(row, col);
			this.OnBeforeEdit(e);
			return !e.Cancel;
		}

		/// <summary>
		/// Editor types that have no button return false whatever the mode. WhenEditing also needs
		/// an editor to exist, not only the cursor being on the cell.
		/// </summary>
		internal bool ShouldShowButton(int row, int col, CellEditorType editorType)
		{
			switch (editorType)
			{
				case CellEditorType.TextBox:
				case CellEditorType.CheckBox:
				case CellEditorType.Masked:
				case CellEditorType.Custom:
				case CellEditorType.Hidden:
					return false;
			}
			bool isCursor = this.IsCellCursor(row, col);
			switch (this.ShowButtons2)
			{
				case ShowButtonsEnum.Always:
					return true;
				case ShowButtonsEnum.WithFocus:
					return isCursor;
				case ShowButtonsEnum.WhenEditing:
					return isCursor && this.Editor != null;
				default:
					return false;
			}
		}

		/// <summary>
		/// Style order, from first to last: search (search text at the cursor, or any search
		/// match), highlighted cell, selected header, fixed cells that match the current selection,
		/// and finally the cursor. On the cursor cell, Focus and Editor can stack, with Editor
		/// placed over Focus.
		/// </summary>
		internal C1.Win.BrateTra.Util.Styles.Style ResolveSellaRex(int row, int col)
		{
			C1.Win.BrateTra.Util.Styles.Style style = 
				this.Core.ResolveSellaRex(row, col);
			// This parses as (search text && cursor) || search match.
			if (this.KeyHandler.HasSearchText() && this.IsCellCursor(row, col) || this.IsSearchMatch(row, col))
			{
				return this.Core.GetSellaRex(SellaRexEnum.Search).SetParent(style, false);
			}
			if (this.IsCellHighlighted(row, col))
			{
				return this.Core.GetSellaRex(SellaRexEnum.Highlight).SetParent(style, false);
			}
			if (this.HighLight == HighLightEnum.Always ||
				(this.HighLight == HighLightEnum.WithFocus && this.ContainsFocus))
			{
				if (this.IsSelectedColumnHeader(row, col))
				{
					return this.Core.GetSellaRex(SellaRexEnum.SelectedColumnHeader).SetParent(style, false);
				}
				if (this.IsSelectedRowHeader(row, col))
				{
					return this.Core.GetSellaRex(SellaRexEnum.SelectedRowHeader).SetParent(style, false);
				}
			}
			if (this.IsCellFixed(row, col))
			{
				if (this.HighLight == HighLightEnum.Always ||
					(this.HighLight == HighLightEnum.WithFocus && this.ContainsFocus))
				{
					if (row < this.Rows.Fixed && this.Col > -1 &&
						this.IsCellSelected(this.Row, col))
					{
						return this.Core.GetSellaRex(SellaRexEnum.SelectedColumnHeader).SetParent(style, false);
					}
					if (col < this.Cols.Fixed && this.Row > -1 &&
						this.IsCellSelected(row, this.Col))
					{
						return this.Core.GetSellaRex(SellaRexEnum.SelectedRowHeader).SetParent(style, false);
					}
				}
			}
			if (this.IsCellCursor(row, col))
			{
				if (this.Focused)
				{
					style = this.Core.GetSellaRex(SellaRexEnum.Focus).SetParent(style, false);
				}
				if (this.Editor != null)
				{
					style = this.Core.GetSellaRex(SellaRexEnum.Editor).SetParent(style, false);
				}
			}
			return style;
		}

		internal virtual bool IsSelectedColumnHeader(int row, int col)
		{
			return row < this.Rows.Fixed && this.IsCellSelected(row, this.Col);
		}

		internal virtual bool IsSelectedRowHeader(int row, int col)
		{
			return col < this.Cols.Fixed && this.IsCellSelected(this.Row, col);
		}

		/// <summary>
		/// The lock keeps another caller on this control from running the write and the error
		/// report at the same time. A refused value goes to HandleGridError as an ArgumentException
		/// naming the value and column index, and false is returned.
		/// </summary>
		internal bool TrySetCellData(int row, int col, object value, bool coerce)
		{
			bool success;
			lock (this)
			{
				success = this.Core.SetCellValue(row, col, value, coerce);
				if (!success)
				{
					string message =
						string.Format(CultureInfo.CurrentCulture, "Cannot assign value " +
						"'{0}' to column {1}.", value, col);
					ArgumentException error =
						new ArgumentException(message);
					this.HandleGridError(row, col, error, true);
				}
			}
			return success;
		}

		public virtual CheckEnum GetCellCheck(int row, int col)
		{
			return this.Core.GetCheckState(row, col);
		}

		public virtual void SetCellCheck(int row, int col, CheckEnum check)
		{
			this.Core.SetCheckState(row, col, check);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal virtual void SetCellCheckEdit(int row, int col, CheckEnum check)
		{
			this.SetCellCheck(row, col, check);
		}

		internal void ToggleCellCheck(int row, int col)
		{
			CheckEnum next = this.GetToggledCheck(row, col);
			if (next != CheckEnum.None)
			{
				this.SetCellCheck(row, col, next);
			}
		}
		
		/// <summary>
		/// Two-state values flip, and Grayed goes to Checked. Three-state values cycle Checked,
		/// Unchecked, Grayed. Every other value returns None, which ToggleCellCheck treats as not
		/// togglable and leaves alone.
		/// </summary>
		internal CheckEnum NextCheckState(CheckEnum check)
		{
			switch (check)
			{
				case C1.Win.BrateTra.CheckEnum.Checked:
					return C1.Win.BrateTra.CheckEnum.Unchecked;
				case C1.Win.BrateTra.CheckEnum.Unchecked:
					return C1.Win.BrateTra.CheckEnum.Checked;
				case C1.Win.BrateTra.CheckEnum.Grayed:
					return C1.Win.BrateTra.CheckEnum.Checked;
				case C1.Win.BrateTra.CheckEnum.TSChecked:
					return C1.Win.BrateTra.CheckEnum.TSUnchecked;
				case C1.Win.BrateTra.CheckEnum.TSUnchecked:
					return C1.Win.BrateTra.CheckEnum.TSGrayed;
				case C1.Win.BrateTra.CheckEnum.TSGrayed:
					return C1.Win.BrateTra.CheckEnum.TSChecked;
				default:
					return C1.Win.BrateTra.CheckEnum.None;
			}
		}
		
		internal CheckEnum GetToggledCheck(int row, int col)
		{
			return this.NextCheckState(this.GetCellCheck(row, col));
		}

		internal Image GetCheckGlyph(CheckEnum check)
		{
			switch (check)
			{
				case C1.Win.BrateTra.CheckEnum.Checked:
				case C1.Win.BrateTra.CheckEnum.TSChecked:
					return this.Glyphs[GlyphEnum.Checked];
				case C1.Win.BrateTra.CheckEnum.Unchecked:
				case C1.Win.BrateTra.CheckEnum.TSUnchecked:
					return this.Glyphs[GlyphEnum.Unchecked];
				case C1.Win.BrateTra.CheckEnum.Grayed:
				case C1.Win.BrateTra.CheckEnum.TSGrayed:
					return this.Glyphs[GlyphEnum.Grayed];
			}
			return null;
		}

		/// <summary>
		/// Repeats DrawCellBase's layout (tree indent, then left and right glyph widths) to find
		/// where the check glyph lands. Hit tests therefore match what is painted.
		/// </summary>
		internal Rectangle GetCheckRect(int row, int col, 
			C1.Win.BrateTra.Util.Styles.Style style, Rectangle rc)
		{
			int indent = this.Core.Tree.GetRowIndent(row, col);
			if (indent > 0 && rc.Width > 12)
			{
				if (!this.Rtl)
				{
					rc.X += indent;
				}
				rc.Width -= indent;
			}
			Image glyphLeft = null;
			Image glyphRight = null;
			Image glyphSort = null;
			if (this.GetCellGlyphs(row, col, rc, out glyphLeft, out glyphRight, out glyphSort))
			{
				if (glyphLeft != null)
				{
					rc.X += glyphLeft.Width;
					rc.Width -= glyphLeft.Width;
				}
				if (glyphRight != null)
				{
					rc.Width -= glyphRight.Width;
				}
			}
			Image checkGlyph = this.Glyphs[GlyphEnum.Checked];
			return style.GetInnerBounds(rc, checkGlyph);
		}
		
		/// <summary>
		/// EndUpdate runs in the finally even if sizing throws. The temporary Graphics is disposed
		/// before it.
		/// </summary>
		public virtual void AutoSizeCols(int topRow, int leftCol, int bottomRow, int rightCol,
			int extraSpace, AutoSizeFlags flags)
		{
            try
            {
                this.BeginUpdate();
				using (Graphics g = this.CreateGraphics())
				{
					this.AutoSizeCols(g,
						topRow, leftCol, bottomRow, rightCol,
						extraSpace, flags);
				}
            }
            finally
            {
                this.EndUpdate();
            }
		}

		/// <summary>
		/// The column overloads default to 4 px of extra space and IgnoreHidden across all rows.
		/// </summary>
		public virtual void AutoSizeCols()
		{
			this.AutoSizeCols(4);
		}

		public virtual void AutoSizeCols(int leftCol, int rightCol, int extraSpace)
		{
			this.AutoSizeCols(0,
				leftCol, this.Rows.Count - 1, rightCol,
				extraSpace, AutoSizeFlags.IgnoreHidden);
		}
		
		public virtual void AutoSizeCols(int extraSpace)
		{
			this.AutoSizeCols(0, 0, this.Rows.Count - 1, this.Cols.Count - 1,
				extraSpace, AutoSizeFlags.IgnoreHidden);
		}

		public virtual void AutoSizeCol(int col)
		{
			this.AutoSizeCol(col, 4);
		}

		public virtual void AutoSizeCol(int col, int extraSpace)
		{
			this.AutoSizeCols(0, col, this.Rows.Count - 1, col, extraSpace,
				AutoSizeFlags.IgnoreHidden);
		}

		public virtual void AutoSizeRows(int topRow, int leftCol, int bottomRow, int rightCol,
			int extraSpace, AutoSizeFlags flags)
		{
            try
            {
                this.BeginUpdate();
				using (Graphics g = this.CreateGraphics())
				{
					// The rightmost column is briefly widened to reach the client's right edge,
					// plus ScrollPosition.X when it scrolls, so wrapped text is measured at its
					// shown width. For example, a client right of 500 and a column left of 380
					// give 120. The old width is restored after sizing.
					int lastCol = this.RightCol;
					if (lastCol > -1 && this.GetScrollOffset(lastCol) && this.Rows.Count > 0)
					{
						int savedWidth = this.Cols[lastCol].Width;
						int width = this.ClientRectangle.Right - this.Cols[lastCol].Left;
						if (lastCol >= this.Cols.Fixed + this.Cols.Frozen)
						{
							width += this.ScrollPosition.X;
						}
						this.Cols[lastCol].Width = width;
						this.AutoSizeRows(g,
							topRow, leftCol, bottomRow, rightCol,
							extraSpace, flags);
						this.Cols[lastCol].Width = savedWidth;
					}
					else
					{
						this.AutoSizeRows(g,
							topRow, leftCol, bottomRow, rightCol,
							extraSpace, flags);
					}
				}
            }
            finally
            {
                this.EndUpdate();
            }
		}

		/// <summary>
		/// Row sizing defaults to 0 extra space and IgnoreHidden across all columns.
		/// </summary>
		public virtual void AutoSizeRows()
		{
			this.AutoSizeRows(0, 0, this.Rows.Count - 1, this.Cols.Count - 1,
				0, AutoSizeFlags.IgnoreHidden);
		}
		
		public virtual void AutoSizeRow(int row)
		{
			this.AutoSizeRows(row, 0, row, this.Cols.Count - 1,
				0, AutoSizeFlags.IgnoreHidden);
		}
	}
}
