/*
 * Lays out, paints and drives one pane (split) of a list control owned by a Frame: it keeps the
 * pane's display columns, one layout record per row, its styles and its own scroll bars. OnSize
 * runs ComputerLayout to carve the client rectangle into caption, record-selector, header, data
 * and footer areas, then places columns and rows in content pixels, reconciles the scroll offsets
 * and runs DisplayScrollBars. OnPaint, the hit-test methods and the mouse and keyboard handlers
 * all read that layout through the pixel offsets m_rowOffset and m_colOffset. The top, bottom,
 * left and right indices are lazy caches that reset to -1 whenever an offset or the layout
 * changes. Keyboard moves run twice, once to record the destination and once to apply it, with a
 * cancellable BeforeRowColChange event in between.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Timers;

using C1.Win.C1List;
using C1.Win.C1List.Styles;
using C1.Win.C1List.Util;

namespace C1.Win.C1List.ListBase
{
	/// <summary>
	/// One split of the list: it owns two scroll bar controls added to the owner, an auto-scroll
	/// timer and a set of styles registered with the owner, so Dispose must run to remove them. The
	/// parameterless constructor builds a bare view for deserialization that Attach completes
	/// later. The Frame constructor builds a fresh split, and the View constructor clones an
	/// existing split's settings.
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class View : IDisposable
	{
		/// <summary>
		/// Pixel tolerance for mouse edges: a column edge is hit when the pointer is within 2 px of
		/// it (distance &lt; 3), and a pending resize becomes a live drag only after the mouse
		/// moves more than 3 px.
		/// </summary>
		internal const int LINEFUZZ = 3;

		/// <summary>
		/// Null until Attach or a constructor that takes an owner sets it; most members dereference
		/// it without a check.
		/// </summary>
		internal Frame m_owner;							// C1List that owns this split

		private bool _disposed;
		internal int _level = 0;

		// Subclass Properties
		internal C1DisplayColumnCollection m_columns;
		/// <summary>
		/// Paired with m_columns, which is indexed both by position and, in several methods, by
		/// data column.
		/// </summary>
		internal C1DisplayColumnCollection m_groupList;
		/// <summary>
		/// One ViewRow per data row plus a trailing add-new row when AllowAddNew is true; each
		/// ViewRow carries its content-space Top and an optional custom Height. InitializeRows
		/// replaces the list.
		/// </summary>
		internal ViewRowList m_rows = new ViewRowList();
		internal string m_name = string.Empty;
		internal string m_internalName = string.Empty;
		/// <summary>
		/// m_clientRect is the whole split; ComputerLayout derives the header, data and footer
		/// rectangles from it on each OnSize.
		/// </summary>
		internal Rectangle m_clientRect = Rectangle.Empty;
		internal Rectangle m_headerRect = Rectangle.Empty;
		internal Rectangle m_dataRect = Rectangle.Empty;
		internal Rectangle m_footerRect = Rectangle.Empty;
		internal bool _bShowColHeaders = true;
		/// <summary>
		/// The header, footer and caption heights default to the caption or footer font height plus
		/// 4, e.g. a 13 px font gives 17 px bands.
		/// </summary>
		internal int _nColHeaderHeight;
		internal string _strCaption = String.Empty;
		internal int _nCaptionHeight;
		internal bool _bShowColFooters = false;
		internal int _nColFooterHeight;
		/// <summary>
		/// Set by drawCell when the current cell is painted while no editor is active; drawMarquee
		/// does nothing unless it is set.
		/// </summary>
		internal bool _bDrawMarquee = false;
		/// <summary>
		/// Chooses how the current cell or row is marked; it also decides, in setCurrentCell,
		/// whether a move repaints whole rows or just the two cells.
		/// </summary>
		internal MarqueeEnum _marquee = MarqueeEnum.HighlightRow;
		/// <summary>
		/// These styles come from the owner's styles in the Frame constructor, from another split
		/// in the copy constructor, or start blank for deserialization.
		/// </summary>
		internal Style m_styleNormal;
		internal Style m_styleCaption;
		internal Style m_styleRecordSelector = null;
		internal Style m_styleFooter;
		internal Style m_styleHeading;
		internal Style m_styleInactive;
		internal Style m_styleSelected;
		internal Style m_styleHighLightRow;
		internal Style m_styleEvenRow;
		internal Style m_styleOddRow;
		internal Style m_styleGroup;
		/// <summary>
		/// Filled once per painted row from the FetchRowStyle event in drawCells; getSellaRex
		/// merges it into every cell of that row when _bFetchRowStyle is set.
		/// </summary>
		internal Style m_curRowStyle = null;
		private Border3DSide _borderSide = Border3DSide.Left | Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom;
		private BorderStyle _borderStyle = BorderStyle.Fixed3D;
		internal bool _bAlternatingRows = false;
		internal bool _bFetchRowStyle = false;
		/// <summary>
		/// StatusWidth reads as 0 while the selectors are hidden. m_defRecSelWidth keeps the system
		/// width seen at construction, so Attach can tell whether the width was left at its
		/// default.
		/// </summary>
		internal bool m_recordSelectorVisible;
		internal int m_recordSelectorWidth = SystemInformation.VerticalScrollBarWidth;
		internal int m_defRecSelWidth = SystemInformation.VerticalScrollBarWidth;

		// sizing
		internal ResizeType _resizeType = ResizeType.None;
		/// <summary>
		/// Interaction state read by the mouse handlers: PreHorizontal then Horizontal for column
		/// resizing, Vertical for row resizing, ColMove then ColMoving for column drags,
		/// PreSelecting then Selecting for range selection, and DropDownScroll.
		/// </summary>
		internal int _nResizeColIndex = -1;
		internal int _nResizeRowIndex = -1;
		/// <summary>
		/// Last point where a reversible sizer line was drawn; drawing the same line again erases
		/// it, so this must stay in step with the screen.
		/// </summary>
		internal Point _ptSizing = Point.Empty;
		internal int _nColMoveStartIndex = -1;
		internal int _nColMoveEndIndex = -1;
		/// <summary>
		/// Mouse-down point; clickedColumnHeader accepts a click only when the mouse-up point
		/// equals it exactly.
		/// </summary>
		internal Point _ptClick = Point.Empty;
		private Rectangle _rectClip = Rectangle.Empty;
		/// <summary>
		/// A 3x3 box around the mouse-down point; leaving it turns a pending column move or
		/// selection into a real drag.
		/// </summary>
		internal Rectangle _rectFUZZ = Rectangle.Empty;
		/// <summary>
		/// Drives auto-scrolling while dragging outside the split. Each tick stops the timer, and
		/// the handler restarts it only when more scrolling is needed.
		/// </summary>
		internal System.Timers.Timer _timerAutoScroll = null;
		internal RowSizingEnum _allowRowSizing = RowSizingEnum.AllRows;
		/// <summary>
		/// When true at the end of an all-rows resize, every row's custom height is cleared to -1,
		/// so all rows take the new default.
		/// </summary>
		internal bool _allowRowSizeDirt = false;
		internal bool _bAllowColMove = true;								// Flag whether Col movement is Allowed
		private bool _bAllowHorzSplit = false;
		private bool _bAllowVertSplit = false;
		/// <summary>
		/// Read according to _splitSizeMode in getSplitClientWidth: a count of columns, an exact
		/// pixel width, or ignored when scalable.
		/// </summary>
		internal int _splitSize = 1;							// Size of split
		internal bool _bAllowHorzSizing = true;
		internal bool _bAllowVertSizing = true;
		internal bool _springMode = false;						// Flag whether _springMode is enabled
		internal SizeModeEnum _splitSizeMode;					// How SplitSize behaves
		internal bool _bExtendRightCol = false;					// Allow right col to fill remainder of grid
		/// <summary>
		/// Spring-mode baselines captured by CalcSpringColumnRatio and used to rescale column
		/// widths when the client width changes.
		/// </summary>
		private int _springWidth;
		private int _originalClientWidth;
		/// <summary>
		/// Re-entrancy guard for OnSize, whose scrolling and scroll bar steps can lead back into
		/// layout code.
		/// </summary>
		internal bool m_onsizing;

		// Selection
		internal bool m_allowColSelect = true;					// Allow Col Selection
		/// <summary>
		/// The handlers below wrap the owner's selected-column and selected-row lists; the two save
		/// lists hold a snapshot taken before a selection change, so a cancelled SelChange can roll
		/// it back.
		/// </summary>
		internal bool m_allowRowSelect = true;					// Allow Row Selection
		internal ColumnSelectionHandler m_colSelectionHandler;
		internal RowSelectionHandler m_rowSelectionHandler;
		internal ArrayList m_saveRowSelection = new ArrayList();
		internal ArrayList m_saveColSelection = new ArrayList();
		internal bool m_saveSelRange;

		// Col. Movement
		internal C1.Win.C1List.Util.DragImage m_dragCol = null;
		internal C1.Win.C1List.Util.ColumnIndicator m_colMoveIndicator = null;
		internal Region m_regionColMove = null;

		// view members
		internal int m_topRow = 0;
		/// <summary>
		/// m_topRow, m_bottomRow, m_leftColumn and m_rightColumn are caches, with -1 meaning
		/// recompute. m_rowOffset and m_colOffset are the scroll positions in content pixels.
		/// </summary>
		internal int m_currentRow = -1;
		internal int m_bottomRow = -1;
		internal int m_rowOffset = 0;
		internal int m_rowTotalHeight = 0;
		internal int m_currentColumn = 0;
		internal int m_leftColumn = -1;
		internal int m_rightColumn = -1;
		internal int m_colOffset = 0;
		internal int m_colTotalWidth = 0;
		private FlatModeHelper m_popup;

		// scrollbars
		internal C1.Win.C1List.Util.VBar m_vertSB;
		/// <summary>
		/// Added to the owner's Controls; their Visibility flag holds the wanted state, and
		/// SetVisible applies it to the control.
		/// </summary>
		internal C1.Win.C1List.Util.HBar m_horzSB;

		// flags
		internal bool m_ignoreAutoComplete;
		internal bool m_ignoreMod;
		internal bool m_editActive;
		internal bool m_locked;
		internal bool m_initializing;
		/// <summary>
		/// Splits with equal group numbers scroll together; setVerticalOffset and
		/// setHorizontalOffset push changes to the rest of the group.
		/// </summary>
		internal int m_vertScrollGroup = 1;
		internal int m_horzScrollGroup = 1;
		/// <summary>
		/// True while AutoScroll runs, so continueMoveColumn ignores mouse moves that arrive during
		/// a timed scroll.
		/// </summary>
		internal bool m_scrollActive = false;

		// button stuff
		internal ButtonState m_buttonState = ButtonState.Normal;
		/// <summary>
		/// Tracks a pressed header or footer button; m_colClicked names its column.
		/// </summary>
		internal HeaderButtonEnum m_buttonPressed = HeaderButtonEnum.None;

		// edit
		internal Point m_editPos = Point.Empty;
		internal bool m_comboVisible;

		// Column stuff
		internal bool m_partialRightColumn;
		/// <summary>
		/// Only the Count of m_fixedColIndices is used: columns 0 to Count-1 are frozen at the left
		/// and never scroll. m_fixScrollLeft is the first scrollable column shown after them (-1
		/// means recompute it from the scroll bar), and m_scrollPos is its pixel offset.
		/// </summary>
		internal bool m_allowFocus = true;						// row is focusable by tab key
		private bool m_serializing = false;		
		internal int m_fixedTotalWidth = 0;
		internal int m_fixScrollLeft = 0;
		internal int m_scrollPos = 0;

		internal bool m_isAujustWidth = false;
		internal bool m_isColSorting = false;
		internal bool _colMoving = false; // move the column was done

		// Hierarchy
		internal Size m_sizeOpenClose = Size.Empty;

		// Cell
		internal int m_colClicked = -1;
		/// <summary>
		/// The hit fields below remember which cell, record selector, header or footer was last
		/// drawn hot, so it can be repainted when the mouse moves away.
		/// </summary>
		internal bool _redrawHit = false;
		internal int m_subrows = 0;
		internal ArrayList m_fixedColIndices = new ArrayList();				// Fixed column indices
		internal int m_fixScrollRight = -1;
		internal bool m_isLeftComplete = true;
		private int _rowHit = -1;
		private int _rowHitCell = -1;
		private int _colHitCell = -1;
		private int _colHitHeader = -1;
		private int _colHitFooter = -1;

		/// <summary>
		/// Deserialization path: there is no owner yet, so the scroll bars are created but not
		/// added to any control, and m_serializing stops the ClientRect setter from springing
		/// columns until Attach clears it.
		/// </summary>
		internal View()
		{
			m_popup = new FlatModeHelper(this);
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
			_initializeScrollBars();
			m_columns = new C1DisplayColumnCollection(this);
			m_serializing = true;
		}

		/// <summary>
		/// The header and caption heights both come from the caption style, which _initializeStyles
		/// derives from this split's heading style.
		/// </summary>
		internal View(Frame f)
		{
			m_owner = f;
			m_popup = new FlatModeHelper(this);
			_initializeStyles();
			InitView();
			_nColHeaderHeight = m_styleCaption.Font.Height + 4;
			_nColFooterHeight = m_styleFooter.Font.Height + 4;
			_nCaptionHeight = m_styleCaption.Font.Height + 4;
			m_columns = new C1DisplayColumnCollection(this);
		}

		/// <summary>
		/// Clones another split. The styles are copied and then re-subscribed, because these copies
		/// are new objects. The rows are rebuilt for the owner's current row count, and this timer
		/// ticks every 100 ms against 50 ms in InitView. The frozen-column ArrayList is assigned by
		/// reference, so both splits share one list.
		/// </summary>
		internal View(View other)
		{
			m_owner = other.m_owner;
			_intializeBMPS();
			m_popup = new FlatModeHelper(this);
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

			m_styleHeading.Reset();
			m_styleRecordSelector.Reset();
			m_styleHeading.StyleChanged += new StyleEventHandler(OnHeadingStyleChanged);
			m_styleCaption.StyleChanged += new StyleEventHandler(OnCaptionStyleChanged);
			m_styleNormal.StyleChanged += new StyleEventHandler(OnNormalStyleChanged);
			m_styleRecordSelector.StyleChanged += new StyleEventHandler(OnRecordSelectorStyleChanged);

			m_dataRect = other.m_dataRect;
			_bShowColHeaders = other._bShowColHeaders;
			_bShowColFooters = other._bShowColFooters;
			_nColHeaderHeight = other._nColHeaderHeight;
			_nColFooterHeight = other._nColFooterHeight;
			m_recordSelectorWidth = other.m_recordSelectorWidth;
			m_recordSelectorVisible = other.m_recordSelectorVisible;
			_allowRowSizing = other._allowRowSizing;
			m_allowColSelect = other.m_allowColSelect;
			_bAllowHorzSizing = other._bAllowHorzSizing;
			_bAllowVertSizing = other._bAllowVertSizing;
			_bAllowHorzSplit = other._bAllowHorzSplit;
			_bAllowVertSplit = other._bAllowVertSplit;
			_bExtendRightCol = other._bExtendRightCol;
			_bFetchRowStyle = other._bFetchRowStyle;
			m_currentRow = other.m_currentRow;
			m_topRow = other.m_topRow;
			m_currentColumn = other.m_currentColumn;
			// -1 forces getLeftCol to recompute from this split's own offset.
			m_leftColumn = -1;
			_borderStyle = other.BorderStyle;
			_borderSide = other._borderSide;
			_borderStyle = other._borderStyle;
			m_clientRect = other.m_clientRect;
			_bAlternatingRows = other._bAlternatingRows;
			_bAllowColMove = other._bAllowColMove;
			_strCaption = other._strCaption;
			_nCaptionHeight = other._nCaptionHeight;

			m_columns = new C1DisplayColumnCollection(this, other.m_columns);
			InitializeRows(m_owner.getMaxRows());
			_initializeScrollBars();
			m_vertSB.Width = other.m_vertSB.Width;
			m_vertSB.Style = other.m_vertSB.Style;
			m_horzSB.Height = other.m_horzSB.Height;
			m_horzSB.Style = other.m_horzSB.Style;
			m_fixedColIndices = other.m_fixedColIndices;
			_timerAutoScroll = new System.Timers.Timer((double)100);
			_timerAutoScroll.Elapsed += new ElapsedEventHandler(this.AutoScroll);
			m_colSelectionHandler = new ColumnSelectionHandler(this, m_owner.m_selCols);
			m_rowSelectionHandler = new RowSelectionHandler(this, m_owner.m_selRows);
			m_vertScrollGroup = other.m_vertScrollGroup;
			m_horzScrollGroup = other.m_horzScrollGroup;
			// The name is copied from the other split.
			m_name = (string)other.m_name.Clone();
		}

		#region IDisposable

		public void Dispose() 
		{
			Dispose(true);
		}

		/// <summary>
		/// Runs the cleanup once. It detaches the scroll bar controls, stops and releases the
		/// timer, unhooks the four style handlers, disposes each display column and removes every
		/// split style from the owner's style context by name. It dereferences m_owner and the
		/// timer, so it expects a view that has an owner and was set up by InitView or the copy
		/// constructor.
		/// </summary>
		public virtual void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if(!this._disposed)
			{
				if(disposing)
				{
					// Dispose managed resources.
					this.m_owner.Controls.Remove(this.m_vertSB.Control);
					this.m_owner.Controls.Remove(this.m_horzSB.Control);
					this.m_vertSB.Dispose(true);
					this.m_horzSB.Dispose(true);
					_timerAutoScroll.Stop();
					_timerAutoScroll.Elapsed -= new ElapsedEventHandler(this.AutoScroll);
					_timerAutoScroll.Dispose();
					_timerAutoScroll = null;
					m_styleHeading.StyleChanged -= new StyleEventHandler(OnHeadingStyleChanged);
					m_styleCaption.StyleChanged -= new StyleEventHandler(OnCaptionStyleChanged);
					m_styleNormal.StyleChanged -= new StyleEventHandler(OnNormalStyleChanged);
					m_styleRecordSelector.StyleChanged -= new StyleEventHandler(OnRecordSelectorStyleChanged);
					foreach (C1DisplayColumn vc in this.m_columns) 
					{
						vc.Dispose();
					}
					this.m_owner._styleContext.RemoveStyle(m_styleNormal.Name);
					this.m_owner._styleContext.RemoveStyle(m_styleCaption.Name);
					this.m_owner._styleContext.RemoveStyle(m_styleRecordSelector.Name);
					this.m_owner._styleContext.RemoveStyle(m_styleFooter.Name);
					this.m_owner._styleContext.RemoveStyle(m_styleHeading.Name);
					this.m_owner._styleContext.RemoveStyle(m_styleInactive.Name);
					this.m_owner._styleContext.RemoveStyle(m_styleSelected.Name);
					this.m_owner._styleContext.RemoveStyle(m_styleHighLightRow.Name);
					this.m_owner._styleContext.RemoveStyle(m_styleEvenRow.Name);
					this.m_owner._styleContext.RemoveStyle(m_styleOddRow.Name);
					this.m_owner._styleContext.RemoveStyle(m_styleGroup.Name);
				}

				// Note disposing has been done.
				_disposed = true;
			}
		}

		#endregion

		#region initialize view

		/// <summary>
		/// The order matters: the scroll bars go first, then the timer, then the image metrics,
		/// which read the owner's resources. The selection handlers need the owner's selection
		/// lists, and the rows need MaxRows, which asks the owner.
		/// </summary>
		internal void InitView()
		{
			_initializeScrollBars();

			_timerAutoScroll = new System.Timers.Timer((double)50);
			_timerAutoScroll.Elapsed += new ElapsedEventHandler(this.AutoScroll);
			_intializeBMPS();
			m_colSelectionHandler = new ColumnSelectionHandler(this, m_owner.m_selCols);
			m_rowSelectionHandler = new RowSelectionHandler(this, m_owner.m_selRows);
			InitializeRows(this.MaxRows);
		}

		/// <summary>
		/// Completes a deserialized view: it attaches the styles and columns, builds the runtime
		/// pieces through InitView and copies the header, footer and selector settings from the
		/// owner. Record selectors show only in CheckBox selection mode. Heights still at zero get
		/// font-based defaults, and the style handlers are hooked only now, so loading does not
		/// fire layout work.
		/// </summary>
		internal virtual void Attach(Frame owner)
		{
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
			foreach (C1DisplayColumn dc in m_columns) 
				dc.Attach(this);

			InitView();
			_bShowColHeaders = owner._bShowColHeaders;
			_bShowColFooters = owner.m_columnFooters;
			m_recordSelectorVisible = owner.m_selectionMode == SelectionModeEnum.CheckBox;

			if (_nColHeaderHeight == 0)
				_nColHeaderHeight = m_styleCaption.Font.Height + 4;
			if (_nColFooterHeight == 0)
				_nColFooterHeight = m_styleFooter.Font.Height + 4;
			if (_nCaptionHeight == 0)
				_nCaptionHeight = m_styleCaption.Font.Height + 4;
			m_serializing = false;
			m_styleHeading.StyleChanged += new StyleEventHandler(OnHeadingStyleChanged);
			m_styleCaption.StyleChanged += new StyleEventHandler(OnCaptionStyleChanged);
			m_styleNormal.StyleChanged += new StyleEventHandler(OnNormalStyleChanged);
			m_styleRecordSelector.StyleChanged += new StyleEventHandler(OnRecordSelectorStyleChanged);

			// A width still equal to the value captured at construction follows the current system
			// scroll bar width.
			if (m_recordSelectorWidth == m_defRecSelWidth)
				m_recordSelectorWidth = SystemInformation.VerticalScrollBarWidth;
		}

		// this is here to shut ms designer up
		public override string ToString()
		{
			// An empty string keeps designer displays from showing the type name.
			return "";
		}

		/// <summary>
		/// Number of frozen columns.
		/// </summary>
		public int FixedCols()
		{
			return m_fixedColIndices.Count;
		}

		/// <summary>
		/// Each split style is created with Style.AddStyle from the owner's matching style, except
		/// the caption, which is built on this split's heading style and aligned near. Only four of
		/// them get change handlers, because only those affect layout or a whole area.
		/// </summary>
		private void _initializeStyles()
		{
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

			m_styleHeading.StyleChanged += new StyleEventHandler(OnHeadingStyleChanged);
			m_styleCaption.StyleChanged += new StyleEventHandler(OnCaptionStyleChanged);
			m_styleNormal.StyleChanged += new StyleEventHandler(OnNormalStyleChanged);
			m_styleRecordSelector.StyleChanged += new StyleEventHandler(OnRecordSelectorStyleChanged);
		}

		/// <summary>
		/// Creates each bar only once and starts it hidden; the bars join the owner's controls only
		/// when an owner exists.
		/// </summary>
		private void _initializeScrollBars()
		{
			if (m_vertSB == null) 
			{
				m_vertSB = new C1.Win.C1List.Util.VBar(this);
				m_vertSB.SetVisible(false);
			}

			if (m_horzSB == null) 
			{
				m_horzSB = new C1.Win.C1List.Util.HBar(this);
				m_horzSB.SetVisible(false);
			}

			if (m_owner != null) 
			{
				m_owner.Controls.Add(m_vertSB.Control);
				m_owner.Controls.Add(m_horzSB.Control);
			}
		}

		/// <summary>
		/// Stores the size of the Close image in m_sizeOpenClose; the image must exist in the
		/// owner's resources.
		/// </summary>
		private void _intializeBMPS()
		{
			Bitmap bmp = (Bitmap)this.m_owner.m_resources[ImageResourcesEnum.Close];
			m_sizeOpenClose = bmp.Size;
		}
		#endregion

		#region columns

		/// <summary>
		/// Content x where the first column starts; subclasses can reserve space before it.
		/// </summary>
		protected virtual int getLeftStartPos()
		{
			return 0;
		}

		/// <summary>
		/// Lays out the frozen columns from the start position and returns their total width with
		/// dividers. For example, widths 50 and 70 with 1 px dividers give lefts 0 and 51 and a
		/// total of 122. As a side effect it resets m_fixScrollLeft to the frozen count, which
		/// means the first scrollable column follows straight after the frozen block.
		/// </summary>
		internal int GetFixedTotalWidth()
		{
			m_fixedTotalWidth = 0;
			int frozenCols = m_fixedColIndices.Count;
			if (frozenCols <= 0)
			{
				return 0;
			}

			int left = this.getLeftStartPos();
			for (int j = 0; j < frozenCols; j++)
			{
				// Columns up to the frozen count are taken by position; hidden ones take no space.
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[j];
				if (dc != null && dc.Visible)
				{
					dc.Left = left;
					left += dc.Width + dc.ColumnDivider.Width;
					m_fixedTotalWidth += dc.Width + dc.ColumnDivider.Width;
				}
			}

			m_fixScrollLeft = frozenCols;

			return m_fixedTotalWidth;
		}


		/// <summary>
		/// Sum of all visible column widths with dividers, without the right-column extension.
		/// </summary>
		internal int _totColWidths()
		{
			int w = 0;

			for (int c = 0; c < this.MaxCols; c++)
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];
				if (dc != null && dc.Visible)
				{
					w += dc.Width + dc.ColumnDivider.Width;
				}
			}
			return w;
		}

		/// <summary>
		/// Gives each visible column its content-space Left and totals m_colTotalWidth. With frozen
		/// columns, the scrollable columns before m_fixScrollLeft are skipped and keep their old
		/// Left. For example, with 1 frozen column and m_fixScrollLeft 3, columns 0, 3, 4, … are
		/// packed side by side. When m_fixScrollLeft is -1 every column qualifies.
		/// </summary>
		internal virtual void computeColumnPositions()
		{
			int left = this.getLeftStartPos();
			m_colTotalWidth = 0;
			for (int j = 0; j < this.MaxCols; j++)
			{
				int frozenCols = m_fixedColIndices.Count;

				C1DisplayColumn dc = (C1DisplayColumn)m_columns[j];
				if (dc != null && dc.Visible)
				{
					if (frozenCols == 0)
					{
						dc.Left = left;
						left += dc.Width + dc.ColumnDivider.Width;
						m_colTotalWidth += dc.Width + dc.ColumnDivider.Width;
						continue;
					}
					else if (j < frozenCols || j >= m_fixScrollLeft)
					{
						dc.Left = left;
						left += dc.Width + dc.ColumnDivider.Width;
						m_colTotalWidth += dc.Width + dc.ColumnDivider.Width;
						continue;
					}
				}
			}
		}

		// critically important.....
		// this method needs to be fast.

		/// <summary>
		/// Computes the top positions of all visible rows
		/// given the default row height and any custom heights.
		/// </summary>
		internal void computeRowPositions()
		{
			// Hidden rows keep their previous Top and add no height. For example, with the default
			// 16 px row pitch the tops go 0, 16, 32, and a row with custom height 20 then takes 21
			// px including the divider.
			int top = 0;
			m_rowTotalHeight = 0;
			if (m_rows.Count == 0) 
			{
				return;
			}

			// m_rows can hold one more entry than MaxRows (the add-new row), so the loop stops at
			// the smaller count.
			int rows = Math.Min(this.MaxRows, m_rows.Count);
			for (int r = 0; r < rows; r++) 
			{
				ViewRow vr = m_rows[r];
				if (vr != null && vr.Visible)
				{
					vr.Top = top;
					top += getRowHeight(r);
					m_rowTotalHeight += getRowHeight(r);
				}
			}
		}
		#endregion

		#region Spring Mode

		/// <summary>
		/// Stores the data width and the summed width of the visible, sizable columns, then gives
		/// each such column its share. For example, widths 100 and 300 give ratios 0.25 and 0.75.
		/// </summary>
		internal void CalcSpringColumnRatio() 
		{
			_springWidth = 0;
			_originalClientWidth = m_dataRect.Width;

			for (int c = 0; c < this.MaxCols; c++) 
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];
				if (dc != null && dc.Visible && dc.AllowSizing) 
				{
					_springWidth += dc.Width;
				}
			}

			for (int c = 0; c < this.MaxCols; c++) 
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];
				if (dc != null && dc.Visible && dc.AllowSizing) 
				{
					dc.SpringRatio = (float)dc.Width / (float)_springWidth;
				}
			}


		}

		/// <summary>
		/// Rescales each sizable column to newWidth / originalWidth × springWidth × ratio. With an
		/// original width of 400, a spring width of 400, a ratio of 0.25 and a new width of 600,
		/// the column becomes 150 px. A result below MinWidth leaves that column unchanged. It runs
		/// only in spring mode and after the owner has finished initializing.
		/// </summary>
		internal void SpringColumns(Rectangle oldrect, Rectangle newrect) 
		{
			if (!_springMode)
				return;

			if (!m_owner.m_initComplete)
				return;

			int newWidth = newrect.Width - this.StatusWidth;

			for (int c = 0; c < this.MaxCols; c++) 
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];
				if (dc != null && dc.Visible && dc.AllowSizing) 
				{
					int newW = (int)((float)newWidth / (float)_originalClientWidth * _springWidth * dc.SpringRatio);
					if (newW >= dc.MinWidth) 
					{
						dc.setWidth(newW);
					}
				}
			}
			Invalidate();
		}
		#endregion

		#region drawing 

		/// <summary>
		/// The caption is a strip across the top of the split, _nCaptionHeight tall, painted only
		/// when the text is non-empty and the strip meets the clip.
		/// </summary>
		private void _drawCaption(PaintEventArgs e)
		{
			if (_strCaption.Length == 0)
				return;

			Rectangle r = this.ClientRect;
			r.Height = _nCaptionHeight;

			if (e.ClipRectangle.IntersectsWith(r))
				m_styleCaption.Draw(e.Graphics, r, _strCaption);
		}

		/// <summary>
		/// Row codes: a row of 0 or more is a data row, -1 is the header corner and any other
		/// negative value is the footer corner. The rectangle sits at the client's left edge; in
		/// right-to-left layout it moves to the right edge, inside the vertical scroll bar when
		/// that bar shows. Its width is StatusWidth, so hidden selectors give a zero-width
		/// rectangle.
		/// </summary>
		protected internal virtual Rectangle getRecordSelectorRect(int row)
		{
			Rectangle rect = m_headerRect;

			if (row >= 0)
			{
				rect = m_dataRect;
				rect.Height = this.getRowHeight(row);
				rect.Y = this.getRowTop(row);
			}
			else if (row == -1)
			{
				rect.Height = _nColHeaderHeight;
			}
			else
			{
				rect.Height = _nColFooterHeight;
				rect.Y = m_footerRect.Top;
			}
			
			rect.X = m_clientRect.X;
			
			if (m_owner.RightToLeft == RightToLeft.Yes)
			{
				rect.X = m_clientRect.Right - StatusWidth;
				if (m_vertSB.Visibility)
					rect.X -= m_vertSB.Width;
			}
			rect.Width = StatusWidth;

			return rect;
		}

		/// <summary>
		/// Replaces the graphics clip with the selector column over the data area, mirrored for
		/// right-to-left; OnPaint restores the clip afterwards.
		/// </summary>
		internal void clipRecordSelectors(PaintEventArgs e)
		{
			Rectangle clip = m_dataRect;

			clip.X = m_clientRect.X ;
			clip.Width = StatusWidth;
			
			if (m_owner.RightToLeft == RightToLeft.Yes)
			{
				clip.X = m_clientRect.Right - StatusWidth;
				if (m_vertSB.Visibility)
					clip.X -= m_vertSB.Width;
			}
			e.Graphics.SetClip(clip);
		}

		/// <summary>
		/// These three lookups prefer a user-supplied image and fall back to the built-in resource.
		/// </summary>
		private Image _getAddNewImg()
		{
			Image mod = (Image)m_owner.m_userResources[ImageResourcesEnum.AddNewRow];
			if (mod == null)
				mod = (Image)m_owner.m_resources[ImageResourcesEnum.AddNewRow];

			return mod;
		}

		private Image _getModRowImg()
		{
			Image mod = (Image)m_owner.m_userResources[ImageResourcesEnum.ModRow];
			if (mod == null)
				mod = (Image)m_owner.m_resources[ImageResourcesEnum.ModRow];

			return mod;
		}

		private Image _getCurRowImg()
		{
			Image mod = (Image)m_owner.m_userResources[ImageResourcesEnum.CurrentRow];
			if (mod == null)
				mod = (Image)m_owner.m_resources[ImageResourcesEnum.CurrentRow];

			return mod;
		}

		/// <summary>
		/// Fills the space below the last row with selector cells one RowHeight apart until the
		/// data bottom. With rows present it starts just under the bottom row's selector; with none
		/// it starts at the data top.
		/// </summary>
		internal void drawEmptyRecSelectors(PaintEventArgs e) 
		{
			Rectangle rect;
			if (m_rows.Count > 0) 
			{
				int row = this.getBottomRow();
				rect = this.getRecordSelectorRect(row);
				rect.Y = rect.Bottom;		// beginning y cordinate of first empty row
			}
			else 
			{
				rect = this.ClientRect;
				rect.Y = m_dataRect.Top;
				rect.Height = RowHeight;
				rect.Width = StatusWidth;
			}

			if (rect.Bottom < m_dataRect.Bottom) 
			{
				while (rect.Top < m_dataRect.Bottom) 
				{
					Image mod = (Image)m_owner.m_userResources[ImageResourcesEnum.StandardRow];
					m_styleRecordSelector.Draw(e.Graphics, rect, mod);
					rect.Offset(0, RowHeight);
				}
			}
		}

		/// <summary>
		/// The background is filled, then the rectangle shrinks 1 px for the cell face. The face is
		/// hot when the pointer is inside it with the left button down. With a renderer, the
		/// renderer draws first and returns the parts it drew, and the style draws only the
		/// remaining parts. The check box shows the row's selection, or for the header (-1) the
		/// all-selected state.
		/// </summary>
		internal void drawVisibleRecordSelector(Graphics g, int row, Rectangle clip) 
		{
			Rectangle r = this.getRecordSelectorRect(row);
			if (clip.IntersectsWith(r))
			{
				Brush b = new SolidBrush(this.m_styleRecordSelector.BackColor);
				g.FillRectangle(b, r);
				r.Inflate(-1, -1);
				b.Dispose();

				if (r.Width > 0 && r.Height > 0) 
				{
					Style style = m_styleRecordSelector.Clone();
					bool hot = false;
					Point pt = Control.MousePosition;
					pt = new Point(pt.X, Control.MousePosition.Y);
					Point p = m_owner.PointToClient(pt);

					if (r.Contains(p) && Control.MouseButtons == MouseButtons.Left)
						hot = true;

					if (m_owner.Renderer != null)
					{
						int splitIndex = m_owner.m_splits.IndexOf(this);
						GridRenderer.CellType cell = GridRenderer.CellType.RecordSelector;
						if (hot)
							cell = GridRenderer.CellType.RecordSelectorSelected;
						DrawCellFlags flags = m_owner.RenderCell(g, r,
							splitIndex,
							row, -1, "", style, cell);
						style.Draw(g, r, "", false, hot, (DrawCellFlags)((int)DrawCellFlags.All & ~(int)flags));
					}
					else
					{
						style.Draw(g, r, "", false, hot);
					}
					// The row index is passed to IsSelected as the bookmark compared against the
					// owner's selected-row list.
					ButtonState bState = ButtonState.Normal;
					if (row == -1)
						bState = this.GetAllSelectedState();
					else
						bState = IsSelected(row) ? ButtonState.Checked : ButtonState.Normal;

					ControlPaint.DrawCheckBox(g, r, bState);
				}
			}
		}

		/// <summary>
		/// Draws the selectors from top to bottom row; when m_rows is empty the visibility check is
		/// skipped.
		/// </summary>
		internal virtual void drawVisibleRecordSelectors(PaintEventArgs e) 
		{
			if (this.MaxRows > 0 && this.VisibleCols > 0)
				for (int r = this.getTopRow(); r <= this.getBottomRow(); r++) 
				{
					if (m_rows.Count <= 0 || m_rows[r].Visible)
						this.drawVisibleRecordSelector(e.Graphics, r, e.ClipRectangle);
				}
		}

		/// <summary>
		/// The header and footer corners are drawn first under the current clip; then the clip
		/// narrows to the selector column for the data rows, and to the empty rows when the owner
		/// pads the area.
		/// </summary>
		private void _drawRecordSelectors(PaintEventArgs e)
		{
			int cols = VisibleCols;
			Rectangle r;

			if (_bShowColHeaders && cols > 0)
			{
				r = this.getRecordSelectorRect(-1);
				Rectangle clip = e.ClipRectangle;

				if (clip.IntersectsWith(r))
				{
					if (m_owner.ShowHeaderCheckBox)
						drawVisibleRecordSelector(e.Graphics, -1, e.ClipRectangle);
					else
					{
						Image im = (Image)m_owner.m_userResources[ImageResourcesEnum.HeaderRow];
						if (m_owner.Renderer != null)
						{
							int splitIndex = m_owner.m_splits.IndexOf(this);
							m_owner.RenderCell(e.Graphics, r,
								splitIndex,
								-1, -1, "", m_styleRecordSelector, GridRenderer.CellType.TopLeft);
							m_styleRecordSelector.Draw(e.Graphics, r, im, DrawCellFlags.Content);
						}
						else
						{
							m_styleRecordSelector.Draw(e.Graphics, r, im);
						}
					}
				} 
			}

			if (_bShowColFooters && cols > 0)
			{
				r = getRecordSelectorRect(-2);
				if (e.ClipRectangle.IntersectsWith(r))
				{
					Image mod = (Image)m_owner.m_userResources[ImageResourcesEnum.FooterRow];
					if (m_owner.Renderer != null)
					{
						int splitIndex = m_owner.m_splits.IndexOf(this);
						m_owner.RenderCell(e.Graphics, r,
							splitIndex,
							-2, -1, "", m_styleRecordSelector, GridRenderer.CellType.BottomLeft);
						m_styleRecordSelector.Draw(e.Graphics, r, mod, DrawCellFlags.Content);
					}
					else
					{
						// Without a renderer the footer corner gets a dark line at its top and
						// bottom, with the face inset 1 px between them.
						Pen p = new Pen(SystemColors.ControlDark);
						e.Graphics.DrawLine(p, r.Left, r.Top, r.Right, r.Top);
						r.Y += 1;
						r.Height -= 1;
						m_styleRecordSelector.Draw(e.Graphics, r, mod);
						e.Graphics.DrawLine(p, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
						p.Dispose();
					}
				}
			}

			clipRecordSelectors(e);

			drawVisibleRecordSelectors(e);
			if (m_owner.m_emptyRows && cols > 0)
				drawEmptyRecSelectors(e);
		}

		/// <summary>
		/// Linear search of the owner's selected-row list; returns the position in that list, or
		/// -1.
		/// </summary>
		internal int GetSelected(int bookmark) 
		{
			int count = m_owner.m_selRows.Count;

			if (count == 0)
				return -1;

			int index = -1;
			for (int i = 0; i < count; i++) 
			{
				if (bookmark == m_owner.m_selRows[i]) 
				{
					index = i;
					break;
				}
			}

			return index;
		}

		internal bool IsSelected(int bookmark) 
		{
			return (GetSelected(bookmark) >= 0);
		}

		/// <summary>
		/// Normal when nothing is selected, Checked when the selected count equals the row count,
		/// and Checked|Inactive (a mixed state) otherwise.
		/// </summary>
		internal ButtonState GetAllSelectedState() 
		{
			if (m_owner.m_selRows.Count == 0)
				return ButtonState.Normal;

			if (m_owner.m_selRows.Count == m_rows.Count) 
			{
				return ButtonState.Checked;
			} 
			else 
			{
				return ButtonState.Checked | ButtonState.Inactive;
			}
		}

		internal int getColTotalWidth() 
		{
			return m_colTotalWidth;
		}

		/// <summary>
		/// Width plus divider. When _bExtendRightCol is set and the columns are narrower than the
		/// data area, the last visible column absorbs the gap. For example, with a 500 px data
		/// area, 420 px of columns and a last column of 100+1, the last column gets 181.
		/// </summary>
		internal int getColumnWidth(int col) 
		{
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];

			int w = dc.Width + dc.ColumnDivider.Width;

			if (_bExtendRightCol && m_colTotalWidth < m_dataRect.Width && col == this.PrevVisibleCol(this.MaxCols - 1)) 
			{
				w += m_dataRect.Width - m_colTotalWidth;
			}
			return w;
		}

		/// <summary>
		/// Frozen columns ignore the horizontal offset. Left to right: X = client left +
		/// StatusWidth + Left − offset; for example, 0 + 16 + 120 − 50 = 86. Right to left mirrors
		/// this from the client's right edge, 1 px further right, and inside the scroll bar when it
		/// shows.
		/// </summary>
		internal virtual Rectangle getColumnHeadingRect(int col)
		{
			if (!_bShowColHeaders)
				return Rectangle.Empty;

			Rectangle rect = m_headerRect;

			rect.Height = _nColHeaderHeight;
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];
			int frozenCols = m_fixedColIndices.Count;

			int startOffset = 0;
			if (col >= frozenCols)
			{
				startOffset = m_colOffset;
			}

			rect.Width = getColumnWidth(col);

			if (m_owner.RightToLeft != RightToLeft.Yes)
				rect.X = m_clientRect.Left + StatusWidth + dc.Left - startOffset;
			else
			{
				rect.X = m_clientRect.Right - StatusWidth - dc.Left - rect.Width + startOffset + 1;
				if (m_vertSB.Visibility)
					rect.X -= m_vertSB.Width;
			}

			return rect;
		}

		/// <summary>
		/// Reuses the heading geometry by forcing _bShowColHeaders on for one call, because the
		/// heading method returns Empty when headers are hidden. The flag is restored, then the
		/// rectangle is moved into the footer band.
		/// </summary>
		protected internal virtual Rectangle getColumnFooterRect(int col) 
		{
			if (!_bShowColFooters)
				return Rectangle.Empty;
			bool wasShowColHeaders = _bShowColHeaders;
			_bShowColHeaders = true;
			Rectangle rect = this.getColumnHeadingRect(col);
			_bShowColHeaders = wasShowColHeaders;
			rect.Y = m_footerRect.Top;
			rect.Height = _nColFooterHeight;
			return rect;
		}

		/// <summary>
		/// Grows the client rectangle 2 px outward on each requested side before drawing, so the
		/// border sits just outside the content. FixedSingle draws flat, Fixed3D draws sunken and
		/// None draws nothing.
		/// </summary>
		private void _drawBorders(PaintEventArgs e) 
		{
			if (_borderSide == (Border3DSide)0 || m_owner == null)
				return;

            Border3DStyle style = Border3DStyle.Sunken;
			switch (this.BorderStyle) 
			{
				case BorderStyle.None:
                    return;
				case BorderStyle.FixedSingle:
					style = Border3DStyle.Flat;
					break;
				case BorderStyle.Fixed3D:
					break;
			}

			Rectangle r = ClientRect;

            if ((_borderSide & Border3DSide.Left) != 0)
            {
                r.X -= 2;
                r.Width += 2;
			}

			if ((_borderSide & Border3DSide.Right) != 0)
				r.Width += 2;

			if ((_borderSide & Border3DSide.Top) != 0) 
			{
				r.Y -= 2;
				r.Height += 2;
			}

			if ((_borderSide & Border3DSide.Bottom) != 0)
				r.Height += 2;

			ControlPaint.DrawBorder3D(e.Graphics, r, style, this.BorderSide);
		}

		/// <summary>
		/// A clone, so the per-paint border, image and alignment tweaks never change the column's
		/// own heading style.
		/// </summary>
		internal Style getColumnHeaderStyle(C1DisplayColumn dc) 
		{
			Style style = dc.HeadingStyle.Clone();
			return style;
		}

		/// <summary>
		/// Builds a per-paint heading style: pressed button headers draw flat, and in popup mode
		/// the header under the mouse is raised. Divider borders are dropped when this column or
		/// column col−1 has dividers turned off, except on the first visible column. A sort arrow
		/// goes right of the text, near and far swap for right-to-left, and hot or pressed comes
		/// from the live mouse state.
		/// </summary>
		internal void drawColumnHeader(Graphics g, int col, Rectangle clip) 
		{
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];

			if (dc == null || !dc.Visible)
				return;

			Rectangle rect = getColumnHeadingRect(col);

			if (!clip.IntersectsWith(rect))
				return;

			Style style = getColumnHeaderStyle(dc);

			if (m_buttonPressed == HeaderButtonEnum.Header && col == m_colClicked)
			{
				style.Borders.BorderType = BorderTypeEnum.Flat;
			} 
			else if (m_owner.m_flatMode == FlatModeEnum.Popup && m_popup.isRaised(PopupEnum.ColHeader, rect, col, 0)) 
			{
				style.Borders.BorderType = BorderTypeEnum.Raised; 
			}

			if (!dc.HeaderDivider)
				style.Borders.Right = 0;

			if (col != this.nextColumn(0) && !((C1DisplayColumn)m_columns[col - 1]).HeaderDivider)
				style.Borders.Left = 0;
			
			// sort indicator
			Bitmap bmp = null;
			// The sort direction of the underlying data column picks the up or down arrow bitmap.
			if (dc.m_dataCol.m_sortDir == SortDirEnum.ASC)
				bmp = (Bitmap)m_owner.m_resources[ImageResourcesEnum.SortUp];
			else if (dc.m_dataCol.m_sortDir == SortDirEnum.DESC)
				bmp = (Bitmap)m_owner.m_resources[ImageResourcesEnum.SortDn];

			if (bmp != null)
			{
				style.ForegroundImage = bmp;
				style.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.RightOfText;
			}

			// RTL
			if (m_owner.RightToLeft == RightToLeft.Yes)
			{	
				if (style.HorizontalAlignment == AlignHorzEnum.Far)
					style.HorizontalAlignment = AlignHorzEnum.Near;
				else if (style.HorizontalAlignment == AlignHorzEnum.Near)
					style.HorizontalAlignment = AlignHorzEnum.Far;
			}

			bool down = false;
			bool hot = false;

			Point pt = Control.MousePosition;
			pt = new Point(pt.X, Control.MousePosition.Y);
			Point p = m_owner.PointToClient(pt);

			// Don't have the mouse be able
			// to display 3D in non-frozen right
			// columns.
			Rectangle tmpRect = rect;
			// With frozen columns, a scrollable header counts as hot only to the right of
			// m_fixedTotalWidth, where it is not covered by the frozen block.
			if (m_fixedColIndices.Count > 0 && col >= m_fixedColIndices.Count)
			{
				tmpRect.Intersect(new Rectangle(
					m_fixedTotalWidth, 0, 1000, 1000));
			}

			// No hot look while a column-move indicator exists, so a header being dragged over
			// does not light up.
			if (tmpRect.Contains(p) && clip.Contains(p) && m_colMoveIndicator == null)
			{
				hot = true;

				if (Control.MouseButtons == MouseButtons.Left)
					down = true;
			}

			if (m_owner.Renderer != null)
			{
				int splitIndex = m_owner.m_splits.IndexOf(this);
				GridRenderer.CellType cell = GridRenderer.CellType.ColumnHeader;
				if (hot)
					cell = GridRenderer.CellType.ColumnHeaderHot;
				if (down)
					cell = GridRenderer.CellType.ColumnHeaderSelected;
				DrawCellFlags flags = m_owner.RenderCell(g, rect,
					splitIndex,
					-1, col, dc.m_dataCol.Caption,
					style, cell);
				style.Draw(g, rect, dc.m_dataCol.Caption, hot, down, m_headerRect,
					(DrawCellFlags)((int)DrawCellFlags.All & ~(int)flags));
			}
			else
			{
				style.Draw(g, rect, dc.m_dataCol.Caption, hot, down, m_headerRect);
			}
		}

		/// <summary>
		/// The frozen headers are drawn after the scrollable ones, so they end up on top of any
		/// scrollable header that slides under them.
		/// </summary>
		internal void drawColumnHeaders(PaintEventArgs e)
		{
			if (_bShowColHeaders)
			{
				for (int c = this.getLeftCol(); c <= this.getRightCol(); c++)
				{
					this.drawColumnHeader(e.Graphics, c, e.ClipRectangle);
				}

				if (m_fixedColIndices.Count != 0)
				{
					for (int i = 0; i < m_fixedColIndices.Count; i++)
					{
						this.drawColumnHeader(e.Graphics, i, e.ClipRectangle);
					}
				}
			}
		}

		/// <summary>
		/// Same border rules as headers, using FooterDivider, with dark lines drawn along the
		/// footer's top and bottom.
		/// </summary>
		internal void drawColumnFooter(PaintEventArgs e, int col, Pen p) 
		{
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];
			if (dc != null && dc.Visible)
			{
				Rectangle rect = getColumnFooterRect(col);
				if (!e.ClipRectangle.IntersectsWith(rect)) 
					return;

				Style style = dc.FooterStyle.Clone();
				
				if (m_buttonPressed == HeaderButtonEnum.Footer && col == m_colClicked) 
				{
					style.Borders.BorderType = BorderTypeEnum.Flat;
				}
				else if (m_owner.m_flatMode == FlatModeEnum.Popup && m_popup.isRaised(PopupEnum.ColFooter, rect, col, 0)) 
				{
					style.Borders.BorderType = BorderTypeEnum.Raised; 
				}
				if (!dc.FooterDivider)
					style.Borders.Right = 0;

				if (col != this.NextVisibleCol(0) && !((C1DisplayColumn)m_columns[col - 1]).FooterDivider)
					style.Borders.Left = 0;

				// RTL
				if (m_owner.RightToLeft == RightToLeft.Yes)
				{	
					if (style.HorizontalAlignment == AlignHorzEnum.Far)
						style.HorizontalAlignment = AlignHorzEnum.Near;
					else if (style.HorizontalAlignment == AlignHorzEnum.Near)
						style.HorizontalAlignment = AlignHorzEnum.Far;
				}
				
				style.Draw(e.Graphics, rect, dc.m_dataCol.FooterText);
				e.Graphics.DrawLine(p, rect.Left, rect.Top, rect.Right, rect.Top);
				e.Graphics.DrawLine(p, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
			}
		}

		internal void drawColumnFooters(PaintEventArgs e) 
		{
			if (_bShowColFooters) 
			{
				// One pen serves all footers and is disposed after the loop.
				Pen p = new Pen(SystemColors.ControlDark);
				for (int c = this.getLeftCol(); c <= this.getRightCol(); c++) 
				{
					this.drawColumnFooter(e, c, p);
				}
				for (int i = 0; i < m_fixedColIndices.Count; i++)
				{
					this.drawColumnFooter(e, i, p);
				}
				p.Dispose();
			}
		}

		internal int getRowLeft(int row)
		{
			return 0;
		}

		/// <summary>
		/// Converts a content Top to a control Y: data top + Top − vertical offset. For example, 40
		/// + 160 − 96 = 104. Rows outside 0..MaxRows−1, or an empty row list, give 0.
		/// </summary>
		internal int getRowTop(int row) 
		{
			if (m_rows.Count == 0 || row < 0 || row > MaxRows - 1)
				return 0;

			return m_dataRect.Top + m_rows[row].Top - m_rowOffset;
		}

		/// <summary>
		/// RowHeight (the owner height plus the divider) unless the row is visible and has a
		/// positive custom height, in which case it uses that height plus the divider. For example,
		/// _rowHeight 15 with a 1 px divider gives 16, and a custom height of 30 gives 31.
		/// Out-of-range rows give 0.
		/// </summary>
		internal int getRowHeight(int row) 
		{
			if (row < 0 || row > (m_rows.Count - 1))
				return 0;
			int rc = this.RowHeight;
			
			if (((ViewRow) m_rows[row]).Height > 0 && ((ViewRow) m_rows[row]).Visible)
				rc = ((ViewRow) m_rows[row]).Height + this.RowDivider.Width;
			return rc;
		}

		// calculate the cell boundary rectangle

		private Rectangle _getCellRect(int row, int col) 
		{
			// Unlike getCellRect, this ignores frozen columns and right-to-left layout and uses
			// the bare column width without divider or extension.
			Rectangle rc = m_headerRect;

			rc.Y = getRowTop(row);

			rc.Height = getRowHeight(row);
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];

			rc.X = m_clientRect.Left + StatusWidth + dc.Left - m_colOffset;
			rc.Width = dc.Width;

			return rc;
		}

		internal Rectangle cellTextRect(int row, int col) 
		{
			return this.getCellTextRect(row, col);
		}

		/// <summary>
		/// Pixels reserved for a drop-down button: the system vertical scroll bar width when the
		/// column has a button that is always shown or the cell is active, otherwise 0.
		/// </summary>
		internal int adjustForButtons(int row, int col, bool button, bool buttonAlways, bool activecell) 
		{
			int button_width = 0;
			if (button) 
			{
				if (buttonAlways || activecell) 
				{
					button_width = SystemInformation.VerticalScrollBarWidth;
				}
			}
			return button_width;
		}

		/// <summary>
		/// Editor area: the current cell's text rectangle, reduced to the style's content area and
		/// narrowed by the button width, with the cell treated as active.
		/// </summary>
		protected virtual Rectangle getEditRect(Style style)
		{
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[m_currentColumn];

			Rectangle rc = cellTextRect(m_currentRow, m_currentColumn);

			rc = style.ContentRect(rc);

			rc.Width -= adjustForButtons(m_currentRow, m_currentColumn, dc.Button, dc.ButtonAlways, true);

			return rc;
		}

		/// <summary>
		/// Uses the style computed for the current cell's display text, so borders and padding
		/// match what is painted.
		/// </summary>
		internal Rectangle getEditRect() 
		{
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[m_currentColumn];
			Style style = getSellaRex(m_currentRow, m_currentColumn, getData(m_currentRow, dc));
			return getEditRect(style);
		}

		/// <summary>
		/// The cell rectangle minus the column divider and the row divider, i.e. the area inside
		/// the grid lines; a 101×16 cell with 1 px dividers gives 100×15.
		/// </summary>
		internal Rectangle getCellTextRect(int row, int col) 
		{
			Rectangle rc = getCellRect(row, col);
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];

			rc.Width -= dc.ColumnDivider.Width;
			rc.Height -= this.RowDivider.Width;
			return rc;
		}

		internal virtual Rectangle cellRect(int row, int col) 
		{
			return getCellRect(row, col);
		}

		/// <summary>
		/// Same horizontal rule as getColumnHeadingRect (frozen columns are not offset, right to
		/// left is mirrored, but without the extra pixel), with the vertical extent taken from the
		/// row. The width includes the divider and any right-column extension.
		/// </summary>
		internal virtual Rectangle getCellRect(int row, int col) 
		{
			Rectangle rc = m_headerRect;

			rc.Y = getRowTop(row);

			rc.Height = getRowHeight(row);
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];

			if (dc == null)
				return Rectangle.Empty;

			int frozenCols = m_fixedColIndices.Count;

			int startOffset = 0;
			if (col >= frozenCols)
			{
				startOffset = m_colOffset;
			}

			rc.Width = getColumnWidth(col);

			if (m_owner.RightToLeft != RightToLeft.Yes)
				rc.X = m_clientRect.Left + StatusWidth + dc.Left - startOffset;
			else
			{
				rc.X = m_clientRect.Right - StatusWidth - dc.Left - rc.Width + startOffset;
				if (m_vertSB.Visibility)
					rc.X -= m_vertSB.Width;
			}

			return rc;
		}

		internal virtual int getCellTop(C1DisplayColumn dc)
		{
			return 0;
		}

		/// <summary>
		/// Content area of a cell: its text rectangle reduced by the borders and padding of the
		/// cell's computed style.
		/// </summary>
		internal Rectangle getCellInternalRect(int row, int col) 
		{
			Rectangle cell = cellTextRect(row, col);
			Style style = getSellaRex(row, (C1DisplayColumn)m_columns[col]);
			return style.ContentRect(cell);
		}

		/// <summary>
		/// Drawn only for the current split while it has focus and the flag set by drawCell is on.
		/// The highlight modes draw nothing here, because getSellaRex already colours those cells.
		/// The rectangle is clipped to the data area so a partly scrolled cell is not outlined
		/// outside it.
		/// </summary>
		protected virtual void drawMarquee(PaintEventArgs e) 
		{
			if (!_bDrawMarquee)
				return;

			if (!HasFocus)
				return;

			if (this != m_owner.m_views.CurrentView)
				return;

			if (MaxCols < 1)
			    return;

			Rectangle r = cellTextRect(m_currentRow, m_currentColumn);

			C1DisplayColumn dc = (C1DisplayColumn)m_columns[m_currentColumn];
			if (!dc.Visible)
				return;

			if (dc.ButtonText)
				r.Inflate(-1, -1);

			r.Intersect(m_dataRect);

			Pen pen, pen1;
			MarqueeEnum marquee = _marquee;
			// if marquee enum is FloatingEditor fallback on Dotted border when
			// any ValueItem presentation is enabled
			if (marquee == MarqueeEnum.FloatingEditor && hasSpecialVItems())
				marquee = MarqueeEnum.DottedCellBorder;
			switch(marquee)
			{
				case MarqueeEnum.HighlightCell:
				case MarqueeEnum.HighlightRow:
					break;
				case MarqueeEnum.DottedCellBorder:
					ControlPaint.DrawFocusRectangle(e.Graphics, r);
					break;
				case MarqueeEnum.DottedRowBorder:
				{
					// The dotted row border runs from the data left edge to the right edge of the
					// rightmost displayed column's cell.
					Rectangle cellRect = cellTextRect(m_currentRow, this.getRightCol());
					r.X = m_dataRect.X;
					r.Width = cellRect.Right - m_dataRect.Left;
					ControlPaint.DrawFocusRectangle(e.Graphics, r);
				}
					break;
				case MarqueeEnum.HighlightRowRaiseCell:
				{
					// The raised-cell look: top and left edges in the cell's foreground colour,
					// right and bottom edges in black.
					pen = new Pen(Color.Black, 1);
					Style style = getSellaRex(m_currentRow, (C1DisplayColumn)m_columns[m_currentColumn]);
					pen1 = new Pen(style.ForeColor, 1);
					e.Graphics.DrawLine(pen1, r.Left, r.Bottom, r.Left, r.Top);
					e.Graphics.DrawLine(pen1, r.Left, r.Top, r.Right, r.Top);
					e.Graphics.DrawLine(pen,  r.Right, r.Top, r.Right, r.Bottom);
					e.Graphics.DrawLine(pen,  r.Right, r.Bottom, r.Left, r.Bottom);
					pen.Dispose();
					pen1.Dispose();
					style = null;
				}
					break;
				case MarqueeEnum.SolidCellBorder:
				{
					pen = new Pen(Color.Black, 1);
					// DrawRectangle covers one pixel more than the width and height, so both
					// shrink by 1 to keep the outline inside the cell.
					r.Width -= 1;
					r.Height -= 1;
					e.Graphics.DrawRectangle(pen, r);
					pen.Dispose();
				}
					break;
			}
		}

		/// <summary>
		/// Fills the corner square where both scroll bars meet (the control colour under XP themes)
		/// and draws raised grips where a split may be dragged off.
		/// </summary>
		private void _drawScrollBox(PaintEventArgs e)
		{
			if (m_horzSB.Visible && m_vertSB.Visible)
			{
				Rectangle r = m_clientRect;

				r.Width = m_vertSB.Width;
				r.Height = m_horzSB.Height;
				r.Y = m_clientRect.Bottom - r.Height;
				r.X = m_clientRect.Right - r.Width;
				
				Brush normal = SystemBrushes.ScrollBar;
				if (XpTheme)
					normal = SystemBrushes.Control;
				e.Graphics.FillRectangle(normal,  r);
			}


			if (this.AllowVerticalSplit && m_vertSB.Visible)
			{
				e.Graphics.FillRectangle(SystemBrushes.Control, RectVertSplitSizer);
				ControlPaint.DrawBorder3D(
					e.Graphics, 
					RectVertSplitSizer, 
					Border3DStyle.Raised);
			}

			if (this.AllowHorizontalSplit && m_horzSB.Visible)
			{
				e.Graphics.FillRectangle(SystemBrushes.Control, RectHorzSplitSizer);
				ControlPaint.DrawBorder3D(
					e.Graphics, 
					RectHorzSplitSizer, 
					Border3DStyle.Raised);
			}
		}

		/// <summary>
		/// Lines go on the last pixel row and column of the cell, so the rectangle shrinks by 1
		/// first; the vertical divider is mirrored for right to left.
		/// </summary>
		protected virtual void drawCellLines(PaintEventArgs e, Rectangle r, C1DisplayColumn c)
		{
			r.Height -= 1;
			r.Width -= 1;
			this.RowDivider.DrawHorizontalLine(e.Graphics, r);
			c.ColumnDivider.DrawVerticalLine(e.Graphics, r, m_owner.RightToLeft == RightToLeft.Yes);
		}
			
		/// <summary>
		/// Convenience overload that keeps selection colouring.
		/// </summary>
		internal Style getSellaRex(int row, C1DisplayColumn dc) 
		{
			return getSellaRex(row, dc, false);
		}

		/// <summary>
		/// Looks up the column's position and computes the full cell style from the cell's display
		/// text; rows past m_rows, or a column not in this split, fall back to a clone of the
		/// normal style.
		/// </summary>
		internal Style getSellaRex(int row, C1DisplayColumn dc, bool ignoreSelection) 
		{
			Style rowStyle = null;

			// get row style
			int col = m_columns.IndexOf(dc);
			if (col >= 0)
			{
				if (row < m_rows.Count)
				{
					rowStyle = this.getSellaRex(row, col, getData(row, dc).ToString(), ignoreSelection, false);
				}
			}
			if (rowStyle == null)
				rowStyle = this.m_styleNormal.Clone();

			return rowStyle;
		}

		internal virtual Style getSellaRex(int row, int col, string celltext)
		{
			return getSellaRex(row, col, celltext, false, false);
		}

		internal virtual Style getSellaRex(int row, int col, string celltext, bool ignoreSelection, bool ignoreHighlight = false)
		{
			// The style is built up in order: normal, then even or odd row, then column style,
			// then the fetched row style, then selection or highlight, then any matching cell
			// condition. Last, the FetchSellaRex handler can change the result.
			bool current_row = row == m_currentRow;
			bool current_col = col == m_currentColumn;
			SellaRexFlag flags = SellaRexFlag.NormalCell;
			Style rowStyle = m_styleNormal.Clone();
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];

			// build primary style
			if (_bAlternatingRows) 
			{
				// Row numbering starts at 0, so the first row uses the even style.
				if (row % 2 == 0) 
				{
					rowStyle._mergeWithNameStyle(m_styleEvenRow, false);
				} 
				else 
				{
					rowStyle._mergeWithNameStyle(m_styleOddRow, false);
				}
			}

			rowStyle._mergeWithNameStyle(dc.Style, true);

			if (_bFetchRowStyle)
			{
				rowStyle._mergeWithNameStyle(m_curRowStyle, true);
			}

			bool selected = false;
			bool rowSelected = false;

			// In range mode a cell is selected only when both its column and its row are selected;
			// otherwise either one is enough.
			if (!ignoreSelection)
			{
				if (m_owner.m_selRows.IndexOf(row) != -1)
					rowSelected = true;

				if (m_owner.m_selRange)
				{
					if (dc.m_dataCol.m_selected)
					{
						if (rowSelected)
							selected = true;
					}
				}
				else if (dc.m_dataCol.m_selected || rowSelected)
				{
					selected = true;
				}
			}

			// The marquee modes that highlight the whole current row.
			bool bMarquee = _marquee == MarqueeEnum.HighlightRow || _marquee == MarqueeEnum.HighlightRowRaiseCell;
			if (m_owner.m_selRange)
			{
				if (dc.m_dataCol.m_selected)
				{
					if (rowSelected)
						selected = true;
				}
			}
			else if (dc.m_dataCol.m_selected || rowSelected)
			{
				selected = true;
			}

			// At combo runtime, any selected row stops the current row from being marked. The
			// current row is drawn as selected when the marquee highlights rows, or highlights
			// cells and this is the current column, or the column itself is selected; otherwise a
			// selected row gets the highlight-row style.
			if (m_owner.m_isFromComboRunTime)
			{
				// there are no row boxes present
				// so don't mark the current one
				if (m_owner.m_selRows.Count > 0)
					current_row = false;

				if (current_row && (bMarquee || (_marquee == MarqueeEnum.HighlightCell && current_col != false)) ||
					dc.m_dataCol.m_selected)
				{
					rowStyle._mergeWithNameStyle(m_styleSelected, false);
				} 
				else if (rowSelected) 
				{
					rowStyle._mergeWithNameStyle(m_styleHighLightRow, false);
				}
			}
			else if (current_row && m_owner.m_selectionMode == SelectionModeEnum.CheckBox)
			{
				rowStyle._mergeWithNameStyle(m_styleHighLightRow, false);
			}
			else if (selected) 
			{
				rowStyle._mergeWithNameStyle(m_styleSelected, false);
			}

			// The flags describe the cell's state for condition matching and for the FetchSellaRex
			// handler.
			if (rowSelected)
				flags |= SellaRexFlag.SelectedRow;

			if (current_row)
			{
				if (bMarquee)
					flags |= SellaRexFlag.MarqueeRow;

				if (current_col)
					flags |= SellaRexFlag.CurrentCell;
			}

			// Cell conditions on the column style are matched against the state flags and the cell
			// text; a match is merged on top.
			bool condCell = dc.Style.hasCellCondition();
			if (condCell)
			{
				Style matchStyle = null;
				if (dc.Style.match(out matchStyle, flags, celltext))
					rowStyle._mergeWithNameStyle(matchStyle, false);
			}

			if (dc.FetchStyle)
			{
				int splitIndex = m_owner.m_splits.IndexOf(this);
				FetchSellaRexEventArgs e = new FetchSellaRexEventArgs(flags,
					splitIndex, row, col, rowStyle);
				m_owner.NotifyFetchSellaRex(e);
			}

			return rowStyle;
		}

		/// <summary>
		/// Draws in-cell buttons, and only when the button is always shown or the cell is active. A
		/// text button turns the whole cell into a push button; a plain button puts a drop-down of
		/// system scroll bar width at the right and narrows r (passed by reference) so the caller's
		/// text avoids it. The base version returns false, so renderCell still draws the text.
		/// </summary>
		protected virtual bool renderInnerCell(
			Graphics g, 
			Style style,
			ref Rectangle r, 
			int col, 
			int row, 
			string val, 
			bool button, 
			bool buttonText, 
			bool buttonAlways, 
			bool activecell,
			Image buttonPicture)
		{
			if (button || buttonText) 
			{
				if (buttonAlways || activecell) 
				{
					style.Borders.draw(g, r);//no border for buttons
					r = style.ContentRect(r);

					if (buttonText)
					{
						bool flat = false, down = false;

						// Pressed and flat when the active cell's button is held. Flat mode is
						// always flat, and popup mode stays flat and pressed unless the mouse has
						// raised it.
						if (activecell && m_buttonState != ButtonState.Normal)
						{
							down = flat = true;
						}
						else if(m_owner.m_flatMode == FlatModeEnum.Flat)
						{
							flat = true;
						}
						else if (m_owner.m_flatMode == FlatModeEnum.Popup)
						{
							down = flat = !m_popup.isRaised(PopupEnum.Cell, r, col, row);
						}

						// Under XP themes the text is drawn transparently first, then a themed
						// push button over it: pressed when held, hot when the pointer is inside
						// the button deflated by 1 px.
						if (XpTheme)
						{
							style.BaseStyle.SetAttribute(AttributeFlags.Opaque, false);
							style.DrawNoBDR(g, r, val);
							Rectangle rect = style.ContentRect(r);

							ThemeStateEnum state = ThemeStateEnum.Normal;
							if (down && flat != false)
								state = ThemeStateEnum.Pressed;
							else
							{
								System.Drawing.Point pt = Control.MousePosition;
								pt = new Point(pt.X, Control.MousePosition.Y);
								Point p = m_owner.PointToClient(pt);
								Rectangle hotRect = rect;
								hotRect.Inflate(-1, -1);
								if (hotRect.Contains(p))
									state = ThemeStateEnum.Hot;
							}
							style.Borders.draw(g, r);
							rect.Inflate(1, 1);
							m_owner._theme.DrawPushButton(g, rect, state);
						}
						else
						{
							if (flat)
								style.Borders.BorderType = BorderTypeEnum.Flat;
							else
								style.Borders.BorderType = BorderTypeEnum.Raised;

							style.BackColor = SystemColors.Control;

							style.Borders.draw(g, r);

							// A held classic button shifts its content 2 px down and right to look
							// pushed in.
							if (flat && down)
							{
								r.X += 2;
								r.Width -= 2;
								r.Y += 2;
								r.Height -= 2;
							}

							r = style.ContentRect(r);
						}
					} 
					else 
					{
						// The button rectangle is carved from the right of r, and r loses the same
						// width.
						Rectangle rect = r;
						rect.Width = SystemInformation.VerticalScrollBarWidth;
						r.Width -= SystemInformation.VerticalScrollBarWidth;

						rect.X = r.Right;

						ButtonState bstate = ButtonState.Normal;
						if (activecell)
						{
							bstate = m_buttonState;
						}
						else if(m_owner.m_flatMode == FlatModeEnum.Flat)
						{	
							bstate = ButtonState.Flat;
						}
						else if (m_owner.m_flatMode == FlatModeEnum.Popup)
						{
							// In popup mode the drop-down is raised only while the mouse is over
							// it.
							bstate = m_popup.isRaised(PopupEnum.Cell, rect, col, row) ? ButtonState.Normal : ButtonState.Flat;
						}
						if (buttonPicture != null)
						{
							rect.Inflate(-2, -2);
							g.DrawImage(buttonPicture, rect);
							Border3DStyle style3 = bstate == ButtonState.Normal ? Border3DStyle.Raised : Border3DStyle.Flat;
							style3 |= Border3DStyle.Adjust;
							ControlPaint.DrawBorder3D(g, rect, style3);
						}
						else if (XpTheme)
						{
							ThemeStateEnum pushState = ThemeStateEnum.Normal;

							if (bstate != ButtonState.Normal)
								pushState = ThemeStateEnum.Pressed;
							else
							{
								Point pt = Control.MousePosition;
								pt = new Point(pt.X, Control.MousePosition.Y);
								Point p = m_owner.PointToClient(pt);
								Rectangle hotRect = new Rectangle(rect.Left + 1, rect.Top + 1, rect.Width - 2, rect.Height - 2);
								if (hotRect.Contains(p))
									pushState = ThemeStateEnum.Hot;
							}
							m_owner._theme.DrawComboButton(g, rect, pushState);
						}
						else
						{
							ControlPaint.DrawComboButton(g, rect, bstate);
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// A renderer, when present, draws first and reports which parts it drew. The borders are
		/// drawn only if it did not draw them. The rectangle then shrinks to the content area and
		/// the border type is set to None, so the later drawing does not frame the cell again.
		/// </summary>
		internal void renderCell(Graphics g, Style style,
			Rectangle r, 
			int row, 
			int col, 
			string val)
		{
			bool activecell = _activeCell(row, col);
			bool selected = IsSelected(row, col);

			DrawCellFlags flags = DrawCellFlags.None;
			if (m_owner.Renderer != null)
			{
				int splitIndex = m_owner.m_splits.IndexOf(this);
				GridRenderer.CellType cell = GridRenderer.CellType.Normal;
				if (selected)
					cell = GridRenderer.CellType.Highlight;
				if (activecell)
					cell = GridRenderer.CellType.Cursor;
				flags = m_owner.RenderCell(g, r,
					splitIndex,
					row, col, val, style, cell);
			}

			if ((flags & DrawCellFlags.Border) == 0)			
				style.Borders.draw(g, r);			

			r = style.ContentRect(r);
			style.Borders.BorderType = BorderTypeEnum.None;
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];

			if (!renderInnerCell(
				g, 
				style, 
				ref r, 
				col, row,
				val,
				dc.Button, 
				dc.ButtonText, 
				dc.ButtonAlways, 
				activecell, 
				dc.m_dataCol.ButtonPicture))
			{

				// When the renderer painted the background, the style is made non-opaque so the
				// text drawing does not paint over it.
				if ((flags & DrawCellFlags.Background) != 0)
					style._baseStyle.SetAttribute(AttributeFlags.Opaque, false);

				if ((flags & DrawCellFlags.Content) == 0)			
					style.DrawNoBDR(g, r, val);
			}
		}

		internal virtual bool _activeCell(int row, int col)
		{
			return m_currentRow == row && m_currentColumn == col;
		}

		/// <summary>
		/// Same selection rule as getSellaRex: in range mode both the row and the column must be
		/// selected, otherwise either one.
		/// </summary>
		internal virtual bool IsSelected(int row, int col)
		{
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];
			bool selected= false;
			bool rowSelected = false;

			if (m_owner.m_selRows.IndexOf(row) != -1)
				rowSelected = true;

			if (m_owner.m_selRange)
			{
				if (dc.m_dataCol.m_selected)
				{
					if (rowSelected)
						selected = true;
				}
			}
			else if (dc.m_dataCol.m_selected || rowSelected)
			{
				selected = true;
			}

			return selected;
		}

		/// <summary>
		/// Cells that are hidden, empty or outside the clip are skipped. An OwnerDrawCell handler
		/// may paint the cell itself and mark it handled, in which case only the grid lines are
		/// added. The full rectangle r is used for the lines, and the text rectangle r1 for the
		/// content.
		/// </summary>
		internal virtual void drawCell(PaintEventArgs e, int row, int col)
		{
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];
			if (dc == null || !dc.Visible)
				return;

			Rectangle r = getCellRect(row, col);
			if (r.Width <= 0 || r.Height <= 0 || !e.ClipRectangle.IntersectsWith(r))
				return;

			r = cellRect(row, col);

			string val = getData(row, dc);
			Style style = getSellaRex(row, col, val);

			// RTL
			if (m_owner.RightToLeft == RightToLeft.Yes)
			{	
				if (style.HorizontalAlignment == AlignHorzEnum.Far)
					style.HorizontalAlignment = AlignHorzEnum.Near;
				else if (style.HorizontalAlignment == AlignHorzEnum.Near)
					style.HorizontalAlignment = AlignHorzEnum.Far;
			}

			Rectangle r1 = cellTextRect(row, col);

			if (dc.OwnerDraw)
			{
				int splitIndex = m_owner.m_splits.IndexOf(this);
				OwnerDrawCellEventArgs ow = 
					new OwnerDrawCellEventArgs(
						e.Graphics, r, 
						splitIndex,
						row, col,
						val, 
						style,
						dc);
				m_owner.NotifyOwnerDrawCell(ow);
				if (ow.Handled)
				{
					drawCellLines(e, r, dc);
					return;
				}
			}

			renderCell(e.Graphics, style, r1, row, col, val);
			
			drawCellLines(e, r, dc);

			// Turns on the marquee for the current cell, or for any cell of the current row in
			// dotted-row mode, but not while an editor is open.
			if (m_editActive == false)
			{
				if (row == m_currentRow && 
					(_marquee == MarqueeEnum.DottedRowBorder || col == m_currentColumn))

					_bDrawMarquee = true;	
			}
		}

		/// <summary>
		/// True when the row's vertical span touches the clip, including a span that only meets its
		/// edge.
		/// </summary>
		internal bool needsPainted(int row, Rectangle cliprect)
		{
			int top = getRowTop(row);
			int height = getRowHeight(row);
		
			if (top > cliprect.Bottom || top + height < cliprect.Top)
				return false;

			return true;
		}

		/// <summary>
		/// Paints a blank cell in the space after the last row. The horizontal geometry comes from
		/// a real row (lastrow) and the Y from rect. The alternating colour uses the continued row
		/// number, so the stripes keep their rhythm.
		/// </summary>
		internal virtual void DrawEmptyCell(PaintEventArgs e, int lastrow, int row, int col, Rectangle rect)
		{
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];
			if (dc == null || !dc.Visible)
				return;

			Style style = m_styleNormal.Clone();
			Rectangle r = getCellRect(lastrow , col);
			r.Y = rect.Y;

			if (_bAlternatingRows)
			{
				if (row % 2 == 0)
				{
					style._mergeWithNameStyle(m_styleEvenRow, false);
				}
				else
				{
					style._mergeWithNameStyle(m_styleOddRow, false);
				}
			}
			style._mergeWithNameStyle(m_columns[col].Style, true);

			style.Draw(e.Graphics, r, "");
			
			drawCellLines(e, r, (C1DisplayColumn)m_columns[col]);
		}

		/// <summary>
		/// Starts one RowHeight below the bottom row, or at the data top when there are no rows.
		/// For example, with the bottom row at 150 and a 200 px data bottom, blank rows go at 166,
		/// 182 and 198, and the loop stops once a top reaches 200.
		/// </summary>
		internal void drawEmptyCells(PaintEventArgs e)
		{
			int rows = MaxRows;
			int bottomRow = this.getBottomRow();
			Rectangle r = getCellRect(bottomRow, this.getLeftCol());

			if (rows == 0 || r.Height <= 0) 
			{
				r.Y = m_dataRect.Top;
			} 
			else 
			{
				r.Y += RowHeight;
			}

			r.Height = RowHeight;

			if (r.Bottom < m_dataRect.Bottom) 
			{
				int row = bottomRow + 1;
				while(r.Top < m_dataRect.Bottom)
				{
					for (int c = this.getLeftCol(); c <= this.getRightCol(); c++)
						DrawEmptyCell(e, bottomRow, row, c, r);

					for (int i = 0; i < m_fixedColIndices.Count; i++)
						DrawEmptyCell(e, bottomRow, row, i, r);

					r.Offset(0, RowHeight);
					row++;
				}
			}
		}

		/// <summary>
		/// Scrollable cells are drawn first, row by row, and the frozen columns afterwards, so the
		/// frozen cells overwrite anything scrolled beneath them. When frozen columns exist,
		/// FetchRowStyle fires again for each row during the frozen pass.
		/// </summary>
		protected virtual void drawCells(PaintEventArgs e)
		{
			int lcol = this.getLeftCol();
			if(lcol < 0)
				return;

			if (this.m_rows.Count == 0)
				return;

			if (lcol >= 0) 
			{
				for (int r = this.getTopRow(); r <= this.getBottomRow(); r++)
				{
					if (this.needsPainted(r, e.ClipRectangle)){

						// The row style is fetched once per row, before its cells are drawn.
						// getSellaRex merges m_curRowStyle into each cell of that row.
						if (_bFetchRowStyle)
						{
							if (_bAlternatingRows) 
							{
								if (r % 2 == 0) 
									m_curRowStyle = m_styleEvenRow.Clone();

								else 
									m_curRowStyle = m_styleOddRow.Clone();
							}
							else 
							{
								m_curRowStyle = m_styleNormal.Clone();
							}
							int splitIndex = m_owner.m_splits.IndexOf(this);
							FetchRowStyleEventArgs e2 = 
								new FetchRowStyleEventArgs(splitIndex, 
								r, m_curRowStyle);
							m_owner.NotifyFetchRowStyle(e2);
						}
						for (int c = lcol; c <= this.getRightCol(); c++)
						{

							// Inside this loop the test draws frozen columns, or scrollable
							// columns from m_fixScrollLeft on, so columns scrolled behind the
							// frozen block are skipped.
							int frozenCols = m_fixedColIndices.Count;
							if (c < frozenCols || c >= m_fixScrollLeft)
							{
								this.drawCell(e, r, c);
							}
						}
					}
				}
			}

			if (m_fixedColIndices.Count > 0) 
			{
				for (int r = this.getTopRow(); r <= this.getBottomRow(); r++)
				{
					if (_bFetchRowStyle)
					{
						if (_bAlternatingRows) 
						{
							if (r % 2 == 0) 
								m_curRowStyle = m_styleEvenRow.Clone();
							else 
								m_curRowStyle = m_styleOddRow.Clone();
						}
						else 
						{
							m_curRowStyle = m_styleNormal.Clone();
						}
						
						int splitIndex = m_owner.m_splits.IndexOf(this);
						FetchRowStyleEventArgs e2 = 
							new FetchRowStyleEventArgs(splitIndex, 
							r, m_curRowStyle);
						m_owner.NotifyFetchRowStyle(e2);
					}
					for (int c = 0; c < m_fixedColIndices.Count; c++)
					{
						this.drawCell(e, r, c);
					}
				}
			}
			if (m_owner.m_emptyRows)
				drawEmptyCells(e);
		}

		/// <summary>
		/// A negative data height, as in a collapsed control, never asks for a bar.
		/// </summary>
		internal bool needsVertSB() 
		{
			if (m_dataRect.Height < 0)
				return false;

			return m_rowTotalHeight > m_dataRect.Height;
		}

		///<returns>True if the total column width exceeds the data area width</returns>
		protected virtual bool needsHorzSB() 
		{
			// A negative data width never asks for a bar.
			if (m_dataRect.Width < 0)
				return false;

			return m_colTotalWidth > m_dataRect.Width;
		}

		/// <summary>
		/// First visible column at or after index, or -1 when none remains.
		/// </summary>
		internal int nextColumn(int index)
		{
			while(index < MaxCols) 
			{
				if (((C1DisplayColumn)m_columns[index]).Visible)
					return index;
				index++;
			}

			return -1;
		}

		/// <summary>
		/// First visible row at or after index; a negative index or none found gives -1.
		/// </summary>
		internal int nextRow(int index) 
		{
			if (index < 0)
				return -1;

			int count = m_rows.Count;
			while(index < count) 
			{
				if (this.m_rows[index].Visible)
					return index;
				index++;
			}

			return -1;
		}

		/// <summary>
		/// Last visible row at or before index, or -1.
		/// </summary>
		internal int prevRow(int index) 
		{
			while(index >= 0) 
			{
				if (this.m_rows[index].Visible)
					return index;
				index--;
			}

			return -1;
		}

		/// <summary>
		/// Last visible column at or before index, or -1.
		/// </summary>
		internal int PrevColumn(int index) 
		{
			while(index >= 0) 
			{
				if (((C1DisplayColumn)m_columns[index]).Visible)
					return index;
				index--;
			}
			return -1;
		}

		/// <summary>
		/// Clamps only at the top, to the horizontal bar's Maximum.
		/// </summary>
		internal virtual int validHBarValue(int newval) 
		{
			if (newval > m_horzSB.Maximum)
				newval = m_horzSB.Maximum;

			return newval;
		}

		/// <summary>
		/// Sets the bar only while it is meant to be shown (Visibility), clamped to its Maximum.
		/// </summary>
		internal void setHBarValue(int val) 
		{
			if (m_horzSB.Visibility) 
			{
				if (val > m_horzSB.Maximum)
					val = m_horzSB.Maximum;

				m_horzSB.Value = val;
			}
		}



		internal int GetVerticalOffset() 
		{
			return m_rowOffset;
		}

		internal int GetHorizontalOffset() 
		{
			return m_colOffset;
		}

		/// <summary>
		/// Copies this split's vertical pixel offset into the scroll bars of the other splits in
		/// the same vertical group.
		/// </summary>
		internal virtual void SyncVertScrollGroup() 
		{
			int offset = this.GetVerticalOffset();
			foreach (View s in m_owner.m_splits) 
			{
				if (s != this && m_vertScrollGroup == s.m_vertScrollGroup) 
				{
					s.setVBarValue(offset);
				}
			}
		}

		internal virtual int validVBarValue(int newval) 
		{
			if (newval > m_vertSB.Maximum)
				newval = m_vertSB.Maximum;
			return newval;
		}


		/// <summary>
		/// Accepts either the applied or the wanted visibility, so a bar that is about to be shown
		/// already gets its value.
		/// </summary>
		internal void setVBarValue(int val) 
		{
			if (m_vertSB.Visible || m_vertSB.Visibility)
				m_vertSB.Value = validVBarValue(val);
		}

		/// <summary>
		/// The range covers every content pixel and a page is the data height; as OnSize also
		/// assumes, Value + LargeChange − 1 reaches the last pixel, so 800 px of rows in a 200 px
		/// area gives a last page starting at 600.
		/// </summary>
		internal void setVBarPages()
		{
			m_vertSB.Minimum = 0;
			m_vertSB.Maximum = m_rowTotalHeight - 1;
			if (m_dataRect.Height > 0)
				m_vertSB.LargeChange = m_dataRect.Height;
			m_vertSB.SmallChange = 1;
		}

		/// <summary>
		/// Horizontal equivalent: the range covers the total column width and a page is the data
		/// width.
		/// </summary>
		protected virtual void setHBarPages()
		{
			m_horzSB.Minimum = 0;
			m_horzSB.Maximum = m_colTotalWidth - 1;
			if (m_dataRect.Width > 0)
				m_horzSB.LargeChange = m_dataRect.Width;
			m_horzSB.SmallChange = 1;
		}

		/// <summary>
		/// The bar hugs the right edge of the header band; in right-to-left layout the band
		/// excludes the selector column on the right, so StatusWidth is added back. When vertical
		/// splitting is allowed, the bar starts below the split grip.
		/// </summary>
		internal void positionVertSB()
		{
			Rectangle r = m_headerRect;
			if (m_owner.RightToLeft != RightToLeft.No)
				r.Width += StatusWidth;

			int adj = 0;
			if (AllowVerticalSplit)
			{
				Rectangle v = this.RectVertSplitSizer;
				adj = v.Height;
			}

			m_vertSB.Location = new Point(
				r.Right - m_vertSB.Width, 
				r.Top + adj);

			m_vertSB.Height = ClientRect.Bottom - r.Top - adj;
		}

		/// <summary>
		/// Decides each bar's visibility from its style. In Automatic mode only the group's
		/// controller split shows a bar, and only when the content overflows; the other splits in
		/// the group hide theirs. Where both bars show, each is shortened by the other's thickness.
		/// A visibility change triggers ComputerLayout and a repaint, because the data area changes
		/// size.
		/// </summary>
		internal void DisplayScrollBars()
		{
			if (m_vertSB == null || m_horzSB == null || m_owner == null)
				return;

			bool oldValue = m_vertSB.Visibility;
			bool bRecalc = false;

			switch (m_vertSB.Style)
			{
				case ScrollBarStyleEnum.None:
					if (m_vertSB.Visibility)
						m_vertSB.Visibility = false;
					break;

				case ScrollBarStyleEnum.Automatic:
					if (m_owner.m_views.isVertGroupController(this))
						m_vertSB.Visibility = this.needsVertSB();
					else
						m_vertSB.Visibility = false;
					break;

				case ScrollBarStyleEnum.Always:
					m_vertSB.Visibility = true;
					break;
			}

			if (m_vertSB.Visibility != oldValue)
			{
				m_vertSB.SetVisible(m_vertSB.Visibility);
				bRecalc = true;
				Invalidate();
			}

			if (m_vertSB.Visibility)
			{
				positionVertSB();
				setVBarPages();
				if (m_horzSB.Visibility) 
					m_vertSB.Height -= m_horzSB.Height;
			}

			oldValue = m_horzSB.Visibility;

			switch (m_horzSB.Style)
			{
				case ScrollBarStyleEnum.None:
					if (m_horzSB.Visibility)
						m_horzSB.Visibility = false;
					break;

				case ScrollBarStyleEnum.Automatic:
					if (m_owner.m_views.isHorzGroupController(this))
						m_horzSB.Visibility = this.needsHorzSB();
					else
						m_horzSB.Visibility = false;
					break;

				case ScrollBarStyleEnum.Always:
					m_horzSB.Visibility = true;
					break;
			}

			if (m_horzSB.Visibility != oldValue)
			{
				m_horzSB.SetVisible(m_horzSB.Visibility);
				bRecalc = true;
				this.Invalidate(RectHorzSplitSizer);
			}

			if (m_horzSB.Visibility)
			{
				// The horizontal bar starts after the horizontal split grip when splitting is
				// allowed.
				int adj = RectHorzSplitSizer.Width;
				if (!AllowHorizontalSplit)
					adj = 0;
				
				m_horzSB.Location = new Point(
					m_clientRect.Left + adj, 
					m_clientRect.Bottom - m_horzSB.Height);

				m_horzSB.Width = m_clientRect.Width - adj;
				this.setHBarPages();
				if (m_vertSB.Visibility) 
					m_horzSB.Width -= m_vertSB.Width;
			}

			if (bRecalc)
			{
				this.ComputerLayout();
				Invalidate();
			}
		}

		/// <summary>
		/// Scrolls so the current bottom row sits flush with the data bottom.
		/// </summary>
		internal virtual void adjustBottomRow()
		{
			adjustBottomRow(this.getBottomRow());
		}

		/// <summary>
		/// diff is how far the row's bottom lies below the data bottom; for example, with data
		/// 20..220, Top 300, height 16 and offset 100, the bottom is at 236, so the offset becomes
		/// 116. If the new offset would be negative (the content doesn't reach down that far), it
		/// tries the next row, and past the last row it scrolls to 0.
		/// </summary>
		protected virtual void adjustBottomRow(int row)
		{
			if (row < 0 || row >= m_rows.Count)
				return;

			ViewRow vr = m_rows[row];
			int diff = m_dataRect.Top + vr.Top + getRowHeight(row) - m_rowOffset - m_dataRect.Bottom;
			if (m_rowOffset + diff < 0)
			{
				if (row + 1 > MaxRows - 1)
				{
					setVerticalOffset(0);
					setVBarValue(m_rowOffset);
				}
				else
				{
					adjustBottomRow(row + 1);
				}
				SyncVertScrollGroup();
				return;
			}

			setVerticalOffset(m_rowOffset + diff);
			setVBarValue(m_rowOffset);
			SyncVertScrollGroup();
		}

		/// <summary>
		/// Fully shown rows count; when the split shows a single row, a partly shown row counts
		/// too.
		/// </summary>
		private bool _rowDisplayed(int row)
		{
			if (row < getTopRow() || row > getBottomRow())
				return false;

			if (!m_rows[row].Visible)
				return false;

			if (getTopRow() == getBottomRow())
				return true;

			if (partialRow(row))
				return false;

			return true;
		}

		/// <summary>
		/// A row above the view becomes the top row, the partly shown bottom row is aligned to the
		/// bottom, and any other row becomes the top row with repositioning allowed.
		/// </summary>
		internal void _makeRowVisible(int row)
		{
			if (_rowDisplayed(row))
				return;

			if (row < getTopRow())
			{
				SetTopRow(row, true);
				return;
			}

			if (row == getBottomRow())
			{
				adjustBottomRow();
				return;
			}

			SetTopRow(row, true);
		}

		internal void SetCurrentRowIndex(int row)
		{
			SetCurrentRow(row);
		}

		/// <summary>
		/// -1 is accepted and clears the current row. Re-selecting the same row only scrolls when
		/// that row is partly hidden.
		/// </summary>
		internal virtual void SetCurrentRow(int row)
		{
			if (row < -1 || row > m_rows.Count - 1)
				return;

			if (row != -1)
			{
				if (m_currentRow == row && !partialRow(row))
					return;

				_makeRowVisible(row);
			}
			else if (m_currentRow == row)
			{
				return;
			}

			setCurrentCell(row, m_currentColumn);
		}

		/// <summary>
		/// True when the rows from row to the end fit in the data height, i.e. that row can't be
		/// top without blank space below; for example, 5 rows of 16 px in a 100 px area give 80 ≤
		/// 100, so true.
		/// </summary>
		internal bool checkTop(int row)
		{
			int height = getRowHeight(row);
			row++;
			int count = MaxRows;
			for (int r = row; r < count; r++)
			{
				height += getRowHeight(r);
				if (height > m_dataRect.Height)
					return false;
			}
			return true;
		}

		/// <summary>
		/// The row's content-space Top, or 0 past the end.
		/// </summary>
		internal int getRowOffset(int row)
		{
			if (row >= m_rows.Count)
				return 0;

			return m_rows[row].Top;
		}

		/// <summary>
		/// Puts the row's top exactly at the data top, whether or not it fills the area below.
		/// </summary>
		internal void forceTopRow(int row)
		{
			forceRowOffset(getRowOffset(row));
		}

		internal void forceRowOffset(int rowOffset)
		{
			setVerticalOffset(rowOffset);
			setVBarValue(m_rowOffset);
			SyncVertScrollGroup();
		}

		internal void SetTopRow(int row)
		{
			SetTopRow(row, false);
		}

		/// <summary>
		/// Largest top row that still shows every following row. It walks back until the span from
		/// the previous row's top to the last row's bottom exceeds the height. For example, with
		/// ten 16 px rows (last bottom 160) and a 50 px area, rows 9 and 8 pass (32 and 48 px) and
		/// row 7's predecessor gives 64, so 7 is the result.
		/// </summary>
		internal int getMaxTopRow()
		{
			int row = MaxRows - 1;
			int height = m_dataRect.Height;
			int bottom = getRowOffset(row) + getRowHeight(row);
			for (; row > 0; row--)
			{
				int top = getRowOffset(row - 1);
				if (bottom - top > height)
					break;
			}
			return row;
		}

		/// <summary>
		/// If the remaining rows can't fill the area, the row is forced to the top. If they can,
		/// the view either (with repositioning) scrolls back to the earliest top that still shows
		/// the last row, or aligns the last row with the bottom; when every row fits,
		/// adjustBottomRow ends at offset 0.
		/// </summary>
		internal void SetTopRow(int row, bool allowReposition)
		{
			bool fits = checkTop(row);
			int offset = getRowOffset(row);
			if (fits)
			{
				if (allowReposition)
				{
					int height = m_dataRect.Height;
					int bottom = getRowOffset(MaxRows - 1) + getRowHeight(MaxRows - 1);
					while (row > 0)
					{
						row--;
						int top = getRowOffset(row);
						if (bottom - top > height)
						{
							fits = false;
							break;
						}
						offset = top;
					}
					forceRowOffset(offset);
				}

				if (fits)
					adjustBottomRow(MaxRows - 1);
			}
			else
			{
				forceTopRow(row);
			}
			InvalidateClientRect();
		}

		internal int getVerticalOffset()
		{
			return m_rowOffset;
		}

		internal int getHorizontalOffset()
		{
			return m_colOffset;
		}

		/// <summary>
		/// The caches are cleared only after the new offset is stored, so getTopRow recomputes
		/// against it. The old top is read first, so TopIndexChange fires only when the top row
		/// really changes.
		/// </summary>
		internal void setVerticalOffset(int offset)
		{
			if (m_rowOffset != offset)
			{
				int oldTop = getTopRow();
				scrollWindowV(m_rowOffset, offset);
				m_rowOffset = offset;
				m_topRow = m_bottomRow = -1;
				if (oldTop != getTopRow())
					m_owner.NotifyTopIndexChange(new SplitEventArgs(m_owner.m_splits.IndexOf(this)));

				m_owner.m_views.syncVertScrollGroup(m_vertScrollGroup, this);
			}
		}

		/// <summary>
		/// The tip sits 3 px right of the vertical bar at the mouse's height, within the working
		/// area.
		/// </summary>
		internal void showVertScrollTip(string text, Style style)
		{
			Point p = Control.MousePosition;
			p = PointToClient(p);
			p.X = m_vertSB.Location.X + m_vertSB.Width + 3;
			p = PointToScreen(p);
			CellTip tip = m_owner.m_cellToolTip;
			Rectangle rect = SystemInformation.WorkingArea;
			tip.ReadyDisplay(text, p, style.BaseStyle, rect.Size);
			if (!tip.Visible)
			{
				tip.Show();
				return;
			}
			tip.Refresh();
		}

		/// <summary>
		/// A cancelled Scroll event puts the bar back. Otherwise each event type maps onto
		/// row-based scrolling, and e.NewValue is rewritten with the resulting pixel offset, so the
		/// thumb lands on a row boundary.
		/// </summary>
		internal virtual void ScrollVertical(ScrollEventArgs e)
		{
			int oldValue = m_vertSB.Value;
			CancelEventArgs ce = new CancelEventArgs();
			m_owner.NotifyScroll(ce);
			if (ce.Cancel)
			{
				e.NewValue = oldValue;
				return;
			}

			int row;
			switch (e.Type)
			{
				case ScrollEventType.First:
					setVerticalOffset(0);
					m_topRow = 0;
					break;

				case ScrollEventType.Last:
					setVerticalOffset(e.NewValue);
					break;

				// A page down makes the current bottom row the new top row.
				case ScrollEventType.LargeIncrement:
					if (getBottomRow() == MaxRows)
						adjustBottomRow();
					else
						SetTopRow(getBottomRow());
					e.NewValue = m_rowOffset;
					break;

				case ScrollEventType.LargeDecrement:
					// A page up moves the top back by the number of rows currently spanned; for
					// example, top 20 and bottom 30 give a new top of 10, clamped to 0.
					row = getTopRow();
					int bottom = getBottomRow();
					row -= bottom - row;
					if (row < 0)
						row = 0;
					SetTopRow(row);
					e.NewValue = m_rowOffset;
					break;

				case ScrollEventType.SmallIncrement:
					if (getBottomRow() == MaxRows - 1)
						adjustBottomRow();
					else
						SetTopRow(getTopRow() + 1);
					e.NewValue = m_rowOffset;
					break;

				case ScrollEventType.SmallDecrement:
					row = getTopRow();
					if (row > 0)
						row--;
					SetTopRow(row);
					e.NewValue = m_rowOffset;
					break;

				// Content moves with the thumb only when ScrollTrack is on; scroll tips ask the
				// FetchScrollTips handler for text and show it beside the bar.
				case ScrollEventType.ThumbTrack:
					if (ScrollTrack)
						setVerticalOffset(e.NewValue);

					if (m_owner.m_scrollTips)
					{
						if (ScrollTrack)
							m_owner.Update();

						int splitIndex = m_owner.m_splits.IndexOf(this);
						Style style = m_styleNormal.Clone();
						style.BackColor = SystemColors.Info;
						FetchScrollTipsEventArgs args = new FetchScrollTipsEventArgs(splitIndex,
							getLeftCol(), getTopRow(), ScrollBarEnum.Vertical, style);
						m_owner.NotifyFetchScrollTips(args);
						if (args.ScrollTip != null && args.ScrollTip.Length > 0)
							showVertScrollTip(args.ScrollTip, style);
					}
					break;

				case ScrollEventType.ThumbPosition:
					setVerticalOffset(e.NewValue);
					break;

				case ScrollEventType.EndScroll:
					if (m_owner.m_scrollTips)
						m_owner.m_cellToolTip.Visible = false;
					break;
			}
		}

		/// <summary>
		/// First visible column at or after index that accepts focus, or -1.
		/// </summary>
		internal virtual int nextFocusColumn(int index)
		{
			for (; index < MaxCols; index++)
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[index];
				if (dc.Visible && dc.AllowFocus)
					return index;
			}
			return -1;
		}

		internal int NextVisibleCol(int index)
		{
			for (; index < MaxCols; index++)
			{
				if (((C1DisplayColumn)m_columns[index]).Visible)
					return index;
			}
			return -1;
		}

		internal virtual int PrevFocusColumn(int index)
		{
			for (; index >= 0; index--)
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[index];
				if (dc.Visible && dc.AllowFocus)
					return index;
			}
			return -1;
		}

		internal int PrevVisibleCol(int index)
		{
			for (; index >= 0; index--)
			{
				if (((C1DisplayColumn)m_columns[index]).Visible)
					return index;
			}
			return -1;
		}

		/// <summary>
		/// The column's Left in content pixels.
		/// </summary>
		internal int getColOffset(int col)
		{
			return ((C1DisplayColumn)m_columns[col]).Left;
		}

		/// <summary>
		/// False for the last column, or when the widths from col onward reach the data width. True
		/// means the remaining columns fit, so col can't be the left column without blank space,
		/// and SetLeftColumn aligns to the right instead.
		/// </summary>
		internal bool checkLeft(int col)
		{
			if (col >= MaxCols - 1)
				return false;

			int width = getColumnWidth(col);
			for (int c = col; c < MaxCols; c++)
			{
				width += getColumnWidth(c);
				if (width >= m_dataRect.Width)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Frozen columns can't be the left column, so the target is raised to the first scrollable
		/// index. Otherwise the offset places the column just right of the frozen block; for
		/// example, Left 300 and a 120 px frozen width give offset 180. In NumberOfColumns size
		/// mode the split widths are recomputed, because they depend on which columns are shown.
		/// </summary>
		internal void SetLeftColumn(int newleft)
		{
			if (newleft < m_fixedColIndices.Count)
				newleft = m_fixedColIndices.Count;

			if (checkLeft(newleft))
			{
				adjustRightCol(newleft);
			}
			else
			{
				setHorizontalOffset(getColOffset(newleft) - m_fixedTotalWidth);
				setHBarValue(m_colOffset);
				m_leftColumn = newleft;
				getRightCol();
			}

			if (_splitSizeMode == SizeModeEnum.NumberOfColumns && m_colOffset == getColOffset(getLeftCol()))
			{
				m_owner.m_views.AdjustViewWidths();
				m_owner.m_views.OnSizeChanged();
				Invalidate();
			}
		}

		/// <summary>
		/// The header and footer bands scroll horizontally together with the data, so they are
		/// included.
		/// </summary>
		protected virtual Rectangle getHScrollRect()
		{
			Rectangle r = m_dataRect;
			if (_bShowColHeaders)
			{
				r.Y -= _nColHeaderHeight;
				r.Height += _nColHeaderHeight;
			}
			if (_bShowColFooters)
				r.Height += _nColFooterHeight;
			return r;
		}

		/// <summary>
		/// Horizontal scrolling repaints the band instead of copying pixels.
		/// </summary>
		internal void scrollWindowH(int current, int newpos)
		{
			Rectangle r = getHScrollRect();
			Invalidate(r);
		}

		internal Rectangle getVScrollRect()
		{
			return m_dataRect;
		}

		/// <summary>
		/// Vertical scrolling repaints the data area and the record selectors, which move with the
		/// rows.
		/// </summary>
		internal void scrollWindowV(int current, int newpos)
		{
			Invalidate(getVScrollRect());
			_invalidateRecordSelectors();
		}

		/// <summary>
		/// Clearing m_fixScrollLeft makes getFixLeftColumn recompute it from the scroll bar.
		/// LeftColChange is raised only without frozen columns, and the horizontal group is synced.
		/// </summary>
		internal void setHorizontalOffset(int offset)
		{
			if (m_colOffset != offset)
			{
				int oldLeft = getLeftCol();
				scrollWindowH(m_colOffset, offset);
				m_colOffset = offset;
				m_leftColumn = m_rightColumn = -1;
				m_fixScrollLeft = -1;
				m_scrollPos = offset;
				if (oldLeft != getLeftCol() && m_fixedColIndices.Count == 0)
					m_owner.NotifyLeftColChange(new SplitEventArgs(m_owner.m_splits.IndexOf(this)));

				m_owner.m_views.syncHorzScrollGroup(m_horzScrollGroup, this);
			}
		}

		/// <summary>
		/// The tip sits below the horizontal bar, half a cursor height down.
		/// </summary>
		internal void showHorzScrollTip(string text, Style style)
		{
			Point p = Control.MousePosition;
			p = PointToClient(p);
			p.Y = m_horzSB.Location.Y + m_horzSB.Height + Cursors.Default.Size.Height / 2;
			p = PointToScreen(p);
			CellTip tip = m_owner.m_cellToolTip;
			Rectangle rect = SystemInformation.WorkingArea;
			tip.ReadyDisplay(text, p, style.BaseStyle, rect.Size);
			if (!tip.Visible)
			{
				tip.Show();
				return;
			}
			tip.Refresh();
		}

		/// <summary>
		/// Mirrors ScrollVertical, with column steps for the small events; a cancelled Scroll event
		/// restores the bar value.
		/// </summary>
		internal virtual void ScrollHorizontal(ScrollEventArgs e)
		{
			if (MaxCols == 0)
				return;

			int oldValue = m_horzSB.Value;
			CancelEventArgs ce = new CancelEventArgs();
			m_owner.NotifyScroll(ce);
			if (ce.Cancel)
			{
				e.NewValue = oldValue;
				return;
			}

			switch (e.Type)
			{
				case ScrollEventType.First:
					setHorizontalOffset(0);
					break;

				case ScrollEventType.Last:
				case ScrollEventType.LargeIncrement:
				case ScrollEventType.LargeDecrement:
					setHorizontalOffset(e.NewValue);
					break;

				case ScrollEventType.SmallIncrement:
					// Without frozen columns, a small step right advances the left column by one
					// visible column, or aligns the last column with the right edge once it is
					// already in view.
					if (m_fixedColIndices.Count == 0)
					{
						if (getRightCol() == PrevVisibleCol(MaxCols - 1))
							adjustRightCol(getRightCol());
						else
							SetLeftColumn(NextVisibleCol(getLeftCol() + 1));
						e.NewValue = m_colOffset;
						break;
					}

					if (getRightCol() == PrevVisibleCol(MaxCols - 1))
					{
						adjustRightCol(getRightCol());
						m_isLeftComplete = false;
					}
					else
					{
						// With frozen columns, scrolling advances m_fixScrollLeft to the next
						// visible column and grows m_scrollPos by the width of the column just
						// before it, then sets m_colOffset directly, without group sync or events.
						m_fixScrollLeft = NextVisibleCol(getFixLeftColumn() + 1);
						C1DisplayColumn dc = (C1DisplayColumn)m_columns[m_fixScrollLeft - 1];
						if (dc != null)
							m_scrollPos += dc.Width + dc.ColumnDivider.Width;
						m_colOffset = m_scrollPos;
						m_isLeftComplete = true;
					}

					if (m_isLeftComplete)
						e.NewValue = m_scrollPos;
					else
						e.NewValue = m_colOffset;

					if (e.NewValue > m_horzSB.Maximum)
						e.NewValue = m_horzSB.Maximum;
					Invalidate();
					break;

				case ScrollEventType.SmallDecrement:
					// When the previous column is the last frozen one, the first scrollable column
					// is used instead. Without frozen columns the same test turns -1 (no previous
					// column) into the first visible column.
					int col = PrevVisibleCol(getLeftCol() - 1);
					if (col == m_fixedColIndices.Count - 1)
						col = NextVisibleCol(m_fixedColIndices.Count);
					SetLeftColumn(col);
					e.NewValue = validHBarValue(m_colOffset);
					break;

				case ScrollEventType.ThumbTrack:
					if (ScrollTrack)
						setHorizontalOffset(e.NewValue);

					if (m_owner.m_scrollTips)
					{
						if (ScrollTrack)
							m_owner.Update();

						int splitIndex = m_owner.m_splits.IndexOf(this);
						Style style = m_styleNormal.Clone();
						style.BackColor = SystemColors.Info;
						FetchScrollTipsEventArgs args = new FetchScrollTipsEventArgs(splitIndex,
							getLeftCol(), getTopRow(), ScrollBarEnum.Horizontal, style);
						m_owner.NotifyFetchScrollTips(args);
						if (args.ScrollTip != null && args.ScrollTip.Length > 0)
							showHorzScrollTip(args.ScrollTip, style);
					}
					break;

				case ScrollEventType.ThumbPosition:
					setHorizontalOffset(e.NewValue);
					break;

				case ScrollEventType.EndScroll:
					if (m_owner.m_scrollTips)
						m_owner.m_cellToolTip.Visible = false;
					// In NumberOfColumns mode the bar control is repainted at the end of a scroll.
					if (_splitSizeMode == SizeModeEnum.NumberOfColumns)
						m_horzSB.Control.Invalidate();
					break;
			}
		}

		/// <summary>
		/// Uses the cached value when set. Otherwise it finds the scrollable column that contains
		/// the scroll bar's value and stores its starting offset in m_scrollPos. For example, with
		/// scrollable widths 81, 91, … and value 100, the second column (cumulative 172 &gt; 100)
		/// is chosen with m_scrollPos 81. A value of 0 or less gives the frozen count.
		/// </summary>
		private int getFixLeftColumn()
		{
			if (m_fixScrollLeft != -1)
				return m_fixScrollLeft;

			int value = m_horzSB.Value;
			int frozenCols = m_fixedColIndices.Count;
			if (value <= 0)
			{
				m_fixScrollLeft = frozenCols;
				return frozenCols;
			}

			int width = 0;
			for (int c = frozenCols; c < MaxCols; c++)
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];
				if (dc != null && dc.Visible)
				{
					width += dc.Width + dc.ColumnDivider.Width;
					if (width - value > 0)
					{
						m_fixScrollLeft = c;
						m_scrollPos = width - dc.Width - dc.ColumnDivider.Width;
						break;
					}
				}
			}
			return m_fixScrollLeft;
		}

		/// <summary>
		/// NumberOfColumns sums _splitSize visible sub-line-0 columns from the left column, plus
		/// the vertical bar and the selectors; with _splitSize 2 the third column breaks the loop.
		/// Exact returns _splitSize as pixels, and Scalable returns the current client width.
		/// </summary>
		internal int getSplitClientWidth()
		{
			int width = 0;
			switch (_splitSizeMode)
			{
				case SizeModeEnum.NumberOfColumns:
					if (VisibleCols > 0)
					{
						int count = _splitSize;
						for (int c = getLeftCol(); c < MaxCols; c++)
						{
							C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];
							if (dc.Visible && dc.SubLine == 0)
							{
								if (count-- <= 0)
									break;
								width += getColumnWidth(c);
							}
						}
						if (m_vertSB.Visible)
							width += m_vertSB.Width;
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

		#region hit testing

		/// <summary>
		/// Horizontal-only search, frozen columns first; the right edge is inclusive, so a boundary
		/// pixel belongs to the left-hand column.
		/// </summary>
		protected virtual int pointInColWidth(Point p)
		{
			for (int i = 0; i < m_fixedColIndices.Count; i++)
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[i];
				if (dc != null && dc.Visible)
				{
					Rectangle r = getCellRect(0, i);
					if (p.X >= r.Left && p.X <= r.Right)
						return i;
				}
			}

			for (int c = getLeftCol(); c <= getRightCol(); c++)
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];
				if (dc != null && dc.Visible)
				{
					Rectangle r = getCellRect(0, c);
					if (p.X >= r.Left && p.X <= r.Right)
						return c;
				}
			}
			return -1;
		}

		/// <summary>
		/// Scrollable columns are tested with the left limit moved past the frozen block, so parts
		/// hidden under frozen columns can't be hit.
		/// </summary>
		internal virtual bool columnAt(Point p, out int col)
		{
			col = -1;
			for (int i = 0; i < m_fixedColIndices.Count; i++)
			{
				if (hitTestCol(i, p, m_dataRect.Left))
				{
					col = i;
					return true;
				}
			}

			for (int c = getLeftCol(); c <= getRightCol(); c++)
			{
				if (hitTestCol(c, p, m_dataRect.Left + m_fixedTotalWidth))
				{
					col = c;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Compares only Y, inclusive of the bottom, so a boundary pixel belongs to the upper row;
		/// the scan stops once rows start below the data area.
		/// </summary>
		internal bool rowAt(Point p, out int row)
		{
			row = -1;
			int top = getTopRow();
			int bottom = getBottomRow();
			for (int r = top; r <= bottom; r++)
			{
				Rectangle rect = m_headerRect;
				rect.Y = getRowTop(r);
				rect.Height = getRowHeight(r);
				if (rect.Top > m_dataRect.Bottom || rect.Left > m_dataRect.Right)
					break;

				if (p.Y >= rect.Top && p.Y <= rect.Bottom)
				{
					row = r;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Finds the row first, then the column, with the same frozen-first rule as columnAt.
		/// </summary>
		internal bool cellAt(Point p, out int row, out int col)
		{
			row = -1;
			col = -1;
			if (rowAt(p, out row))
			{
				col = -1;
				for (int i = 0; i < m_fixedColIndices.Count; i++)
				{
					if (hitTestCell(row, i, p, m_dataRect.Left, false))
					{
						col = i;
						return true;
					}
				}

				for (int c = getLeftCol(); c <= getRightCol(); c++)
				{
					if (hitTestCell(row, c, p, m_dataRect.Left + m_fixedTotalWidth, false))
					{
						col = c;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Hit-tests a column against its header rectangle.
		/// </summary>
		internal bool hitTestCol(int col, Point p)
		{
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];
			if (dc == null || !dc.Visible)
				return false;

			if (getColumnHeadingRect(col).Contains(p))
				return true;

			return false;
		}

		/// <summary>
		/// Horizontal-only test against the column at row 0.
		/// </summary>
		private bool hitTestCol(int c, Point p, int left)
		{
			return hitTestCell(0, c, p, left, true);
		}

		/// <summary>
		/// The cell is clipped on the left at left; for example, a cell at 100..180 with left 130
		/// becomes 130..180. With the flag set only X is compared, so any height matches.
		/// </summary>
		internal bool hitTestCell(int r, int c, Point p, int left, bool yOnly)
		{
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];
			if (dc == null || !dc.Visible)
				return false;

			Rectangle rect = getCellRect(r, c);
			if (rect.Left < left)
			{
				int diff = left - rect.Left;
				rect.X = left;
				rect.Width -= diff;
			}

			if (yOnly)
			{
				if (p.X >= rect.Left && p.X <= rect.Right)
					return true;
			}
			else if (rect.Contains(p))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only a release at exactly the mouse-down point counts as a header click, so a drag never
		/// sorts or selects.
		/// </summary>
		internal bool clickedColumnHeader(Point p, out int col)
		{
			col = -1;
			if (p.X != _ptClick.X || p.Y != _ptClick.Y)
				return false;

			for (int i = 0; i < m_fixedColIndices.Count; i++)
			{
				if (hitTestCol(i, p))
				{
					col = i;
					return true;
				}
			}

			for (int c = getLeftCol(); c <= getRightCol(); c++)
			{
				if (hitTestCol(c, p))
				{
					col = c;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first displayed row whose selector contains p; on failure row ends one past
		/// the bottom row.
		/// </summary>
		internal bool clickedRowSelector(Point p, out int row)
		{
			row = getTopRow();
			while (row <= getBottomRow())
			{
				if (getRecordSelectorRect(row).Contains(p))
					return true;
				row++;
			}
			return false;
		}

		/// <summary>
		/// Row by Y and column by X; both must hit.
		/// </summary>
		internal virtual bool clickedCell(Point p, out int row, out int col)
		{
			col = -1;
			return rowAt(p, out row) && columnAt(p, out col);
		}

		/// <summary>
		/// A column is partial when its cell at the current row extends past either side of the
		/// data area.
		/// </summary>
		internal virtual bool partialColumn(int col)
		{
			Rectangle r = getCellRect(m_currentRow, col);
			if (r.Left < m_dataRect.Left || r.Right > m_dataRect.Right)
				return true;

			return false;
		}

		/// <summary>
		/// A row is partial when its cell in the current column extends past the data area's top or
		/// bottom.
		/// </summary>
		protected virtual bool partialRow(int row)
		{
			Rectangle r = getCellRect(row, m_currentColumn);
			if (r.Bottom > m_dataRect.Bottom || r.Top < m_dataRect.Top)
				return true;

			return false;
		}

		#endregion

		#region current cell and invalidation

		/// <summary>
		/// A column change needs a focusable target; a row change asks the owner, which may refuse.
		/// When the target is the add-new row, the current row is forced to the last index. The old
		/// and new selectors and either both rows or both cells are repainted, and RowColChange
		/// then reports the old position.
		/// </summary>
		protected virtual void setCurrentCell(int row, int col)
		{
			int oldRow = m_currentRow;
			int oldCol = m_currentColumn;
			bool changed = false;

			if (m_currentColumn != col && CanMoveTo(col))
			{
				changed = true;
				m_currentColumn = col;
			}

			if (row != m_currentRow && CanMoveTo(col))
			{
				changed = true;
				bool addNew = OnAddNewRow(row);
				if (m_owner.SetCurrentRow(row))
					m_currentRow = row;
				if (addNew)
					m_currentRow = MaxRows - 1;
			}

			if (changed)
			{
				Rectangle r = getRecordSelectorRect(oldRow);
				Invalidate(r);
				r = getRecordSelectorRect(m_currentRow);
				Invalidate(r);

				if (_marquee == MarqueeEnum.DottedRowBorder ||
					_marquee == MarqueeEnum.HighlightRow ||
					_marquee == MarqueeEnum.HighlightRowRaiseCell)
				{
					RefreshRow(oldRow);
					RefreshRow(m_currentRow);
				}
				else
				{
					r = getCellRect(oldRow, oldCol);
					Invalidate(r);
					r = getCellRect(m_currentRow, m_currentColumn);
					Invalidate(r);
				}

				RowColChangeEventArgs e = new RowColChangeEventArgs(oldRow, oldCol);
				m_owner.NotifyRowColChange(e);
			}
		}

		/// <summary>
		/// The column collection is indexed here by data column.
		/// </summary>
		internal void setButton(C1DataColumn dc, bool bval)
		{
			m_columns[dc].Button = bval;
		}

		/// <summary>
		/// Negative indices are ignored, and nothing is done while headers are hidden.
		/// </summary>
		internal void invalidateColHeader(int col)
		{
			if (col < 0)
				return;

			if (_bShowColHeaders)
			{
				Rectangle r = getColumnHeadingRect(col);
				Invalidate(r);
			}
		}

		internal void invalidateColFooter(int col)
		{
			if (_bShowColFooters)
			{
				Rectangle r = getColumnFooterRect(col);
				Invalidate(r);
			}
		}

		/// <summary>
		/// Does nothing on an empty split.
		/// </summary>
		protected virtual void invalidateCurrentCell()
		{
			if (MaxRows == 0 || MaxCols == 0)
				return;

			InvalidateCell(m_currentRow, m_currentColumn);
		}

		/// <summary>
		/// False when there are no columns or the target refuses focus.
		/// </summary>
		internal virtual bool CanMoveTo(int col)
		{
			return m_columns.Count != 0 && ((C1DisplayColumn)m_columns[col]).AllowFocus;
		}

		internal void InvalidateCell(int row, int col)
		{
			if (MaxRows == 0 || MaxCols == 0)
				return;

			Rectangle r = getCellRect(row, col);
			Invalidate(r);
		}

		/// <summary>
		/// Frozen columns and those in the left–right range are repainted for every displayed row.
		/// </summary>
		internal void InvalidateColumn(int col)
		{
			if (col < m_fixedColIndices.Count || (col >= getLeftCol() && col <= getRightCol()))
			{
				for (int r = getTopRow(); r <= getBottomRow(); r++)
				{
					Rectangle rect = getCellRect(r, col);
					Invalidate(rect);
				}
			}
		}

		/// <summary>
		/// Variant that stops below the data area, bails out when the column starts past the right
		/// edge, and optionally includes the divider.
		/// </summary>
		private void InvalidateColumn(int col, bool dolines)
		{
			for (int r = getTopRow(); r <= getBottomRow(); r++)
			{
				Rectangle rect = getCellRect(r, col);
				if (rect.Top > m_dataRect.Bottom)
					break;

				if (rect.Left > m_dataRect.Right)
					return;

				if (dolines)
					rect.Width += ((C1DisplayColumn)m_columns[col]).ColumnDivider.Width;

				Invalidate(rect);
			}
		}

		/// <summary>
		/// Repaints one selector; nothing on an empty split.
		/// </summary>
		internal void invalidateRecordSelectors(int row)
		{
			if (MaxRows < 1)
				return;

			Rectangle r = getRecordSelectorRect(row);
			Invalidate(r);
		}

		/// <summary>
		/// Repaints the header corner, each displayed row's selector and the footer corner, but
		/// only when selectors are shown.
		/// </summary>
		private void _invalidateRecordSelectors()
		{
			if (MaxRows < 1)
				return;

			if (m_recordSelectorVisible)
			{
				if (_bShowColHeaders)
				{
					Rectangle r = getRecordSelectorRect(-1);
					Invalidate(r);
				}

				for (int row = getTopRow(); row <= getBottomRow(); row++)
				{
					Rectangle r = getRecordSelectorRect(row);
					Invalidate(r);
				}

				if (_bShowColFooters)
				{
					Rectangle r = getRecordSelectorRect(-2);
					Invalidate(r);
				}
			}
		}

		private void _invalidateColumnHeaders()
		{
			for (int c = getLeftCol(); c <= getRightCol(); c++)
				invalidateColHeader(c);

			for (int i = 0; i < m_fixedColIndices.Count; i++)
				invalidateColHeader(i);
		}

		/// <summary>
		/// Frozen columns count when visible and fully inside; scrollable ones must also lie in the
		/// left–right range, except that a lone displayed column counts even if partial.
		/// </summary>
		private bool _columnDisplayed(int col)
		{
			if (col < m_fixedColIndices.Count)
			{
				if (!((C1DisplayColumn)m_columns[col]).Visible)
					return false;

				if (partialColumn(col))
					return false;

				return true;
			}

			if (col < getLeftCol() || col > getRightCol())
				return false;

			if (!((C1DisplayColumn)m_columns[col]).Visible)
				return false;

			if (getLeftCol() == getRightCol())
				return true;

			if (partialColumn(col))
				return false;

			return true;
		}

		/// <summary>
		/// Positive when the column's right edge, divider included, lies past the data area's right
		/// edge, negative when there's a gap. For example, data 20..520, Left 450, width 100+1 and
		/// offset 0 give 51.
		/// </summary>
		internal int getRightColOffset(int col)
		{
			if (col < 0)
				return 0;

			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];
			if (dc == null)
				return 0;

			return m_dataRect.Left + dc.Left + dc.Width + dc.ColumnDivider.Width - m_colOffset - m_dataRect.Right;
		}

		/// <summary>
		/// Scrolls by the overhang so the column's right edge meets the data right edge; with the
		/// 51 px example the offset becomes 51. If that would be 0 or less, it scrolls fully left.
		/// </summary>
		internal void adjustRightCol(int col)
		{
			int offset = m_colOffset + getRightColOffset(col);
			if (offset > 0)
			{
				setHorizontalOffset(m_colOffset + getRightColOffset(col));
				setHBarValue(m_colOffset);
				return;
			}

			setHorizontalOffset(0);
			setHBarValue(0);
		}

		/// <summary>
		/// Frozen columns need no scrolling. A column left of the view becomes the left column, and
		/// one beyond the right becomes the left column too. The partly shown right column is
		/// aligned only in ScrollOnSelect mode.
		/// </summary>
		internal void makeColumnVisible(int col)
		{
			if (_columnDisplayed(col))
				return;

			if (col < m_fixedColIndices.Count)
				return;

			if (col < getLeftCol())
			{
				SetLeftColumn(col);
				return;
			}

			if (col == getRightCol())
			{
				if (m_owner.m_exposeCellMode == ExposeCellModeEnum.ScrollOnSelect)
					adjustRightCol(getRightCol());
			}
			else
			{
				SetLeftColumn(col);
			}
		}

		/// <summary>
		/// Snaps to the next visible column; nothing happens when none exists or the column is
		/// already current and fully shown.
		/// </summary>
		internal void setCurrentColumn(int col)
		{
			col = NextVisibleCol(col);
			if (col < 0)
				return;

			if (m_currentColumn == col && !partialColumn(col))
				return;

			makeColumnVisible(col);
			setCurrentCell(m_currentRow, col);
		}

		/// <summary>
		/// True when p hits the current cell; hitting another cell moves m_currentColumn without
		/// repaint or events.
		/// </summary>
		private bool _clickCurrent(Point p)
		{
			int row, col;
			if (clickedCell(p, out row, out col))
			{
				if (row == m_currentRow && col == m_currentColumn)
					return true;

				m_currentColumn = col;
			}
			return false;
		}

		#endregion

		#region sizing and moving

		/// <summary>
		/// Horizontal reversible line across the split at p.Y, used for row resizing; the start
		/// point is saved so the same line can be drawn again to erase it.
		/// </summary>
		internal void drawVerticalSizer(Point p)
		{
			Point start = p;
			start.X = m_clientRect.Left;
			_ptSizing = start;
			Point end = p;
			end.X = m_dataRect.Right;
			start = PointToScreen(start);
			end = PointToScreen(end);
			ControlPaint.DrawReversibleLine(start, end, Color.Black);
		}

		internal void resetClip()
		{
			Cursor.Clip = _rectClip;
		}

		/// <summary>
		/// Confines the cursor to the selector column, from 3 px below the resized row's top down
		/// to the data bottom, so a row can't be sized above its own top.
		/// </summary>
		internal void clipVertResize()
		{
			Rectangle r = getRecordSelectorRect(_nResizeRowIndex);
			r.Y += 3;
			r.Height = m_dataRect.Bottom - r.Top;
			r = RectangleToScreen(r);
			Cursor.Clip = r;
		}

		/// <summary>
		/// Saves the current cursor clip for resetClip and draws the first line.
		/// </summary>
		private void _beginVerticalResizing(Point p)
		{
			if (getRowSizing() == RowSizingEnum.None)
				return;

			_rectClip = Cursor.Clip;
			_ptSizing = p;
			_resizeType = ResizeType.Vertical;
			clipVertResize();
			drawVerticalSizer(_ptSizing);
		}

		/// <summary>
		/// The line is drawn at the old point to erase it, then at the new one.
		/// </summary>
		internal void ContinueVerticalResizing(Point p)
		{
			drawVerticalSizer(_ptSizing);
			drawVerticalSizer(p);
		}

		internal virtual RowSizingEnum getRowSizing()
		{
			return _allowRowSizing;
		}

		/// <summary>
		/// The new height is the line's Y minus the row's top; for example, top 100 and release at
		/// 125 give 25, stored as 24 plus a 1 px divider. A cancelled RowResize event restores the
		/// old height. An all-rows resize relays out every split and aligns the bottom; a
		/// single-row resize only relays out this split.
		/// </summary>
		internal void endVerticalResizing()
		{
			cancelResizing();
			Rectangle r = getRecordSelectorRect(_nResizeRowIndex);
			int height = _ptSizing.Y - r.Top;
			int oldHeight = 0;

			switch (getRowSizing())
			{
				case RowSizingEnum.AllRows:
					oldHeight = DefaultRowHeight;
					setRowHeight(height);
					break;

				case RowSizingEnum.IndividualRows:
					oldHeight = m_rows[_nResizeRowIndex].Height;
					m_rows[_nResizeRowIndex].Height = height - RowDivider.Width;
					break;
			}

			CancelEventArgs ce = new CancelEventArgs();
			m_owner.NotifyRowResize(ce);
			if (ce.Cancel)
			{
				switch (getRowSizing())
				{
					case RowSizingEnum.AllRows:
						m_owner._rowHeight = oldHeight;
						break;

					case RowSizingEnum.IndividualRows:
						m_rows[_nResizeRowIndex].Height = oldHeight;
						break;
				}
			}
			else
			{
				if (getRowSizing() == RowSizingEnum.AllRows && _allowRowSizeDirt)
				{
					foreach (ViewRow vr in m_rows)
						vr.Height = -1;
				}

				if (getRowSizing() == RowSizingEnum.AllRows)
				{
					m_owner.m_views.OnSizeChanged();
					adjustBottomRow();
				}
				else
				{
					OnSize();
				}
				Invalidate();
			}

			_allowRowSizeDirt = false;
		}

		/// <summary>
		/// Once the indicator exists, drawColumnHeader stops showing hot headers, so the hot header
		/// is redrawn immediately to drop its hot look.
		/// </summary>
		internal void createInsertionBMP(int height, Point p)
		{
			Bitmap bmp = new Bitmap((Bitmap)m_owner.m_resources[ImageResourcesEnum.ColInsertUp]);
			m_colMoveIndicator = new C1.Win.C1List.Util.ColumnIndicator(bmp, p);
			if (_colHitHeader != -1)
			{
				using (Graphics g = m_owner.CreateGraphics())
				{
					drawColumnHeader(g, _colHitHeader, m_headerRect);
				}
			}
		}

		/// <summary>
		/// Vertical reversible line from the client top to the data bottom at p.X, used for column
		/// resizing.
		/// </summary>
		internal void drawHorizontalSizer(Point p)
		{
			Point start = p;
			start.Y = ClientRect.Top;
			_ptSizing = start;
			Point end = p;
			end.Y = m_dataRect.Bottom;
			start = PointToScreen(start);
			end = PointToScreen(end);
			ControlPaint.DrawReversibleLine(start, end, Color.Black);
		}

		/// <summary>
		/// Confines the cursor: left to right, it starts at the column's left edge and extends far
		/// right; right to left, it runs from the control's left edge to the column's right edge.
		/// </summary>
		internal void clipHorzResize()
		{
			Rectangle r = getColumnHeadingRect(_nResizeColIndex);
			int right = r.Right;
			if (m_owner.RightToLeft == RightToLeft.Yes)
			{
				r.X = 0;
				r = RectangleToScreen(r);
				r.Width = right;
			}
			else
			{
				r = RectangleToScreen(r);
				r.Width = 2000;
			}
			Cursor.Clip = r;
		}

		/// <summary>
		/// Stays in PreHorizontal with the mouse captured. No line appears until the mouse moves
		/// past LINEFUZZ, which lets a double-click auto-size the column instead.
		/// </summary>
		private void _beginHorizontalResizing(Point p)
		{
			_resizeType = ResizeType.PreHorizontal;
			_ptSizing = p;
			SetCapture();
			m_isAujustWidth = true;
		}

		/// <summary>
		/// A live drag erases and redraws the line. A pending one turns live after more than 3 px
		/// of movement on either axis.
		/// </summary>
		private void _continueHorizontalResizing(Point p)
		{
			if (_resizeType == ResizeType.Horizontal)
			{
				drawHorizontalSizer(_ptSizing);
				drawHorizontalSizer(p);
				return;
			}

			if (Math.Abs(p.X - _ptSizing.X) > LINEFUZZ || Math.Abs(p.Y - _ptSizing.Y) > LINEFUZZ)
			{
				_resizeType = ResizeType.Horizontal;
				_rectClip = Cursor.Clip;
				_ptSizing = p;
				_resizeType = ResizeType.Horizontal;
				clipHorzResize();
				drawHorizontalSizer(_ptSizing);
			}
		}

		internal virtual void resetResize()
		{
			_resizeType = ResizeType.None;
			ReleaseCapture();
		}

		/// <summary>
		/// Releases capture, restores the cursor clip and erases the last sizer line by drawing it
		/// once more.
		/// </summary>
		internal void cancelResizing()
		{
			ReleaseCapture();
			resetClip();
			if (_resizeType == ResizeType.Horizontal)
			{
				drawHorizontalSizer(_ptSizing);
				resetResize();
			}
			if (_resizeType == ResizeType.Vertical)
			{
				drawVerticalSizer(_ptSizing);
				PopCursor();
				resetResize();
			}
		}

		/// <summary>
		/// Width is the line's X minus the column's left; for example, left 200 and release at 290
		/// give 90. A hidden column being revealed is measured from the right edge of an earlier
		/// visible column's heading, or from the data left edge when there is none. Right to left
		/// measures from the other side. A width of 0 or less hides the column. A cancelled
		/// ColResize restores the width and visibility; otherwise the layout, caches, spring ratios
		/// and frozen width are refreshed.
		/// </summary>
		protected virtual void endHorizontalResizing()
		{
			cancelResizing();
			Rectangle r;
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[_nResizeColIndex];

			if (!dc.Visible)
			{
				int prev = PrevVisibleCol(_nResizeColIndex - 1);
				if (prev < 0)
				{
					r = m_dataRect;
					r.Width = 1;
				}
				else
				{
					r = getColumnHeadingRect(PrevVisibleCol(prev));
				}
			}
			else
			{
				r = getColumnHeadingRect(_nResizeColIndex);
			}

			int width = _ptSizing.X - r.Left;
			if (!dc.Visible)
				width = _ptSizing.X - r.Right;

			if (m_owner.RightToLeft == RightToLeft.Yes)
				width = r.Width - width;

			bool oldVisible = dc.Visible;
			int oldWidth = dc.Width;
			if (width <= 0)
			{
				width = 0;
				dc.Visible = false;
			}
			else
			{
				dc.Visible = true;
				dc.Width = width;
			}

			ColResizeEventArgs e = new ColResizeEventArgs(_nResizeColIndex);
			m_owner.NotifyColResize(e);
			if (e.Cancel)
			{
				dc.Width = oldWidth;
				dc.Visible = oldVisible;
				return;
			}

			OnSize();
			Invalidate();
			m_leftColumn = m_rightColumn = -1;
			CalcSpringColumnRatio();
			GetFixedTotalWidth();
		}

		/// <summary>
		/// Three cases in order. A sizable hidden neighbour is offered for unhiding when the
		/// pointer is 3–6 px past this column's right edge; for the first visible column the
		/// neighbour is the column before it, with a 1 px edge. Next comes the sizing edge within
		/// LINEFUZZ of the right edge (left edge for right-to-left). Last comes the column-select
		/// cursor, unless the header is a button. Returns true once it has pushed a cursor.
		/// </summary>
		internal bool chooseColCursor(int col, Point p)
		{
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];
			if (dc != null && dc.Visible)
			{
				Rectangle r = getColumnHeadingRect(col);
				Rectangle hidden = r;
				int next = col;
				if (col == NextVisibleCol(0) && col != 0)
				{
					next = col - 1;
					hidden.Width = 1;
				}
				else if (next != MaxCols - 1)
				{
					next++;
				}

				C1DisplayColumn nextCol = (C1DisplayColumn)m_columns[next];
				if (next != col && !nextCol.Visible && nextCol.AllowSizing &&
					p.Y >= hidden.Top && p.Y <= hidden.Bottom &&
					p.X - hidden.Right >= 3 && p.X - hidden.Right <= 6)
				{
					PushCursor((Cursor)Frame._cursors[ImageResourcesEnum.ColSizeCursor]);
					_nResizeColIndex = next;
					return true;
				}

				if (dc.AllowSizing && p.Y >= r.Top && p.Y <= r.Bottom)
				{
					bool onEdge = m_owner.RightToLeft == RightToLeft.Yes
						? Math.Abs(p.X - r.Left) < LINEFUZZ
						: Math.Abs(p.X - r.Right) < LINEFUZZ;
					if (onEdge)
					{
						PushCursor(Cursors.SizeWE);
						_nResizeColIndex = col;
						return true;
					}
				}

				if (!dc.ButtonHeader && m_allowColSelect && r.Contains(p))
				{
					PushCursor((Cursor)Frame._cursors[ImageResourcesEnum.ColSelectCursor]);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// When every column is hidden, the last hidden sizable column can be unhidden from 3–6 px
		/// inside the header's left edge. Near a selector's bottom edge the cursor offers row
		/// sizing. If nothing matches, the resize indices are cleared and the cursor is popped.
		/// </summary>
		internal void chooseCursor(Point p)
		{
			int visCols = VisibleCols;
			if (_bShowColHeaders)
			{
				if (visCols > 0)
				{
					if (m_fixedColIndices.Count > 0)
					{
						for (int i = 0; i < m_fixedColIndices.Count; i++)
						{
							if (chooseColCursor(i, p))
								return;
						}
					}

					for (int c = getLeftCol(); c <= getRightCol(); c++)
					{
						if (chooseColCursor(c, p))
							return;
					}
				}
				else
				{
					int maxCols = MaxCols;
					if (maxCols > 0)
					{
						Rectangle r = m_headerRect;
						if (p.Y >= r.Top && p.Y <= r.Bottom)
						{
							for (int c = maxCols - 1; c >= 0; c--)
							{
								C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];
								if (!dc.Visible && dc.AllowSizing && p.X - r.Left >= 3 && p.X - r.Left <= 6)
								{
									PushCursor((Cursor)Frame._cursors[ImageResourcesEnum.ColSizeCursor]);
									_nResizeColIndex = c;
									return;
								}
							}
						}
					}
				}
			}

			if (m_recordSelectorVisible && visCols > 0)
			{
				for (int row = getTopRow(); row <= getBottomRow(); row++)
				{
					Rectangle r = getRecordSelectorRect(row);
					if (getRowSizing() != RowSizingEnum.None &&
						p.X >= r.Left && p.X <= r.Right && Math.Abs(p.Y - r.Bottom) < LINEFUZZ)
					{
						PushCursor(Cursors.SizeNS);
						_nResizeRowIndex = row;
						return;
					}

					if (m_allowRowSelect && r.Contains(p))
					{
						PushCursor(Cursors.Default);
						return;
					}
				}
			}

			_nResizeColIndex = -1;
			_nResizeRowIndex = -1;
			PopCursor();
		}

		/// <summary>
		/// Frozen headers are tested first, then the scrollable range; -1 while headers are hidden.
		/// </summary>
		internal int PointInColHeader(Point p)
		{
			if (_bShowColHeaders)
			{
				for (int i = 0; i < m_fixedColIndices.Count; i++)
				{
					C1DisplayColumn dc = (C1DisplayColumn)m_columns[i];
					if (dc != null && dc.Visible)
					{
						Rectangle r = getColumnHeadingRect(i);
						if (r.Contains(p))
							return i;
					}
				}

				for (int c = getLeftCol(); c <= getRightCol(); c++)
				{
					C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];
					if (dc != null && dc.Visible)
					{
						if (getColumnHeadingRect(c).Contains(p))
							return c;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Same search over footers; -1 while footers are hidden.
		/// </summary>
		internal int PointInColFooter(Point p)
		{
			if (_bShowColFooters)
			{
				for (int i = 0; i < m_fixedColIndices.Count; i++)
				{
					C1DisplayColumn dc = (C1DisplayColumn)m_columns[i];
					if (dc != null && dc.Visible)
					{
						Rectangle r = getColumnFooterRect(i);
						if (r.Contains(p))
							return i;
					}
				}

				for (int c = getLeftCol(); c <= getRightCol(); c++)
				{
					C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];
					if (dc != null && dc.Visible)
					{
						if (getColumnFooterRect(c).Contains(p))
							return c;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Only arms the move; continueMoveColumn starts the drag once the mouse leaves the 3×3 box
		/// around the press.
		/// </summary>
		protected virtual void beginMoveColumn(Point p, int col)
		{
			if (!_bAllowColMove)
				return;

			SetCapture();
			_nColMoveStartIndex = _nColMoveEndIndex = col;
			_ptSizing = p;
			_resizeType = ResizeType.ColMove;
			_rectFUZZ = new Rectangle(p.X, p.Y, 1, 1);
			_rectFUZZ.Inflate(1, 1);
		}

		private void _beginCellSelection(Point p, int row, int col)
		{
		}

		/// <summary>
		/// While pending, leaving the press box over a cell starts the selection; a cancelled
		/// SelChange drops back to no selection. While selecting, the pointer outside the split
		/// starts the timer and inside it stops the timer and extends the range to the cell under
		/// the mouse.
		/// </summary>
		private void _continueCellSelection(Point p)
		{
			int row, col;
			switch (_resizeType)
			{
				case ResizeType.PreSelecting:
					if (!_rectFUZZ.Contains(p) && clickedCell(p, out row, out col))
					{
						saveSelectionState();
						_resizeType = ResizeType.Selecting;
						m_owner.m_rangeSelectionHandler.extendSelection(this, row, col);
						if (maybeRestoreSelectionState())
						{
							_resizeType = ResizeType.None;
							return;
						}
						SetCapture();
					}
					break;

				case ResizeType.Selecting:
					if (!ClientRect.Contains(p))
					{
						_timerAutoScroll.Start();
						return;
					}

					_timerAutoScroll.Stop();
					if (clickedCell(p, out row, out col))
					{
						saveSelectionState();
						m_owner.m_rangeSelectionHandler.extendSelection(this, row, col);
						maybeRestoreSelectionState();
					}
					break;
			}
		}

		/// <summary>
		/// Stops auto-scrolling, releases capture and clears the interaction state.
		/// </summary>
		private void _endCellCellSelection()
		{
			_timerAutoScroll.Stop();
			ReleaseCapture();
			_resizeType = ResizeType.None;
		}

		/// <summary>
		/// Targets left of the dragged column take the indicator at their left edge, others at
		/// their right edge.
		/// </summary>
		protected virtual bool isLeftInsert(int col, Point p)
		{
			return col < _nColMoveStartIndex;
		}

		protected virtual void drawColMoveIndicator(int col, Point p)
		{
			bool left = isLeftInsert(col, p);
			Rectangle r = getColumnHeadingRect(col);
			Point pt;
			if (left)
				pt = new Point(r.Left, r.Bottom);
			else
				pt = new Point(r.Right, r.Bottom);

			pt = PointToScreen(pt);
			if (m_colMoveIndicator == null)
			{
				createInsertionBMP(r.Height / 2, pt);
				return;
			}
			m_colMoveIndicator.Drag(pt);
		}

		/// <summary>
		/// Partly shown columns and no-hit positions are ignored; pointing back at the start column
		/// sets the target without drawing an indicator.
		/// </summary>
		protected virtual void displayInsertionPoint(int col, Point p)
		{
			if (col >= 0 && !partialColumn(col))
			{
				if (col == _nColMoveStartIndex)
				{
					_nColMoveEndIndex = col;
					return;
				}
				_nColMoveEndIndex = col;
				drawColMoveIndicator(col, p);
			}
		}

		/// <summary>
		/// Hides the drag image and indicator so scrolling can repaint without them in the picture.
		/// </summary>
		internal void _hideMovingInfo()
		{
			m_dragCol.Hide();
			if (m_colMoveIndicator != null)
				m_colMoveIndicator.Hide();
		}

		private void _hideMovingInfo(int col)
		{
			if (m_colMoveIndicator != null)
				m_colMoveIndicator.Hide();
			m_dragCol.Hide();
			SetLeftColumn(col);
			Invalidate();
			Update();
			m_dragCol.Show();
		}

		internal void StartAutoScroll(ResizeType resizeType)
		{
			_resizeType = resizeType;
			if (_timerAutoScroll != null)
				_timerAutoScroll.Start();
		}

		internal void StopAutoScroll()
		{
			if (_timerAutoScroll != null)
				_timerAutoScroll.Stop();
			_resizeType = ResizeType.None;
		}

		/// <summary>
		/// Runs on the UI thread for each timer tick. During a column drag it scrolls one column
		/// towards the side the pointer has left (mirrored for right-to-left), repaints
		/// synchronously and shows the insertion point at the newly exposed edge column. During a
		/// selection it scrolls on each axis and extends the range to the new edge. The timer is
		/// restarted for the next tick.
		/// </summary>
		private void AutoScroll()
		{
			m_scrollActive = true;
			Point p = Control.MousePosition;
			p = PointToClient(p);

			switch (_resizeType)
			{
				case ResizeType.ColMoving:
					int direction = 0;
					if (p.X < m_clientRect.Left)
						direction = m_owner.RightToLeft == RightToLeft.Yes ? 1 : -1;
					else if (p.X > m_clientRect.Right)
						direction = m_owner.RightToLeft == RightToLeft.Yes ? -1 : 1;

					if (direction == -1)
					{
						int left = getLeftCol();
						if (partialColumn(left) || left != NextVisibleCol(0))
						{
							_hideMovingInfo();
							ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
							ScrollHorizontal(se);
							Invalidate();
							Update();
							displayInsertionPoint(getLeftCol(), p);
							m_dragCol.Show();
						}
						_timerAutoScroll.Start();
					}
					else if (direction == 1)
					{
						int right = getRightCol();
						if (partialColumn(right) || right != PrevVisibleCol(MaxCols - 1))
						{
							_hideMovingInfo();
							ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
							ScrollHorizontal(se);
							Invalidate();
							Update();
							displayInsertionPoint(getRightCol(), p);
							m_dragCol.Show();
						}
						_timerAutoScroll.Start();
					}
					break;

				// Each scroll step is bracketed by a save and a possible restore, so a cancelled
				// SelChange can undo the extension.
				case ResizeType.Selecting:
					if (p.X < m_clientRect.Left)
					{
						ScrollHorizontal(new ScrollEventArgs(ScrollEventType.SmallDecrement, 0));
						saveSelectionState();
						m_owner.m_rangeSelectionHandler.extendColSelection(this, getLeftCol());
						maybeRestoreSelectionState();
						_timerAutoScroll.Start();
					}
					else if (p.X > m_clientRect.Right)
					{
						ScrollHorizontal(new ScrollEventArgs(ScrollEventType.SmallIncrement, 0));
						saveSelectionState();
						m_owner.m_rangeSelectionHandler.extendColSelection(this, getRightCol());
						maybeRestoreSelectionState();
						_timerAutoScroll.Start();
					}

					if (p.Y < m_clientRect.Top)
					{
						ScrollVertical(new ScrollEventArgs(ScrollEventType.SmallDecrement, 0));
						saveSelectionState();
						m_owner.m_rangeSelectionHandler.extendRowSelection(this, getTopRow());
						maybeRestoreSelectionState();
						_timerAutoScroll.Start();
					}
					else if (p.Y > m_clientRect.Bottom)
					{
						ScrollVertical(new ScrollEventArgs(ScrollEventType.SmallIncrement, 0));
						saveSelectionState();
						m_owner.m_rangeSelectionHandler.extendRowSelection(this, getBottomRow());
						maybeRestoreSelectionState();
						_timerAutoScroll.Start();
					}
					break;

				case ResizeType.DropDownScroll:
					if (p.Y < m_clientRect.Top)
					{
						ScrollVertical(new ScrollEventArgs(ScrollEventType.SmallDecrement, 0));
						saveSelectionState();
						maybeRestoreSelectionState();
						_timerAutoScroll.Start();
					}
					else if (p.Y > m_clientRect.Bottom)
					{
						ScrollVertical(new ScrollEventArgs(ScrollEventType.SmallIncrement, 0));
						saveSelectionState();
						maybeRestoreSelectionState();
						_timerAutoScroll.Start();
					}
					break;
			}
			m_scrollActive = false;
		}

		/// <summary>
		/// Stops the timer so ticks don't pile up. Elapsed arrives on a thread-pool thread, so the
		/// work is marshalled to the control's thread with Invoke.
		/// </summary>
		private void AutoScroll(object myObject, ElapsedEventArgs myEventArgs)
		{
			if (_timerAutoScroll == null)
				return;

			_timerAutoScroll.Stop();
			if (!m_owner.Visible)
				return;

			if (m_owner.InvokeRequired)
			{
				AutoScrollCallback callback = new AutoScrollCallback(AutoScroll);
				m_owner.Invoke(callback, null);
				return;
			}
			AutoScroll();
		}

		private void continueCellSelection(Point p)
		{
			int row, col;
			if (clickedCell(p, out row, out col))
			{
				saveSelectionState();
				m_owner.m_rangeSelectionHandler.extendSelection(this, row, col);
				maybeRestoreSelectionState();
			}
		}

		/// <summary>
		/// True when the pointer is horizontally outside the split.
		/// </summary>
		internal bool needsAutoScroll(Point p)
		{
			return p.X < m_clientRect.Left || p.X > m_clientRect.Right;
		}

		/// <summary>
		/// Once the mouse leaves the press box, a bitmap of the heading becomes the drag image;
		/// with a single visible column the No cursor marks the move as impossible, and
		/// endMoveColumn then drops it. During the drag, moves are ignored while auto-scroll runs;
		/// near an edge the timer starts, otherwise the insertion point follows the column under
		/// the mouse. Returns true only on the tick that starts the drag.
		/// </summary>
		protected virtual bool continueMoveColumn(Point p)
		{
			bool started = false;
			getLeftCol();
			switch (_resizeType)
			{
				case ResizeType.ColMove:
					if (!_rectFUZZ.Contains(p))
					{
						_resizeType = ResizeType.ColMoving;
						_ptSizing = p;
						Rectangle r = getColumnHeadingRect(_nColMoveStartIndex);
						Bitmap bmp = new Bitmap(r.Width, r.Height);
						Graphics g = Graphics.FromImage(bmp);
						C1DisplayColumn dc = (C1DisplayColumn)m_columns[_nColMoveStartIndex];
						dc.HeadingStyle.Draw(g, new Rectangle(0, 0, r.Width, r.Height), dc.m_dataCol.Caption);
						m_dragCol = new C1.Win.C1List.Util.DragImage(bmp, PointToScreen(p));
						if (VisibleCols == 1)
							PushCursor(Cursors.No);
						else
							PushCursor((Cursor)Frame._cursors[ImageResourcesEnum.ColMovingCursor]);
						SetCapture();
						started = true;
					}
					break;

				case ResizeType.ColMoving:
					if (m_scrollActive)
						return false;

					m_dragCol.Drag(PointToScreen(p));
					if (needsAutoScroll(p))
					{
						_timerAutoScroll.Start();
					}
					else
					{
						_timerAutoScroll.Stop();
						int col = pointInColWidth(p);
						_hideMovingInfo();
						displayInsertionPoint(col, p);
						m_dragCol.Show();
					}
					break;
			}
			return started;
		}

		/// <summary>
		/// Ends the drag visuals and returns to no interaction.
		/// </summary>
		private void cancelMoveColumn(Point p)
		{
			_timerAutoScroll.Stop();
			ReleaseCapture();
			m_dragCol.EndDrag(PointToScreen(p));
			if (m_colMoveIndicator != null)
			{
				m_colMoveIndicator.EndDrag();
				m_colMoveIndicator = null;
			}
			_resizeType = ResizeType.None;
		}

		/// <summary>
		/// A move across the frozen boundary is refused, as is a cancelled ColMove. The column is
		/// removed and then inserted at the target index, so moving B (index 1) to index 3 in A B C
		/// D E gives A C D B E. LeftColChange fires when the left column is involved and nothing is
		/// frozen.
		/// </summary>
		protected virtual void endMoveColumn(Point p)
		{
			cancelMoveColumn(p);
			if (m_owner.Cursor == Cursors.No)
				return;

			if (_nColMoveStartIndex != _nColMoveEndIndex)
			{
				if (m_fixedColIndices.Count > 0)
				{
					if (_nColMoveStartIndex < m_fixedColIndices.Count && _nColMoveEndIndex >= m_fixedColIndices.Count)
						return;
					if (_nColMoveStartIndex >= m_fixedColIndices.Count && _nColMoveEndIndex < m_fixedColIndices.Count)
						return;
				}

				_colMoving = true;
				ColMoveEventArgs e = new ColMoveEventArgs(_nColMoveStartIndex, _nColMoveEndIndex);
				m_owner.NotifyColMove(e);
				if (!e.Cancel)
				{
					int left = getLeftCol();
					bool leftChanged = false;
					if (left == _nColMoveStartIndex || left == _nColMoveEndIndex)
					{
						if (m_fixedColIndices.Count == 0)
							leftChanged = true;
					}

					C1DisplayColumn dc = (C1DisplayColumn)m_columns[_nColMoveStartIndex];
					m_columns.RemoveAt(_nColMoveStartIndex);
					m_columns.Insert(_nColMoveEndIndex, dc);
					computeColumnPositions();
					Invalidate();
					if (leftChanged)
						m_owner.NotifyLeftColChange(new SplitEventArgs(m_owner.m_splits.IndexOf(this)));
				}
				_colMoving = true;
			}
		}

		/// <summary>
		/// Repaints the pressed header or footer, clears the pressed state and releases capture;
		/// returns whether a button was pressed.
		/// </summary>
		internal bool _endHeaderPressed()
		{
			if (m_buttonPressed != HeaderButtonEnum.None)
			{
				switch (m_buttonPressed)
				{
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

		/// <summary>
		/// Widest of the header caption (when headers show) and every row's display text, measured
		/// with the column style; the add-new row is left out. The result is set without a divider,
		/// then the layout and frozen width are refreshed.
		/// </summary>
		internal void AutoSizeCol(C1DisplayColumn dc)
		{
			int rows = MaxRows;
			if (AllowAddNew)
				rows--;

			Graphics g = m_owner.CreateGraphics();
			Style style = getColumnHeaderStyle(dc);
			int width = 0;
			if (_bShowColHeaders)
				width = style.computeWidth(g, dc.m_dataCol.Caption);

			for (int r = 0; r < rows; r++)
			{
				string val = getData(r, dc);
				int w = dc.Style.computeWidth(g, val);
				if (w > width)
					width = w;
			}
			g.Dispose();

			dc.Width = width;
			OnSize();
			Invalidate(ClientRect);
			if (m_fixedColIndices.Count > 0)
				GetFixedTotalWidth();
		}

		protected internal virtual void displayCollectionClearedComplete(C1DisplayColumnCollection c)
		{
			LayoutColumns();
			Invalidate();
		}

		/// <summary>
		/// Editing needs visible columns, rows, an unlocked split and column, and owner permission.
		/// </summary>
		protected virtual bool canEdit()
		{
			if (VisibleCols == 0 || MaxRows == 0)
				return false;

			if (m_locked)
				return false;

			if (((C1DisplayColumn)m_columns[m_currentColumn]).Locked)
				return false;

			if (m_owner.m_allowUpdate)
				return true;

			return false;
		}

		#endregion

		#region keyboard support

		/// <summary>
		/// In MultiExtended mode with Shift held, the range grows from the current cell (anchored
		/// there if no range exists) to the target. Otherwise all selection is cleared and false is
		/// returned.
		/// </summary>
		internal bool handleKeySelection(int row, int col)
		{
			Keys modifiers = Control.ModifierKeys;
			if (m_owner.m_selectionMode == SelectionModeEnum.MultiExtended && (modifiers & Keys.Shift) != 0)
			{
				saveSelectionState();
				if (m_owner.m_rangeSelectionHandler.isEmpty)
					m_owner.m_rangeSelectionHandler.extendSelection(this, m_currentRow, m_currentColumn);
				m_owner.m_rangeSelectionHandler.extendSelection(this, row, col);
				maybeRestoreSelectionState();
				return true;
			}

			_deselectAll();
			return false;
		}

		/// <summary>
		/// Two-pass move used by every key handler: the eval pass only records the destination in
		/// m_destProps, BeforeRowColChange may cancel, and the second pass applies it.
		/// </summary>
		internal virtual void keyDown()
		{
			m_owner.m_destProps.Reset();
			if (keyDown(true))
			{
				CancelEventArgs e = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(e);
				if (e.Cancel)
					return;
				keyDown(false);
			}
		}

		/// <summary>
		/// No move from the last row. The view scrolls one row when the target is the partly shown
		/// bottom row or lies past it.
		/// </summary>
		internal virtual bool keyDown(bool eval)
		{
			if (m_currentRow >= MaxRows - 1)
				return false;

			int row = m_currentRow + 1;
			if (eval)
			{
				m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), row, m_currentColumn);
			}
			else
			{
				if (row == getBottomRow() && partialRow(row))
					SetTopRow(getTopRow() + 1);
				else if (row > getBottomRow())
					SetTopRow(getTopRow() + 1);

				handleKeySelection(row, m_currentColumn);
				SetCurrentRow(row);
			}
			return true;
		}

		/// <summary>
		/// Same two-pass pattern for Up.
		/// </summary>
		protected virtual void keyUp()
		{
			m_owner.m_destProps.Reset();
			if (keyUp(true))
			{
				CancelEventArgs e = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(e);
				if (e.Cancel)
					return;
				keyUp(false);
			}
		}

		/// <summary>
		/// No move from row 0 or above.
		/// </summary>
		protected virtual bool keyUp(bool eval)
		{
			if (m_currentRow > 0)
			{
				if (eval)
				{
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), m_currentRow - 1, m_currentColumn);
				}
				else
				{
					handleKeySelection(m_currentRow - 1, m_currentColumn);
					SetCurrentRow(m_currentRow - 1);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same two-pass pattern for Left; '\0' marks a real arrow key, as opposed to Shift+Tab.
		/// </summary>
		protected virtual void keyLeft()
		{
			m_owner.m_destProps.Reset();
			if (keyLeft('\0', true))
			{
				CancelEventArgs e = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(e);
				if (e.Cancel)
					return;
				keyLeft('\0', false);
			}
		}

		/// <summary>
		/// With no column to the left, the move goes to the previous split's last visible column.
		/// If there is none, and wrapping is on and this isn't row 0, it goes to the last split on
		/// the previous row. Tab moves don't change the selection.
		/// </summary>
		protected virtual bool keyLeft(char key, bool eval)
		{
			int prev = PrevVisibleCol(m_currentColumn - 1);
			if (prev < 0)
			{
				if (eval)
					m_owner.m_destProps.Row = m_currentRow;

				View view = m_owner.m_views.tabPrevSplit(this);
				if (view == null)
				{
					if (!m_owner.m_wrapCellPointer || m_currentRow == 0)
						return false;
				}

				if (view == null)
				{
					view = m_owner.m_views.tabLastSplit();
					if (view == null)
						return false;

					if (eval)
						m_owner.m_destProps.Row = m_currentRow - 1;
					else
						m_owner.SetCurrentRow(m_currentRow - 1);
				}

				if (view != null)
				{
					if (eval)
					{
						m_owner.m_destProps.Split = m_owner.m_splits.IndexOf(view);
						m_owner.m_destProps.Col = view.PrevVisibleCol(view.MaxCols - 1);
					}
					else
					{
						m_owner.m_views.SetCurrentView(view);
						invalidateCurrentCell();
						view.setCurrentColumn(view.PrevVisibleCol(view.MaxCols - 1));
						view.invalidateCurrentCell();
					}
					return true;
				}
			}

			if (prev >= 0)
			{
				if (eval)
				{
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), m_currentRow, prev);
				}
				else
				{
					if (key != '\t')
						handleKeySelection(m_currentRow, prev);
					setCurrentColumn(prev);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same two-pass pattern for Right.
		/// </summary>
		protected virtual void keyRight()
		{
			m_owner.m_destProps.Reset();
			if (keyRight(true))
			{
				CancelEventArgs e = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(e);
				if (e.Cancel)
					return;
				keyRight(false);
			}
		}

		/// <summary>
		/// A target beyond the right column scrolls one column in the apply pass and then still
		/// moves there. With no column to the right, the move goes to the next split's first
		/// column, or wraps to the first split on the next row.
		/// </summary>
		protected virtual bool keyRight(bool eval)
		{
			int next = NextVisibleCol(m_currentColumn + 1);
			if (next > getRightCol())
			{
				if (!eval)
				{
					if (getRightCol() == PrevVisibleCol(MaxCols - 1))
						adjustRightCol(getRightCol());
					else
						SetLeftColumn(NextVisibleCol(getLeftCol() + 1));
				}
			}
			else if (next < 0)
			{
				if (eval)
					m_owner.m_destProps.Row = m_currentRow;

				View view = m_owner.m_views.tabNextSplit(this);
				if (view == null)
				{
					if (!m_owner.m_wrapCellPointer || m_currentRow == MaxRows - 1)
						return false;
				}

				if (view == null)
				{
					view = m_owner.m_views.tabFirstSplit();
					if (view == null)
						return false;

					if (eval)
						m_owner.m_destProps.Row = m_currentRow + 1;
					else
						m_owner.SetCurrentRow(m_currentRow + 1);
				}

				if (view != null)
				{
					if (eval)
					{
						m_owner.m_destProps.Split = m_owner.m_splits.IndexOf(view);
						m_owner.m_destProps.Col = view.NextVisibleCol(0);
					}
					else
					{
						m_owner.m_views.SetCurrentView(view);
						invalidateCurrentCell();
						view.setCurrentColumn(view.NextVisibleCol(0));
						view.invalidateCurrentCell();
					}
					return true;
				}
			}

			if (next >= 0)
			{
				if (eval)
				{
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), m_currentRow, next);
				}
				else
				{
					handleKeySelection(m_currentRow, next);
					setCurrentColumn(next);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same two-pass pattern for Page Down.
		/// </summary>
		protected virtual void keyPgDown()
		{
			m_owner.m_destProps.Reset();
			if (keyPgDown(true))
			{
				CancelEventArgs e = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(e);
				if (e.Cancel)
					return;
				keyPgDown(false);
			}
		}

		/// <summary>
		/// The target is the last fully shown row. If the current row is already there, that row
		/// becomes the top row and the new last fully shown row is the target.
		/// </summary>
		protected virtual bool keyPgDown(bool eval)
		{
			if (m_currentRow >= MaxRows - 1)
				return false;

			int row = getBottomRow();
			if (partialRow(row))
				row--;

			if (m_currentRow == row)
			{
				SetTopRow(row);
				row = getBottomRow();
				if (partialRow(row))
					row--;
			}

			if (eval)
			{
				m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), row, m_currentColumn);
			}
			else
			{
				handleKeySelection(row, m_currentColumn);
				SetCurrentRow(row);
			}
			return true;
		}

		/// <summary>
		/// Same two-pass pattern for Page Up.
		/// </summary>
		protected virtual void keyPgUp()
		{
			m_owner.m_destProps.Reset();
			if (keyPgUp(true))
			{
				CancelEventArgs e = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(e);
				if (e.Cancel)
					return;
				keyPgUp(false);
			}
		}

		/// <summary>
		/// If the current row is the top row, adjustBottomRow turns it into the bottom row and the
		/// new top becomes the target; when that top is partly hidden (and not row 0), the row
		/// below it is used.
		/// </summary>
		protected virtual bool keyPgUp(bool eval)
		{
			if (m_currentRow <= 0)
				return false;

			int row = getTopRow();
			if (m_currentRow == row)
			{
				adjustBottomRow(row);
				row = getTopRow();
				if (partialRow(row) && row != 0)
				{
					row = row + 1;
					SetTopRow(row);
				}
			}

			if (eval)
			{
				m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), row, m_currentColumn);
			}
			else
			{
				handleKeySelection(row, m_currentColumn);
				SetCurrentRow(row);
			}
			return true;
		}

		/// <summary>
		/// Called when the home key is pressed.
		/// </summary>
		protected virtual void keyHome()
		{
			// Same two-pass pattern for Home.
			m_owner.m_destProps.Reset();
			if (keyHome(true))
			{
				CancelEventArgs e = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(e);
				if (e.Cancel)
					return;
				keyHome(false);
			}
		}

		/// <summary>
		///  keyHome method.
		/// </summary>
		protected virtual bool keyHome(bool eval)
		{
			// Targets the first visible column; false when already there.
			int left = this.NextVisibleCol(0);

			if (left != m_currentColumn)
			{
				if (eval)
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), m_currentRow, 
						left);
				else
					this.setCurrentColumn(left);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Called when the end key is pressed.
		/// </summary>
		protected virtual void keyEnd()
		{
			// Same two-pass pattern for End.
			m_owner.m_destProps.Reset();
			if (keyEnd(true))
			{
				CancelEventArgs e = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(e);
				if (e.Cancel)
					return;
				keyEnd(false);
			}
		}

		/// <summary>
		///  keyEnd method.
		/// </summary>
		protected virtual bool keyEnd(bool eval)
		{
			// Targets the last visible column; false when already there.
			int right = this.PrevVisibleCol(this.MaxCols - 1);

			if (right != m_currentColumn)
			{
				if (eval)
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), m_currentRow, 
						right);
				else
					this.setCurrentColumn(right);
				return true;
			}
			return false;
		}

		#endregion

		#region utility methods

		internal C1DisplayColumn createDisplayColumn(C1DataColumn datcol)
		{
			return new C1DisplayColumn(this, datcol);
		}

		// this is called when the data structures are reinitialized
		// because the table or columns have changed
		internal virtual void InitializeColumns(C1DataColumnCollection gridCols)
		{
			// m_initializing makes OnSize return early while the columns are rebuilt. The old
			// display columns are disposed, and only level-0 data columns are added, all visible.
			// The scroll position and current column reset afterwards.
			m_initializing = true;
			foreach (C1DisplayColumn dc in m_columns) 
			{
				dc.Dispose();
			}
			m_columns.Clear();

			if (gridCols != null)
			{
				for (int i = 0; i < gridCols.Count; i++)
				{
					C1DataColumn datcol = gridCols[i];
					if (datcol.Level == 0)
					{
						C1DisplayColumn dc = this.createDisplayColumn(datcol);
						dc.Visible = true;
						m_columns.Add(dc);
					}
				}
			}

			m_colOffset = 0;
			m_leftColumn = m_rightColumn = -1;
			m_currentColumn = 0;
			m_initializing = false;
		}

		/// <summary>
		/// When the first row appears while the owner already has a selection, row 0 becomes
		/// current and Change is raised.
		/// </summary>
		internal void AddRow(int newrow) 
		{
			ViewRow vr = new ViewRow(); 
			m_rows.Insert(newrow, vr);

			if (m_rows.Count == 1 && m_owner.m_selRows.Count > 0) 
			{ 
				m_owner.m_views.SetCurrentRowIndex(0);
				m_owner.NotifyChange(EventArgs.Empty);
			}
			OnSize();
			Invalidate();
		}

		/// <summary>
		/// Out-of-range indices only trigger a relayout. Removing the only row clears the top-row
		/// cache. If the view is scrolled and now shows the last row, it realigns so no blank space
		/// is left below.
		/// </summary>
		internal void RemoveRow(int row) 
		{ 
			int size = m_rows.Count;

			if (row < size) 
			{
				m_rows.RemoveAt(row);
				if (size == 1)
					m_topRow = -1;
			}
			OnSize();
			if (getTopRow() != 0 && getBottomRow() == MaxRows - 1) 
			{
				adjustBottomRow();
			}
			Invalidate();
		}

		/// <summary>
		/// This is called when the data structures are reinitialized
		/// because the table or columns have changed
		/// </summary>
		internal virtual void InitializeRows(int nRows)
		{
			// A fresh list is created only for a positive count; with 0 the cleared list is
			// reused. The add-new row is appended, so 10 rows with AllowAddNew give 11 entries.
			// Scrolling and the current row reset.
			if (m_rows != null)
				m_rows.Clear();

			if (nRows > 0)
			{
				m_rows = new ViewRowList();

				for (int i = 0; i < nRows; i++)
				{
					ViewRow r = new ViewRow();
					m_rows.Add(r);
				}
			}

			if (AllowAddNew) 
			{
				ViewRow r = new ViewRow();
				m_rows.Add(r);
			}

			m_rowOffset = 0;
			m_topRow = m_bottomRow = -1;
			m_currentRow = -1;
		}

		/// <summary>
		/// Hook for subclasses that edit different text from what they display.
		/// </summary>
		protected virtual string getEditData(int row, C1DisplayColumn dc)
		{
			return getData(row, dc);
		}

		/// <summary>
		/// Display text comes from the owner for the display column's data column.
		/// </summary>
		internal virtual string getData(int row, C1DisplayColumn dc)
		{
			return m_owner.GetDisplayData(row, dc.m_dataCol);
		}

		internal virtual string getData(int[] rows, C1DisplayColumn dc)
		{
			return m_owner.GetDisplayData(rows, dc.m_dataCol);
		}

		internal virtual bool setData(int row, C1DisplayColumn dc, string val)
		{
			return m_owner.SetData(dc.m_dataCol, val);
		}

		internal virtual bool setData(int[] rows, C1DisplayColumn dc, string val)
		{
			return m_owner.SetData(rows, dc.m_dataCol, val);
		}

		/// <summary>
		/// Repaints a data column's header and its displayed cells when it belongs to this split.
		/// </summary>
		internal void RefreshCol(C1DataColumn dc) 
		{
			int col = m_columns.IndexOf(dc);
			if (col < 0)
				return;

			this.invalidateColHeader(col);
			InvalidateColumn(col);
		}

		/// <summary>
		/// Repaints a displayed row's visible cells, scrollable and frozen, and its selector.
		/// </summary>
		internal void RefreshRow(int row) 
		{
			if (row >= getTopRow() && row <= getBottomRow()) 
			{
				for (int c = getLeftCol(); c <= this.getRightCol(); c++) 
				{
					C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];

					if (dc != null && dc.Visible) 
					{
						Rectangle r = getCellRect(row, c);
						Invalidate(r);
					}
				}


				for (int i = 0; i < m_fixedColIndices.Count; i++)
				{
					C1DisplayColumn dc = (C1DisplayColumn)m_columns[i];
					if (dc != null && dc.Visible)
					{
						Rectangle r = getCellRect(row, i);
						Invalidate(r);
					}
				}

				this.RefreshRecordSelector(row);
			}
		}

		internal void dirtyRecordSelector(int row) 
		{
			RefreshRecordSelector(row);
		}

		/// <summary>
		/// -1 refreshes the header corner; other rows only while displayed and only when selectors
		/// show.
		/// </summary>
		internal void RefreshRecordSelector(int row) 
		{
			if (m_recordSelectorVisible) 
			{
				if (row == -1 || (row >= getTopRow() && row <= getBottomRow())) 
				{
					Rectangle rect = getRecordSelectorRect(row);
					Invalidate(rect);
				}
			}
		}

		internal void RefreshCell() 
		{
			this.InvalidateCell(m_currentRow, m_currentColumn);
		}

		internal void RefreshCell(C1DataColumn dc)
		{
			RefreshCell(m_currentRow, dc);
		}

		/// <summary>
		/// Repaints one cell when its row is displayed and its column is frozen or in the
		/// left–right range.
		/// </summary>
		internal void RefreshCell(int row, C1DataColumn dc)
		{
			if (row >= getTopRow() && row <= getBottomRow()) 
			{
				int col = m_columns.IndexOf(dc);
				if ((col >= getLeftCol() && col <= getRightCol())
					|| col < m_fixedColIndices.Count)
					this.InvalidateCell(row, col);
			}
		}



		/// <summary>
		/// First layout step: the caption strip comes off the data area's top. The selector column
		/// comes off its width; left to right it also shifts X, while right to left the selectors
		/// sit at the right so X stays.
		/// </summary>
		protected virtual void computeRectAreas()
		{
			m_dataRect = m_headerRect = m_clientRect; 

			if (_strCaption.Length > 0)
			{
				m_dataRect.Y += _nCaptionHeight;
				m_dataRect.Height -= _nCaptionHeight;
			}

			if (m_owner.RightToLeft == RightToLeft.No)
				m_dataRect.X += StatusWidth; 
			m_dataRect.Width -= StatusWidth;
		}

		/// <summary>
		/// The header band takes the data area's top; for example, data at Y 20 with height 300 and
		/// a 17 px header gives a header at 20..37 and data from 37 with height 283.
		/// </summary>
		protected virtual void computeColHeaderArea()
		{
			m_headerRect = m_dataRect;

			if (_bShowColHeaders)
			{
                m_headerRect.Height = _nColHeaderHeight;
				m_dataRect.Y += _nColHeaderHeight; 
				m_dataRect.Height -= _nColHeaderHeight;
			} 
		}

		/// <summary>
		/// The footer band (one pixel taller than the footer) ends at the data bottom, and the data
		/// loses the footer height. For example, data 37..320 with a 17 px footer gives a footer
		/// from 303 and data 37..303.
		/// </summary>
		protected virtual void computeColFooterArea() 
		{
			m_footerRect = m_dataRect;
			
			if (_bShowColFooters) 
			{
				m_footerRect.Height = _nColFooterHeight + 1;
				m_footerRect.Y = m_dataRect.Bottom - _nColFooterHeight;
				m_dataRect.Height -= m_footerRect.Height - 1;
			}
		}

		/// <summary>
		/// Takes the thickness of each wanted scroll bar off the data area.
		/// </summary>
		internal void adjustForScrollBars()
		{
			if (m_vertSB != null && m_vertSB.Visibility) 
			{
				m_dataRect.Width -= m_vertSB.Width;
			}

			if (m_horzSB != null && m_horzSB.Visibility) 
			{
				m_dataRect.Height -= m_horzSB.Height;
			}
		}

		internal virtual void LayoutColumns() 
		{
			OnSize();
		}

		/// <summary>
		/// Scroll bars are subtracted before the footer, so the footer sits above the horizontal
		/// bar.
		/// </summary>
		internal void ComputerLayout()
		{
			computeRectAreas();
			computeColHeaderArea();
			adjustForScrollBars();
			computeColFooterArea();
		}

		/// <summary>
		/// Overridable form of the scroll bar adjustment; ComputerLayout uses adjustForScrollBars.
		/// </summary>
		internal virtual void AdjustForScrollBars()
		{
			if (m_vertSB.Visibility) 
			{
				m_dataRect.Width -= m_vertSB.Width;
			}

			if (m_horzSB.Visibility) 
			{
				m_dataRect.Height -= m_horzSB.Height;
			}
		}

		/// <summary>
		/// Skipped without an owner, with an empty client area, while columns are being rebuilt, or
		/// when already running. The layout and positions are recomputed. If the rows no longer
		/// reach the offset or now fit, the cached top row is reapplied. A gap at the bottom or
		/// right is closed, the bars are updated and the index caches are cleared.
		/// </summary>
		internal virtual void OnSize() 
		{
			if (m_owner == null)	// This can get called when being deserialized
				return;

			if (m_clientRect.Height <= 0 | m_clientRect.Width <= 0)
				return;

			if (m_initializing)
				return;

			if (m_onsizing)
				return;

			m_onsizing = true;

			this.ComputerLayout();

			computeColumnPositions();
			computeRowPositions();

			this.setHorizontalOffset(m_colOffset);

			if (m_rowTotalHeight < m_rowOffset ||
				m_rowTotalHeight < m_dataRect.Height) 
			{
				if (m_topRow != -1) 
				{
					this.SetTopRow(m_topRow);
				}
			}

			// The content ends at or before the last visible pixel of the current page, so the
			// bottom row is realigned.
			if (m_vertSB != null && m_vertSB.Visible && m_rowTotalHeight <= m_vertSB.Value + m_vertSB.LargeChange - 1)
			{
				this.adjustBottomRow();
			}

			int offset = getRightColOffset(this.getRightCol());
			if (offset < 0)
			{
				this.adjustRightCol(this.getRightCol());
			}

			DisplayScrollBars();

			m_bottomRow = m_topRow = -1;
			m_rightColumn = -1; 
			if (_springMode) 
			{
				m_leftColumn = -1;
			}
			m_onsizing = false;
		}

		/// <summary>
		/// True when the split has a caption and p lies in its strip.
		/// </summary>
		internal bool _pointInSplitCaption(Point p)
		{
			if (_strCaption.Length > 0) 
			{
				Rectangle r = m_clientRect;
				r.Height = _nCaptionHeight;

				if (r.Contains(p)) 
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Finds what is under the pointer and builds a tip. ri encodes the target: -2 for a
		/// header, -3 for a footer, a row index for a cell. Captions and the header corner give an
		/// empty, unstyled tip at the mouse. A record selector gives an empty tip for its row. The
		/// FetchCellTips handler receives the text, whether it fits in the cell, and the style, and
		/// its CellTip decides whether anything shows.
		/// </summary>
		internal void ShowCellTips(Point p) 
		{
			int ri = -1;
			int row = -1;
			int col = -1;
			int cur_col = -1;
			bool showTip = false;
			bool selected = false;
			bool valid = true;
			Rectangle header = Rectangle.Empty;
			Rectangle caption = Rectangle.Empty;

			if (this._bShowColHeaders && m_recordSelectorVisible) 
			{
				header = m_headerRect;
                header.Height = _nColHeaderHeight;
				header.X = ClientRect.Left;
				header.Width = StatusWidth;
			}

			if (m_owner._caption.Length > 0)
			{
				caption = m_owner.ClientRectangle;
				caption.Height = m_owner.m_CaptionHeight;
			}

			if (this._pointInSplitCaption(p))
			{
				showTip = true;
				valid = false;
			}
			else if (header.Contains(p) || caption.Contains(p)) 
			{
				showTip = true;
				valid = false;
			}
			else if ((col = this.PointInColHeader(p)) >= 0) 
			{
				if (this.PointAt(p.X, p.Y) == PointAtEnum.AtSplitSizeBox)
					return;
				
				ri = -2;
				showTip = true;
				selected = true;
				cur_col = col;
				row = getTopRow();
			} 
			else if ((col = this.PointInColFooter(p)) >= 0) 
			{
				ri = -3;
				showTip = true;
				selected = true;
				cur_col = col;
				row = getBottomRow();
			} 
			else if (this.clickedCell(p, out ri, out col)) 
			{
				row = ri;
				cur_col = col;
				showTip = true;
				selected = true;
			} 
			else if (this.clickedRowSelector(p, out ri)) 
			{
				showTip = true;
				row = ri;
				cur_col = getLeftCol();
				col = -1;
			} 
			else 
			{
				ri = col = -1;
				valid = false;
				showTip = false;
			}

			if (showTip)
			{
				int splitIndex = m_owner.m_splits.IndexOf(this);
				string text = String.Empty;
				if (selected) 
				{
					if (ri == -2) 
					{
						text = ((C1DisplayColumn)m_columns[col]).m_dataCol.Caption;
					}
					else if (ri == -3) 
					{
						text = ((C1DisplayColumn)m_columns[col]).m_dataCol.FooterText;
					}
					else 
					{
						text = getData(ri, (C1DisplayColumn)m_columns[col]);
					}
				}

				// Valid targets use the header, footer or cell style, always recoloured with the
				// system info colours.
				Style s = m_styleNormal.Clone();

				int numrows = m_rows.Count;

				if (valid)
				{
					if (ri == -2) 
					{
						s = ((C1DisplayColumn)m_columns[cur_col]).HeadingStyle.Clone();
					}
					else if (ri == -3) 
					{
						s = ((C1DisplayColumn)m_columns[cur_col]).FooterStyle.Clone();
					}
					else if (row < numrows && numrows > 0) 
					{
						s = getSellaRex(row, (C1DisplayColumn)m_columns[cur_col]).Clone();
					}
				}
				s.ForeColor = SystemColors.InfoText;
				s.BackColor = SystemColors.Info;

				Rectangle r = Rectangle.Empty;

				bool fits = false;
				if (ri == -2) 
				{
					r = getColumnHeadingRect(col);
					r.Offset(0, 1);
				} 
				else if (ri == -3) 
				{
					r = getColumnFooterRect(col);
					r.Offset(0, 1);
				} 
				else if (ri >= 0 && col >= 0) 
				{
					r = getCellRect(ri, col);
					r.Offset(-1, -1);
				}

				Rectangle rsave = r;

				// The text is measured with 2 px of slack and rounded up; it fits when both
				// dimensions fit the cell. Unless the cell tip width is -1, the tip rectangle
				// takes the text size.
				if (!r.IsEmpty) 
				{
					Graphics g = m_owner.CreateGraphics();
					Rectangle rect = SystemInformation.WorkingArea;
					SizeF size = s.GetTextSize(g, text, rect.Size);
					size.Width += 2;
					Size sz = Size.Ceiling(size);
					if (sz.Height <= r.Size.Height && sz.Width <= r.Size.Width) 
					{
						fits = true;
					}
					g.Dispose();
					if (m_owner.m_cellTipWidth != -1)
						r.Size = sz;
				}

				// let the user change the cell tip before we compare size or display
				FetchCellTipsEventArgs e = 
					new FetchCellTipsEventArgs(splitIndex, col, ri, text, fits, s);
				m_owner.NotifyFetchCellTips(e);

				if (e.CellTip.Length > 0) 
				{
					CellTip tip = m_owner.m_cellToolTip;
					int cellTipWidth = 0;
					if (m_owner.m_cellTipWidth > 0)
						r.Width = m_owner.m_cellTipWidth;

					cellTipWidth = r.Width;

					// Anchored tips sit on the cell (at its right edge in right-to-left layout).
					// Floating tips sit below the cursor by three quarters of its height; for
					// example, a 32 px cursor gives 24 px.
					if (m_owner.m_cellTipType == CellTipEnum.Anchored && valid != false)
					{
						if (m_owner.RightToLeft == RightToLeft.Yes)
						{
							p = new Point(rsave.Right, r.Location.Y);
						}
						else
						{
							p = r.Location;
						}

						p = PointToScreen(p);
					} 
					else 
					{
						p = PointToScreen(p);
						p.Y += SystemInformation.CursorSize.Height/2 + SystemInformation.CursorSize.Height/4;
					}

					r.Location = p;
					Style style = s.Clone();
					style.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.TextOnly;

					// RTL
					if (m_owner.RightToLeft == RightToLeft.Yes)
					{	
						if (style.HorizontalAlignment == AlignHorzEnum.Far)
							style.HorizontalAlignment = AlignHorzEnum.Near;
						else if (style.HorizontalAlignment == AlignHorzEnum.Near)
							style.HorizontalAlignment = AlignHorzEnum.Far;
					}

					Graphics g1 = m_owner.CreateGraphics();

					Rectangle rect1 = SystemInformation.VirtualScreen;

					SizeF size1 = s.GetTextSize(g1, e.CellTip, rect1.Size);
					size1.Width += 2;
					Size sz1 = Size.Ceiling(size1);
					g1.Dispose();

					// Keeps the tip on the virtual screen. An anchored tip flips to end at the
					// cell's right edge, or falls back to x = 1. A floating tip is pulled 6 px
					// inside the right edge, and either kind is lifted above the bottom edge.
					if (p.X + sz1.Width > rect1.Right) 
					{
						if (m_owner.m_cellTipType == CellTipEnum.Anchored)
						{
							if (r.Left - sz1.Width > 0) 
							{
								r.Intersect(rect1);
								p.X = r.Right - sz1.Width;
							} 
							else 
							{
								p.X = 1;
							}
						} 
						else 
						{
							p.X = rect1.Right - (sz1.Width + 6);
						}
					}

					if (p.X < rect1.Left) 
					{
						p.X = rect1.Left;
					}

					if (p.Y + sz1.Height > rect1.Bottom) 
					{
						if (m_owner.m_cellTipType == CellTipEnum.Anchored) 
						{
							p.Y = r.Bottom - sz1.Height;
						} 
						else 
						{
							p.Y = rect1.Bottom - (sz1.Height + 4);
						}
					}

					tip.ReadyDisplay(e.CellTip, p, style.BaseStyle,
						rect1.Size, cellTipWidth, m_owner.RightToLeft == RightToLeft.Yes);
					tip.Show();
					tip.BringToFront();
					if (m_owner.m_isFromComboRunTime
						&& m_owner.Focused)
					{
						tip.Focus();
					}
				}
			}
		}

		#endregion

		#region painting

		/// <summary>
		/// Narrows the existing clip to the data area rather than replacing it.
		/// </summary>
		protected virtual void clipDataRect(PaintEventArgs e)
		{
			e.Graphics.IntersectClip(m_dataRect);
		}

		/// <summary>
		/// With frozen columns the clip starts after the frozen block; computing that width also
		/// relays the frozen columns and resets m_fixScrollLeft.
		/// </summary>
		private void ClipHeader(PaintEventArgs e)
		{
			if (m_fixedColIndices.Count == 0)
			{
				e.Graphics.SetClip(m_headerRect);
				return;
			}

			Rectangle r2 = m_headerRect;
			r2.Location = new Point(this.GetFixedTotalWidth(), r2.Top);
			r2.Width = m_headerRect.Width - this.GetFixedTotalWidth();
			e.Graphics.SetClip(r2);
		}

		/// <summary>
		/// The paint order is borders, caption, headers (clipped to the header band), cells
		/// (clipped to the data area), then footers and selectors clipped to the client, then the
		/// scroll box. The saved clip is restored between stages, because the drawing methods set
		/// or narrow it.
		/// </summary>
		internal virtual void OnPaint(PaintEventArgs e) 
		{
			Rectangle clip;
			Region outsideClip;

			Rectangle client = ClientRect;
			if (client.Width == 0 || ClientRect.Height == 0)
				return;

			clip = e.ClipRectangle;
			this._drawBorders(e);
			this._drawCaption(e);

			outsideClip = e.Graphics.Clip;

			if (m_headerRect.IntersectsWith(clip))
			{
				e.Graphics.IntersectClip(m_headerRect);
				drawColumnHeaders(e);
				e.Graphics.Clip = outsideClip;
			}

			if (m_dataRect.IntersectsWith(clip))
			{
				clipDataRect(e);
				drawCells(e);
				e.Graphics.Clip = outsideClip;
			}

			e.Graphics.SetClip(ClientRect);
			drawColumnFooters(e);
	
			if (m_recordSelectorVisible)
				this._drawRecordSelectors(e);

			e.Graphics.Clip = outsideClip;

			this._drawScrollBox(e);

			e.Graphics.Clip = outsideClip;
		}
		#endregion

		#region mouse support
		// other draw types are handled inline with the datagrid (same as vb)
		private bool fireBeforeVItemEvents()
		{
			// The value-item event chain: a cancellable BeforeColEdit, then ColEdit, then a
			// cancellable BeforeColUpdate carrying the data column index and the current display
			// text. True means the change may be written.
			BeforeColEditEventArgs vc = new BeforeColEditEventArgs(
				m_currentColumn, (char) 0);
			m_owner.NotifyBeforeColEdit(vc);
			if (vc.Cancel)
				return false;
			m_owner.NotifyColEdit(
				new ColEventArgs(m_currentColumn));
			C1DisplayColumn dc = (C1DisplayColumn)m_columns[m_currentColumn];
			int indx = m_owner.m_gridColumns.IndexOf(dc.m_dataCol);
			BeforeColUpdateEventArgs vc1 = new BeforeColUpdateEventArgs(
				indx, getData(m_currentRow, dc), dc);
			m_owner.NotifyBeforeColUpdate(vc1);
			if (vc1.Cancel)
				return false;

			return true;
		}

		/// <summary>
		/// Raises AfterColUpdate and AfterColEdit for the current column.
		/// </summary>
		private bool fireAfterVItemEvents()
		{
			m_owner.NotifyAfterColUpdate(new ColEventArgs(m_currentColumn));
			m_owner.NotifyAfterColEdit(new ColEventArgs(m_currentColumn));
			return true;
		}

		/// <summary>
		/// Check-box or radio presentations, or click-cycling, need mouse handling that a floating
		/// editor would hide.
		/// </summary>
		private bool hasSpecialVItems()
		{
			C1DataColumn dc = ((C1DisplayColumn)m_columns[m_currentColumn]).m_dataCol;
			return
				(dc.ValueItems.Presentation == PresentationEnum.RadioButton ||
				dc.ValueItems.Presentation == PresentationEnum.CheckBox ||
				dc.ValueItems.CycleOnClick);
		}

		/// <summary>
		/// Writes the next switchable value after the current one, if the events allow it. Returns
		/// true for any cycling column with values, even when nothing changed, so callers stop
		/// handling the click.
		/// </summary>
		private bool handleCycleOnClick()
		{
			C1DataColumn dc = ((C1DisplayColumn)m_columns[m_currentColumn]).m_dataCol;
			if (dc.ValueItems.CycleOnClick && dc.ValueItems.Values.Count > 0)
			{
				ValueItem vi = dc.ValueItems.FindNextSwitchable(
					getData(m_currentRow, (C1DisplayColumn)m_columns[m_currentColumn]));
				if (vi != null)
				{
					if (fireBeforeVItemEvents())
					{
						setData(m_currentRow, (C1DisplayColumn)m_columns[m_currentColumn], vi.Value);
						fireAfterVItemEvents();
					}
					invalidateCurrentCell();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Toggles a check-box cell on a space bar press or a hit on the box; cycling takes
		/// precedence. On an untouched add-new row a record is added first and the value counts as
		/// false. Otherwise the stored value is translated to its display value and parsed with
		/// Convert.ToBoolean, so "True" becomes "False"; unparsable text counts as false, and
		/// without translation nothing is changed.
		/// </summary>
		private bool handleCheckBox(Point p, bool spaceBar)
		{
			C1DataColumn dataCol = ((C1DisplayColumn)m_columns[m_currentColumn]).m_dataCol;							
			if (canEdit() && dataCol.ValueItems.Presentation == PresentationEnum.CheckBox)
			{
				Style style = getSellaRex(m_currentRow, m_currentColumn, "");
				Rectangle rect = cellTextRect(m_currentRow, m_currentColumn);
				Graphics g = m_owner.CreateGraphics();
				if (spaceBar || 
					dataCol.ValueItems.HitTestCheckBox(p, rect, g, style))
				{
					if (handleCycleOnClick())
					{
						return true;
					}
					bool bval = true;
					string val = string.Empty;

					if (!m_editActive && !m_owner.isDirty() && this.OnAddNewRow(m_currentRow))
					{
						if (!m_owner.AddNewRec())
							return false;

						bval = false;
					}
					else
					{
						val = this.getData(m_currentRow, (C1DisplayColumn)m_columns[m_currentColumn]);
						if (dataCol.ValueItems.Translate && dataCol.ValueItems.Values.Count > 0)
						{
							ValueItem item = dataCol.ValueItems.TranslateValue(val);
							if (item != null && item.DisplayValue != null)
								val = item.DisplayValue.ToString();
						}
						else
						{
							// value items not used
							return false;
						}
						try
						{
							bval = Convert.ToBoolean(val);
						}
						catch
						{
							bval = false;
						}
					}
					bval = !bval;

					val = bval.ToString();

					if (fireBeforeVItemEvents())
					{
						this.setData(m_currentRow, (C1DisplayColumn)m_columns[m_currentColumn], val);
						fireAfterVItemEvents();
					}

					invalidateCurrentCell();

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Cycling wins for non-check-box columns. Radio presentation writes the clicked item's
		/// value, and check boxes go to handleCheckBox. Any non-Normal presentation consumes the
		/// click.
		/// </summary>
		private bool handleVItems(Point p)
		{
			C1DataColumn dataCol = ((C1DisplayColumn)m_columns[m_currentColumn]).m_dataCol;
			if (!canEdit())
			{
				return false;
			}
			if (dataCol.ValueItems.Presentation != PresentationEnum.CheckBox && handleCycleOnClick())
			{
				return true;
			}
			if (dataCol.ValueItems.Presentation != PresentationEnum.Normal)
			{
				Style style = getSellaRex(m_currentRow, m_currentColumn, "");
				Rectangle rect = getCellRect(m_currentRow, m_currentColumn);
				Graphics g = m_owner.CreateGraphics();
				if (dataCol.ValueItems.Presentation == PresentationEnum.RadioButton)
				{
					ValueItem vi = dataCol.ValueItems.GetHitTarget(p.X, p.Y, rect, g, style);
					if (vi != null)
					{
						if (fireBeforeVItemEvents())
						{
							this.setData(m_currentRow, (C1DisplayColumn)m_columns[m_currentColumn], vi.Value);
							fireAfterVItemEvents();
						}
						invalidateCurrentCell();
					}
				}
				else
				{
					handleCheckBox(p, false);
				}
				g.Dispose();
				
				return true;	
			}
			return false;
		}

		/// <summary>
		/// Snapshots the selected rows, columns and range flag, but only when a SelChange handler
		/// exists; must precede a selection change that maybeRestoreSelectionState may roll back.
		/// </summary>
		internal void saveSelectionState()
		{
			if (m_owner.hasOnSelChangeEvent())
			{
				this.m_saveSelRange = m_owner.m_selRange;
				
				int count = m_owner.m_selRows.Count;
				m_saveRowSelection.Clear();
				for (int x = 0; x < count; x++)
				{
					this.m_saveRowSelection.Add(m_owner.m_selRows[x]);
				}

				count = m_owner.m_selCols.Count;
				m_saveColSelection.Clear();
				for (int x = 0; x < count; x++)
				{
					this.m_saveColSelection.Add(m_owner.m_selCols[x]);
				}
			}
		}

		/// <summary>
		/// Raises SelChange; if cancelled, puts back the snapshot and returns true. The snapshot is
		/// cleared either way.
		/// </summary>
		internal bool maybeRestoreSelectionState()
		{
			bool res = false;
			if (m_owner.hasOnSelChangeEvent())
			{
				CancelEventArgs ce = new CancelEventArgs();
				m_owner.NotifySelChange(ce);
				if (ce.Cancel)
				{
					res = true;
					m_owner.m_selRange = m_saveSelRange;

					int count = this.m_saveRowSelection.Count;
					m_owner.m_selRows.Clear();
					for (int x = 0; x < count; x++)
					{
						m_owner.m_selRows.Add((int)m_saveRowSelection[x]);
					}

					count = this.m_saveColSelection.Count;
					m_owner.m_selCols.Clear();
					for (int x = 0; x < count; x++)
					{
						m_owner.m_selCols.Add((C1DataColumn)m_saveColSelection[x]);
					}
				}
				m_saveRowSelection.Clear();
				m_saveColSelection.Clear();
			}
			return res;
		}

		/// <summary>
		/// Clears the range flag, column, row and range selections as one cancellable change.
		/// </summary>
		internal void _deselectAll()
		{
			saveSelectionState();
			
			m_owner.m_selRange = false;
			m_colSelectionHandler.UnSelectAll();
			m_rowSelectionHandler.deSelectRows();
			m_owner.m_rangeSelectionHandler.reset();

			maybeRestoreSelectionState();
		}

		/// <summary>
		/// True when the control, its combo or its editor has focus.
		/// </summary>
		internal virtual bool _OnClickCurrent(Point p)
		{
			if (hasFocus())
			{
				return true;
			}

			return false;
		}

		internal Cursor colSelectCursor()
		{
			return (Cursor)Frame._cursors[ImageResourcesEnum.ColSelectCursor];
		}

		internal Cursor rowSelectCursor()
		{
			return (Cursor)Frame._cursors[ImageResourcesEnum.RowSelectCursor];
		}

		/// <summary>
		/// None and DESC become ASC; ASC becomes DESC.
		/// </summary>
		internal void toggleSort(C1DataColumn dc)
		{
			switch (dc.m_sortDir)
			{
				case SortDirEnum.None:
				case SortDirEnum.DESC:
					dc.m_sortDir = SortDirEnum.ASC;
					break;
				case SortDirEnum.ASC:
				default:
					dc.m_sortDir = SortDirEnum.DESC;
					break;
			}
		}

		/// <summary>
		/// Every other column loses its sort direction, so only one sort arrow shows.
		/// </summary>
		protected virtual void clearSort(int col)
		{
			int count = this.m_columns.Count;
			for (int i = 0; i < count; i++)
			{
				if (i != col)
					this.m_columns[i].m_dataCol.m_sortDir = SortDirEnum.None;
			}
		}

		/// <summary>
		/// Only when the owner allows sorting, and only for level-0 columns with the data-column
		/// field m_desc set.
		/// </summary>
		internal virtual void sortOn(int col)
		{
			if (m_owner.canSort() && m_owner.m_allowSort)
			{
				C1DataColumn dc = ((C1DisplayColumn)m_columns[col]).m_dataCol;
				if (dc != null && dc.m_desc != null && dc.Level == 0)
				{
					clearSort(col);
					toggleSort(((C1DisplayColumn) m_columns[col]).m_dataCol);
					m_owner.SortData(((C1DisplayColumn) m_columns[col]).m_dataCol);
				}
			}
		}

		/// <summary>
		/// Finishes a pending resize or selection instead of clicking. A cell click counts only if
		/// it lands on the same cell as the mouse-down, and goes through a cancellable
		/// BeforeRowColChange. A header click (exact press point) raises HeadClick, selects the
		/// column and sorts it; a footer click raises FootClick.
		/// </summary>
		internal virtual void OnClick(Point p) 
		{
			if (_resizeType == ResizeType.Selecting
				|| _resizeType == ResizeType.PreHorizontal)
			{
				this._endCellCellSelection();
				return;
			}

			m_owner.m_views.SetCurrentView(this);

			if (MaxCols == 0)
				return;

			int row, col;

			if (clickedCell(p, out row, out col)) 
			{
				if (m_cellMouseDown.Y != row || m_cellMouseDown.X != col)
					return;

				m_owner.m_destProps.Reset();

				m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), row, col);
				CancelEventArgs e = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(e);
				if (e.Cancel)
					return;
			}

			bool ch = clickedColumnHeader(p, out col);
			if (ch) 
			{
				m_owner.NotifyHeadClick(new ColEventArgs(col));
				this.selectCol(col);
				sortOn(col);
				m_isColSorting = true;
				return;
			} 

			int cf = PointInColFooter(p);
			if (cf != -1)
			{
				m_owner.NotifyFootClick(new ColEventArgs(cf));
				return;
			}
		}

		/// <summary>
		/// Row and range selections are cleared first, so a column click leaves only column
		/// selection.
		/// </summary>
		internal void selectCol(int col) 
		{
			if (m_allowColSelect == false)
				return;

			saveSelectionState();
			
			m_rowSelectionHandler.deSelectRows();
			m_owner.m_rangeSelectionHandler.reset();
			m_colSelectionHandler.HandleSelCol(col);

			maybeRestoreSelectionState();
		}

		/// <summary>
		/// Popup mode lets the helper raise whatever is under the mouse. Under XP themes the hot
		/// cell is tracked only for cells with buttons or value-item presentations (redrawCell with
		/// onlyOn3D), and the hot header is repainted when the mouse enters or leaves it.
		/// </summary>
		internal void checkMousePoint(Point p)
		{
			if (m_owner.m_flatMode == FlatModeEnum.Popup)
			{
				m_popup.check(p);
			}
			else if (this.XpTheme)
			{
				int ri = -1;
				int row = -1;
				int col = -1;
				if (clickedCell(p, out ri, out col))
				{
					if (_rowHitCell != ri ||
						_colHitCell != col)
					{
						if (_rowHitCell != -1 &&
							_colHitCell != -1)
						{
							redrawCell(_rowHitCell, _colHitCell);
						}
						_rowHitCell = ri;
						_colHitCell = col;
					}
					if (!redrawCell(ri, col, true))
					{
						_rowHitCell = _colHitCell = -1;
					}
				}
				if ((row = this.PointInColHeader(p)) >= 0) 
				{
					if (_colHitHeader != row)
					{
						invalidateColHeader(row);
						invalidateColHeader(_colHitHeader);
						_colHitHeader = row;
					}			
				} 
				else if (_colHitHeader != -1)
				{
					invalidateColHeader(_colHitHeader);
					_colHitHeader = -1;
				}
			}
		}

		/// <summary>
		/// Ignored while a cell button is held. Otherwise it routes to the active interaction, or
		/// picks a cursor when idle, then updates the hot tracking.
		/// </summary>
		internal bool OnMouseMove(MouseEventArgs e) 
		{
			if (m_buttonState != ButtonState.Normal)
				return false;

			Point p = new Point(e.X, e.Y);

			if (_resizeType == ResizeType.PreHorizontal || _resizeType == ResizeType.Horizontal) 
			{
				this._continueHorizontalResizing(p);
			} 
			else if (_resizeType == ResizeType.Vertical) 
			{
				this.ContinueVerticalResizing(p);
			} 
			else if (_resizeType == ResizeType.ColMoving || _resizeType == ResizeType.ColMove) 
			{
				this.continueMoveColumn(p);
			} 
			else if (_resizeType == ResizeType.PreSelecting || _resizeType == ResizeType.Selecting) 
			{
				this._continueCellSelection(p);
			} 
			else 
			{
				this.chooseCursor(p);
			}

			checkMousePoint(p);

			return true;
		}

		internal void OnMouseHover(Point p)
		{
		}

		/// <summary>
		/// One wheel notch is 120 units; a single notch is a small step. Several notches jump that
		/// many rows via ThumbPosition, clamped to the highest useful top row or 0. For example,
		/// -360 from top row 5 aims at row 8, and the bar and group are then synced. A partial
		/// notch gives 0, which re-scrolls to the current top row.
		/// </summary>
		internal void OnMouseWheel(MouseEventArgs e) 
		{
			if (m_vertSB.Visible)
			{
				ScrollEventType s;
				int delta = Math.Abs(e.Delta/120);

				if (e.Delta < 0) 
				{
					if (delta == 1) 
					{
						s = ScrollEventType.SmallIncrement;
					} 
					else 
					{
						int row = this.getTopRow() + delta;
						int maxrow = this.getMaxTopRow();

						if (row > maxrow)
						{
							row = maxrow;
						}
						s = ScrollEventType.ThumbPosition;
						delta = this.getRowOffset(row);
					}
				} 
				else 
				{
					if (delta == 1) 
					{
						s = ScrollEventType.SmallDecrement;
					} 
					else 
					{
						int row = this.getTopRow() - delta;

						if (row < 0)
							row = 0;

						s = ScrollEventType.ThumbPosition;
						delta = this.getRowOffset(row);
					}
				}
				ScrollEventArgs args = new ScrollEventArgs(s, delta);
				this.ScrollVertical(args);
				if (s == ScrollEventType.ThumbPosition) 
				{
					this.setVBarValue(delta);
					this.SyncVertScrollGroup();
				}
			}
		}

		/// <summary>
		/// Cell under the last mouse-down, with X holding the column and Y the row; OnClick
		/// compares against it.
		/// </summary>
		internal Point m_cellMouseDown = Point.Empty;

		/// <summary>
		/// A non-left button cancels a drag or resize in progress. Otherwise the press point and
		/// cell are recorded. The cursor that chooseCursor set on mouse move decides whether a
		/// column or row resize starts. A header press arms a column move, and button headers also
		/// enter the pressed state under capture. A footer press handles button footers.
		/// </summary>
		internal virtual void OnMouseDown(MouseEventArgs e) 
		{
			m_cellMouseDown = Point.Empty;

			if (MaxCols == 0)
				return;
			switch (_resizeType) 
			{
				case ResizeType.ColMoving:
				case ResizeType.ColMove:
					if ((e.Button & MouseButtons.Left) == 0) 
					{
						cancelMoveColumn(new Point(e.X, e.Y));
						return;
					}
					break;
				case ResizeType.Horizontal:
					if ((e.Button & MouseButtons.Left) == 0) 
					{
						cancelResizing();
						return;
					}
					break;
				case ResizeType.Vertical:
					if ((e.Button & MouseButtons.Left) == 0) 
					{
						cancelResizing();
						return;
					}
					break;
			}

			_ptClick = new Point(e.X, e.Y);

			int row = -1;
			int col = -1;

			bool clicked = clickedCell(_ptClick, out row, out col);

			if ((e.Button & MouseButtons.Left) == 0 && !clicked)
				return;

			if (clicked)
			{
				m_cellMouseDown = new Point(col, row);
				if (_rowHitCell == row && _colHitCell == col)
				{
					redrawCell(row, col);
				}
			}

			for (int i = getTopRow(); i <= getBottomRow(); i++) 
			{
				Rectangle rect = this.getRecordSelectorRect(i);
				if (rect.Contains(_ptClick)) 
				{
					invalidateRecordSelectors(i);
					_rowHit = i;
					break;
				}
			}

			if (Cursor == Cursors.SizeWE ||
				Cursor == (Cursor)Frame._cursors[ImageResourcesEnum.ColSizeCursor]) 
			{
				if (_resizeType == ResizeType.None) 
				{
					_beginHorizontalResizing(_ptClick);
					return;
				}
			} 

			if (Cursor == Cursors.SizeNS || 
				Cursor == (Cursor)Frame._cursors[ImageResourcesEnum.ColSizeDownCursor]) 
			{
				if (_resizeType == ResizeType.None) 
				{
					_beginVerticalResizing(_ptClick);
					return;
				}
			}

			if (_resizeType == ResizeType.None)
			{
				col = PointInColHeader(_ptClick);
				if (col >= 0) 
				{
					if (((C1DisplayColumn)m_columns[col]).ButtonHeader)
					{
						this.m_colClicked = col;
						this.m_buttonPressed = HeaderButtonEnum.Header;
						SetCapture();
						invalidateColHeader(col);
					}
					if (C1XpTheme.Available)
					{
						invalidateColHeader(col);
						_colHitHeader = col;
					}
					beginMoveColumn(_ptClick, col);
					return;
				}
			}

			col = PointInColFooter(_ptClick);
			if (col != -1) 
			{
				if (((C1DisplayColumn)m_columns[col]).ButtonFooter)
				{
					this.m_colClicked = col;
					this.m_buttonPressed = HeaderButtonEnum.Footer;
					this.SetCapture();
					invalidateColFooter(col);
				}
				if (XpTheme)
				{
					invalidateColFooter(col);
					_colHitFooter = col;
				}
			} 
			else 
			{
				if (clickedCell(_ptClick, out row, out col))
				{
					_beginCellSelection(_ptClick, row, col);
				}
			}
		}

		/// <summary>
		/// Finishes whichever interaction is active, or releases a held cell button; a pressed
		/// header or footer button is always released.
		/// </summary>
		internal virtual void OnMouseUp(MouseEventArgs e)
		{	
			Point p = new Point(e.X, e.Y);
			if (_resizeType == ResizeType.Horizontal) 
			{
				endHorizontalResizing();
			} 
			else if (_resizeType == ResizeType.Vertical) 
			{
				endVerticalResizing();
			} 
			else if (_resizeType == ResizeType.ColMoving) 
			{
				endMoveColumn(p);
			} 
			else if (_resizeType == ResizeType.Selecting) 
			{
				_endCellCellSelection();
			} 
			else 
			{
				_resizeType = ResizeType.None;
				if (this.m_buttonState != ButtonState.Normal)
				{
					m_buttonState = ButtonState.Normal;
					this.InvalidateCell(m_currentRow, m_currentColumn);
					ReleaseCapture();
				}
			}

			this._endHeaderPressed();
			ReleaseCapture();
		}

		internal void RemovePopup()
		{
			if (m_popup != null)
			{
				m_popup.remove();
			}
		}

		/// <summary>
		/// Repaints every remembered hot element and clears the tracking.
		/// </summary>
		internal void redrawHitTheme()
		{
			if (_rowHitCell != -1 &&
				_colHitCell != -1)
			{
				redrawCell(_rowHitCell, _colHitCell);
			}
			_rowHitCell = -1;
			_colHitCell = -1;

			if (_rowHit != -1)
			{
				invalidateRecordSelectors(_rowHit);
				_rowHit = -1;
			}
			if (_colHitHeader != -1)
			{
				invalidateColHeader(_colHitHeader);
				_colHitHeader = -1;
			}
			if (_colHitFooter != -1)
			{
				invalidateColFooter(_colHitFooter);
				_colHitFooter = -1;
			}
		}

		internal bool redrawCell(int row, int col)
		{
			return redrawCell(row, col, false);
		}

		/// <summary>
		/// With onlyOn3D, only cells whose look depends on the mouse are repainted: value-item
		/// presentations, or buttons that are shown. Returns whether the cell was invalidated.
		/// </summary>
		internal bool redrawCell(int row, int col, bool onlyOn3D)
		{
			bool ret = true;
			if (onlyOn3D)
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[col];
				ret = dc.DataColumn.ValueItems.Presentation != PresentationEnum.Normal;
				ret = ret ||
					((dc.ButtonText || dc.Button) &&
						(dc.ButtonAlways || _activeCell(row, col)));
			}
			if (ret)
				InvalidateCell(row, col);
			return ret;
		}

		/// <summary>
		/// Clears popup or themed hot states when the mouse leaves.
		/// </summary>
		internal void OnMouseLeave()
		{
			if (m_owner.m_flatMode == FlatModeEnum.Popup)
			{
				RemovePopup();
			}
			else if (XpTheme)
			{
				redrawHitTheme();
			}
		}

		/// <summary>
		/// A double-click on a column edge happens before the mouse leaves the resize threshold, so
		/// the column is auto-sized.
		/// </summary>
		internal void OnDoubleClick(Point p)
		{
			if (_resizeType == ResizeType.PreHorizontal)
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[_nResizeColIndex];
				AutoSizeCol(dc);
			}
		}
		#endregion

		#region focus
		internal virtual void OnLeave()
		{

		}
		#endregion

		#region key support

		/// <summary>
		/// Modifiers are stripped so Shift+arrow still navigates; handleKeySelection reads Shift
		/// separately. Delete asks the owner to remove a row, and Next and Prior are Page Down and
		/// Page Up.
		/// </summary>
		internal virtual void OnKeyDown(KeyEventArgs e)
		{
			Keys keyData = e.KeyData;
			keyData = keyData & ~(Keys.Shift | Keys.Control | Keys.Alt);

			switch (keyData)
			{
				case Keys.Delete:
					m_owner.RemoveRow();
					break;

				case Keys.Next:
					keyPgDown();
					break;

				case Keys.Prior:
					keyPgUp();
					break;

				case Keys.Up:
					keyUp();
					break;

				case Keys.Down:
					keyDown();
					break;

				case Keys.Left:
					keyLeft();
					break;

				case Keys.Right:
					keyRight();
					break;

				case Keys.Home:
					keyHome();
					break;

				case Keys.End:
					keyEnd();
					break;

				case Keys.Select:
				case Keys.Print:
				case Keys.Execute:
				case Keys.Snapshot:
				case Keys.Insert:
				case Keys.F2:
				default:
					return;
			}
		}

		internal void OnKeyUp(KeyEventArgs e)
		{
		}

		/// <summary>
		/// Escape (27) resets the current column's data. Tab (9) moves right, and Shift+Tab moves
		/// left without changing the selection. Enter (13) becomes an arrow key in the owner's
		/// enter direction (Down by default). A space on an editable cell cycles it or toggles its
		/// check box.
		/// </summary>
		internal virtual void OnKeyPress(KeyPressEventArgs e) 
		{
			if (e.KeyChar == (char) 27) 
			{
				m_owner.ResetData(((C1DisplayColumn)m_columns[m_currentColumn]).m_dataCol);
				return;
			}

			if (e.KeyChar == 9) 
			{			// tabbing through the fields
				Keys modifiers = System.Windows.Forms.Control.ModifierKeys;
				if ((modifiers & Keys.Shift) != 0) 
				{
					m_owner.m_destProps.Reset();
					if (keyLeft(e.KeyChar, true))
					{
						CancelEventArgs ce = new CancelEventArgs();
						m_owner.NotifyBeforeRowColChange(ce);
						if (ce.Cancel)
							return;
					}
					keyLeft(e.KeyChar, false);
				} 
				else 
				{
					keyRight();
				}
			} 
			else if (e.KeyChar == 13) 
			{	// <CR>
				if (m_owner.m_enterDirection != DirectionAfterEnterEnum.MoveNone)
				{
					Keys keyValue = Keys.Down;
					switch (m_owner.m_enterDirection)
					{
						case DirectionAfterEnterEnum.MoveLeft:
							keyValue = Keys.Left;
							break;

						case DirectionAfterEnterEnum.MoveRight:
							keyValue = Keys.Right;
							break;

						case DirectionAfterEnterEnum.MoveUp:
							keyValue = Keys.Up;
							break;
					}
					KeyEventArgs ea = new KeyEventArgs(keyValue);
					OnKeyDown(ea);
					return;
				}
			} 
			else if (!char.IsControl(e.KeyChar)) 
			{
				if (this.canEdit() && e.KeyChar == ' ' && !handleCycleOnClick())
				{
					handleCheckBox(Point.Empty, true);
				}
			} 
			return;
		}

		/// <summary>
		/// Broader than HasFocus: an open combo or editor also counts.
		/// </summary>
		internal bool hasFocus()
		{
			return m_owner.Focused || m_comboVisible || m_editActive;
		}

		/// <summary>
		/// Cursor changes go through the owner's cursor stack, so each push needs a matching pop.
		/// </summary>
		internal void PushCursor(Cursor c) 
		{
			m_owner.PushCursor(c);
		}

		internal void PopCursor() 
		{
			m_owner.PopCursor();
		}

		#endregion

		#region delegates
		// Delegate to control's....
		internal Point PointToScreen(Point p) 
		{
			// Coordinate conversions use the owner control, since the split has no window of its
			// own.
			return m_owner.PointToScreen(p);
		}

		internal Point PointToClient(Point p) 
		{
			return m_owner.PointToClient(p);
		}

		internal Rectangle RectangleToScreen(Rectangle r) 
		{
			return m_owner.RectangleToScreen(r);
		}

		internal Rectangle RectangleToClient(Rectangle r) 
		{
			return m_owner.RectangleToClient(r);
		}

		internal void Invalidate() 
		{
			if (m_owner != null)
				m_owner.Invalidate();
		}

		internal void InvalidateClientRect() 
		{
			if (m_owner != null)
				m_owner.Invalidate(m_clientRect);
		}

		internal void Invalidate(Rectangle r)
		{
			if (m_owner != null)
				m_owner.Invalidate(r);
		}

		internal void Invalidate(Region rgn) 
		{
			if (m_owner != null)
				m_owner.Invalidate(rgn);
		}

		internal void Update() 
		{
			if (m_owner != null)
				m_owner.Update();
		}

		/// <summary>
		/// The owner routes captured mouse input to this split.
		/// </summary>
		internal void SetCapture() 
		{
			if (m_owner != null)
				m_owner.SetViewCapture(this);
		}

		internal void ReleaseCapture()
		{
			if (m_owner != null)
				m_owner.ReleaseViewCapture();
		}

		internal bool HasFocus 
		{
			get 
			{
                return m_owner != null ? m_owner.Focused : false;
			}
		}

		internal C1DataColumn gridColumn(int ordinal)
		{
			return m_owner != null ? m_owner.getGridColumn(ordinal) : null;
		}
		#endregion delegates
		#region general properties

		#region column info

		/// <summary>
		/// The tests run in priority order: split caption, split grips, the record-selector column,
		/// then resize areas (recognised by the cursor chooseCursor set), then header, footer and
		/// finally the data area.
		/// </summary>
		internal virtual PointAtEnum PointAt(int x, int y)
		{
			Point p = new Point(x, y);
			Rectangle caption;

			// split caption
			if (this._strCaption.Length > 0)
			{
				caption = this.m_clientRect;
				caption.Height = this._nCaptionHeight;
				if (caption.Contains(p))
				{
					return PointAtEnum.AtSplitHeader;
				}
			}

			if (AllowVerticalSplit && m_vertSB.Visible)
			{
				Rectangle r = RectVertSplitSizer;
				
				// size box split vert-divider
				if (r.Contains(p))
					return PointAtEnum.AtSplitSizeBox;
			}

			// size box horizontal-split
			if (AllowHorizontalSplit && m_horzSB.Visible)
			{
				if (RectHorzSplitSizer.Contains(p))
					return PointAtEnum.AtSplitSizeBox;
			}

			// header record selector
			Rectangle clientArea;
			if (StatusWidth != 0)
			{
				clientArea = this.ClientRect;

				clientArea.Width = StatusWidth;
				if (m_owner.RightToLeft == RightToLeft.Yes)
				{
					clientArea.X = m_clientRect.Right - StatusWidth;
					if (m_vertSB.Visibility)
						clientArea.X -= m_vertSB.Width;
				}

				if (clientArea.Contains(p)) 
				{
					return PointAtEnum.AtRowSelect;
				}
			}

			if (this.Cursor == Cursors.SizeNS)
				return PointAtEnum.AtRowSize;

			// size with for a col
			if (this.Cursor == Cursors.SizeWE)
				return PointAtEnum.AtColumnSize;

			// column header
			if (PointInColHeader(p) != -1)
				return PointAtEnum.AtColumnHeader;

			// column footer
			if (PointInColFooter(p) != -1)
				return PointAtEnum.AtColumnFooter;

			return PointAtEnum.AtDataArea;
		}

		/// <summary>
		/// A font change resizes both the header and the caption, since the caption style builds on
		/// the heading style, then relays out.
		/// </summary>
		internal void OnHeadingStyleChanged(object sender, StyleEventArgs e)
		{
			if (e.prop == AttributeFlags.Font)
			{
				_nColHeaderHeight = m_styleCaption.Font.Height + 4;
				_nCaptionHeight = m_styleCaption.Font.Height + 4;
				this.OnSize();
			}
			Invalidate();
		}

		internal void OnCaptionStyleChanged(object sender, StyleEventArgs e)
		{
			this.OnSize();
			Invalidate();
		}

		private void OnNormalStyleChanged(object sender, StyleEventArgs e)
		{
			this.Invalidate(this.m_clientRect);
		}

		/// <summary>
		/// Repaints the selectors only while they are shown.
		/// </summary>
		private void OnRecordSelectorStyleChanged(object sender, StyleEventArgs e)
		{
			if (m_recordSelectorVisible)
				_invalidateRecordSelectors();
		}
			
		internal void OnCaptionStyleChanged(C1DisplayColumn vc)
		{
			int col = m_columns.IndexOf(vc);
			if (col >= 0)
			{
				invalidateColHeader(col);
				invalidateColFooter(col);
			}
		}

		internal void OnNormalStyleChanged(C1DisplayColumn vc) 
		{
			int col = m_columns.IndexOf(vc);
			if (col >= 0)
				InvalidateColumn(col);
		}

		/// <summary>
		/// The next visible column's header is repainted too, because its left border depends on
		/// this column's divider.
		/// </summary>
		internal void OnCaptionDividerChanged(C1DisplayColumn dc)
		{
			int col = m_columns.IndexOf(dc);
			if (col >= 0)
			{
				invalidateColHeader(col);
				col = this.NextVisibleCol(col + 1);
				invalidateColHeader(col);
			}
		}

		/// <summary>
		/// A divider width changes the column positions, so they are recomputed when the column is
		/// displayed.
		/// </summary>
		internal void OnColumnLineChanged(C1DisplayColumn vc)
		{
			int col = m_columns.IndexOf(vc);
			if (col >= this.getLeftCol() && col <= this.getRightCol() ||
				col < m_fixedColIndices.Count)
			{
				this.computeColumnPositions();
				this.Invalidate(this.ClientRect);
			}
		}
		#endregion

		#region indices
		/// <summary>
		/// Without frozen columns, the left column is the visible column spanning the data left
		/// edge, or the first visible column when it starts right of that edge. For example, offset
		/// 150, data left 20 and Left 120 with width 101 span -10..91, which covers 20. With frozen
		/// columns the test is made against the first scrollable column's Left. The result stays -1
		/// when nothing matches.
		/// </summary>
		internal virtual int getLeftCol() 
		{
			if (m_fixedColIndices.Count == 0)
			{
				if (m_leftColumn != -1)
					return m_leftColumn;

				int next = this.NextVisibleCol(0);

				for (int i = 0; i < this.MaxCols; i++) 
				{
					C1DisplayColumn dc = (C1DisplayColumn)m_columns[i];
					if (dc != null && dc.Visible) 
					{
						int colw = getColumnWidth(i);
						int ws = dc.Left - m_colOffset + m_dataRect.Left;
						int we = ws + colw;
						if ((i == next && ws > m_dataRect.Left) ||
							(m_dataRect.Left >= ws && m_dataRect.Left < we )) 
						{
							m_leftColumn = i;
							break;
						}
					}
				}
			}
			else
			{
				if (m_leftColumn != -1)
					return m_leftColumn;

				int frozenCols = m_fixedColIndices.Count;
				int next = this.NextVisibleCol(frozenCols);
				int offset = 0;

				for (int i = frozenCols; i < this.MaxCols; i++) 
				{
					C1DisplayColumn dc = (C1DisplayColumn)m_columns[i];

					if (dc != null && dc.Visible) 
					{
						if (i == next)
						{
							offset = dc.Left;
						}
						
						int width = dc.Width + dc.ColumnDivider.Width;
						int left = dc.Left - m_colOffset;
						
						if ((i == next && left > 0) ||
							(left <= offset && left + width > offset))
						{
							m_leftColumn = i;
							break;
						}
					}
				}
			}

			return m_leftColumn;
		}

		/// <summary>
		/// Cached only without frozen columns. The last visible column whose left edge lies before
		/// the data right edge wins; with frozen columns, only frozen ones or those from
		/// m_fixScrollLeft count.
		/// </summary>
		internal virtual int getRightCol() 
		{
			if (m_fixedColIndices.Count <= 0)
			{
				if (m_rightColumn >= 0)
				return m_rightColumn;
			}
			if (this.MaxCols == 0)
				m_rightColumn = -2;	// Avoid the -1 above.
			else
				m_rightColumn = this.MaxCols - 1;

			for (int i = getLeftCol(); i < this.MaxCols; i++) 
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_columns[i];
				if (dc != null && dc.Visible) 
				{
					if (m_fixedColIndices.Count <= 0)
					{
						int left = dc.Left - m_colOffset + m_dataRect.Left ;
						if (left < m_dataRect.Right) 
						{
							m_rightColumn = i;
						} 
					}
					else
					{
						if (i < m_fixedColIndices.Count || i >= m_fixScrollLeft)
						{
							int left = dc.Left - m_colOffset + m_dataRect.Left ;
							if (left < m_dataRect.Right) 
							{
								m_rightColumn = i;
							} 
						}
					}
				}
			}

			return m_rightColumn;
		}

		/// <summary>
		/// The last visible column, or null.
		/// </summary>
		internal C1DisplayColumn getLastCol() 
		{
			int last = this.PrevVisibleCol(this.MaxCols - 1);

			if (last >= 0) 
			{
				return (C1DisplayColumn)m_columns[last];
			} 
			else 
			{
				return null;
			}

		}

		/// <summary>
		/// Binary search for the row whose span contains the data top; it relies on row tops
		/// increasing with the index and returns 0 when nothing matches.
		/// </summary>
		protected virtual int findTopRow(int low, int high)
		{
			if (low > high)
				return 0;

			int i = (high + low) / 2;
			int rowTop = getRowTop(i);
			if (m_dataRect.Top >= rowTop && (m_dataRect.Top < (rowTop + getRowHeight(i))))
				return i;
			
			if (rowTop > m_dataRect.Top)
			{
				return findTopRow(low, i - 1);
			}
			else
			{
				return findTopRow(i + 1, high);
			}
		}

		/// <summary>
		/// -1 on an empty split; otherwise cached until an offset or layout change clears it.
		/// </summary>
		internal int getTopRow() 
		{
			if (m_topRow != -1)
				return m_topRow;

			if (MaxRows == 0)
				return -1;

			m_topRow = findTopRow(0, MaxRows - 1);

			return m_topRow;
		}

		/// <summary>
		/// The first row from the top whose span covers the data bottom, inclusive, so a row ending
		/// exactly there counts. It defaults to the last row when the content ends higher.
		/// </summary>
		internal int getBottomRow() 
		{
			if (m_bottomRow != -1)
				return m_bottomRow;

			int count = this.MaxRows;

			m_bottomRow = count - 1;

			int top = getTopRow();
			// this is faster than binary search every time since
			// the relative performance is linear with # of rows.
			for (int i = top; i < count ; i++) 
			{
				int rowTop = getRowTop(i);
				if (rowTop <= m_dataRect.Bottom &&
					(rowTop + getRowHeight(i)) >= m_dataRect.Bottom) 
				{
					m_bottomRow = i;
					break;
				}
			}

			return m_bottomRow;
		}

		/// <summary>
		/// Group number used when syncing vertical scrolling.
		/// </summary>
		internal int getVertSplitGroup()
		{
			return m_vertScrollGroup;
		}
		#endregion indices

		/// <summary>
		/// Client area minus the scroll bars that are currently shown.
		/// </summary>
		public Rectangle GetClientRect()
		{
			Rectangle r = this.ClientRect;

			if (m_vertSB.Visible)
				r.Width -= m_vertSB.Width;
			if (m_horzSB.Visible)
				r.Height -= m_horzSB.Height;

			return r;
		}

		/// <summary>
		/// The area of the view that contains all of the actual contents
		/// This area excludes Scrollbars, caption areas, etc.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal virtual Rectangle ClientRect
		{
			// The setter springs the columns before storing the new rectangle, so SpringColumns
			// sees the old and new sizes; this is skipped while deserializing.
			get { return m_clientRect; }
			set
			{
				if (! m_serializing && _springMode) 
				{
					this.SpringColumns(m_clientRect, value);
				}
				m_clientRect = value;
			}
		}

		/// <summary>
		/// Grip above the vertical bar, as wide as the bar and 2 × BorderWidth + 2 tall (6 px for
		/// Fixed3D).
		/// </summary>
		internal Rectangle RectVertSplitSizer
		{
			get
			{
				Rectangle r = m_clientRect;
				r.Location = new Point(
					m_headerRect.Right - m_vertSB.Width, 
					m_headerRect.Top);
				r.Height = BorderWidth * 2 + 2;
				r.Width = m_vertSB.Width;
                
				return r;
			}
		}

		internal bool hasVertSplitSizer
		{
			get { return AllowVerticalSplit && m_vertSB.Visible; }
		}

		/// <summary>
		/// Grip left of the horizontal bar, as tall as the bar and 2 × BorderWidth + 2 wide.
		/// </summary>
		internal Rectangle RectHorzSplitSizer
		{
			get
			{
				Rectangle r = m_clientRect;

				r.Location = new Point(
					m_clientRect.Left, 
					m_clientRect.Bottom - m_horzSB.Height);
				r.Height = m_horzSB.Height;
				r.Width = BorderWidth * 2 + 2;
				return r;
			}
		}

		internal bool hasHorzSplitSizer
		{
			get 
			{
				return AllowHorizontalSplit && m_horzSB.Visible;
			}
		}


		internal bool AllowHorizontalSplit
		{
			get { return _bAllowHorzSplit; }
			// Changing the flag re-runs DisplayScrollBars, since the grips shorten the bars.
			set
			{
				if (_bAllowHorzSplit != value)
				{
					_bAllowHorzSplit = value;
					DisplayScrollBars();
				}
			}
		}

		internal bool AllowVerticalSplit
		{
			get { return _bAllowVertSplit; }
			set
			{
				if (_bAllowVertSplit != value)
				{
					_bAllowVertSplit = value;
					DisplayScrollBars();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal virtual Border3DSide BorderSide
		{
			get { return _borderSide; }
			set { _borderSide = value; }
		}

		internal BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			// Repaints, because the border is drawn around the client area.
			set 
			{
				_borderStyle = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Row divider settings are owned by the control and shared by all splits.
		/// </summary>
		internal C1.Win.C1List.Util.GridLines RowDivider
		{
			get 
			{
				return this.m_owner.getRowDivider();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal System.Drawing.Color ForeColor
		{
			get { return m_owner.ForeColor; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal System.Drawing.Color BackColor
		{
			get { return m_owner.BackColor; }
		}

		private bool ScrollTrack
		{
			get { return m_owner.ScrollTrack; }
		}

		protected virtual bool AllowAddNew
		{
			get { return m_owner.m_allowAddnew; }
		}

		internal bool DesignMode
		{
			get { return (m_owner != null) && m_owner.IsDesignMode(); }
		}

		internal bool OnAddNewRow()
		{
			return OnAddNewRow(m_currentRow);
		}

		/// <summary>
		/// The last row is the add-new row when adding is allowed.
		/// </summary>
		internal bool OnAddNewRow(int row)
		{
			if (AllowAddNew && row == MaxRows - 1)
				return true;

			return false;
		}

		/// <summary>
		/// Appends or removes the trailing add-new entry, then relays out.
		/// </summary>
		internal void adjustAddNew(bool addnew)
		{
			if (addnew)
			{
				ViewRow vr = new ViewRow();
				m_rows.Add(vr);
			}
			else
			{
				int c = m_rows.Count;
				m_rows.RemoveAt(c - 1);
			}
			this.OnSize();
		}

		internal int MaxCols
		{
			get 
			{ 
				if (m_columns == null)
					return 0;

				return m_columns.Count; 
			}
		}

		/// <summary>
		/// Removes and disposes the display column for a data column and clamps the current column;
		/// an emptied split gets a current column of -1. Exceptions are swallowed.
		/// </summary>
		internal void RemoveCol(C1DataColumn dc) 
		{
			try 
			{
				int index = m_columns.IndexOf(dc);
				if (index != -1) 
				{
					C1DisplayColumn vc = (C1DisplayColumn)m_columns[index];
					m_columns.RemoveAt(index);
					vc.Dispose();
					if (m_currentColumn >= m_columns.Count)
						m_currentColumn =  m_columns.Count - 1;
					
					this.OnSize();
					Invalidate(m_clientRect);
				}
			} 
			catch (Exception) 
			{
			}
		}

		/// <summary>
		/// New columns are forced visible only in design mode.
		/// </summary>
		internal void AddCol(C1DataColumn dc) 
		{
			C1DisplayColumn vc = this.createDisplayColumn(dc);
			m_columns.Add(vc);
			if (m_currentColumn < 0) 
			{
				m_currentColumn = 0;
			}

			if (DesignMode)
			{
				vc.Visible = true;
			}
		}

		internal void ClearCols() 
		{
			m_columns.Clear();
			this.OnSize();
			Invalidate(m_clientRect);
		}

		internal virtual int MaxRows
		{
			get 
			{ 
				if (m_owner == null)
					return 0;

				return m_owner.getMaxRows();
			}
		}

		internal int Level
		{
			get { return this._level; }
			set { this._level = value; }
		}

		/// <summary>
		/// 0 while record selectors are hidden.
		/// </summary>
		internal int StatusWidth
		{
			get 
			{ 
				if (m_recordSelectorVisible == false)
					return 0;
				else
					return m_recordSelectorWidth;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int DefaultRowHeight
		{
			// The getter returns the raw row height, while the setter takes a height that includes
			// the divider; setting 20 with a 1 px divider stores 19, and RowHeight then reads 20.
			get 
			{
				return m_owner._rowHeight;
			}
			set 
			{
				this.setRowHeight(value);
				m_owner.m_views.OnSizeChanged();
				this.Invalidate();
			}
		}

		/// <summary>
		/// The owner's height excludes the divider, so the divider width is subtracted.
		/// </summary>
		internal virtual void setRowHeight(int height)
		{
			m_owner._rowHeight = height - this.RowDivider.Width;
		}

		/// <summary>
		/// Row pitch including the divider.
		/// </summary>
		internal virtual int RowHeight
		{
			get 
			{
				return m_owner._rowHeight + this.RowDivider.Width;
			}
		}

		internal Cursor Cursor
		{
			get { return m_owner.Cursor; }
		}

		internal int BorderWidth
		{
			get
			{
				// Fixed3D is 2 px, FixedSingle 1 px and None 0; used for the split grip sizes.
				int border = 0;
				switch (this.BorderStyle)
				{
					case BorderStyle.Fixed3D:
						border = 2;
						break;
					case BorderStyle.FixedSingle:
						border = 1;
						break;
				}
				return border;
			}
		}

		/// <summary>
		/// Returns/sets top row of the current split.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int TopRow 
		{
			// The setter goes through SetTopRow without repositioning.
			get 
			{
				return this.getTopRow();
			}

			set 
			{
				SetTopRow(value);
			}
		}

		/// <summary>
		/// Returns current number of visible columns in current split.
		/// </summary>
		internal int VisibleCols
		{
			// Counted on each call by scanning all columns.
			get
			{
				int numVis = 0;
				
				for (int c = 0; c < this.MaxCols; c++) 
				{
					C1DisplayColumn dc = (C1DisplayColumn)m_columns[c];
					if (dc != null && dc.Visible) 
					{
						numVis ++;
					}
				}
				return numVis;
			}
		}

		internal bool XpTheme
		{
			get
			{
				// Themed drawing needs System flat mode and an available XP theme.
				return m_owner.m_flatMode == FlatModeEnum.System && C1XpTheme.Available;
			}
		}
		#endregion general properties

		/// <summary>
		/// Lets the timer callback run AutoScroll on the control's thread through Invoke.
		/// </summary>
		private delegate void AutoScrollCallback();
	}
}
