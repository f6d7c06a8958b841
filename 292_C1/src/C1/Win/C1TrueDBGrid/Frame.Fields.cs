// Frame's state, which stands in no part (131's BaseGrid.Frame.cs and Frame_cs.cs and 451's C1TrueDBGrid files hold
// only its methods and properties): the fields written from their callers, each with the type its uses give it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.Styles;
using C1.Win.C1TrueDBGrid.Util;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>The grid's pictures and cursors, as the resource table and the user's pictures key them.</summary>
	internal enum ImageResourcesEnum
	{
		ModRow,
		AddNewRow,
		CurrentRow,
		StandardRow,
		HeaderRow,
		FooterRow,
		FilterBar,
		FilteredColumn,
		ColSizeDownCursor,
		ExpressionEditor,
		SortUp,
		Open,
		Close
	}

	/// <summary>Whether the grid's columns come from the data source (None) or were laid out by the user (Modified).</summary>
	internal enum LayoutEnum
	{
		None,
		Modified,
		/// <summary>The designers' (133's) names: columns from the data source, or laid out by the user.</summary>
		Normal = None,
		UserDefined = Modified
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		// the splits and the columns
		internal ViewList m_views;
		internal SplitCollection m_splits;
		internal C1DataColumnCollection m_gridColumns;
		internal GroupedColumnCollection _groupedColumns;
		internal int[] _groupIndexes;
		internal SelectedRowCollection m_selRows;
		internal SelectedColumnCollection m_selCols;
		internal bool m_selRange;
		internal Hashtable m_hashDirtyCols = new Hashtable();
		internal int m_viewIndex;
		internal bool m_insertingSplit;
		internal int m_viewColumnWidth;
		internal int m_viewCaptionWidth;
		internal int m_defColWidth;
		internal int m_linesPerRow = 1;
		internal int _oldCol = -1;

		// the data
		internal object m_data;
		internal CurrencyManager m_currencyManager;
		internal BindingMemberInfo m_displayBindingMember = new BindingMemberInfo("");
		internal C1.Data.IC1DataSource m_C1DataSource;
		internal List<BaseGrid.PropertyDesc> m_propertyDesc = new List<BaseGrid.PropertyDesc>();
		internal ArrayList _schemaDesc = new ArrayList();
		internal ArrayList _relationProps = new ArrayList();
		internal ArrayList _relationPropsToIgnore = new ArrayList();
		internal DataTable _unboundDS;
		internal bool m_holdFields;
		internal bool m_emptyRows;
		internal bool m_ignoreNotifications;
		internal bool m_throwException;
		internal bool m_initComplete;
		internal bool _shouldAttach = true;
		internal LayoutEnum m_layout = LayoutEnum.None;
		internal bool m_loadingLayout;
		internal bool m_savingLayout;

		// the view and its behaviour
		internal DataViewEnum m_dataView = DataViewEnum.Normal;
		internal MultiSelectEnum m_multiSelect;
		internal TabActionEnum m_tabAction;
		internal bool m_tabAcrossSplits;
		internal bool m_wrapCellPointer;
		internal DirectionAfterEnterEnum m_enterDirection;
		internal bool m_allowHorzSplit;
		internal bool m_allowVertSplit;
		internal bool m_alternatingRows;
		internal bool m_scrollTips;
		internal bool m_scrollTracking;
		internal bool m_groupVisible;
		internal string m_groupCaption;
		internal Rectangle _groupRect;
		internal bool _echo = true;
		internal bool RowColChangeRaised;
		internal bool _rowColChangeSuspended;
		internal int _matchEntryTimeOut = 2000;
		internal C1TrueDBGrid m_childGrid;

		// the layout on the screen
		internal Rectangle m_dataRect;
		internal Rectangle m_oldDataRect;
		internal Rectangle m_serializedRect;
		internal Rectangle m_rectClip;
		internal Size _szSplitDivider = new Size(4, 4);
		internal int m_recSelWidth = 17;
		internal int _rowHeight;
		internal int _captionHeight = -1;
		internal string _caption = string.Empty;
		internal GridLines m_rowDivider = new GridLines();
		internal GridLines m_rowSubDivider = new GridLines();
		internal FlatModeEnum m_flatMode = FlatModeEnum.System;
		internal BorderStyle m_borderStyle = BorderStyle.Fixed3D;
		internal Color BorderColor = SystemColors.WindowFrame;

		// the mouse
		internal ResizeType m_resizeType = ResizeType.None;
		internal Point m_pointSizing;
		internal bool m_ignoreClick;
		internal bool m_mouseIsDown;
		internal bool m_hadFocus;
		internal bool m_ignoreCursorChange;
		internal Stack m_cursors = new Stack();

		// the styles and pictures
		internal StyleContext m_styles;
		internal GridStyleCollection m_namedStyles;
		internal Style m_styleNormal;
		internal Style m_styleSelected;
		internal Style m_styleHeading;
		internal Style m_styleHeadingHot;
		internal Style m_styleCaption;
		internal Style m_styleFooter;
		internal Style m_styleInactive;
		internal Style m_styleEvenRow;
		internal Style m_styleOddRow;
		internal Style m_styleHighLightRow;
		internal Style m_styleRecordSelector;
		internal Style m_styleRowSelector;
		internal Style m_styleColumnSelector;
		internal Style m_styleGroup;
		internal Style m_styleEditor;
		internal Style m_styleFilterBar;
		internal Style m_styleFilterWatermark;
		internal bool _useColumnStyles = true;
		internal bool _allowInactiveStyle = true;
		internal Font _themedFont;
		internal Hashtable m_resources = new Hashtable();
		internal Hashtable m_userResources = new Hashtable();
		internal C1PropImagesCollection m_propImages = new C1PropImagesCollection();
		internal GridRenderer _renderer;
		internal C1XpTheme _theme;

		internal bool disposed;
		/// <summary>Follows the VisualStyle of the form the grid is on while the grid's own is not set.</summary>
		internal C1.Util.Win.AmbientPropertyMonitor _ambientVisualStyleMonitor;

		// printing
		internal PrintInfo m_printInfo;
		internal PrintPreviewWinSettings m_previewSettings;
	}
}
