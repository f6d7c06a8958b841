using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.Localization;
using C1.Win.BrateTra.Util.BaseControls;
using C1.Util.Win;
using C1.Util.Localization;

namespace C1.Win.BrateTra {
	/// <summary>
	/// Base control for BrateTra and C1RowGridView controls. 
	/// </summary>
	/// <remarks>
	/// <para>This control should not be used in Designer\Toolbox because BrateTra and C1RowGridView already successfully inherit it.</para>
	/// </remarks>
	public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, ILocalizableGrid, ISupportInitialize {

		#region Internal State
		static Point[] scratchPoints = new Point[3];
		private int lastRowIndex = -1;

		Point hotTrackCell = new Point(-1, -1);
		#endregion Internal State

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="BrateTraBase"/> class.
		/// </summary>
		protected BrateTraBase() {
		}

		#endregion Construction

		#region AutoSize & Subtotal
		/// <summary>
		/// Resizes the indicated columns to fit their contents.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal virtual void AutoSizeCols(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags) {

			// Only the upper bounds are clamped to the last row and column, so row1 and col1 must
			// already be valid indexes.
			if (row2 > Rows.Count - 1) row2 = Rows.Count - 1;
			if (col2 > Cols.Count - 1) col2 = Cols.Count - 1;

			bool ignoreHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
			bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;

			int maxWid = -1;

			for (int c = col1; c <= col2; c++) {
				Column col = Cols[c];
				Type t = col.DataType;
				// Hidden columns holding byte arrays or lists are skipped outright. Visible
				// columns of those types are still measured.
				if ((t == typeof(byte[]) || typeof(IList).IsAssignableFrom(t)) && !col.Visible) continue;

				// The amount Core.Tree.a returns for this column is added to every measured width.
				// AutoSizeRows subtracts the same amount from the available width, which keeps the
				// two methods consistent.
				int extraWid = Core.Tree.GetColumnIndent(c);
				int extraBtn = col.AllowEditing && (!string.IsNullOrEmpty(col.ComboList) || col.DataMap != null) ? SystemInformation.VerticalScrollBarWidth : 0;

				for (int r = row1; r <= row2; r++) {
					if (ignoreHidden && Rows[r].HeightDisplay == 0) continue;

					Image img;
					CheckEnum ce;
					string text = GetDataDisplay(r, c, out img, out ce);
					Style style = ResolveSellaRex(r, c);

					// overriden CellPrepared event
					if (DrawModeState == DrawModeEnum.OwnerDraw || GetRenderer() != null) {
						SellaRex cs = new SellaRex(style);
						OwnerDrawCellEventArgs args = new OwnerDrawCellEventArgs(this, g, r, c, cs, Rectangle.Empty, text, img);
						this.RaiseOwnerDrawCell(args);
						text = args.Text;
						img = args.Image;
						style = args.StyleDisplay;
					}

					// images for bool columns
					if (img == null && ce != CheckEnum.None) img = GetCheckGlyph(ce);

					// calculate width
					if ((img != null) || (text != null && text.Length > 0)) {
						int wid = style.MeasureText(g, text, img) + extraWid;
						// The combo or map button allowance is added only for scrollable rows, so
						// header text alone never widens a column by the scroll bar width.
						if (r >= Rows.Fixed) wid += extraBtn;
						if (wid > maxWid) maxWid = wid;
					}
				}

				// apply to column
				if (!sameSize && maxWid > -1) {
					// Example: the widest cell measures 80 and extra is 4, so the column becomes
					// 84. A column with no text or image in range keeps its width, because maxWid
					// stays -1.
					Cols[c].Width = maxWid + extra;
					// Under SameSize the maximum is never reset here, so it accumulates across
					// every column in the range and is applied to all of them after the loop.
					// Without SameSize each column starts fresh.
					maxWid = -1;
				}
			}
			
			// apply to all columns
			if (sameSize && maxWid > -1) {
				for (int c = col1; c <= col2; c++) {
					Cols[c].Width = maxWid + extra;
				}
			}
		}

		/// <summary>
		/// Resizes the indicated rows to fit their contents.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal virtual void AutoSizeRows(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags) {

			if (row2 > Rows.Count - 1) row2 = Rows.Count - 1;
			if (col2 > Cols.Count - 1) col2 = Cols.Count - 1;

			bool ignoreHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
			bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;

			int maxHei = -1;

			for (int r = row1; r <= row2; r++) {
				for (int c = col1; c <= col2; c++) {
					if (ignoreHidden && Cols[c].WidthDisplay == 0) continue;

					Image img;
					CheckEnum ce;
					string text = GetDataDisplay(r, c, out img, out ce);
					Style style = ResolveSellaRex(r, c);

					// overridden CellPrepared
					if (DrawModeState == DrawModeEnum.OwnerDraw || GetRenderer() != null) {
						SellaRex cs = new SellaRex(style);
						OwnerDrawCellEventArgs args = new OwnerDrawCellEventArgs(this, g, r, c, cs, Rectangle.Empty, text, img);
						this.RaiseOwnerDrawCell(args);
						text = args.Text;
						img = args.Image;
						style = args.StyleDisplay;
					}

					// Here the glyph is used only for real check-box cells, and the text is
					// dropped so the height covers the glyph alone.
					if (img == null && ce != CheckEnum.None && IsCellCheckBox(r, c)) {
						img = GetCheckGlyph(ce);
						text = null;
					}

					// calculate height
					if ((img != null) || (text != null && text.Length > 0)) {
						int extraWid = Core.Tree.GetColumnIndent(c);
						// Height is measured against the displayed column width minus the
						// Core.Tree.a amount. A hidden column has a WidthDisplay of 0.
						int wid = Cols[c].WidthDisplay - extraWid;
						int hei = style.MeasureText(g, wid, text, img);
						if (hei > maxHei) maxHei = hei;
					}
				}

				// apply to row
				if (!sameSize && maxHei > -1) {
					int hei = maxHei + extra;
					// Heights that do not exceed Rows.DefaultSize are stored as -1 instead of the
					// measured value. Example: with DefaultSize 20, a measured 15 plus extra 2
					// gives 17, which is stored as -1. A measured 30 gives 32.
					if (hei <= Rows.DefaultSize) hei = -1;
					Rows[r].Height = hei;
					maxHei = -1;
				}
			}

			// subsequent rows
			if (sameSize && maxHei > -1) {
				int hei = maxHei + extra;
				if (hei <= Rows.DefaultSize) hei = -1;
				for (int r = row1; r <= row2; r++) {
					Rows[r].Height = hei;
				}
			}
		}
		#endregion AutoSize & Subtotal

		#region Visual
		/// <summary>
		/// Gets the primary column in the control's SortedList, determining how it should be sorted.
		/// </summary>
		[Browsable(false)]
		public Column SortColumn {
			get {
				// Returns null when there is no Core.
				if (Core != null) return Core.SortedColumn;
				return null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control should use Xp themes for displaying row or column headers.
		/// </summary>
		[Category("Appearance")]
		[C1Description(typeof(RuntimeStrings), "ShowThemedHeaders", "Gets or sets whether the control should use Xp themes for displaying row or column headers.")]
		[DefaultValue(ShowThemedHeadersEnum.Auto)]
		public ShowThemedHeadersEnum ShowThemedHeaders {
			get {
				return this.ShowThemedHeadersMode;
			}
			set {
				if (this.ShowThemedHeadersMode == value) return;
				this.ShowThemedHeadersMode = value;
				Invalidate();
			}
		}
		#endregion Visual

		#region Keyboard & Mouse

		protected override void OnHandleDestroyed(EventArgs e) {
			// Pending edits are finished while the handle still exists, before the base handling
			// runs.
			FinishEditing();
			base.OnHandleDestroyed(e);
		}

		protected override void OnGotFocus(EventArgs e) {

			if (HighLight == HighLightEnum.WithFocus)
				Invalidate();
			else
				this.Invalidate(SelHandler.GetSelection());

			// fire base
			base.OnGotFocus(e);
			// Accessibility clients are notified after the base event, using the current Row and
			// Col.
			AccessibilityNotifyClients(AccessibleEvents.Focus, this.Row, Col);
		}

		protected override void OnLeave(EventArgs e) {
			base.OnLeave(e);
		}

		protected override void OnLostFocus(EventArgs e) {

			// In the designer without sample data, none of the focus-loss handling runs.
			if (this.DesignMode && !Core.ShowSampleData) {
				base.OnLostFocus(e);
				return;
			}

			// Capture and any pending hit-test operation are released before the editor check, so
			// they end even when focus moves into the editor.
			if (Capture)
				Capture = false;

			HitTester.ResetOperation();

			// When focus moves into the grid's own editor, the method returns here, before the
			// highlight refresh, the binding call and base.OnLostFocus.
			if (Editor != null && Editor.Focused)
				return;

			if (HighLight == HighLightEnum.WithFocus)
				Invalidate();
			else
				this.Invalidate(SelHandler.GetSelection());

			if (Core.IsDataBound()) {
				Core.Binding.CommitPendingEdit();
			}

			base.OnLostFocus(e);
		}

		protected override bool IsInputKey(Keys keyData) {
			// The KeyHandler's navigation keys are kept by the control rather than used for dialog
			// navigation.
			return KeyHandler.IsNavigationKey(keyData) || base.IsInputKey(keyData);
		}

		/// <summary>
		/// Every character counts as input, so none is taken as a dialog mnemonic and all of them
		/// reach OnKeyPress.
		/// </summary>
		protected override bool IsInputChar(char charCode) {
			return true;
		}

		protected override void OnKeyDown(KeyEventArgs e) {

			// Any mouse operation in progress is cancelled as soon as a key is pressed.
			if (HitTester != null) HitTester.CancelOperation();

			// fire base
			base.OnKeyDown(e);
			if (e.Handled) return;

			// let key-handler handle event
			if (KeyHandler != null) KeyHandler.ProcessKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e) {
			// The KeyPress event is raised only when there is no editor. KeyHandler still sees the
			// character unless a handler marked it handled.
			if (Editor == null)
				base.OnKeyPress(e);

			if (!e.Handled && KeyHandler != null && KeyHandler.ProcessKeyPress(e))
                e.Handled = true;
		}

		internal Point HotTrack {
			get {
				return hotTrackCell;
			}
			// UpdateHotTrack runs once before the field changes, for the old cell, and once after,
			// for the new cell.
			set {
				// short circuit if no change
				if (value == hotTrackCell) return;

				// prepare for invalidate of old marker
				UpdateHotTrack();

				// leave MouseEnter
				if (hotTrackCell.X > -1 && hotTrackCell.Y > -1) {
					// X holds the column and Y the row, while RowColEventArgs takes the row first.
					// The value (-1,-1) means no cell, and no enter or leave event fires for it.
					OnMouseLeaveCell(new RowColEventArgs(hotTrackCell.Y, hotTrackCell.X));
				}
				OnMouseHoverCell(EventArgs.Empty);

				// update
				if (value.X > -1 && value.Y > -1) {
					OnMouseEnterCell(new RowColEventArgs(value.Y, value.X));
				}
				// The field is stored only after MouseLeaveCell and MouseEnterCell fire, so
				// handlers of both events still read the old cell through HotTrack.
				hotTrackCell = value;
				
				// prepare for invalidate of new marker
				UpdateHotTrack();

				if (ScrollTip != null && hotTrackCell.X > -1 && hotTrackCell.Y > -1 )
					ScrollTip.ShowForCell();
			}
		}

		private void UpdateHotTrack() {

			// Repainting is needed only when the renderer tracks the mouse, when the pointer is
			// over a themed fixed row or column, or when it is over a column header with a filter.
			bool invalidate = GetRenderer() != null && GetRenderer().TracksMouse;
			if (!invalidate) {
				if (hotTrackCell.X < Cols.Fixed || hotTrackCell.Y < Rows.Fixed) {
					if (ThemedColumns && hotTrackCell.Y < Rows.Fixed ||
						ThemedRows && hotTrackCell.X < Cols.Fixed)
						invalidate = true;
				}
			}
			if (!invalidate && hotTrackCell.Y < Rows.Fixed && FilterManager.GetColumnFilter(hotTrackCell.X) != null) {
				invalidate = true;
			}
			if (invalidate) {
				this.ApplyScrollPosition(hotTrackCell);
			}
		}

		protected override void OnMouseLeave(EventArgs e) {
			HotTrack = new Point(-1, -1);

			// hide filter tool tip
			if (ScrollTip != null && ScrollTip.Visible) ScrollTip.Hide();

			// fire base
			base.OnMouseLeave(e);
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			HitTester.HandleMouseDown(e);

			// fire base
			base.OnMouseMove(e);
		}

		protected override void OnMouseDown(MouseEventArgs e) {

			// The buttons are saved before BeforeMouseDown so OnDoubleClick knows which button was
			// used. Cancelling clears them, so a following double-click does nothing either.
			lastMouseButtons = MouseButtons;
			BeforeMouseDownEventArgs cea = new BeforeMouseDownEventArgs(e);
			OnBeforeMouseDown(cea);

			// stop if event handler told us to
			// this allows disabling editing on mouse down
			if (cea.Cancel) {
				lastMouseButtons = MouseButtons.None;
				return;
			}

			if (ScrollTip != null) ScrollTip.Hide();
			
			// finish editing on mouse-down
            if (!FinishEditing())
            {                
				// If the current edit cannot be finished, the click is swallowed: there is no hit
				// testing and no MouseDown event.
				return;
            }

			// dismiss autocomplete box (TFS 24034/24235)
			if (KeyHandler != null && KeyHandler.HasSearchText()) KeyHandler.ResetAutoSearch();

			// move focus in always
			if (e.Clicks == 1 && (e.Button & MouseButtons.Left) != 0 && !Focused) {
                // Focus is taken only on a single left click when the grid is not already focused.
                Focus();
			}

            // fire chained event
			if (HitTester != null) HitTester.HandleMouseUp(e);

            base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			if (EditState != null) EditState.stayInEdit = false;
			if (HitTester != null) HitTester.CompleteOperation(e);
			base.OnMouseUp(e);
		}

		protected override void OnDoubleClick(EventArgs e) {

			// don't let user select rows/columns/grid with double-click
			if (lastMouseButtons == MouseButtons.Left) {

				BeforeMouseDownEventArgs cea = new BeforeMouseDownEventArgs(this, lastMouseButtons, 2);
				OnBeforeDoubleClick(cea);
				if (cea.Cancel) {
					lastMouseButtons = MouseButtons.None;
					return;
				}
			}

			// let keyboard-handler handle button double-click
			// (allows starting editing on double-click)
			if (lastMouseButtons == MouseButtons.Left) {
				// DoubleClick carries no position, so a one-click MouseEventArgs is rebuilt from
				// the current cursor position.
				Point ptMouse = PointToClient(Control.MousePosition);
				MouseEventArgs e1 = new MouseEventArgs(lastMouseButtons, 1, ptMouse.X, ptMouse.Y, 0);
				HitTester.HandleDoubleClick(e1);
			}

			// fire base
			base.OnDoubleClick(e);
		}

        #region Scrolling

        [EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void OnScroll(ScrollBars sb) {

			// save old range
			CellRange r0 = VisibleRange;
			UpdateVisibleRange();

			// if user can't scroll ...
			if (this.isCursorOverridden) return;

			// fire BrateTra.BeforeScroll
			RangeEventArgs rc = new RangeEventArgs(r0, this.VisibleRange);
			OnBeforeScroll(rc);
			if (rc.Cancel) {
				// The flag also guards against re-entry. While it is set, OnScroll only refreshes
				// the visible range and returns, so restoring TopRow and LeftCol raises no further
				// BeforeScroll or AfterScroll.
				this.isCursorOverridden = true;
				this.TopRow = r0.r1;
				this.LeftCol = r0.c1;
				this.isCursorOverridden = false;
				return;
			}

			// re-evaluate cell under cursor
			if (this.Focused) {

				// can't change hot-track because MouseHover tells us old value 
				// (we could cache value and fire MouseHover using OnMouseEnterCell/OnMouseHoverCell/OnMouseLeaveCell).
				HitTestInfo pt = HitTest();
				HotTrack = new Point(pt.Column, pt.Row);
			}

            if ((sb == ScrollBars.Horizontal || sb == ScrollBars.Both) && UseScrollWindow && !string.IsNullOrEmpty(NewRowWatermark)) {
                // After a horizontal scroll, the new-row template is repainted when a watermark is
                // set and that row is the bottom visible row.
                int r = this.Rows.Count - 1;
                if (this.BottomRow == r && this.Rows[r].IsNew) {
                    Invalidate(r, -1);
                }
            }

			// inform everybody
			OnAfterScroll(rc);
		}

		protected override void OnScrollTip(int newValue) {

			if (this.Rows.Count > this.Rows.Fixed) {
				// This is the first row below the fixed and frozen rows. If no such row exists, no
				// tip text is computed.
				int r = this.Rows.Fixed + this.Rows.Frozen;
				if (r >= this.Rows.Count) return;

				// get display row at average y
				int y = (this.Rows[r].Top + this.Rows[r].Bottom) / 2 + newValue;
				r = this.Rows.FindIndexAt(y);
				// Collapsed rows advance the index to the next displayed row, stopping at the last
				// row even if that row is also hidden.
				for (; r < this.Rows.Count - 1 && this.Rows[r].HeightDisplay == 0; r++) ; // skip collapsed rows / subtotals

				// fire TooltipEvent
				ToolTipEventArgs cea = new ToolTipEventArgs(r, LeftCol, ScrollTipTextInternal);
				OnShowScrollTip(cea);
				// A cancelled event clears the tip text instead of leaving the previous one.
				ScrollTipTextInternal = cea.Cancel ? null : cea.ToolTipText;
			}
		}
		#endregion Scrolling

		#region DragDrop
		protected override void OnDragEnter(DragEventArgs e) {
			if (!this.DesignMode) DragHandler.HandleDragEnter(e);
			base.OnDragEnter(e);
		}

		protected override void OnDragOver(DragEventArgs e) {
			if (!this.DesignMode) DragHandler.HandleDragOver(e);
			base.OnDragOver(e);
		}

		protected override void OnDragDrop(DragEventArgs e) {
			if (!this.DesignMode) base.OnDragDrop(e);
			DragHandler.HandleDragDrop(e);
		}
		#endregion DragDrop

		#endregion Keyboard & Mouse

		#region Cursor
		internal void SetCursorKind(RefreshScope kind) {
			// In the designer only Cursor.Current changes, and the Cursor property is left alone.
			if (DesignMode) {
				Cursor.Current = GetCursorFor(kind);
			} else if (kind == 0) {
				if (currentCursor != null) {
					Cursor = currentCursor;
					currentCursor = null;
				}
			} else {
				// The user's cursor is saved only on the first non-default kind, so switching
				// between zones never overwrites it. Kind 0 restores it once and clears the saved
				// copy.
				if (currentCursor == null) currentCursor = Cursor;
				Cursor = GetCursorFor(kind);
			}
		}

		private Cursor GetCursorFor(RefreshScope kind) {
			// The dictionary is built on first use and cached. A kind without an entry throws
			// KeyNotFoundException.
			if (cursorByZone == null) {
				cursorByZone = new Dictionary<RefreshScope, Cursor>();
				cursorByZone[RefreshScope.a] = Cursors.Default;
				cursorByZone[RefreshScope.d] = new Cursor(GridCore.OpenEmbeddedResource("OleDrag.cur"));
				cursorByZone[RefreshScope.f] = new Cursor(GridCore.OpenEmbeddedResource("FreezeCol.cur"));
				cursorByZone[RefreshScope.e] = new Cursor(GridCore.OpenEmbeddedResource("FreezeRow.cur"));
				cursorByZone[RefreshScope.h] = new Cursor(GridCore.OpenEmbeddedResource("VSplit.cur"));
				cursorByZone[RefreshScope.g] = new Cursor(GridCore.OpenEmbeddedResource("HSplit.cur"));
				cursorByZone[RefreshScope.c] = new Cursor(GridCore.OpenEmbeddedResource("SizeNS.cur"));
				cursorByZone[RefreshScope.b] = new Cursor(GridCore.OpenEmbeddedResource("SizeWE.cur"));
			}
			return cursorByZone[kind];
		}
		#endregion

		#region TipText

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use the ShowScrollTip event instead.")]
		public event RowColEventHandler BeforeScrollTip {
			add { beforeScrollTipHandler += value; }
			remove { beforeScrollTipHandler -= value; }
		}

		/// <summary>
		/// Raises the <see cref="E:BeforeScrollTip"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use the ShowScrollTip event instead.")]
		protected internal virtual void OnBeforeScrollTip(RowColEventArgs e) {
			if (beforeScrollTipHandler != null) beforeScrollTipHandler(this, e);
		}
		#endregion

		#region Visual Style
		/// <summary>
		/// This property determines the overall appearance of the control.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The default value is <strong>VisualStyle.Custom</strong>, which causes the control to display using custom colors.
		/// Any other setting will cause the control to display itself using one of the built-in themes as described in the <see cref="VisualStyle"/>
		/// type, or by using the current Windows XP theme.
		/// </para>
		/// </remarks>
		[Browsable(true)]
		[Category("Appearance")]
		[C1Description(typeof(RuntimeStrings), "VisualStyle", "Gets or sets a value that determines the overall appearance of the control.")]
		public VisualStyle VisualStyle {
			get {
				return visualStyleStore.GetValue(this);
			}
			set {
				visualStyleStore.SetValue(this, value);
				ApplyRenderer();
			}
		}

		#region Ambient Settings
		/// <summary>
		/// Determines whether to persist the VisualStyle property.
		/// </summary>
		/// <returns>Return <see langword="true"/> if the properity should be persisted, otherwisw <see langword="false"/>.</returns>
		protected virtual bool ShouldSerializeVisualStyle() {
			return visualStyleStore.IsModified();
		}
		/// <summary>
		/// Resets the VisualStyle property back to it's default value.
		/// </summary>
		public void ResetVisualStyle() {
			visualStyleStore.Reset();
			ApplyRenderer();
		}
		/// <summary>
		/// Called when the VisualStyle ambient property changes.
		/// </summary>
		protected virtual void OnAmbientChangedVisualStyle() {
			ApplyRenderer();
		}
		#endregion

		#region Custom Renderer
		/// <summary>
		/// Gets or sets the renderer used to display this <see cref="TE:BrateTra" />.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BrateTraRenderer Renderer {
			get {
				return customRenderer;
			}
			set {
				if (customRenderer != value) {
					customRenderer = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns the renderer used to display this <see cref="TE:BrateTra" />.
		/// </summary>
		/// <returns>Returns the current <see cref="BrateTraRenderer" />.</returns>
		public BrateTraRenderer GetRenderer() {
			// A custom renderer always takes precedence over the one chosen by VisualStyle.
			if (customRenderer == null) return defaultRenderer;
			return customRenderer;
		}

		/// <summary>
		/// Creates the default renderer for the current visual style.
		/// </summary>
		private void ApplyRenderer() {
			// Any style not listed gets no default renderer, the same as Custom. Each call creates
			// a new renderer instance.
			switch (this.VisualStyle) {
				case VisualStyle.Custom:
					defaultRenderer = null;
					break;
				case VisualStyle.System:
					defaultRenderer = new GridRendererSystem();
					break;
				case VisualStyle.Office2007Blue:
					defaultRenderer = new GridRendererOffice2007Blue();
					break;
				case VisualStyle.Office2007Silver:
					defaultRenderer = new GridRendererOffice2007Silver();
					break;
				case VisualStyle.Office2007Black:
					defaultRenderer = new GridRendererOffice2007Black();
					break;
				case VisualStyle.Office2010Blue:
					defaultRenderer = new GridRendererOffice2010Blue();
					break;
				case VisualStyle.Office2010Silver:
					defaultRenderer = new GridRendererOffice2010Silver();
					break;
				case VisualStyle.Office2010Black:
					defaultRenderer = new GridRendererOffice2010Black();
					break;
				default:
					defaultRenderer = null;
					break;
			}
			Invalidate();
		}
		#endregion
		#endregion Visual Style

		#region New Row Watermark

		/// <summary>
		/// Gets or sets a string that is displayed over the new row template.
		/// </summary>
		/// <value>
		/// Default is <b>null</b> (do not draw watermark).
		/// </value>
		[C1Description(typeof(RuntimeStrings), "NewRowWatermark", "Gets or sets a string that is displayed over the new row template.")]
		[DefaultValue(null)]
		[C1Category(typeof(RuntimeStrings), "Data")]
		public string NewRowWatermark {
			get { return clipboardText; }
			set {
				if (value == NewRowWatermark) return;
				clipboardText = value;
				Invalidate();
			}
		}

		#endregion

		#region Clipboard

		/// <summary>
		/// Gets or sets what parts of the grid are copied to the clipboard.
		/// </summary>
		[DefaultValue(ClipboardCopyModeEnum.DataOnly)]
		[C1Category(typeof(RuntimeStrings), "Behavior")]
		[C1Description(typeof(RuntimeStrings), "ClipboardCopyMode", "Gets or sets what parts of the grid are copied to the clipboard.")]
		public ClipboardCopyModeEnum ClipboardCopyMode {
			get { return clipboardCopyMode; }
			set { clipboardCopyMode = value; }
		}

		/// <summary>
		/// Copies the current selection to the clipboard.
		/// </summary>
		public void Copy() {
			string s = (SelectionMode == SelectionModeEnum.ListBox)
				? Core.GetClipboardText(ClipboardCopyMode, true)
				: Core.GetRangeClipboardText(SelHandler.GetExpandedSelection(), ClipboardCopyMode, true);

			// Paste strips one trailing CRLF, so text copied and pasted within the grid comes back
			// unchanged.
			s += "\r\n"; // fixes expectations bug in Excel
			Clipboard.SetDataObject(s);
		}

		/// <summary>
		/// Attempts to move the current selection to the clipboard.
		/// </summary>
		/// <remarks>This method only works for the entire grid to cut individual rows
		/// and columns.</remarks>
		public void Cut() {
			Copy();
			Selection.Clear(ClearFlags.Content);
		}

		/// <summary>
		/// Attempts to paste the content of the clipboard into the grid at the current
		/// selection.
		/// </summary>
		public void Paste() {
			IDataObject data = Clipboard.GetDataObject();
			if (data.GetDataPresent(typeof(string))) {
				string sMat = (string)data.GetData(typeof(string));

				// fix for Excel: remove spurious CRLF at end of string (from expectations?)
				if (sMat.EndsWith("\r\n")) {
					sMat = sMat.Substring(0, sMat.Length - 2);
				}

				CellRange r = GetCellRange(this.Row, Col, Rows.Count - 1, Cols.Count - 1);
				Size siz = MeasureText(r, sMat, true, false);
				// Example: with Row at 5 and text measuring 3 rows, r1 is 7, clamped to the last
				// row. An empty measurement selects only the current cell.
				int r1 = System.Math.Min(Rows.Count - 1, this.Row + ((siz.Height > 0) ? (siz.Height - 1) : 0));
				int c1 = System.Math.Min(Cols.Count - 1, Col + ((siz.Width > 0) ? (siz.Width - 1) : 0));
				Select(this.Row, Col, r1, c1, false);
			}
		}
		#endregion Clipboard

		#region Filter
		/// <summary>
		/// Gets or sets whether the user is allowed to filter the data.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(false)]
		[C1Category(typeof(RuntimeStrings), "Behavior")]
		[C1Description(typeof(RuntimeStrings), "AllowFiltering", "Gets or sets whether the user is allowed to filter the data.")]
		public bool AllowFiltering {
			get {
				return FilterManager.FiltersActive;
			}
			set {
				FilterManager.FiltersActive = value;
			}
		}
		/// <summary>
		/// Gets or sets whether the filter should ignore diacritics (accents).
		/// </summary>
		/// <remarks>
		/// <para>For example, when this property is set to true,
		/// a string filter for 'Jos' will return items 'Jose' and 'Josh'.
		/// When this property is set to false, only 'Josh' will be returned.</para>
		/// </remarks>
		[Browsable(true)]
		[DefaultValue(false)]
		[C1Category(typeof(RuntimeStrings), "Behavior")]
		[C1Description(typeof(RuntimeStrings), "IgnoreDiacritics", "Gets or sets whether the filter should ignore diacritics (accents).")]
		public bool IgnoreDiacritics {
			get {
				return FilterManager.FilterEditorEnabled;
			}
			set {
				FilterManager.FilterEditorEnabled = value;
			}
		}
		/// <summary>
		/// Gets or sets an XML string containing the current filter state.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category(typeof(RuntimeStrings), "Behavior")]
		[C1Description(typeof(RuntimeStrings), "FilterDefinition", "Gets or sets an XML string containing the current filter state.")]
		public string FilterDefinition {
			get {
				return FilterManager.SaveFilters();
			}
			set {
				FilterManager.LoadFilters(value);
			}
		}
		/// <summary>
		/// Apply the current filter definition.
		/// </summary>
		public void ApplyFilters() {
			CancelEventArgs e = new CancelEventArgs();
			OnBeforeFilter(e);
			if (!e.Cancel) {
				Core.ApplyRowFilters(AllowFiltering, IgnoreDiacritics);
				OnAfterFilter(EventArgs.Empty);
			}
			// The grid is repainted even when BeforeFilter was cancelled.
			Invalidate();
		}

		/// <summary>
		/// Show a filter dialog for the given column.
		/// </summary>
		/// <param name="col">Column to filter.</param>
		public void EditFilter(int col) {
			ShowCell(-1, col);
			HitTestInfo ht = new HitTestInfo(0, 0, 0, col, HitTestTypeEnum.FilterIcon);
			FilterManager.ShowFilterEditor(ht);
		}
		/// <summary>
		/// Show a filter dialog for the given column.
		/// </summary>
		/// <param name="col">Column to filter.</param>
		public void EditFilter(Column col) {
			EditFilter(col.Index);
		}
		/// <summary>
		/// Clear the filter for the given column.
		/// </summary>
		/// <param name="col">Index of Column to clear filter for.</param>
		public void ClearFilter(int col) {
			ClearFilter(Cols[col]);
		}
		/// <summary>
		/// Clear the filter for the given column.
		/// </summary>
		/// <param name="col">Column to clear filter for.</param>
		public void ClearFilter(Column col) {
			col.Filter.Reset();
			ApplyFilters();
		}
		/// <summary>
		/// Clear all filters.
		/// </summary>
		public void ClearFilter() {
			// All filters are reset before a single ApplyFilters call, so BeforeFilter and
			// AfterFilter fire only once.
			foreach (Column col in Cols) {
				col.Filter.Reset();
			}
			ApplyFilters();
		}

		/// <summary>
		/// Returns or Sets the language to use when localizing the column filters.
		/// </summary>
		[C1Description(typeof(RuntimeStrings), "Language", "Gets or sets the language to use when localizing the column filters.")]
		[C1Category(typeof(RuntimeStrings), "Behavior")]
		[DefaultValue(Language.Default)]
		public Language Language {
			get {
				return language;
			}
			set {
				language = value;
			}
		}

		#endregion Filter

		#region Designer Active
		/// <summary>
		/// Determines whether in the designer mode.
		/// <para>It is for internal use only.</para>
		/// </summary>
		/// <remarks>
		/// Parameter is used to eliminate design-time windows binding. 
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DesignerActive {
			get {
				return Core.ShowSampleData;
			}
			set {
				Core.ShowSampleData = value;
			}
		}
		#endregion Designer Active

		#region Show Hidden...
		/// <summary>
		/// Gets or sets whether hidden columns should be displayed on the control.
		/// </summary>
		/// <remarks>
		/// <para>If you use this property to show hidden columns, the user may be
		/// able to see them by using the horizontal scrollbar.</para>
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShowHiddenColumns {
			get {
				return Core.GetStructureLocked();
			}
			set {
				Core.SetStructureLocked(value);
			}
		}
		#endregion Show Hidden...

		#region ListBox

		/// <summary>
		/// Retrieves control for specified controls's name from container of current control.
		/// </summary>
		/// <param name="flex">Current control.</param>
		/// <param name="ctlName">Wanted current name.</param>
		/// <returns>Control for specified controls's name from container of current control.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Control GetControl(BrateTraBase flex, string ctlName) {
			// Both lookups work on Core.Owner rather than on the grid passed in.
			flex = flex.Core.Owner;
			// The name "(default)" never resolves to a control.
			if (ctlName == "(default)") return null;
			foreach (Control item in GetControls(flex)) {
				if (item.Name == ctlName) {
					return item;
				}
			}
			if (flex.Site != null) {
				IReferenceService rs = (IReferenceService)flex.Site.GetService(typeof(IReferenceService));
				if (rs != null)
					return rs.GetReference(ctlName) as Control;
			}
			return null;
		}

		/// <summary>
		/// Returns controls (class <see cref="Control"/>) that have non-null and non-empty <see cref="Control.Name"/> property
		/// and may be used in using control as <see cref="SellaRex.ComboListControl"/> (excluding <see cref="Form"/> and <see cref="BrateTra"/> non-nested in using control)
		/// </summary>
		/// <param name="flex">Current control.</param>
		/// <returns>Controls that can contain using control and may be used in using control as <see cref="SellaRex.ComboListControl"/></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IList GetControls(BrateTraBase flex) {
			ArrayList result = new ArrayList();
			flex = flex.Core.Owner;
			// In the designer the reference service's references are the source, and the parent
			// walk is skipped.
			if (flex.Site != null) {
				IReferenceService rs = (IReferenceService)flex.Site.GetService(typeof(IReferenceService));
				if (rs != null) {
					foreach (object obj in rs.GetReferences()) {
						if (IsPickableControl(obj, result)) result.Add(obj as Control);
					}
					return result;
				}
			}
			Control tl = flex.Parent;
			IContainer container = flex.Container;
			// The walk goes up to the Form, remembering the outermost Container seen, which is
			// used when no Form is found.
			while ((tl != null) && !(tl is Form)) {
				if (tl.Container != null) container = tl.Container;
				tl = tl.Parent;
			}
			if (tl != null) AddControlsRecursive(tl, result);
			else if (container != null) AddContainerControls(container, result);
			return result;
		}

		private static bool AddControlsRecursive(Control tl, ArrayList list) {
			bool r = false;
			if (tl.Controls != null && tl.Controls.Count > 0) {
				foreach (Control obj in tl.Controls) {
					r |= AddControlsRecursive(obj, list);
				}
			}
			// A control is added only if none of its descendants was added. The method returns
			// true when it or any descendant was added.
			if (!r && IsPickableControl(tl, list)) {
				list.Add(tl);
				r = true;
			}
			return r;
		}

		private static void AddContainerControls(IContainer c, ArrayList list) {
			AddContainerControlsVisited(c, list, new ArrayList());
		}

		private static void AddContainerControlsVisited(IContainer c, ArrayList list, ArrayList save) {
			// The save list records visited containers, so containers that refer back to each
			// other are walked only once.
			if (save.Contains(c)) return;
			save.Add(c);
			foreach (object obj in c.Components) {
				Control tl = obj as Control;
				if (tl != null) {
					// This path uses a looser filter than IsPickableControl: any named control
					// except a Form qualifies, including grids and panels.
					if (tl.Name != null && tl.Name.Length > 0 && !(tl is Form) && !list.Contains(tl)) list.Add(tl);
					if (tl.Container != null) AddContainerControlsVisited(tl.Container, list, save);
				}
			}
		}

		private static bool IsPickableControl(object tl, IList list) {
			Control c = tl as Control;
			if (c == null) return false;
			if (c is Form || c is BrateTraBase) return false;
			if (c is Panel || c is TabControl || c is TabPage || c is GroupBox) return false;
			if (list.Contains(c)) return false;
			if (c.Name == null || c.Name.Length == 0) return false;
			// A control with any pickable child is rejected, so only the innermost named controls
			// qualify.
			foreach (object obj in c.Controls) {
				if (IsPickableControl(obj, list)) return false;
			}
			return true;
		}
		#endregion
	}

}
