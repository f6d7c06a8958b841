#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.Security.Permissions;
using System.Reflection;
using System.Drawing.Design;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security;
using C1.Win.C1TrueDBGrid.Design;
using C1.Win.C1TrueDBGrid.Util;
using C1.Win.C1TrueDBGrid.Util.Xml;
using SR = C1.Win.C1TrueDBGrid.Util.Xml.Serialization;

using C1.Util;
using C1.Util.Localization;
using C1.Win.C1TrueDBGrid.BaseGrid;
using C1.Win.Localization;
using C1.Win.C1Themes.Serialization;
using Strings = C1.Win.C1TrueDBGrid.Localization.Strings;

using C1.Win.C1Themes;

using C1.Win.C1Themes.Shared;

namespace C1.Win.C1TrueDBGrid {
	public partial class C1TrueDBGrid : BaseGrid.Frame, IC1ThemeControl {	
		#region properties

		/// <summary>
		/// <para>Resets the first displayed row in the grid and sets/returns the index of the first displayed row .</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1DescriptionAttribute("C1TrueDBGrid.FirstRow", "Sets/returns row number of the first visible row")]
		public int FirstRow {
			get {
				return ((Split)m_views.CurrentView).FirstRow;
			}
			set {
				foreach (Split split in m_splits) {
					split.FirstRow = value;
				}
			}
		}

		/// <summary>
		/// <para>Resets the leftmost displayed column in the grid and sets/returns the index of the leftmost displayed column .</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1DescriptionAttribute("C1TrueDBGrid.LeftCol", "Sets/returns index of leftmost visible column")]
		public int LeftCol {
			get {return m_views.CurrentView.GetLeftCol(false);}
			set {
				foreach (Split split in m_splits) {
					split.LeftCol = value;
				}
			}
		}

		/// <summary>
		/// <para>Sets/Returns the type of marquee used to show the current cell/row.</para>
		/// </summary>
		[DefaultValue(MarqueeEnum.DottedCellBorder)]
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.MarqueeStyle", "Returns type of marquee used to show current row/cell, or sets it for all splits")]
		public MarqueeEnum MarqueeStyle {
			get {return m_views.CurrentView.m_marquee;}
			set {
				foreach (Split split in m_splits) {
					split.MarqueeStyle = value;
				}
				if (!DesignMode) m_views.CurrentView.MaybeShowEditor(false);
			}
		}

		/// <summary>
		/// <para>Sets/Returns an enumeration that contains Marquee style of CurrentCell of FilterBar.</para>
		/// </summary>
		[DefaultValue(MarqueeEnum.DottedCellBorder)]
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.FilterBarMarqueeStyle", "Returns or sets type of marquee used to show cells in the FilterBar row.")]
		public MarqueeEnum FilterBarMarqueeStyle {
			get {
				return m_views.CurrentView.FilterBarMarquee;
			}
			set {
				foreach (Split split in m_splits) {
					split.FilterBarMarqueeStyle = value;
				}
			}
		}

		/// <summary>
		/// <para>Gets/Sets a value indicating the timeout, in milliseconds, for incremental searching in a DropDownList.</para>
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.MatchEntryTimeOut", "Gets/Sets a value indicating the timeout, in milliseconds, for incremental searching in a DropDownList.")]
		[DefaultValue(2000)]
		[Layout()]
		public int MatchEntryTimeOut
		{
			get { return _matchEntryTimeOut; }
			set { _matchEntryTimeOut = value;}
		}

		/// <summary>
		/// <para>Sets/Returns the type of selection allowed in the grid.</para>
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.MultiSelect", "Sets/returns the type of selection allowed in the grid")]
		[DefaultValue(MultiSelectEnum.Extended)]
		[Layout()]
		public MultiSelectEnum MultiSelect {
			get {return m_multiSelect;}
			set {m_multiSelect = value;}
		}

		/// <summary>
		/// <para>Sets/returns a picture displayed  the current row in the record selector column.</para>
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.PictureCurrentRow", "Sets/returns picture displayed for the current row in the record selector column")]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(UITypeEditor))]
		[Localizable(true)]
		public Image PictureCurrentRow {
			get { return Glyphs[GlyphType.CurrentRow];  }
			set { Glyphs[GlyphType.CurrentRow] = value; }
		}

		/// <summary>
		/// <para>Returns true if picture for current row were modified.</para>
		/// </summary>
		protected bool ShouldSerializePictureCurrentRow() {
			return !Glyphs.IsDefault(GlyphType.CurrentRow);
		}

		/// <summary>
		/// <para>Resets a modified picture displayed for current row.</para>
		/// </summary>
		protected void ResetPictureCurrentRow() {
			Glyphs[GlyphType.CurrentRow] = null; //resets picture
		}
	  

		/// <summary>
		/// <para>Sets/returns the picture to use for a modified row in the record selector column.</para>
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.PictureModifiedRow", "Sets/returns picture displayed for a modified row in the record selector column")]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(UITypeEditor))]
		[Localizable(true)]
		public Image PictureModifiedRow {
            get { return Glyphs[GlyphType.ModifiedRow]; }
			set { Glyphs[GlyphType.ModifiedRow] = value; }
		}

		/// <summary>
		/// <para>Returns true if picture for modified row were modified.</para>
		/// </summary>
		protected bool ShouldSerializePictureModifiedRow() {
			return !Glyphs.IsDefault(GlyphType.ModifiedRow);
		}

		/// <summary>
		/// <para>Resets a modified picture displayed for a modified row.</para>
		/// </summary>
		protected void ResetPictureModifiedRow() {
			Glyphs[GlyphType.ModifiedRow] = null; //resets picture
		}
	  
		/// <summary>
		/// <para>Sets/returns the picture to use for the AddNew row in the record selector column.</para>
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.PictureAddnewRow", "Sets/returns picture displayed for the AddNew row in the record selector column")]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(UITypeEditor))]
		[Localizable(true)]
		public Image PictureAddnewRow {
		    get { return Glyphs[GlyphType.AddNewRow]; }
			set { Glyphs[GlyphType.AddNewRow] = value; }
		}

		/// <summary>
		/// <para>Returns true if picture for AddNew row were modified.</para>
		/// </summary>
		protected bool ShouldSerializePictureAddnewRow(){
			return !Glyphs.IsDefault(GlyphType.AddNewRow);
		}

		/// <summary>
		/// <para>Resets a modified picture displayed for a AddNew row.</para>
		/// </summary>
		protected void ResetPictureAddnewRow() {
			Glyphs[GlyphType.AddNewRow] = null; //resets picture
		}

		/// <summary>
		/// <para>Sets/returns the picture to use for the FilterBar row in the record selector column.</para>
		/// </summary>
		[C1Category("Display")]
		[DefaultValue(null)]
		[C1Description("C1TrueDBGrid.PictureFilterBar", "Sets/returns picture displayed for the FilterBar row in the record selector column")]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(UITypeEditor))]
		[Localizable(true)]
		public Image PictureFilterBar {
			get {return Glyphs[GlyphType.FilterBar];}
			set {Glyphs[GlyphType.FilterBar] = value;}
		}

		/// <summary>
		/// <para>Sets/returns the picture to use for the standard row in the record selector column.</para>
		/// </summary>
		[C1Category("Display")]
		[DefaultValue(null)]
		[C1Description("C1TrueDBGrid.PictureStandardRow", "Sets/returns picture displayed for a standard row in the record selector column")]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(UITypeEditor))]
		[Localizable(true)]
		public Image PictureStandardRow {
			get {return Glyphs[GlyphType.StandardRow];}
			set {Glyphs[GlyphType.StandardRow] = value;}
		}

		/// <summary>
		/// <para>Sets/returns the picture to use for the header row in the record selector column.</para>
		/// </summary>
		[C1Category("Display")]
		[DefaultValue(null)]
		[C1Description("C1TrueDBGrid.PictureHeaderRow", "Sets/returns picture displayed for the header row in the record selector column")]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(UITypeEditor))]
		[Localizable(true)]
		public Image PictureHeaderRow {
			get {return Glyphs[GlyphType.HeaderRow];}
			set {Glyphs[GlyphType.HeaderRow] = value;}
		}

		/// <summary>
		/// <para>Sets/returns the picture to use for the footer row in the record selector column.</para>
		/// </summary>
		[C1Category("Display")]
		[DefaultValue(null)]
		[C1Description("C1TrueDBGrid.PictureFooterRow", "Sets/returns picture displayed for the footer row in the record selector column")]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(UITypeEditor))]
		[Localizable(true)]
		public Image PictureFooterRow {
			get {return Glyphs[GlyphType.FooterRow];}
			set {Glyphs[GlyphType.FooterRow] = value;}
		}

		/// <summary>
		/// <para>Returns a PrintInfo object that is used to configure grid printing attributes.</para>
		/// </summary>
		[C1Category("Printing")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1TrueDBGrid.PrintInfo", "Sets/returns information related to printing the grid")]
		[Layout()]
		[Localizable(true)]
		public PrintInfo PrintInfo {
			get {
				return m_printInfo;
			}
		}

		/// <summary>
		/// <para>Returns a PrintPreviewWinSettings object that is used to configure preview window presentation.</para>
		/// </summary>
		[C1Category("Printing")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1TrueDBGrid.PreviewInfo", "Sets/returns information related to print preview window of the grid")]
		[Localizable(true)]
		public PrintPreviewWinSettings PreviewInfo {
			get {
				return m_previewSettings;
			}
		}

		/// <summary>
		/// <para>Sets/Returns whether the record selector column is visible.</para>
		/// </summary>
		[C1Category("Display")]
		[DefaultValue(true)]
		[C1Description("C1TrueDBGrid.RecordSelectors", "Shows/hides record selection panel at left of grid")]
		[Localizable(true)]
		public bool RecordSelectors {
			get {return m_views.CurrentView.m_recordSelectorVisible;}
			set {
				foreach (Split split in m_splits) {
					split.RecordSelectors = value;
				}
			}
		}

		/// <summary>
		/// <para>Sets/Returns the width of the record selector column.</para>
		/// </summary>
		[C1Category("Display")]
        [C1Description("C1TrueDBGrid.RecordSelectorWidth", "Sets/returns the record selector width")]
		[Layout()]
		[Localizable(true)]
		public int RecordSelectorWidth {
		    get { return m_recSelWidth; }
		    set {
                m_recSelWidth = value;
		        if (value == 0)
		        {
		            m_recSelWidth = SystemInformation.VerticalScrollBarWidth;
		        }
		        foreach (Split split in m_splits)
		        {
		            split.RecordSelectorWidth = value;
		        }
		    }
		}

		///<summary>
		/// Returns true if RecordSelectorWidth property was changed manually.
		///</summary>
		protected bool ShouldSerializeRecordSelectorWidth()
		{
		    return (m_recSelWidth != SystemInformation.VerticalScrollBarWidth);
		}

		/// <summary>
		/// <para>Sets/Returns the current row position in the grid.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1DescriptionAttribute("C1TrueDBGrid.Row", "Sets/returns position of current row")]
		public int Row {
			get {return m_views.CurrentView.m_currentRow;}
			set {
				m_destProps.Set(m_splits.IndexOf(m_views.CurrentView), value, m_views.CurrentView.m_currentColumn);
				if (m_views.CurrentView.CanChangeRowTo(value)) {
					CancelEventArgs e = new CancelEventArgs();
					NotifyBeforeRowColChange(e);
					if (e.Cancel) return;
				}

				foreach (Split split in m_splits) {
					split.SetCurrentRow(value, false);
				}
			}
		}

		/// <summary>
		/// <para>Enables/disables scroll tips. A tip is a tooltip with contents given by the grid depending on the source of the tip. Currently the grid supports Scroll tips.
		/// In a future version of the product, it will be extended to other type of tips.</para>
		/// </summary>
		[C1Description("C1TrueDBGrid.ScrollTips", "Enables/disables scroll tips")]
		[C1Category("Display"), DefaultValue(false)]
		[Layout]
		[Localizable(true)]
		public bool ScrollTips {
			get {return m_scrollTips;}
			set {m_scrollTips = value;}
		}

		/// <summary>
		/// <para>Returns a SelectedRows collection of row objects that represent the selected rows in the grid.</para>
		/// </summary>
		[Browsable(false)]
		[C1Description("C1TrueDBGrid.SelectedRows", "Contains a collection of selected rows")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectedRowCollection SelectedRows {
			get {return m_selRows;}
		}

		/// <summary>
		/// <para>Returns a SelectedCols collection of C1DataColumn objects that represents the selected columns in the grid.</para>
		/// </summary>
		[Browsable(false)]
		[C1Description("C1TrueDBGrid.SelectedCols", "Contains a collection of selected C1DataColumns")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectedColumnCollection SelectedCols {
			get {return m_selCols;}
		}

		/// <summary>
		/// <para>Sets/returns the length of the text selected within an active cell as an Integer expression.</para>
		/// </summary>
		[Browsable(false)]
		[C1DescriptionAttribute("C1TrueDBGrid.SelectionLength", "Sets/returns length of selected text")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionLength {
			get {
				if (!m_views.CurrentView.m_editActive) return 0;
				else return m_views.CurrentView.m_editor.SelectionLength;
			}
			set {
				if(value < 0)
					throw new Exception(Strings.InvalidLength);

				if (m_views.CurrentView.m_editActive)
					m_views.CurrentView.m_editor.SelectionLength = value;
			}
		}

		/// <summary>
		/// <para>Sets/Returns the starting point of text selected within an active cell, or the position of the insertion point if no text is selected.</para>
		/// </summary>
		[Browsable(false)]
		[C1DescriptionAttribute("C1TrueDBGrid.SelectionStart", "Sets/returns start of selected text")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionStart {
			get {
				if (!m_views.CurrentView.m_editActive) return 0;
				else return m_views.CurrentView.m_editor.SelectionStart;
			}
			set {
				if (m_views.CurrentView.m_editActive)
					m_views.CurrentView.m_editor.SelectionStart = value;
			}
		}

		/// <summary>
		/// <para>Sets/Returns a String value that represents the selected text within an active cell.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1DescriptionAttribute("C1TrueDBGrid.SelectedText", "Sets/returns selected text")]
		public string SelectedText {
			get {
				if (!m_views.CurrentView.m_editActive) return String.Empty;
				else return m_views.CurrentView.m_editor.SelectedText;
			}
			set {
				if (m_views.CurrentView.m_editActive)
					m_views.CurrentView.m_editor.SelectedText = value;
			}
		}

		/// <summary>
		/// <para>Returns True if a range of cells was selected using the mouse; otherwise, returns False .</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1DescriptionAttribute("C1TrueDBGrid.SelRange", "Returns true if a range of cells is selected")]
		public bool SelRange {
			get {return m_selRange;}
		}

		/// <summary>
		/// <para>Sets/Returns the index of the current split.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1DescriptionAttribute("C1TrueDBGrid.SplitIndex", "Sets/returns index of the current split in the grid")]
		[C1Category("Display")]
		public int SplitIndex {
			get {
				return m_splits.IndexOf(m_views.CurrentView);
			}
			set {
				m_views.SetCurrentView(m_splits[value]);
			}
		}

		/// <summary>
		/// <para>Returns/Sets a value that controls column spring mode. If true, the columns in the grid size to precisely fit within the boundaries of the split.</para>
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1TrueDBGrid.SpringMode", "Returns true if columns in the current split size with the split or sets it for all splits")]
		[Localizable(true)]
		public bool SpringMode {
			get {return m_views.CurrentView.m_springMode;}
			set {
				foreach (BaseGrid.View view in m_splits) {
					view.m_springMode = value;
				}
				if (value && !DesignMode) m_views.CalcSpringColumnRatio();
			}
		}

		/// <summary>
		/// <para>Returns/Sets a value that determines whether the cell cursor can move across splits when the <b>Tab</b> key is pressed.</para>
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1DescriptionAttribute("C1TrueDBGrid.TabAcrossSplits", "Allows/disallows user to cross split boundaries using the tab and arrow keys")]
		[Layout()]
		[Localizable(true)]
		public bool TabAcrossSplits {
			get {return m_tabAcrossSplits;}
			set {m_tabAcrossSplits = value;}
		}

		/// <summary>
		/// <para>Sets/Returns the behavior of the tab key in the grid.</para>
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(TabActionEnum.ControlNavigation)]
		[C1DescriptionAttribute("C1TrueDBGrid.TabAction", "Defines behavior of the tab key in grid")]
		[Layout()]
		public TabActionEnum TabAction {
			get {return m_tabAction;}
			set {m_tabAction = value;}
		}

		/// <summary>
		/// <para>Returns the number of visible columns in the current split.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1TrueDBGrid.VisibleCols", "Returns number of visible columns in the current split")]
		public int VisibleCols {
			get {return m_views.CurrentView.DisplayedColumnsCount ;}
		}

		/// <summary>
		/// <para>Returns the number of visible displayed rows.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1DescriptionAttribute("C1TrueDBGrid.VisibleRows", "Returns number of visible displayed rows")]
		public int VisibleRows {
			get {
				int bottomRow = m_views.CurrentView.GetBottomRow();
				int topRow = m_views.CurrentView.GetTopRow();
				if (bottomRow == -1 || topRow == -1)return 0;
				else return bottomRow - topRow + 1;
			}
		}

		/// <summary>
		/// <para>Returns/Sets a value that determines whether the cell cursor wraps when the <b>Tab</b> or arrow key is pressed and the cell cursor reaches a row boundary.</para>
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1DescriptionAttribute("C1TrueDBGrid.WrapCellPointer", "Defines behavior of tab and arrow keys at row boundaries")]
		[Layout()]
		[Localizable(true)]
		public bool WrapCellPointer {
			get {return m_wrapCellPointer;}
			set {m_wrapCellPointer = value;}
		}

		/// <summary>
		/// <para>Returns an object of C1.Win.C1TrueDBGrid.Util.VBar class, that can be used to customize look and feel of the scroll bars.</para>
		/// </summary>
		[C1Category("ScrollBars")]
		[C1DescriptionAttribute("C1TrueDBGrid.VScrollBar", "Vertical Scroll Bar")]
		public VBar VScrollBar {
			get {
				if (m_views.CurrentView != null)
					return m_views.CurrentView.m_vertSB;
				else
					return null;
			}
		}

		/// <summary>
		/// <para>Returns an object of C1.Win.C1TrueDBGrid.Util.HBar class, that can be used to customize look and feel of the scroll bars.</para>
		/// </summary>
		[C1Category("ScrollBars")]
		[C1DescriptionAttribute("C1TrueDBGrid.HScrollBar", "Horizontal Scroll Bar")]
		[Browsable(true)]
		public HBar HScrollBar {
			get {
				if (m_views.CurrentView != null)
					return m_views.CurrentView.m_horzSB;
				else
					return null;
			}
		}

		/// <summary>
		/// <para>Represents the form of the information that is displayed in the grid.</para>
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.DataView", "Allows different Views of the data")]
		[Browsable(true), DefaultValue(DataViewEnum.Normal)]
		[Layout()]
		public DataViewEnum DataView {
			get {
				return m_dataView;
			}
			set {
				bool bColumns = false;
				if (m_dataView != value) {
					m_views.ResetLeftRightColumns();
					if (m_dataView == DataViewEnum.GroupBy && _groupedColumns.Count > 0) {
						_groupedColumns.Clear();
						clearColSortDirections();
					}
						
					if (value == DataViewEnum.Hierarchical) {
						m_views.ResetCurrentColumn();
					}
	
					if (value == DataViewEnum.MultipleLinesFixed) {
						if (!Initializing || DesignMode) {
							if (LinesPerRow == 0)
								LinesPerRow = 2;
							bColumns = true;
						}
                    }

                    m_dataView = value;
					
					// Recreate Views.
					_recreateViews();

					if(bColumns) {
						foreach (MultipleLinesFixedView fixedView in m_splits) {
							fixedView.InitializeMultiColumns();
						}
					}
					//(G1-20) redraw after dataview has been changed
					Invalidate();
				}
			}
		}
	
		/// <summary>
		/// <para>Returns/Sets an option that determines the direction of cell cursor movement after the enter key is pressed.</para>
		/// </summary>
		[C1Category("Behavior")]
		[C1DescriptionAttribute("C1TrueDBGrid.DirectionAfterEnter", "New cell location when the enter key is pressed")]
		[DefaultValue(DirectionAfterEnterEnum.MoveRight)]
		[Layout()]
		public DirectionAfterEnterEnum DirectionAfterEnter {
			get {return m_enterDirection;}
			set {m_enterDirection = value;}
		}
	
		/// <summary>
		/// <para>Returns/Sets the caption that appears in the GroupByBox when no column headers are involved in the grouping.</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1DescriptionAttribute("C1TrueDBGrid.GroupByCaption", "Sets/returns the text displayed in the group by box when no groupings are defined")]
		[Layout()]
		[Localizable(true)]
		public string GroupByCaption {
			get {return m_groupCaption;}
			set {
				m_groupCaption = value;
				Invalidate();
			}
		}

		/// <summary>
		/// <para>Returns a collection of C1DataColumns that represent the columns that the grid is grouping on.</para>
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.GroupedColumns", "Contains a collection of C1DataColumn objects that represent the columns being grouped")]
		public GroupedColumnCollection GroupedColumns {
			get {
				return _groupedColumns;
			}
		}

		/// <summary>
		/// <para>Returns an array of integers that represent the indexes of the columns that the Group points to.</para>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[SR.TypeSerializationAttribute(SR.TypeSerialization.FullName)]
		[SR.CollectionElementType(typeof(int))]
		internal int[] internalGroupIdx {
			get {
				if (_groupedColumns != null) {
					int iCount = _groupedColumns.Count;
					_groupIndexes = new int[iCount];
					for (int i=0; i<iCount; i++) {
						C1DataColumn col = (C1DataColumn)_groupedColumns[i];
						_groupIndexes[i] = m_gridColumns.IndexOf(col);
					}
				}
				return _groupIndexes;
			}
			set {
				_groupIndexes = value;
			}
		}

		/// <summary>
		/// <para>Returns/Sets a value indicating whether a grouping area is visible.</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TrueDBGrid.GroupByAreaVisible", "Controls the visibility of the Grouping area")]
		[DefaultValue(true)]
		[Layout()]
		[Localizable(true)]
		public bool GroupByAreaVisible {
			get {return m_groupVisible;}
			set {
				if (m_groupVisible != value) {
					m_groupVisible = value;
					ComputeViewSize();
					m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// <para>Returns the Rectangle of the Grouping area.</para>
		/// </summary>
		[C1Description("C1TrueDBGrid.GroupByRectangle", "Returns the Rectangle occupied by the Grouping area.")]
		public Rectangle GroupByRectangle {
			get {return GroupRect;}
		}

		// serialize only if the caption was changed by the user
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeGroupByCaption() {
			return (m_groupCaption != Strings.DragColumnHeaderHere);
		}
		#endregion

		#region Property overriding BaseGrid
		/// <summary>
		/// Returns/Sets background color of the dead area in the grid.  Use BackColor property instead.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TrueDBGrid.DeadAreaBackColor", "Background color of the dead area in the grid")]
        [System.Obsolete("Use the BackColor property")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color DeadAreaBackColor {
			get {
				return BackColor;
			}
			set {
				if (BackColor != value) BackColor = value;
			}
		}

		#endregion

		#region Property implementation

		/// <summary>
		/// <para>Gets number of lines per rows.</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TrueDBGrid.LinesPerRow", "Number of lines per row in MultipleLinesFixed dataview")]
		[Browsable(true), DefaultValue(0)]
		[Layout()]
		[Localizable(true)]
		public int LinesPerRow {
			get {return m_linesPerRow;}
			set {
				if (value != m_linesPerRow) {
					m_linesPerRow = value;
					if (value > 0 && DataView == DataViewEnum.MultipleLinesFixed) {
						foreach (MultipleLinesFixedView fixedView in m_splits) {
							fixedView.InitializeMultiColumns();
						}
					}
					m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// <para>Controls how the grid maintains row currency when the datasource 
		///  is sorted. True indicates that the current row should point to 
		///  same data row after the sort has completed.</para>
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.MaintainRowCurrency", "Controls how the grid maintains row currency when the datasource is sorted.")]
		[Layout()]
		public bool MaintainRowCurrency {
			get {return this._syncPos._syncPosition;}
			set {
				if(value != this._syncPos._syncPosition) {
					this._syncPos._syncPosition = value;
				}
			}
		}

		/// <summary>
		/// <para>The style of the boder that will be drawn between the grid rows.</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TrueDBGrid.RowDivider", "The style of the border drawn between grid rows.")]
		[Browsable(true)]
		[Layout()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridLines RowDivider {
			get {return m_rowDivider;}
		}

		/// <summary>
		/// <para>Returns true if RowDivider.Color and RowDivider.Style were changed manually.</para>
		/// </summary>
		protected virtual bool ShouldSerializeRowDivider() {
			return (m_rowDivider.Color != Color.DarkGray || m_rowDivider.Style != LineStyleEnum.Single);
		}

		/// <summary>
		/// <para>Gets a value that determines the Color of the subrow divider in a multi-line grid.</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TrueDBGrid.RowSubDividerColor", "Color of the subrow divider in a multi-line grid")]
		[Browsable(true)]
		[Layout()]
		[Localizable(true)]
		public Color RowSubDividerColor {
			get {return m_rowSubDivider.Color;}
			set {
				if (m_rowSubDivider.Color != value) {
					m_rowSubDivider.Color = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// <para>Returns true if RowSubDividerColor was changed manually.</para>
		/// </summary>
		protected virtual bool ShouldSerializeRowSubDividerColor(){
			return (m_rowSubDivider.Color != Color.DarkGray);
		}
		#endregion
	}
}

#pragma warning restore 1591
