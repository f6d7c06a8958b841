// View's state and constructors, which stand in no part (131's and 451's View files hold only its methods):
// written from their callers, each field with the type its uses give it.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.Util;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>Which band of headers a pressed header button is in.</summary>
	internal enum HeaderButtonEnum
	{
		None,
		Header,
		Footer
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public partial class View
	{
		// the grid, the columns and the rows
		internal Frame m_owner;
		internal C1DisplayColumnCollection m_columns;
		internal ViewRowList m_rows;
		internal int m_currentColumn;
		internal int m_currentRow = -1;
		/// <summary>How far the scrolled columns are moved left: the left column's position (its scroll state).</summary>
		internal int m_colOffset
		{
			get
			{
				int left = m_leftCol > 0 ? nextColumn(Math.Max(m_leftCol, _frozenIndex + 1)) : -1;
				return left < 0 ? 0 : Math.Max(0, m_columns[left].Left - GetLeftStartPos());
			}
		}

		/// <summary>How far the rows are moved up: the top row's position (its scroll state).</summary>
		internal int m_rowOffset
		{
			get
			{
				int top = GetTopRow();
				return top <= 0 ? 0 : m_rows[top].Top;
			}
		}
		internal int m_colTotalWidth;
		internal int m_rowTotalHeight;
		internal int _frozenIndex = -1;
		internal int _frozenTotalWidth;
		internal int _frozenTotalHeight;
		internal int _designCol = -1;

		// the areas on the screen
		internal Rectangle m_clientRect;
		internal Rectangle m_dataRect;
		internal Rectangle m_headerRect;
		internal Rectangle m_footerRect;
		internal Rectangle _frozenRect;
		internal Rectangle _frozenHeaderRect;
		internal Rectangle _frozenFooterRect;
		internal int m_captionHeight;
		internal int m_colHeaderHeight;
		internal int m_colFooterHeight;
		internal bool m_colHeaders = true;
		internal bool m_colFooters;
		internal string m_caption = string.Empty;
		internal Border3DSide m_borderSide;
		internal VBar m_vertSB;
		internal HBar m_horzSB;

		// what the split shows and allows
		internal RowSizingEnum m_allowRowSizing;
		internal bool m_extendRightCol;
		internal bool m_fetchRowStyle;
		internal bool m_alternatingRows;
		internal MarqueeEnum m_marquee;
		internal bool m_shouldDrawMarquee = true;
		internal bool _showExpandIcons = true;
		internal string _nullString;

		// the split's styles
		internal Style m_styleNormal;
		internal Style m_styleSelected;
		internal Style m_styleCaption;
		internal Style m_styleFooter;
		internal Style m_styleInactive;
		internal Style m_styleEvenRow;
		internal Style m_styleOddRow;
		internal Style m_styleHighLightRow;
		internal Style m_styleRecordSelector;
		internal Style m_styleRowSelector;
		internal Style m_curRowStyle;
		internal Hashtable m_rowStyles = new Hashtable();

		// the mouse and the editor
		internal ResizeType m_resizeType = ResizeType.None;
		internal Point m_pointSizing;
		internal int m_colSize = -1;
		internal int m_rowSize = -1;
		internal int m_colClicked = -1;
		internal HeaderButtonEnum m_buttonPressed = HeaderButtonEnum.None;
		internal ButtonState m_buttonState = ButtonState.Normal;
		internal Point m_buttonLoc = new Point(-1, -1);
		internal bool _inKeyEvent;
		internal bool _mouseOverGrid;
		internal C1EmbeddedEditor m_editor;
		internal object _editInitialData;
		internal bool m_editActive;
		internal bool m_comboVisible;
		internal bool m_comboJustHidden;
		internal C1EmbeddedEditor _internalTextEditor;
		internal C1EmbeddedEditor _internalDateEditor;
		internal RowSelectionHandler m_rowSelectionHandler;
		internal FlatModeHelper m_popup;

		internal View()
		{
			m_rows = new ViewRowList(this);
		}

		internal View(Frame frame)
		{
			m_owner = frame;
			m_rows = new ViewRowList(this);
			m_popup = new FlatModeHelper(this);
			m_rowSelectionHandler = new RowSelectionHandler(this, frame.m_selRows);
			m_colSelectionHandler = new ColumnSelectionHandler(this, frame.m_selCols);
		}

		internal View(View other)
		{
			m_owner = other.m_owner;
			m_rows = new ViewRowList(this, other.m_rows);
			m_popup = new FlatModeHelper(this);
			if (m_owner != null)
			{
				m_rowSelectionHandler = new RowSelectionHandler(this, m_owner.m_selRows);
				m_colSelectionHandler = new ColumnSelectionHandler(this, m_owner.m_selCols);
			}
			// a split made like another (a split row or column added): its styles, heights and columns
			m_styleNormal = other.m_styleNormal;
			m_styleSelected = other.m_styleSelected;
			m_styleCaption = other.m_styleCaption;
			m_styleFooter = other.m_styleFooter;
			m_styleInactive = other.m_styleInactive;
			m_styleEvenRow = other.m_styleEvenRow;
			m_styleOddRow = other.m_styleOddRow;
			m_styleHighLightRow = other.m_styleHighLightRow;
			m_styleRecordSelector = other.m_styleRecordSelector;
			m_styleRowSelector = other.m_styleRowSelector;
			m_captionHeight = other.m_captionHeight;
			m_colHeaderHeight = other.m_colHeaderHeight;
			m_colFooterHeight = other.m_colFooterHeight;
			m_colHeaders = other.m_colHeaders;
			m_colFooters = other.m_colFooters;
			m_topRow = other.m_topRow;
			m_currentRow = other.m_currentRow;
			_splitSize = other._splitSize;
			_splitSizeMode = other._splitSizeMode;
			if (other.m_columns != null)
			{
				m_columns = new C1DisplayColumnCollection(this, other.m_columns);
				m_currentColumn = other.m_currentColumn;
			}
		}
	}
}
