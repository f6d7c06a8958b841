// Frame's construction, which stands in no part: written from its callers (131's Frame files, 451's control and
// 131's C1TrueDBDropdown, which override initializeStyles, CreateView, OnCreated and Attach). The frame makes its
// column, selection and split collections, its style context with the grid's named styles (each inheriting from
// Normal or Heading), and its first split, before the control's own constructor runs.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.Styles;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		internal RangeSelectionHandler m_rangeSelectionHandler;
		private GridGlyphs m_glyphs;

		/// <summary>The images of the record selectors and the sort and filter marks.</summary>
		[System.ComponentModel.Browsable(false)]
		public GridGlyphs Glyphs
		{
			get { return m_glyphs; }
		}

		protected Frame()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw
				| ControlStyles.Selectable | ControlStyles.DoubleBuffer, true);
			m_gridColumns = new C1DataColumnCollection(this);
			_groupedColumns = new GroupedColumnCollection(this);
			m_selRows = new SelectedRowCollection(this);
			m_selCols = new SelectedColumnCollection(this);
			m_rangeSelectionHandler = new RangeSelectionHandler(this);
			m_glyphs = new GridGlyphs(this);
			m_splits = new SplitCollection(this);
			m_styles = new StyleContext();
			m_namedStyles = new GridStyleCollection(this);
			initializeStyles();
			m_blob = new Design.Blob(this);
			_rowHeight = m_styleNormal.Font.Height + 2;
			m_views = new ViewList(CreateView(), this);
			_ambientVisualStyleMonitor = new C1.Util.Win.AmbientPropertyMonitor(this, "VisualStyle");
			LoadRowSelectorResource();
			LoadOpenResource();
			LoadCloseResource();
			OnCreated();
		}

		/// <summary>A named style of the grid, inheriting from parent (or from the base style).</summary>
		private Style NewNamedStyle(string name, Style parent)
		{
			BaseStyle s = m_styles.AddStyle(name, parent == null ? null : parent.m_style);
			Style style = new Style(s, this);
			style._isBuiltIn = true;
			m_namedStyles.Add(style);
			return style;
		}

		/// <summary>The grid's built-in named styles and their colours.</summary>
		protected virtual void initializeStyles()
		{
			m_styleNormal = NewNamedStyle("Normal", null);
			m_styleHeading = NewNamedStyle("Heading", m_styleNormal);
			m_styleFooter = NewNamedStyle("Footer", m_styleNormal);
			m_styleSelected = NewNamedStyle("Selected", m_styleNormal);
			m_styleCaption = NewNamedStyle("Caption", m_styleHeading);
			m_styleHighLightRow = NewNamedStyle("HighlightRow", m_styleNormal);
			m_styleEvenRow = NewNamedStyle("EvenRow", m_styleNormal);
			m_styleOddRow = NewNamedStyle("OddRow", m_styleNormal);
			m_styleRecordSelector = NewNamedStyle("RecordSelector", m_styleHeading);
			m_styleRowSelector = NewNamedStyle("RowSelector", m_styleHeading);
			m_styleColumnSelector = NewNamedStyle("ColumnSelector", m_styleHeading);
			m_styleHeadingHot = NewNamedStyle("HeadingHot", m_styleHeading);
			m_styleInactive = NewNamedStyle("Inactive", m_styleHeading);
			m_styleGroup = NewNamedStyle("Group", m_styleHeading);
			m_styleEditor = NewNamedStyle("Editor", m_styleNormal);
			m_styleFilterBar = NewNamedStyle("FilterBar", m_styleNormal);
			m_styleFilterWatermark = NewNamedStyle("FilterWatermark", m_styleFilterBar);

			m_styleHeading.BackColor = SystemColors.Control;
			m_styleHeading.ForeColor = SystemColors.ControlText;
			m_styleFooter.BackColor = SystemColors.Control;
			m_styleFooter.ForeColor = SystemColors.ControlText;
			m_styleSelected.BackColor = SystemColors.Highlight;
			m_styleSelected.ForeColor = SystemColors.HighlightText;
			m_styleHighLightRow.BackColor = SystemColors.Highlight;
			m_styleHighLightRow.ForeColor = SystemColors.HighlightText;
			m_styleCaption.BackColor = SystemColors.ActiveCaption;
			m_styleCaption.ForeColor = SystemColors.ActiveCaptionText;
			m_styleInactive.BackColor = SystemColors.InactiveCaption;
			m_styleInactive.ForeColor = SystemColors.InactiveCaptionText;
			m_styleFilterWatermark.ForeColor = SystemColors.GrayText;
		}

		/// <summary>The grid's first split.</summary>
		protected internal virtual View CreateView()
		{
			return new Split(this);
		}

		/// <summary>A new split like another (a split row or column added).</summary>
		protected internal virtual View CreateView(View other)
		{
			return new Split(other);
		}

		/// <summary>After the first split was made: its columns and styles from the grid's.</summary>
		internal virtual void OnCreated()
		{
			View v = m_views.CurrentView;
			v.m_owner = this;
			v.m_styleNormal = m_styleNormal;
			v.m_styleSelected = m_styleSelected;
			v.m_styleCaption = m_styleCaption;
			v.m_styleFooter = m_styleFooter;
			v.m_styleInactive = m_styleInactive;
			v.m_styleEvenRow = m_styleEvenRow;
			v.m_styleOddRow = m_styleOddRow;
			v.m_styleHighLightRow = m_styleHighLightRow;
			v.m_styleRecordSelector = m_styleRecordSelector;
			v.m_styleRowSelector = m_styleRowSelector;
			v.m_colHeaderHeight = m_styleHeading.Font.Height + 4;
			v.m_colFooterHeight = m_styleFooter.Font.Height + 4;
			v.m_captionHeight = m_styleCaption.Font.Height + 4;
			v.InitializeColumns(m_gridColumns);
		}

		/// <summary>The splits take the grid's settings again (after a layout was loaded or the grid was made).</summary>
		internal virtual void Attach()
		{
			m_views.AllowHorzSplit = m_allowHorzSplit;
			m_views.AllowVertSplit = m_allowVertSplit;
			m_views.OnSizeChanged();
			Invalidate();
		}
	}
}

namespace C1.Win.C1TrueDBGrid
{
	public partial class C1TrueDBGrid
	{
		/// <summary>
		/// Creates a grid. The licence is checked first; the grid's own settings follow in <see cref="Construct"/>.
		/// </summary>
		public C1TrueDBGrid()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1TrueDBGrid), this);
			Construct();
		}

		/// <summary>What the grid sets once the licence check has passed.</summary>
		private void Construct()
		{
			m_allowHorzSplit = false;
			m_allowVertSplit = false;
			m_multiSelect = MultiSelectEnum.Extended;
			m_printInfo = new PrintInfo(this);
			m_previewSettings = new PrintPreviewWinSettings();
			Attach();
		}
	}
}
