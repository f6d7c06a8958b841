using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Timers;
using C1.Win.C1List.Util;
using System.Drawing.Design;
using StyleEventArgs = C1.Win.C1List.Styles.StyleEventArgs;
using DrawCellFlags = C1.Win.C1List.Styles.DrawCellFlags;
using AttributeFlags = C1.Win.C1List.Styles.AttributeFlags;

namespace C1.Win.C1List.ListBase { 
	/// <summary>
	/// A split pane: one rectangular view onto the owner's rows with its own column order, styles,
	/// scroll offsets and scroll bars. Several instances can share one owner, and they coordinate
	/// through the owner's m_splits list, m_views helper and scroll group numbers.
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class View : IDisposable {
        #region Constructors

		/// <summary>
		/// Builds a view with no owner yet, as when it is created before being attached. Styles and
		/// scroll bars are created unattached, and the header, footer and caption heights stay zero
		/// so that Attach can fill them from fonts later.
		/// </summary>
		internal View() {
            m_flatMode = new FlatModeHelper(this);

			m_styleNormal = new Style(this);
			m_styleHeading = new Style(this);
			m_styleFooter = new Style(this);
			m_styleInactive = new Style(this);
			m_styleSelected = new Style(this);
			m_styleHighLightRow = new Style(this);
			m_styleEvenRow = new Style(this);
			m_styleOddRow = new Style(this);
			m_styleCaption = new Style(this);
			m_styleRecordSelector = new Style(this);
			m_styleGroup = new Style(this);

			// With m_owner still null, CreateScrollBars only creates and hides the bars; they are
			// not added to any control until InitView runs from Attach.
			CreateScrollBars();

			m_columns = new C1DisplayColumnCollection(this);

            // Stays true until Attach clears it, and while it is set the ClientRect setter does
            // not spring columns, since no owner or layout exists yet.
            _inOuterConstruction = true;
		}		

		/// <summary>
		/// Builds a view already tied to its owner: styles derive from the owner's styles, InitView
		/// creates the bars, the auto-scroll timer, the selection handlers and the row list, and
		/// the band heights are set from fonts.
		/// </summary>
		internal View(Frame f) {
			m_owner = f;			
			m_flatMode = new FlatModeHelper(this);

			CreateStyles();			

			InitView();

			// Each band is the font height plus 4 pixels of padding; a 13-pixel font gives
			// 17-pixel bands. The column header uses the caption style's font, and the caption
			// style is based on the heading style in CreateStyles.
			_nColHeaderHeight = m_styleCaption.Font.Height + 4;
			_nColFooterHeight = m_styleFooter.Font.Height + 4;
			_nCaptionHeight = m_styleCaption.Font.Height + 4;

			m_columns = new C1DisplayColumnCollection(this);
		}

		/// <summary>
		/// Copy constructor used to create a new split from an existing one. Layout flags, sizes,
		/// scroll groups and the current row and column are copied, while styles, columns, rows,
		/// scroll bars, the timer and the selection handlers are created fresh for this instance.
		/// </summary>
		internal View(View other)	{
			m_owner = other.m_owner;

			// The owner must be assigned first, because LoadOpenCloseSize reads an image from the
			// owner's resources.
			LoadOpenCloseSize();

			m_flatMode = new FlatModeHelper(this);

			m_styleNormal = new Style(other.m_styleNormal);
			m_styleHeading = new Style(other.m_styleHeading);
			m_styleFooter = new Style(other.m_styleFooter);
			m_styleSelected = new Style(other.m_styleSelected);
			m_styleInactive = new Style(other.m_styleInactive);
			m_styleHighLightRow = new Style(other.m_styleHighLightRow);
			m_styleEvenRow = new Style(other.m_styleEvenRow);
			m_styleOddRow = new Style(other.m_styleOddRow);
			m_styleCaption = new Style(other.m_styleCaption);
			m_styleRecordSelector = new Style(other.m_styleRecordSelector);
			m_styleGroup = new Style(other.m_styleGroup);

			// The heading and record selector copies are reset after cloning, so these two styles
			// are not carried over from the source view the way the other nine are.
			m_styleHeading.Reset();
			m_styleRecordSelector.Reset();

			// These four handlers keep band heights and repaints in step with style edits. Dispose
			// removes the same four, so any handler added here needs a matching removal there.
			m_styleHeading.StyleChanged += OnHeadingStyleChanged;
			m_styleCaption.StyleChanged += OnCaptionStyleChanged;
			m_styleNormal.StyleChanged += OnNormalStyleChanged;
			m_styleRecordSelector.StyleChanged += OnRowStyleChanged;

			m_dataRect = other.m_dataRect;
			_bShowColHeaders = other._bShowColHeaders;
			_bShowColFooters = other._bShowColFooters;
			_nColHeaderHeight = other._nColHeaderHeight;
			_nColFooterHeight = other._nColFooterHeight;
			// -1 makes getLeftCol recompute the left column from this view's own offsets instead
			// of trusting a cached value.
			m_leftColumn = -1;
			m_recordSelectorWidth = other.m_recordSelectorWidth;
			m_recordSelectorVisible = other.m_recordSelectorVisible;
			_allowRowSizing = other._allowRowSizing;
			m_allowColSelect = other.m_allowColSelect;
			_bAllowHorzSizing = other._bAllowHorzSizing;
			_bAllowVertSizing = other._bAllowVertSizing;
			m_allowHorizontalSplit = other.m_allowHorizontalSplit;
			m_allowVerticalSplit = other.m_allowVerticalSplit;
			_bExtendRightCol = other._bExtendRightCol;
			_bFetchRowStyle = other._bFetchRowStyle;
			m_currentRow = other.m_currentRow;
			m_topRow = other.m_topRow;
			m_currentColumn = other.m_currentColumn;
			m_borderSide = other.m_borderSide;
			m_borderStyle = other.m_borderStyle;
			m_clientRect = other.m_clientRect;
			_bAlternatingRows = other._bAlternatingRows;
			_bAllowColMove = other._bAllowColMove;
			_strCaption = other._strCaption;
			_nCaptionHeight = other._nCaptionHeight;
			// The column collection is copied into a new collection bound to this view, so column
			// reordering in one split does not move columns in the other.
			m_columns = new C1DisplayColumnCollection(this,other.m_columns);

			// Rows are rebuilt from the owner's row count rather than copied, so row heights set
			// on individual rows in the source view start out unset here.
			InitializeRows(m_owner.getMaxRows());
			CreateScrollBars();

			// The new bars take the source's thickness and ScrollBarStyle, but their positions are
			// set later by DisplayScrollBars.
			m_vertSB.Width = other.m_vertSB.Width;
			m_vertSB.Style = other.m_vertSB.Style;
			m_horzSB.Height = other.m_horzSB.Height;
			m_horzSB.Style = other.m_horzSB.Style;

			// This assigns the same ArrayList instance, so both splits see one list of fixed
			// columns and a change made through either view affects both.
			m_fixedColIndices = other.m_fixedColIndices;

			// The copied view's timer ticks every 100 ms, while InitView uses 50 ms. In both cases
			// the Elapsed handler stops the timer on each tick, so it acts as a one-shot delay
			// that CheckAutoScroll restarts.
			_timerAutoScroll = new System.Timers.Timer(100);
			_timerAutoScroll.Elapsed += m_timerAutoScroll_Elapsed;

			// The handlers act on the owner's shared m_selCols and m_selRows, so a selection made
			// in one split shows in every split.
			m_colSelectionHandler = new ColumnSelectionHandler(this, m_owner.m_selCols);
			m_rowSelectionHandler = new RowSelectionHandler(this, m_owner.m_selRows);

			m_vertScrollGroup = other.m_vertScrollGroup;
			m_horzScrollGroup = other.m_horzScrollGroup;

			m_name = (string)other.m_name.Clone();
		}
        #endregion

        #region IDisposable Support
        public void Dispose()
        {
            // Disposes managed parts; there is no finalizer in this class, so callers must call
            // Dispose for the bars, timer and style registrations to be released.
            Dispose(true);
        }

        /// <summary>
        /// Releases everything the constructors and Attach set up: the bar controls leave the
        /// owner's Controls, the event hooks are removed, the timer is stopped and cleared, each
        /// display column is disposed, and this view's named styles are removed from the owner's
        /// style context. _disposed makes a second call a no-op. With disposing true, m_owner must
        /// be non-null.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    m_owner.Controls.Remove(m_vertSB.Control);
                    m_owner.Controls.Remove(m_horzSB.Control);

                    m_vertSB.Control.LocationChanged -= YScroller_LocationChanged;
                    m_horzSB.Control.LocationChanged -= XScroller_LocationChanged;

                    m_vertSB.Dispose(true);
                    m_horzSB.Dispose(true);

                    // The timer is nulled after it stops. A tick already queued on a pool thread
                    // then finds _timerAutoScroll null in m_timerAutoScroll_Elapsed and returns,
                    // and StartAutoScroll and StopAutoScroll also check for null.
                    _timerAutoScroll.Stop();
                    _timerAutoScroll.Elapsed -= m_timerAutoScroll_Elapsed;
                    _timerAutoScroll.Dispose();
                    _timerAutoScroll = null;

                    m_styleHeading.StyleChanged -= OnHeadingStyleChanged;
                    m_styleCaption.StyleChanged -= OnCaptionStyleChanged;
                    m_styleNormal.StyleChanged -= OnNormalStyleChanged;
                    m_styleRecordSelector.StyleChanged -= OnRowStyleChanged;

                    foreach (C1DisplayColumn dc in m_columns)
                    {
                        dc.Dispose();
                    }

                    // Each style was registered by name with the owner, so removing them by name
                    // here keeps the owner's style context from holding entries for a pane that no
                    // longer exists.
                    m_owner._styleContext.RemoveStyle(m_styleNormal.Name);
                    m_owner._styleContext.RemoveStyle(m_styleCaption.Name);
                    m_owner._styleContext.RemoveStyle(m_styleRecordSelector.Name);
                    m_owner._styleContext.RemoveStyle(m_styleFooter.Name);
                    m_owner._styleContext.RemoveStyle(m_styleHeading.Name);
                    m_owner._styleContext.RemoveStyle(m_styleInactive.Name);
                    m_owner._styleContext.RemoveStyle(m_styleSelected.Name);
                    m_owner._styleContext.RemoveStyle(m_styleHighLightRow.Name);
                    m_owner._styleContext.RemoveStyle(m_styleEvenRow.Name);
                    m_owner._styleContext.RemoveStyle(m_styleOddRow.Name);
                    m_owner._styleContext.RemoveStyle(m_styleGroup.Name);
                }
                _disposed = true;
            }
        }
        #endregion

        #region Initialization

		/// <summary>
		/// Shared setup for both the owner constructor and Attach. It adds the scroll bars to the
		/// owner, creates a fresh 50 ms auto-scroll timer, reads the open/close image size, binds
		/// the selection handlers to the owner's selection lists and rebuilds the row list from
		/// MaxRows, which also resets the vertical offset and the current row.
		/// </summary>
		internal void InitView() {
			CreateScrollBars();

			_timerAutoScroll = new System.Timers.Timer(50);
			_timerAutoScroll.Elapsed += m_timerAutoScroll_Elapsed;

			LoadOpenCloseSize();

			m_colSelectionHandler = new ColumnSelectionHandler(this, m_owner.m_selCols);
			m_rowSelectionHandler = new RowSelectionHandler(this, m_owner.m_selRows);

			InitializeRows(MaxRows);
		}

        /// <summary>
        /// Binds a view built by the parameterless constructor to its owner. Styles and columns are
        /// attached first, and then InitView runs with m_owner set so the bars can be added.
        /// Header, footer and record selector visibility come from the owner. Band heights still at
        /// zero are filled from fonts, construction is marked finished so springing can happen, and
        /// the style change handlers are hooked.
        /// </summary>
        internal virtual void Attach(Frame owner) {
            m_owner = owner;

            m_styleNormal.Attach(owner);
            m_styleHeading.Attach(owner);
            m_styleFooter.Attach(owner);
            m_styleInactive.Attach(owner);
            m_styleSelected.Attach(owner);
            m_styleHighLightRow.Attach(owner);
            m_styleEvenRow.Attach(owner);
            m_styleOddRow.Attach(owner);
            m_styleCaption.Attach(owner);
            m_styleRecordSelector.Attach(owner);
            m_styleGroup.Attach(owner);

            foreach (C1DisplayColumn column in m_columns)
            {
                column.Attach(this);
            }

			InitView();

            _bShowColHeaders = owner._bShowColHeaders;
            _bShowColFooters = owner.m_columnFooters;
            // Record selectors are shown only in CheckBox selection mode, because
            // drawVisibleRecordSelector paints each selector as a check box for the row.
            m_recordSelectorVisible = owner.m_selectionMode == SelectionModeEnum.CheckBox;

			// A non-zero height means the height was already set, for example by copying or
			// loading, so it is kept. Only missing heights get the font height plus 4.
			if (_nColHeaderHeight == 0) {
				_nColHeaderHeight = m_styleCaption.Font.Height + 4;
			}
			if (_nColFooterHeight == 0) {
				_nColFooterHeight = m_styleFooter.Font.Height + 4;
			}
			if (_nCaptionHeight == 0) {
				_nCaptionHeight = m_styleCaption.Font.Height + 4;
			}

			// Cleared only after the heights are known, so the ClientRect setter may now call
			// SpringColumns, which needs a complete layout.
			_inOuterConstruction = false;

			m_styleHeading.StyleChanged += OnHeadingStyleChanged;
			m_styleCaption.StyleChanged += OnCaptionStyleChanged;
			m_styleNormal.StyleChanged += OnNormalStyleChanged;
			m_styleRecordSelector.StyleChanged += OnRowStyleChanged;

			// Both fields start at the system vertical scroll bar width when the object is
			// created. A width that still equals that default is re-read from the current system
			// value, and a width that was customized is kept.
			if (m_recordSelectorWidth == m_defRecSelWidth) {
				m_recordSelectorWidth = SystemInformation.VerticalScrollBarWidth;
			}
		}

        public override string ToString() {
			// An empty string means no type name is shown wherever the view is converted to text.
			return "";
		}

		public int FixedCols() {
			// Only the list's Count matters in this class: columns 0 to Count-1 of m_columns are
			// treated as fixed, and the stored entries themselves are not read here.
			return m_fixedColIndices.Count;
		}

		/// <summary>
		/// Each split style is based on the matching owner style, so owner-level changes flow down
		/// to the split. The caption style is based on this split's heading style instead, which is
		/// why the heading font sets the caption height. The caption text is aligned to the near
		/// edge.
		/// </summary>
		private void CreateStyles() {
			m_styleNormal = Style.AddStyle(null, m_owner.m_styleNormal);
			m_styleHeading = Style.AddStyle(null, m_owner.m_styleHeading);
			m_styleFooter = Style.AddStyle(null, m_owner.m_styleFooter);
			m_styleInactive = Style.AddStyle(null, m_owner.m_styleInactive);
			m_styleSelected = Style.AddStyle(null, m_owner.m_styleSelected);
			m_styleHighLightRow = Style.AddStyle(null, m_owner.m_styleHighLightRow);
			m_styleEvenRow = Style.AddStyle(null, m_owner.m_styleEvenRow);
			m_styleOddRow = Style.AddStyle(null, m_owner.m_styleOddRow);
			m_styleCaption = Style.AddStyle(null, m_styleHeading);
			m_styleRecordSelector = Style.AddStyle(null, m_owner.m_styleRecordSelector);
			m_styleGroup = Style.AddStyle(null, m_owner.m_styleGroup);

			m_styleCaption.HorizontalAlignment = AlignHorzEnum.Near;

			m_styleHeading.StyleChanged += OnHeadingStyleChanged;
			m_styleCaption.StyleChanged += OnCaptionStyleChanged;
			m_styleNormal.StyleChanged += OnNormalStyleChanged;
			m_styleRecordSelector.StyleChanged += OnRowStyleChanged;
		}

		private void CreateScrollBars() {
			// Each bar is created only if it is missing, so repeated calls from constructors and
			// InitView do not replace an existing bar. Each new bar starts hidden, and
			// DisplayScrollBars decides visibility from content size.
			if (m_vertSB == null) {
				m_vertSB = new VBar(this);
				m_vertSB.SetVisible(false);
				// The location handlers re-run DisplayScrollBars when a bar has been moved past
				// the owner's right or bottom edge.
				m_vertSB.Control.LocationChanged += YScroller_LocationChanged;
			}
			if (m_horzSB == null) {
				m_horzSB = new HBar(this);
				m_horzSB.SetVisible(false);
				m_horzSB.Control.LocationChanged += XScroller_LocationChanged;
			}
			// The bars are child controls of the owner, not of the view, so they are added only
			// once an owner exists, and Dispose removes them from the same collection.
			if (m_owner != null) {
				m_owner.Controls.Add(m_vertSB.Control);
				m_owner.Controls.Add(m_horzSB.Control);
			}
		}

		private void LoadOpenCloseSize() {
			// The resource is cast to Bitmap, so the Close image entry must hold a Bitmap. Only
			// its size is kept, in m_sizeOpenClose.
			Bitmap bmp = (Bitmap)m_owner.m_resources[ImageResourcesEnum.Close];
			m_sizeOpenClose = bmp.Size;
		}
        #endregion

        #region Layout

		/// <summary>
		/// Layout x position where the first column starts. It is 0 here, and subclasses can
		/// override it to shift every column, fixed or not.
		/// </summary>
		protected virtual int getLeftStartPos() {
			return 0;
		}

		/// <summary>
		/// Lays out only the fixed columns, writing each visible one's Left from getLeftStartPos,
		/// and returns their total width with dividers. For example, widths 50 and 80 with 1-pixel
		/// dividers give Lefts 0 and 51 and a total of 132. It also sets m_fixScrollLeft to the
		/// first scrollable index. With no fixed columns it returns 0 and leaves m_fixScrollLeft
		/// unchanged.
		/// </summary>
		internal int GetFixedTotalWidth() {
			m_fixedTotalWidth = 0;
			int fixedCount = m_fixedColIndices.Count;
			if (fixedCount <= 0) {
				return 0;
			}
			int left = getLeftStartPos();
			for (int col = 0; col < fixedCount; col++) {
				C1DisplayColumn dc = m_columns[col];
				if (dc != null && dc.Visible) {
					dc.Left = left;
					left += dc.Width + dc.ColumnDivider.Width;
					m_fixedTotalWidth += dc.Width + dc.ColumnDivider.Width;
				}
			}
			m_fixScrollLeft = fixedCount;
			return m_fixedTotalWidth;
		}

		internal int _totColWidths() {
			int width = 0;
			for (int col = 0; col < MaxCols; col++) {
				C1DisplayColumn dc = m_columns[col];
				if (dc != null && dc.Visible) {
					width += dc.Width + dc.ColumnDivider.Width;
				}
			}
			return width;
		}

		/// <summary>
		/// Assigns Left to every visible column in order and sums m_colTotalWidth, which feeds the
		/// horizontal bar range and the extend-right slack. When fixed columns exist, scrollable
		/// columns before m_fixScrollLeft (those scrolled under the fixed area) are skipped: they
		/// keep their old Left and add nothing to the total. When m_fixScrollLeft is -1, every
		/// column is laid out.
		/// </summary>
		internal virtual void computeColumnPositions() {
			int left = getLeftStartPos();
			m_colTotalWidth = 0;
			for (int col = 0; col < MaxCols; col++) {
				int fixedCount = m_fixedColIndices.Count;
				C1DisplayColumn dc = m_columns[col];
				if (dc != null && dc.Visible) {
					if (fixedCount == 0 || col < fixedCount || col >= m_fixScrollLeft) {
						dc.Left = left;
						left += dc.Width + dc.ColumnDivider.Width;
						m_colTotalWidth += dc.Width + dc.ColumnDivider.Width;
					}
				}
			}
		}

		/// <summary>
		/// Stacks visible rows top to bottom in layout coordinates, so each row's Top is the sum of
		/// the heights above it. Hidden rows keep their old Top and add no height. Only the first
		/// min(MaxRows, m_rows.Count) entries are placed, and the resulting m_rowTotalHeight drives
		/// the vertical bar and needsVertSB.
		/// </summary>
		internal void computeRowPositions() {
			int top = 0;
			m_rowTotalHeight = 0;
			if (m_rows.Count == 0) {
				return;
			}
			int count = Math.Min(MaxRows, m_rows.Count);
			for (int row = 0; row < count; row++) {
				ViewRow vr = m_rows[row];
				if (vr != null && vr.Visible) {
					vr.Top = top;
					top += getRowHeight(row);
					m_rowTotalHeight += getRowHeight(row);
				}
			}
		}

		/// <summary>
		/// Records the data area width and the total width of visible sizable columns at this
		/// moment, then stores each such column's share of that total. Widths of 100 and 300 give
		/// ratios of 0.25 and 0.75. SpringColumns later scales from these two baselines.
		/// </summary>
		internal void CalcSpringColumnRatio() {
			m_springTotalWidth = 0;
			m_springClientWidth = m_dataRect.Width;
			for (int col = 0; col < MaxCols; col++) {
				C1DisplayColumn dc = m_columns[col];
				if (dc != null && dc.Visible && dc.AllowSizing) {
					m_springTotalWidth += dc.Width;
				}
			}
			for (int col = 0; col < MaxCols; col++) {
				C1DisplayColumn dc = m_columns[col];
				if (dc != null && dc.Visible && dc.AllowSizing) {
					dc.SpringRatio = (float)dc.Width / (float)m_springTotalWidth;
				}
			}
		}

		/// <summary>
		/// Scales each visible sizable column by the ratio of the new width to the width recorded
		/// by CalcSpringColumnRatio. For example, a recorded client width of 400, a total of 400, a
		/// ratio of 0.25 and a new usable width of 600 give 600/400×400×0.25 = 150. A result below
		/// the column's MinWidth leaves that column unchanged. Nothing happens outside spring mode
		/// or before the owner finishes initializing.
		/// </summary>
		internal void SpringColumns(Rectangle oldrect, Rectangle newrect) {
			if (!_springMode) {
				return;
			}
			if (!m_owner.m_initComplete) {
				return;
			}
			// The record selector strip does not scale, so its width is taken off before
			// proportions are applied.
			int width = newrect.Width - StatusWidth;
			for (int col = 0; col < MaxCols; col++) {
				C1DisplayColumn dc = m_columns[col];
				if (dc != null && dc.Visible && dc.AllowSizing) {
					int newWidth = (int)((float)width / (float)m_springClientWidth * m_springTotalWidth * dc.SpringRatio);
					if (newWidth >= dc.MinWidth) {
						dc.setWidth(newWidth);
					}
				}
			}
			Invalidate();
		}
        #endregion

        #region Painting

		private void drawCaption(PaintEventArgs e) {
			// An empty caption means no caption band. computeRectAreas also skips reserving it, so
			// the band exists only while there is text.
			if (_strCaption.Length != 0) {
				Rectangle rect = ClientRect;
				rect.Height = _nCaptionHeight;
				if (e.ClipRectangle.IntersectsWith(rect)) {
					m_styleCaption.Draw(e.Graphics, rect, _strCaption);
				}
			}
		}

		/// <summary>
		/// Rectangle of a record selector cell. A row of 0 or more gives that row's band in the
		/// data area, -1 gives the header band and any other negative value gives the footer band.
		/// It sits at the client rect's left edge, or at its right edge with right-to-left layout,
		/// and is StatusWidth wide, which is 0 when selectors are hidden.
		/// </summary>
		protected internal virtual Rectangle getRecordSelectorRect(int row) {
			Rectangle rect = m_headerRect;
			if (row >= 0) {
				rect = m_dataRect;
				rect.Height = getRowHeight(row);
				rect.Y = getRowTop(row);
			} else if (row == -1) {
				rect.Height = _nColHeaderHeight;
			} else {
				rect.Height = _nColFooterHeight;
				rect.Y = m_footerRect.Top;
			}
			rect.X = m_clientRect.X;
			if (m_owner.RightToLeft == RightToLeft.Yes) {
				rect.X = m_clientRect.Right - StatusWidth;
			}
			rect.Width = StatusWidth;
			return rect;
		}

		/// <summary>
		/// Replaces the clip with the selector strip over the data area's vertical span, so
		/// selectors of partly scrolled rows are not painted over the header or footer bands.
		/// OnPaint restores the saved clip afterwards.
		/// </summary>
		internal void clipRecordSelectors(PaintEventArgs e) {
			Rectangle rect = m_dataRect;
			rect.X = m_clientRect.X;
			rect.Width = StatusWidth;
			if (m_owner.RightToLeft == RightToLeft.Yes) {
				rect.X = m_clientRect.Right - StatusWidth;
			}
			e.Graphics.SetClip(rect);
		}

		private Image getAddNewRowImage() {
			// A user-supplied image replaces the built-in one, and the built-in resource is used
			// only when the user entry is null. The ModRow and CurrentRow getters below follow the
			// same lookup.
			Image img = (Image)m_owner.m_userResources[ImageResourcesEnum.AddNewRow];
			if (img == null) {
				img = (Image)m_owner.m_resources[ImageResourcesEnum.AddNewRow];
			}
			return img;
		}

		private Image getModRowImage() {
			Image img = (Image)m_owner.m_userResources[ImageResourcesEnum.ModRow];
			if (img == null) {
				img = (Image)m_owner.m_resources[ImageResourcesEnum.ModRow];
			}
			return img;
		}

		private Image getCurrentRowImage() {
			Image img = (Image)m_owner.m_userResources[ImageResourcesEnum.CurrentRow];
			if (img == null) {
				img = (Image)m_owner.m_resources[ImageResourcesEnum.CurrentRow];
			}
			return img;
		}

		/// <summary>
		/// Fills the selector strip below the last row with blank selector cells, one RowHeight
		/// each, until the data area's bottom. With no rows it starts at the data area top. With
		/// rows it starts just below the bottom row's selector. The StandardRow image comes only
		/// from user resources, so it may be null.
		/// </summary>
		internal void drawEmptyRecSelectors(PaintEventArgs e) {
			Rectangle rect;
			if (m_rows.Count > 0) {
				rect = getRecordSelectorRect(getBottomRow());
				rect.Y = rect.Bottom;
			} else {
				rect = ClientRect;
				rect.Y = m_dataRect.Top;
				rect.Height = RowHeight;
				rect.Width = StatusWidth;
			}
			if (rect.Bottom < m_dataRect.Bottom) {
				while (rect.Top < m_dataRect.Bottom) {
					Image img = (Image)m_owner.m_userResources[ImageResourcesEnum.StandardRow];
					m_styleRecordSelector.Draw(e.Graphics, rect, img);
					rect.Offset(0, RowHeight);
				}
			}
		}

		internal void drawVisibleRecordSelector(Graphics g, int row, Rectangle clip) {
			// Paints one selector as a check box. The background is filled and the rectangle
			// shrunk by 1 pixel, then a style frame is drawn and a check box goes on top. The box
			// is pressed while the mouse is over it with the left button down, read live at paint
			// time. The header (row -1) shows GetAllSelectedState, and data rows show checked when
			// the row index is in the selection.
			Rectangle rect = getRecordSelectorRect(row);
			if (clip.IntersectsWith(rect)) {
				Brush brush = new SolidBrush(m_styleRecordSelector.BackColor);
				g.FillRectangle(brush, rect);
				rect.Inflate(-1, -1);
				brush.Dispose();
				if (rect.Width > 0 && rect.Height > 0) {
					Style style = m_styleRecordSelector.Clone();
					bool pressed = false;
					Point mouse = m_owner.PointToClient(Control.MousePosition);
					if (rect.Contains(mouse) && Control.MouseButtons == MouseButtons.Left) {
						pressed = true;
					}
					if (m_owner.Renderer != null) {
						int split = m_owner.m_splits.IndexOf(this);
						GridRenderer.CellType cellType = GridRenderer.CellType.RecordSelector;
						if (pressed) {
							cellType = GridRenderer.CellType.RecordSelectorSelected;
						}
						// RenderCell reports which parts it drew, and the mask passes only the
						// remaining parts to style.Draw. If the renderer drew only the background,
						// the style draws the border and content.
						DrawCellFlags rendered = m_owner.RenderCell(g, rect, split, row, -1, "", style, cellType);
						style.Draw(g, rect, "", false, pressed,
							(DrawCellFlags.Border | DrawCellFlags.Background | DrawCellFlags.Content) & ~rendered);
					} else {
						style.Draw(g, rect, "", false, pressed);
					}
					ButtonState state;
					if (row == -1) {
						state = GetAllSelectedState();
					} else {
						state = IsSelected(row) ? ButtonState.Checked : ButtonState.Normal;
					}
					ControlPaint.DrawCheckBox(g, rect, state);
				}
			}
		}

		internal virtual void drawVisibleRecordSelectors(PaintEventArgs e) {
			// Walks the visible rows. With an empty row list the visibility test is skipped
			// through short-circuiting, so the indexer is not reached on an empty list.
			if (MaxRows > 0 && VisibleCols > 0) {
				for (int row = getTopRow(); row <= getBottomRow(); row++) {
					if (m_rows.Count <= 0 || m_rows[row].Visible) {
						drawVisibleRecordSelector(e.Graphics, row, e.ClipRectangle);
					}
				}
			}
		}

		private void drawRecordSelectors(PaintEventArgs e) {
			// Draws the header corner cell, which is the select-all check box when
			// ShowHeaderCheckBox is set and the HeaderRow image otherwise, then the footer corner
			// cell, then clips to the data strip and draws the row selectors and optional empty
			// selectors. Header and footer corners are drawn before the clip is narrowed, because
			// they lie outside the data strip.
			Rectangle rect;
			int visibleCols = VisibleCols;
			if (_bShowColHeaders && visibleCols > 0) {
				rect = getRecordSelectorRect(-1);
				if (e.ClipRectangle.IntersectsWith(rect)) {
					if (m_owner.ShowHeaderCheckBox) {
						drawVisibleRecordSelector(e.Graphics, -1, e.ClipRectangle);
					} else {
						Image img = (Image)m_owner.m_userResources[ImageResourcesEnum.HeaderRow];
						if (m_owner.Renderer != null) {
							int split = m_owner.m_splits.IndexOf(this);
							m_owner.RenderCell(e.Graphics, rect, split, -1, -1, "", m_styleRecordSelector, GridRenderer.CellType.TopLeft);
							m_styleRecordSelector.Draw(e.Graphics, rect, img, DrawCellFlags.Content);
						} else {
							m_styleRecordSelector.Draw(e.Graphics, rect, img);
						}
					}
				}
			}
			if (_bShowColFooters && visibleCols > 0) {
				rect = getRecordSelectorRect(-2);
				if (e.ClipRectangle.IntersectsWith(rect)) {
					Image img = (Image)m_owner.m_userResources[ImageResourcesEnum.FooterRow];
					if (m_owner.Renderer != null) {
						int split = m_owner.m_splits.IndexOf(this);
						m_owner.RenderCell(e.Graphics, rect, split, -2, -1, "", m_styleRecordSelector, GridRenderer.CellType.BottomLeft);
						m_styleRecordSelector.Draw(e.Graphics, rect, img, DrawCellFlags.Content);
					} else {
						// Without a renderer the footer corner gets dark lines at its top and
						// bottom, and the image goes between them, 1 pixel lower and shorter.
						Pen pen = new Pen(SystemColors.ControlDark);
						e.Graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Top);
						rect.Y++;
						rect.Height--;
						m_styleRecordSelector.Draw(e.Graphics, rect, img);
						e.Graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
						pen.Dispose();
					}
				}
			}
			clipRecordSelectors(e);
			drawVisibleRecordSelectors(e);
			if (m_owner.m_emptyRows && visibleCols > 0) {
				drawEmptyRecSelectors(e);
			}
		}

		/// <summary>
		/// Linear search of the owner's m_selRows for the value. It returns the value's position in
		/// the selection list, not a row index, and -1 when the value is absent or the selection is
		/// empty. The callers shown in this class pass row indices.
		/// </summary>
		internal int GetSelected(int bookmark) {
			int count = m_owner.m_selRows.Count;
			if (count == 0) {
				return -1;
			}
			int index = -1;
			for (int i = 0; i < count; i++) {
				if (bookmark == m_owner.m_selRows[i]) {
					index = i;
					break;
				}
			}
			return index;
		}

		internal bool IsSelected(int bookmark) {
			return GetSelected(bookmark) >= 0;
		}

		internal ButtonState GetAllSelectedState() {
			// Tri-state for the select-all box: unchecked with no selection, checked when the
			// selection count equals the row list count, and otherwise Checked|Inactive, which
			// ControlPaint draws as a greyed check for a partial selection.
			if (m_owner.m_selRows.Count == 0) {
				return ButtonState.Normal;
			}
			if (m_owner.m_selRows.Count == m_rows.Count) {
				return ButtonState.Checked;
			}
			return ButtonState.Checked | ButtonState.Inactive;
		}

		internal int getColTotalWidth() {
			return m_colTotalWidth;
		}

		internal int getColumnWidth(int col) {
			// Width of a column including its divider. With _bExtendRightCol set and columns
			// narrower than the data area, the last visible column also takes the leftover space,
			// so a 500-pixel data area holding 420 pixels of columns adds 80 to that column.
			C1DisplayColumn dc = m_columns[col];
			int width = dc.Width + dc.ColumnDivider.Width;
			if (_bExtendRightCol && m_colTotalWidth < m_dataRect.Width && col == PrevVisibleCol(MaxCols - 1)) {
				width += m_dataRect.Width - m_colTotalWidth;
			}
			return width;
		}

		internal virtual Rectangle getColumnHeadingRect(int col) {
			// Heading rectangle in owner coordinates. Fixed columns ignore m_colOffset, so they
			// stay put while scrollable ones shift left by it. For example, client left 0,
			// StatusWidth 20, Left 150 and offset 100 give x = 70. With right-to-left layout the
			// same distance is measured from the right edge and the width is subtracted.
			if (!_bShowColHeaders) {
				return Rectangle.Empty;
			}
			Rectangle rect = m_headerRect;
			rect.Height = _nColHeaderHeight;
			C1DisplayColumn dc = m_columns[col];
			int offset = 0;
			if (col >= m_fixedColIndices.Count) {
				offset = m_colOffset;
			}
			rect.Width = getColumnWidth(col);
			if (m_owner.RightToLeft != RightToLeft.Yes) {
				rect.X = m_clientRect.Left + StatusWidth + dc.Left - offset;
			} else {
				rect.X = m_clientRect.Right - StatusWidth - dc.Left - rect.Width + offset;
			}
			return rect;
		}

		protected internal virtual Rectangle getColumnFooterRect(int col) {
			// Reuses the heading computation by forcing _bShowColHeaders on for the call and
			// restoring it afterwards, then moves the rectangle down to the footer band and gives
			// it the footer height.
			if (!_bShowColFooters) {
				return Rectangle.Empty;
			}
			bool showHeaders = _bShowColHeaders;
			_bShowColHeaders = true;
			Rectangle rect = getColumnHeadingRect(col);
			_bShowColHeaders = showHeaders;
			rect.Y = m_footerRect.Top;
			rect.Height = _nColFooterHeight;
			return rect;
		}

		private void drawBorder(PaintEventArgs e) {
			// Border3DSide flags choose the edges. BorderStyle None draws nothing and FixedSingle
			// maps to a flat 3D style, while every other value is sunken. Each flagged edge pushes
			// the rectangle 2 pixels outward, so the border is drawn just outside the client rect
			// instead of over the caption or cells.
			if (m_borderSide == 0 || m_owner == null) {
				return;
			}
			Border3DStyle style3d = Border3DStyle.Sunken;
			switch (BorderStyle) {
				case System.Windows.Forms.BorderStyle.None:
					return;
				case System.Windows.Forms.BorderStyle.FixedSingle:
					style3d = Border3DStyle.Flat;
					break;
			}
			Rectangle rect = ClientRect;
			if ((m_borderSide & Border3DSide.Left) != 0) {
				rect.X -= 2;
				rect.Width += 2;
			}
			if ((m_borderSide & Border3DSide.Right) != 0) {
				rect.Width += 2;
			}
			if ((m_borderSide & Border3DSide.Top) != 0) {
				rect.Y -= 2;
				rect.Height += 2;
			}
			if ((m_borderSide & Border3DSide.Bottom) != 0) {
				rect.Height += 2;
			}
			ControlPaint.DrawBorder3D(e.Graphics, rect, style3d, BorderSide);
		}

		internal Style getColumnHeaderStyle(C1DisplayColumn dc) {
			// Returns a clone because drawing code changes border types, images and alignment per
			// paint, and those changes must not stick to the column's own heading style.
			return dc.HeadingStyle.Clone();
		}

		private AlignHorzEnum mirrorAlignment(AlignHorzEnum align, Type dataType) {
			// With right-to-left layout, Near and Far are swapped for non-string data, so numbers
			// and dates line up with the mirrored columns. String columns and other alignments
			// such as center pass through unchanged.
			AlignHorzEnum result = align;
			if (m_owner.RightToLeft == RightToLeft.Yes && dataType != typeof(string)) {
				if (result == AlignHorzEnum.Near) {
					result = AlignHorzEnum.Far;
				} else if (result == AlignHorzEnum.Far) {
					result = AlignHorzEnum.Near;
				}
			}
			return result;
		}

		internal void drawColumnHeader(Graphics g, int col, Rectangle clip) {
			// Paints one column heading when the column is visible and the heading meets the clip.
			// A per-paint clone of the heading style is adjusted for pressed or popup borders,
			// suppressed dividers, the sort glyph and right-to-left alignment, and then drawn
			// through the renderer or the style.
			C1DisplayColumn dc = m_columns[col];
			if (dc != null && dc.Visible) {
				Rectangle rect = getColumnHeadingRect(col);
				if (clip.IntersectsWith(rect)) {
					Style style = getColumnHeaderStyle(dc);
					// A heading acting as a pressed button is drawn flat, and in Popup flat mode a
					// heading under the pointer is drawn raised instead.
					if (m_buttonPressed == HeaderButtonEnum.Header && col == m_colClicked) {
						style.Borders.BorderType = BorderTypeEnum.Flat;
					} else if (m_owner.m_flatMode == FlatModeEnum.Popup && m_flatMode.isRaised(PopupEnum.ColHeader, rect, col, 0)) {
						style.Borders.BorderType = BorderTypeEnum.Raised;
					}
					if (!dc.HeaderDivider) {
						style.Borders.Right = 0;
					}
					// A heading's left edge follows the previous column's HeaderDivider setting,
					// so both sides of a shared edge agree. The first visible column is skipped,
					// because it has no column before it.
					if (col != nextColumn(0) && !m_columns[col - 1].HeaderDivider) {
						style.Borders.Left = 0;
					}
					Bitmap sortImage = null;
					// The sort direction stored on the data column picks the up or down glyph,
					// which is drawn to the right of the caption text.
					if (dc.m_dataCol.m_sortDir == SortDirEnum.ASC) {
						sortImage = (Bitmap)m_owner.m_resources[ImageResourcesEnum.SortUp];
					} else if (dc.m_dataCol.m_sortDir == SortDirEnum.DESC) {
						sortImage = (Bitmap)m_owner.m_resources[ImageResourcesEnum.SortDn];
					}
					if (sortImage != null) {
						style.ForegroundImage = sortImage;
						style.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.RightOfText;
					}
					if (m_owner.RightToLeft == RightToLeft.Yes) {
						style.HorizontalAlignment = mirrorAlignment(style.HorizontalAlignment, dc.m_dataCol.DataType);
					}
					bool pressed = false;
					bool hot = false;
					Point mouse = m_owner.PointToClient(Control.MousePosition);
					Rectangle hitRect = rect;
					// For scrollable headings with fixed columns present, the hot area is cut to
					// start at the fixed width, so the part of a heading hidden under the fixed
					// columns does not react to the mouse.
					if (m_fixedColIndices.Count > 0 && col >= m_fixedColIndices.Count) {
						hitRect.Intersect(new Rectangle(m_fixedTotalWidth, 0, 1000, 1000));
					}
					// No heading is shown hot while the column move indicator exists, so the
					// target heading does not flicker between states during a drag.
					if (hitRect.Contains(mouse) && clip.Contains(mouse) && m_colMoveIndicator == null) {
						hot = true;
						if (Control.MouseButtons == MouseButtons.Left) {
							pressed = true;
						}
					}
					// With a renderer, the cell type moves from normal to hot to pressed, and the
					// style fills in whatever the renderer did not draw. The early return keeps
					// the plain style path from drawing a second time.
					if (m_owner.Renderer != null) {
						int split = m_owner.m_splits.IndexOf(this);
						GridRenderer.CellType cellType = GridRenderer.CellType.ColumnHeader;
						if (hot) {
							cellType = GridRenderer.CellType.ColumnHeaderHot;
						}
						if (pressed) {
							cellType = GridRenderer.CellType.ColumnHeaderSelected;
						}
						DrawCellFlags rendered = m_owner.RenderCell(g, rect, split, -1, col, dc.m_dataCol.Caption, style, cellType);
						style.Draw(g, rect, dc.m_dataCol.Caption, hot, pressed, m_headerRect,
							(DrawCellFlags.Border | DrawCellFlags.Background | DrawCellFlags.Content) & ~rendered);
						return;
					}
					style.Draw(g, rect, dc.m_dataCol.Caption, hot, pressed, m_headerRect);
				}
			}
		}

		internal void drawColumnHeaders(PaintEventArgs e) {
			// Scrollable headings are drawn first and fixed headings after, so fixed columns paint
			// on top of any scrollable heading that slides under them.
			if (_bShowColHeaders) {
				for (int col = getLeftCol(); col <= getRightCol(); col++) {
					drawColumnHeader(e.Graphics, col, e.ClipRectangle);
				}
				if (m_fixedColIndices.Count != 0) {
					for (int col = 0; col < m_fixedColIndices.Count; col++) {
						drawColumnHeader(e.Graphics, col, e.ClipRectangle);
					}
				}
			}
		}

		internal void drawColumnFooter(PaintEventArgs e, int col, Pen p) {
			// Paints one footer like a heading, with pressed or popup borders, suppressed dividers
			// and mirrored alignment, and then draws the shared pen's lines along the footer's top
			// and bottom edges over the style output.
			C1DisplayColumn dc = m_columns[col];
			if (dc != null && dc.Visible) {
				Rectangle rect = getColumnFooterRect(col);
				if (!e.ClipRectangle.IntersectsWith(rect)) {
					return;
				}
				Style style = dc.FooterStyle.Clone();
				if (m_buttonPressed == HeaderButtonEnum.Footer && col == m_colClicked) {
					style.Borders.BorderType = BorderTypeEnum.Flat;
				} else if (m_owner.m_flatMode == FlatModeEnum.Popup && m_flatMode.isRaised(PopupEnum.ColFooter, rect, col, 0)) {
					style.Borders.BorderType = BorderTypeEnum.Raised;
				}
				if (!dc.FooterDivider) {
					style.Borders.Right = 0;
				}
				if (col != NextVisibleCol(0) && !m_columns[col - 1].FooterDivider) {
					style.Borders.Left = 0;
				}
				if (m_owner.RightToLeft == RightToLeft.Yes) {
					style.HorizontalAlignment = mirrorAlignment(style.HorizontalAlignment, dc.m_dataCol.DataType);
				}
				style.Draw(e.Graphics, rect, dc.m_dataCol.FooterText);
				e.Graphics.DrawLine(p, rect.Left, rect.Top, rect.Right, rect.Top);
				e.Graphics.DrawLine(p, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
			}
		}

		internal void drawColumnFooters(PaintEventArgs e) {
			// One pen is made per paint and shared by every footer cell, then disposed after both
			// loops. As with headings, fixed footers are drawn last so they stay on top.
			if (_bShowColFooters) {
				Pen pen = new Pen(SystemColors.ControlDark);
				for (int col = getLeftCol(); col <= getRightCol(); col++) {
					drawColumnFooter(e, col, pen);
				}
				for (int col = 0; col < m_fixedColIndices.Count; col++) {
					drawColumnFooter(e, col, pen);
				}
				pen.Dispose();
			}
		}

		internal int getRowLeft(int row) {
			return 0;
		}

		internal int getRowTop(int row) {
			// Screen y of a row: data area top plus the row's layout Top minus the vertical scroll
			// offset. A data top of 40, Top of 170 and offset of 100 give 110. Rows outside the
			// valid range, or an empty list, give 0.
			if (m_rows.Count == 0 || row < 0 || row > MaxRows - 1) {
				return 0;
			}
			return m_dataRect.Top + m_rows[row].Top - m_rowOffset;
		}

		internal int getRowHeight(int row) {
			// A row with its own positive height and visibility uses that height plus the row
			// divider. Every other row uses RowHeight, which already includes the divider. Indexes
			// outside the list give 0, so loops over missing rows add nothing.
			if (row < 0 || row > m_rows.Count - 1) {
				return 0;
			}
			int height = RowHeight;
			if (m_rows[row].Height > 0 && m_rows[row].Visible) {
				height = m_rows[row].Height + RowDivider.Width;
			}
			return height;
		}

		private Rectangle getScrolledCellRect(int row, int col) {
			// Like getCellRect, except it always subtracts the horizontal offset, fixed columns
			// included, and its width is the column width without the divider or extend-right
			// slack.
			Rectangle rect = m_headerRect;
			rect.Y = getRowTop(row);
			rect.Height = getRowHeight(row);
			C1DisplayColumn dc = m_columns[col];
			if (m_owner.RightToLeft != RightToLeft.Yes) {
				rect.X = m_clientRect.Left + StatusWidth + dc.Left - m_colOffset;
			} else {
				rect.X = m_clientRect.Right - StatusWidth - dc.Left - rect.Width + m_colOffset;
			}
			rect.Width = dc.Width;
			return rect;
		}

		internal Rectangle cellTextRect(int row, int col) {
			return getCellTextRect(row, col);
		}

		internal int adjustForButtons(int row, int col, bool button, bool buttonAlways, bool activecell) {
			// Width reserved for a drop-down button, which matches the system vertical scroll bar
			// width. The button takes space only when the column has one and it is shown always or
			// this is the active cell.
			int width = 0;
			if (button && (buttonAlways || activecell)) {
				width = SystemInformation.VerticalScrollBarWidth;
			}
			return width;
		}

		protected virtual Rectangle getEditRect(Style style) {
			// Editor bounds for the current cell: the text rect, reduced to the style's content
			// area, minus the button width when the active cell shows a button.
			C1DisplayColumn dc = m_columns[m_currentColumn];
			Rectangle rect = cellTextRect(m_currentRow, m_currentColumn);
			rect = style.ContentRect(rect);
			rect.Width -= adjustForButtons(m_currentRow, m_currentColumn, dc.Button, dc.ButtonAlways, true);
			return rect;
		}

		internal Rectangle getEditRect() {
			// Resolves the full cell style, including conditional and fetched styles, from the
			// current data, so the editor sits inside the same padding the painted cell uses.
			C1DisplayColumn dc = m_columns[m_currentColumn];
			Style style = getSellaRex(m_currentRow, m_currentColumn, getData(m_currentRow, dc));
			return getEditRect(style);
		}

		internal Rectangle getCellTextRect(int row, int col) {
			// Drops the column divider width from the right and the row divider width from the
			// bottom, so text and backgrounds stop short of the grid lines that drawCellLines
			// adds.
			Rectangle rect = getCellRect(row, col);
			C1DisplayColumn dc = m_columns[col];
			rect.Width -= dc.ColumnDivider.Width;
			rect.Height -= RowDivider.Width;
			return rect;
		}

		internal virtual Rectangle cellRect(int row, int col) {
			return getCellRect(row, col);
		}

		internal virtual Rectangle getCellRect(int row, int col) {
			// Full cell rectangle including dividers: y and height from the row, x and width
			// computed the same way as the column heading. A null column entry gives
			// Rectangle.Empty, so callers can test for an empty result.
			Rectangle rect = m_headerRect;
			rect.Y = getRowTop(row);
			rect.Height = getRowHeight(row);
			C1DisplayColumn dc = m_columns[col];
			if (dc == null) {
				return Rectangle.Empty;
			}
			int offset = 0;
			if (col >= m_fixedColIndices.Count) {
				offset = m_colOffset;
			}
			rect.Width = getColumnWidth(col);
			if (m_owner.RightToLeft != RightToLeft.Yes) {
				rect.X = m_clientRect.Left + StatusWidth + dc.Left - offset;
			} else {
				rect.X = m_clientRect.Right - StatusWidth - dc.Left - rect.Width + offset;
			}
			return rect;
		}

		internal virtual int getCellTop(C1DisplayColumn dc) {
			return 0;
		}

		internal Rectangle getCellInternalRect(int row, int col) {
			// Content area inside the cell's borders and padding, using the style resolved for
			// that row and column.
			Rectangle rect = cellTextRect(row, col);
			return getSellaRex(row, m_columns[col]).ContentRect(rect);
		}

		protected virtual void drawMarquee(PaintEventArgs e) {
			// Draws the focus marker for the current cell after the cells. It runs only when
			// drawCell has set _bDrawMarquee, the owner has focus, this is the current view and
			// columns exist. The rectangle is cut to the data area so a partly scrolled cell's
			// marker stays inside.
			if (_bDrawMarquee && HasFocus && m_owner.m_views.CurrentView == this && MaxCols > 0) {
				Rectangle rect = cellTextRect(m_currentRow, m_currentColumn);
				C1DisplayColumn dc = m_columns[m_currentColumn];
				if (!dc.Visible) {
					return;
				}
				if (dc.ButtonText) {
					rect.Inflate(-1, -1);
				}
				rect.Intersect(m_dataRect);
				MarqueeEnum marquee = _marquee;
				// Toggle cells such as check boxes, radio buttons or cycling values get a dotted
				// cell border instead of a floating editor marker.
				if (marquee == MarqueeEnum.FloatingEditor && isToggleCell()) {
					marquee = MarqueeEnum.DottedCellBorder;
				}
				switch (marquee) {
					case MarqueeEnum.DottedCellBorder:
						ControlPaint.DrawFocusRectangle(e.Graphics, rect);
						break;
					case MarqueeEnum.DottedRowBorder: {
						// The row border spans from the data area's left edge to the right edge of
						// the rightmost visible column.
						Rectangle rightRect = cellTextRect(m_currentRow, getRightCol());
						rect.X = m_dataRect.X;
						rect.Width = rightRect.Right - m_dataRect.Left;
						ControlPaint.DrawFocusRectangle(e.Graphics, rect);
						break;
					}
					case MarqueeEnum.HighlightRowRaiseCell: {
						// A raised-cell look: the left and top edges use the cell's text color as
						// the light side, and the right and bottom edges are black.
						Pen dark = new Pen(Color.Black, 1f);
						Pen light = new Pen(getSellaRex(m_currentRow, m_columns[m_currentColumn]).ForeColor, 1f);
						e.Graphics.DrawLine(light, rect.Left, rect.Bottom, rect.Left, rect.Top);
						e.Graphics.DrawLine(light, rect.Left, rect.Top, rect.Right, rect.Top);
						e.Graphics.DrawLine(dark, rect.Right, rect.Top, rect.Right, rect.Bottom);
						e.Graphics.DrawLine(dark, rect.Right, rect.Bottom, rect.Left, rect.Bottom);
						dark.Dispose();
						light.Dispose();
						break;
					}
					case MarqueeEnum.SolidCellBorder: {
						Pen pen = new Pen(Color.Black, 1f);
						// DrawRectangle covers width+1 by height+1 pixels, so shrinking by one
						// keeps the frame inside the cell.
						rect.Width--;
						rect.Height--;
						e.Graphics.DrawRectangle(pen, rect);
						pen.Dispose();
						break;
					}
				}
			}
		}

		private void drawSplitBoxes(PaintEventArgs e) {
			// When both bars show, the corner square where they meet is filled, using the control
			// color under themes and the scroll bar color otherwise. Split sizer boxes at the top
			// of the vertical bar and the left of the horizontal bar are drawn raised when
			// splitting is allowed.
			if (m_horzSB.Visible && m_vertSB.Visible) {
				Rectangle rect = m_clientRect;
				rect.Width = m_vertSB.Width;
				rect.Height = m_horzSB.Height;
				rect.Y = m_clientRect.Bottom - rect.Height;
				if (m_owner.RightToLeft != RightToLeft.Yes) {
					rect.X = m_clientRect.Right - rect.Width;
				} else {
					rect.X = m_clientRect.X;
				}
				Brush brush = SystemBrushes.ScrollBar;
				if (XpTheme) {
					brush = SystemBrushes.Control;
				}
				e.Graphics.FillRectangle(brush, rect);
			}
			if (AllowVerticalSplit && m_vertSB.Visible) {
				e.Graphics.FillRectangle(SystemBrushes.Control, RectVertSplitSizer);
				ControlPaint.DrawBorder3D(e.Graphics, RectVertSplitSizer, Border3DStyle.Raised);
			}
			if (AllowHorizontalSplit && m_horzSB.Visible) {
				e.Graphics.FillRectangle(SystemBrushes.Control, RectHorzSplitSizer);
				ControlPaint.DrawBorder3D(e.Graphics, RectHorzSplitSizer, Border3DStyle.Raised);
			}
		}

		protected virtual void drawCellLines(PaintEventArgs e, Rectangle r, C1DisplayColumn c) {
			// Shrinking by one puts both lines on the cell's last row and column of pixels: the
			// row divider along the bottom and this column's divider along the right, mirrored
			// with right-to-left layout.
			r.Height--;
			r.Width--;
			RowDivider.DrawHorizontalLine(e.Graphics, r);
			c.ColumnDivider.DrawVerticalLine(e.Graphics, r, m_owner.RightToLeft == RightToLeft.Yes);
		}

		internal Style getSellaRex(int row, C1DisplayColumn dc) {
			return getSellaRex(row, dc, false);
		}

		internal Style getSellaRex(int row, C1DisplayColumn dc, bool ignoreSelection) {
			// Finds the column's index in this view and resolves the style from its display text.
			// A column not in this view, or a row beyond the row list, falls back to a clone of
			// the normal style.
			Style style = null;
			int col = m_columns.IndexOf(dc);
			if (col >= 0 && row < m_rows.Count) {
				style = getSellaRex(row, col, getData(row, dc).ToString(), ignoreSelection, false);
			}
			if (style == null) {
				style = m_styleNormal.Clone();
			}
			return style;
		}

		internal virtual Style getSellaRex(int row, int col, string celltext) {
			return getSellaRex(row, col, celltext, false, false);
		}

		internal virtual Style getSellaRex(int row, int col, string celltext, bool ignoreSelection, bool ignoreHighlight = false) {
			// Builds a fresh style for one cell by merging layers in order, with later merges
			// overriding earlier ones: normal, even or odd row, column style, fetched row style,
			// selection or highlight, conditional style, and finally the FetchSellaRex handler.
			bool isHotRow = row == m_hotRow;
			bool isCurrentRow = row == m_currentRow;
			bool isCurrentCol = col == m_currentColumn;
			SellaRexFlag flags = SellaRexFlag.NormalCell;
			Style style = m_styleNormal.Clone();
			C1DisplayColumn dc = m_columns[col];
			if (_bAlternatingRows) {
				// Parity counts from row 0, so the first row uses the even-row style.
				if (row % 2 == 0) {
					style._mergeWithNameStyle(m_styleEvenRow, false);
				} else {
					style._mergeWithNameStyle(m_styleOddRow, false);
				}
			}
			style._mergeWithNameStyle(dc.Style, true);
			if (_bFetchRowStyle) {
				// m_curRowStyle is the row style the FetchRowStyle handler filled during
				// drawCells. It is merged only while fetch row style is on.
				style._mergeWithNameStyle(m_curRowStyle, true);
			}
			bool selected = false;
			bool rowSelected = false;
			if (!ignoreSelection && m_owner.m_selRows.IndexOf(row) != -1) {
				rowSelected = true;
			}
			bool highlightRow = _marquee == MarqueeEnum.HighlightRow || _marquee == MarqueeEnum.HighlightRowRaiseCell;
			// In range mode a cell is selected only where a selected column meets a selected row.
			// Otherwise either one being selected is enough.
			if (m_owner.m_selRange) {
				if (dc.m_dataCol.m_selected && rowSelected) {
					selected = true;
				}
			} else if (dc.m_dataCol.m_selected || rowSelected) {
				selected = true;
			}
			// In combo runtime mode any existing row selection stops the current row from counting
			// as current. Because && binds tighter than ||, a selected column takes the selected
			// style regardless of the current-row test.
			if (m_owner.m_isFromComboRunTime) {
				if (m_owner.m_selRows.Count > 0) {
					isCurrentRow = false;
				}
				if (isCurrentRow && (highlightRow || (_marquee == MarqueeEnum.HighlightCell && isCurrentCol)) || dc.m_dataCol.m_selected) {
					style._mergeWithNameStyle(m_styleSelected, false);
				} else if (rowSelected) {
					style._mergeWithNameStyle(m_styleHighLightRow, false);
				}
			} else if (isCurrentRow && m_owner.m_selectionMode == SelectionModeEnum.CheckBox) {
				style._mergeWithNameStyle(m_styleHighLightRow, false);
			} else if (isHotRow && m_owner.m_hotTracking && m_owner.m_selectionMode != SelectionModeEnum.CheckBox) {
				style._mergeWithNameStyle(m_styleHighLightRow, false);
			} else if (selected) {
				style._mergeWithNameStyle(m_styleSelected, false);
			}
			// The flags describe the cell's state to conditional style matching and to
			// FetchSellaRex handlers, independently of which style layers were merged above.
			if (rowSelected) {
				flags |= SellaRexFlag.SelectedRow;
			}
			if (isCurrentRow) {
				if (highlightRow) {
					flags |= SellaRexFlag.MarqueeRow;
				}
				if (isCurrentCol) {
					flags |= SellaRexFlag.CurrentCell;
				}
			}
			// Conditional styles on the column are matched against the flags and the cell text,
			// and the style of a match is merged on top.
			if (dc.Style.hasCellCondition()) {
				Style conditionStyle;
				if (dc.Style.match(out conditionStyle, flags, celltext)) {
					style._mergeWithNameStyle(conditionStyle, false);
				}
			}
			// FetchSellaRex receives the same style object that is returned, so handler changes
			// apply to this draw.
			if (dc.FetchStyle) {
				int split = m_owner.m_splits.IndexOf(this);
				FetchSellaRexEventArgs ev = new FetchSellaRexEventArgs(flags, split, row, col, style);
				m_owner.NotifyFetchSellaRex(ev);
			}
			return style;
		}

		protected virtual bool renderInnerCell(Graphics g, Style style, ref Rectangle r, int col, int row, string val, bool button, bool buttonText, bool buttonAlways, bool activecell, Image buttonPicture) {
			// Draws in-cell buttons when the column has one and it is shown always or on the
			// active cell. With ButtonText the whole cell becomes a push button carrying the text.
			// With Button a drop-down button the width of a scroll bar is drawn at the right and r
			// is narrowed so text stays left of it. This base version returns false, so renderCell
			// still draws the text.
			if ((button || buttonText) && (buttonAlways || activecell)) {
				style.Borders.draw(g, r);
				r = style.ContentRect(r);
				if (buttonText) {
					bool flat = false;
					bool pressed = false;
					// The active cell shows pressed while m_buttonState is not Normal. In Flat
					// mode buttons are flat, and in Popup mode they are flat and pressed unless
					// the pointer raises them.
					if (activecell && m_buttonState != ButtonState.Normal) {
						pressed = flat = true;
					} else if (m_owner.m_flatMode == FlatModeEnum.Flat) {
						flat = true;
					} else if (m_owner.m_flatMode == FlatModeEnum.Popup) {
						pressed = flat = !m_flatMode.isRaised(PopupEnum.Cell, r, col, row);
					}
					if (XpTheme) {
						// Under themes the text is drawn without an opaque background, and a
						// themed push button is drawn over the content area, enlarged by 1 pixel.
						// The button is hot when the pointer is inside the area shrunk by one
						// pixel.
						style.BaseStyle.SetAttribute(AttributeFlags.Opaque, false);
						style.DrawNoBDR(g, r, val);
						Rectangle content = style.ContentRect(r);
						ThemeStateEnum state = ThemeStateEnum.Normal;
						if (pressed && flat) {
							state = ThemeStateEnum.Pressed;
						} else {
							Point mouse = m_owner.PointToClient(Control.MousePosition);
							Rectangle hotRect = content;
							hotRect.Inflate(-1, -1);
							if (hotRect.Contains(mouse)) {
								state = ThemeStateEnum.Hot;
							}
						}
						style.Borders.draw(g, r);
						content.Inflate(1, 1);
						m_owner._theme.DrawPushButton(g, content, state);
					} else {
						if (flat) {
							style.Borders.BorderType = BorderTypeEnum.Flat;
						} else {
							style.Borders.BorderType = BorderTypeEnum.Raised;
						}
						style.BackColor = SystemColors.Control;
						style.Borders.draw(g, r);
						// Without themes, a pressed flat button moves its content 2 pixels right
						// and down, so the text appears pushed in.
						if (flat && pressed) {
							r.X += 2;
							r.Width -= 2;
							r.Y += 2;
							r.Height -= 2;
						}
						r = style.ContentRect(r);
					}
				} else {
					Rectangle buttonRect = r;
					buttonRect.Width = SystemInformation.VerticalScrollBarWidth;
					r.Width -= SystemInformation.VerticalScrollBarWidth;
					buttonRect.X = r.Right;
					ButtonState state = ButtonState.Normal;
					if (activecell) {
						state = m_buttonState;
					} else if (m_owner.m_flatMode == FlatModeEnum.Flat) {
						state = ButtonState.Flat;
					} else if (m_owner.m_flatMode == FlatModeEnum.Popup) {
						// In Popup mode the drop-down shows raised only while the pointer makes
						// the helper report this cell as raised, and flat the rest of the time.
						state = m_flatMode.isRaised(PopupEnum.Cell, buttonRect, col, row) ? ButtonState.Normal : ButtonState.Flat;
					}
					if (buttonPicture != null) {
						// A custom button picture is drawn 2 pixels inside the button area with
						// its own 3D border, and Adjust keeps that border within the rectangle.
						buttonRect.Inflate(-2, -2);
						g.DrawImage(buttonPicture, buttonRect);
						Border3DStyle border = state == ButtonState.Normal ? Border3DStyle.Raised : Border3DStyle.Flat;
						border |= Border3DStyle.Adjust;
						ControlPaint.DrawBorder3D(g, buttonRect, border);
					} else if (XpTheme) {
						ThemeStateEnum themeState = ThemeStateEnum.Normal;
						if (state != ButtonState.Normal) {
							themeState = ThemeStateEnum.Pressed;
						} else {
							Point mouse = m_owner.PointToClient(Control.MousePosition);
							if (new Rectangle(buttonRect.Left + 1, buttonRect.Top + 1, buttonRect.Width - 2, buttonRect.Height - 2).Contains(mouse)) {
								themeState = ThemeStateEnum.Hot;
							}
						}
						m_owner._theme.DrawComboButton(g, buttonRect, themeState);
					} else {
						ControlPaint.DrawComboButton(g, buttonRect, state);
					}
				}
			}
			return false;
		}

		internal void renderCell(Graphics g, Style style, Rectangle r, int row, int col, string val) {
			// Draws a cell's body inside its text rect. An optional renderer goes first with the
			// cell type Cursor, Highlight or Normal, and the style draws only what the renderer
			// skipped: the border, then buttons, then text. The border type is cleared after the
			// border is drawn, so Borders.draw calls in the inner steps run with no border type.
			bool active = _activeCell(row, col);
			bool selected = IsSelected(row, col);
			DrawCellFlags rendered = DrawCellFlags.None;
			if (m_owner.Renderer != null) {
				int split = m_owner.m_splits.IndexOf(this);
				GridRenderer.CellType cellType = GridRenderer.CellType.Normal;
				if (selected) {
					cellType = GridRenderer.CellType.Highlight;
				}
				if (active) {
					cellType = GridRenderer.CellType.Cursor;
				}
				rendered = m_owner.RenderCell(g, r, split, row, col, val, style, cellType);
			}
			if ((rendered & DrawCellFlags.Border) == 0) {
				style.Borders.draw(g, r);
			}
			r = style.ContentRect(r);
			style.Borders.BorderType = BorderTypeEnum.None;
			C1DisplayColumn dc = m_columns[col];
			if (!renderInnerCell(g, style, ref r, col, row, val, dc.Button, dc.ButtonText, dc.ButtonAlways, active, dc.m_dataCol.ButtonPicture)) {
				// When the renderer painted the background, the style is made non-opaque so
				// drawing the text does not paint over the renderer's fill.
				if ((rendered & DrawCellFlags.Background) != 0) {
					style._baseStyle.SetAttribute(AttributeFlags.Opaque, false);
				}
				if ((rendered & DrawCellFlags.Content) == 0) {
					style.DrawNoBDR(g, r, val);
				}
			}
		}

		internal virtual bool _activeCell(int row, int col) {
			// The active cell is the view's current row and column. Subclasses can override this
			// when a cell maps differently.
			return m_currentRow == row && m_currentColumn == col;
		}

		internal virtual bool IsSelected(int row, int col) {
			// Applies the same selection rule as getSellaRex without building a style. In range
			// mode both the row and the column must be selected, and otherwise either one is
			// enough.
			C1DisplayColumn dc = m_columns[col];
			bool selected = false;
			bool rowSelected = false;
			if (m_owner.m_selRows.IndexOf(row) != -1) {
				rowSelected = true;
			}
			if (m_owner.m_selRange) {
				if (dc.m_dataCol.m_selected && rowSelected) {
					selected = true;
				}
			} else if (dc.m_dataCol.m_selected || rowSelected) {
				selected = true;
			}
			return selected;
		}

		internal virtual void drawCell(PaintEventArgs e, int row, int col) {
			// Paints one cell. It returns early for empty rectangles or ones outside the clip. The
			// style is resolved from the cell's display text and mirrored for right-to-left
			// layout, and an owner-draw handler may then take over. Grid lines are drawn in both
			// cases.
			C1DisplayColumn dc = m_columns[col];
			if (dc != null && dc.Visible) {
				Rectangle rect = getCellRect(row, col);
				if (rect.Width <= 0 || rect.Height <= 0 || !e.ClipRectangle.IntersectsWith(rect)) {
					return;
				}
				rect = cellRect(row, col);
				string val = getData(row, dc);
				Style style = getSellaRex(row, col, val);
				if (m_owner.RightToLeft == RightToLeft.Yes) {
					style.HorizontalAlignment = mirrorAlignment(style.HorizontalAlignment, dc.m_dataCol.DataType);
				}
				Rectangle textRect = cellTextRect(row, col);
				// When an owner-draw handler sets Handled, only the grid lines are added.
				// Otherwise the standard renderer paints the text rect and lines follow over the
				// full rect.
				if (dc.OwnerDraw) {
					int split = m_owner.m_splits.IndexOf(this);
					OwnerDrawCellEventArgs ev = new OwnerDrawCellEventArgs(e.Graphics, rect, split, row, col, val, style, dc);
					m_owner.NotifyOwnerDrawCell(ev);
					if (ev.Handled) {
						drawCellLines(e, rect, dc);
						return;
					}
				}
				renderCell(e.Graphics, style, textRect, row, col, val);
				drawCellLines(e, rect, dc);
				// Painting any cell of the current row while no editor is active arms the marquee,
				// either for the current column or for the whole row in DottedRowBorder mode.
				if (!m_editActive && row == m_currentRow) {
					if (_marquee == MarqueeEnum.DottedRowBorder || col == m_currentColumn) {
						_bDrawMarquee = true;
					}
				}
			}
		}

		internal bool needsPainted(int row, Rectangle cliprect) {
			// True when the row's screen band touches the clip vertically. Both edges count, so a
			// row ending exactly at the clip top is still painted.
			int top = getRowTop(row);
			int height = getRowHeight(row);
			if (top > cliprect.Bottom || top + height < cliprect.Top) {
				return false;
			}
			return true;
		}

		internal virtual void DrawEmptyCell(PaintEventArgs e, int lastrow, int row, int col, Rectangle rect) {
			// Paints a blank filler cell below the data. x and width come from the last real row's
			// cell and y from rect. The row index is used only for even/odd parity. The style uses
			// normal, alternating and column layers, without selection or conditional layers.
			C1DisplayColumn dc = m_columns[col];
			if (dc == null || !dc.Visible) {
				return;
			}
			Style style = m_styleNormal.Clone();
			Rectangle cell = getCellRect(lastrow, col);
			cell.Y = rect.Y;
			if (_bAlternatingRows) {
				if (row % 2 == 0) {
					style._mergeWithNameStyle(m_styleEvenRow, false);
				} else {
					style._mergeWithNameStyle(m_styleOddRow, false);
				}
			}
			style._mergeWithNameStyle(m_columns[col].Style, true);
			style.Draw(e.Graphics, cell, "");
			drawCellLines(e, cell, m_columns[col]);
		}

		internal void drawEmptyCells(PaintEventArgs e) {
			// Fills the data area below the last row with blank cells. The first filler goes one
			// RowHeight below the bottom row's top, or at the data top when there are no rows or
			// the bottom row has zero height. A bottom row top of 200 and RowHeight of 18 put the
			// first filler at 218. Rows continue until the data bottom, and the row counter keeps
			// even/odd parity going.
			int maxRows = MaxRows;
			int lastRow = getBottomRow();
			Rectangle rect = getCellRect(lastRow, getLeftCol());
			if (maxRows == 0 || rect.Height <= 0) {
				rect.Y = m_dataRect.Top;
			} else {
				rect.Y += RowHeight;
			}
			rect.Height = RowHeight;
			if (rect.Bottom < m_dataRect.Bottom) {
				int row = lastRow + 1;
				while (rect.Top < m_dataRect.Bottom) {
					for (int col = getLeftCol(); col <= getRightCol(); col++) {
						DrawEmptyCell(e, lastRow, row, col, rect);
					}
					for (int col = 0; col < m_fixedColIndices.Count; col++) {
						DrawEmptyCell(e, lastRow, row, col, rect);
					}
					rect.Offset(0, RowHeight);
					row++;
				}
			}
		}

		protected virtual void drawCells(PaintEventArgs e) {
			// Paints visible rows in two passes. The first draws scrollable columns, skipping
			// those under the fixed area, and the second redraws fixed columns on top. With fetch
			// row style on, each row's base style is cloned and passed to FetchRowStyle before its
			// cells are drawn. The second pass fetches again, because m_curRowStyle holds only the
			// current row's value.
			int leftCol = getLeftCol();
			if (leftCol < 0) {
				return;
			}
			if (m_rows.Count == 0) {
				return;
			}
			for (int row = getTopRow(); row <= getBottomRow(); row++) {
				if (needsPainted(row, e.ClipRectangle)) {
					if (_bFetchRowStyle) {
						if (_bAlternatingRows) {
							if (row % 2 == 0) {
								// The handler receives a clone of the even, odd or normal style
								// and may change it. getSellaRex then merges whatever is left in
								// m_curRowStyle.
								m_curRowStyle = m_styleEvenRow.Clone();
							} else {
								m_curRowStyle = m_styleOddRow.Clone();
							}
						} else {
							m_curRowStyle = m_styleNormal.Clone();
						}
						FetchRowStyleEventArgs ev = new FetchRowStyleEventArgs(m_owner.m_splits.IndexOf(this), row, m_curRowStyle);
						m_owner.NotifyFetchRowStyle(ev);
					}
					for (int col = leftCol; col <= getRightCol(); col++) {
						int fixedCount = m_fixedColIndices.Count;
						// Columns between the fixed block and m_fixScrollLeft are scrolled under
						// the fixed area, so they are not drawn.
						if (col < fixedCount || col >= m_fixScrollLeft) {
							drawCell(e, row, col);
						}
					}
				}
			}
			if (m_fixedColIndices.Count > 0) {
				for (int row = getTopRow(); row <= getBottomRow(); row++) {
					if (_bFetchRowStyle) {
						if (_bAlternatingRows) {
							if (row % 2 == 0) {
								m_curRowStyle = m_styleEvenRow.Clone();
							} else {
								m_curRowStyle = m_styleOddRow.Clone();
							}
						} else {
							m_curRowStyle = m_styleNormal.Clone();
						}
						FetchRowStyleEventArgs ev = new FetchRowStyleEventArgs(m_owner.m_splits.IndexOf(this), row, m_curRowStyle);
						m_owner.NotifyFetchRowStyle(ev);
					}
					for (int col = 0; col < m_fixedColIndices.Count; col++) {
						drawCell(e, row, col);
					}
				}
			}
			if (m_owner.m_emptyRows) {
				drawEmptyCells(e);
			}
		}

		protected virtual void clipDataRect(PaintEventArgs e) {
			// Intersects rather than replaces, so the data clip stays within whatever clip the
			// paint event already had.
			e.Graphics.IntersectClip(m_dataRect);
		}

		private void clipHeaderRect(PaintEventArgs e) {
			// Replaces the clip with the header band, starting after the fixed columns when there
			// are any. GetFixedTotalWidth also re-lays out the fixed columns on each call.
			if (m_fixedColIndices.Count == 0) {
				e.Graphics.SetClip(m_headerRect);
				return;
			}
			Rectangle rect = m_headerRect;
			rect.Location = new Point(GetFixedTotalWidth(), rect.Top);
			rect.Width = m_headerRect.Width - GetFixedTotalWidth();
			e.Graphics.SetClip(rect);
		}

		internal virtual void OnPaint(PaintEventArgs e) {
			// Paint order: border, caption, column headings clipped to the header band, cells
			// clipped to the data area, footers and record selectors clipped to the client rect,
			// and split boxes last. The clip saved at entry is restored after each clipped phase,
			// so each phase starts from the event's own clip. A zero-sized client rect skips
			// painting.
			if (ClientRect.Width == 0 || ClientRect.Height == 0) {
				return;
			}
			Rectangle clip = e.ClipRectangle;
			drawBorder(e);
			drawCaption(e);
			Region savedClip = e.Graphics.Clip;
			if (m_headerRect.IntersectsWith(clip)) {
				e.Graphics.IntersectClip(m_headerRect);
				drawColumnHeaders(e);
				e.Graphics.Clip = savedClip;
			}
			if (m_dataRect.IntersectsWith(clip)) {
				clipDataRect(e);
				drawCells(e);
				e.Graphics.Clip = savedClip;
			}
			e.Graphics.SetClip(ClientRect);
			drawColumnFooters(e);
			if (m_recordSelectorVisible) {
				drawRecordSelectors(e);
			}
			e.Graphics.Clip = savedClip;
			drawSplitBoxes(e);
			e.Graphics.Clip = savedClip;
		}
        #endregion

        #region Scrolling

		internal bool needsVertSB() {
			// A vertical bar is needed when the stacked rows are taller than the data area. A
			// negative data height means there is no room at all, so no bar is requested.
			if (m_dataRect.Height < 0) {
				return false;
			}
			return m_rowTotalHeight > m_dataRect.Height;
		}

		protected virtual bool needsHorzSB() {
			if (m_dataRect.Width < 0) {
				return false;
			}
			return m_colTotalWidth > m_dataRect.Width;
		}

		internal int nextColumn(int index) {
			// Index of the first visible column at or after index, or -1 when none follows. The
			// sibling searches below work the same way for rows and in reverse. nextRow treats a
			// negative start as having no match.
			for (; index < MaxCols; index++) {
				if (m_columns[index].Visible) {
					return index;
				}
			}
			return -1;
		}

		internal int nextRow(int index) {
			if (index >= 0) {
				int count = m_rows.Count;
				for (; index < count; index++) {
					if (m_rows[index].Visible) {
						return index;
					}
				}
			}
			return -1;
		}

		internal int prevRow(int index) {
			for (; index >= 0; index--) {
				if (m_rows[index].Visible) {
					return index;
				}
			}
			return -1;
		}

		internal int PrevColumn(int index) {
			for (; index >= 0; index--) {
				if (m_columns[index].Visible) {
					return index;
				}
			}
			return -1;
		}

		internal virtual int validHBarValue(int newval) {
			// Clamps only the upper bound to the bar's Maximum, and callers pass offsets that are
			// 0 or more.
			if (newval > m_horzSB.Maximum) {
				newval = m_horzSB.Maximum;
			}
			return newval;
		}

		internal void setHBarValue(int val) {
			// Moves the thumb only while the bar's visibility flag is set, clamped to Maximum.
			if (m_horzSB.Visibility) {
				if (val > m_horzSB.Maximum) {
					val = m_horzSB.Maximum;
				}
				m_horzSB.Value = val;
			}
		}

		internal int GetVerticalOffset() {
			return m_rowOffset;
		}

		internal int GetHorizontalOffset() {
			return m_colOffset;
		}

		internal virtual void SyncVertScrollGroup() {
			// Pushes this view's pixel offset to every other split with the same vertical scroll
			// group number, so panes in one group scroll together.
			int offset = GetVerticalOffset();
			foreach (View view in m_owner.m_splits) {
				if (view != this && m_vertScrollGroup == view.m_vertScrollGroup) {
					view.setVBarValue(offset);
				}
			}
		}

		internal virtual int validVBarValue(int newval) {
			if (newval > m_vertSB.Maximum) {
				newval = m_vertSB.Maximum;
			}
			return newval;
		}

		internal void setVBarValue(int val) {
			// The Visibility flag can be set before the control is shown, so either state counts
			// as a live bar.
			if (m_vertSB.Visible || m_vertSB.Visibility) {
				m_vertSB.Value = validVBarValue(val);
			}
		}

		internal void setVBarPages() {
			// The bar's range is measured in pixels of row content: Maximum is the total row
			// height minus 1 and a page is the data area height. A total of 1000 and a data height
			// of 300 give Maximum 999 and LargeChange 300.
			m_vertSB.Minimum = 0;
			m_vertSB.Maximum = m_rowTotalHeight - 1;
			if (m_dataRect.Height > 0) {
				m_vertSB.LargeChange = m_dataRect.Height;
			}
			m_vertSB.SmallChange = 1;
		}

		protected virtual void setHBarPages() {
			m_horzSB.Minimum = 0;
			m_horzSB.Maximum = m_colTotalWidth - 1;
			if (m_dataRect.Width > 0) {
				m_horzSB.LargeChange = m_dataRect.Width;
			}
			m_horzSB.SmallChange = 1;
		}

		internal void positionVertSB() {
			// Places the vertical bar at the header band's right edge, or its left edge with
			// right-to-left layout, below the split sizer box when vertical splitting is on, and
			// runs it down to the client bottom. Any RightToLeft other than No widens the
			// reference rectangle by the selector width first.
			Rectangle rect = m_headerRect;
			if (m_owner.RightToLeft != RightToLeft.No) {
				rect.Width += StatusWidth;
			}
			int sizerHeight = 0;
			if (AllowVerticalSplit) {
				sizerHeight = RectVertSplitSizer.Height;
			}
			if (m_owner.RightToLeft == RightToLeft.Yes) {
				int width = m_vertSB.Visibility ? m_vertSB.Width : 0;
				m_vertSB.Location = new Point(rect.Left - width, rect.Top + sizerHeight);
			} else {
				m_vertSB.Location = new Point(rect.Right - m_vertSB.Width, rect.Top + sizerHeight);
			}
			m_vertSB.Height = ClientRect.Bottom - rect.Top - sizerHeight;
		}

		internal void positionHorzSB() {
			// The horizontal bar runs along the client bottom and starts after the split sizer box
			// when horizontal splitting is allowed.
			int sizerWidth = RectHorzSplitSizer.Width;
			if (!AllowHorizontalSplit) {
				sizerWidth = 0;
			}
			Point location = new Point(m_clientRect.Left + sizerWidth, m_clientRect.Bottom - m_horzSB.Height);
			m_horzSB.Location = location;
			m_horzSB.Width = m_clientRect.Width - sizerWidth;
		}

		internal void DisplayScrollBars() {
			// Decides each bar's visibility from its ScrollBarStyle, then positions it and sets
			// its range. With Automatic, only the view that controls the scroll group may show a
			// bar, and only when content overflows. Showing or hiding a bar changes the data area,
			// so a change triggers ComputerLayout and a repaint. The Visibility flag holds the
			// wanted state, and SetVisible is called only when it differs from the state at entry.
			if (m_vertSB == null || m_horzSB == null || m_owner == null) {
				return;
			}
			bool wasVisible = m_vertSB.Visibility;
			bool changed = false;
			switch (m_vertSB.Style) {
				case ScrollBarStyleEnum.None:
					if (m_vertSB.Visibility) {
						m_vertSB.Visibility = false;
					}
					break;
				case ScrollBarStyleEnum.Automatic:
					if (m_owner.m_views.isVertGroupController(this)) {
						m_vertSB.Visibility = needsVertSB();
					} else {
						m_vertSB.Visibility = false;
					}
					break;
				case ScrollBarStyleEnum.Always:
					m_vertSB.Visibility = true;
					break;
			}
			if (m_vertSB.Visibility != wasVisible) {
				m_vertSB.SetVisible(m_vertSB.Visibility);
				changed = true;
				Invalidate();
			}
			positionVertSB();
			if (m_vertSB.Visibility) {
				setVBarPages();
				// When both bars show, the vertical bar stops above the horizontal one. The
				// horizontal bar is shortened and, with right-to-left layout, moved right, leaving
				// the corner square that drawSplitBoxes fills.
				if (m_horzSB.Visibility) {
					m_vertSB.Height -= m_horzSB.Height;
				}
			}
			wasVisible = m_horzSB.Visibility;
			switch (m_horzSB.Style) {
				case ScrollBarStyleEnum.None:
					if (m_horzSB.Visibility) {
						m_horzSB.Visibility = false;
					}
					break;
				case ScrollBarStyleEnum.Automatic:
					if (m_owner.m_views.isHorzGroupController(this)) {
						m_horzSB.Visibility = needsHorzSB();
					} else {
						m_horzSB.Visibility = false;
					}
					break;
				case ScrollBarStyleEnum.Always:
					m_horzSB.Visibility = true;
					break;
			}
			if (m_horzSB.Visibility != wasVisible) {
				m_horzSB.SetVisible(m_horzSB.Visibility);
				changed = true;
				Invalidate(RectHorzSplitSizer);
			}
			positionHorzSB();
			if (m_horzSB.Visibility) {
				setHBarPages();
				if (m_vertSB.Visibility) {
					m_horzSB.Width -= m_vertSB.Width;
					if (m_owner.RightToLeft == RightToLeft.Yes) {
						m_horzSB.Location = new Point(m_horzSB.Location.X + m_vertSB.Width, m_horzSB.Location.Y);
					}
				}
			}
			if (changed) {
				ComputerLayout();
				Invalidate();
			}
		}

		internal virtual void adjustBottomRow() {
			adjustBottomRow(getBottomRow());
		}

		protected virtual void adjustBottomRow(int row) {
			// Scrolls so the given row's bottom edge meets the data area's bottom. delta is how
			// far that edge sits below the data bottom on screen: a data top of 20, row Top of
			// 500, height of 20, offset of 100 and data bottom of 300 give 40, so the offset
			// becomes 140. If the new offset would be negative, because content above is shorter
			// than the view, the next row is tried, and past the last row the offset is reset to
			// 0.
			if (row < 0 || row >= m_rows.Count) {
				return;
			}
			ViewRow vr = m_rows[row];
			int delta = m_dataRect.Top + vr.Top + getRowHeight(row) - m_rowOffset - m_dataRect.Bottom;
			if (m_rowOffset + delta < 0) {
				if (row + 1 > MaxRows - 1) {
					setVerticalOffset(0);
					setVBarValue(m_rowOffset);
				} else {
					adjustBottomRow(row + 1);
				}
				SyncVertScrollGroup();
				return;
			}
			setVerticalOffset(m_rowOffset + delta);
			setVBarValue(m_rowOffset);
			SyncVertScrollGroup();
		}

		private bool isRowFullyVisible(int row) {
			// A row counts as fully visible when it is in the visible range, visible, and not cut
			// by the data edges. When only one row fits, that row counts as fully visible even if
			// it is cut, so scrolling to it does not loop.
			if (row < getTopRow() || row > getBottomRow()) {
				return false;
			}
			if (!m_rows[row].Visible) {
				return false;
			}
			if (getTopRow() == getBottomRow()) {
				return true;
			}
			if (partialRow(row)) {
				return false;
			}
			return true;
		}

		internal void _makeRowVisible(int row) {
			// Brings a row fully into view: a row above the top becomes the top row, a cut-off
			// bottom row is aligned to the bottom edge, and any other row becomes the top row with
			// repositioning, so space is not left blank after the last row.
			if (isRowFullyVisible(row)) {
				return;
			}
			if (row < getTopRow()) {
				SetTopRow(row, true);
				return;
			}
			if (row == getBottomRow()) {
				adjustBottomRow();
				return;
			}
			SetTopRow(row, true);
		}

		internal void SetCurrentRowIndex(int row) {
			SetCurrentRow(row);
		}

		internal virtual void SetCurrentRow(int row) {
			// -1 is allowed and means no current row. Moving to the same row is skipped only when
			// it is already fully visible, so a partly visible current row is still scrolled into
			// view. setCurrentCell then updates the position, repaints and raises events.
			if (row < -1 || row > m_rows.Count - 1) {
				return;
			}
			if (row != -1) {
				if (m_currentRow == row && !partialRow(row)) {
					return;
				}
				_makeRowVisible(row);
			} else if (m_currentRow == row) {
				return;
			}
			setCurrentCell(row, m_currentColumn);
		}

		internal bool checkTop(int row) {
			// True when the rows from row to the last one fit inside the data height, meaning that
			// making row the top would leave blank space below. For a 100-pixel data area with
			// 20-pixel rows, rows 7 to 9 of 10 total 60 pixels and give true. SetTopRow then
			// aligns the last row to the bottom instead.
			int height = getRowHeight(row);
			row++;
			int maxRows = MaxRows;
			for (int i = row; i < maxRows; i++) {
				height += getRowHeight(i);
				if (height > m_dataRect.Height) {
					return false;
				}
			}
			return true;
		}

		internal int getRowOffset(int row) {
			// Layout Top of a row, or 0 past the end of the row list.
			if (row >= m_rows.Count) {
				return 0;
			}
			return m_rows[row].Top;
		}

		internal void forceTopRow(int row) {
			forceRowOffset(getRowOffset(row));
		}

		internal void forceRowOffset(int rowOffset) {
			// Sets the pixel offset directly without fit checks, then updates this view's bar and
			// the rest of the scroll group.
			setVerticalOffset(rowOffset);
			setVBarValue(m_rowOffset);
			SyncVertScrollGroup();
		}

		internal void SetTopRow(int row) {
			SetTopRow(row, false);
		}

		internal int getMaxTopRow() {
			// Smallest row that can be the top while still filling the data area down to the last
			// row. With ten 20-pixel rows and a 100-pixel area, the walk stops when rows 4 to 9
			// need 120 pixels and returns row 5. The mouse wheel uses it as an upper bound.
			int row = MaxRows - 1;
			int height = m_dataRect.Height;
			int bottom = getRowOffset(row) + getRowHeight(row);
			for (; row > 0; row--) {
				int offset = getRowOffset(row - 1);
				if (bottom - offset > height) {
					break;
				}
			}
			return row;
		}

		internal void SetTopRow(int row, bool allowReposition) {
			// Scrolls to make row the top. If the remaining rows would not fill the area, the
			// row's Top becomes the offset. Otherwise, with allowReposition, the walk moves upward
			// while rows still fit and uses the highest fitting row's Top; if it reaches row 0
			// with everything fitting, the last row is then aligned to the bottom. Without
			// repositioning, the last row is aligned to the bottom at once. The client rect is
			// repainted in every case.
			bool fitsAtBottom = checkTop(row);
			int offset = getRowOffset(row);
			if (fitsAtBottom) {
				if (allowReposition) {
					int height = m_dataRect.Height;
					int bottom = getRowOffset(MaxRows - 1) + getRowHeight(MaxRows - 1);
					while (row > 0) {
						row--;
						int rowOffset = getRowOffset(row);
						if (bottom - rowOffset > height) {
							fitsAtBottom = false;
							break;
						}
						offset = rowOffset;
					}
					forceRowOffset(offset);
				}
				if (fitsAtBottom) {
					adjustBottomRow(MaxRows - 1);
				}
			} else {
				forceTopRow(row);
			}
			InvalidateClientRect();
		}

		internal int getVerticalOffset() {
			return m_rowOffset;
		}

		internal int getHorizontalOffset() {
			return m_colOffset;
		}

		internal void setVerticalOffset(int offset) {
			// Changes the vertical pixel offset. The data area and selectors are invalidated
			// first, then the offset is stored and the top and bottom row caches are cleared so
			// they follow it. TopIndexChange is raised only when the top row actually changes,
			// which is why the old top is read before the offset moves. The owner then syncs the
			// rest of the scroll group.
			if (m_rowOffset != offset) {
				int oldTop = getTopRow();
				scrollWindowV(m_rowOffset, offset);
				m_rowOffset = offset;
				m_topRow = m_bottomRow = -1;
				if (oldTop != getTopRow()) {
					m_owner.NotifyTopIndexChange(new SplitEventArgs(m_owner.m_splits.IndexOf(this)));
				}
				m_owner.m_views.syncVertScrollGroup(m_vertScrollGroup, this);
			}
		}

		internal void showVertScrollTip(string text, Style style) {
			// Places a scroll tip 3 pixels right of the vertical bar at the mouse's height. With
			// right-to-left layout it goes to the left of the bar instead. An existing tip is
			// refreshed rather than shown again.
			Point p = PointToClient(Control.MousePosition);
			p.X = m_vertSB.Location.X + m_vertSB.Width + 3;
			p = PointToScreen(p);
			bool rightToLeft = m_owner.RightToLeft == RightToLeft.Yes;
			if (rightToLeft) {
				p.X -= m_vertSB.Width + 6;
			}
			CellTip ct = m_owner.m_cellToolTip;
			Rectangle workArea = SystemInformation.WorkingArea;
			ct.ReadyDisplay(text, p, style.BaseStyle, workArea.Size, 10, rightToLeft);
			if (!ct.Visible) {
				ct.Show();
				return;
			}
			ct.Refresh();
		}

		internal virtual void ScrollVertical(ScrollEventArgs e) {
			// Handles vertical bar events. Scroll handlers can cancel, which puts the bar back at
			// its old value. Paging and stepping work in whole rows and write the resulting pixel
			// offset back to e.NewValue, so the thumb matches where the view actually landed.
			// Thumb dragging scrolls live only when ScrollTrack is on, and with scroll tips
			// enabled a tip names the row under the pointer.
			int oldValue = m_vertSB.Value;
			System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
			m_owner.NotifyScroll(ev);
			if (ev.Cancel) {
				e.NewValue = oldValue;
				return;
			}
			switch (e.Type) {
				case ScrollEventType.First:
					setVerticalOffset(0);
					m_topRow = 0;
					break;
				case ScrollEventType.Last:
					setVerticalOffset(e.NewValue);
					break;
				case ScrollEventType.LargeIncrement:
					// A large increment makes the current bottom row the new top row, which moves
					// the view by one visible page.
					if (getBottomRow() == MaxRows) {
						adjustBottomRow();
					} else {
						SetTopRow(getBottomRow());
					}
					e.NewValue = m_rowOffset;
					break;
				case ScrollEventType.LargeDecrement: {
					int top = getTopRow();
					int bottom = getBottomRow();
					// Moves the top up by the number of rows between top and bottom. A top of 10
					// and a bottom of 18 give a new top of 2, clamped at 0.
					top -= bottom - top;
					if (top < 0) {
						top = 0;
					}
					SetTopRow(top);
					e.NewValue = m_rowOffset;
					break;
				}
				case ScrollEventType.SmallIncrement:
					// At the last row a small increment only aligns the bottom, and otherwise the
					// top moves down one row.
					if (getBottomRow() == MaxRows - 1) {
						adjustBottomRow();
					} else {
						SetTopRow(getTopRow() + 1);
					}
					e.NewValue = m_rowOffset;
					break;
				case ScrollEventType.SmallDecrement: {
					int top = getTopRow();
					if (top > 0) {
						top--;
					}
					SetTopRow(top);
					e.NewValue = m_rowOffset;
					break;
				}
				case ScrollEventType.ThumbTrack:
					if (ScrollTrack) {
						setVerticalOffset(e.NewValue);
					}
					if (m_owner.m_scrollTips) {
						if (ScrollTrack) {
							// Update forces a repaint before the tip is measured and shown, so the
							// tip appears over already-scrolled content.
							m_owner.Update();
						}
						int split = m_owner.m_splits.IndexOf(this);
						Style style = m_styleNormal.Clone();
						style.BackColor = SystemColors.Info;
						Point mouse = PointToClient(Control.MousePosition);
						FetchScrollTipsEventArgs tipEv = new FetchScrollTipsEventArgs(split, getLeftCol(), FindRowMatchVerticalScrollPosition(mouse), ScrollBarEnum.Vertical, style);
						m_owner.NotifyFetchScrollTips(tipEv);
						if (tipEv.ScrollTip != null && tipEv.ScrollTip.Length > 0) {
							showVertScrollTip(tipEv.ScrollTip, style);
						}
					}
					break;
				case ScrollEventType.ThumbPosition:
					setVerticalOffset(e.NewValue);
					break;
				case ScrollEventType.EndScroll:
					if (m_owner.m_scrollTips) {
						m_owner.m_cellToolTip.Visible = false;
					}
					break;
			}
		}

		internal virtual int nextFocusColumn(int index) {
			// Index of the first column at or after index that is visible and can take focus, or
			// -1. PrevFocusColumn below walks backward the same way, and the visible-only variants
			// skip the focus test.
			for (; index < MaxCols; index++) {
				if (m_columns[index].Visible && m_columns[index].AllowFocus) {
					return index;
				}
			}
			return -1;
		}

		internal int NextVisibleCol(int index) {
			for (; index < MaxCols; index++) {
				if (m_columns[index].Visible) {
					return index;
				}
			}
			return -1;
		}

		internal virtual int PrevFocusColumn(int index) {
			for (; index >= 0; index--) {
				if (m_columns[index].Visible && m_columns[index].AllowFocus) {
					return index;
				}
			}
			return -1;
		}

		internal int PrevVisibleCol(int index) {
			for (; index >= 0; index--) {
				if (m_columns[index].Visible) {
					return index;
				}
			}
			return -1;
		}

		internal int getColOffset(int col) {
			// Layout Left of a column, without scrolling applied.
			return m_columns[col].Left;
		}

		internal bool checkLeft(int col) {
			// Returns true when the running total of widths that starts at col never reaches the
			// data width, meaning col as the left column would leave space on the right. The last
			// column always gives false.
			if (col >= MaxCols - 1) {
				return false;
			}
			int width = getColumnWidth(col);
			for (int i = col; i < MaxCols; i++) {
				width += getColumnWidth(i);
				if (width >= m_dataRect.Width) {
					return false;
				}
			}
			return true;
		}

		internal void SetLeftColumn(int newleft) {
			// Makes newleft the first scrollable column on screen. Fixed indexes are raised to the
			// first scrollable one. When the remaining columns fit, the last column is aligned
			// right instead. Otherwise the offset is the column's Left minus the fixed width, so
			// it starts just after the fixed block: a Left of 250 with 100 pixels fixed gives
			// offset 150.
			if (newleft < m_fixedColIndices.Count) {
				newleft = m_fixedColIndices.Count;
			}
			if (checkLeft(newleft)) {
				adjustRightCol(newleft);
			} else {
				setHorizontalOffset(getColOffset(newleft) - m_fixedTotalWidth);
				setHBarValue(m_colOffset);
				m_leftColumn = newleft;
				getRightCol();
			}
			// In NumberOfColumns split size mode the pane's width depends on which columns are
			// showing, so views are re-measured once the offset lines up with a column edge.
			if (_splitSizeMode == SizeModeEnum.NumberOfColumns && m_colOffset == getColOffset(getLeftCol())) {
				m_owner.m_views.AdjustViewWidths();
				m_owner.m_views.OnSizeChanged();
				Invalidate();
			}
		}

		protected virtual Rectangle getHScrollRect() {
			// Area that horizontal scrolling changes: the data area plus the heading and footer
			// bands when they are shown.
			Rectangle rect = m_dataRect;
			if (_bShowColHeaders) {
				rect.Y -= _nColHeaderHeight;
				rect.Height += _nColHeaderHeight;
			}
			if (_bShowColFooters) {
				rect.Height += _nColFooterHeight;
			}
			return rect;
		}

		internal void scrollWindowH(int current, int newpos) {
			// Repaints the whole affected area instead of moving existing pixels.
			Rectangle rect = getHScrollRect();
			Invalidate(rect);
		}

		internal Rectangle getVScrollRect() {
			return m_dataRect;
		}

		internal void scrollWindowV(int current, int newpos) {
			// A vertical scroll repaints the data area and every record selector, which move with
			// their rows.
			Invalidate(getVScrollRect());
			invalidateAllRecordSelectors();
		}

		internal void setHorizontalOffset(int offset) {
			// Changes the horizontal pixel offset and clears the left, right and fixed-scroll
			// caches so they are recomputed. m_scrollPos is reset to the offset. LeftColChange is
			// raised only when the left column changes and no fixed columns exist. The owner then
			// syncs the horizontal scroll group.
			if (m_colOffset != offset) {
				int oldLeft = getLeftCol();
				scrollWindowH(m_colOffset, offset);
				m_colOffset = offset;
				m_leftColumn = m_rightColumn = -1;
				m_fixScrollLeft = -1;
				m_scrollPos = offset;
				if (oldLeft != getLeftCol() && m_fixedColIndices.Count == 0) {
					m_owner.NotifyLeftColChange(new SplitEventArgs(m_owner.m_splits.IndexOf(this)));
				}
				m_owner.m_views.syncHorzScrollGroup(m_horzScrollGroup, this);
			}
		}

		internal void showHorzScrollTip(string text, Style style) {
			// Places the tip below the horizontal bar, half a default cursor height lower, at the
			// mouse's x.
			Point p = PointToClient(Control.MousePosition);
			p.Y = m_horzSB.Location.Y + m_horzSB.Height + Cursors.Default.Size.Height / 2;
			p = PointToScreen(p);
			CellTip ct = m_owner.m_cellToolTip;
			Rectangle workArea = SystemInformation.WorkingArea;
			ct.ReadyDisplay(text, p, style.BaseStyle, workArea.Size);
			if (!ct.Visible) {
				ct.Show();
				return;
			}
			ct.Refresh();
		}

		internal virtual void ScrollHorizontal(ScrollEventArgs e) {
			// Handles horizontal bar events. A view without columns ignores them, and a cancelled
			// Scroll event restores the old value. Jumps and pages apply the bar's value directly
			// as a pixel offset. Small steps move by whole columns, with a separate path when
			// fixed columns exist.
			if (MaxCols == 0) {
				return;
			}
			int oldValue = m_horzSB.Value;
			System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
			m_owner.NotifyScroll(ev);
			if (ev.Cancel) {
				e.NewValue = oldValue;
				return;
			}
			switch (e.Type) {
				case ScrollEventType.First:
					setHorizontalOffset(0);
					break;
				case ScrollEventType.Last:
				case ScrollEventType.LargeIncrement:
				case ScrollEventType.LargeDecrement:
					setHorizontalOffset(e.NewValue);
					break;
				case ScrollEventType.SmallIncrement:
					// Without fixed columns a step right aligns the last column at the right edge
					// once it is on screen, and otherwise makes the next visible column the left
					// column.
					if (m_fixedColIndices.Count == 0) {
						if (getRightCol() == PrevVisibleCol(MaxCols - 1)) {
							adjustRightCol(getRightCol());
						} else {
							SetLeftColumn(NextVisibleCol(getLeftCol() + 1));
						}
						e.NewValue = m_colOffset;
						break;
					}
					if (getRightCol() == PrevVisibleCol(MaxCols - 1)) {
						adjustRightCol(getRightCol());
						m_isLeftComplete = false;
					} else {
						// With fixed columns the first scrollable column moves on by one, and
						// m_scrollPos grows by the width of the column just before it. m_colOffset
						// is assigned directly instead of through setHorizontalOffset, so no
						// caches are cleared and no events fire, and the whole view is repainted.
						m_fixScrollLeft = NextVisibleCol(getFixScrollLeft() + 1);
						C1DisplayColumn dc = m_columns[m_fixScrollLeft - 1];
						if (dc != null) {
							m_scrollPos += dc.Width + dc.ColumnDivider.Width;
						}
						m_colOffset = m_scrollPos;
						m_isLeftComplete = true;
					}
					if (m_isLeftComplete) {
						e.NewValue = m_scrollPos;
					} else {
						e.NewValue = m_colOffset;
					}
					if (e.NewValue > m_horzSB.Maximum) {
						e.NewValue = m_horzSB.Maximum;
					}
					Invalidate();
					break;
				case ScrollEventType.SmallDecrement: {
					// A step left takes the previous visible column. If that would land on the
					// last fixed column, the first scrollable column is used instead.
					int col = PrevVisibleCol(getLeftCol() - 1);
					if (col == m_fixedColIndices.Count - 1) {
						col = NextVisibleCol(m_fixedColIndices.Count);
					}
					SetLeftColumn(col);
					e.NewValue = validHBarValue(m_colOffset);
					break;
				}
				case ScrollEventType.ThumbTrack:
					if (ScrollTrack) {
						setHorizontalOffset(e.NewValue);
					}
					if (m_owner.m_scrollTips) {
						if (ScrollTrack) {
							m_owner.Update();
						}
						int split = m_owner.m_splits.IndexOf(this);
						Style style = m_styleNormal.Clone();
						style.BackColor = SystemColors.Info;
						FetchScrollTipsEventArgs tipEv = new FetchScrollTipsEventArgs(split, getLeftCol(), getTopRow(), ScrollBarEnum.Horizontal, style);
						m_owner.NotifyFetchScrollTips(tipEv);
						if (tipEv.ScrollTip != null && tipEv.ScrollTip.Length > 0) {
							showHorzScrollTip(tipEv.ScrollTip, style);
						}
					}
					break;
				case ScrollEventType.ThumbPosition:
					setHorizontalOffset(e.NewValue);
					break;
				case ScrollEventType.EndScroll:
					if (m_owner.m_scrollTips) {
						m_owner.m_cellToolTip.Visible = false;
					}
					// In NumberOfColumns mode the bar control is repainted when scrolling ends,
					// because the pane's column-count width may have changed.
					if (_splitSizeMode == SizeModeEnum.NumberOfColumns) {
						m_horzSB.Control.Invalidate();
					}
					break;
			}
		}

		private int getFixScrollLeft() {
			// Lazily finds the first scrollable column from the bar value. A value of 0 or less
			// means the first scrollable index. Otherwise widths of visible scrollable columns are
			// summed until they pass the value. With 100-pixel columns and a value of 150, the
			// second scrollable column is chosen and m_scrollPos becomes 100. A value at or past
			// the total leaves -1.
			if (m_fixScrollLeft != -1) {
				return m_fixScrollLeft;
			}
			int value = m_horzSB.Value;
			int fixedCount = m_fixedColIndices.Count;
			if (value <= 0) {
				m_fixScrollLeft = fixedCount;
				return fixedCount;
			}
			int width = 0;
			for (int col = fixedCount; col < MaxCols; col++) {
				C1DisplayColumn dc = m_columns[col];
				if (dc != null && dc.Visible) {
					width += dc.Width + dc.ColumnDivider.Width;
					if (width - value > 0) {
						m_fixScrollLeft = col;
						m_scrollPos = width - dc.Width - dc.ColumnDivider.Width;
						break;
					}
				}
			}
			return m_fixScrollLeft;
		}

		internal int getSplitClientWidth() {
			// Width this pane wants. NumberOfColumns sums _splitSize visible columns from the left
			// column, skipping those with a non-zero SubLine, and adds the vertical bar and
			// selector widths: two 80-pixel columns, a 17-pixel bar and a 20-pixel selector give
			// 197. Exact uses _splitSize as pixels, Scalable keeps the current client width, and
			// any other mode gives 0.
			int width = 0;
			switch (_splitSizeMode) {
				case SizeModeEnum.NumberOfColumns:
					if (VisibleCols > 0) {
						int count = _splitSize;
						for (int col = getLeftCol(); col < MaxCols; col++) {
							C1DisplayColumn dc = m_columns[col];
							if (dc.Visible && dc.SubLine == 0) {
								if (count-- <= 0) {
									break;
								}
								width += getColumnWidth(col);
							}
						}
						if (m_vertSB.Visible) {
							width += m_vertSB.Width;
						}
						width += StatusWidth;
					}
					break;
				case SizeModeEnum.Exact:
					width = _splitSize;
					break;
				case SizeModeEnum.Scalable:
					width = m_clientRect.Width;
					break;
			}
			return width;
		}
        #endregion

        #region Hit testing

		protected virtual int pointInColWidth(Point p) {
			// Column under x alone, using row 0's cell extents. Fixed columns are tested first, so
			// they win where they cover scrolled ones. Both edges count, so a boundary pixel goes
			// to the left-hand column.
			for (int col = 0; col < m_fixedColIndices.Count; col++) {
				C1DisplayColumn dc = m_columns[col];
				if (dc != null && dc.Visible) {
					Rectangle rect = getCellRect(0, col);
					if (p.X >= rect.Left && p.X <= rect.Right) {
						return col;
					}
				}
			}
			for (int col = getLeftCol(); col <= getRightCol(); col++) {
				C1DisplayColumn dc = m_columns[col];
				if (dc != null && dc.Visible) {
					Rectangle rect = getCellRect(0, col);
					if (p.X >= rect.Left && p.X <= rect.Right) {
						return col;
					}
				}
			}
			return -1;
		}

		internal virtual bool columnAt(Point p, out int col) {
			// x-only hit test. Scrollable columns are cut to start after the fixed width, so the
			// parts sliding under fixed columns cannot be hit.
			col = -1;
			for (int i = 0; i < m_fixedColIndices.Count; i++) {
				if (hitTestColumn(i, p, m_dataRect.Left)) {
					col = i;
					return true;
				}
			}
			for (int i = getLeftCol(); i <= getRightCol(); i++) {
				if (hitTestColumn(i, p, m_dataRect.Left + m_fixedTotalWidth)) {
					col = i;
					return true;
				}
			}
			return false;
		}

		internal bool rowAt(Point p, out int row) {
			// Row whose screen band contains p.Y, searching only the visible range. Both edges
			// count, so a shared boundary goes to the upper row. The search stops once bands fall
			// below the data area.
			row = -1;
			int top = getTopRow();
			int bottom = getBottomRow();
			for (int i = top; i <= bottom; i++) {
				Rectangle rect = m_headerRect;
				rect.Y = getRowTop(i);
				rect.Height = getRowHeight(i);
				if (rect.Top > m_dataRect.Bottom || rect.Left > m_dataRect.Right) {
					break;
				}
				if (p.Y >= rect.Top && p.Y <= rect.Bottom) {
					row = i;
					return true;
				}
			}
			return false;
		}

		internal bool cellAt(Point p, out int row, out int col) {
			// Finds the row first, then the column, using full rectangle containment and the same
			// clipping of scrollable columns behind the fixed block.
			row = -1;
			col = -1;
			if (rowAt(p, out row)) {
				col = -1;
				for (int i = 0; i < m_fixedColIndices.Count; i++) {
					if (hitTestCell(row, i, p, m_dataRect.Left, false)) {
						col = i;
						return true;
					}
				}
				for (int i = getLeftCol(); i <= getRightCol(); i++) {
					if (hitTestCell(row, i, p, m_dataRect.Left + m_fixedTotalWidth, false)) {
						col = i;
						return true;
					}
				}
			}
			return false;
		}

		internal bool hitTestCol(int col, Point p) {
			C1DisplayColumn dc = m_columns[col];
			if (dc == null || !dc.Visible) {
				return false;
			}
			if (getColumnHeadingRect(col).Contains(p)) {
				return true;
			}
			return false;
		}

		private bool hitTestColumn(int col, Point p, int left) {
			return hitTestCell(0, col, p, left, true);
		}

		internal bool hitTestCell(int r, int c, Point p, int left, bool yOnly) {
			// Cuts a cell's left side at left, so a rectangle starting at 30 with left 50 starts
			// at 50 and is 20 pixels narrower. yOnly, despite its name, tests only the x span.
			C1DisplayColumn dc = m_columns[c];
			if (dc == null || !dc.Visible) {
				return false;
			}
			Rectangle rect = getCellRect(r, c);
			if (rect.Left < left) {
				int delta = left - rect.Left;
				rect.X = left;
				rect.Width -= delta;
			}
			if (yOnly) {
				if (p.X >= rect.Left && p.X <= rect.Right) {
					return true;
				}
			} else if (rect.Contains(p)) {
				return true;
			}
			return false;
		}

		internal bool IsClickedColumnHeader(Point p, out int col) {
			// A heading click counts only when the release point equals the mouse-down point
			// stored in _ptClick, so a drag that ends on a heading neither sorts nor selects. The
			// top-left selector corner is excluded.
			col = -1;
			if (p.X != _ptClick.X || p.Y != _ptClick.Y) {
				return false;
			}
			if (getRecordSelectorRect(-1).Contains(p)) {
				return false;
			}
			for (int i = 0; i < m_fixedColIndices.Count; i++) {
				if (hitTestCol(i, p)) {
					col = i;
					return true;
				}
			}
			for (int i = getLeftCol(); i <= getRightCol(); i++) {
				if (hitTestCol(i, p)) {
					col = i;
					return true;
				}
			}
			return false;
		}

		internal bool clickedRowSelector(Point p, out int row) {
			// Tests each visible row's selector rectangle. On failure the out row is left one past
			// the bottom row.
			row = getTopRow();
			while (row <= getBottomRow()) {
				if (getRecordSelectorRect(row).Contains(p)) {
					return true;
				}
				row++;
			}
			return false;
		}

		internal virtual bool clickedCell(Point p, out int row, out int col) {
			// A cell hit is a row hit plus a column hit, tested separately.
			col = -1;
			return rowAt(p, out row) && columnAt(p, out col);
		}

		internal virtual bool partialColumn(int col) {
			// A column is partial when its rectangle in the current row crosses either side of the
			// data area. Only the x extent matters here, and partialRow below does the same
			// vertically using the current column.
			Rectangle rect = getCellRect(m_currentRow, col);
			if (rect.Left < m_dataRect.Left || rect.Right > m_dataRect.Right) {
				return true;
			}
			return false;
		}

		protected virtual bool partialRow(int row) {
			Rectangle rect = getCellRect(row, m_currentColumn);
			if (rect.Bottom > m_dataRect.Bottom || rect.Top < m_dataRect.Top) {
				return true;
			}
			return false;
		}
        #endregion

        #region Current cell and invalidation

		protected virtual void setCurrentCell(int row, int col) {
			// Moves the current cell to a column that can take focus. A row change also needs the
			// target column to accept focus, and the owner's SetCurrentRow may refuse the row.
			// Moving onto the add-new row pins the current row to the last index. The old and new
			// selectors and cells are then repainted, or whole rows in row-marquee modes, and
			// RowColChange reports the previous position.
			int oldRow = m_currentRow;
			int oldCol = m_currentColumn;
			bool changed = false;
			if (m_currentColumn != col && CanMoveTo(col)) {
				changed = true;
				m_currentColumn = col;
			}
			if (row != m_currentRow && CanMoveTo(col)) {
				changed = true;
				// Checked before the move, because afterwards OnAddNewRow would test the new
				// current row instead of the target.
				bool addNew = OnAddNewRow(row);
				if (m_owner.SetCurrentRow(row)) {
					m_currentRow = row;
				}
				if (addNew) {
					m_currentRow = MaxRows - 1;
				}
			}
			if (changed) {
				Rectangle rect = getRecordSelectorRect(oldRow);
				Invalidate(rect);
				rect = getRecordSelectorRect(m_currentRow);
				Invalidate(rect);
				if (_marquee == MarqueeEnum.DottedRowBorder || _marquee == MarqueeEnum.HighlightRow || _marquee == MarqueeEnum.HighlightRowRaiseCell) {
					RefreshRow(oldRow);
					RefreshRow(m_currentRow);
				} else {
					rect = getCellRect(oldRow, oldCol);
					Invalidate(rect);
					rect = getCellRect(m_currentRow, m_currentColumn);
					Invalidate(rect);
				}
				RowColChangeEventArgs ev = new RowColChangeEventArgs(oldRow, oldCol);
				m_owner.NotifyRowColChange(ev);
			}
		}

		internal void setButton(C1DataColumn dc, bool bval) {
			// The collection is indexed by data column here, so the change applies to this view's
			// display column for it.
			m_columns[dc].Button = bval;
		}

		internal void invalidateColHeader(int col) {
			// Negative indexes are ignored, so a -1 "no hot column" value can be passed safely.
			if (col < 0) {
				return;
			}
			if (_bShowColHeaders) {
				Rectangle rect = getColumnHeadingRect(col);
				Invalidate(rect);
			}
		}

		internal void invalidateColFooter(int col) {
			if (_bShowColFooters) {
				Rectangle rect = getColumnFooterRect(col);
				Invalidate(rect);
			}
		}

		protected virtual void invalidateCurrentCell() {
			// Nothing is invalidated while there are no rows or columns, because the current
			// indexes are not valid then.
			if (MaxRows == 0 || MaxCols == 0) {
				return;
			}
			InvalidateCell(m_currentRow, m_currentColumn);
		}

		internal virtual bool CanMoveTo(int col) {
			// A view without columns cannot move anywhere, and otherwise the target column's
			// AllowFocus decides.
			return m_columns.Count != 0 && m_columns[col].AllowFocus;
		}

		internal void InvalidateCell(int row, int col) {
			if (MaxRows == 0 || MaxCols == 0) {
				return;
			}
			Rectangle rect = getCellRect(row, col);
			Invalidate(rect);
		}

		internal void InvalidateColumn(int col) {
			// Only columns on screen, fixed or within the visible range, are repainted, one cell
			// rectangle per visible row.
			if (col < m_fixedColIndices.Count || (col >= getLeftCol() && col <= getRightCol())) {
				for (int row = getTopRow(); row <= getBottomRow(); row++) {
					Rectangle rect = getCellRect(row, col);
					Invalidate(rect);
				}
			}
		}

		private void invalidateColumnCells(int col, bool includeDivider) {
			// Invalidates a column's visible cells, optionally widened by the divider width, and
			// stops at the first cell past the data area.
			for (int row = getTopRow(); row <= getBottomRow(); row++) {
				Rectangle rect = getCellRect(row, col);
				if (rect.Top > m_dataRect.Bottom || rect.Left > m_dataRect.Right) {
					break;
				}
				if (includeDivider) {
					rect.Width += m_columns[col].ColumnDivider.Width;
				}
				Invalidate(rect);
			}
		}

		internal void invalidateRecordSelectors(int row) {
			// Selector repaints are skipped when there are no rows.
			if (MaxRows < 1) {
				return;
			}
			Rectangle rect = getRecordSelectorRect(row);
			Invalidate(rect);
		}

		private void invalidateAllRecordSelectors() {
			// Repaints the heading corner, every visible row selector and the footer corner. It is
			// used whenever vertical scrolling or a selector style change moves or changes them.
			if (MaxRows < 1) {
				return;
			}
			if (m_recordSelectorVisible) {
				if (_bShowColHeaders) {
					Invalidate(getRecordSelectorRect(-1));
				}
				for (int row = getTopRow(); row <= getBottomRow(); row++) {
					Invalidate(getRecordSelectorRect(row));
				}
				if (_bShowColFooters) {
					Invalidate(getRecordSelectorRect(-2));
				}
			}
		}

		private void invalidateColHeaders() {
			// Repaints visible scrollable headings and then the fixed ones.
			for (int col = getLeftCol(); col <= getRightCol(); col++) {
				invalidateColHeader(col);
			}
			for (int col = 0; col < m_fixedColIndices.Count; col++) {
				invalidateColHeader(col);
			}
		}

		private bool isColumnFullyVisible(int col) {
			// Fixed columns are on screen when they are visible, so only visibility and partial
			// clipping matter for them. Scrollable columns must also lie in the visible range, and
			// a lone visible column counts as fully visible even when cut.
			if (col < m_fixedColIndices.Count) {
				if (!m_columns[col].Visible) {
					return false;
				}
				if (partialColumn(col)) {
					return false;
				}
				return true;
			}
			if (col < getLeftCol() || col > getRightCol()) {
				return false;
			}
			if (!m_columns[col].Visible) {
				return false;
			}
			if (getLeftCol() == getRightCol()) {
				return true;
			}
			if (partialColumn(col)) {
				return false;
			}
			return true;
		}

		internal int getRightColOffset(int col) {
			// Distance by which a column's right edge, including its divider, runs past the data
			// area's right edge. Positive means overflow and negative means a gap: a data area
			// from 20 to 520 with a column ending at layout 600 under offset 50 gives 50.
			if (col < 0) {
				return 0;
			}
			C1DisplayColumn dc = m_columns[col];
			if (dc == null) {
				return 0;
			}
			return m_dataRect.Left + dc.Left + dc.Width + dc.ColumnDivider.Width - m_colOffset - m_dataRect.Right;
		}

		internal void adjustRightCol(int col) {
			// Shifts the offset by that overflow so the column's right edge meets the data edge.
			// If the result would not be positive, the offset goes back to 0. The bar follows in
			// both cases.
			if (m_colOffset + getRightColOffset(col) > 0) {
				setHorizontalOffset(m_colOffset + getRightColOffset(col));
				setHBarValue(m_colOffset);
				return;
			}
			setHorizontalOffset(0);
			setHBarValue(0);
		}

		internal void makeColumnVisible(int col) {
			// Fixed columns need no scrolling. A column left of view becomes the left column. The
			// right-hand partial column is aligned only in ScrollOnSelect expose mode. A column
			// further right becomes the left column.
			if (isColumnFullyVisible(col)) {
				return;
			}
			if (col < m_fixedColIndices.Count) {
				return;
			}
			if (col < getLeftCol()) {
				SetLeftColumn(col);
				return;
			}
			if (col == getRightCol()) {
				if (m_owner.m_exposeCellMode == ExposeCellModeEnum.ScrollOnSelect) {
					adjustRightCol(getRightCol());
				}
			} else {
				SetLeftColumn(col);
			}
		}

		internal void setCurrentColumn(int col) {
			// Snaps to the next visible column. Nothing happens when none is left, and a fully
			// visible column that is already current is also left alone.
			col = NextVisibleCol(col);
			if (col < 0) {
				return;
			}
			if (m_currentColumn == col && !partialColumn(col)) {
				return;
			}
			makeColumnVisible(col);
			setCurrentCell(m_currentRow, col);
		}

		private bool isCurrentCellClicked(Point p) {
			// A click on a different cell sets m_currentColumn directly, without repainting or
			// events, and returns false.
			int row, col;
			if (clickedCell(p, out row, out col)) {
				if (row == m_currentRow && col == m_currentColumn) {
					return true;
				}
				m_currentColumn = col;
			}
			return false;
		}
        #endregion

        #region Resizing

        internal void drawVerticalSizer(Point p)
        {
			// Draws a reversible line across the pane at the pointer's height from the client left
			// to the data right. Drawing the same line again erases it. _ptSizing keeps the line's
			// start, so the next call can erase it.
			Point p1 = p;
			p1.X = m_clientRect.Left;
			_ptSizing = p1;
			Point p2 = p;
			p2.X = m_dataRect.Right;

			p1 = PointToScreen(p1);
			p2 = PointToScreen(p2);

			ControlPaint.DrawReversibleLine(p1, p2, Color.Black);
		}

    	internal void resetClip() {
			// Restores the cursor clip saved when resizing began.
			System.Windows.Forms.Cursor.Clip = rectCursor;
		}

		internal void clipVertResize() {
			// Confines the cursor to the selector column, from 3 pixels below the row's selector
			// top down to the data bottom, so a row cannot be sized under 3 pixels or past the
			// data area.
			Rectangle rectVert = getRecordSelectorRect(_nResizeRowIndex);
			rectVert.Y += 3;
            rectVert.Height = m_dataRect.Bottom - rectVert.Top;
            rectVert = RectangleToScreen(rectVert);

			System.Windows.Forms.Cursor.Clip = rectVert;
		}

		void startVerticalResizing(Point p) {
			// Starts a row resize. The current cursor clip is saved for resetClip, the state
			// becomes Vertical, the cursor is confined and the first line is drawn. It does
			// nothing when row sizing is off.
			if (getRowSizing() == RowSizingEnum.NoRows) {
				return;
			}
			rectCursor = System.Windows.Forms.Cursor.Clip;
			_ptSizing = p;
			_resizeType = ResizeType.Vertical;
			clipVertResize();
			drawVerticalSizer(_ptSizing);
		}

		internal void ContinueVerticalResizing(Point p) {
			// Erases the old line by drawing it again, then draws the new one, which also updates
			// _ptSizing.
			drawVerticalSizer(_ptSizing);
			drawVerticalSizer(p);
		}

		internal virtual RowSizingEnum getRowSizing() {
			return _allowRowSizing;
		}

		internal virtual void setRowHeight(int height) {
			// The owner keeps the height without the divider, and RowHeight adds the divider back.
			// A dragged height of 25 with a 1-pixel divider stores 24.
			m_owner._rowHeight = height - RowDivider.Width;
		}

		internal void endVerticalResizing() {
			// Finishes a row resize. The line is erased and the cursor freed first, then the
			// height is the line's y minus the selector top, so a top of 100 and a line at 125
			// give 25. AllRows changes the owner's shared height and IndividualRows changes one
			// row. A cancelled RowResize restores the old value. Otherwise rows are re-laid out
			// and the view repainted.
			cancelResizing();

			Rectangle RecSelRectangle = getRecordSelectorRect(_nResizeRowIndex);
			int height = _ptSizing.Y - RecSelRectangle.Top;
			int origHeight = 0;
			switch (getRowSizing()) {
				case RowSizingEnum.AllRows:
					origHeight = DefaultRowHeight;
					setRowHeight(height);
					break;
				case RowSizingEnum.IndividualRows:
					origHeight = m_rows[_nResizeRowIndex].Height;
					m_rows[_nResizeRowIndex].Height = height - RowDivider.Width;
					break;
			}
			System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
			m_owner.NotifyRowResize(ev);
			if (ev.Cancel) {
				switch (getRowSizing()) {
					case RowSizingEnum.AllRows:
						m_owner._rowHeight = origHeight;
						break;
					case RowSizingEnum.IndividualRows:
						m_rows[_nResizeRowIndex].Height = origHeight;
						break;
				}
			} else {
				// With the dirty flag set, an all-rows resize clears each row's own height to -1,
				// so getRowHeight falls back to the new default for every row.
				if (getRowSizing() == RowSizingEnum.AllRows && _allowRowSizeDirt) {
					foreach (ViewRow vr in m_rows) {
						vr.Height = -1;
					}
				}
				// The shared height affects every split, so all views are resized. An individual
				// row affects only this view.
				if (getRowSizing() == RowSizingEnum.AllRows) {
					m_owner.m_views.OnSizeChanged();
					adjustBottomRow();
				} else {
					OnSize();
				}
				Invalidate();
			}
			_allowRowSizeDirt = false;
		}

		internal void createInsertionBMP(int height, Point p) {
			// Creates the drop-position marker from a copy of the built-in image, so the marker
			// owns its bitmap. Because drawColumnHeader shows no hot heading while a marker
			// exists, the hot heading is repainted at once to drop its hot look.
			Bitmap bmp = new Bitmap((Bitmap)m_owner.m_resources[ImageResourcesEnum.ColInsertUp]);

			m_colMoveIndicator = new ColumnIndicator(bmp, p);

			if (m_hotHeaderCol != -1) {
				using (Graphics g = m_owner.CreateGraphics()) {
					drawColumnHeader(g, m_hotHeaderCol, m_headerRect);
				}
			}
		}

		internal void drawHorizontalSizer(Point p) {
			// Vertical reversible line at the pointer's x from the client top to the data bottom.
			// As with the row sizer, drawing it twice erases it, and _ptSizing keeps its start.
			Point p1 = p;
			p1.Y = ClientRect.Top;
			_ptSizing = p1;
            Point p2 = p;
            p2.Y = m_dataRect.Bottom;
            p1 = PointToScreen(p1);
			p2 = PointToScreen(p2);

			ControlPaint.DrawReversibleLine(p1, p2, Color.Black);
		}

		internal void clipHorzResize() {
			// keep the resizer from running off the edge of the data area
			Rectangle rectHorz = getColumnHeadingRect(_nResizeColIndex);
			// Left-to-right layout clips from the heading's left edge across 2000 pixels to the
			// right. Right-to-left layout clips from the owner's left edge to the heading's right
			// edge. Either way the cursor stays in the heading band and cannot pass the edge the
			// width is measured from.
			int right = rectHorz.Right;
			if (m_owner.RightToLeft == RightToLeft.Yes)
			{
				rectHorz.X = 0;
				rectHorz = RectangleToScreen(rectHorz);
				rectHorz.Width = right;
			}
			else
			{
				rectHorz = RectangleToScreen(rectHorz);
				rectHorz.Width = 2000;
			}

			System.Windows.Forms.Cursor.Clip = rectHorz;
		}

		void startHorizontalResizing(Point p) {
			// Only arms a column resize: no line appears until the pointer moves more than
			// LINEFUZZ pixels. A double-click on a border can therefore still auto-size the
			// column, since OnDoubleClick checks for PreHorizontal.
			_resizeType = ResizeType.PreHorizontal;
			_ptSizing = p;
			SetCapture();
			m_isAujustWidth = true;
		}

		void ContinueHorizontalResizing(Point p) {
			// In the armed state, movement beyond LINEFUZZ on either axis turns it into a real
			// resize: the cursor clip is saved, the cursor confined and the first line drawn.
			// After that each move erases and redraws the line.
			if (_resizeType == ResizeType.Horizontal) {
				drawHorizontalSizer(_ptSizing);
				drawHorizontalSizer(p);
			}
			else {
				if ((Math.Abs(p.X - _ptSizing.X) > LINEFUZZ) || (Math.Abs(p.Y - _ptSizing.Y) > LINEFUZZ)) {
					_resizeType = ResizeType.Horizontal;
					rectCursor = System.Windows.Forms.Cursor.Clip;
					_ptSizing = p;
					clipHorzResize();
					drawHorizontalSizer(_ptSizing);
				}
			}
		}

		internal virtual void resetResize() {
            // Returns to no resize and gives back mouse capture.
            _resizeType = ResizeType.None;
            ReleaseCapture();
		}

 		internal void cancelResizing() {
			// Releases capture and the cursor clip, then erases any line still on screen by
			// drawing it once more. The armed PreHorizontal state is not reset here.
			ReleaseCapture();
			resetClip();
			if (_resizeType == ResizeType.Horizontal) {
				drawHorizontalSizer(_ptSizing);
				resetResize();
			}
			if (_resizeType == ResizeType.Vertical) {
				drawVerticalSizer(_ptSizing);
				PopCursor();
				resetResize(); // resetResize should be the last call b/c it releases the capture.
			}
		}
	
		protected virtual void endHorizontalResizing() {
			// Finishes a column resize. The new width is the line's x minus the heading's left
			// edge, so a left of 100 and a line at 180 give 80. For a hidden column being
			// revealed, the width is measured from the right edge of the previous visible heading,
			// or from a 1-pixel strip at the data left when there is none. Right-to-left layout
			// measures from the right. A width of 0 or less hides the column.
			cancelResizing();

			Rectangle headerRect;
			bool wasVisible;
			int width;

			C1DisplayColumn dc = m_columns[_nResizeColIndex];
			if (dc.Visible == false) {
				int nResizeIndex2 = PrevVisibleCol(_nResizeColIndex - 1);
				if (nResizeIndex2 < 0) {
					headerRect = m_dataRect;
					headerRect.Width = 1;
				} else {
					headerRect = getColumnHeadingRect(PrevVisibleCol(nResizeIndex2));
				}
			} else {
				headerRect = getColumnHeadingRect(_nResizeColIndex);
			}

			width = _ptSizing.X - headerRect.Left;
			if (dc.Visible == false) {
				width = (_ptSizing.X - headerRect.Right);
			}

			if (m_owner.RightToLeft == RightToLeft.Yes)
			{
				width = headerRect.Width - width;
			}

			wasVisible = dc.Visible;				// It's typically sufficient to restore the width
			int save = dc.Width;						// and visible property to undo a width change
			if (width <= 0) {
				width = 0;
				dc.Visible = false;
			}
			else {
				dc.Visible = true;
				dc.Width = width;
			}

			// A cancelled ColResize restores the saved width and visibility. Otherwise the view is
			// re-laid out and the column caches, spring ratios and fixed width are recomputed,
			// because the resized column may have been fixed or sprung.
			ColResizeEventArgs ev = new ColResizeEventArgs(_nResizeColIndex);
			m_owner.NotifyColResize(ev);
			if (ev.Cancel) {
				dc.Width = save;
				dc.Visible = wasVisible;
			}
			else {
				OnSize();
				Invalidate();
				// just reset all these in case the columns all got squeezed and the Left column was
				// changed.
				m_leftColumn = m_rightColumn = -1;
                CalcSpringColumnRatio();
				GetFixedTotalWidth();
			}
		}

		internal bool chooseColCursor(int col, Point p) {
			// Chooses the cursor over one heading and returns true when it pushed one. A pointer 3
			// to 6 pixels past an edge next to a hidden sizable column shows the reveal cursor:
			// for the first visible column the hidden column before it, and otherwise the next
			// column. Within 3 pixels of the sizing edge, which is the right edge or the left with
			// right-to-left layout, it shows the resize cursor. Elsewhere on a non-button heading,
			// column selection shows the select cursor. _nResizeColIndex records which column
			// OnMouseDown will size.
			C1DisplayColumn dc = m_columns[col];
			if (dc != null && dc.Visible) {
				Rectangle heading = getColumnHeadingRect(col);
				Rectangle recHeading = getRecordSelectorRect(-1);
				// When the header check box is shown, the part of the heading that overlaps the
				// top-left selector is left to the check box.
				if (m_owner.ShowHeaderCheckBox && !dc.ButtonHeader) {
					if (recHeading.Contains(p) && heading.Contains(p)) {
						return false;
					}
				}
				Rectangle dir = heading;
				int prev = col;
				if (col == NextVisibleCol(0) && col != 0) {
					prev = col - 1;
					dir.Width = 1;
				} else if (prev != (MaxCols - 1)) {
					prev = prev + 1;
				}
				C1DisplayColumn dcPrev = m_columns[prev];

				if ((prev != col) && (dcPrev.Visible == false) 
					&& (dcPrev.AllowSizing == true)
					&& (p.Y >= dir.Top && p.Y <= dir.Bottom)
					&& (p.X - dir.Right >= 3) && (p.X - dir.Right <= 6)) {
					PushCursor((Cursor)Frame._cursors[ImageResourcesEnum.ColSizeCursor]);
					_nResizeColIndex = prev;
					return true;
				}
                if (dc.AllowSizing 
					&& (p.Y >= heading.Top && p.Y <= heading.Bottom)
					) {
					if (m_owner.RightToLeft == RightToLeft.Yes ? 
						Math.Abs(p.X - heading.Left) < 3 : 
						Math.Abs(p.X - heading.Right) < 3) {
						PushCursor(Cursors.SizeWE);
						_nResizeColIndex = col;
						return true;
					}
                }
				if (dc.ButtonHeader == false && m_allowColSelect && heading.Contains(p)) {
					PushCursor((Cursor)Frame._cursors[ImageResourcesEnum.ColSelectCursor]);
					return true;
				}
			}
			return false;
		}

        internal void chooseCursor(Point p)
        {
			int nCols = VisibleCols;

			if (_bShowColHeaders)
			{
				if (nCols > 0)
				{
					if (m_fixedColIndices.Count > 0)
					{
						//check fixed col header area
						for (int col = 0; col < m_fixedColIndices.Count; col++)
						{
							if (chooseColCursor(col, p))
							{
								return;
							}
						}
					}
					//check col header area
					for (int col = getLeftCol(); col <= getRightCol(); col++)
					{
						if (chooseColCursor(col, p))
						{
							return;
						}
					}
				}
				else
				{
					int nMaxCols = MaxCols;
					if (nMaxCols > 0) {
						Rectangle heading = m_headerRect;
						if ((p.Y >= heading.Top && p.Y <= heading.Bottom)) {
							for (int col = nMaxCols - 1; col >= 0; col--) {
								C1DisplayColumn dc = m_columns[col];
								if (dc.Visible == false &&
									(dc.AllowSizing) &&
									((p.X - heading.Left) >= 3) && ((p.X - heading.Left) <= 6)) {
									PushCursor((Cursor)Frame._cursors[ImageResourcesEnum.ColSizeCursor]);
									_nResizeColIndex = col;
									return;
								}
							}
						}
					}
				}
			}

			if (m_recordSelectorVisible && nCols > 0) {
				for (int row = getTopRow(); row <= getBottomRow(); row++) {
					Rectangle rect = getRecordSelectorRect(row);
					if (getRowSizing() != RowSizingEnum.NoRows &&
						(p.X >= rect.Left && p.X <= rect.Right) && (Math.Abs(p.Y - rect.Bottom) < 3)) {
						PushCursor(Cursors.SizeNS);
						_nResizeRowIndex = row;
						return;
					} else if (m_allowRowSelect && rect.Contains(p)) {
						PushCursor(Cursors.Default);
						return;
					}
				}
			}
			_nResizeColIndex = _nResizeRowIndex = -1;
			PopCursor();
		}

		// Given a point p, determine if it is above a column heading
		internal int PointInColHeader(Point p) {
			// Column whose heading contains the point, or -1. The header check box corner is
			// excluded first, and fixed headings are tested before scrollable ones so they win
			// where they overlap.
			if (_bShowColHeaders) {
                if (m_owner.ShowHeaderCheckBox)
                {
                    Rectangle rectRowSel = getRecordSelectorRect(-1);
                    if (rectRowSel.Contains(p))
                    {
                        return -1;
                    }
                }
				//check fixed col header area
				for (int col = 0; col < m_fixedColIndices.Count; col++) {
					C1DisplayColumn dc = m_columns[col];
					if (dc != null && dc.Visible) {
						Rectangle rect = getColumnHeadingRect(col);
						if (rect.Contains(p)) {
							return col;
						}
					}
				}
				//check col header area
				for (int col = getLeftCol(); col <= getRightCol(); col++) {
					C1DisplayColumn dc = m_columns[col];
					if (dc != null && dc.Visible) {
						Rectangle rect = getColumnHeadingRect(col);
						if (rect.Contains(p)) {
							return col;
						}
					}
				}				
			}
			return -1;
		}

		internal int PointInColFooter(Point p) {
			// Column whose footer contains the point, or -1, with fixed footers tested first.
			if (_bShowColFooters) {
				//check fixed col footer area
				for (int col = 0; col < m_fixedColIndices.Count; col++) {
					C1DisplayColumn dc = m_columns[col];
					if (dc != null && dc.Visible) {
						Rectangle rect = getColumnFooterRect(col);
						if (rect.Contains(p)) {
							return col;
						}
					}
				}
				//check col footer area
				for (int col = getLeftCol(); col <= getRightCol(); col++) {
					C1DisplayColumn dc = m_columns[col];
					if (dc != null && dc.Visible) {
						Rectangle rect = getColumnFooterRect(col);
						if (rect.Contains(p)) {
							return col;
						}
					}
				}
			}
			return -1;
		}
        #endregion

        #region Column moving and selection

		protected virtual void beginMoveColumn(Point p, int col) {
			// Arms a possible column move on a heading click. Capture is taken, start and end are
			// both the clicked column, and a 3×3 pixel box around the point is kept. The drag
			// begins only once the pointer leaves that box.
			if (_bAllowColMove == false) {
				return;
			}
			SetCapture();
			_nColMoveStartIndex = _nColMoveEndIndex = col;
			_ptSizing = p;
			_resizeType = ResizeType.ColMove;

			_rectFUZZ = new Rectangle(p.X, p.Y, 1, 1);
			_rectFUZZ.Inflate(1, 1);
		}

		private void cellMouseDown(Point p, int row, int col) {
		}

		void ContinueSelection(Point p) {
			// PreSelecting turns into a range selection once the pointer leaves the click box over
			// a cell. If the SelectionChanging handler cancels the first extension, selecting
			// stops. While selecting, a pointer outside the client rect starts the auto-scroll
			// timer and a pointer inside stops it and extends the range to the cell under it.
			switch (_resizeType) {
				case ResizeType.PreSelecting:
					if (!_rectFUZZ.Contains(p)) {
						int row;
						int col;
						if (clickedCell(p, out row, out col)) {
							saveSelectionState();
							_resizeType = ResizeType.Selecting;
							m_owner.m_rangeSelectionHandler.extendSelection(this, row, col);
							if (maybeRestoreSelectionState()) {
								_resizeType = ResizeType.None;
							} else {
								SetCapture();
							}
                        }
					}
                    break;

				case ResizeType.Selecting:
					if (!ClientRect.Contains(p)) {
						_timerAutoScroll.Start();
					} else {
						_timerAutoScroll.Stop();
						int row;
						int col;
						if (clickedCell(p, out row, out col)) {
							saveSelectionState();
							m_owner.m_rangeSelectionHandler.extendSelection(this, row, col);
							maybeRestoreSelectionState();
						}
					}
					break;
			}
		}

		void stopSelection() {
			// Ends range selection: stops auto-scroll, releases capture and clears the state.
			_timerAutoScroll.Stop();
			ReleaseCapture();
			_resizeType = ResizeType.None;
		}

		protected virtual bool isLeftInsert(int col, Point p) {
			// The marker goes on a heading's left edge when the target lies left of the column
			// being moved, and on the right edge otherwise.
			return col < _nColMoveStartIndex;
		}

		protected virtual void drawColMoveIndicator(int col, Point p) {
			// The marker sits at the bottom corner of the target heading in screen coordinates. It
			// is created on the first call and dragged on later ones.
			bool left = isLeftInsert(col, p);
			Rectangle rect = getColumnHeadingRect(col);
			Point location;
			if (left) {
				location = new Point(rect.Left, rect.Bottom);
			} else {
				location = new Point(rect.Right, rect.Bottom);
			}
			location = PointToScreen(location);
			if (m_colMoveIndicator == null) {
				createInsertionBMP(rect.Height / 2, location);
				return;
			}
			m_colMoveIndicator.Drag(location);
		}

		protected virtual void displayInsertionPoint(int col, Point p) {
			// Cut-off columns and -1 are ignored as targets. Hovering over the column being moved
			// sets the end back to the start without a marker, so dropping there changes nothing.
			if (col >= 0 && !partialColumn(col)) {
				if (col == _nColMoveStartIndex) {
					_nColMoveEndIndex = col;
					return;
				}
				_nColMoveEndIndex = col;
				drawColMoveIndicator(col, p);
			}
		}

		internal void _hideMovingInfo() {
			m_dragCol.Hide();
			if (m_colMoveIndicator != null) {
				m_colMoveIndicator.Hide();
			}
		}

		private void scrollToLeftColumn(int col) {
			// Drag images are hidden while the view scrolls and repaints synchronously, so they
			// are not caught in the repaint, and the drag image is shown again afterwards.
			if (m_colMoveIndicator != null) {
				m_colMoveIndicator.Hide();
			}
			m_dragCol.Hide();
			SetLeftColumn(col);
			Invalidate();
			Update();
			m_dragCol.Show();
		}

		internal void StartAutoScroll(ResizeType resizeType) {
			// Records which operation CheckAutoScroll should continue, then starts the timer
			// unless the view has been disposed.
			_resizeType = resizeType;
			if (_timerAutoScroll != null) {
				_timerAutoScroll.Start();
			}
		}

		internal void StopAutoScroll() {
			if (_timerAutoScroll != null) {
				_timerAutoScroll.Stop();
			}
			_resizeType = ResizeType.None;
		}

        delegate void AutoScrollCallback();

		private void CheckAutoScroll()
		{
            m_scrollActive = true;
            Point p = Control.MousePosition;
            p = PointToClient(p);          
            switch (_resizeType)
            {
                case ResizeType.ColMoving:
                     int dir = 0;
					 // The direction comes from which side the pointer left. Right-to-left layout
					 // flips it, so leaving on the left scrolls toward later columns.
					 if ( p.X < m_clientRect.Left ) {
						dir =  m_owner.RightToLeft == RightToLeft.Yes ? 1 : -1;
					 } else if ( p.X > m_clientRect.Right ) {
						dir = m_owner.RightToLeft == RightToLeft.Yes ? -1 : 1;
					}
                    if (dir == -1) {
                        int col = getLeftCol();
                        // Scrolls left by one column only when the left column is cut off or is
                        // not the first visible one, then redraws and puts the drop marker on the
                        // new left column. The timer restarts even when there was nothing to
                        // scroll.
                        if (partialColumn(col) || col != NextVisibleCol(0))
                        {
                            _hideMovingInfo();
                            ScrollEventArgs scrollEvent = new ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
                            ScrollHorizontal(scrollEvent);
                            Invalidate();
                            Update();
                            displayInsertionPoint(getLeftCol(), p);
                            m_dragCol.Show();                            
                        }
                        _timerAutoScroll.Start();
                    }
                    else if (dir == 1)
                    {
                        int col = getRightCol();
                        if (partialColumn(col) || col != PrevVisibleCol(MaxCols - 1))
                        {
                            _hideMovingInfo();
                            ScrollEventArgs scrollEvent = new ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
                            ScrollHorizontal(scrollEvent);
                            Invalidate();
                            Update();
                            displayInsertionPoint(getRightCol(), p);
                            m_dragCol.Show();
                        }
                        _timerAutoScroll.Start();
                    }
                    break;
                case ResizeType.Selecting:
					// During range selection the view steps one column or row toward the pointer
					// and extends the selection to the newly exposed edge column or row. Each
					// extension is wrapped so SelectionChanging can cancel it. Both axes can step
					// in the same tick.
					if (p.X < m_clientRect.Left) {
						ScrollEventArgs scrollEvent = new ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
						ScrollHorizontal(scrollEvent);
						saveSelectionState();
						m_owner.m_rangeSelectionHandler.extendColSelection(this, getLeftCol());
						maybeRestoreSelectionState();
						_timerAutoScroll.Start();
					} else if (p.X > m_clientRect.Right) {
						ScrollEventArgs scrollEvent = new ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
						ScrollHorizontal(scrollEvent);
						saveSelectionState();
						m_owner.m_rangeSelectionHandler.extendColSelection(this, getRightCol());
						maybeRestoreSelectionState();
						_timerAutoScroll.Start();
					}
					if (p.Y < m_clientRect.Top) {                        
						ScrollEventArgs scrollEvent = new ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
						ScrollVertical(scrollEvent);
						saveSelectionState();
						m_owner.m_rangeSelectionHandler.extendRowSelection(this, getTopRow());
						maybeRestoreSelectionState();
						_timerAutoScroll.Start();
					} else if (p.Y > m_clientRect.Bottom) {
						ScrollEventArgs scrollEvent = new ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
						ScrollVertical(scrollEvent);
						saveSelectionState();
						m_owner.m_rangeSelectionHandler.extendRowSelection(this, getBottomRow());
						maybeRestoreSelectionState();
						_timerAutoScroll.Start();
					}
					break;
				case ResizeType.DropDownScroll: //scroll combo line by line
					// Drop-down scrolling moves one row toward the pointer without extending any
					// selection. The save and restore pair still gives SelectionChanging handlers
					// a chance to react.
					if (p.Y < m_clientRect.Top) 
					{                        
						ScrollEventArgs scrollEvent = new ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
						ScrollVertical(scrollEvent);
						saveSelectionState();
						maybeRestoreSelectionState();
						_timerAutoScroll.Start();
					} 
					else if (p.Y > m_clientRect.Bottom) 
					{
						ScrollEventArgs scrollEvent = new ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
						ScrollVertical(scrollEvent);
						saveSelectionState();
						maybeRestoreSelectionState();
						_timerAutoScroll.Start();
					}
					break;
            }
            m_scrollActive = false;
		}

		private void m_timerAutoScroll_Elapsed(object sender, ElapsedEventArgs e)
		{
            if (_timerAutoScroll == null)
            {
                return;
            }
			_timerAutoScroll.Stop();
			if (!m_owner.Visible) {
				return;
			}
            if (m_owner.InvokeRequired)
            {
                AutoScrollCallback cb = new AutoScrollCallback(CheckAutoScroll);
                m_owner.Invoke(cb, null);
                return;
            }
			CheckAutoScroll();			
		}

		private void ExtendSelection(Point p)
		{
			int row, col;
			if (clickedCell(p, out row, out col)) {
				saveSelectionState();
				m_owner.m_rangeSelectionHandler.extendSelection(this, row, col);
				maybeRestoreSelectionState();
			}
		}

        internal bool needsAutoScroll(Point p) {
            // Only horizontal exits count, because column moving scrolls sideways only.
            return p.X < m_clientRect.Left || p.X > m_clientRect.Right;
        }

		protected virtual bool continueMoveColumn(Point p) {
			// The armed ColMove state becomes ColMoving once the pointer leaves the click box. The
			// heading is drawn into a bitmap used as the drag image, and it returns true only on
			// that switch. With a single visible column the No cursor is shown, and endMoveColumn
			// cancels the drop when it sees that cursor. While moving, the drag image follows the
			// pointer, and leaving the sides starts auto-scroll while staying inside moves the
			// drop marker to the column under the pointer.
			bool retval = false;
			switch (_resizeType) {
				case ResizeType.ColMove:
					if (!(_rectFUZZ.Contains(p))) {
						_resizeType = ResizeType.ColMoving;
						_ptSizing = p;
						Rectangle rect = getColumnHeadingRect(_nColMoveStartIndex);
						Bitmap bmp = new Bitmap(rect.Width, rect.Height);
						Graphics g = Graphics.FromImage(bmp);
						C1DisplayColumn dc = m_columns[_nColMoveStartIndex];
						dc.HeadingStyle.Draw(g, new Rectangle(0, 0, rect.Width, rect.Height),
							dc.m_dataCol.Caption); // draw col head
						m_dragCol = new DragImage(bmp, PointToScreen(p));

						if (VisibleCols == 1) {
							PushCursor(Cursors.No);
						} else {
							PushCursor((Cursor)Frame._cursors[ImageResourcesEnum.ColMovingCursor]);
						}
						SetCapture();
						retval = true;
					}
					break;
				case ResizeType.ColMoving:
					if (m_scrollActive == true) {
						return false;
					}
					m_dragCol.Drag(PointToScreen(p));
					int col = -1;
					if (needsAutoScroll(p)) {
						_timerAutoScroll.Start();
					} else {
						_timerAutoScroll.Stop();
						col = pointInColWidth(p);
						_hideMovingInfo();
						displayInsertionPoint(col, p);
						m_dragCol.Show();
					}
					break;
			}
			return retval;
		}

		void stopMoveColumn(Point p) {
			// Ends the drag visuals: the timer stops, capture is released, the drag image ends at
			// the drop point and the marker is removed.
			_timerAutoScroll.Stop();
			ReleaseCapture();
			m_dragCol.EndDrag(PointToScreen(p));
			if (m_colMoveIndicator != null) {
				m_colMoveIndicator.EndDrag();
				m_colMoveIndicator = null;
			}
			_resizeType = ResizeType.None;
		}

		protected virtual void endMoveColumn(Point p) {

			stopMoveColumn(p);

			if (m_owner.Cursor == Cursors.No) {
				return;
			}

			if (_nColMoveStartIndex != _nColMoveEndIndex) {
				if (m_fixedColIndices.Count > 0) {
					//can not move fixed column to scolling column
					if (_nColMoveStartIndex < m_fixedColIndices.Count &&
						_nColMoveEndIndex >= m_fixedColIndices.Count) {
						return;
					}
					//can not move scrolling column to fixed column
					if (_nColMoveStartIndex >= m_fixedColIndices.Count &&
						_nColMoveEndIndex < m_fixedColIndices.Count) {
						return;
					}
				}
				_colMoving = true;
				ColMoveEventArgs ev = new ColMoveEventArgs(_nColMoveStartIndex, _nColMoveEndIndex);
				m_owner.NotifyColMove(ev);
				if (ev.Cancel == false) {
					int leftCol = getLeftCol();
					bool refireLeftChange = false;
					// If the left column was the source or the target, the left column is
					// different after the move, so LeftColChange is raised again when no fixed
					// columns exist.
					if (leftCol == _nColMoveStartIndex || leftCol == _nColMoveEndIndex) {
						if (m_fixedColIndices.Count == 0) {
							refireLeftChange = true;
						}
					}
					C1DisplayColumn dc = m_columns[_nColMoveStartIndex];
					m_columns.RemoveAt(_nColMoveStartIndex);
					m_columns.Insert(_nColMoveEndIndex, dc);
					computeColumnPositions();
					Invalidate();
					if (refireLeftChange) {
						m_owner.NotifyLeftColChange(new SplitEventArgs(m_owner.m_splits.IndexOf(this)));
					}
				}
				_colMoving = true;
		    }
		}

		internal bool _endHeaderPressed() {
			// Releases a pressed heading or footer button and repaints it so the pressed look
			// clears. Returns whether a button was pressed.
			if (m_buttonPressed != HeaderButtonEnum.None) {
				switch (m_buttonPressed) {
					case HeaderButtonEnum.Header:
						invalidateColHeader(m_colClicked);
						break;
					case HeaderButtonEnum.Footer:
						invalidateColFooter(m_colClicked);
						break;
				}
				m_buttonPressed = HeaderButtonEnum.None;
				ReleaseCapture();
				m_colClicked = -1;
				return true;
			}
			return false;
		}

		internal void AutoSizeCol(C1DisplayColumn dc) {
			// Sets the column's width to its widest content: the caption measured with the heading
			// style when headings show, and each row's display text measured with the column
			// style. The add-new placeholder row is left out. The view is then re-laid out and the
			// fixed width refreshed.
			int rows = MaxRows;
			if (AllowAddNew) {
				--rows;
			}
						
			Graphics g = m_owner.CreateGraphics();
			Style style = getColumnHeaderStyle(dc);
			int size = 0;
			if (_bShowColHeaders) {
				size = style.computeWidth(g, dc.m_dataCol.Caption);
			}
			for (int i = 0; i < rows; i++) {
				string val = getData(i, dc);
				int colWidth = dc.Style.computeWidth(g, val);
				if (colWidth > size) {
					size = colWidth;
				}
			}
			g.Dispose();

			dc.Width = size;

			OnSize();
			Invalidate(ClientRect);
            if (m_fixedColIndices.Count > 0)
            {
                GetFixedTotalWidth();
            }
		}

		protected internal virtual void displayCollectionClearedComplete(C1DisplayColumnCollection c) {			
			// Called after the display column collection has been cleared, so the view is re-laid
			// out and repainted with no columns.
			LayoutColumns();
			Invalidate();
		}

		protected virtual bool canEdit() {
			// Editing needs visible columns and rows, an unlocked view, an unlocked current column
			// and an owner that allows updates. Any missing condition gives false.
			if (VisibleCols == 0 || MaxRows == 0) {
				return false;
			}
			if (m_locked) {
				return false;
			}
			if (m_columns[m_currentColumn].Locked) {
				return false;
			}
			if (m_owner.m_allowUpdate) {
				return true;
			}
			return false;
		}
        #endregion

        #region Keyboard navigation

		internal bool handleKeySelection(int row, int col) {
			// In MultiExtended mode with Shift held, the range selection grows from the current
			// cell to the target. An empty range is first anchored at the current cell, and the
			// change can be cancelled. Otherwise every selection is cleared and false is returned.
			Keys modifiers = Control.ModifierKeys;
			if (m_owner.m_selectionMode == SelectionModeEnum.MultiExtended 
				&& (modifiers & Keys.Shift) != 0) {
				saveSelectionState();
				if (m_owner.m_rangeSelectionHandler.isEmpty) {
					m_owner.m_rangeSelectionHandler.extendSelection(this, m_currentRow, m_currentColumn);
				}
				m_owner.m_rangeSelectionHandler.extendSelection(this, row, col);
				maybeRestoreSelectionState();
				return true;
			}
			_deselectAll();
			return false;
		}

		internal virtual void keyDown() {
			// Keys work in two phases. eval=true only records the destination split, row and
			// column in m_destProps, so BeforeRowColChange handlers can inspect it. If none
			// cancels, eval=false performs the move. The other key handlers below follow the same
			// pattern.
			m_owner.m_destProps.Reset();
			if (keyDown(true)) {
				System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(ev);
				if (ev.Cancel) {
					return;
				}
				keyDown(false);
			}
		}

		internal virtual bool keyDown(bool eval) {
			// Moves down one row. If the new row is cut off at the bottom or lies below it, the
			// view first scrolls down by one row, and then selection and the current row are
			// updated.
			bool retval = false;
			if (m_currentRow < (MaxRows - 1)) {
				int row = m_currentRow + 1;
				if (eval) {
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), row, m_currentColumn);
				} else {
					if (row == getBottomRow() && partialRow(row)) {
						SetTopRow(getTopRow() + 1);
					}
                    else
					if (row > getBottomRow()) {
						SetTopRow(getTopRow() + 1);
					}
					handleKeySelection(row, m_currentColumn);
					SetCurrentRow(row);
				}
				retval = true;
			}
			return retval;
		}

		protected virtual void keyUp() {
			m_owner.m_destProps.Reset();
			if (keyUp(true)) {
				System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(ev);
				if (ev.Cancel) {
					return;
				}
				keyUp(false);
			}
		}

		protected virtual bool keyUp(bool eval) {
			// Moves up one row. SetCurrentRow scrolls it into view when needed.
			bool retval = false;
			if (m_currentRow > 0) {
				if (eval) {
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), m_currentRow - 1, m_currentColumn);
				} else {
					handleKeySelection(m_currentRow - 1, m_currentColumn);
					SetCurrentRow(m_currentRow - 1);
				}
				retval = true;
			}
			return retval;
		}

		protected virtual void keyLeft() {
			m_owner.m_destProps.Reset();
			if (keyLeft('\0', true)) {
				System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(ev);
				if (ev.Cancel) {
					return;
				}
				keyLeft('\0', false);
			}
		}

		protected virtual bool keyLeft(char key, bool eval) {
			// Moves to the previous visible column. From the first column it goes to the previous
			// split's last visible column. If there is no previous split, with wrapping enabled
			// and the current row past 0, it goes to the last split's last column on the row
			// above. Tab moves leave the selection alone.
			int prev = PrevVisibleCol(m_currentColumn - 1);
			if (prev < 0) {
				if (eval) {
					m_owner.m_destProps.Row = m_currentRow;
				}
				View view = m_owner.m_views.tabPrevSplit(this);
				if (view == null) {
					if (m_owner.m_wrapCellPointer == false || m_currentRow == 0) {
						return false;
					}
				}
				if (view == null) {
					view = m_owner.m_views.tabLastSplit();
					if (view == null) {
						return false;
					}
					if (eval) {
						m_owner.m_destProps.Row = m_currentRow - 1;
					} else {
						m_owner.SetCurrentRow(m_currentRow - 1);
					}
				}
				if (view != null) {
					if (eval) {
						m_owner.m_destProps.Split = m_owner.m_splits.IndexOf(view);
						m_owner.m_destProps.Col = view.PrevVisibleCol(view.MaxCols - 1);
					} else {
						m_owner.m_views.SetCurrentView(view);
						invalidateCurrentCell();
						view.setCurrentColumn(view.PrevVisibleCol(view.MaxCols - 1));
						view.invalidateCurrentCell();
					}
					return true;
				}
			}
			if (prev >= 0) {
				if (eval) {
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), m_currentRow, prev);
				} else {
					if (key != '\t') {
						handleKeySelection(m_currentRow, prev);
					}
					setCurrentColumn(prev);
				}
				return true;
			}
			return false;
		}

		protected virtual void keyRight() {
			m_owner.m_destProps.Reset();
			if (keyRight(true)) {
				System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(ev);
				if (ev.Cancel) {
					return;
				}
				keyRight(false);
			}
		}

		protected virtual bool keyRight(bool eval) {
			// Moves to the next visible column. A target beyond the right column first scrolls one
			// column, in the apply phase only. Past the last column the move goes to the next
			// split's first column, or with wrapping to the first split on the next row, unless
			// this is the last row.
			int next = NextVisibleCol(m_currentColumn + 1);
			if (next > getRightCol()) {
				if (!eval) {
					if (getRightCol() == PrevVisibleCol(MaxCols - 1)) {
						adjustRightCol(getRightCol());
					} else {
						SetLeftColumn(NextVisibleCol(getLeftCol() + 1));
					}
				}
			} else if (next < 0) {
				if (eval) {
					m_owner.m_destProps.Row = m_currentRow;
				}
				View view = m_owner.m_views.tabNextSplit(this);
				if (view == null) {
					if (m_owner.m_wrapCellPointer == false || m_currentRow == MaxRows - 1) {
						return false;
					}
				}
				if (view == null) {
					view = m_owner.m_views.tabFirstSplit();
					if (view == null) {
						return false;
					}
					if (eval) {
						m_owner.m_destProps.Row = m_currentRow + 1;
					} else {
						m_owner.SetCurrentRow(m_currentRow + 1);
					}
				}
				if (view != null) {
					if (eval) {
						m_owner.m_destProps.Split = m_owner.m_splits.IndexOf(view);
						m_owner.m_destProps.Col = view.NextVisibleCol(0);
					} else {
						m_owner.m_views.SetCurrentView(view);
						invalidateCurrentCell();
						view.setCurrentColumn(view.NextVisibleCol(0));
						view.invalidateCurrentCell();
					}
					return true;
				}
			}
			if (next >= 0) {
				if (eval) {
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), m_currentRow, next);
				} else {
					handleKeySelection(m_currentRow, next);
					setCurrentColumn(next);
				}
				return true;
			}
			return false;
		}

		protected virtual void keyPgDown() {
			m_owner.m_destProps.Reset();
			if (keyPgDown(true)) {
				System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(ev);
                if (ev.Cancel) {
                    return;
                }
				keyPgDown(false);
			}
		}

		protected virtual bool keyPgDown(bool eval) {
			// Page Down targets the lowest fully visible row. When the current row is already
			// there, for example when a page holds one row, the view scrolls to make it the top
			// and the new bottom is used.
			if (m_currentRow < MaxRows - 1) {
				int newRow = getBottomRow();
				if (partialRow(newRow)) {
					newRow--;
				}
				if (m_currentRow == newRow) { // Page size == 1.
					SetTopRow(newRow);
					newRow = getBottomRow();
					if (partialRow(newRow)) {
						newRow--;
					}
				}
				if (eval) {
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), newRow, m_currentColumn);
				} else {
					handleKeySelection(newRow, m_currentColumn);
					SetCurrentRow(newRow);
				}
				return true;
			}
			return false;
		}

		protected virtual void keyPgUp() {
			m_owner.m_destProps.Reset();
			if (keyPgUp(true)) {
				System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(ev);
				if (ev.Cancel) {
					return;
				}
				keyPgUp(false);
			}
		}

		protected virtual bool keyPgUp(bool eval) {
			// Page Up targets the top row. When the current row is already the top, that row is
			// aligned to the bottom to go back a page. If the new top row is cut off and is not
			// row 0, the view moves down one row so the target is fully visible.
			if (m_currentRow > 0) {
				int newRow = getTopRow();
				if (m_currentRow == newRow) {
					// go back one page
					adjustBottomRow(newRow);
					newRow = getTopRow();
					if (partialRow(newRow) && newRow != 0) {
						SetTopRow(++newRow);
					}
				}
				if (eval) {
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), newRow, m_currentColumn);
				} else {
					handleKeySelection(newRow, m_currentColumn);
					SetCurrentRow(newRow);
				}
				return true;
			}
			return false;
		}

		protected virtual void keyHome() {
			m_owner.m_destProps.Reset();
			if (keyHome(true)) {
				System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(ev);
				if (ev.Cancel) {
					return;
				}
				keyHome(false);
			}
		}

		protected virtual bool keyHome(bool eval) {
			// Home goes to the first visible column and End to the last. Both return false when
			// already there, so no change event is raised.
			int newcol = NextVisibleCol(0);
			if (newcol != m_currentColumn) {
				if (eval) {
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), m_currentRow, newcol);
				} else {
					setCurrentColumn(newcol);
				}
				return true;
			}
			return false;
		}

		protected virtual void keyEnd() {
			m_owner.m_destProps.Reset();
			if (keyEnd(true)) {
				System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(ev);
				if (ev.Cancel) {
					return;
				}
				keyEnd(false);
			}
		}

		protected virtual bool keyEnd(bool eval) {
			int newcol = PrevVisibleCol(MaxCols - 1);
			if (newcol != m_currentColumn) {
				if (eval) {
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), m_currentRow, newcol);
				} else {
					setCurrentColumn(newcol);
				}
				return true;
			}
			return false;
		}
        #endregion

        #region Columns and rows

		internal C1DisplayColumn createDisplayColumn(C1DataColumn datcol) {
			return new C1DisplayColumn(this, datcol);
		}

		internal virtual void InitializeColumns(C1DataColumnCollection gridCols) {
			// Rebuilds the display columns from the data columns, keeping one visible column for
			// each top-level data column and skipping nested levels. Old display columns are
			// disposed. m_initializing makes OnSize return early during the rebuild. The
			// horizontal offset, column caches and current column are reset.
			m_initializing = true;
			foreach (C1DisplayColumn dc in m_columns) {
				dc.Dispose();
			}
			m_columns.Clear();
			if (gridCols != null) {
				for (int col = 0; col < gridCols.Count; col++) {
					C1DataColumn datcol = gridCols[col];
					if (datcol.Level == 0) {
						C1DisplayColumn c = createDisplayColumn(datcol);
						c.Visible = true;
						m_columns.Add(c);
					}
				}
			}
			m_colOffset = 0;
			m_leftColumn = m_rightColumn = -1;
			m_currentColumn = 0;
			m_initializing = false;
		}

        internal void AddRow(int newrow) {
			// Inserts a geometry entry for a new row and re-lays out. When this is the first row
			// and a selection already exists, every view's current row goes to 0 and the owner
			// raises Change.
			ViewRow r = new ViewRow();
			m_rows.Insert(newrow, r);
			if (m_rows.Count == 1) {
				if (m_owner.m_selRows.Count > 0) {
					m_owner.m_views.SetCurrentRowIndex(0);
					m_owner.NotifyChange(EventArgs.Empty);
				}
			}
			OnSize();
			Invalidate();
		}

        internal void RemoveRow(int row) {
			// Removes a row's geometry entry when it exists, and removing the last one resets the
			// top row cache. After relayout, a view that is scrolled down and now shows the last
			// row is aligned so no blank space is left below the data.
			int rcount = m_rows.Count;
			if (row < rcount) {
				m_rows.RemoveAt(row);
				if (rcount == 1) {
					m_topRow = -1;
				}
			}

			OnSize();

			// adjust top row, this view is serving as the
			// controller and the view's bottom row
			// is the max row.
			if (getTopRow() != 0 && getBottomRow() == MaxRows - 1) {
				adjustBottomRow();
			}

			Invalidate();
		}

        internal virtual void InitializeRows(int nRows) {
			// Rebuilds one geometry entry per row, plus a placeholder for the add-new row when
			// adding is allowed. A count of 0 or less keeps the cleared existing list. The scroll
			// offset and row caches are reset, and the current row becomes -1.
			if (m_rows != null) {
				m_rows.Clear();
			}

			if (nRows > 0) {
				m_rows = new ViewRowList();

				for (int i = 0; i < nRows; i++) {
					ViewRow vr = new ViewRow();
					m_rows.Add(vr);
				}
			}

			if (AllowAddNew) {
				ViewRow vr = new ViewRow();
				m_rows.Add(vr);
			}

			m_rowOffset = 0;
			m_topRow = m_bottomRow = -1;
			m_currentRow = -1;
		}

		protected virtual string getEditData(int row, C1DisplayColumn dc) {
			// Edit text defaults to the display text. Subclasses can override it to supply a
			// different text for the editor.
			return getData(row, dc);
		}

		internal virtual string getData(int row, C1DisplayColumn dc) {
			return m_owner.GetDisplayData(row, dc.m_dataCol);
		}
		
		internal virtual string getData(int[] rows, C1DisplayColumn dc) {
			return m_owner.GetDisplayData(rows, dc.m_dataCol);
		}

		internal virtual bool setData(int row, C1DisplayColumn dc, string val) {
			// Passes only the column and value to the owner's SetData. The row argument is not
			// forwarded.
			return m_owner.SetData(dc.m_dataCol, val);
		}

		internal virtual bool setData(int[] rows, C1DisplayColumn dc, string val) {
			return m_owner.SetData(rows, dc.m_dataCol, val);
		}

        /// <summary>
        /// Refreshes a column's heading and cells.
        /// </summary>
		internal void RefreshCol(C1DataColumn dc) {
			// The collection's IndexOf takes the data column and returns -1 when this view does
			// not show it.
			int col = m_columns.IndexOf(dc);
			if (col < 0) {
				return;
			}
			invalidateColHeader(col);
			InvalidateColumn(col);
		}

        /// <summary>
        /// Refreshes a rows's cells
        /// </summary>
		internal void RefreshRow(int row) {
			// Repaints the row's visible scrollable and fixed cells and its selector, but only
			// while the row is in the visible range.
			if (row >= getTopRow() && row <= getBottomRow()) {
				for (int col = getLeftCol(); col <= getRightCol(); col++) {
					C1DisplayColumn dc = m_columns[col];
					if (dc != null && dc.Visible) {
						Rectangle rect = getCellRect(row, col);
						Invalidate(rect);
					}
				}
				for (int col = 0; col < m_fixedColIndices.Count; col++) {
					C1DisplayColumn dc = m_columns[col];
					if (dc != null && dc.Visible) {
						Rectangle rect = getCellRect(row, col);
						Invalidate(rect);
					}
				}

				// row selector
				RefreshRecordSelector(row);
			}
		}

		internal void dirtyRecordSelector(int row) {
			// Alias for RefreshRecordSelector.
			RefreshRecordSelector(row);
		}

        /// <summary>
        /// Refreshes a row's record selector
        /// </summary>
		internal void RefreshRecordSelector(int row) {
			// The heading corner (-1) can be refreshed at any time, while data row selectors are
			// refreshed only while the row is on screen.
			if (m_recordSelectorVisible) {
				if (row == -1 || (row >= getTopRow() && row <= getBottomRow())) {
					Rectangle rect = getRecordSelectorRect(row);
					Invalidate(rect);
				}
			}
		}

        /// <summary>
        /// Refreshes the current cell.
        /// </summary>
		internal void RefreshCell() {
			InvalidateCell(m_currentRow, m_currentColumn);
		}

        /// <summary>
        /// Refreshes the current row for the supplied column.
        /// </summary>
		internal void RefreshCell(C1DataColumn dc) {
			RefreshCell(m_currentRow, dc);
		}

        /// <summary>
        /// Refreshes the supplied row of the supplied column.
        /// </summary>
		internal void RefreshCell(int row, C1DataColumn dc) {
			// Repaints the cell only when both the row and the column are on screen, counting
			// fixed columns as on screen.
			if (row >= getTopRow() && row <= getBottomRow()) {
				int col = m_columns.IndexOf(dc);
				if ((col >= getLeftCol() && col <= getRightCol()) ||
					col < m_fixedColIndices.Count) {
					InvalidateCell(row, col);
				}
			}
		}
        #endregion

        #region Sizing

		protected virtual void computeRectAreas() {
			// Starts every band from the client rect, takes the caption band off the top, and with
			// left-to-right layout moves the data area right past the selector strip. With
			// right-to-left layout the data area instead starts past a visible vertical bar and
			// loses one pixel of width.
			m_dataRect = m_headerRect = m_clientRect;

			if (_strCaption.Length != 0) {
				m_dataRect.Y += _nCaptionHeight;
				m_dataRect.Height -= _nCaptionHeight;
			}

			if (m_owner.RightToLeft == RightToLeft.No)
			{
				m_dataRect.X += StatusWidth;
				m_dataRect.Width -= StatusWidth;
			}
			else
			{
				m_dataRect.X += m_vertSB.Visibility ? m_vertSB.Width : 0;
				m_dataRect.Width-= 1;
			}
		}

		protected virtual void computeColHeaderArea() {
			// The header band takes the data area's horizontal extent. When headings show, the
			// data area moves down by their height.
			m_headerRect = m_dataRect;

			if (_bShowColHeaders) {
				m_headerRect.Height = _nColHeaderHeight;
				m_dataRect.Y += _nColHeaderHeight;
				m_dataRect.Height -= _nColHeaderHeight;
			}
		}

		protected virtual void computeColFooterArea() {
			// The footer band sits at the bottom of the data area and is one pixel taller than the
			// footer height. A data bottom of 300 and a footer height of 20 put the footer at 280
			// with height 21, and the data area loses 20.
			m_footerRect = m_dataRect;

			if (_bShowColFooters) {
				m_footerRect.Height = _nColFooterHeight + 1;
				m_footerRect.Y = m_dataRect.Bottom - _nColFooterHeight;

				m_dataRect.Height = m_dataRect.Height - (m_footerRect.Height - 1);
			}
		}

		internal void adjustForScrollBars() {
            // Takes the space of visible bars out of the data area. The null checks allow calls
            // before the bars exist.
            if (m_vertSB != null && m_vertSB.Visibility) {
				m_dataRect.Width -= m_vertSB.Width;
			}
            if (m_horzSB != null && m_horzSB.Visibility) {
				m_dataRect.Height -= m_horzSB.Height;
			}
		}

		internal virtual void LayoutColumns() {
			// Hook for column layout changes, which here means a full OnSize.
			OnSize();
		}

		internal void ComputerLayout() {
			// The order matters: the scroll bars are taken out before the footer is placed, so the
			// footer sits above a horizontal bar instead of under it.
			computeRectAreas();
			computeColHeaderArea();
			adjustForScrollBars();
			computeColFooterArea();
		}

		internal virtual void AdjustForScrollBars() {
			// Overridable version of the bar adjustment. It assumes both bars exist.
			if (m_vertSB.Visibility) {
				m_dataRect.Width -= m_vertSB.Width;
			}
			if (m_horzSB.Visibility) {
				m_dataRect.Height -= m_horzSB.Height;
			}
		}

		internal virtual void OnSize() {
            // Full relayout. It returns early without an owner, with an empty client rect, while
            // columns are being rebuilt, or when a layout pass is already running. Otherwise it
            // computes the bands and positions, pulls the rows back into view when content is
            // shorter than the offset or the view, aligns the bottom when scrolled past the end,
            // closes a gap right of the last column, refreshes the scroll bars and clears the
            // cached visible range.
            if (m_owner == null)
            {
                return;
            }

			// do not process sizing if no client area
            if (m_clientRect.Height == 0 || m_clientRect.Width == 0)
            {
				return;
			}

			if (m_initializing) {
				return;
			}

			// prevent reentrancy
			if (m_onsizing) {
				return;
			}
			m_onsizing = true;

			ComputerLayout();

			computeColumnPositions();			
			computeRowPositions();

			setHorizontalOffset(m_colOffset);
			// Content shorter than the current offset or the view would show blank space, so the
			// cached top row is applied again to pull rows back down.
			if (m_rowTotalHeight < m_rowOffset || m_rowTotalHeight < m_dataRect.Height) {
				if (m_topRow != -1) {
					SetTopRow(m_topRow);
				}
			}
            // If the bar's page now reaches past the content, the last row is aligned to the
            // bottom edge.
            if (m_vertSB != null && m_vertSB.Visible && m_rowTotalHeight <= (m_vertSB.Value + (m_vertSB.LargeChange - 1)))
            {
				adjustBottomRow();
			}

			if (getRightColOffset(getRightCol()) < 0) {
				adjustRightCol(getRightCol());
			}

			DisplayScrollBars();

			// reset cached rowcol values
			m_bottomRow = m_topRow = -1;
			m_rightColumn = -1;
			if (_springMode) {
				m_leftColumn = -1;
			}
			m_onsizing = false;
		}

		internal bool _pointInSplitCaption(Point p) {
			// The split caption band is the top _nCaptionHeight pixels of the client rect and
			// exists only while the caption has text.
			if (_strCaption.Length > 0) {
				Rectangle r = m_clientRect;
				r.Height = _nCaptionHeight;
				if (r.Contains(p)) {
					return true;
				}
			}
			return false;
		}
        #endregion

        #region ShowCellTips
        internal void ShowCellTips(Point p)
		{
			// These sentinels differ from getRecordSelectorRect, which uses -1 for the heading
			// band and -2 for the footer, so the values must not be mixed between the two.
			const int headerRow = -2;
			const int footerRow = -3;
			int row = -1, col = -1, fortip_col = -1, fortip_row = -1;
			bool found = false, checkstyle = false;
			bool singlestyle = true;

			Rectangle RecSelRect = Rectangle.Empty;
			Rectangle captionRect = Rectangle.Empty;
			if (_bShowColHeaders && m_recordSelectorVisible)
			{			
				RecSelRect = m_headerRect;
				RecSelRect.Height = _nColHeaderHeight;
				Rectangle rect = ClientRect;
				RecSelRect.X = rect.Left;
				RecSelRect.Width = StatusWidth;
			}

			if (m_owner._caption.Length > 0)
			{
				captionRect = m_owner.ClientRectangle;
				captionRect.Height = m_owner.m_CaptionHeight;
			}
			
			// Captions and the top-left corner get a tip without cell text or cell style, since
			// singlestyle is cleared.
			if (_pointInSplitCaption(p))
			{
                found = true;
                singlestyle = false;
			}
			else if (RecSelRect.Contains(p) || captionRect.Contains(p))
		    {
                found = true;
                singlestyle = false;
            }
            else if ((col = PointInColHeader(p)) >= 0)
            {
				// A pointer on a split size box inside the heading band gets no tip.
				if (PointAt(p.X, p.Y) == PointAtEnum.AtSplitSizeBox)
                {
					return;
				}

				row = headerRow;
				found = checkstyle = true;
				fortip_col = col;
				fortip_row = getTopRow();
            }
            else if ((col = PointInColFooter(p)) >= 0)
            {
				row = footerRow;
				found = checkstyle = true;
				fortip_col = col;
				fortip_row = getBottomRow();                
            }
			else if (clickedCell(p, out row, out col)) {
				fortip_row = row;
				fortip_col = col;
				found = checkstyle = true;
			}
			else if (clickedRowSelector(p, out row)) {
				found = true;
				fortip_row = row;
				fortip_col = getLeftCol();
				col = -1;
			}
			else {
				row = col = -1;
				singlestyle = false;
				found = false;
			}

			if (found) {
				int index = m_owner.m_splits.IndexOf(this);
				string bodyText = string.Empty;
				if (checkstyle)
                {
                    if (row == headerRow)
                    {
						bodyText = m_columns[col].m_dataCol.Caption;				
					}
					else if (row == footerRow)
					{						
						bodyText = m_columns[col].m_dataCol.FooterText;
				 	}
					else
					{
						bodyText = getData(row, m_columns[col]);
					}
				}

				// The tip starts from the heading, footer or cell style when one applies, and then
				// takes the system tooltip colors.
				Style style = m_styleNormal.Clone();

				int rowsCount = m_rows.Count;
                if (singlestyle)
                {
                    if (row == headerRow)
					{
						style = m_columns[fortip_col].HeadingStyle.Clone();
					}
					else if (row == footerRow)
					{
						style = m_columns[fortip_col].FooterStyle.Clone();
					}
					else if (fortip_row < rowsCount && rowsCount > 0)
					{
						style = getSellaRex(fortip_row, m_columns[fortip_col]).Clone();
					}
				}

				style.ForeColor = SystemColors.InfoText;
				style.BackColor = SystemColors.Info;

				Rectangle cellArea = Rectangle.Empty;
                // Heading and footer areas move down 1 pixel, and data cells move up and left 1
                // pixel, so an anchored tip lines up with the visible cell edge.
                if (row == headerRow)
                {
					cellArea = getColumnHeadingRect(col);
					cellArea.Offset(0, 1);
				}
                else if (row == footerRow)
                {
					cellArea = getColumnFooterRect(col);
					cellArea.Offset(0, 1);
				}
				else if (row >= 0 && col >= 0)
				{
					cellArea = getCellRect(row, col);
					cellArea.Offset(-1, -1);
				}
				bool exact = false;

				Rectangle origArea = cellArea;
				if (!cellArea.IsEmpty)
				{
					Graphics g = m_owner.CreateGraphics();

				    Rectangle workArea = SystemInformation.WorkingArea;
				    SizeF extent = style.GetTextSize(g, bodyText, workArea.Size);

					// Two pixels of slack are added to the measured width. exact is true only when
					// the padded text fits inside the cell both ways, so handlers can skip tips
					// for text that is already fully shown.
					extent.Width += 2;

					Size size = Size.Ceiling(extent);
					if (size.Height <= cellArea.Size.Height) {
						if (size.Width <= cellArea.Size.Width) {
							exact = true;
						}
					}
					g.Dispose();

					// With a cell tip width set to anything but -1, the area is sized to the
					// measured text instead of the cell.
					if (m_owner.m_cellTipWidth != -1) {
						cellArea.Size = size;
					}
				}

				FetchCellTipsEventArgs ev = new FetchCellTipsEventArgs(index, col, row,
					bodyText, exact, style);
				m_owner.NotifyFetchCellTips(ev);

				if (ev.CellTip.Length > 0) {
					CellTip ct = m_owner.m_cellToolTip;

					if (m_owner.m_cellTipWidth > 0) {
						cellArea.Width = m_owner.m_cellTipWidth;
					}
					int cTipWidth = cellArea.Width;

					// Anchored tips start at the cell's top-left, or at its right edge with
					// right-to-left layout. Floating tips go below the cursor by three quarters of
					// its height, so a 32-pixel cursor puts the tip 24 pixels lower.
					if (m_owner.m_cellTipType == CellTipEnum.Anchored && singlestyle) {
						if (m_owner.RightToLeft == RightToLeft.Yes)
						{
							p = new Point(origArea.Right, cellArea.Location.Y);
						} 
						else
						{
							p = cellArea.Location;
						}
						p = PointToScreen(p);
					} else {
						p = PointToScreen(p);
						int height = SystemInformation.CursorSize.Height;
						p.Y += (height / 2) + (height / 4);
					}
					cellArea.Location = p;

					Style textStyle;
					textStyle = style.Clone();
					textStyle.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.TextOnly;

					if (m_owner.RightToLeft == RightToLeft.Yes && col > -1)
					{
						textStyle.HorizontalAlignment = mirrorAlignment(
							textStyle.HorizontalAlignment, m_columns[col].m_dataCol.DataType);
					}

					Rectangle workArea = SystemInformation.VirtualScreen;
					Graphics g = m_owner.CreateGraphics();

					SizeF extent = style.GetTextSize(g, ev.CellTip, workArea.Size);
					extent.Width += 2;
					Size size = Size.Ceiling(extent);
					g.Dispose();

					if (m_owner.RightToLeft != RightToLeft.Yes)
					{
						// With left-to-right layout, a tip that would pass the screen's right edge
						// is right-aligned to the cell when anchored, if it fits left of the cell,
						// and otherwise moved to x=1. A floating tip is moved so its right edge
						// sits 6 pixels inside. A tip that would pass the bottom is moved up by
						// the same rules.
						if (p.X + size.Width > workArea.Right) {
							if (m_owner.m_cellTipType == CellTipEnum.Anchored) {
								if ((cellArea.Left - size.Width) > workArea.Left) {
									cellArea.Intersect(workArea);
									p.X = cellArea.Right - size.Width;
								} else {
									p.X = 1;
								}
							} else {
								p.X = workArea.Right - (size.Width + 6);
							}
						}
						if (p.X < workArea.Left) {
							p.X = workArea.Left;
						}
					}
					if (p.Y + size.Height > workArea.Bottom) {
						if (m_owner.m_cellTipType == CellTipEnum.Anchored) {
							p.Y = cellArea.Bottom - size.Height;
						} else {
							p.Y = workArea.Bottom - (size.Height +4);
						}
					}

                    ct.ReadyDisplay(ev.CellTip, p, textStyle.BaseStyle, workArea.Size, cTipWidth,
						m_owner.RightToLeft == RightToLeft.Yes);

                    // After showing, the tip is brought to front and briefly focused with
                    // Proceeding set around the call, and focus goes back to the main control if
                    // it had it. In combo runtime mode with the owner focused, the tip keeps
                    // focus.
                    ct.Show();
                    if (m_owner.MainControl != null) {
						ct.BringToFront();

                        bool focused = m_owner.MainControl.Focused;
						ct.Proceeding = true;
						ct.Focus();
						ct.Proceeding = false;
						if (focused) {
							m_owner.MainControl.Focus();
						}

						if (m_owner.m_isFromComboRunTime && m_owner.Focused) {
						    ct.Focus();
						}
                    }
                }
			}
        }

        #endregion ShowCellTips

        #region Editing

		private bool fireBeforeEditEvents() {
			// Edit start sequence: BeforeColEdit, which can cancel, then ColEdit, then
			// BeforeColUpdate carrying the current value, which can also cancel. True means the
			// new value may be written.
			BeforeColEditEventArgs editEv = new BeforeColEditEventArgs(m_currentColumn, '\0');
			m_owner.NotifyBeforeColEdit(editEv);
			if (editEv.Cancel) {
				return false;
			}
			m_owner.NotifyColEdit(new ColEventArgs(m_currentColumn));
			C1DisplayColumn dc = m_columns[m_currentColumn];
			BeforeColUpdateEventArgs updateEv = new BeforeColUpdateEventArgs(m_owner.m_gridColumns.IndexOf(dc.m_dataCol), getData(m_currentRow, dc), dc);
			m_owner.NotifyBeforeColUpdate(updateEv);
			if (updateEv.Cancel) {
				return false;
			}
			return true;
		}

		private bool fireAfterEditEvents() {
			// Raises AfterColUpdate and then AfterColEdit for the current column. It returns true
			// in every case.
			m_owner.NotifyAfterColUpdate(new ColEventArgs(m_currentColumn));
			m_owner.NotifyAfterColEdit(new ColEventArgs(m_currentColumn));
			return true;
		}

		private bool isToggleCell() {
			// Cells that change value on click rather than through an editor: radio buttons, check
			// boxes or value lists set to cycle on click.
			C1DataColumn dataCol = m_columns[m_currentColumn].m_dataCol;
			return dataCol.ValueItems.Presentation == PresentationEnum.RadioButton
				|| dataCol.ValueItems.Presentation == PresentationEnum.CheckBox
				|| dataCol.ValueItems.CycleOnClick;
		}

		private bool cycleValue() {
			// For a cycling column with values, writes the next switchable value after the current
			// one, if the edit events allow. It returns true whenever cycling applies, even when
			// there was no next value or the edit was cancelled, so callers do not also toggle.
			C1DataColumn dataCol = m_columns[m_currentColumn].m_dataCol;
			if (dataCol.ValueItems.CycleOnClick && dataCol.ValueItems.Values.Count > 0) {
				ValueItem next = dataCol.ValueItems.FindNextSwitchable(getData(m_currentRow, m_columns[m_currentColumn]));
				if (next != null) {
					if (fireBeforeEditEvents()) {
						setData(m_currentRow, m_columns[m_currentColumn], next.Value);
						fireAfterEditEvents();
					}
					invalidateCurrentCell();
				}
				return true;
			}
			return false;
		}

		private bool toggleCheckBox(Point p, bool force) {
			// Toggles a check box cell of an editable column. force skips the hit test and is used
			// for the space key. On an untouched add-new row a record is added first and the box
			// goes from unchecked to checked. Otherwise the shown value is read through the value
			// translation and parsed as a boolean, with a failed parse counting as unchecked, then
			// flipped and written as "True" or "False".
			C1DataColumn dataCol = m_columns[m_currentColumn].m_dataCol;
			if (canEdit() && dataCol.ValueItems.Presentation == PresentationEnum.CheckBox) {
				Style style = getSellaRex(m_currentRow, m_currentColumn, "");
				Rectangle rect = cellTextRect(m_currentRow, m_currentColumn);
				using (Graphics g = m_owner.CreateGraphics()) {
					if (force || dataCol.ValueItems.HitTestCheckBox(p, rect, g, style)) {
						if (cycleValue()) {
							return true;
						}
						bool check = true;
						string val = string.Empty;
						if (!m_editActive && !m_owner.isDirty() && OnAddNewRow(m_currentRow)) {
							if (!m_owner.AddNewRec()) {
								return false;
							}
							check = false;
						} else {
							val = getData(m_currentRow, m_columns[m_currentColumn]);
							// Without translation or value items the toggle stops here and returns
							// false.
							if (dataCol.ValueItems.Translate && dataCol.ValueItems.Values.Count > 0) {
								ValueItem item = dataCol.ValueItems.TranslateValue(val);
								if (item != null && item.DisplayValue != null) {
									val = item.DisplayValue.ToString();
								}
							} else {
								return false;
							}
							try {
								check = Convert.ToBoolean(val);
							} catch {
								check = false;
							}
						}
						check = !check;
						val = check.ToString();
						if (fireBeforeEditEvents()) {
							setData(m_currentRow, m_columns[m_currentColumn], val);
							fireAfterEditEvents();
						}
						invalidateCurrentCell();
						return true;
					}
				}
			}
			return false;
		}

		private bool clickValueItem(Point p) {
			// Handles a click on a value-item cell when editing is allowed. Non-check-box columns
			// try cycling first. Radio buttons write the value of the item under the pointer, and
			// check boxes toggle only when the click hits the box. Normal presentation returns
			// false so the click is handled elsewhere.
			C1DataColumn dataCol = m_columns[m_currentColumn].m_dataCol;
			if (!canEdit()) {
				return false;
			}
			if (dataCol.ValueItems.Presentation != PresentationEnum.CheckBox && cycleValue()) {
				return true;
			}
			if (dataCol.ValueItems.Presentation != PresentationEnum.Normal) {
				Style style = getSellaRex(m_currentRow, m_currentColumn, "");
				Rectangle rect = getCellRect(m_currentRow, m_currentColumn);
				Graphics g = m_owner.CreateGraphics();
				if (dataCol.ValueItems.Presentation == PresentationEnum.RadioButton) {
					ValueItem item = dataCol.ValueItems.GetHitTarget(p.X, p.Y, rect, g, style);
					if (item != null) {
						if (fireBeforeEditEvents()) {
							setData(m_currentRow, m_columns[m_currentColumn], item.Value);
							fireAfterEditEvents();
						}
						invalidateCurrentCell();
					}
				} else {
					toggleCheckBox(p, false);
				}
				g.Dispose();
				return true;
			}
			return false;
		}
        #endregion

        #region Selection

		internal void saveSelectionState() {
			// Snapshots the range flag and the row and column selections, but only when a
			// SelectionChanging handler exists, so that maybeRestoreSelectionState can undo a
			// cancelled change. The two calls are meant to wrap each selection change.
			if (m_owner.hasOnSelChangeEvent()) {
				m_saveSelRange = m_owner.m_selRange;
				int count = m_owner.m_selRows.Count;
				m_saveRowSelection.Clear();
				for (int i = 0; i < count; i++) {
					m_saveRowSelection.Add(m_owner.m_selRows[i]);
				}
				count = m_owner.m_selCols.Count;
				m_saveColSelection.Clear();
				for (int i = 0; i < count; i++) {
					m_saveColSelection.Add(m_owner.m_selCols[i]);
				}
			}
		}

		internal bool maybeRestoreSelectionState() {
			// Raises SelectionChanging. When it is cancelled, the owner's range flag and
			// selections are replaced by the snapshot. The snapshot is cleared either way, and the
			// method returns whether it restored anything.
			bool restored = false;
			if (m_owner.hasOnSelChangeEvent()) {
				System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
				m_owner.NotifySelectionChanging(ev);
				if (ev.Cancel) {
					restored = true;
					m_owner.m_selRange = m_saveSelRange;
					int count = m_saveRowSelection.Count;
					m_owner.m_selRows.Clear();
					for (int i = 0; i < count; i++) {
						m_owner.m_selRows.Add((int)m_saveRowSelection[i]);
					}
					count = m_saveColSelection.Count;
					m_owner.m_selCols.Clear();
					for (int i = 0; i < count; i++) {
						m_owner.m_selCols.Add((C1DataColumn)m_saveColSelection[i]);
					}
				}
				m_saveRowSelection.Clear();
				m_saveColSelection.Clear();
			}
			return restored;
		}

		internal void _deselectAll() {
			// Clears the range flag, the column and row selections and the range anchor, as one
			// change that SelectionChanging can cancel.
			saveSelectionState();
			m_owner.m_selRange = false;
			m_colSelectionHandler.UnSelectAll();
			m_rowSelectionHandler.deSelectRows();
			m_owner.m_rangeSelectionHandler.reset();
			maybeRestoreSelectionState();
		}

		internal virtual bool _OnClickCurrent(Point p) {
			// Returns true when the owner, an open combo or an active editor holds focus.
			if (hasFocus()) {
				return true;
			}
			return false;
		}

		internal Cursor colSelectCursor() {
			return (Cursor)Frame._cursors[ImageResourcesEnum.ColSelectCursor];
		}

		internal Cursor rowSelectCursor() {
			return (Cursor)Frame._cursors[ImageResourcesEnum.RowSelectCursor];
		}

		internal void toggleSort(C1DataColumn dc) {
			// Sort direction goes from none or descending to ascending, and from ascending to
			// descending.
			SortDirEnum dir = dc.m_sortDir;
			if (dir == SortDirEnum.None || dir == SortDirEnum.DESC) {
				dc.m_sortDir = SortDirEnum.ASC;
				return;
			}
			dc.m_sortDir = SortDirEnum.DESC;
		}

		protected virtual void clearSort(int col) {
			// Clears the sort direction of every other column in this view, so only one column
			// shows a sort glyph.
			int count = m_columns.Count;
			for (int i = 0; i < count; i++) {
				if (i != col) {
					m_columns[i].m_dataCol.m_sortDir = SortDirEnum.None;
				}
			}
		}

		internal virtual void sortOn(int col) {
			// Sorts only when the owner supports and allows sorting and the column is a top-level
			// data column with an m_desc value. Other sort glyphs are cleared and this column's
			// direction flips before the owner sorts.
			if (m_owner.canSort() && m_owner.m_allowSort) {
				C1DataColumn dataCol = m_columns[col].m_dataCol;
				if (dataCol != null && dataCol.m_desc != null && dataCol.Level == 0) {
					clearSort(col);
					toggleSort(m_columns[col].m_dataCol);
					m_owner.SortData(m_columns[col].m_dataCol);
				}
			}
		}

		/// <summary>
		/// Selecting a column replaces any row and range selection, and SelectionChanging can
		/// cancel it. Nothing happens when column selection is off.
		/// </summary>
		internal void selectCol(int col) {
			if (!m_allowColSelect) {
				return;
			}
			saveSelectionState();
			m_rowSelectionHandler.deSelectRows();
			m_owner.m_rangeSelectionHandler.reset();
			m_colSelectionHandler.HandleSelCol(col);
			maybeRestoreSelectionState();
		}
        #endregion

        #region Mouse and keyboard events

		internal virtual void OnClick(Point p) {
			// A click first ends a pending selection or an armed column resize. Otherwise this
			// view becomes current. A cell click counts only on the cell pressed at mouse-down,
			// and raises BeforeRowColChange with that cell as destination. A heading click raises
			// HeadClick and then selects and sorts the column, and a footer click raises
			// FootClick.
			if (_resizeType == ResizeType.Selecting || _resizeType == ResizeType.PreHorizontal) {
				stopSelection();
				return;
			}
			m_owner.m_views.SetCurrentView(this);
			if (MaxCols == 0) {
				return;
			}
			int row, col;
			if (clickedCell(p, out row, out col)) {
				if (m_cellMouseDown.Y != row || m_cellMouseDown.X != col) {
					return;
				}
				m_owner.m_destProps.Reset();
				m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), row, col);
				System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(ev);
				if (ev.Cancel) {
					return;
				}
			}
			if (IsClickedColumnHeader(p, out col)) {
				m_owner.NotifyHeadClick(new ColEventArgs(col));
				selectCol(col);
				sortOn(col);
				m_isColSorting = true;
				return;
			}
			int footerCol = PointInColFooter(p);
			if (footerCol != -1) {
				m_owner.NotifyFootClick(new ColEventArgs(footerCol));
			}
		}

		internal void checkMousePoint(Point p) {
			// Tracks hover. Popup flat mode hands the point to its helper. Under themes the hot
			// cell is updated, and the old hot cell is repainted while the new one is repainted
			// only when it has buttons or value-item drawing that reacts to hover. The hot heading
			// is updated the same way.
			if (m_owner.m_flatMode == FlatModeEnum.Popup) {
				m_flatMode.check(p);
				return;
			}
			if (XpTheme) {
				int row = -1;
				int col = -1;
				if (clickedCell(p, out row, out col)) {
					if (m_hotCellRow != row || m_hotCellCol != col) {
						if (m_hotCellRow != -1 && m_hotCellCol != -1) {
							redrawCell(m_hotCellRow, m_hotCellCol);
						}
						m_hotCellRow = row;
						m_hotCellCol = col;
					}
					if (!redrawCell(row, col, true)) {
						m_hotCellRow = m_hotCellCol = -1;
					}
				}
				if ((col = PointInColHeader(p)) >= 0) {
					if (m_hotHeaderCol != col) {
						invalidateColHeader(col);
						invalidateColHeader(m_hotHeaderCol);
						m_hotHeaderCol = col;
					}
					return;
				}
				if (m_hotHeaderCol != -1) {
					invalidateColHeader(m_hotHeaderCol);
					m_hotHeaderCol = -1;
				}
			}
		}

		internal bool OnMouseMove(MouseEventArgs e) {
			// Moves are ignored while an in-cell button is held down, and the method returns false
			// for them. Otherwise the current operation continues, or with none the cursor is
			// chosen, and hover tracking always runs.
			if (m_buttonState != ButtonState.Normal) {
				return false;
			}
			Point p = new Point(e.X, e.Y);
			if (_resizeType == ResizeType.PreHorizontal || _resizeType == ResizeType.Horizontal) {
				ContinueHorizontalResizing(p);
			} else if (_resizeType == ResizeType.Vertical) {
				ContinueVerticalResizing(p);
			} else if (_resizeType == ResizeType.ColMoving || _resizeType == ResizeType.ColMove) {
				continueMoveColumn(p);
			} else if (_resizeType == ResizeType.PreSelecting || _resizeType == ResizeType.Selecting) {
				ContinueSelection(p);
			} else {
				chooseCursor(p);
			}
			checkMousePoint(p);
			return true;
		}

		internal void OnMouseHover(Point p) {
		}

		internal void OnMouseWheel(MouseEventArgs e) {
			// Each 120-unit wheel notch is one row. A single notch uses a small step, so
			// bottom-row alignment rules apply. Several notches jump straight to the row that many
			// away, limited to the largest useful top row or 0: a delta of -360 moves three rows
			// down. The pixel value is then capped so the view does not pass the content end.
			if (m_vertSB.Visible) {
				ScrollEventType type;
				int value = Math.Abs(e.Delta / 120);
				if (e.Delta < 0) {
					if (value == 1) {
						type = ScrollEventType.SmallIncrement;
					} else {
						int top = getTopRow() + value;
						int maxTop = getMaxTopRow();
						if (top > maxTop) {
							top = maxTop;
						}
						type = ScrollEventType.ThumbPosition;
						value = getRowOffset(top);
					}
				} else if (value == 1) {
					type = ScrollEventType.SmallDecrement;
				} else {
					int top = getTopRow() - value;
					if (top < 0) {
						top = 0;
					}
					type = ScrollEventType.ThumbPosition;
					value = getRowOffset(top);
				}
				int lastRow = MaxRows - 1;
				int height = m_dataRect.Height;
				int bottom = getRowOffset(lastRow) + getRowHeight(lastRow);
				if (value + height > bottom) {
					value = bottom - height;
				}
				ScrollEventArgs ev = new ScrollEventArgs(type, value);
				ScrollVertical(ev);
				// A direct jump bypasses the bar, so the thumb and the rest of the scroll group
				// are updated here.
				if (type == ScrollEventType.ThumbPosition) {
					setVBarValue(value);
					SyncVertScrollGroup();
				}
			}
		}

		internal virtual void OnMouseDown(MouseEventArgs e) {
			// Records the press for later click matching and starts whatever the cursor indicates.
			// A non-left press during a column move or a resize cancels it. Non-left presses
			// outside cells are ignored. The cursor chosen by chooseCursor decides between
			// starting a column resize and a row resize. A heading press arms a possible column
			// move and presses button headings, and a footer press presses button footers.
			m_cellMouseDown = Point.Empty;
			if (MaxCols == 0) {
				return;
			}
			if (_resizeType == ResizeType.ColMoving || _resizeType == ResizeType.ColMove) {
				if ((e.Button & MouseButtons.Left) == 0) {
					stopMoveColumn(new Point(e.X, e.Y));
					return;
				}
			}
			if (_resizeType == ResizeType.Horizontal && (e.Button & MouseButtons.Left) == 0) {
				cancelResizing();
				return;
			}
			if (_resizeType == ResizeType.Vertical && (e.Button & MouseButtons.Left) == 0) {
				cancelResizing();
				return;
			}
			_ptClick = new Point(e.X, e.Y);
			int col = -1;
			int row = -1;
			bool inCell = clickedCell(_ptClick, out row, out col);
			if ((e.Button & MouseButtons.Left) == 0 && !inCell) {
				return;
			}
			if (inCell) {
				// The cell is stored with X as the column and Y as the row, and OnClick compares
				// against it to make sure press and release hit the same cell.
				m_cellMouseDown = new Point(col, row);
				if (m_hotCellRow == row && m_hotCellCol == col) {
					redrawCell(row, col);
				}
			}
			for (int i = getTopRow(); i <= getBottomRow(); i++) {
				if (getRecordSelectorRect(i).Contains(_ptClick)) {
					invalidateRecordSelectors(i);
					m_hotRecordSelector = i;
					break;
				}
			}
			if (Cursor == Cursors.SizeWE || Cursor == (Cursor)Frame._cursors[ImageResourcesEnum.ColSizeCursor]) {
				if (_resizeType == ResizeType.None) {
					startHorizontalResizing(_ptClick);
					return;
				}
			}
			if (Cursor == Cursors.SizeNS || Cursor == (Cursor)Frame._cursors[ImageResourcesEnum.ColSizeDownCursor]) {
				if (_resizeType == ResizeType.None) {
					startVerticalResizing(_ptClick);
					return;
				}
			}
			if (_resizeType == ResizeType.None) {
				if ((col = PointInColHeader(_ptClick)) >= 0) {
					if (m_columns[col].ButtonHeader) {
						m_colClicked = col;
						m_buttonPressed = HeaderButtonEnum.Header;
						SetCapture();
						invalidateColHeader(col);
					}
					if (C1XpTheme.Available) {
						invalidateColHeader(col);
						m_hotHeaderCol = col;
					}
					beginMoveColumn(_ptClick, col);
					return;
				}
			}
			if ((col = PointInColFooter(_ptClick)) != -1) {
				if (m_columns[col].ButtonFooter) {
					m_colClicked = col;
					m_buttonPressed = HeaderButtonEnum.Footer;
					SetCapture();
					invalidateColFooter(col);
				}
				if (XpTheme) {
					invalidateColFooter(col);
					m_hotFooterCol = col;
				}
			} else if (clickedCell(_ptClick, out row, out col)) {
				cellMouseDown(_ptClick, row, col);
			}
		}

		internal virtual void OnMouseUp(MouseEventArgs e) {
			// Completes the operation the state names, whether column resize, row resize, column
			// drop or range selection. Otherwise the state is cleared and a held in-cell button is
			// released and repainted. Pressed headings are released afterwards in every case.
			Point p = new Point(e.X, e.Y);
			if (_resizeType == ResizeType.Horizontal) {
				endHorizontalResizing();
			} else if (_resizeType == ResizeType.Vertical) {
				endVerticalResizing();
			} else if (_resizeType == ResizeType.ColMoving) {
				endMoveColumn(p);
			} else if (_resizeType == ResizeType.Selecting) {
				stopSelection();
			} else {
				_resizeType = ResizeType.None;
				if (m_buttonState != ButtonState.Normal) {
					m_buttonState = ButtonState.Normal;
					InvalidateCell(m_currentRow, m_currentColumn);
					ReleaseCapture();
				}
			}
			_endHeaderPressed();
			ReleaseCapture();
		}

		internal void RemovePopup() {
			if (m_flatMode != null) {
				m_flatMode.remove();
			}
		}

		internal void redrawHitTheme() {
			// Clears every hot-tracked part (cell, record selector, heading and footer) and
			// repaints each so the hover look disappears.
			if (m_hotCellRow != -1 && m_hotCellCol != -1) {
				redrawCell(m_hotCellRow, m_hotCellCol);
			}
			m_hotCellRow = -1;
			m_hotCellCol = -1;
			if (m_hotRecordSelector != -1) {
				invalidateRecordSelectors(m_hotRecordSelector);
				m_hotRecordSelector = -1;
			}
			if (m_hotHeaderCol != -1) {
				invalidateColHeader(m_hotHeaderCol);
				m_hotHeaderCol = -1;
			}
			if (m_hotFooterCol != -1) {
				invalidateColFooter(m_hotFooterCol);
				m_hotFooterCol = -1;
			}
		}

		internal bool redrawCell(int row, int col) {
			return redrawCell(row, col, false);
		}

		internal bool redrawCell(int row, int col, bool onlyOn3D) {
			// With onlyOn3D set, a cell is repainted only when hover changes its look, meaning it
			// has value-item presentation or a button that is showing. Returns whether it was
			// invalidated.
			bool redraw = true;
			if (onlyOn3D) {
				C1DisplayColumn dc = m_columns[col];
				redraw = dc.DataColumn.ValueItems.Presentation != PresentationEnum.Normal;
				redraw = redraw || ((dc.ButtonText || dc.Button) && (dc.ButtonAlways || _activeCell(row, col)));
			}
			if (redraw) {
				InvalidateCell(row, col);
			}
			return redraw;
		}

		internal void ChangeHotRow(int row) {
			// Moves hover highlighting to a new row. With hot tracking in CheckBox mode the hot
			// row also becomes the current row directly, without setCurrentCell or change events.
			// Old and new rows are repainted.
			int oldHot = m_hotRow;
			m_hotRow = row;
			if (m_owner.m_hotTracking) {
				if (m_owner.m_selectionMode == SelectionModeEnum.CheckBox && m_currentRow != m_hotRow) {
					RefreshRow(m_currentRow);
					m_currentRow = m_hotRow;
				}
				RefreshRow(oldHot);
				RefreshRow(row);
			}
		}

		internal void ResetHotRow() {
			int oldHot = m_hotRow;
			m_hotRow = -1;
			if (m_owner.m_hotTracking) {
				RefreshRow(oldHot);
			}
		}

		internal void OnMouseLeave() {
			ResetHotRow();
			if (m_owner.m_flatMode == FlatModeEnum.Popup) {
				RemovePopup();
			}
			if (XpTheme) {
				redrawHitTheme();
			}
		}

		internal void OnDoubleClick(Point p) {
			// A double-click while a column resize is only armed, meaning no drag happened,
			// auto-sizes the column under the border.
			if (_resizeType == ResizeType.PreHorizontal) {
				C1DisplayColumn dc = m_columns[_nResizeColIndex];
				AutoSizeCol(dc);
			}
		}

		internal virtual void OnLeave() {
			ResetHotRow();
		}

		internal virtual void OnKeyDown(KeyEventArgs e) {
			// Modifiers are stripped so Shift with an arrow still navigates, and
			// handleKeySelection reads Shift itself. Delete asks the owner to remove a row.
			Keys key = e.KeyData & ~(Keys.Shift | Keys.Control | Keys.Alt);
			switch (key) {
				case Keys.Down:
					keyDown();
					break;
				case Keys.Next:
					keyPgDown();
					break;
				case Keys.Up:
					keyUp();
					break;
				case Keys.Prior:
					keyPgUp();
					break;
				case Keys.Right:
					keyRight();
					break;
				case Keys.Left:
					keyLeft();
					break;
				case Keys.Home:
					keyHome();
					break;
				case Keys.End:
					keyEnd();
					break;
				case Keys.Delete:
					m_owner.RemoveRow();
					break;
			}
		}

		internal void OnKeyUp(KeyEventArgs e) {
		}

		internal virtual void OnKeyPress(KeyPressEventArgs e) {
			// Escape restores the current column's data through the owner. Tab moves right and
			// Shift+Tab moves left, with the left move still going through BeforeRowColChange.
			// Enter repeats an arrow key in the configured direction, which defaults to down.
			// Space on an editable cell cycles its value or toggles its check box.
			if (e.KeyChar == (char)27) {
				m_owner.ResetData(m_columns[m_currentColumn].m_dataCol);
				return;
			}
			if (e.KeyChar == '\t') {
				if ((Control.ModifierKeys & Keys.Shift) != 0) {
					m_owner.m_destProps.Reset();
					if (keyLeft(e.KeyChar, true)) {
						System.ComponentModel.CancelEventArgs ev = new System.ComponentModel.CancelEventArgs();
						m_owner.NotifyBeforeRowColChange(ev);
						if (ev.Cancel) {
							return;
						}
					}
					keyLeft(e.KeyChar, false);
					return;
				}
				keyRight();
				return;
			}
			if (e.KeyChar == '\r') {
				if (m_owner.m_enterDirection != DirectionAfterEnterEnum.MoveNone) {
					Keys key = Keys.Down;
					switch (m_owner.m_enterDirection) {
						case DirectionAfterEnterEnum.MoveLeft:
							key = Keys.Left;
							break;
						case DirectionAfterEnterEnum.MoveRight:
							key = Keys.Right;
							break;
						case DirectionAfterEnterEnum.MoveUp:
							key = Keys.Up;
							break;
					}
					OnKeyDown(new KeyEventArgs(key));
				}
			} else if (!char.IsControl(e.KeyChar) && canEdit() && e.KeyChar == ' ') {
				if (!cycleValue()) {
					toggleCheckBox(Point.Empty, true);
				}
			}
		}
        #endregion

        #region Owner helpers

		internal bool hasFocus() {
			// Returns true when the owner, an open combo or an active editor has focus.
			return m_owner.Focused || m_comboVisible || m_editActive;
		}

		internal void PushCursor(Cursor c) {
			m_owner.PushCursor(c);
		}

		internal void PopCursor() {
			m_owner.PopCursor();
		}

		internal Point PointToScreen(Point p) {
			return m_owner.PointToScreen(p);
		}

		internal Point PointToClient(Point p) {
			return m_owner.PointToClient(p);
		}

		internal Rectangle RectangleToScreen(Rectangle r) {
			return m_owner.RectangleToScreen(r);
		}

		internal Rectangle RectangleToClient(Rectangle r) {
			return m_owner.RectangleToClient(r);
		}

		internal void Invalidate() {
			// The invalidation and capture wrappers below do nothing before an owner is attached.
			if (m_owner != null) {
				m_owner.Invalidate();
			}
		}

		internal void InvalidateClientRect() {
			if (m_owner != null) {
				m_owner.Invalidate(m_clientRect);
			}
		}

		internal void Invalidate(Rectangle r) {
			if (m_owner != null) {
				m_owner.Invalidate(r);
			}
		}

		internal void Invalidate(Region rgn) {
			if (m_owner != null) {
				m_owner.Invalidate(rgn);
			}
		}

		internal void Update() {
			if (m_owner != null) {
				m_owner.Update();
			}
		}

		internal void SetCapture() {
			// The owner routes mouse capture to this view, so later mouse messages reach its
			// handlers.
			if (m_owner != null) {
				m_owner.SetViewCapture(this);
			}
		}

		internal void ReleaseCapture() {
			if (m_owner != null) {
				m_owner.ReleaseViewCapture();
			}
		}

		internal bool HasFocus {
			get {
				return m_owner != null && m_owner.Focused;
			}
		}

		internal C1DataColumn gridColumn(int ordinal) {
			if (m_owner != null) {
				return m_owner.getGridColumn(ordinal);
			}
			return null;
		}

		internal virtual PointAtEnum PointAt(int x, int y) {
			// Classifies a point in priority order: split caption, split size boxes, record
			// selector strip, the row or column size cursor currently showing, column heading,
			// column footer, and data area for everything else.
			Point p = new Point(x, y);
			if (_strCaption.Length > 0) {
				Rectangle rect = m_clientRect;
				rect.Height = _nCaptionHeight;
				if (rect.Contains(p)) {
					return PointAtEnum.AtSplitHeader;
				}
			}
			if (AllowVerticalSplit && m_vertSB.Visible) {
				if (RectVertSplitSizer.Contains(p)) {
					return PointAtEnum.AtSplitSizeBox;
				}
			}
			if (AllowHorizontalSplit && m_horzSB.Visible) {
				if (RectHorzSplitSizer.Contains(p)) {
					return PointAtEnum.AtSplitSizeBox;
				}
			}
			if (StatusWidth != 0) {
				Rectangle rect = ClientRect;
				rect.Width = StatusWidth;
				if (m_owner.RightToLeft == RightToLeft.Yes) {
					rect.X = m_clientRect.Right - StatusWidth;
				}
				if (rect.Contains(p)) {
					return PointAtEnum.AtRowSelect;
				}
			}
			if (Cursor == Cursors.SizeNS) {
				return PointAtEnum.AtRowSize;
			}
			if (Cursor == Cursors.SizeWE) {
				return PointAtEnum.AtColumnSize;
			}
			if (PointInColHeader(p) != -1) {
				return PointAtEnum.AtColumnHeader;
			}
			if (PointInColFooter(p) != -1) {
				return PointAtEnum.AtColumnFooter;
			}
			return PointAtEnum.AtDataArea;
		}

		internal void OnHeadingStyleChanged(object sender, StyleEventArgs e) {
			// A font change on the heading style resets both the header and caption heights to the
			// caption font height plus 4 and re-lays out. The caption style derives from the
			// heading style, so a 16-pixel font gives 20-pixel bands. Any other change only
			// repaints.
			if (e.prop == AttributeFlags.Font) {
				_nColHeaderHeight = m_styleCaption.Font.Height + 4;
				_nCaptionHeight = m_styleCaption.Font.Height + 4;
				OnSize();
			}
			Invalidate();
		}

		internal void OnCaptionStyleChanged(object sender, StyleEventArgs e) {
			// Caption changes can affect band sizes, so the view is re-laid out and repainted.
			OnSize();
			Invalidate();
		}

		private void OnNormalStyleChanged(object sender, StyleEventArgs e) {
			// Normal style changes affect only cell drawing, so repainting the client rect is
			// enough.
			Invalidate(m_clientRect);
		}

		private void OnRowStyleChanged(object sender, StyleEventArgs e) {
			if (m_recordSelectorVisible) {
				invalidateAllRecordSelectors();
			}
		}

		internal void OnCaptionStyleChanged(C1DisplayColumn vc) {
			// Repaints one column's heading and footer after its heading-related style changes.
			int col = m_columns.IndexOf(vc);
			if (col >= 0) {
				invalidateColHeader(col);
				invalidateColFooter(col);
			}
		}

		internal void OnNormalStyleChanged(C1DisplayColumn vc) {
			int col = m_columns.IndexOf(vc);
			if (col >= 0) {
				InvalidateColumn(col);
			}
		}

		internal void OnCaptionDividerChanged(C1DisplayColumn dc) {
			// The next visible heading's left border depends on this column's divider setting in
			// drawColumnHeader, so that heading is repainted as well.
			int col = m_columns.IndexOf(dc);
			if (col >= 0) {
				invalidateColHeader(col);
				col = NextVisibleCol(col + 1);
				invalidateColHeader(col);
			}
		}

		internal void OnColumnLineChanged(C1DisplayColumn vc) {
			// A divider change on a column on screen changes column positions, so they are
			// recomputed and the client rect is repainted.
			int col = m_columns.IndexOf(vc);
			if ((col >= getLeftCol() && col <= getRightCol()) || col < m_fixedColIndices.Count) {
				computeColumnPositions();
				Invalidate(ClientRect);
			}
		}

		private void YScroller_LocationChanged(object sender, EventArgs e) {
			// If the vertical bar ends up past the owner's right edge, for example after a resize,
			// the bars are laid out again.
			if (m_owner != null) {
				if (m_vertSB.Location.X + m_vertSB.Width > m_owner.Width) {
					DisplayScrollBars();
				}
			}
		}

		private void XScroller_LocationChanged(object sender, EventArgs e) {
			if (m_owner != null) {
				if (m_horzSB.Location.Y + m_horzSB.Height > m_owner.Height) {
					DisplayScrollBars();
				}
			}
		}
        #endregion

        #region Visible range

		internal virtual int getLeftCol() {
			// Cached first column on screen. Without fixed columns it is the visible column whose
			// span contains the data area's left edge, or the first visible column when it starts
			// right of that edge. An offset of 120 with 100-pixel columns and a data left of 20
			// gives the second column. With fixed columns the same test is made against the first
			// scrollable column's layout Left. -1 when none is found.
			if (m_leftColumn != -1) {
				return m_leftColumn;
			}
			if (m_fixedColIndices.Count == 0) {
				int first = NextVisibleCol(0);
				for (int col = 0; col < MaxCols; col++) {
					C1DisplayColumn dc = m_columns[col];
					if (dc != null && dc.Visible) {
						int width = getColumnWidth(col);
						int left = dc.Left - m_colOffset + m_dataRect.Left;
						int right = left + width;
						if ((col == first && left > m_dataRect.Left) || (m_dataRect.Left >= left && m_dataRect.Left < right)) {
							m_leftColumn = col;
							break;
						}
					}
				}
			} else {
				int fixedCount = m_fixedColIndices.Count;
				int first = NextVisibleCol(fixedCount);
				int firstLeft = 0;
				for (int col = fixedCount; col < MaxCols; col++) {
					C1DisplayColumn dc = m_columns[col];
					if (dc != null && dc.Visible) {
						if (col == first) {
							firstLeft = dc.Left;
						}
						int width = dc.Width + dc.ColumnDivider.Width;
						int left = dc.Left - m_colOffset;
						if ((col == first && left > 0) || (left <= firstLeft && left + width > firstLeft)) {
							m_leftColumn = col;
							break;
						}
					}
				}
			}
			return m_leftColumn;
		}

		internal virtual int getRightCol() {
			// The cached value is used only without fixed columns. The search starts from the last
			// index, or -2 with no columns so loops from left to right do not run, and keeps the
			// last visible column whose left edge is before the data area's right edge. Columns
			// scrolled under the fixed block are skipped.
			if (m_fixedColIndices.Count <= 0 && m_rightColumn >= 0) {
				return m_rightColumn;
			}
			if (MaxCols == 0) {
				m_rightColumn = -2;
			} else {
				m_rightColumn = MaxCols - 1;
			}
			for (int col = getLeftCol(); col < MaxCols; col++) {
				C1DisplayColumn dc = m_columns[col];
				if (dc != null && dc.Visible) {
					if (m_fixedColIndices.Count <= 0 || col < m_fixedColIndices.Count || col >= m_fixScrollLeft) {
						if (dc.Left - m_colOffset + m_dataRect.Left < m_dataRect.Right) {
							m_rightColumn = col;
						}
					}
				}
			}
			return m_rightColumn;
		}

		internal C1DisplayColumn getLastCol() {
			// Last visible column, or null when every column is hidden.
			int col = PrevVisibleCol(MaxCols - 1);
			if (col >= 0) {
				return m_columns[col];
			}
			return null;
		}

		protected virtual int findTopRow(int low, int high) {
			// Binary search for the row whose screen band contains the data area's top edge. It
			// relies on row tops increasing with index and returns 0 when no band matches.
			if (low > high) {
				return 0;
			}
			int mid = (high + low) / 2;
			int top = getRowTop(mid);
			if (m_dataRect.Top >= top && m_dataRect.Top < top + getRowHeight(mid)) {
				return mid;
			}
			if (top > m_dataRect.Top) {
				return findTopRow(low, mid - 1);
			}
			return findTopRow(mid + 1, high);
		}

		internal int getTopRow() {
			// Cached top row, recomputed after scrolling. -1 when there are no rows.
			if (m_topRow != -1) {
				return m_topRow;
			}
			if (MaxRows == 0) {
				return -1;
			}
			m_topRow = findTopRow(0, MaxRows - 1);
			return m_topRow;
		}

		internal int getBottomRow() {
			// Cached bottom row: the first row from the top whose band reaches the data area's
			// bottom edge, so it may be partly visible. With a data bottom of 300 and 20-pixel
			// rows starting at 40, the row at 280 to 300 is chosen. When the content ends above
			// the edge, the last row is used.
			if (m_bottomRow != -1) {
				return m_bottomRow;
			}
			m_bottomRow = MaxRows - 1;
			int maxRows = MaxRows;
			for (int row = getTopRow(); row < maxRows; row++) {
				int top = getRowTop(row);
				if (top <= m_dataRect.Bottom && top + getRowHeight(row) >= m_dataRect.Bottom) {
					m_bottomRow = row;
					break;
				}
			}
			return m_bottomRow;
		}

		internal int getVertSplitGroup() {
			return m_vertScrollGroup;
		}

		public Rectangle GetClientRect() {
			// Client rect without the areas of visible bars. With right-to-left layout the
			// vertical bar is on the left, so the rectangle also moves right by its width.
			Rectangle rect = ClientRect;
			if (m_vertSB.Visible) {
				rect.Width -= m_vertSB.Width;
				if (m_owner.RightToLeft == RightToLeft.Yes) {
					rect.X += m_vertSB.Width;
				}
			}
			if (m_horzSB.Visible) {
				rect.Height -= m_horzSB.Height;
			}
			return rect;
		}
        #endregion

        #region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal virtual Rectangle ClientRect {
			get {
				return m_clientRect;
			}
			set {
				if (!_inOuterConstruction && _springMode) {
					SpringColumns(m_clientRect, value);
				}
				m_clientRect = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal virtual Border3DSide BorderSide {
			get {
				return m_borderSide;
			}
			set {
				m_borderSide = value;
			}
		}

		internal System.Windows.Forms.BorderStyle BorderStyle {
			get {
				return m_borderStyle;
			}
			set {
				// Setting the border style repaints, because drawBorder and BorderWidth read it.
				m_borderStyle = value;
				Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int TopRow {
			get {
				return getTopRow();
			}
			set {
				SetTopRow(value);
			}
		}

		internal int VisibleCols {
			// Counts visible columns on each call by walking the collection.
			get {
				int count = 0;
				for (int col = 0; col < MaxCols; col++) {
					C1DisplayColumn dc = m_columns[col];
					if (dc != null && dc.Visible) {
						count++;
					}
				}
				return count;
			}
		}

		internal int Level {
			get {
				return _level;
			}
			set {
				_level = value;
			}
		}

		internal int MaxCols {
			get {
				if (m_columns == null) {
					return 0;
				}
				return m_columns.Count;
			}
		}

		internal virtual int MaxRows {
			// Row count comes from the owner on each access. 0 without an owner.
			get {
				if (m_owner == null) {
					return 0;
				}
				return m_owner.getMaxRows();
			}
		}

		internal int StatusWidth {
			// 0 while selectors are hidden, so every x calculation that adds StatusWidth collapses
			// the selector strip without special cases.
			get {
				if (!m_recordSelectorVisible) {
					return 0;
				}
				return m_recordSelectorWidth;
			}
		}

		internal virtual int RowHeight {
			// The owner's shared height plus the row divider, the same for every split.
			get {
				return m_owner._rowHeight + RowDivider.Width;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int DefaultRowHeight {
			get {
				return m_owner._rowHeight;
			}
			// Setting the default height changes the owner's shared value, so every view is
			// re-laid out.
			set {
				setRowHeight(value);
				m_owner.m_views.OnSizeChanged();
				Invalidate();
			}
		}

		internal Cursor Cursor {
			get {
				return m_owner.Cursor;
			}
		}

		internal int BorderWidth {
			// Pixels used by the border: 1 for FixedSingle, 2 for Fixed3D and 0 for None.
			get {
				int width = 0;
				switch (BorderStyle) {
					case System.Windows.Forms.BorderStyle.FixedSingle:
						width = 1;
						break;
					case System.Windows.Forms.BorderStyle.Fixed3D:
						width = 2;
						break;
				}
				return width;
			}
		}

		internal bool hasVertSplitSizer {
			get {
				return AllowVerticalSplit && m_vertSB.Visible;
			}
		}

		internal Rectangle RectVertSplitSizer {
			// The split box sits at the top of the vertical bar column and is twice the border
			// width plus 2 pixels tall, so Fixed3D gives 6.
			get {
				Rectangle rect = m_clientRect;
				rect.Location = new Point(m_headerRect.Right - m_vertSB.Width, m_headerRect.Top);
				rect.Height = BorderWidth * 2 + 2;
				rect.Width = m_vertSB.Width;
				return rect;
			}
		}

		internal bool hasHorzSplitSizer {
			get {
				return AllowHorizontalSplit && m_horzSB.Visible;
			}
		}

		internal Rectangle RectHorzSplitSizer {
			// The split box sits at the left end of the horizontal bar and is twice the border
			// width plus 2 pixels wide.
			get {
				Rectangle rect = m_clientRect;
				rect.Location = new Point(m_clientRect.Left, m_clientRect.Bottom - m_horzSB.Height);
				rect.Height = m_horzSB.Height;
				rect.Width = BorderWidth * 2 + 2;
				return rect;
			}
		}

		internal bool AllowHorizontalSplit {
			get {
				return m_allowHorizontalSplit;
			}
			set {
				// The split box shortens its bar, so changing the setting lays the bars out again.
				if (m_allowHorizontalSplit != value) {
					m_allowHorizontalSplit = value;
					DisplayScrollBars();
				}
			}
		}

		internal bool AllowVerticalSplit {
			get {
				return m_allowVerticalSplit;
			}
			set {
				if (m_allowVerticalSplit != value) {
					m_allowVerticalSplit = value;
					DisplayScrollBars();
				}
			}
		}

		internal GridLines RowDivider {
			get {
				return m_owner.getRowDivider();
			}
		}

		private bool ScrollTrack {
			get {
				return m_owner.ScrollTrack;
			}
		}

		protected virtual bool AllowAddNew {
			get {
				return m_owner.m_allowAddnew;
			}
		}

		internal bool DesignMode {
			get {
				return m_owner != null && m_owner.IsDesignMode();
			}
		}

		internal bool OnAddNewRow() {
			// True when the current row is the add-new placeholder.
			return OnAddNewRow(m_currentRow);
		}

		internal bool OnAddNewRow(int row) {
			// When adding is allowed, the last row index is the add-new placeholder row.
			if (AllowAddNew && row == MaxRows - 1) {
				return true;
			}
			return false;
		}

		internal void adjustAddNew(bool addnew) {
			// Adds or removes the placeholder entry at the end of the row list, then re-lays out.
			// Removal takes the last entry.
			if (addnew) {
				ViewRow vr = new ViewRow();
				m_rows.Add(vr);
			} else {
				int count = m_rows.Count;
				m_rows.RemoveAt(count - 1);
			}
			OnSize();
		}

	    internal void RemoveCol(C1DataColumn dc) {
			// Removes and disposes the display column for a data column, clamps the current column
			// to the new count, then re-lays out and repaints. Any exception raised inside the
			// block is caught and ignored.
			try {
				int nCol = m_columns.IndexOf(dc);
				if (nCol == -1) {
					return;
				}
				C1DisplayColumn vc = m_columns[nCol];
				m_columns.RemoveAt(nCol);
				vc.Dispose();
				if (m_currentColumn >= m_columns.Count) {
					m_currentColumn = (m_columns.Count - 1);
				}
				OnSize();
				Invalidate(m_clientRect);
			} catch (Exception) {}
        }

		internal void AddCol(C1DataColumn dc) {
			// The new column is not laid out here. It starts visible only in design mode.
			C1DisplayColumn vc = createDisplayColumn(dc);
			m_columns.Add(vc);
			if (m_currentColumn < 0) {
				m_currentColumn = 0;
			}
			if (DesignMode) {
				vc.Visible = true;
			}
		}

		internal void ClearCols() {
			// Empties the column collection, then re-lays out and repaints.
			m_columns.Clear();
			OnSize();
			Invalidate(m_clientRect);
		}

        /// <summary>
        /// Themed drawing applies when the owner uses System flat mode and themes are available.
        /// </summary>
        internal bool XpTheme => m_owner.m_flatMode == FlatModeEnum.System && C1XpTheme.Available;

        internal int FindRowMatchVerticalScrollPosition(Point mouseClientPos)
		{
			int searchedRowTop = mouseClientPos.Y - m_headerRect.Y - m_headerRect.Height + m_rowOffset;
			for (int r = 0; r < m_rows.Count; r++)
			{
				if ((searchedRowTop >= m_rows[r].Top) && (searchedRowTop < (m_rows[r].Top + getRowHeight(r))))
				{
					return r;
				}
			}
			return (m_rows.Count - 1);
		}
		#endregion

		#region - class fields -
		/// <summary>
		/// Pixels the pointer must move before an armed column resize becomes a visible drag.
		/// </summary>
		internal const int LINEFUZZ = 3;

		/// <summary>
		/// Owning control. It supplies rows, data, selection lists, resources, events and the
		/// shared row height.
		/// </summary>
		internal Frame m_owner;
		bool _disposed;
		internal int _level;
		internal C1DisplayColumnCollection m_columns;
        internal C1DisplayColumnCollection m_groupList;
		/// <summary>
		/// One geometry entry per row, indexed by row, holding Top, Height and Visible for layout
		/// and scrolling.
		/// </summary>
		internal ViewRowList m_rows = new ViewRowList();
		internal string m_name = string.Empty;
		internal string m_internalName = string.Empty;
		internal bool _bShowColHeaders = true;
		internal string _strCaption = string.Empty;
		/// <summary>
		/// Focus marker style. The default highlights the whole current row.
		/// </summary>
		internal MarqueeEnum _marquee = MarqueeEnum.HighlightRow;

		// geometry data
		internal Rectangle m_clientRect;
		/// <summary>
		/// Heading band, as wide as the data area.
		/// </summary>
		internal Rectangle m_headerRect;
		/// <summary>
		/// Area where cells are drawn, in owner coordinates. Scrolling, hit testing and
		/// visible-range searches are all measured against it.
		/// </summary>
		internal Rectangle m_dataRect;
		/// <summary>
		/// Footer band, placed at the bottom of the data area and one pixel taller than the footer
		/// height.
		/// </summary>
		internal Rectangle m_footerRect;
		internal int _nColHeaderHeight;
		internal int _nCaptionHeight;
		internal bool _bShowColFooters;
		internal int _nColFooterHeight;
		/// <summary>
		/// Set by drawCell when the current cell or row is painted outside editing, and read by
		/// drawMarquee.
		/// </summary>
		internal bool _bDrawMarquee;
		System.Windows.Forms.BorderStyle m_borderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		Border3DSide m_borderSide;

		// style data
		internal Style m_styleNormal;
		internal Style m_styleCaption;
        internal Style m_styleRecordSelector;
        internal Style m_styleFooter;
		internal Style m_styleHeading;
		internal Style m_styleInactive;
		internal Style m_styleSelected;
		internal Style m_styleHighLightRow;
		internal Style m_styleEvenRow;
		internal Style m_styleOddRow;
		internal Style m_styleGroup;
		/// <summary>
		/// Scratch row style filled by FetchRowStyle for the row being drawn. It is valid only
		/// while drawCells is working on that row.
		/// </summary>
		internal Style m_curRowStyle;
		internal bool _bAlternatingRows;
        internal bool _bFetchRowStyle;
        internal bool m_recordSelectorVisible;
        /// <summary>
        /// Selector width, starting at the system vertical scroll bar width. Attach re-reads the
        /// system value when it is still the default.
        /// </summary>
        internal int m_recordSelectorWidth = SystemInformation.VerticalScrollBarWidth;
        /// <summary>
        /// The starting default, used to tell whether the selector width was customized.
        /// </summary>
        internal int m_defRecSelWidth = SystemInformation.VerticalScrollBarWidth;

		/// <summary>
		/// Column or row chosen for resizing by the cursor logic, or -1 for none.
		/// </summary>
		internal int _nResizeColIndex = -1;
		internal int _nResizeRowIndex = -1;
		/// <summary>
		/// State of the current mouse operation: resizing, column moving or range selection, from
		/// armed to active, or none.
		/// </summary>
		internal ResizeType _resizeType;
		internal int _nColMoveStartIndex;
		internal int _nColMoveEndIndex;
		/// <summary>
		/// Last sizer line start, or the point where a drag began, depending on the operation.
		/// </summary>
		internal Point _ptSizing = Point.Empty;
		/// <summary>
		/// Point of the last mouse-down. Heading clicks must be released on exactly this point.
		/// </summary>
		internal Point _ptClick = Point.Empty;
		/// <summary>
		/// Auto-scroll timer, used as a one-shot and restarted by CheckAutoScroll while the pointer
		/// stays outside. Null after Dispose.
		/// </summary>
		internal System.Timers.Timer _timerAutoScroll;
		/// <summary>
		/// Cursor clip saved at the start of a resize and restored by resetClip.
		/// </summary>
		Rectangle rectCursor = Rectangle.Empty;
		/// <summary>
		/// Small box around a press point. The pointer must leave it before a column drag or range
		/// selection starts.
		/// </summary>
		internal Rectangle _rectFUZZ = Rectangle.Empty;

		internal RowSizingEnum _allowRowSizing = RowSizingEnum.AllRows;
		/// <summary>
		/// When set, the next all-rows resize clears every row's own height.
		/// </summary>
		internal bool _allowRowSizeDirt;
		internal bool _bAllowColMove = true;
		bool m_allowHorizontalSplit;
		bool m_allowVerticalSplit;
		/// <summary>
		/// When on, columns scale with the pane width through SpringColumns.
		/// </summary>
		internal bool _springMode;
		/// <summary>
		/// Meaning depends on _splitSizeMode: a column count for NumberOfColumns and pixels for
		/// Exact.
		/// </summary>
		internal int _splitSize = 1;
		internal SizeModeEnum _splitSizeMode;
		internal bool _bAllowHorzSizing = true;
		internal bool _bAllowVertSizing = true;
        internal bool _bExtendRightCol;
		internal bool m_allowColSelect = true;
		internal bool m_allowRowSelect = true;
        internal ColumnSelectionHandler m_colSelectionHandler;
        internal RowSelectionHandler m_rowSelectionHandler;
        internal bool m_saveSelRange;
		/// <summary>
		/// Selection snapshots kept between saveSelectionState and maybeRestoreSelectionState.
		/// </summary>
		internal System.Collections.ArrayList m_saveRowSelection = new System.Collections.ArrayList();
		internal System.Collections.ArrayList m_saveColSelection = new System.Collections.ArrayList();

		internal DragImage m_dragCol;
		internal ColumnIndicator m_colMoveIndicator;
		internal Region m_regionColMove;

		/// <summary>
		/// Cached top row, with -1 meaning recompute.
		/// </summary>
		internal int m_topRow;
		/// <summary>
		/// Vertical scroll position in pixels of row content.
		/// </summary>
		internal int m_rowOffset;
		/// <summary>
		/// Height of all visible rows stacked, from computeRowPositions.
		/// </summary>
		internal int m_rowTotalHeight;
		/// <summary>
		/// Current row index, or -1 for none.
		/// </summary>
		internal int m_currentRow = -1;
		/// <summary>
		/// Row under the pointer for hot tracking, or -1.
		/// </summary>
		internal int m_hotRow = -1;
		internal int m_bottomRow = -1;

		internal int m_currentColumn;
		/// <summary>
		/// Horizontal scroll position in pixels. Fixed columns ignore it.
		/// </summary>
		internal int m_colOffset;
		internal int m_colTotalWidth;
		/// <summary>
		/// Cached left and right columns on screen, with -1 meaning recompute.
		/// </summary>
		internal int m_leftColumn = -1;
		internal int m_rightColumn = -1;

		internal Point m_editPos = Point.Empty;

		/// <summary>
		/// Splits with the same group number scroll together, vertically and horizontally.
		/// </summary>
		internal int m_vertScrollGroup = 1;
		internal int m_horzScrollGroup = 1;

		internal bool m_allowFocus = true;

		FlatModeHelper m_flatMode;

		internal VBar m_vertSB;
		internal HBar m_horzSB;
		internal bool m_ignoreAutoComplete;
		internal bool m_ignoreMod;
		internal bool m_editActive;
		internal bool m_locked;
		internal bool m_initializing;
		internal bool m_scrollActive;

		internal System.Drawing.Size m_sizeOpenClose = Size.Empty;
		/// <summary>
		/// State of the current cell's in-cell button. Any value other than Normal means it is held
		/// down, which blocks mouse-move handling.
		/// </summary>
		internal ButtonState m_buttonState = ButtonState.Normal;
		/// <summary>
		/// Which kind of button is held down, heading or footer, and m_colClicked names its column.
		/// </summary>
		internal HeaderButtonEnum m_buttonPressed = HeaderButtonEnum.None;
		internal int m_colClicked = -1;
		internal bool m_comboVisible;

		/// <summary>
		/// Shared list whose Count is the number of leading fixed columns.
		/// </summary>
		internal System.Collections.ArrayList m_fixedColIndices = new System.Collections.ArrayList();
		internal bool m_partialRightColumn;
		bool _inOuterConstruction;
		/// <summary>
		/// Width of the fixed block, from GetFixedTotalWidth, used to offset scrollable columns and
		/// cut their hit areas.
		/// </summary>
		internal int m_fixedTotalWidth;
		/// <summary>
		/// First scrollable column shown right after the fixed block. -1 makes getFixScrollLeft
		/// work it out again from the bar.
		/// </summary>
		internal int m_fixScrollLeft;
		internal int m_fixScrollRight = -1;
		/// <summary>
		/// Pixel position of the first scrollable column when fixed columns step-scroll.
		/// </summary>
		internal int m_scrollPos;
		/// <summary>
		/// Chooses whether a fixed-column step reports m_scrollPos or m_colOffset as the new bar
		/// value.
		/// </summary>
		internal bool m_isLeftComplete=true;
        internal bool m_isAujustWidth;
        internal bool m_isColSorting;
        internal bool _colMoving;
		internal bool _redrawHit;
        internal int m_subrows;
		int m_springTotalWidth;
		int m_springClientWidth;
		/// <summary>
		/// Set while OnSize runs, so a nested call returns at once.
		/// </summary>
		internal bool m_onsizing;

		// hot-tracking state for themed drawing
        int m_hotRecordSelector = -1;
        int m_hotCellRow = -1;
        int m_hotCellCol = -1;
		int m_hotHeaderCol = -1;
		int m_hotFooterCol = -1;
        /// <summary>
        /// Cell under the last mouse-down, with X as the column and Y as the row. OnClick compares
        /// against it.
        /// </summary>
        internal Point m_cellMouseDown = Point.Empty;
		#endregion
    }
}
