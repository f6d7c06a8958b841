/*
 * Handles mouse-driven resizing of split views, cursor swapping over split gaps, routing of clicks
 * and paint to the views, and building the grid's column list from the bound list's property
 * descriptors. Mouse overrides pass events to virtual do* methods, which continue a drag according
 * to m_resizeType or forward the event to m_views. Hovering over a split gap pushes a sizing
 * cursor, and the press that follows starts a resize because doMouseDown checks that cursor. The
 * schema code walks the currency manager's item properties and follows IList-typed properties
 * through ITypedList list accessors into child levels. While _echo is set, most handlers only call
 * the base implementation.
 */
namespace C1.Win.C1TrueDBGrid.BaseGrid {
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Drawing;
	using C1.Data;
	using System.Diagnostics;
	using System.Data;
	using System.Reflection;
	using System.Collections;
	using C1.Win.C1TrueDBGrid;
	using C1.Win.C1TrueDBGrid.Util;
	using ArrayList = System.Collections.ArrayList;
	using C1.Win.C1TrueDBGrid.Styles;

	/// <summary>
	/// Current drag mode; doMouseMove and doMouseUp branch on Horizontal and Vertical, and doClick
	/// routes no click while either one is active.
	/// </summary>
	internal enum ResizeType {
		None,
		Horizontal,
		Vertical,
		ColMoving,
		Selecting
	}

	abstract public partial class Frame : Control, ISupportInitialize {
		#region --- private methods

		/// <summary>
		/// Moves the divider between the view at viewIndex and its neighbour below it, or above it
		/// when the view is in the last row and no split is being inserted. height is the new
		/// height measured from the view's top. Example with _rowHeight 20 and a combined span of
		/// 300: height 290 leaves 10, which is below 20, so nothing changes; height 299 leaves 1,
		/// which snaps the view to 300 and removes the neighbour; height 1 collapses the view to 0
		/// and removes it.
		/// </summary>
		internal void resizeVerticalView(int viewIndex, int height) {
			View view1 = m_splits[viewIndex, 0];
			int nextSplit = 1;
			if (viewIndex + 1 == m_splits.RowCount && !m_insertingSplit)
				nextSplit = -1;
			var newHeight = height;

			int view2Height = 0;
			int minHeight = _rowHeight;

			// When inserting, the view is split in two, and each part must be at least one row
			// high.
			if (m_insertingSplit) {				
				view2Height = view1.ClientRect.Height;

				if (newHeight < minHeight || view2Height - newHeight < minHeight)
					return;

				m_views.InsertVertView(viewIndex);
			}
			else {
				// Span from the top of the upper view to the bottom of the lower one, so the two
				// new heights always add up to the old total.
				view2Height = m_splits[viewIndex + nextSplit, 0].ClientRect.Bottom - view1.ClientRect.Top;
				if (nextSplit < 0)
					view2Height = view1.ClientRect.Bottom - m_splits[viewIndex + nextSplit, 0].ClientRect.Top;				

				if (newHeight < 2) {
					newHeight = 0;
				}
				else {
					if (newHeight < minHeight)
						return;

					if (view2Height - newHeight < 2) {
						newHeight = view2Height;
					}
					else {
						if (view2Height - newHeight < minHeight)
							return;
					}
				}
			}

			// The divider is split between the two views, with the second taking the larger half:
			// a 5-pixel divider takes 2 from the first view and 3 from its neighbour. A collapsed
			// view needs no divider, so its spacer is 0.
			var spacerHeight = _szSplitDivider.Height - (_szSplitDivider.Height / 2); // extra pixel

			if (newHeight == 0)			
				spacerHeight = 0;			

			m_views.SetVertHeight(viewIndex, newHeight - (_szSplitDivider.Height / 2));
			m_views.SetVertHeight(viewIndex + nextSplit, view2Height - newHeight - spacerHeight);

			// After the heights are set, a zero-height view or a neighbour with no room left is
			// removed.
			if (newHeight == 0) {
				m_views.RemoveVertView(viewIndex);
			} else if (newHeight == view2Height) {
				m_views.SetVertHeight(viewIndex, newHeight);
				m_views.RemoveVertView(viewIndex + nextSplit);
			}

			// Every view's own split flags are cleared, and the frame-level settings are then
			// applied to the view collection before sizes are recomputed.
			foreach (View v in m_splits) {
				v.AllowHorizontalSplit = false;
				v.AllowVerticalSplit = false;
			}

			m_views.AllowVertSplit = m_allowVertSplit;
			m_views.AllowHorzSplit = m_allowHorzSplit;
			m_views.ComputeViewSize(m_dataRect);
			m_views.OnSizeChanged();
			Invalidate();
		}

		/// <summary>
		/// Called on left-button release during a vertical drag. It redraws the sizer at the last
		/// drag point, restores the clip rectangle saved in m_rectClip, and clears the mode first.
		/// It then turns the drag Y into a height relative to the top of the view.
		/// </summary>
		private void _endVertResize() {
			_drawVertSizer(m_pointSizing);
			Cursor.Clip = m_rectClip;

			m_resizeType = ResizeType.None;
			View view1 = m_splits[m_viewIndex, 0];
			resizeVerticalView(m_viewIndex, m_pointSizing.Y - view1.ClientRect.Top);
		}

		/// <summary>
		/// Only the first push saves the control's original cursor, so the stack never holds more
		/// than that one entry, and later pushes only swap the visible cursor. m_ignoreCursorChange
		/// keeps OnCursorChanged from treating this change as one made from outside.
		/// </summary>
		internal void PushCursor(Cursor c) {
			if (m_cursors.Count == 0)
				m_cursors.Push(this.Cursor);

			m_ignoreCursorChange = true;
			this.Cursor = c;
			m_ignoreCursorChange = false;
		}

		/// <summary>
		/// Restores the saved cursor. It does nothing when no cursor was pushed, so it can be
		/// called on every plain mouse move.
		/// </summary>
		internal void PopCursor() {
			if (m_cursors.Count != 0) {
				m_ignoreCursorChange = true;
				this.Cursor = (Cursor)m_cursors.Pop();
				m_ignoreCursorChange = false;
			}
		}

		/// <summary>
		/// If other code sets Cursor while a sizing cursor is shown, the saved entry is replaced.
		/// PopCursor then restores the newly set cursor instead of the old one.
		/// </summary>
		protected override void OnCursorChanged(EventArgs e) {
			base.OnCursorChanged(e);
			if (!m_ignoreCursorChange && m_cursors.Count != 0) {
				m_cursors.Pop();
				m_cursors.Push(this.Cursor);
			}
		}

		/// <summary>
		/// Hit-tests the gaps between split columns. Each gap spans the full data-area height, from
		/// one split's right edge to the next split's left edge. On success m_viewIndex holds the
		/// split column index of the gap, and it holds 0 when the point is on the views' own sizer
		/// box. A single split in that column that disallows horizontal sizing refuses the whole
		/// gap.
		/// </summary>
		internal bool _canHSize(int x, int y) {
			m_viewIndex = 0;
			if (m_views.HorzSizer.Contains(x, y))
				return true;

			if (!IsRTL) {
				for (int i = 0; i < m_splits.m_colCount - 1; i++) {
					Rectangle rect3 = m_dataRect;
					Rectangle rect1 = m_splits[0, i].ClientRect;
					Rectangle rect2 = m_splits[0, i + 1].ClientRect;
					rect3.X = rect1.Right;
					rect3.Width = rect2.Left - rect1.Right;

					if (rect3.Contains(x, y)) {
						for (int j = 0; j < m_splits.m_rowCount; j++) {
							if (!m_splits[j, i].m_allowHorzSizing)
								return false;
						}
						m_viewIndex = i;
						return true;
					}
				}
			} else {
				// In right-to-left layout, columns are scanned from the last one down, and column
				// i is paired with i-1, which lies to its right on screen.
				for (int i = m_splits.m_colCount - 1; i > 0; i--) {
					Rectangle rect3 = m_dataRect;
					Rectangle rect1 = m_splits[0, i].ClientRect;
					Rectangle rect2 = m_splits[0, i - 1].ClientRect;
					rect3.X = rect1.Right;
					rect3.Width = rect2.Left - rect1.Right;

					if (rect3.Contains(x, y)) {
						for (int j = 0; j < m_splits.m_rowCount; j++) {
							if (!m_splits[j, i].m_allowHorzSizing)
								return false;
						}
						m_viewIndex = i;
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Vertical counterpart of _canHSize: it tests the gaps between split rows and requires
		/// every split in the upper row to allow vertical sizing.
		/// </summary>
		internal bool _canVSize(int x, int y) {
			m_viewIndex = 0;
			if (m_views.VertSizer.Contains(x, y))
				return true;

			for (int i = 0; i < m_splits.m_rowCount - 1; i++) {
				Rectangle rect3 = m_dataRect;
				Rectangle rect1 = m_splits[i, 0].ClientRect;
				Rectangle rect2 = m_splits[i + 1, 0].ClientRect;
				rect3.Y = rect1.Bottom;
				rect3.Height = rect2.Top - rect1.Bottom;

				if (rect3.Contains(x, y)) {
					for (int j = 0; j < m_splits.m_colCount; j++) {
						if (!m_splits[i, j].m_allowVertSizing)
							return false;
					}
					m_viewIndex = i;
					return true;
				}
			}

			return false;
		}

		#endregion 

		#region --- event overrides		
		/// <summary>
		/// The views scroll first, and the event is then marked as handled when its arguments
		/// support that.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e) {
			base.OnMouseWheel(e);
			if (_echo)
				return;
			m_views.OnMouseWheel(e);
			GetFirstVisibleRow();
			HandledMouseEventArgs he = e as HandledMouseEventArgs;
			if (he != null)
				he.Handled = true;
		}

		/// <summary>
		/// Empty hooks for column dragging and dropping, which derived grids override.
		/// </summary>
		internal virtual void columnMoving(object sender, MouseEventArgs e){}
		internal virtual void columnMoving(C1DisplayColumn dipscol) { }
		internal virtual void columnDropped(object sender, MouseEventArgs e){}
		internal virtual void columnDropped(C1DisplayColumn dispcol, int dispColIndex) { }

		/// <summary>
		/// An active drag takes priority over hover feedback. Gap hit tests run only when no view
		/// has captured the mouse, and a gap that qualifies shows a split cursor. When the views do
		/// not handle the move, any pushed cursor is restored.
		/// </summary>
		internal virtual void doMouseMove(MouseEventArgs e) {
			// catch mouse move
			Point ptMouse = new Point(e.X, e.Y);

			if (m_resizeType == ResizeType.Horizontal) {
				_continueHorzResize(ptMouse);
			} else if (m_resizeType == ResizeType.Vertical) {
				_continueVertResize(ptMouse);
			} else if (!m_views.ViewCaptured && _canHSize(e.X, e.Y)) {
				PushCursor(Cursors.VSplit);
			} else if (!m_views.ViewCaptured && _canVSize(e.X, e.Y)) {
				PushCursor(Cursors.HSplit);
			} else {
				if (!m_views.OnMouseMove(e))
					PopCursor();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			if (_echo) {
				base.OnMouseMove(e);
				return;
			}

			Point pt = new Point(e.X, e.Y);
			// Cell tips are updated before base raises MouseMove to handlers.
			CheckCellTips(pt);

			base.OnMouseMove(e);
			doMouseMove(e);
		}

		/// <summary>
		/// A press without the left button sets m_ignoreClick, so the click or double-click that
		/// follows is dropped. A resize starts only if doMouseMove already showed a split cursor.
		/// The boolean argument tells whether the press landed on the views' sizer box or on a gap
		/// between splits.
		/// </summary>
		internal virtual void doMouseDown(MouseEventArgs e) {
			if ((e.Button & MouseButtons.Left) == 0) {
				m_ignoreClick = true;
				return;
			}

			if (Cursor == Cursors.VSplit) {
				if (m_views.HorzSizer.Contains(e.X, e.Y)) {
					_beginHorzResize(new Point(e.X, e.Y), true);
				} else {
					_beginHorzResize(new Point(e.X, e.Y), false);
				}
			} else if (Cursor == Cursors.HSplit) {
				if (m_views.VertSizer.Contains(e.X, e.Y)) {
					_beginVertResize(new Point(e.X, e.Y), true);
				} else {
					_beginVertResize(new Point(e.X, e.Y), false);
				}
			} else {
				m_views.OnMouseDown(e);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			// m_mouseIsDown is true only while this handler runs, and the finally block clears it
			// even when a handler throws.
			m_mouseIsDown = true;
			try {
				MouseButtons mouseButton = e.Button;
				if (_echo) {
					base.OnMouseDown(e);
					return;
				}
				m_ignoreClick = false;

				HideCellTips();
				
				// Records whether the grid already had focus before this press, then takes focus.
				if (!(m_hadFocus = this.Focused))
					Focus();
				base.OnMouseDown(e);

				// if OnMouseDown disabled the grid by doing an EndEdit, we shouldn't do anything
				if (Control.MouseButtons != mouseButton)
					return;
				
				doMouseDown(e);
			} finally {
				m_mouseIsDown = false;
			}
		}

		/// <summary>
		/// A left-button release ends whichever drag is active; otherwise the release goes to the
		/// views.
		/// </summary>
		internal virtual void doMouseUp(MouseEventArgs e) {
			if ((e.Button & MouseButtons.Left) == 0)
				return;

			if (m_resizeType == ResizeType.Horizontal)
				_endHorzResize();
			else if (m_resizeType == ResizeType.Vertical)
				_endVertResize();
			else
				m_views.OnMouseUp(e);
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			// disposed is checked again after base.OnMouseUp, because MouseUp handlers run inside
			// that call and may dispose the control.
			if (disposed)
				return;

			if (_echo) {
				base.OnMouseUp(e);
				return;
			}
			m_ignoreClick = false;
			base.OnMouseUp(e);

			if (disposed)
				return;

			doMouseUp(e);
		}

		protected override void OnMouseLeave(EventArgs e) {
			m_views.OnMouseLeave();			
			base.OnMouseLeave(e);
		}

		protected override void OnMouseEnter(EventArgs e) {
			m_views.OnMouseEnter();
			base.OnMouseEnter(e);
		}

		protected override void OnClick(EventArgs e) {
			HideCellTips();
			base.OnClick(e);
			// Tips are hidden and Click is raised even under _echo; only the grid's own click
			// handling is skipped.
			if (!_echo)
				doClick(e);
		}

		protected override void OnDoubleClick(EventArgs e) {
			if (_echo) {
				base.OnDoubleClick(e);
				return;
			}

			HideCellTips();			
			base.OnDoubleClick(e);			
			
			// A double-click after a non-left press is dropped, as in doClick.
			if (m_ignoreClick)
				return;
			m_ignoreClick = false;

			try {
				Point pt = PointToClient(Control.MousePosition);
				// Clicks in a row band that fall outside every cell return focus to the floating
				// editor instead of acting on a cell.
				if (PointInDeadArea(pt) && m_views.CurrentView.m_marquee == MarqueeEnum.FloatingEditor)
					m_views.CurrentView.m_editor.Focus(); //give focus back to the editor when clicking on non-cell areas
				else
					m_views.OnDoubleClick(PointToClient(Control.MousePosition));
			} catch {}
		}

		/// <summary>
		/// True only when the point lies in a row of some view, outside every column and outside
		/// that row's record selector rectangle.
		/// </summary>
		private bool PointInDeadArea(Point p) {
			bool inDead = false;
			int row, col;
			
			View view = m_views._viewContaining(p);
			if (view != null) {
				if (view.RowAt(p, out row) && !view.ColumnAt(p, out col) ) {
					inDead = !view.GetRecordSelectorRect(row).Contains(p);
				}
			}

			return inDead;
		}

		internal virtual void doClick(EventArgs e) {
			if (m_ignoreClick)
				return;
			m_ignoreClick = false;
			Point pt = PointToClient(Control.MousePosition);
			if (PointInDeadArea(pt) && m_views.CurrentView.m_marquee == MarqueeEnum.FloatingEditor) {
				if (m_views.CurrentView.m_editor != null)
					m_views.CurrentView.m_editor.Focus(); //give focus back to the editor when clicking on non-cell areas
			}
			else {
				if (m_resizeType != ResizeType.Vertical && m_resizeType != ResizeType.Horizontal)
				{
					// RowColChangeRaised is reset before the views handle the click.
					RowColChangeRaised = false;
					m_views.OnClick(pt);
				}
			}
		}

		/// <summary>
		/// The caption fills a band of _captionHeight at the top of the client area. The inactive
		/// style applies only when the grid lacks focus and _allowInactiveStyle is set. With a
		/// renderer, RenderCell returns the parts it drew, and XOR with All passes only the
		/// remaining parts to style.Draw.
		/// </summary>
		void _drawCaption(PaintEventArgs e) {
			if (_caption.Length > 0) {
				Rectangle rect = this.ClientRectangle;
				rect.Height = _captionHeight;

				Style style = m_styleCaption;
				if (ContainsFocus || !_allowInactiveStyle) {
				} else {
					style = m_styleInactive;
				}

				if (this.Renderer != null) {
					var flags = RenderCell(e.Graphics, rect, -1, -1, -1, _caption, style, GridRenderer.CellType.Caption);
					style.Draw(e.Graphics, rect, _caption, DrawCellFlags.All ^ flags);
				} else {
					style.Draw(e.Graphics, rect, _caption);
				}
			}
		}

		/// <summary>
		/// Order matters: caption, then views, then the column-move indicator last so it appears on
		/// top.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			_drawCaption(e);
			m_views.OnPaint(e);
			OnPaintColMoveIndicator(e);
		}

		private void OnPaintColMoveIndicator(PaintEventArgs e) {
			if(_colMoveIndicator != null) {
				_colMoveIndicator.OnPaint(e);
			}
		}

		void _invalidateCaption() {
			if (_caption.Length > 0) {
				Rectangle rect = this.ClientRectangle;
				rect.Height = _captionHeight;
				Invalidate(rect);
			}
		}

		protected override CreateParams CreateParams {
			get {
				CreateParams pm = base.CreateParams;
				// The grid's own border style counts only under the Custom visual style; otherwise
				// the renderer supplies it.
				var borderStyle = (int)this.VisualStyle == (int)VisualStyle.Custom ? m_borderStyle : Renderer.BorderStyle;
				if (borderStyle == BorderStyle.FixedSingle) {
					pm.Style |= 8388608; //WS_BORDER
				} else if (borderStyle == BorderStyle.Fixed3D) {
					pm.ExStyle |= 512; //WS_EX_CLIENTEDGE
				}

				if (IsRTL) {
					pm.ExStyle |= 0x1000; // WS_EX_RIGHT
					pm.ExStyle |= 0x2000; // WS_EX_RTLREADING
				}

				return pm;
			}
		}
		#endregion 

		#region --- data properites

		/// <summary>
		/// In design mode, reports a change on the whole component to the designer's change service
		/// so the form is marked modified. Exceptions from the service are ignored.
		/// </summary>
		internal void setControlDirty() {
			if (DesignMode) {
				var svc = this.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				if (svc != null) {
					try {
						svc.OnComponentChanging(this, null);
						svc.OnComponentChanged(this, null, null, null);
					}
					catch
					{
					}
				}
			}
		}

		void OnDataColumnChanged(object sender, DataColumnEventArgs e) {
			setControlDirty();
			Invalidate();
		}

		internal virtual void OnDataColumnExpressionChanged(object sender, DataColumnEventArgs e) { }

		internal virtual void OnDataColumnFooterExpressionChanged(object sender, DataColumnEventArgs e) { }

		/// <summary>
		/// Caption height is font height plus 4, so a 13-pixel font gives 17. Only a font change
		/// that alters this height recomputes the data area and view sizes. m_oldDataRect is
		/// updated after ComputeViewSize, so the next change compares against this layout.
		/// </summary>
		void OnCaptionStyleChanged(object sender, GridStyleEventArgs e) {
			// check if the font has changed, so that the styles are recalced
			int newCaptionHeight = m_styleCaption.Font.Height + 4;

			// we had to special case captionheight since the size of the
			// Caption equals in fact the font height
			if ( ((e.prop & AttributeFlags.Font))!=0 && (newCaptionHeight != _captionHeight) ) {
				_captionHeight = newCaptionHeight;
				calcDataArea();
				m_views.ComputeViewSize(m_oldDataRect, m_dataRect);
				m_oldDataRect = m_dataRect;
				ComputeSize();
				Invalidate();
			} else {
				_invalidateCaption();
			}
			m_views.OnCaptionStyleChanged(sender, e);
        }

        void OnNormalStyleChanged(object sender, GridStyleEventArgs e)
        {
			if ((e.prop & AttributeFlags.Font) !=0) {

				// A font change on the normal style closes the current split's child grid.
				if(this.m_views.CurrentView is Split) {
					((Split)this.m_views.CurrentView).closeChildGrid();
				}
			}
			Invalidate();
		}

		void OnRowSelectorStyleChanged(object sender, GridStyleEventArgs e) {
			LoadRowSelectorResource();
			Invalidate();
		}

		void OnAlternatingStyleChanged(object sender, GridStyleEventArgs e) {
			// Alternating-row colours are held in each view's style cache, so each cache is
			// dropped.
			foreach (View view in m_splits)
				view.ClearCachedStyles();
			Invalidate();
		}

		#endregion 

		#region --- internal properties

		internal Rectangle GroupRect {
			get {
				return this._groupRect;
			}
			set {
				_groupRect = value;
			}
		}

		internal virtual void OnGroupRectChanged() {
		}
		#endregion --- internal properties

		#region --- frame methods which deal with columns

		/// <summary>
		/// Overridable factory that getSchema uses for each non-list property; addAbsentFields
		/// constructs C1DataColumn directly.
		/// </summary>
		internal virtual C1DataColumn createDataColumn(System.ComponentModel.PropertyDescriptor p) {
			return new C1DataColumn(p, this);
		}

		/// <summary>
		/// Resets the layout, closes any child grid, and empties the columns, relation lists and
		/// rows. Design mode keeps 2 placeholder rows.
		/// </summary>
		internal virtual void clearFields() {
			m_layout = LayoutEnum.None;
			m_views.closeChildGrid();
			m_gridColumns.Clear();
			_relationProps.Clear();
			_relationPropsToIgnore.Clear();
			m_views.InitializeColumns(null);
			m_views.InitializeRows(0);

			if (isDesignMode())
				m_views.InitializeRows(2);

			ComputeSize();
			Invalidate();
		}

		// set All To Default Values
		internal void ResetColumnsStyles() {
			// Columns without a style are skipped.
			foreach (View view in m_splits) {
				foreach (C1DisplayColumn col in view.m_columns) {
					if (col.Style != null) {
						col.Style.Reset();
					}
				}
			}
		}

		internal void UpdateRowHeight() {
			RowHeight = GetRowHeight(m_styleNormal);
		}

		internal void UpdateHeadingHeight() {
			foreach (View view in m_splits) {
				view.UpdateHeadingHeight();
			}
		}

		internal void UpdateFooterHeight() {
			foreach (View view in m_splits) {
				view.UpdateFooterHeight();
			}
		}

		internal void UpdateCaptionHeight() {
			CaptionHeight = GetRowHeight(m_styleCaption);
		}

		/// <summary>
		/// Font height plus 4, so a 13-pixel font gives 17; setRowHeight uses plus 2 when passed 0.
		/// </summary>
		internal int GetRowHeight(Style style) {
			return style.Font.Height + 4;
		}

		/// <summary>
		/// Passing 0 derives the height from the normal style's font: a 13-pixel font gives 15.
		/// </summary>
		internal void setRowHeight(int height) {
			// this used to be a property, but there is no way you can set
			// each column individually in the data grid anyway.
			if (height == 0)
				_rowHeight = m_styleNormal.Font.Height + 2;
			else
				_rowHeight = height;

			m_views.OnSizeChanged();
			Invalidate();
		}

		internal virtual void maybeInitializeRows() {
		}

		/// <summary>
		/// Appends property to the parent accessor chain, so [Orders] plus Items gives [Orders,
		/// Items], and a null parent gives a one-element array.
		/// </summary>
		private PropertyDescriptor[] GetListAccessors(PropertyDescriptor property, PropertyDescriptor[] parentProperties) {
			int count = (parentProperties == null) ? 0 : parentProperties.Length;
			count++;
			PropertyDescriptor[] listAccessors = new PropertyDescriptor[count];
			if (parentProperties != null)
				parentProperties.CopyTo(listAccessors, 0);
			listAccessors[count - 1] = property;
			return listAccessors;
		}

		/// <summary>
		/// Records each property collection with its accessor path and recurses into IList-typed
		/// properties whose item properties differ by name or type. No entry is added once the list
		/// holds more than 10, so at most 11 are kept. Exceptions from GetItemProperties are
		/// written to debug output and that property is skipped.
		/// </summary>
		private void _saveSchema(PropertyDescriptorCollection props, PropertyDescriptor[] parent = null) {
			if (m_propertyDesc.Count > 10)
				return;
			m_propertyDesc.Add(new PropertyDesc(props, parent));
			for (int i = props.Count, n = 0; n < i; n++) {
				if (typeof(IList).IsAssignableFrom(props[n].PropertyType)) {
					var tytl = m_currencyManager.List as ITypedList;
					if (tytl != null) {
						try {
							var listAccessors = GetListAccessors(props[n], parent);
							var listProps = tytl.GetItemProperties(listAccessors);
							if (!ArePropertyListsEqual(listProps, props))
								_saveSchema(listProps, listAccessors);
						}
						catch (Exception ex) {
							Debug.WriteLine(ex);
						}
					}
				}
			}
		}

		internal void saveSchema(PropertyDescriptorCollection props) {
			m_propertyDesc.Clear();
			_saveSchema(props, null);
		}

		/// <summary>
		/// Descriptors count as equal when name and type match; other attributes are ignored.
		/// </summary>
		private bool ArePropertiesEqual(PropertyDescriptor pd1, PropertyDescriptor pd2) {
			return pd1.Name == pd2.Name && pd1.PropertyType == pd2.PropertyType;
		}

		private bool ArePropertyListsEqual(PropertyDescriptorCollection list1, PropertyDescriptorCollection list2) {
			if (list1.Count != list2.Count)
				return false;

			for (int i = 0; i < list1.Count; i++) {
				if (!(ArePropertiesEqual(list1[i], list2[i])))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Add columns to a grid already initialized.
		/// This is a crude way to leave the already existing columns with their fixed width their alignment
		/// and at the end add more columns. Hopefully ok for most cases.
		/// </summary>
		internal void addAbsentFields() {
			// With no columns yet, the whole layout is built from scratch instead.
			if (m_gridColumns.Count == 0) {
				deriveLayout();
				return;
			}
			if (m_currencyManager == null)
				SetDataSource(m_data, m_displayBindingMember, true);

			PropertyDescriptorCollection props = null;
			if (m_currencyManager != null) {
				props = m_currencyManager.GetItemProperties();
				saveSchema(props);

				// Keys are data field names; columns with an empty DataField are not recorded.
				var names = new Hashtable();

				// record the data fields of the current grid columns
				for (int n = 0; n < m_gridColumns.Count; ++n) {
					if (m_gridColumns[n].DataField != "")
						names.Add(m_gridColumns[n].DataField, 0);
				}

				// add new grid columns for those fields that are not in the current grid columns
				for (int n = 0; n < m_propertyDesc.Count; ++n) {
					props = m_propertyDesc[n].PropertyDescriptors;
					foreach (PropertyDescriptor p in props) {
						// List-typed properties are skipped. A name already seen at any saved
						// level is also skipped, so duplicate names add only one column.
						if (!typeof(IList).IsAssignableFrom(p.PropertyType) && names[p.Name] == null) {
							names.Add(p.Name, 0);
							m_gridColumns.Add(new C1DataColumn(p, this));
							foreach (View view in m_splits)
								view.m_columns[p.Name].Visible = true;
							}
						}
				}

				ComputeSize();
				m_views.OnSizeChanged();
				Invalidate();
				// m_holdFields is cleared only when a currency manager was available.
				m_holdFields = false;
			}
		}

		/// <summary>
		/// Rebuilds columns and rows from scratch out of the current data source. Design mode shows
		/// 2 rows, and otherwise the row count is the list's count. The layout is marked Modified
		/// only in DesignMode when some columns were created.
		/// </summary>
		internal void deriveLayout() {
			if (m_currencyManager == null)
				SetDataSource(m_data, m_displayBindingMember, true);

			m_gridColumns.Clear();
			_relationProps.Clear();
			_relationPropsToIgnore.Clear();
			m_views.InitializeColumns(null);
			m_views.InitializeRows(0);

			PropertyDescriptorCollection props = null;
			if (m_currencyManager != null) {
				props = m_currencyManager.GetItemProperties();
				getSchema(props);

				if (isDesignMode()) {
					m_views.InitializeRows(2);
				} else {
					m_views.InitializeRows(m_currencyManager.List.Count);
				}

				m_views.InitializeColumns(m_gridColumns);

				if (m_gridColumns.Count > 0 && DesignMode) {
					m_layout = LayoutEnum.Modified;
				} else {
					m_layout = LayoutEnum.None;
				}
			} else if (isDesignMode()) {
				m_views.InitializeRows(2);
			}

			ComputeSize();
			m_views.OnSizeChanged();
			Invalidate();
			m_holdFields = false;
		}

		/// <summary>
		/// True as soon as one stored collection has the same count and Equals-matching descriptors
		/// in the same order.
		/// </summary>
		private bool contains(ArrayList list, PropertyDescriptorCollection props) {
			bool bcontains = false;
			foreach (PropertyDescriptorCollection pdc in list) {
				if (pdc.Count == props.Count) {
				   bcontains = true ;
				   for (int i=pdc.Count, n=0; n < i; n++) {
					   if (!pdc[n].Equals(props[n])) {
						   bcontains = false;
						   break;
					   }
				   }
				   if (bcontains) return true;
				}
			}
			return bcontains;
		}
		/// <summary>
		/// _schemaDesc is cleared before and after the walk, so it only holds the collections
		/// visited during one call.
		/// </summary>
		private void getSchema(PropertyDescriptorCollection props) {
			_schemaDesc.Clear () ;
			getSchema(props, 0, null);
			_schemaDesc.Clear () ;
		}
		/// <summary>
		/// Turns each non-list property of this level into a column tagged with Level and Ordinal;
		/// Ordinal counts list properties too. For list properties whose item properties are new,
		/// the last one found is kept and walked as level+1 after the loop, and its accessor is
		/// stored at index level in _relationProps.
		/// </summary>
		private void getSchema(PropertyDescriptorCollection props, int level, DataRelation r, PropertyDescriptor[] parent = null) {
			_schemaDesc.Add(props);
			PropertyDescriptorCollection childPropertyDesc = null;
			PropertyDescriptor relatedProperty = null;
			PropertyDescriptor[] listAccessors = null;
			for (int i=props.Count, n=0; n < i; n++) {
				if (typeof(IList).IsAssignableFrom(props[n].PropertyType)) {
					var tytl = m_currencyManager.List as ITypedList;
					if (tytl != null) {
						var accessors = GetListAccessors(props[n], parent);
						PropertyDescriptorCollection listProps = tytl.GetItemProperties(accessors);
						if (!(listProps.Equals(props)) && !(contains(_schemaDesc, listProps)) ) {
							relatedProperty = props[n];
							childPropertyDesc = listProps;
							listAccessors = accessors;
							if (m_data != null) {
								// The relation is looked up by the list property's name in the
								// DataSet, or in the DataTable's DataSet.
								if (typeof(DataSet).IsInstanceOfType(m_data)) {
									var ds = m_data as DataSet;
									if (ds != null)
										r = ds.Relations[relatedProperty.Name];
								} 
								else if (typeof(DataTable).IsInstanceOfType(m_data)) {
									var dt = m_data as DataTable;
									if (dt != null && dt.DataSet != null)
										r = dt.DataSet.Relations[relatedProperty.Name];
								}
							}

							for (int j = 0; j < m_gridColumns.Count; j++) {
								C1DataColumn c = m_gridColumns[j];
								if (c.Level == level) {
									// With no relation found, only the first column of this level
									// is flagged as a relation. Otherwise every column of this
									// level that matches a parent column of the relation is marked
									// Parent.
									if (r == null) {
										c.Relation = true;
										break;
									} else {
										for (int jj = 0; jj < r.ParentColumns.Length; ++jj) {
											if (c.DataField == r.ParentColumns[jj].ColumnName) {
												c.RelationState = RelationState.Parent;
											}
										}
									}
								}
							}
						}
					}
				} else {
					var tmp_c1dc = createDataColumn(props[n]);
					tmp_c1dc.Level = level;
					tmp_c1dc.Ordinal = n;
					// A relation found for an earlier list property stays in r for the rest of
					// this call. Later fields that match its child columns are marked Child.
					if (r != null) {
						for (int j = 0; j < r.ChildColumns.Length; ++j) {
							if (tmp_c1dc.DataField == r.ChildColumns[j].ColumnName) {
								tmp_c1dc.RelationState = RelationState.Child;
							}
						}
					}
					// Column changes mark the designer dirty and repaint; expression changes go to
					// hooks that derived grids override.
					tmp_c1dc.DataColumnChanged += new C1DataColumn.DataColumnEventHandler(OnDataColumnChanged);
					tmp_c1dc.ExpressionChanged += new C1DataColumn.DataColumnEventHandler(OnDataColumnExpressionChanged);
					tmp_c1dc.FooterExpressionChanged += new C1DataColumn.DataColumnEventHandler(OnDataColumnFooterExpressionChanged);
					m_gridColumns.Add(tmp_c1dc);
				}
			}
			if (childPropertyDesc != null) {
				_relationProps.Insert(level, relatedProperty);
				getSchema(childPropertyDesc, level+1, null, listAccessors);
			}
		}
		#endregion --- frame methods which deal with columns

		internal void UpdateImeMode() {
			// Passes the IME mode update on to each split view.
			foreach (View view in m_splits) {
				view.UpdateImeMode();
			}
		}
	}
}
