using System;
using System.Drawing;
using System.Drawing.Design;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using C1.Win.C1List.Util;
using C1.Win.C1List.Localization;
using C1.Win.C1List.Design;

namespace C1.Win.C1List.ListBase
{
	/// <summary>
	/// The C1ListBase control serves as base class for C1List and C1Combo.
	/// </summary>
	public abstract class C1ListBase : Frame
	{
		/// <summary>
		/// Create required member by designer.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region private global var and method
		internal GridLines m_rowSubDivider;

        internal bool m_valueTranslate = false;
		internal bool m_isFromCombo = false;
		
		internal DataModeEnum m_dataMode = DataModeEnum.Normal;

		internal DataTable m_dataTable = null;

		//enum to indicate the view of the control
		internal DataViewEnum m_dataView = DataViewEnum.Normal;

		/// <summary>
		/// The selected value.
		/// </summary>
		internal object m_selectedValue;

		/// <summary>
		/// Indicates whether a change of the SelectedIndex property is in progress.
		/// </summary>
		bool m_ignoreSelectedIndexChange = false;

		/// <summary>
		/// Indicates whether the changed events should be raised again on the next auto selection.
		/// </summary>
		bool m_refreshSelectedIndexEvent = false;

		/// <summary>
		/// Indicates whether the RowChanged event should be suppressed.
		/// </summary>
		bool m_suppressFireRowChanged = false;

		/// <summary>
		/// Indicates whether the SelChanged event should be suppressed.
		/// </summary>
		bool m_suppressFireSelChanged = false;

		/// <summary>
		/// Handler used to reset the control.
		/// </summary>
		internal EventHandler _reset;

		/// <summary>
		/// The item height set by the user; zero or less means default.
		/// </summary>
		private int m_rowHeight;

		/// <summary>
		/// The column caption height set by the user; zero or less means default.
		/// </summary>
		private int m_columnCaptionHeight;

		/// <summary>
		/// The column footer height set by the user; zero or less means default.
		/// </summary>
		private int m_columnFooterHeight;

		/// <summary>
		/// Invokes the virtual method OnRowChange, which raises the <see cref="RowChange"/> event.
		/// </summary>
		internal void FireRowChangeEvent()
		{
			// Generate event.
			EventArgs e = new EventArgs();
			OnRowChange(e);
			
		}

		/// <summary>
		/// Invokes the virtual method OnSelChange, which raises the <see cref="SelChange"/> event.
		/// </summary>
		internal bool FireSelChangeEvent()
		{
			// Generate event.
			OnSelChange(new System.ComponentModel.CancelEventArgs());

			//Generate the new event: SelectionChanged
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
			// Only the SelectionChanging arguments decide the outcome. The SelChange arguments are
			// discarded, so setting Cancel in a SelChange handler has no effect.
			OnSelectionChanging(e);

			return !e.Cancel;
		}

		/// <summary>
		/// Invokes the virtual method OnSelChange at the specified row, which raises the <see cref="SelChange"/> event.
		/// </summary>
		internal bool FireSelChangeEvent(int index)
		{
			// The target index is published before the handlers run and cleared again if they
			// cancel.
			this.m_willbeIndex = index;
			bool b = FireSelChangeEvent();
			if (!b)
			{
				this.m_willbeIndex = -1;
			}
			return b;
		}

		#endregion


		#region public global var and method
		/// <summary>
		/// Determines whether the control will display row tracking box, where the last column
		/// displays either a 'pencil' symbol where the current row is the current row,
		/// or a right arrow symbol where the current row is both the current row and the
		/// current record, or a 'new' symbol where the current row is the new-data row.
		/// </summary>
		internal bool m_RowTracking = true;

		/// <summary>
		/// Sets number of displayed rows by a combo box; -1 means all.
		/// </summary>
		internal int m_DisplayRows = -1;
		
		/// <summary>
		/// Determines (or sets) the DataSouce fields used for becoming incremental search.
		/// </summary>
		internal string m_displayMember = string.Empty;
		
		/// <summary>
		/// Determines (or sets) the DataSource fields used for binding purpose.
		/// </summary>
		internal string m_valueMember = string.Empty;
		
		/// <summary>
		/// The will-be index for the 'WillChangeToIndex' property (new property for 
		/// a combo box).
		/// </summary>
		internal int m_willbeIndex = -1;

		/// <summary>
		/// The char used to separate column strings for AddItem mode.
		/// </summary>
        internal char m_addItemSeparator = ';';
		#endregion

		#region constructor and destructor

		/// <summary>
		/// Initializes a new instance of the C1ListBase class.
		/// </summary>
		protected C1ListBase()
		{
			// The AddItem table exists from the start, so AddItem-mode members never see a null
			// table.
			m_dataTable = new DataTable();
			m_dataMode = DataModeEnum.Normal;

			RowDivider.Style = LineStyleEnum.None;

			// Subscribed before the sub divider is derived, so later changes to the divider also
			// rebuild it.
			m_rowDivider.LineChanged += new GridLines.LineStyleEventHandler(m_rowDivider_LineChanged);
			m_rowSubDivider = new GridLines(m_rowDivider);

			m_deadAreaBackColor = SystemColors.ControlDark;

			if (this.Splits[0] != null && DisplayMember != string.Empty && this.Splits[0].DisplayColumns.Count > 0)
			{
				this.Splits[0].DisplayColumns[DisplayMember].Style.BackColor = SystemColors.Info;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The handler is removed whether or not disposing is true.
			m_rowDivider.LineChanged -= new GridLines.LineStyleEventHandler(m_rowDivider_LineChanged);

			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region private & internal method

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary> 
		/// Signals the object that initialization is complete.
		/// </summary>
		[C1Description("C1ListBase.EndInit", "Signals the object that initialization is complete.")]
		public override void EndInit()
		{
			base.EndInit();
			// Integral height and spring ratios need the final size and columns. They wait until
			// all properties set during initialization are applied.
			if (m_IntegralHeight == true)
				ReCalculateSize();
			if (this.SpringMode)
			{
				foreach (View aView in m_splits)
				{
					aView.CalcSpringColumnRatio();
				}
			}
			SynzentaToer();
		}

		internal override View CreateView()
		{
			return new ListBaseView(this);
		}

		internal override View CreateView(View other)
		{
			return new ListBaseView(other);
		}

		/// <summary>
		/// Initialize style for all the C1List.
		/// </summary>
		protected override void InitializeStyles()
		{
			base.InitializeStyles();
		}

		internal override void OnCreated()
		{
			// On a design surface without data, two columns with ordinals 0 and 1 are added so the
			// control has columns to show.
			if (this.m_data == null && this.IsDesignMode())
			{
				C1DataColumn dc = new C1DataColumn();
				dc.Ordinal = 0;
				this.m_gridColumns.Add(dc);
				dc = new C1DataColumn();
				dc.Ordinal = 1;
				this.m_gridColumns.Add(dc);
			}
			base.OnCreated();
		}

		internal override void OnCurrentPositionChanged(int newpos)
		{
			// SelectedIndex is assigned only when it differs from the new position. A position
			// change made by the SelectedIndex setter therefore does not start another assignment.
			if (SelectedIndex != newpos)
			{
				SelectedIndex = newpos;
			}
			base.OnCurrentPositionChanged(newpos);
		}

		/// <summary>
		/// Occurs when the DataSource property is changed by the design.
		/// To reset the Columns.
		/// </summary>
		override protected void SetDataSource(object datasource, System.Windows.Forms.BindingMemberInfo newDisplayMember, bool force)
		{
			base.SetDataSource(datasource, newDisplayMember, force);
			this.SynzentaToer();
		}

		#region Design-time code

		internal void SynzentaToer()
		{
			// no-op
			if (DesignMode) { }
		}
		#endregion


		#endregion

		#region Design Appearance
		/// <summary>
		/// Specifies whether a user is allowed to split the control horizontally.
		/// </summary>
		[C1Description("C1ListBase.AllowHorizontalSplit", "Specifies if a user is allowed to create horizontal splits.")]
		[C1Category("Display")]
		[Layout]
		[DefaultValue(false)]
		public bool AllowHorizontalSplit
		{
			get
			{	
				return this.m_allowHorzSplit;
			}
			set
			{				    
				this.m_allowHorzSplit = value;
				this.m_views.AllowHorzSplit = value;
				if(this.DesignMode)
				{
					// Sync with the Designer
					SynzentaToer();
				}
			}
		}
		/// <summary>
		/// Specifies whether a user is allowed to split the control vertically.
		/// </summary>
		[C1Description("C1ListBase.AllowVerticalSplit", "Specifies if a user is allowed to create vertical splits.")]
		[C1Category("Display")]
		[Layout]
		[DefaultValue(false)]
		public bool AllowVerticalSplit
		{
			get
			{	
				return this.m_allowVertSplit;
			}
			set
			{				    
				this.m_allowVertSplit = value;
				this.m_views.AllowVertSplit = value;
				if(this.DesignMode)
				{
					// Sync with the Designer
					SynzentaToer();
				}
			}
		}
		
		/// <summary>
		/// Specifies whether a user is allowed to resize the rows.
		/// </summary>
		[C1Description("C1ListBase.AllowRowSizing", "Specifies if a user is allowed to resize the rows in the list.")]
		[C1Category("Behavior")]
		[Layout]
		[DefaultValue(RowSizingEnum.AllRows)]
		[Browsable(false)]
		public RowSizingEnum AllowRowSizing
		{
			get
			{
				return m_views.CurrentView._allowRowSizing;
			}
			set
			{
				// The new mode is passed to the splits only when it differs from the current
				// view's mode.
				if (value != AllowRowSizing)
				{
					foreach (Split aSplit in m_splits)
					{
						aSplit.AllowRowSizing = value;
					}
				}
			}
		}

		/// <summary>
		/// Enables/disables interactive column movement.
		/// </summary>
		[C1Description("C1ListBase.AllowColMove", "Enables/disables interactive column movement.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool AllowColMove
		{
			get
			{
				return m_views.CurrentView._bAllowColMove;
			}
			set
			{
				foreach (Split aSplit in m_splits)
				{
					aSplit.AllowColMove = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the control displays alternating rows using different Style settings.
		/// </summary>
		[C1Description("C1ListBase.AlternatingRows", "Determines if a list or split displays odd-numbered rows in one style and even-numbered rows in another.")]
		[C1Category("Appearance")]
		[Layout]
		[DefaultValue(false)]
		public bool AlternatingRows
		{
			get
			{
				return m_views.CurrentView._bAlternatingRows;
			}
			set
			{
				foreach (Split aSplit in m_splits)
				{					
					aSplit.AlternatingRowStyle = value;					
				}
				Invalidate();
			}
		}
				
			
		/// <summary>
		/// Determines the separation string for columns when using the AddItem method in AddItem mode.
		/// </summary>
		[C1Description("C1ListBase.AddItemSeparator", "Determines the separation string for columns when using the AddItem method in AddItem mode.")]
		[C1Category("Data")]
		[DefaultValue(';')]
		public char AddItemSeparator
		{
			get
			{
				return m_addItemSeparator;
			}
			set
			{
				m_addItemSeparator = value;
			}
		}

		/// <summary>
		/// Returns or sets the bookmark identifying the current row in the control.
		/// </summary>
		[C1Description("C1ListBase.Bookmark", "Returns or sets the bookmark identifying the current row in the list.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Bookmark
		{
			get
			{
				// Without a currency manager the bookmark is -1, and the setter is ignored.
				if (m_currencyManager != null)
				{
					return m_currencyManager.Position;
				}
				else 
					return -1;
			}
			set
			{
				if (m_currencyManager != null)
				{
					m_currencyManager.Position = value;
				}
			}
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of the 
		/// caption area.
		/// </summary>
		[C1Description("C1ListBase.CaptionStyle", "Returns or sets the Style object that controls the appearance of the caption area.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		public Style CaptionStyle
		{
			get
			{
				return m_styleCaption;
			}
			set
			{
				m_styleCaption = value;
			}
		}

		/// <summary>
		/// Determines whether the control displays a pop-up text window
		/// when the cursor is idle.
		/// </summary>
		[C1Description("C1ListBase.CellTips", "Determines whether the list displays a pop-up text window when the cursor is idle.")]
		[C1Category("Display")]
		[Layout]
		[DefaultValue(CellTipEnum.NoCellTips)]
		public CellTipEnum CellTips
		{
			get
			{
				return m_cellTipType;
			}
			set
			{
				m_cellTipType = value;
				// Stopping and then starting restarts the delay from zero.
				if (value != CellTipEnum.NoCellTips)
				{
					m_cellTipTimer.Stop();
					m_cellTipTimer.Start();
				}
				else
				{
					m_cellTipTimer.Stop();
				}
			}
		}

		/// <summary>
		/// Determines the amount of time before the cell tip window is displayed.
		/// </summary>
		[C1Description("C1ListBase.CellTipsDelay", "Determines the amount of time before the cell tip window is displayed.")]
		[C1Category("Display")]
		[Layout]
		[DefaultValue(500)]
		public int CellTipsDelay
		{
			get
			{
				return m_cellTipsDelay;
			}
			set
			{
				if (m_cellTipsDelay != value)
				{
					// A delay of 0 or less falls back to 500 ms.
					if (value <= 0)
						value = 500;
					m_cellTipsDelay = value;
					m_cellTipTimer.Interval = value;
				}
			}
		}

		/// <summary>
		/// Returns or sets the width of the cell tip window.
		/// </summary>
		[C1Description("C1ListBase.CellTipsWidth", "Returns or sets the width of the cell tip window.")]
		[C1Category("Display")]
		[Layout]
		[DefaultValue(0)]
		public int CellTipsWidth
		{
			get
			{
				return m_cellTipWidth;
			}
			set
			{
				// -1 is the lowest accepted width, and smaller values throw.
				if (value < -1)
					throw new ArgumentOutOfRangeException(Strings.ValueShouldBeGreater);
				m_cellTipWidth = value;
			}
		}
		/// <summary>
		/// Returns or sets the column position of the current cell.
		/// </summary>
		[C1Description("C1ListBase.Col", "Returns or sets the column position of the current cell.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int Col
		{
			get
			{
				return m_views.CurrentView.m_currentColumn;
			}
			set
			{
				m_views.CurrentView.setCurrentColumn(value);
			}
		}
		/// <summary>
		/// Specifies whether footers are displayed.
		/// </summary>
		[C1Description("C1ListBase.ColumnFooters", "Specifies whether footers are displayed.")]
		[C1Category("Display")]
		[Layout]
		[DefaultValue(false)]
		public bool ColumnFooters
		{
			get
			{
				return m_columnFooters;
			}
			set
			{
				if (m_columnFooters != value)
				{
					m_columnFooters = value;
					foreach (View aView in m_splits)
					{
						aView._bShowColFooters = value;
					}
					// Showing or hiding footers changes the space left for rows, so the views
					// recompute their sizes.
					m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Specifies whether headers are displayed.
		/// </summary>
		[C1Description("C1ListBase.ColumnHeaders", "Specifies whether headers are displayed.")]
		[C1Category("Display")]
		[Layout]
		[DefaultValue(true)]
		public bool ColumnHeaders
		{
			get
			{
				return _bShowColHeaders;
			}
			set
			{
				if (_bShowColHeaders != value)
				{
					foreach (View aView in m_splits)
					{
						aView._bShowColHeaders = value;
					}
					_bShowColHeaders = value;
					// Showing or hiding headers changes the space left for rows, so the views
					// recompute their sizes.
					m_views.OnSizeChanged();
					Invalidate();
				}			
			}
		}

		/// <summary>
		/// Returns or sets the height of the column headers.
		/// </summary>
		[C1Description("C1ListBase.ColumnCaptionHeight", "Returns or sets the height of the column headers.")]
		[C1Category("Display")]
		public int ColumnCaptionHeight
		{
			get
			{
				// 0 or less means the default, and the getter then reports the header height the
				// current view actually uses.
				if (this.m_columnCaptionHeight <= 0)
					return m_views.CurrentView._nColHeaderHeight;
				return this.m_columnCaptionHeight;
			}
			set
			{
				// Negative values throw, and 0 restores the default height.
				if (value < 0)
					throw new ArgumentOutOfRangeException("ColumnCaptionHeight");
				this.m_columnCaptionHeight = value;
				if (m_views.CurrentView._nColHeaderHeight != value)
				{
					if (value == 0)
					{
						// The default header height is the caption style's font height plus 4,
						// e.g. 13 gives 17.
						m_views.CurrentView._nColHeaderHeight = m_views.CurrentView.m_styleCaption.Font.Height + 4;
					}
					else
					{
						m_views.CurrentView._nColHeaderHeight = value;
					}
					// Only the current view takes the new height here.
					m_views.CurrentView.OnSize();
					Invalidate();
				}
			}
		}

        /// <summary>
        /// Gets value indicating whether the <see cref="ColumnCaptionHeight"/> property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeColumnCaptionHeight()
        {
            // Serialized only when the user has set a height, so the designer does not freeze a
            // height that came from the font.
            return m_columnCaptionHeight > 0;
        }

        /// <summary>
        /// Resets the <see cref="ColumnCaptionHeight"/> property.
        /// </summary>
        protected virtual void ResetColumnCaptionHeight()
        {
            // Only a default height is recomputed. A height set by the user survives font changes.
            if (!ShouldSerializeColumnCaptionHeight() && 
                m_views.CurrentView.m_styleHeading != null && 
                m_views.CurrentView.m_styleHeading.Font != null)
            {
                m_views.CurrentView._nColHeaderHeight = m_views.CurrentView.m_styleHeading.Font.Height + 4;
            }
        }

        /// <summary>
        /// Returns or sets the height of the column footers.
        /// </summary>
        [C1Description("C1ListBase.ColumnFooterHeight", "Returns or sets the height of the column footers.")]
        [C1Category("Display")]
        public int ColumnFooterHeight
        {
            get
            {
                // 0 or less means the default, and the getter then reports the footer height the
                // current view actually uses.
                if (this.m_columnFooterHeight <= 0)
                {
                    return m_views.CurrentView._nColFooterHeight;
                }
                return this.m_columnFooterHeight;
            }
            set
            {
                // Negative values throw, and 0 restores the default height.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("ColumnFooterHeight");
                }

                this.m_columnFooterHeight = value;

                if (m_views.CurrentView._nColFooterHeight != value)
                {
                    if (value == 0)
                    {
                        // The default footer height is the footer style's font height plus 4, e.g.
                        // 13 gives 17.
                        m_views.CurrentView._nColFooterHeight = m_views.CurrentView.m_styleFooter.Font.Height + 4;
                    }
                    else
                    {
                        m_views.CurrentView._nColFooterHeight = value;
                    }

                    m_views.CurrentView.OnSize();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets value indicating whether the <see cref="ColumnFooterHeight"/> property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeColumnFooterHeight()
        {
            // Serialized only when the user has set a footer height.
            return m_columnFooterHeight > 0;
        }

        /// <summary>
        /// Resets the <see cref="ColumnFooterHeight"/> property.
        /// </summary>
        protected virtual void ResetColumnFooterHeight()
        {            
            // Only a default footer height is recomputed. A height set by the user survives font
            // changes.
            if (!ShouldSerializeColumnFooterHeight() &&
                m_views.CurrentView.m_styleFooter != null &&
                m_views.CurrentView.m_styleFooter.Font != null)
            {
                m_views.CurrentView._nColFooterHeight = m_views.CurrentView.m_styleFooter.Font.Height + 4;
            }
        }

		/// <summary>
		/// Returns a collection of C1DataColumn objects.
		/// </summary>
		[C1Description("C1ListBase.Columns", "Returns a collection of C1DataColumn objects.")]
		[C1Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DataColumnCollection Columns
		{
			get
			{
				return m_gridColumns;
			}
		}

		/// <summary>
		/// Returns or sets the visibility of the current cell.
		/// </summary>
		[Obsolete("Will be removed.")]
		[C1Description("C1ListBase.CurrentCellVisible", "Returns or sets the visibility of the current cell.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CurrentCellVisible
		{
			get
			{
				return ((Split)this.m_views.CurrentView).CurrentCellVisible;
			}
			set
			{
				// Assigning false has no effect.
				if (value)
				{
					foreach (Split aSplit in m_splits)
					{
						aSplit.CurrentCellVisible = true;
					}
				}
			}
		}

		/// <summary>
		/// Specifies the normal mode or AddItem mode data binding approach.
		/// </summary>
		[C1Description("C1ListBase.DataMode", "Specifies the normal or additem mode.")]
		[C1Category("Data")]
		[DefaultValue(DataModeEnum.Normal)]
		public DataModeEnum DataMode
		{
			get
			{
				return m_dataMode ;
			}
			set
			{
				if (m_dataMode != value)
				{
					m_dataMode= value;
					if ( m_dataMode == DataModeEnum.Normal )
					{
						// Switching to Normal only marks the control as bound. The data source is
						// left as it is.
						m_isBoundMode = true ;
					}
					else
					{
						m_isBoundMode = false ;
						// Entering AddItem mode binds a new empty table as the data source. Rows
						// added in an earlier AddItem session are not carried over.
						m_dataTable = new DataTable() ;
						SetDataSource(m_dataTable, new BindingMemberInfo(""), false);
					}
				}
			}
		}

		/// <summary>
		/// Returns or sets the method by which the control will display data.
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1ListBase.DataView", "Returns or sets the method by which the list will display data.")]
		[Layout]
        [DefaultValue(DataViewEnum.Normal)]
		public DataViewEnum DataView
		{
			get
			{
				return this.m_dataView;
			}
			set
			{
				if (this.m_dataView != value)
				{
					this.m_dataView = value;
					_recreateViews();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Controls the background color of the dead area in the list.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ListBase.DeadAreaBackColor", "Controls the background color of the dead area in the list.")]
        public Color DeadAreaBackColor
		{
			get
			{
				return m_deadAreaBackColor;
			}
			set
			{
				if (m_deadAreaBackColor != value)
				{
					m_deadAreaBackColor = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Specifies column width for auto-created columns.
		/// </summary>
		[C1Description("C1ListBase.DefColWidth", "Specifies column width for auto-created columns.")]
		[C1Category("Data")]
		[DefaultValue(0)]
		[Layout]
		public int DefColWidth
		{
			get
			{
				return m_defColWidth;
			}
			set
			{
				m_defColWidth = value;
			}
		}
		/// <summary>
		/// Indicates which list column will be the destination after cell movement.
		/// </summary>
		[Browsable(false)]
		[Obsolete("Will be removed.")]
		[C1Description("C1ListBase.DestinationCol", "Indicates which list column will be the destination after cell movement.")]
		public int DestinationCol
		{
			get
			{
				return this.m_destProps.Col;
			}
		}

		/// <summary>
		/// Indicates which list row will be the destination after cell movement.
		/// </summary>
		[Browsable(false)]
		[Obsolete("Will be removed.")]
		[C1Description("C1ListBase.DestinationRow", "Indicates which list row will be the destination after cell movement.")]
		public int DestinationRow
		{
			get
			{
				return this.m_destProps.Row;
			}
		}

		/// <summary>
		/// Indicates which split will be the destination after cell movement.
		/// </summary>
		[Browsable(false)]
		[Obsolete("Will be removed.")]
		[C1Description("C1ListBase.DestinationSplit", "Indicates which list split will be the destination after cell movement.")]
		public int DestinationSplit
		{
			get
			{
				return this.m_destProps.Split;
			}
		}

		/// <summary>
		/// Sets a display mode for the empty area of the control.
		/// </summary>
		[C1Description("C1ListBase.EmptyRows", "Returns or sets a value that determines how the list displays rows below the last data row.")]
		[C1Category("Display")]
		[Layout]
		[DefaultValue(false)]		
		public bool EmptyRows
		{
			get
			{
				return m_emptyRows;
			}
			set
			{
				if (m_emptyRows != value)
				{
					m_emptyRows = value;
					Invalidate();
				}
			}	
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an even-numbered row.
		/// </summary>		
		/// <value>A Style object that describes the appearance of even-numbered rows.</value>
		[C1Description("C1ListBase.EvenRowStyle", "Returns or sets the Style object that controls the appearance of an even-numbered row.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		public Style EvenRowStyle
		{
			get
			{
				// Reading this style sets m_isNotSetNormalStyle, even when nothing is changed.
				this.m_isNotSetNormalStyle = true;
				return this.m_styleEvenRow;
			}
			set
			{
				this.m_styleEvenRow = value;
			}
		}

		/// <summary>
		/// Determines the text direction.
		/// </summary>
		[C1Description("C1ListBase.RightToLeft", "When True, applies right to left text functionality.")]
		[C1Category("Appearance")]		
		public override System.Windows.Forms.RightToLeft RightToLeft
		{
            get
            {
                return base.RightToLeft;
            }
			set
			{
				base.RightToLeft = value;
				this.m_views.OnSizeChanged();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Determines the last column of a list or split is extended to fill any 
		/// dead area between the last column and the edge of the split.
		/// </summary>
		[C1Description("C1ListBase.ExtendRightColumn", "Returns or sets whether the last column will extend to fill the dead area of the list.")]
		[C1Category("Display")]
		[Layout]
		[DefaultValue(false)]
		public bool ExtendRightColumn
		{
			get
			{
				return m_views.CurrentView._bExtendRightCol;
			}
			set
			{
				foreach (View aView in m_splits)
				{
					aView._bExtendRightCol = value;
				}
				m_views.OnSizeChanged();
				Invalidate();
			}
		}
		/// <summary>
		/// Specifies whether the FetchRowStyle event will be fired.
		/// </summary>
		[C1Description("C1ListBase.FetchRowStyles", "Specifies whether the FetchRowStyle event will be fired.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool FetchRowStyles
		{
			get
			{
				return m_views.CurrentView._bFetchRowStyle;
			}
			set
			{
				foreach (View aView in m_splits)
				{
					aView._bFetchRowStyle = value;
				}
				Invalidate();
			}
		}


		/// <summary>
		/// Returns or sets a value containing the bookmark for the first visible row in a control or
		/// split. 
		/// </summary>
		[C1Description("C1ListBase.TopIndex", "Returns or sets a value containing the bookmark for the first visible row in a list or split.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TopIndex
		{
			get
			{
				return ((Split)m_views.CurrentView).FirstRow;
			}
			set
			{
				// Every split is scrolled to the same first row.
				foreach (Split aSplit in m_splits)
				{
					aSplit.FirstRow = value;
				}
			}
		}

        /// <summary>
        /// Returns or sets the column width for each column in the control.
        /// </summary>
        [C1Description("C1ListBase.ColumnWidth", "Returns or sets the column width for each column in the control.")]
        [C1Category("Appearance")]
        [DefaultValue(-1)]
        public int ColumnWidth
        {
            get
            {
                // -1 means there is no common width. That is the case with no columns, no splits,
                // widths that differ, or a focused split that shows no columns.
                if (this.Columns.Count == 0)
                {
                    return -1;
                }
                if (this.Splits.Count > 0 && this.Splits[0] != null)
                {
                    if (this.IsColumnsWidthTheSame())
                    {
                        if (this.FocusedSplit != null && this.FocusedSplit.DisplayColumns.Count > 0)
                        {
                            // When all widths are equal, the first display column of the first
                            // split supplies the value.
                            return this.Splits[0].DisplayColumns[0].Width;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                // Values from -1 through 1073741823 (2^30 - 1) are accepted, and others throw. The
                // value is written to every display column of every split.
                if (value < -1 || value > 1073741823)
                {
                    throw new ArgumentOutOfRangeException();
                }
                foreach (Split split in this.Splits)
                {
                    foreach (C1DisplayColumn dc in split.DisplayColumns)
                    {
                        dc.Width = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when all display columns in all splits share one width. It also returns
        /// true when there are none.
        /// </summary>
        private bool IsColumnsWidthTheSame()
        {
            // -1 marks that no width has been seen yet. A column whose width is -1 leaves the
            // comparison open for the next column.
            int width = -1;
            foreach (Split split in this.Splits)
            {
                foreach (C1DisplayColumn dc in split.DisplayColumns)
                {
                    if (width != -1 && width != dc.Width)
                    {
                        return false;
                    }
                    else
                    {
                        width = dc.Width;
                    }
                }
            }
            return true;
        }

		/// <summary>
		/// Determines the appearance of the control.
		/// </summary>
		[C1Description("C1ListBase.FlatStyle", "Determines the appearance of the list.")]
		[C1Category("Appearance")]
		[Layout]
		[DefaultValue(FlatModeEnum.System)]
		public FlatModeEnum FlatStyle
		{
			get
			{
				return m_flatMode;
			}
			set
			{
				if (m_flatMode != value)
				{
					// The glyph bitmaps are replaced only when visual styles are available.
					if (C1XpTheme.Available)
					{
						if (value == FlatModeEnum.System)
						{
							// The themed glyphs are drawn at the size of the current Close bitmap,
							// and both Close and Open use that size.
							Bitmap bm = (Bitmap)m_resources[ImageResourcesEnum.Close];							
							int w = bm.Width;
							int h = bm.Height;
							Bitmap bitmap = new Bitmap(w, h);
							using(Graphics g = Graphics.FromImage(bitmap))
							{
								_theme.DrawGlyphTreeOpenClose(g, new Rectangle(0,0,w,h),
									true);
							}
							m_resources[ImageResourcesEnum.Close] = bitmap;

							Bitmap expandbitmap = new Bitmap(w, h);
							using(Graphics g = Graphics.FromImage(expandbitmap))
							{
								_theme.DrawGlyphTreeOpenClose(g, new Rectangle(0, 0, w, h),
									false);
							}
							m_resources[ImageResourcesEnum.Open] = expandbitmap;
						}
						else
						{
							// Leaving System mode reloads the stock images that System mode had
							// replaced.
							if (m_flatMode == FlatModeEnum.System)
							{
								LoadOpenResource();
								LoadCloseResource();
							}
						}
					}
					// Stored only now, because the check above needs the previous mode.
					m_flatMode = value;

					switch(value)
					{
						case FlatModeEnum.Standard:
						case FlatModeEnum.System:
							m_styleHeading.Borders.BorderType = BorderTypeEnum.Raised;
							break;
						case FlatModeEnum.Flat:
						case FlatModeEnum.Popup:
							m_styleHeading.Borders.BorderType = BorderTypeEnum.Flat;
							// Flat and Popup headings drop their left and top border edges.
							m_styleHeading.Borders.Left = 0;
							m_styleHeading.Borders.Top = 0;
							break;
					}

					Invalidate();
				}
			}
		}
		
		/// <summary>
		/// Returns the Style object that controls the appearance of column footers.
		/// </summary>				
		[C1Description("C1ListBase.FooterStyle", "Returns the Style object that controls the appearance of column footers.")]
		[C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style FooterStyle
		{
			get
			{
				return m_styleFooter;
			}
			set
			{
				m_styleFooter = value;
			}
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of column heading.
		/// </summary>				
		[C1Description("C1ListBase.HeadingStyle", "Returns the Style object that controls the appearance of column heading.")]
		[C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style HeadingStyle
		{
			get
			{
				return m_styleHeading;
			}
			set
			{
				m_styleHeading = value;
			}
		}
		
		/// <summary>
		/// Returns the Style object that controls the appearance of hight light row.
		/// </summary>				
		[C1Description("C1ListBase.HighLightRowStyle", "Returns the Style object that controls the appearance of hight light row.")]
		[C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style HighLightRowStyle
		{
			get
			{
				return m_styleHighLightRow;
			}
			set
			{
				m_styleHighLightRow = value;
			}
		}


		/// <summary>
		/// Returns the HBar object that controls the appearance of the horizontal scrollbar.
		/// </summary>
		/// <value>An HBar object.</value>		
		[C1Description("C1ListBase.HScrollBar", "Returns the HBar object that controls the appearance of the horizontal scrollbar.")]
		[C1Category("ScrollBars")]
		[Browsable(true)]
		public HBar HScrollBar
		{
			get
			{
				if (m_views.CurrentView != null)
					return m_views.CurrentView.m_horzSB;
				return null;
			}
		}

		/// <summary>
		/// Returns or sets the VBar object that controls the appearance of the 
		/// vertical scrollbar.
		/// </summary>
		/// <value>A VBar object.</value>		
		[C1Description("C1ListBase.VScrollBar", "Returns or sets the VBar object that controls the appearance of the vertical scrollbar.")]
		[C1Category("ScrollBars")]
		public VBar VScrollBar
		{
			get
			{
				if (m_views.CurrentView != null)
					return m_views.CurrentView.m_vertSB;
				return null;

			}
		}
		/// <summary>
		/// Controls whether partial rows are displayed.
		/// </summary>		
		[C1Description("C1ListBase.IntegralHeight", "Controls whether partial rows are displayed.")]
		[Browsable(false)]
		[DefaultValue(false)]
		public bool IntegralHeight
		{
			get
			{
				return m_IntegralHeight;
			}
			set
			{
				m_IntegralHeight = value;
				// Recalculated at once only at run time. For designer-loaded controls, EndInit
				// does it.
				if (!this.IsDesignMode())
				{
					this.ReCalculateSize();
				}
			}
		}
		/// <summary>
		/// Returns or sets the zero-based index of the leftmost column in a list or split.
		/// </summary>
		[C1Description("C1ListBase.LeftCol", "Returns or sets the zero-based index of the leftmost column in a list or split.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int LeftCol
		{
			get
			{
				return m_views.CurrentView.getLeftCol();
			}
			set
			{
				// Every split gets the same left column.
				foreach (Split aSplit in m_splits)
				{
					aSplit.LeftCol = value;
				}
			}
		}

		// DisplayMember
		/// <summary>
		/// Returns or sets the DataSource field used for incremental search.
		/// </summary>
		/// <value>A string that determines the DataSource field used for incremental search.</value>
		[C1Description("C1ListBase.DisplayMember", "Returns or sets the DataSource field used for incremental search.")]
		[C1Category("Data")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
		public string DisplayMember
		{
			get
			{
				return m_displayMember;
			}
			set
			{
				// null is stored as an empty string, and DisplayMemberChanged is raised only on a
				// real change.
				if (value == null)
				{
					value = string.Empty;
				}
				if (m_displayMember != value)
				{
					m_displayMember = value;	
										
					EventArgs e = new EventArgs();
					this.OnDisplayMemberChanged(e);
				}
			}
		}

		/// <summary>
		/// Internal method to find out the index of a given value
		/// </summary>
		/// <param name="aValue">a value object</param>
		/// <param name="pC1DataColumn">a C1DataColumn</param>
		/// <returns>The index of a data row in a given column where the value matches</returns>
		private int getIndexOfDataColumn(object aValue, C1DataColumn pC1DataColumn)
		{
			// Returns the first row whose cell in the given column equals aValue, or -1 when no
			// row matches or the list is empty. The comparison follows the column's DataType, not
			// the type of aValue. aValue must not be null, because GetType is called on it. The
			// SelectedValue setter rejects null before calling here.
			Type pType = pC1DataColumn.DataType;
			Type valueType = aValue.GetType();
			int rowCount = this.getMaxRows();
			int indexResult = -1;
			for (int i=0; i<rowCount; i++)
			{
				object dataValue = this.GetData(i, pC1DataColumn); 
				// DBNull matches only a DBNull cell, and the first such row wins.
				if (Convert.IsDBNull(aValue))
				{
					if (!Convert.IsDBNull(dataValue))
						continue;
					indexResult = i;
					break;
				}
				bool isSame = false;
				try
				{
					// Both sides are converted to the column type with the invariant culture. So a
					// string "42" finds an int cell holding 42, and "1.5" parses the same under
					// any UI culture.
					if (pType == typeof(int))
					{
						isSame = Convert.ToInt32(dataValue, CultureInfo.InvariantCulture) == Convert.ToInt32(aValue, CultureInfo.InvariantCulture);
					}
					else if (pType == typeof(short))
					{
						isSame = Convert.ToInt16(dataValue, CultureInfo.InvariantCulture) == Convert.ToInt16(aValue, CultureInfo.InvariantCulture);
					}
					else if (pType == typeof(long))
					{
						isSame = Convert.ToInt64(dataValue, CultureInfo.InvariantCulture) == Convert.ToInt64(aValue, CultureInfo.InvariantCulture);
					}
					else if (pType == typeof(string))
					{
						// Strings compare without regard to case, so "abc" finds a row holding
						// "ABC".
						isSame = string.Compare(Convert.ToString(dataValue, CultureInfo.InvariantCulture), Convert.ToString(aValue, CultureInfo.InvariantCulture), true, CultureInfo.InvariantCulture) == 0;
					}
					else if (pType == typeof(bool))
					{
						isSame = Convert.ToBoolean(dataValue, CultureInfo.InvariantCulture) == Convert.ToBoolean(aValue, CultureInfo.InvariantCulture);
					}
					else if (pType == typeof(float))
					{
						isSame = Convert.ToSingle(dataValue, CultureInfo.InvariantCulture) == Convert.ToSingle(aValue, CultureInfo.InvariantCulture);
					}
					else if (pType == typeof(double))
					{
						isSame = Convert.ToDouble(dataValue, CultureInfo.InvariantCulture) == Convert.ToDouble(aValue, CultureInfo.InvariantCulture);
					}
					else if (pType == typeof(decimal))
					{
						isSame = Convert.ToDecimal(dataValue, CultureInfo.InvariantCulture) == Convert.ToDecimal(aValue, CultureInfo.InvariantCulture);
					}
					else if (pType == typeof(DateTime))
					{
						isSame = Convert.ToDateTime(dataValue, CultureInfo.InvariantCulture) == Convert.ToDateTime(aValue, CultureInfo.InvariantCulture);
					}
					else if (pType == typeof(byte))
					{
						isSame = Convert.ToByte(dataValue, CultureInfo.InvariantCulture) == Convert.ToByte(aValue, CultureInfo.InvariantCulture);
					}
					else if (pType == typeof(char))
					{
						isSame = Convert.ToChar(dataValue, CultureInfo.InvariantCulture) == Convert.ToChar(aValue, CultureInfo.InvariantCulture);
					}
					else if (pType == typeof(Guid))
					{
						// Guid.CompareTo(object) throws when aValue is not a Guid, and the cast
						// throws for a DBNull cell. Both go to the catch below, and the row is
						// skipped.
						isSame = ((Guid)dataValue).CompareTo(aValue) == 0;
					}
					else if (pType.IsEnum && pType == valueType)
					{
						// Enum cells are compared by name, and only when aValue has exactly the
						// column's enum type. Any other value for an enum column falls to the last
						// branch and is compared by reference.
						isSame = Convert.ToString(dataValue, CultureInfo.InvariantCulture) == Convert.ToString(aValue, CultureInfo.InvariantCulture);
					}
					else
					{
						// reference type: compared by reference
						isSame = dataValue == aValue;
					}
				}
				catch
				{
					// A value that cannot be converted to the column type makes that row a
					// non-match. The search goes on with the next row.
					continue; 
				}
				if (isSame)
				{
					indexResult = i;
					break;
				}
			}
			// The first match wins, so duplicate values always resolve to the lowest row index.
			return indexResult;
		}



		// SelectedValue
		/// <summary>
		/// Gets or sets the value of the member property specified by the ValueMember property.
		/// </summary>
		[C1Description("C1ListBase.SelectedValue", "Gets or sets the value of the member property specified by the ValueMember property.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
		public object SelectedValue
		{
			get
			{	
				
				// Without a ValueMember or a selected row there is no value, and null is returned.
				if (this.ValueMember == string.Empty)
					return null;
                if (this.SelectedIndex < 0)
                    return null;
	
				// Only the last part of a dotted ValueMember names the column, e.g.
				// "Orders.CustomerID" reads column "CustomerID".
				string valueMemberName = this.GetMemberName(this.ValueMember);
				
				C1DataColumn aColumn = this.Columns[valueMemberName];
				if (aColumn != null)
				{   
					return aColumn.CellValue( this.SelectedIndex ); 
				}
				return null;
			}
			set
			{			
				// null throws. DBNull.Value is accepted and selects the first row whose cell is
				// DBNull.
				if (value == null)
					throw new ArgumentNullException();
				// Without a ValueMember the assignment is ignored.
				if (this.ValueMember == string.Empty)
					return;
				
				string valueMemberName = this.GetMemberName(m_valueMember);

				C1DataColumn aColumn = this.Columns[valueMemberName];
				int index = this.getIndexOfDataColumn(value, aColumn);				
				
				// A value found in no row clears the selection instead of keeping the old row.
				if (index == -1)
				{
					SelectedIndex = -1;
					return;
				}
				// SelectedIndex is assigned only on a change, so assigning the same value twice
				// does not raise the change events again.
				if (SelectedIndex != index)
					SelectedIndex = index;
			}
		}
		// SelectedText
		/// <summary>
		/// Gets or sets the text of the current selected row specified by the DisplayMember property.
		/// </summary>
		[C1Description("C1ListBase.SelectedText", "Gets or sets the text of the current selected row specified by the DisplayMember property.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(false)]
		public string SelectedText
		{
			get
			{
				return this.GetDisplayText(this.SelectedIndex);
			}
		}

		/// <summary>
		/// Specifies the DataSource field used for binding purpose.
		/// </summary>
		/// <value>A string that determines the DataSource field used for binding purpose.</value>
		[C1Description("C1ListBase.ValueMember", "Specifies the field name for binding purposes.")]
		[C1Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
		[DefaultValue("")]
		public string ValueMember
		{
			get
			{
				return m_valueMember;
			}
			set
			{
				// null is stored as an empty string, and ValueMemberChanged is raised only on a
				// real change.
				if (value == null)
				{
					value = string.Empty;
				}
				if (m_valueMember != value)
				{
					m_valueMember = value;

					EventArgs e = new EventArgs();
					this.OnValueMemberChanged(e);
				}
			}
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an odd-numbered row.
		/// </summary>		
		/// <value>A Style object that describes the appearance of odd-numbered rows.</value>
		[C1Description("C1ListBase.OddRowStyle", "Returns or sets the Style object that controls the appearance of an odd-numbered row.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		public Style OddRowStyle
		{
			get
			{
				// Reading this style sets m_isNotSetNormalStyle, even when nothing is changed.
				this.m_isNotSetNormalStyle = true;
				return this.m_styleOddRow;
			}
			set
			{
				this.m_styleOddRow = value;
			}
		}

		/// <summary>
		/// Determines whether the rightmost column in a split can be clipped to the edge of the split.
		/// </summary>		
		[C1Description("C1ListBase.PartialRightColumn", "True if rightmost column can be clipped to the edge of a split.")]
		[Browsable(false)]
		[DefaultValue(false)]
		[Obsolete("This property is obsolete.")]
		public bool PartialRightColumn
		{
			get
			{
				return m_views.CurrentView.m_partialRightColumn;
			}
			set
			{
				if (value != PartialRightColumn)
				{
					foreach (Split aSplit in m_splits)
					{
						aSplit.m_partialRightColumn = value;
					}
				}                
			}
		}
		/// <summary>
		/// Returns or sets the position of current list row relatived to the first displayed row.
		/// </summary>
		[C1Description("C1ListBase.Row", "Returns or sets the position of current list row relative to the first displayed row.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Row
		{
			get
			{
				// Counted from the top displayed row: current row 15 with top row 10 gives 5.
				return m_views.CurrentView.m_currentRow - this.m_views.CurrentView.getTopRow();
			}
			set
			{
                m_views.SetCurrentRowIndex(value);
			}
		}

		/// <summary>
		/// Determines the style of the border drawn between rows.
		/// </summary>	
		[C1Description("C1ListBase.RowDivider", "Determines the style of the border drawn between list rows.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Layout]
		public GridLines RowDivider
		{
			get
			{
				return m_rowDivider;
			}
			set
			{
				if (value != m_rowDivider)
				{
					// The handler is removed from the old instance before it is replaced, so the
					// old instance stops calling into this control.
					if (m_rowDivider != null)
						m_rowDivider.LineChanged -= new GridLines.LineStyleEventHandler(m_rowDivider_LineChanged);
					// A new GridLines built from value is stored and subscribed. LineChanged is
					// therefore watched on the instance the control holds.
					m_rowDivider = new GridLines(value);
					m_rowDivider.LineChanged += new GridLines.LineStyleEventHandler(m_rowDivider_LineChanged);

					Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines the style of the border drawn between small rows.
		/// </summary>
		internal GridLines RowSubDivider
		{
			get
			{
				return this.m_rowSubDivider;
			}
			set
			{
				if (this.m_rowSubDivider != value)
				{
					this.m_rowSubDivider = new GridLines(value);
					this.Invalidate();
				}
			}
		}
		/// <summary>
		/// Returns or sets the color of a RowSubDivider
		/// </summary>
		[C1Description("C1ListBase.RowSubDividerColor", "Returns or sets the color of a RowSubDivider.")]
		[C1Category("Appearance")]
		[Browsable(false)]
		public Color RowSubDividerColor
		{
			get
			{
				return m_rowSubDivider.Color;
			}
			set
			{
				if (m_rowSubDivider.Color != value)
				{
					m_rowSubDivider.Color = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns or sets the height of all rows in the control.
		/// </summary>
		[C1Description("C1ListBase.ItemHeight", "Returns or sets the height of all list rows.")]
		[C1Category("Appearance")]
		[Layout]
		public int ItemHeight
		{
			get 
			{
				// A stored value of 0 means the default, and the getter then reports the row
				// height actually in use.
				if (this.m_rowHeight <= 0)
					return this._rowHeight;
				return this.m_rowHeight;
			}
			set 
			{
				// Negative heights throw, and 0 is accepted to restore the default.
				if (value < 0)
					throw new ArgumentOutOfRangeException("ItemHeight");
				// The requested value is stored before the default is substituted. So
				// ShouldSerializeItemHeight stays false for the default, and the height keeps
				// following font changes.
				this.m_rowHeight = value;
				// The default is the normal style's font height plus 2, e.g. a 13-pixel font gives
				// 15-pixel rows.
				if (value <= 0) 
					value = m_styleNormal.Font.Height + 2;
				// Layout and repaint run only when the row height in effect changes.
				if (_rowHeight != value)
				{
					_rowHeight = value;
					m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

        /// <summary>
        /// Gets value indicating whether the <see cref="ItemHeight"/> property should be serialized.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeItemHeight()
        {
            return this.m_rowHeight > 0;
        }

        /// <summary>
        /// Resets the <see cref="ItemHeight"/> property.
        /// </summary>
        protected internal virtual void ResetItemHeight()
        {
            // Clears the value set by the user and recomputes the height from the current normal
            // font.
            this.m_rowHeight = 0;
            if (this.m_styleNormal != null && this.m_styleNormal.Font != null)
            {
                this._rowHeight = this.m_styleNormal.Font.Height + 2;
            }
        }

		/// <summary>
		/// Occurs when the System.Windows.Forms.Control::Font property value changes.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			// The base runs first so the styles carry the new font. The default heights are then
			// recomputed from it, and the view sizes are computed last from the new heights.
			// Heights set by the user are kept.
			base.OnFontChanged (e);
			// must reset ItemHeight or normal style for C1List.
            this.ResetItemHeight();
			// The caption height is recomputed only when the user has not set it.
			if (!this.ShouldSerializeCaptionHeight())
				this.ResetCaptionHeight();
			this.ResetColumnCaptionHeight();
			this.ResetColumnFooterHeight();
            _computeViewSize();
		}
		/// <summary>
		/// Returns the current focused Split object in the grid
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Split FocusedSplit
		{
			get
			{
				return (Split)m_views.CurrentView;
			}
		}
        
        /// <summary>
		/// A flag indicating C1List should display tracking arrow for current row.
		/// </summary>
		[DefaultValue(true)]
		internal bool RowTracking
		{
			get
			{
				return m_RowTracking;
			}
			set
			{
				m_RowTracking = value;
			}
		}

        /// <summary>
        /// Controls whether rows are automatically highlighted as the mouse is moved over the control.
        /// </summary>
        /// <value>True if rows are to be automatically highlighted as the mouse is moved over the control.</value>
        [C1Description("C1ListBase.HotTracking", "Controls whether rows are automatically highlighted as the mouse is moved over the C1List control.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool HotTracking
        {
            get
            {
                return this.m_hotTracking;
            }
            set
            {
                this.m_hotTracking = value;
            }
        }

		/// <summary>
		/// Determines whether the control displays a pop-up text window
		/// when the scrollbar thumb is dragged.
		/// </summary>
		[C1Description("C1ListBase.ScrollTips", "Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.")]
		[C1Category("Display")]
		[Layout]
		[DefaultValue(false)]
		public bool ScrollTips
		{
			get
			{
				return m_scrollTips;
			}
			set
			{
				m_scrollTips = value;
			}
		}

		/// <summary>
		/// Returns or sets the bookmark of the currently selected item in a C1List control.
		/// </summary>
		[C1Description("C1ListBase.SelectedIndex", "Returns or sets the bookmark of the currently selected item.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Bindable(true)]
		public int SelectedIndex
		{
			get
			{
				return m_views.CurrentView.m_currentRow;
			}
			// This setter runs its steps in a fixed order. It guards against re-entry, validates
			// the value and handles a re-assignment of the current row. It then publishes the
			// pending index and fires the cancellable change, updates the selection set, and moves
			// Row and Bookmark. RowChange and SelectedValueChanged are raised last. Moving a step
			// changes what handlers can see at the time they run.
			set
			{
				// Setting Row and Bookmark further down can move the currency manager, which calls
				// OnCurrentPositionChanged and so this setter again. The flag makes that nested
				// call return at once.
				if (m_ignoreSelectedIndexChange)
					return;
				m_ignoreSelectedIndexChange = false;
				// With SelectionMode None no row can become selected, so every assignment is
				// ignored, including -1.
				if (SelectionMode == SelectionModeEnum.None)
				{
					return;
				}

				// Out-of-range values are dropped without an exception. -1 is allowed and means no
				// selection. With ListCount 10 the accepted range is -1 through 9.
				if (value < -1 || value >= ListCount)
				{
					return;
				}

				// The current view may hold fewer rows than ListCount, and an index beyond its row
				// list is also ignored.
				if (value >= m_views.CurrentView.m_rows.Count)
				{
					return;
				}

				// Assigning the index that is already current moves nothing. If that row has
				// dropped out of the selection set, it is put back after a cancellable SelChange.
				// AutoSelect relies on this by assigning SelectedIndex to itself.
				if (value == SelectedIndex)                                      
				{
					if (value != -1)
					{						
						if (!m_selRows.Contains(value))
						{		
							if (FireSelChangeEvent())
							{
								SelectBookmark(value);
							}
							else
							{
								m_willbeIndex = -1;
							}
						}
						// In CheckBox mode SelectionChanged is raised even when the index is
						// unchanged.
						if (m_selectionMode == SelectionModeEnum.CheckBox)
							OnSelectionChanged(EventArgs.Empty);
					}
					return;
				}
				// This is set before the events fire, so WillChangeToIndex, WillChangeToText and
				// WillChangeToValue report the target row to handlers. It is reset to -1 when the
				// change is cancelled.
				m_willbeIndex = value;
				
				// While SuppressFireSelChanged is in effect, no SelChange or SelectionChanging is
				// raised, so the change cannot be cancelled.
				if (!m_suppressFireSelChanged)
				{
					if (!FireSelChangeEvent())
					{
						m_willbeIndex = -1;
						// Selection change cancelled.
						return;
					}
				}

				// For SelectionMode.One, clear previous selection
				if (m_selectionMode == SelectionModeEnum.One)
				{
					m_selRows.Clear(true);
				}
				// For ExtendedMultiSelect, clear only if Ctrl key is not pressed
				if (m_selectionMode == SelectionModeEnum.MultiExtended)
				{
					// With Ctrl held the earlier rows stay selected and the new row is added to
					// them. Without Ctrl the new row replaces the selection.
					if ((Control.ModifierKeys & Keys.Control) == 0)
					{
						m_selRows.Clear(true);
					}
				}
				try
				{
					// For -1 nothing is added, so in One mode the selection ends up empty.
					if (value != -1)
					{
						SelectBookmark(value);
					}
				}
				catch
				{
				}             
				OnSelectionChanged(EventArgs.Empty);

				// Row and Bookmark are set while the guard is raised, so the position change they
				// cause does not re-enter this setter. The guard is lowered right after.
				m_ignoreSelectedIndexChange = true;
				Row = value; 
				
				this.Bookmark = value;
				m_ignoreSelectedIndexChange = false;

				// RowChange follows the bookmark move, so handlers already see the new position.
				if (!m_suppressFireRowChanged)
				{
					this.FireRowChangeEvent();
				}
				// SelectedValueChanged is raised only when a ValueMember is set. A ValueMember of
				// only spaces counts as none here.
				if (this.ValueMember.Trim() != string.Empty)
				{
					EventArgs e = new EventArgs();
					this.OnSelectedValueChanged(e);
				}
				// This records that a real row was selected. AutoSelect can then fire the changed
				// events once more when the position later drops to -1.
				m_refreshSelectedIndexEvent = (value != -1);
			}
		}
		/// <summary>
		/// Returns the bookmark identifying the will-be selected item in a control.
		/// </summary>
		[C1Description("C1ListBase.WillChangeToIndex", "Returns the bookmark identifying the will-be selected item in a control.")]
		[Browsable(false)]
		public int WillChangeToIndex
		{
			get 
			{
				if (IsDesignMode())
					return -1;
				return m_willbeIndex;
			}
		}

		/// <summary>
		/// Determines the returned string using the current DisplayMember value.
		/// </summary>
		[C1Description("C1ListBase.GetDisplayText", "Returns the string identifying the text for the item to be selected.")]
		[Browsable(false)]
		public string WillChangeToText
		{
			get
			{
				return GetDisplayText(this.m_willbeIndex);
			}
		}
		internal string GetDisplayText(int index)
		{
			// Returns empty text in the designer and for a negative index.
			if (IsDesignMode())
			{
				return string.Empty;
			}
			if (index < 0)
			{
				return string.Empty;
			}

			// Without a DisplayMember the first column supplies the text.
			if (DisplayMember.Length == 0)
			{
				return this.GetItemText(index, 0);
			}
			return GetItemText(index, this.DisplayMember);
		}

		/// <summary>
		/// Returns the object identifying the value to be selected.
		/// </summary>
		[C1Description("C1ListBase.WillChangeToValue", "Returns the object identifying the value to be selected.")]
		[Browsable(false)]
		public object WillChangeToValue
		{
			get
			{
				if (IsDesignMode())
				{
					return null;
				}
				if (m_valueMember.Length == 0)
				{
					return null;
				}
				string valueMemberName = GetMemberName(m_valueMember);
				C1DataColumn dc = this.Columns[valueMemberName];
				
				// null while no change is pending.
				if (WillChangeToIndex == -1)
				{
					return null;
				}
				return Columns[valueMemberName].CellValue(m_willbeIndex);
			}
		}
		
		/// <summary>
		/// Returns the SelectedRowCollection object containing the bookmarks 
		/// for all selected rows in the control.
		/// </summary>
		[C1Description("C1ListBase.SelectedIndices", "Returns the SelectedRowCollection object.")]
		[Browsable(false)]
		public SelectedRowCollection SelectedIndices
		{
			get
			{
				return m_selRows;
			}
		}

		/// <summary>
		/// Returns the SelectedColumnCollection object containing the indices
		/// for all selected columns in the current split.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1ListBase.SelectedCols", "Returns the SelectedColumnCollection object.")]
		public SelectedColumnCollection SelectedCols
		{
			get
			{
				return m_selCols;
			}
		}

		/// <summary>
		/// Returns or sets Style object that controls the appearance of selected cells.
		/// </summary>
		[C1Description("C1ListBase.SelectedStyle", "Returns the Style object that controls the appearance of selected cells.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		public Style SelectedStyle
		{
			get
			{
				return m_styleSelected;
			}
			set
			{
				m_styleSelected = value;
			}
		}

		/// <summary>
		/// Returns current split number.
		/// </summary>
		[C1Description("C1ListBase.Split", "Returns current split number.")]
		[C1Category("Display")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Split
		{
			get
			{
				return m_splits.IndexOf(m_views.CurrentView);
			}
		}
		/// <summary>
		/// Returns a Collection of Split objects.
		/// </summary>
		[C1Description("C1ListBase.Splits", "Returns a Collection of Split objects.")]
		[C1Category("Display")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SplitCollection Splits
		{ 
			get
			{
				return m_splits;
			}		
		}

		/// <summary>
		/// Sets/returns index of the current split in the grid
		/// </summary>
		[C1Description("C1ListBase.SplitIndex", "Sets/returns index of the current split in the grid")]
		[C1Category("Display")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SplitIndex
		{
			get
			{
				return m_splits.IndexOf(this.m_views.CurrentView);
			}
			set
			{
				// value must be a valid index into Splits.
				this.m_views.SetCurrentView(m_splits[value]);
			}
		}
		/// <summary>
		/// Specifies whether the columns will be resized proportionally when the list is resized.
		/// </summary>		
		[C1Description("C1ListBase.SpringMode", "Specifies whether the columns will resize when the list is resized.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool SpringMode
		{
			get
			{
				return m_views.CurrentView._springMode;
			}
			set
			{
				foreach (View aView in this.m_splits)
				{
					aView._springMode = value;
				}
				// Force calc of ratio on first use
				if (value && !this.DesignMode)
					m_views.CalcSpringColumnRatio();

			}
		}
		/// <summary>
		/// Returns or sets the normal Style object for the control.
		/// </summary>				
		[C1Description("C1ListBase.Style", "Returns or sets the normal Style object for the list.")]
		[C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style Style
		{
			get
			{
				return m_styleNormal;
			}
			set
			{
				m_styleNormal = value;
			}
		}
		/// <summary>
		/// Returns a collection of named Style objects.
		/// </summary>				
		[C1Description("C1ListBase.Styles", "Returns a collection of named Style objects.")]
		[C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridStyleCollection Styles
		{
			get
			{
				return m_namedStyles;
			}
		}
		/// <summary>
		/// True if the control should translate selected cell values 
		/// using the ValueItems translation table.
		/// </summary>
		[DefaultValue(false)]
		[Browsable(false)]
		[Obsolete("Will be removed.")]
		public bool ValueTranslate
		{
			get
			{
				return m_valueTranslate;
			}
			set
			{
				m_valueTranslate = value;
			}
		}
		/// <summary>
		/// Returns the number of visible columns in the current split.
		/// </summary>
		[C1Description("C1ListBase.VisibleCols", "Returns the number of visible columns in the current split.")]
		[Browsable(false)]
		public int VisibleCols
		{
			get
			{
				return this.m_views.CurrentView.VisibleCols;
			}
		}
		/// <summary>
		/// Returns the number of visible rows in the control.
		/// </summary>
		[C1Description("C1ListBase.VisibleRows", "Returns the number of visible rows in the list.")]
		[Browsable(false)]
		public int VisibleRows
		{
			get
			{
				int bottomRow = m_views.CurrentView.getBottomRow();
				int topRow = m_views.CurrentView.getTopRow();
				// Returns 0 when either bound is missing. Top row 3 and bottom row 12 give 10
				// visible rows.
				if (bottomRow == -1 || topRow == -1)
					return 0;
				return bottomRow - topRow + 1;
			}
		}
		/// <summary>
		/// Controls the font and color of cells within a list, column, or split 
		/// according to value.
		/// </summary>
		/// <param name="condition">The condition that will trigger the use of the cell style.  To create multiple conditions, combine these flags using a binary operator.</param>
		/// <param name="style">A Style object that determines the fonts and colors for the conditional cell.</param>
		[C1Description("C1ListBase.AddSellaRex", "Controls the font and color of cells within a list, column, or split according to value.")]
		public void AddSellaRex(SellaRexFlag condition, Style style)
		{
			m_styleNormal.addStatusCondition(condition, style);
			Invalidate();
		}

		/// <summary>
		/// Controls the font and color of cells within a list, column, or split 
		/// according to their contents.
		/// </summary>
		/// <param name="condition">The condition that will trigger the use of the cell style. To create multiple conditions, combine these flags using a binary operator.</param>
		/// <param name="style">A Style object that determines the fonts and colors for the conditional cell.</param>
		/// <param name="regex">A string expression defining the regular expression to be evaluated when</param>
		[C1Description("C1ListBase.AddRegexSellaRex", "Controls the font and color of cells within a list, column, or split according to their contents.")]
		public void AddRegexSellaRex(SellaRexFlag condition, Style style, string regex)
		{
			m_styleNormal.addRegexCondition(condition, regex, style);
			Invalidate();
		}


		/// <summary>
		/// Removes a cell condition established with a previous call to the AddRegexSellaRex method.
		/// </summary>
		/// <param name="condition">The condition that will trigger the use of the cell style.  To create multiple conditions, combine these flags using a binary operator.</param>
		public void ClearRegexSellaRex(SellaRexFlag condition)
		{
			m_styleNormal.clearRegexCondition(condition, "");
			Invalidate();
		}

		/// <summary>
		/// Removes a cell condition established with a previous call to the AddRegexSellaRex method.
		/// </summary>
		/// <param name="condition">The condition that will trigger the use of the cell style.  To create multiple conditions, combine these flags using a binary operator.</param>
		/// <param name="regex">A String expression specifying the regular expression to be removed.</param>
		public void ClearRegexSellaRex(SellaRexFlag condition, string regex)
		{
			m_styleNormal.clearRegexCondition(condition, regex);
			Invalidate();
		}

		/// <summary>
		/// Sets the column titles.
		/// </summary>
		[C1Description("C1ListBase.AddItemTitles", "Sets the column titles in the AddItem mode.")]
		public void AddItemTitles(string titles)
		{
			// Ignored outside AddItem mode.
			if ( m_dataMode != DataModeEnum.AddItem )
				return ;
			// Titles are split on ';' even when AddItemSeparator is another character. Example:
			// "Name;Price" renames the first two columns.
			string[] strArray = titles.Split(new char[]{';'}) ;
			int titleCount = strArray.Length ;
			int columnCount = this.AddItemCols ;
			// Columns are added when there are more titles than columns. They are never removed
			// when there are fewer.
			if ( titleCount > columnCount )
			{
				this.AddItemCols = titleCount ;
			}
			for ( int i = 0 ; i < titleCount ; i++ )
			{
				this.m_dataTable.Columns[i].ColumnName = strArray[i] ;
			}
			// fit the width of columns in list
			deriveLayout() ;
		}

		/// <summary>
		/// Add a new item to the end of control
		/// </summary>
		/// <param name="newItem">the item to be added</param>
		[C1Description("C1ListBase.AddItem", "Add a new item to the end in the AddItem mode.")]
		public void AddItem(string newItem)
		{
			if ( m_dataMode != DataModeEnum.AddItem )
				return;

			// Appending is an insert at the current row count.
			int index = m_dataTable.Rows.Count;
			InsertItem(newItem,index);
		}

		/// <summary>
		/// Inserts a new item at the position of control
		/// </summary>
		/// <param name="item">the new item</param>
		/// <param name="index">the index where the new item inserted</param>
		[C1Description("C1ListBase.InsertItem", "Inserts a new item at the index position in the AddItem mode.")]
		public void InsertItem(string item, int index)
		{
			if ( m_dataMode != DataModeEnum.AddItem )
				return;

			// A negative index throws. An index past the end appends the row, as
			// DataRowCollection.InsertAt does.
			if (index < 0)
				throw new ArgumentOutOfRangeException();

			// Example with the ';' separator: "1;Apple;Red" fills three cells, and the table grows
			// to 3 columns if it had fewer.
			string[] strArray = item.Split(new char[]{m_addItemSeparator}) ;

			int columnCount = strArray.Length ;
			if ( columnCount > this.AddItemCols )
			{
				this.AddItemCols = columnCount ;
			}
			DataRow row = m_dataTable.NewRow();
			// Cells past the last part keep the default of a new DataRow, which is DBNull.
			for (int i = 0; i < columnCount; i++)
			{
				row[i] = strArray[i];
			}
			m_dataTable.Rows.InsertAt(row, index);
			// While binding is suspended, the new rows stay pending, and ResumeBinding accepts
			// them together.
			if (!m_ignoreNotifications)
			{
				m_dataTable.AcceptChanges();
			}

			OnListCountChanged();
		}

		/// <summary>
		/// Removes the item at the given position
		/// </summary>
		/// <param name="index">the row to be removed by index</param>
		[C1Description("C1ListBase.RemoveItem", "Removes the item at the given position in the AddItem mode.")]
		public void RemoveItem(int index)
		{
			if ( m_dataMode != DataModeEnum.AddItem )
				return ;
			// First we tell everyone a delete is about to happen
			CancelEventArgs ce = new CancelEventArgs();
			// BeforeDelete can cancel the removal. Then nothing is removed and OnListCountChanged
			// is not raised.
			OnBeforeDelete(ce);

			// If no one cancelled the event, do the delete
			if (ce.Cancel)
				return;

			try
			{
				// Current position, so we can set new current position after delete
				int cursorPos = SelectedIndex;

				// Do the actual delete
				m_bindingList.RemoveAt(index);
				// The deletion is accepted at once, so the table holds no rows in deleted state.
				m_dataTable.AcceptChanges();

				// Send notification that delete is done
				OnAfterDelete(EventArgs.Empty);
				// The same logical row stays selected. With row 5 selected, removing row 2 selects
				// row 4.
				if (index < cursorPos)
				{
					cursorPos -= 1;
				}
				// If the selected row was the last one, the new last row is selected. When the
				// list becomes empty, no index is assigned.
				if (cursorPos >= ListCount)
				{
					cursorPos = ListCount - 1;
				}
				if (cursorPos >= 0)
				{
					this.SelectedIndex = cursorPos;
				}
			}
			catch
			{
			}
			// Raised after every removal that was not cancelled.
			OnListCountChanged();
		}



		/// <summary>
		/// Clear all the items
		/// </summary>
		[C1Description("C1ListBase.ClearItems", "Clear all of the items in the AddItem mode.")]
		public void ClearItems()
		{
			if ( m_dataMode != DataModeEnum.AddItem )
				return ;
			if (m_bindingList != null)
			{
				// The sort is removed from the binding list before the rows are cleared.
				m_bindingList.RemoveSort();
			}
            // An already empty table returns here, so OnListCountChanged is not raised.
            if (m_dataTable.Rows.Count <= 0)
                return;
			if (!this.m_isBoundMode)
			{
				// In unbound mode the stored unbound row position goes back to -1.
				m_rowUnboundPosition = -1;
			}
			m_dataTable.Rows.Clear();
			m_dataTable.AcceptChanges();

			OnListCountChanged();
		}

		/// <summary>
		/// OnListCountChanged method.
		/// </summary>
		protected virtual void OnListCountChanged()
		{
		}

		/// <summary>
		/// Temporary suspension of data binding notifications from the 
		/// datasource. Use this method when using AddNew method on bound lists
		/// to supress temporarely position changed notifications.
		/// </summary>
		[C1Description("C1ListBase.SuspendBinding", "Temporary suspension of data binding notifications from the datasource.")]
		public override void SuspendBinding()
		{
			// Without a currency manager nothing is suspended, and m_ignoreNotifications stays
			// false.
			if (m_currencyManager != null)
			{
				m_ignoreNotifications = true;
				m_currencyManager.SuspendBinding();
			}
		}

		/// <summary>
		/// Resumes data binding notification from the datasource.
		/// Use this method when using AddNew method on bound lists
		/// to supress temporarely position changed notifications.
		/// After this call the list will be refreshed with the added row and the new
		/// current row. Also AcceptChanges() on the bound datatable is called so that
		/// the new record is saved to a datastore if BatchUpdate() is used.
		/// </summary>
		[C1Description("C1ListBase.ResumeBinding", "Resumes data binding notification from the datasource.")]
		public override void ResumeBinding()
		{
			try
			{
				if (m_currencyManager != null)
				{
					m_currencyManager.ResumeBinding();
					m_dataTable.AcceptChanges();
					Reset();
				}
			}
			catch
			{
			}
			finally
			{
				// Cleared in finally, so InsertItem accepts its changes again even if resuming
				// throws.
				m_ignoreNotifications = false;
			}
		}

		/// <summary>
		/// Returns the total row number for the control.
		/// </summary>
		[C1Description("C1ListBase.ListCount", "Returns the total row number for the control.")]
		[Browsable(false)]
		public int ListCount
		{
			get
			{
				return this.getMaxRows();
			}
		}

		/// <summary>
		/// Returns or sets the column number in the control.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1ListBase.AddItemCols", "Returns or sets the column number for the AddItem mode.")]
		[C1Category("Data")]
		[DefaultValue(0)]
		public int AddItemCols
		{
			get
			{
				return m_dataTable.Columns.Count;
			}
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException();
				// An unchanged count returns without deriving the layout again.
				int count = this.m_dataTable.Columns.Count ;
				if ( value == count )
					return ;
				if ( value > count )
				{
					for ( int i = count ; i < value ; i++ )
					{
						DataColumn col = new DataColumn();
						// A new table column takes its name and number format type from the
						// existing C1DataColumn at the same position. A column without a DataField
						// gets its Caption as DataField, matching the new table column's name.
						if ( this.m_gridColumns != null && i < this.m_gridColumns.Count)
						{
							C1DataColumn dc = this.m_gridColumns[i] ;
							if ( string.IsNullOrEmpty(dc.DataField) )
								dc.DataField = dc.Caption ;
							col.ColumnName = dc.Caption ;
							Util.NumberFormat.InitDataColumnType(col, this.m_gridColumns[i].NumberFormat);
						}
						else
						{
							// Without a matching C1DataColumn, names are generated with the
							// invariant culture, e.g. "Column 3".
							col.ColumnName = "Column " + i.ToString(CultureInfo.InvariantCulture);
							Util.NumberFormat.InitDataColumnType(col, "");
						}
						m_dataTable.Columns.Add(col);
					}
				}
				else
				{
					//only left the value number of columns
					int ind = value ;
					// Removing at the same index again and again drops the trailing columns. Going
					// from 5 to 3 removes index 3 twice.
					for ( int j = 0 ; j < count - value ; j++ )
					{
						m_dataTable.Columns.RemoveAt(ind);
					}
				}
				deriveLayout() ;
			}
		}

		/// <summary>
		/// Returns the cell position for a set of coordinates.
		/// </summary>
		/// <param name="x">The X coordinate for the mouse location, relative to the list itself.</param>
		/// <param name="y">The Y coordinate for the mouse location, relative to the list itself.</param>
		/// <param name="rowAt">The display row position of the cell identified in the coordinates.</param>
		/// <param name="colAt">The display column position of the cell identified in the coordinates.</param>
		/// <returns>True if the coordinates indicate a valid data cell, otherwise False.</returns>
		[C1Description("C1ListBase.CellContaining", "Returns the cell position for a set of coordinates.")]
		public bool CellContaining(int x, int y, out int rowAt, out int colAt)
		{      
			// Both outputs stay -1 when the point lies in no split.
			rowAt = -1;
			colAt = -1;
			int isplit = SplitContaining(x, y);
			if (isplit != -1)
			{
				Split split = m_splits[isplit];
				Point p = new Point(x, y);
				return split.cellAt(p, out rowAt, out colAt);
			}
			return false;          
		}

		/// <summary>
		/// Updates the cell data.
		/// </summary>
		/// <param name="row">The row position of the cell.</param>
		/// <param name="col">The column position of the cell.</param>
		/// <param name="data">The new value for the cell.</param>
		[C1Description("C1ListBase.SetAddItemData", "Updates the cell data for the AddItem mode.")]
		public void SetAddItemData(int row, int col, string data)
		{
			if ( m_dataMode != DataModeEnum.AddItem )
				return;
			if (m_dataTable == null)
				return;
			int rows = m_dataTable.Rows.Count ;
			int cols = m_dataTable.Columns.Count ;
			// row and col must address an existing cell, or the call throws.
			if ( row < 0 || col < 0 || row > rows - 1 || col > cols - 1 )
				throw new ArgumentOutOfRangeException();
			m_dataTable.Rows[row][col] = data;
		}

		/// <summary>
		/// Returns the image currently displayed on the list.
		/// </summary>
		/// <PermissionSet>
		/// <IPermission class="System.Security.Permissions.UIPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Window="AllWindows" />
		/// </PermissionSet>
		[Browsable(false)]
		public Image CaptureImage()
		{
			return null;
		}

		/// <summary>
		/// Removes a cell condition established with a previous call to the AddSellaRex method.
		/// </summary>
		/// <param name="condition">The condition that will trigger the use of the cell style.  To create multiple conditions, combine these flags using a binary operator.</param>
		[C1Description("C1ListBase.ClearSellaRex", "Removes a cell condition established with a previous call to the AddSellaRex method.")]
		public void ClearSellaRex(SellaRexFlag condition)
		{
			m_styleNormal.clearStatusCondition(condition);
			Invalidate();
		}

			
		/// <summary>
		/// Clear all the selected columns
		/// </summary>
		[C1Description("C1ListBase.ClearSelCols", "Deselects all selected columns in the current split.")]
		public void ClearSelCols()
		{
			m_selCols.Clear();
		}
		/// <summary>
		/// Clears all selected rows.
		/// </summary>
		[C1Description("C1ListBase.ClearSelected", "Clears all selected rows.")]
		public void ClearSelected()
		{
			m_selRows.Clear();
		}

		/// <summary>
		/// Returns the column index containing the specified coordinate.
		/// </summary>
		/// <param name="x">The X coordinate position.</param>
		/// <returns>The column index containing the specified coordinate.</returns>
		[C1Description("C1ListBase.ColContaining", "Returns the column index containing the specified coordinate.")]
		public int ColContaining(int x)
		{
			int col = -1;
			Point p = new Point(x, 0);
			// The first split with a column at x wins. y is fixed at 0 for the test.
			foreach (View it in m_splits)
			{
				if (it.columnAt(p, out col))
				{
					break;				
				}				
			}
			return col;
		}

		internal override string GetDisplayData(int row, C1DataColumn dc)
		{
			// Without a number format, the display data is the base value converted with the
			// invariant culture.
			string data = base.GetDisplayData (row, dc).ToString(CultureInfo.InvariantCulture);
			string fmt = dc.NumberFormat;
			if ((fmt != null) && (fmt.Length > 0))
			{
				// The format "FormatText Event" passes the text to the FormatText handlers, and
				// their Value is shown. Any other non-empty format is applied to the raw cell
				// value, not to its text.
				if (fmt == "FormatText Event")
				{					
					FormatTextEventArgs fe = new FormatTextEventArgs(m_gridColumns.IndexOf(dc), row, data);
					this.OnFormatText(fe);
					data = fe.Value;
				}
				else
					return Util.NumberFormat.DoFormat(base.GetData(row, dc), fmt);
			}
			return data;
		}
		/// <summary>
		/// Gets the display text for the specified row and column.
		/// </summary>
		/// <param name="rowIndex">The row position.</param>
		/// <param name="colIndex">The column position.</param>
		/// <returns>The specifies text.</returns>
		[C1Description("C1ListBase.GetDisplayText", "Gets the display text for the specified row and column.")]
		public string GetDisplayText(int rowIndex, int colIndex)
		{			
			C1DataColumn dc = this.Splits[0].DisplayColumns[colIndex].DataColumn;
			return GetDisplayData(rowIndex, dc);
		}

		/// <summary>
		/// Return the text for the specified row and column. 
		/// The text is modified by the ValueItems translation.
		/// </summary>
		/// <param name="rowIndex">The row index.</param>
		/// <param name="colIndex">The column index.</param>
		/// <returns>The text for the specified row and column.</returns>
		internal string GetTranslateDisplayText(int rowIndex, int colIndex)
		{
			string text = GetItemText(rowIndex, colIndex);	
			ValueItems vi = this.Columns[colIndex].ValueItems;
			// The text is translated only when the column has ValueItems with Translate on.
			if ((vi != null) && vi.Translate)
			{
				text = (string) vi.getDisplayValue(text);
			}
			return text;
		}

		/// <summary>
		/// Return the text for the specified row and column. 
		/// The text is modified by the ValueItems translation.
		/// </summary>
		/// <param name="rowIndex">The row index.</param>
		/// <param name="colName">The column name.</param>
		/// <returns>The text for the specified row and column.</returns>
		internal string GetTranslateDisplayText(int rowIndex, string colName)
		{
			string text = GetItemText(rowIndex, colName);	
			ValueItems vi = this.Columns[colName].ValueItems;
			if ((vi != null) && vi.Translate)
			{
				text = (string) vi.getDisplayValue(text);
			}
			return text;
		}




		/// <summary>
		/// Gets the cell text for any cell. Equivalent to Columns[colIndex].CellText(rowIndex).
		/// </summary>
		/// <param name="rowIndex">The row index.</param>
		/// <param name="colIndex">The column index.</param>
		/// <returns>The cell text for any cell.</returns>
		[C1Description("C1ListBase.GetItemText", "Gets the cell text for any cell.")]
		public string GetItemText(int rowIndex, int colIndex)
		{
			return this.Columns[colIndex].CellText(rowIndex);
		}

		/// <summary>
		/// Gets the cell text for any cell. Equivalent to Columns[colName].CellText(rowIndex).
		/// </summary>
		/// <param name="rowIndex">The row index.</param>
		/// <param name="colName">The column name.</param>
		/// <returns>The cell text for any cell.</returns>
		[C1Description("C1ListBase.GetItemText", "Gets the cell text for any cell.")]
		public string GetItemText(int rowIndex, string colName)
		{
			// An empty column name reads the first column.
			if (colName.Length == 0)
				return this.Columns[0].CellText(rowIndex);
			else
				return this.Columns[colName].CellText(rowIndex);
		}


		#region Sort

		/// <summary>
		/// Sorts column.
		/// </summary>
		/// <param name="col">The index of the column to sort on</param>
		/// <param name="dir">The direction to sort on</param>
		[C1Description("C1ListBase.Sort", "Sorts a specific column for the control.")]
		public void Sort(int col, SortDirEnum dir)
		{
			// Any earlier sort and column selection are cleared first, so at most one column is
			// sorted at a time.
			ClearSorts();
			ClearSelCols();
			
			C1DataColumn dc =Columns[col];

			// Nothing is sorted when the list cannot sort or the column has no property
			// descriptor.
			if (canSort() && dc.m_desc != null)
			{
				dc.m_sortDir = dir;

				// None removes the sort from the binding list and raises no AfterSort.
				if(dir == SortDirEnum.None)
				{
					if (this.m_bindingList.IsSorted)
						this.m_bindingList.RemoveSort();
					return;
				}

				if (dir == SortDirEnum.ASC)
				{
					this.m_bindingList.ApplySort(dc.m_desc, System.ComponentModel.ListSortDirection.Ascending);
				}
				else
				{
					this.m_bindingList.ApplySort(dc.m_desc, System.ComponentModel.ListSortDirection.Descending);
				}
				this.OnAfterSort(new FilterEventArgs(""));
			}
		}

		/// <summary>
		/// Sorts column.
		/// </summary>
		/// <param name="colName">The name of the column to sort on</param>
		/// <param name="dir">The direction to sort on</param>
		[C1Description("C1ListBase.Sort", "Sorts a specific column for the control.")]
		public void Sort(string colName, SortDirEnum dir)
		{
			ClearSorts();
			ClearSelCols();

			C1DataColumn dc = Columns[colName];

			if (canSort() && dc.m_desc != null)
			{
				dc.m_sortDir = dir;

				// None removes the sort from the binding list and raises no AfterSort.
				if (dir == SortDirEnum.None)
				{
					if (this.m_bindingList.IsSorted)
						this.m_bindingList.RemoveSort();
					return;
				}

				if (dir == SortDirEnum.ASC)
				{	
					m_bindingList.ApplySort(dc.m_desc, System.ComponentModel.ListSortDirection.Ascending);
				}
				else 
				{
					m_bindingList.ApplySort(dc.m_desc, System.ComponentModel.ListSortDirection.Descending);
				}			
				OnAfterSort(new FilterEventArgs(""));
			}
		}

		/// <summary>
		/// Fires after a column is sorted by clicking the column header.
		/// </summary>

		[C1Description("C1ListBase.AfterSort", "Fires after a column is sorted by clicking the column header.")]
		new public event FilterEventHandler AfterSort
		{
			add
			{
				this.Events.AddHandler(EVENT_AfterSort, value);					
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_AfterSort, value);					
			}
		}


		/// <summary>
		/// Raises the AfterSort event.
		/// </summary>
		protected override void OnAfterSort(FilterEventArgs e)
		{
			FilterEventHandler eh = (FilterEventHandler)Events[EVENT_AfterSort];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		#endregion Sort


		#region Layouts

		/// <summary>
		/// If this method is called, DeriveLayout will leave Columns alone, even if the data
		/// structure has changed.
		/// </summary>
		[C1Description("C1ListBase.HoldFields", "Holds the current column/field layout.")]
		public void HoldFields()
		{
			m_holdFields = true;
		}

	

		#endregion Layouts



		/// <summary>
		/// Returns one of the PointAtEnum constants, which indicates the kind of grid element 
		/// beneath the specified coordinate pair.
		/// </summary>
		/// <param name="x">The horizontal coordinate of the point under inspection.</param>
		/// <param name="y">The vertical coordinate of the point under inspection.</param>
		/// <returns>One of the PointAtEnum constants that identifies the Grid location 
		/// beneath the specified coordinates.</returns>
		[C1Description("C1ListBase.PointAt", "Returns one of the PointAtEnum constants, which indicates the kind of list element beneath the specified coordinate pair.")]
		public PointAtEnum PointAt(int x, int y)
		{
			// Points outside the client area are never part of the list.
			if (! this.ClientRectangle.Contains(x, y))
				return PointAtEnum.NotInList;

			Rectangle r = m_dataRect;
			// r1 is the caption
			Rectangle r1 = new Rectangle(0, 0, r.Width, r.Y);
			// The band above the data area counts as the caption only when the data area starts
			// below y = 0.
			if(r.Y>0)
			{
				if(r1.Contains(x,y))
					return PointAtEnum.AtCaption;
			}

			// check against splitter bar positions
			int split = SplitContaining(x, y);
			// Splits are tested before the splitter zones, so a point inside a split never reports
			// AtSplitSizeBox.
			if (split >= 0)
			{
				return m_splits[split].PointAt(x, y);
			}
		

			
			// A resize already in progress, or a point on a splitter bar, reports the size box.
			if( this.m_resizeType==ResizeType.Horizontal|| 
				this.m_resizeType==ResizeType.Vertical||
				this._canHSize(x,y) || this._canVSize(x,y))
			{
				return PointAtEnum.AtSplitSizeBox;
			}
			else if (r.Contains(x, y))
			{
				return PointAtEnum.AtDataArea;
			}
			return PointAtEnum.NotInList;
		}


		/// <summary>
		/// Returns the Y coordinate of the top of a visible row.
		/// </summary>
		/// <param name="row">The visible row.</param>
		/// <returns>The Y coordinate of the top of the visible row.</returns>
		[C1Description("C1ListBase.RowTop", "Returns the Y coordinate of the top of a visible row.")]
		public int RowTop(int row)
		{
			return this.m_views.CurrentView.getRowTop(row);
		}
		
		/// <summary>
		/// Re-establishes the connection with the bound data source.
		/// </summary>
		[C1Description("C1ListBase.Rebind", "Re-establishes the connection with the bound data source.")]
		public void Rebind()
		{
			rebindData();
		}
		/// <summary>
		/// Re-establishes the connection with the bound data source.
		/// </summary>
		/// <param name="holdFields">True will keep all columns the same as before the rebind.</param>
		[C1Description("C1ListBase.Rebind", "Re-establishes the connection with the bound data source.")]
		public void Rebind(bool holdFields)
		{
			rebindData(holdFields);
		}

		/// <summary>
		/// Returns the zero-based index of the display row containing the specified coordinate.
		/// </summary>
		/// <param name="y">The Y coordinate that is used to determine the display row. </param>
		/// <returns>The zero-based index of the display row containing the specified coordinate
		/// or -1 if the coordinate lies outside the list.</returns>
		[C1Description("C1ListBase.RowContaining", "Returns the zero-based index of the display row containing the specified coordinate.")]
		public int RowContaining(int y)
		{
			int row = -1;
			Point p = new Point(0, y);
			// The first split with a row at y wins. x is fixed at 0 for the test.
			foreach (View it in m_splits)
			{
				if (it.rowAt(p, out row))
				{
					break;
				}				
			}
			return row;
		}

		/// <summary>
		/// Detects the column in a specific split and 
		/// then fires the ColHeadClick event or ColSelcted event.
		/// </summary>
		/// <param name="p">The specific point. </param>
		internal void clickColumnHeader(Point p)
		{
			// HeadClick is raised for the first view whose header holds the point. Sorting and
			// column selection follow only when that view shows the column-select cursor or the
			// default cursor. Footer clicks are checked for each view passed before a header hit.
			int colIndex = -1;
			foreach (View view in this.m_splits)
			{
				if (view.IsClickedColumnHeader(p, out colIndex))	
				{
					NotifyHeadClick(new ColEventArgs(colIndex));
					if (view.Cursor != view.colSelectCursor() && view.Cursor != Cursors.Default)
						break;
					view.m_isColSorting = true;
					view.sortOn(colIndex);
					view.selectCol(colIndex);
					return;
				}
				int clickedFooter = view.PointInColFooter(p);
				if (clickedFooter != -1)
					NotifyFootClick(new ColEventArgs(clickedFooter));
			}
		}


		/// <summary>
		/// Returns the row index for a given point.
		/// </summary>
		/// <param name="p">The specific point. </param>
		/// <returns>The row index.</returns>
		[C1Description("C1ListBase.IndexFromPoint", "Returns the row index for a given point.")]
		public int IndexFromPoint(Point p)
		{
			return RowContaining(p.Y);
		}

		/// <summary>
		/// Returns the Index value of the split containing the specified coordinate pair. 
		/// </summary>
		/// <param name="x">The X coordinate.</param>
		/// <param name="y">The Y coordinate.</param>
		/// <returns>The divider number of the split containing the specified coordinate pair 
		/// or -1 if the coordinates locate no split.</returns>
		[C1Description("C1ListBase.SplitContaining", "Returns the Index value of the split containing the specified coordinate pair.")]        
		public int SplitContaining(int x, int y)
		{
			// Splits are tested in collection order, and the first one containing the point wins.
			for (int i = 0; i < m_splits.Count; ++i)
			{
				if (m_splits[i].ClientRect.Contains(x, y))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Scrolls the list data area by the specified number of rows and columns.
		/// </summary>
		/// <param name="cols"> The number of columns to scroll, to the right if positive and to
		/// the left if negative.</param>
		/// <param name="rows">The number of rows to scroll, down if positive and up if negative.</param>
		/// <PermissionSet>
		/// <IPermission class="System.Security.Permissions.UIPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Window="AllWindows" />
		/// </PermissionSet>
		[C1Description("C1ListBase.ScrollCtl", "Scrolls the list data area by the specified number of rows and columns.")]
		public void ScrollCtl(int cols, int rows)
		{
			scrollControl(cols, rows);
		}

		/// <summary>
		/// Exports the specified rows from the list to the specified file as delimited ASCII text. 
		/// </summary>
		/// <param name="outPath">The path and filename for the file to receive the exported
		/// rows.</param>
		/// <param name="selector">Determines whether All, Selected, or Current rows will be exported.</param>
		[C1Description("C1ListBase.ExportToDelimitedFile", "Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(String outPath, RowSelectorEnum selector)
		{
			ExportDelimitedFile edf = new ExportDelimitedFile(outPath);
			// Throws when the file cannot be opened, so nothing is written.
			if (!edf.OpenFile())
			{
				throw new Exception(Strings.FilePathCanNotBeFound);
			}
			edf.ExportToDelimitedFile(this, selector);
		}

		/// <summary>
		/// Exports the specified rows from the control to the specified file as delimited
		/// ASCII text.
		/// </summary>
		/// <param name="outPath">The path and filename for the file to receive the exported rows.</param>
		/// <param name="selector">Determines whether All, Selected, or Current rows will be exported.</param>
		/// <param name="delim">The String to use as a delimiter between fields.</param>
		[C1Description("C1ListBase.ExportToDelimitedFile", "Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath, RowSelectorEnum selector, string delim)
		{
			ExportDelimitedFile edf = new ExportDelimitedFile(outPath);
			if (!edf.OpenFile())
			{
				throw new Exception(Strings.FilePathCanNotBeFound);
			}
			edf.ExportToDelimitedFile(this, selector, delim);
		}

		/// <summary>
		/// Exports the specified rows from the control to the specified file as delimited
		/// ASCII text, encapsulating each content with the specified C++ string prefix.
		/// </summary>
		/// <param name="outPath">The path and filename for the file to receive the exported rows.</param>
		/// <param name="selector">Determines whether All, Selected, or Current rows will be exported.</param>
		/// <param name="delim">The String to use as a delimiter between fields.</param>
		/// <param name="prefix">The string to be prepended to each exported data field, or
		/// the Chr(34) "Quote Char" if left blank.</param>
		[C1Description("C1ListBase.ExportToDelimitedFile", "Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath, RowSelectorEnum selector, string delim, string prefix)
		{
			ExportDelimitedFile edf = new ExportDelimitedFile(outPath);
			if (!edf.OpenFile())
			{
				throw new Exception(Strings.FilePathCanNotBeFound);
			}
			edf.ExportToDelimitedFile(this, selector, delim, prefix);
		}

		/// <summary>
		/// Exports the specified rows from the control to the specified file as delimited
		/// ASCII text, encapsulating each content with the specified C++ string 
		/// prefix/suffix combination.
		/// </summary>
		/// <param name="outPath">The path and filename for the file to receive the exported rows.</param>
		/// <param name="selector">Determines whether All, Selected, or Current rows will be exported.</param>
		/// <param name="delim">The String to use as a delimiter between fields.</param>
		/// <param name="prefix">The string to be prepended to each exported data field, or
		/// the Chr(34) "Quote Char" if left blank.</param>
		/// <param name="suffix">The string to be appended to each exported data field, or the
		/// Chr(34) "Quote Char" if left blank.  If prefix is Null, suffix is ignored.</param>
		[C1Description("C1ListBase.ExportToDelimitedFile", "Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath, RowSelectorEnum selector, string delim, string prefix,
			string suffix)
		{
			ExportDelimitedFile edf = new ExportDelimitedFile(outPath);
			if (!edf.OpenFile())
			{
				throw new Exception(Strings.FilePathCanNotBeFound);
			}
			edf.ExportToDelimitedFile(this, selector, delim, prefix, suffix);
		}
		
		/// <summary>
		/// Exports the specified rows, optionally including a column title row, from the control to the
		/// specified file as delimited ASCII text, encapsulating each content with the specified
		/// C++ string prefix/suffix combination.
		/// </summary>
		/// <param name="outPath">The path and filename for the file to receive the exported rows.</param>
		/// <param name="selector">Determines whether All, Selected, or Current rows will be exported.
		/// rows.</param>
		/// <param name="delim">The String to use as a delimiter between fields.</param>
		/// <param name="prefix">The string to be prepended to each exported data field, or
		/// the Chr(34) "Quote Char" if left blank.</param>
		/// <param name="suffix">The string to be appended to each exported data field, or the
		/// Chr(34) "Quote Char" if left blank.  If prefix is Null, suffix is ignored.</param>
		/// <param name="headers">If true, include column headers as the first row in the output.</param>
		[C1Description("C1ListBase.ExportToDelimitedFile", "Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath, RowSelectorEnum selector, string delim, string prefix,
			string suffix, bool headers)
		{
			ExportDelimitedFile edf = new ExportDelimitedFile(outPath);
			if (!edf.OpenFile())
			{
				throw new Exception(Strings.FilePathCanNotBeFound);
			}
			edf.ExportToDelimitedFile(this, selector, delim, prefix, suffix, headers);
		}

		/// <summary>
		/// Inserts a vertical split at the specified index.
		/// </summary>
		/// <param name="idx">The index where a new vertical split is to be inserted.</param>
		[C1Description("C1ListBase.InsertVerticalSplit", "Inserts a vertical split at the specified index.")]
		public void InsertVerticalSplit(int idx)
		{
			Rectangle rect = m_dataRect;
			int totalHeight = rect.Height;
			// The view is inserted first, so the count read next already includes it.
			m_views.InsertVertView(idx);
			int totalVertViewCount = m_splits.m_rowCount;
			// Height is shared evenly after reserving 5 pixels for each bar between views.
			// Example: 300 pixels and 3 views give (300 - 2*5) / 3 = 96 each.
			int eachHeight = (totalHeight -(totalVertViewCount-1) * 5)/ totalVertViewCount;
			for (int index = 0; index < totalVertViewCount; index++)
			{
				m_views.SetVertHeight(index, eachHeight);
				totalHeight -= eachHeight;
			}
			// After the loop, totalHeight holds what the integer division left over: 300 - 3*96 -
			// 10 = 2. The last view receives it (98), so 96 + 96 + 98 + 10 = 300.
			totalHeight -= (totalVertViewCount-1) * 5;
			if (totalHeight != 0)
			{
				m_views.SetVertHeight(m_splits.m_rowCount-1, eachHeight + totalHeight);
			}
			// The user's setting is applied again to the changed layout of views.
			m_views.AllowVertSplit = m_allowVertSplit;			
			m_views.ComputeViewSize(m_dataRect);			
			m_views.OnSizeChanged();
			// Keeps the horizontal scroll positions of the views in step after the layout change.
			m_views.syncHorzScroll();
			Invalidate();
		}

		/// <summary>
		/// Removes a vertical split at the specified index.
		/// </summary>
		/// <param name="idx">The index where a new vertical split is to be removed.</param>
		[C1Description("C1ListBase.RemoveVerticalSplit", "Removes a vertical split at the specified index.")]
		public void RemoveVerticalSplit(int idx)
		{
			// At least one row of views must remain, so removing the last one throws.
			if (m_splits.m_rowCount == 1)
				throw new Exception(Strings.CantRemoveLastVerticalSplit);

			Rectangle rect = m_dataRect;
			int totalHeight = rect.Height;
			// The view is removed first. The height is then shared among the remaining views with
			// the same 5-pixel bars and remainder rule as in InsertVerticalSplit.
			m_views.RemoveVertView(idx);
			int totalVertViewCount = m_splits.m_rowCount;
			int eachHeight = (totalHeight -(totalVertViewCount-1) * 5) / totalVertViewCount;
			for (int index = 0; index < totalVertViewCount; index++)
			{
				m_views.SetVertHeight(index, eachHeight);
				totalHeight -= eachHeight;
			}
			totalHeight -= (totalVertViewCount-1) * 5;
			if (totalHeight != 0)
			{
				m_views.SetVertHeight(m_splits.m_rowCount-1, eachHeight + totalHeight);
			}
			m_views.AllowVertSplit = m_allowVertSplit;
			m_views.ComputeViewSize(m_dataRect);
			m_views.OnSizeChanged();
			Invalidate();
		}

		/// <summary>
		/// Inserts a horizontal split at the specified index.
		/// </summary>
		/// <param name="idx">The index where the horizontal split is to be inserted.</param>
		[C1Description("C1ListBase.InsertHorizontalSplit", "Inserts a horizontal split at the specified index.")]
		public void InsertHorizontalSplit(int idx)
		{
			Rectangle rect = m_dataRect;
			int totalWidth = rect.Width;
			m_views.InsertHorzView(idx);
			int totalHorzViewCount = m_splits.m_colCount;
			// Widths are shared the same way as heights in InsertVerticalSplit. Example: 400
			// pixels and 3 views give (400 - 10) / 3 = 130 each. The remainder is 400 - 390 - 10 =
			// 0, so no correction follows.
			int eachWidth= (totalWidth -(totalHorzViewCount-1) * 5) / totalHorzViewCount;
			for (int index = 0; index < totalHorzViewCount; index++)
			{
				m_views.SetHorzWidth(index, eachWidth);
				totalWidth -= eachWidth;
			}
			totalWidth -= (totalHorzViewCount-1) * 5;
			if (totalWidth != 0)
			{
				m_views.SetHorzWidth(totalHorzViewCount-1, eachWidth + totalWidth);
			}
			m_views.AllowHorzSplit = m_allowHorzSplit;
			m_views.ComputeViewSize(m_dataRect);
			m_views.OnSizeChanged();
			// Keeps the vertical scroll positions of the views in step after the layout change.
			m_views.syncVertScroll();
			Invalidate();
		}

		/// <summary>
		/// Removes a horizontal split at the specified index.
		/// </summary>
		/// <param name="idx">The index where the horizontal split is to be removed.</param>
		[C1Description("C1ListBase.RemoveHorizontalSplit", "Removes a horizontal split at the specified index.")]
		public void RemoveHorizontalSplit(int idx)
		{
			// At least one column of views must remain, so removing the last one throws.
			if (m_splits.m_colCount == 1)
				throw new Exception(Strings.CantRemoveLastHorizontalSplit);

			Rectangle rect = this.m_dataRect;
			int totalWidth = rect.Width;
			m_views.RemoveHorzView(idx);
			int totalHorzViewCount = m_splits.m_colCount;
			int eachWidth = (totalWidth -(totalHorzViewCount-1) * 5) / totalHorzViewCount;
			for (int index = 0; index < totalHorzViewCount; index++)
			{
				m_views.SetHorzWidth(index, eachWidth);
				totalWidth -= eachWidth;
			}
			totalWidth -= (totalHorzViewCount-1) * 5;
			if (totalWidth != 0)
			{
				m_views.SetHorzWidth(totalHorzViewCount-1, eachWidth + totalWidth);
			}
			// With a single column of views left, its size mode is reset to scalable.
			if (m_splits.m_colCount == 1)
			{
				m_views.SetSplitSize(0, 1, SizeModeEnum.Scalable);
			}
			m_views.AllowHorzSplit = m_allowHorzSplit;
			m_views.ComputeViewSize(m_dataRect);
			m_views.OnSizeChanged();
			Invalidate();
		}




		#endregion

		#region events and event handlers
		internal void FireColEvent(Object evobj, ColEventArgs e)
		{
			ColEventHandler eh = (ColEventHandler)Events[evobj];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void FireCancelEvent(Object evobj, CancelEventArgs e)
		{
			CancelEventHandler eh = (CancelEventHandler)Events[evobj];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void FireEvent(Object evobj, EventArgs e)
		{
			EventHandler eh = (EventHandler)Events[evobj];
			if (eh != null)
			{
				eh(this, e);
			}
		}
		#endregion events and event handlers

		#region overridable events declaration
		
		#region The flag for overridable events declaration.
		/// <summary>
		/// Each object is a unique key into Events. Being static, the keys are shared by all
		/// instances.
		/// </summary>
		private static readonly object EVENT_HeadClick = new object();
		private static readonly object EVENT_FootClick = new object();
		private static readonly object EVENT_RowResize = new object();
		private static readonly object EVENT_ColResize = new object();
		private static readonly object EVENT_ColMove = new object();
		private static readonly object EVENT_ColSelected = new object();
		private static readonly object EVENT_OnScroll = new object();
		private static readonly object EVENT_RowChange = new object();
		private static readonly object EVENT_RowColChange = new object();
		private static readonly object EVENT_TopRowChange = new object();
		private static readonly object EVENT_LeftColChange = new object();
		private static readonly object EVENT_SelChange = new object();
		private static readonly object EVENT_SplitChange = new object();
		private static readonly object EVENT_SplitRemoved = new object();
		internal static readonly object EVENT_DisplayMemberChanged = new object();
		private static readonly object EVENT_DataSourceChanged = new object();
		internal static readonly object EVENT_ValueMemberChanged = new object();
		internal static readonly object EVENT_SelectedValueChanged = new object();
		private static readonly object EVENT_FetchRowStyle = new object();
		private static readonly object EVENT_UnboundColumnFetchString = new object();
		private static readonly object EVENT_FetchSellaRex = new object();
		private static readonly object EVENT_FetchCellTips = new object();
		private static readonly object EVENT_AfterSort = new object();
		private static readonly object EVENT_FormatText = new object();
		private static readonly object EVENT_Error = new object();
		private static readonly object EVENT_OwnerDrawCell = new object();
		private static readonly object EVENT_LayoutReady = new object();
		private static readonly object EVENT_FetchScrollTips = new object();

		#endregion The flag for overridable events declaration.


        #region Layout	

		/// <summary>
		/// Fires when the headers of the control is clicked.
		/// </summary>
		[C1Description("C1ListBase.ColHeadClick", "Fires when the headers of the control is clicked.")]
		public event ColEventHandler ColHeadClick
		{
			add
			{
				Events.AddHandler(EVENT_HeadClick, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_HeadClick, value);
			}
		}
		/// <summary>
		/// Fires when the headers of the control is clicked.
		/// </summary>
		/// <param name="e">A ColEventArgs that contains the event data.</param>
		protected override void OnHeadClick(ColEventArgs e)
		{
			FireColEvent(EVENT_HeadClick, e);
		}
		/// <summary>
		/// Fires when the footer of the control is clicked.
		/// </summary>
		[C1Description("C1ListBase.ColFootClick", "Fires when the footer of the control is clicked.")]
		public event ColEventHandler ColFootClick
		{
			add
			{
				Events.AddHandler(EVENT_FootClick, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_FootClick, value);
			}
		}
		/// <summary>
		/// Fires when the footer of the control is clicked.
		/// </summary>
		/// <param name="e">A ColEventArgs that contains the event data.</param>
		protected override void OnFootClick(ColEventArgs e)
		{
			FireColEvent(EVENT_FootClick, e);
		}
		/// <summary>
		/// Fires when the user has finished moving the selected columns.
		/// </summary>

		[C1Description("C1ListBase.ColMove", "Fires when the user has finished moving the selected columns.")]
		public event ColMoveEventHandler ColMove
		{
			add
			{
				Events.AddHandler(EVENT_ColMove, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_ColMove, value);
			}
		}
		/// <summary>
		/// Fires when the user has finished moving the selected columns.
		/// </summary>
		/// <param name="e">A ColMoveEventhandler </param>
		protected override void OnColMove(ColMoveEventArgs e)
		{
			ColMoveEventHandler eh = (ColMoveEventHandler)Events[EVENT_ColMove];
			if (eh != null)
			{
				eh(this, e);
			}
		}
		/// <summary>
		/// Fires when a column is selected.
		/// </summary>
		[C1Description("C1ListBase.ColSelected", "Fires when a column is selected.")]
		public event ColEventHandler ColSelected
		{
			add
			{
				Events.AddHandler(EVENT_ColSelected, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_ColSelected, value);
			}
		}
		/// <summary>
		/// Fires when a column is selected.
		/// </summary>
		/// <param name="e"> A ColEventArgs</param>
		protected override void OnColSelected(ColEventArgs e)
		{
			ColEventHandler eh = (ColEventHandler)Events[EVENT_ColSelected];
			if (eh != null)
			{
				eh(this, e);
			}

		}
		/// <summary>
		/// Fires when the user has finished resizing a column.
		/// </summary>
		[C1Description("C1ListBase.ColResize", "Fires after the user has finished resizing a column.")]
		public event ColResizeEventHandler ColResize
		{
			add
			{
				Events.AddHandler(EVENT_ColResize, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_ColResize, value);
			}
		}
		/// <summary>
		/// Fires when the user has finished resizing a column.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnColResize(ColResizeEventArgs e)
		{
			ColResizeEventHandler eh = (ColResizeEventHandler)Events[EVENT_ColResize];
			if (eh != null)
			{
				eh(this, e);
			}
		}
		/// <summary>
		/// Fires when the user has finished resizing a grid row.
		/// </summary>
		[C1Description("C1ListBase.RowResize", "Fires when the user has finished resizing a list row.")]
		public event CancelEventHandler RowResize
		{
			add
			{
				Events.AddHandler(EVENT_RowResize, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_RowResize, value);
			}
		}
		/// <summary>
		/// Fires when the user has finished resizing a grid row.
		/// </summary>
		protected override void OnRowResize(CancelEventArgs e)
		{
			FireCancelEvent(EVENT_RowResize, e);	
		}
		#endregion Layout
        
		#region Action
		/// <summary>
		/// Fires when the user scrolls the grid horizontally or verticaly using the scroll
		/// bars.
		/// </summary>
		[C1Description("C1ListBase.OnScroll", "Fires when the user scrolls the list horizontally or vertically using the scroll bars.")]
		public event CancelEventHandler OnScroll
		{
			add
			{
				Events.AddHandler(EVENT_OnScroll, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_OnScroll, value);
			}
		}
		/// <summary>
		/// Fires when the user scrolls the grid horizontally or verticaly using the scroll
		/// bars.
		/// </summary>
		protected override void OnScroll1(CancelEventArgs e)
		{
			FireCancelEvent(EVENT_OnScroll, e);
		}
		/// <summary>
		/// Fires when the user changes a row in the list.
		/// </summary>
		[C1Description("C1ListBase.RowChange", "Fires when the user changes a row in the list.")]
		public event EventHandler RowChange
		{
			add
			{
				Events.AddHandler(EVENT_RowChange, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_RowChange, value);
			}
		}
		/// <summary>
		/// Fires when the user changes a row in the list.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnRowChange(EventArgs e)
		{
			FireEvent(EVENT_RowChange, e);
		}
		internal event RowColChangeEventHandler RowColChange
		{
			add
			{
				Events.AddHandler(EVENT_RowColChange, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_RowColChange, value);
			}
		}
		/// <summary>
		/// Fires when the user moves from one cell to another.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnRowColChange(RowColChangeEventArgs e)
		{
			RowColChangeEventHandler eh = (RowColChangeEventHandler)Events[EVENT_RowColChange];
			if (eh != null)
			{
				eh(this, e);
			}

		}
		/// <summary>
		/// Fires when the first displayed row of a control or split is changed.
		/// </summary>
		[C1Description("C1ListBase.TopIndexChange", "Fires when the first displayed row of a control or split is changed.")]
		public event SplitEventHandler TopIndexChange
		{
			add
			{
				Events.AddHandler(EVENT_TopRowChange, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_TopRowChange, value);
			}
		}
		/// <summary>
		/// Fires when the first displayed row of a control or split is changed.
		/// </summary>
		/// <param name="e">An SplitEventArgs that contains the event data.</param>
		protected override void OnTopIndexChange(SplitEventArgs e)
		{
			SplitEventHandler eh = (SplitEventHandler)Events[EVENT_TopRowChange];
			if (eh != null)
			{
				eh(this, e);
			}
		}
		/// <summary>
		/// Fires when the first visible column of a control or split is changed.
		/// </summary>
		[C1Description("C1ListBase.LeftColChange", "Fires when the first visible column of a list or split is changed.")]
		public event SplitEventHandler LeftColChange
		{
			add
			{
				Events.AddHandler(EVENT_LeftColChange, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_LeftColChange, value);
			}
		}
		/// <summary>
		/// Fires when the first visible column of a control or split is changed.
		/// </summary>
		/// <param name="e">An SplitEventArgs that contains the event data.</param>
		protected override void OnLeftColChange(SplitEventArgs e)
		{
			SplitEventHandler eh = (SplitEventHandler)Events[EVENT_LeftColChange];
			if (eh != null)
			{
				eh(this, e);
			}


		}
		/// <summary>
		/// Fires when the user selects a different range of rows or columns, or when selection changes as  side-effect of scrolling.
		/// </summary>
		/// <remarks>
		/// For ExtendedMultiSelect, selection can change
		/// as a whole when the ctrl key is not pressed.
		/// </remarks>
		[C1Description("C1ListBase.SelChange", "Fires when the user selects a different range of rows or columns.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use 'SelectionChanging' or 'SelectionChanged'.")]
		public event CancelEventHandler SelChange
		{
			add
			{
				Events.AddHandler(EVENT_SelChange, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_SelChange, value);
			}
		}

		/// <summary>
		/// Raises the SelChange event.
		/// </summary>
		/// <remarks>
		/// For ExtendedMultiSelect, selection can change
		/// as a whole when the ctrl key is not pressed.
		/// </remarks>
		[Obsolete("Use 'OnSelectionChanging' or 'OnSelectionChanged'.")]
		protected override void OnSelChange(CancelEventArgs e)
		{
			FireCancelEvent(EVENT_SelChange, e);
		}
		/// <summary>
		/// Occurs whenever a Split changes focus.
		/// </summary>
		[C1Description("C1ListBase.SplitChange", "Occurs whenever a Split changes focus.")]
		public event EventHandler SplitChange
		{
			add
			{
				Events.AddHandler(EVENT_SplitChange, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_SplitChange, value);
			}
		}
		/// <summary>
		/// Overrides to fire the event.
		/// </summary>
		/// <param name="e">The event arg.</param>
		protected override void OnSplitChange(EventArgs e)
		{
			FireEvent(EVENT_SplitChange, e);
		}
		/// <summary>
		/// Occurs whenever horizontal or vertical splits are removed.
		/// </summary>
		[C1Description("C1ListBase.SplitRemoved", "Occurs whenever horizontal or vertical splits are removed.")]
		public event EventHandler SplitRemoved
		{
			add
			{
				Events.AddHandler(EVENT_SplitRemoved, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_SplitRemoved, value);
			}
		}
		/// <summary>
		/// Overrides to fire the event.
		/// </summary>
		/// <param name="e">The event arg.</param>
		protected override void OnSplitRemoved(EventArgs e)
		{
			FireEvent(EVENT_SplitRemoved, e);
		}
		/// <summary>
		/// Occurs whenever the DisplayMember property is changed
		/// </summary>
		[C1Description("C1ListBase.DisplayMemberChanged", "Occurs when the DisplayMember property changes.")]
		public event EventHandler DisplayMemberChanged
		{
			add
			{
				Events.AddHandler(EVENT_DisplayMemberChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_DisplayMemberChanged, value);
			}
		}

		/// <summary>
		/// Raises the DisplayMemberChanged event
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnDisplayMemberChanged(EventArgs e)
		{
			FireEvent(EVENT_DisplayMemberChanged, e);
		}
		/// <summary>
		/// Fires when a bound data source is changed or requeried.
		/// </summary>
		[C1Description("C1ListBase.DataSourceChanged", "Fires when a bound data source is changed or requeried.")]
		public event EventHandler DataSourceChanged
		{
			add
			{
				Events.AddHandler(EVENT_DataSourceChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_DataSourceChanged, value);
			}
		}
		/// <summary>
		/// Overrides to fire the event.
		/// </summary>
		/// <param name="e">The event arg.</param>
		protected override void OnDataSourceChanged(EventArgs e)
		{
			FireEvent(EVENT_DataSourceChanged, e);
		}
		/// <summary>
		/// Occurs whenever the ValueMember property is changed
		/// </summary>
		[C1Description("C1ListBase.ValueMemberChanged", "Occurs when the ValueMember property changes.")]
		public event EventHandler ValueMemberChanged
		{
			add
			{
				Events.AddHandler(EVENT_ValueMemberChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_ValueMemberChanged, value);
			}
		}
		/// <summary>
		/// Raises the ValueMemberChanged event
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnValueMemberChanged(EventArgs e)
		{
			FireEvent(EVENT_ValueMemberChanged, e);
		}

		/// <summary>
		/// Occurs whenever the SelectedValue property is changed
		/// </summary>
		[C1Description("C1ListBase.SelectedValueChanged", "Occurs when the SelectedValue property changes.")]
		public event System.EventHandler SelectedValueChanged
		{
			add
			{
				Events.AddHandler(EVENT_SelectedValueChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_SelectedValueChanged, value);
			}
		}
		/// <summary>
		/// Raises the SelectedValueChanged event
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnSelectedValueChanged(EventArgs e)
		{
			FireEvent(EVENT_SelectedValueChanged, e);
		}
		private void _FireChangedEvents()
		{
			// The pending index is cleared first, so handlers see no target row. The result of
			// SelChange is not used, since nothing here can be undone.
			this.m_willbeIndex = -1;
			this.FireSelChangeEvent();
			this.FireRowChangeEvent();
			if (this.ValueMember.Trim() != string.Empty)
			{
				EventArgs e = new EventArgs();
				this.OnSelectedValueChanged(e);
			}
		}

		#endregion Action

		#region Behavior

		/// <summary>
		/// Fires whenever the grid is about to display a row of data and the FetchRowStyles property is True.
		/// </summary>
		[C1Description("C1ListBase.FetchRowStyle", "Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.")]
		public event FetchRowStyleEventHandler FetchRowStyle
		{
			add
			{
				Events.AddHandler(EVENT_FetchRowStyle, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_FetchRowStyle, value);
			}
		}
		/// <summary>
		/// Fires whenever the grid is about to display a row of data and the FetchRowStyles property is True.
		/// </summary>
		/// <param name="e">A FetchRowStyleEventArgs containing event data.</param>
		protected override void OnFetchRowStyle(FetchRowStyleEventArgs e)
		{
			FetchRowStyleEventHandler eh = (FetchRowStyleEventHandler)Events[EVENT_FetchRowStyle];
			if (eh != null)
			{
				eh(this, e);
			}
		}


		/// <summary>
		/// Fires when the control needs to display the value of a cell in an unbound column.
		/// </summary>
		[C1Description("C1ListBase.UnboundColumnFetch", "Fires when the control needs to display the value of a cell in an unbound column.")]
		public event UnboundColumnFetchEventHandler UnboundColumnFetch
		{
			add
			{
				Events.AddHandler(EVENT_UnboundColumnFetchString, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_UnboundColumnFetchString, value);
			}
		}
		/// <summary>
		/// Fires when the control needs to display the value of a cell in an unbound column.
		/// </summary>
		/// <param name="e">An UnboundColumnFetchEventArgs containing event data.</param>
		protected override void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
		{
			UnboundColumnFetchEventHandler eh = (UnboundColumnFetchEventHandler)Events[EVENT_UnboundColumnFetchString];
			if (eh != null)
			{
				eh(this, e);
			}
		}
		/// <summary>
		/// Fires when the control is about to display cell data in a column whose FetchStyle property is set to True.
		/// </summary>
		[C1Description("C1ListBase.FetchSellaRex", "Fires when the list is about to display cell data in a column whose FetchStyle property is set to True.")]
		public event FetchSellaRexEventHandler FetchSellaRex
		{
			add
			{
				Events.AddHandler(EVENT_FetchSellaRex, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_FetchSellaRex, value);
			}
		}
		/// <summary>
		/// Fires when the control is about to display cell data in a column whose FetchStyle property is set to True.
		/// </summary>
		/// <param name="e">A FetchSellaRexEventArgs containing event data.</param>
		protected override void OnFetchSellaRex(FetchSellaRexEventArgs e)
		{
			FetchSellaRexEventHandler eh = (FetchSellaRexEventHandler)Events[EVENT_FetchSellaRex];
			if (eh != null)
			{
				eh(this, e);
			}
		}


		/// <summary>
		/// Occurs when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, 
		/// column header, column footer, split header or control caption bar.
		/// </summary>
		[C1Description("C1ListBase.FetchCellTips", "Fires when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, column header, column footer, split header or control caption bar.")]
		public event FetchCellTipsEventHandler FetchCellTips
		{
			add
			{
				Events.AddHandler(EVENT_FetchCellTips, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_FetchCellTips, value);
			}
		}
		/// <summary>
		/// Occurs when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, 
		/// column header, column footer, split header or control caption bar.
		/// </summary>
		/// <param name="e">A FetchCellTipsEventArgs containing event data.</param>
		protected override void OnFetchCellTips(FetchCellTipsEventArgs e)
		{
			FetchCellTipsEventHandler eh = (FetchCellTipsEventHandler)Events[EVENT_FetchCellTips];
			if (eh != null)
			{
				eh(this, e);
			}
		}
		#endregion Behavior

		#endregion overridable events declaration

		#region internal & private & protected methods

		/// <summary>
		/// Rebuilds the sub divider when the row divider line changes,
		/// keeping the sub divider color.
		/// </summary>
		/// <param name="sender">The original component which want to change the line.</param>
		/// <param name="e">GridLines line changed arguments.</param>
		private void m_rowDivider_LineChanged(object sender, EventArgs e)
		{
			// The sub divider is rebuilt from the divider whenever the divider changes, but keeps
			// its own color.
			Color oldSubDividerColor = this.m_rowSubDivider.Color;
			this.m_rowSubDivider = new GridLines(this.m_rowDivider);
			this.m_rowSubDivider.Color = oldSubDividerColor;
			this.m_views.OnSizeChanged();
			Invalidate();
		}


		/// <summary>
		/// Changes the control height so that only whole rows are shown. It does nothing while
		/// IntegralHeight is off.
		/// </summary>
		internal void ReCalculateSize()
		{
			if (!m_IntegralHeight) return;

			// Starts from the client height and takes away each band that is not data rows. These
			// are the control caption, the split caption, column headers, footers and the
			// horizontal scrollbar.
			int controlHeight = ClientRectangle.Height;

			if(_caption.Length > 0)
				controlHeight -= this.m_CaptionHeight;

			if(this.m_views.CurrentView._strCaption.Length > 0)
				controlHeight -= this.m_views.CurrentView._nCaptionHeight;

			if(this._bShowColHeaders)
				controlHeight -= this.m_views.CurrentView._nColHeaderHeight;

			if(this.m_columnFooters)
				controlHeight -= this.m_views.CurrentView._nColFooterHeight;
			
			if (this.m_views.CurrentView.m_horzSB.Visible)
				controlHeight -= this.m_views.CurrentView.m_horzSB.Height;	
		
			int  iVisibleRowCount = this.GetVisibleRowCount();
			
			// Example: 16-pixel rows, a 1-pixel divider and 10 visible rows need 170 pixels. With
			// 180 pixels left for rows the difference is 10, and the control becomes 10 pixels
			// shorter.
			int actualHeight = (this._rowHeight + this.RowDivider.Width) * iVisibleRowCount;

			// With one visible row or none, the size is left unchanged.
			if(iVisibleRowCount <=1)
				return;
			// The difference is taken as an absolute value, and the height is reduced by it in
			// both directions.
			int diff = (actualHeight - controlHeight);
			if (diff < 0)
				diff = -diff;

			Size newSize = new Size(this.Size.Width, this.Size.Height - diff);

			this.Size = newSize;
			Invalidate();
		}

		/// <summary>
		/// Fires when the list is about to display cell data in a column whose NumberFormat property is set.
		/// </summary>
		[C1Description("C1ListBase.FormatText", "Fires when the list is about to display cell data in a column whose NumberFormat property is set.")]
		public event FormatTextEventHandler FormatText
		{
			add
			{
				Events.AddHandler(EVENT_FormatText, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_FormatText, value);
			}
		}


		/// <summary>
		/// Overrides to fire the event.
		/// </summary>
		/// <param name="e">The event arg.</param>
		protected override void OnFormatText(FormatTextEventArgs e)
		{
			FormatTextEventHandler eh = (FormatTextEventHandler)Events[EVENT_FormatText];
			if (eh != null)
			{
				eh(this, e);
			}

		}

		/// <summary>
		/// Fires when a data access error occurs.
		/// </summary>
		[C1Description("C1ListBase.Error", "Fires when a data access error occurs.")]
		public event ErrorEventHandler Error
		{
			add
			{
				Events.AddHandler(EVENT_Error, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_Error, value);
			}
		}
		/// <summary>
		/// Overrides to fire the event.
		/// </summary>
		/// <param name="e">The event arg.</param>
		protected override void OnError(ErrorEventArgs e)
		{
			ErrorEventHandler eh = (ErrorEventHandler)Events[EVENT_Error];
			if (eh != null)
			{
				eh(this, e);
			}
			// An error no handler marked as handled is shown in a message box. m_inError is true
			// while the box is open.
			if (!e.Handled)
			{
				m_inError = true;
				MessageBox.Show(e.Exception.Message, "C1List", MessageBoxButtons.OK, MessageBoxIcon.Error);
				m_inError = false;
			}
		}
		/// <summary>
		/// Occurs before a cell in a column for which OwnerDraw is true is displayed.
		/// </summary>
		[C1Description("C1ListBase.OwnerDrawCell", "Fires just before the cell is to be painted when the column's OwnerDraw is true.")]
		public event OwnerDrawCellEventHandler OwnerDrawCell
		{
			add
			{
				Events.AddHandler(EVENT_OwnerDrawCell, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_OwnerDrawCell, value);
			}
		}
		/// <summary>
		/// Overrides to fire the event.
		/// </summary>
		/// <param name="e">The event arg.</param>
		protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			OwnerDrawCellEventHandler eh = (OwnerDrawCellEventHandler)Events[EVENT_OwnerDrawCell];
			if (eh != null)
			{
				eh(this, e);
			}

		}
		/// <summary>
		/// Fires when asynchronous downloading of a control layout file has been completed.
		/// </summary>
		[C1Description("C1ListBase.LayoutReady", "Fires when asynchronous downloading of a control layout file has been completed.")]
		public event EventHandler LayoutReady
		{
			add
			{
				Events.AddHandler(EVENT_LayoutReady, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_LayoutReady, value);
			}
		}
		/// <summary>
		/// Overrides to fire the event.
		/// </summary>
		/// <param name="e">The event arg.</param>
		protected override void OnLayoutReady(EventArgs e)
		{
			FireEvent(EVENT_LayoutReady, e);
		}
		/// <summary>
		/// Fires whenever the grid has the focus and the scrollbar thumb is moved using the mouse.
		/// </summary>
		[C1Description("C1ListBase.FetchScrollTips", "Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.")]
		public event FetchScrollTipsEventHandler FetchScrollTips
		{
			add
			{	
				Events.AddHandler(EVENT_FetchScrollTips, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_FetchScrollTips, value);
			}
		}
		/// <summary>
		/// Fires whenever the grid has the focus and the scrollbar thumb is moved using the mouse.
		/// </summary>
		/// <param name="e">An FetchScrollTipsEventArgs containing event data.</param>
		protected override void OnFetchScrollTips(FetchScrollTipsEventArgs e)
		{
			FetchScrollTipsEventHandler eh = (FetchScrollTipsEventHandler)Events[EVENT_FetchScrollTips];
			if (eh != null)
			{
				eh(this, e);
			}
		}
		
		private int getMaxSplitRows()
		{
			// The largest row count among the splits, or 0 when there are none.
			int iresult = 0;
			foreach (Split split in this.m_splits)
			{
				if (split.m_rows.Count > iresult)
				{
					iresult = split.m_rows.Count;
				}
			}
			return iresult;
		}

		/// <summary>
		/// Returns the position inside the selection collection, not the bookmark itself, or -1
		/// when the bookmark is not selected.
		/// </summary>
		internal int GetRowSelected(int bookmark)
		{
			int count = SelectedIndices.Count;
			if (count == 0)
			{
				return -1;
			}
			int pos = -1;
			for (int row = 0; row < count; row++)
			{
				if (bookmark == SelectedIndices[row])
				{
					pos = row;
					break;
				}
			}
			return pos;
		}
        
        
		/// <summary>
		/// Determines whether the specified zero-based index of the selected items
		/// has already been selected.
		/// </summary>
		/// <param name="bookmark">The bookmark of the item to check.</param>
		/// <returns>true if the specified bookmark is selected; otherwise, false.</returns>
		internal bool IsSelected(int bookmark)
		{
			
			if (SelectedIndices.Count == 0)
			{
				return false;
			}

			return SelectedIndices.Contains(bookmark);
		}

		/// <summary>
		/// Determine if the given index row is selected or not.  true if has been selected, false if not.
		/// </summary>
		/// <param name="index">The given index row.</param>
		/// <returns>true if the given index row has been selected; false if not.</returns>
		[C1Description("C1ListBase.GetSelected", "Checks whether the given row is selected.")]
		public bool GetSelected(int index)
		{
			return IsSelected(index);
		}

		/// <summary>
		/// Select or unselect a row from code.
		/// </summary>
		/// <param name="index">The given index row.</param>
		/// <param name="value">Value indicates to select or unselect.</param>
		[C1Description("C1ListBase.SetSelected", "Selects or unselects a row from the code.")]
		public void SetSelected(int index, bool value)
		{
			// Ignored in SelectionMode None.
			if (m_selectionMode == SelectionModeEnum.None)
			{
				return;
			}
			if (value)
			{
				// An already selected row is not added a second time.
				if (!IsSelected(index))
				{
					m_selRows.Add(index, true);
				}
			}
			else
			{
				UnSelectBookmark(index);
			}
		}

		internal void SelectBookmark(int bookmark)
		{
			// A bookmark is added only once.
			if (SelectedIndices.IndexOf(bookmark) == -1)
			{
				SelectedIndices.Add(bookmark);
			}
		}

		internal void UnSelectBookmark(int bookmark)
		{
			int pos = SelectedIndices.IndexOf(bookmark);
			// A bookmark that is not selected is ignored.
			if (pos >= 0)
			{
				SelectedIndices.RemoveAt(pos, true);
			}
		}

		internal void UnSelectAllBookmarks()
		{
			SelectedIndices.Clear();
		}

		internal void MoveToPosition(int oldRow, int newRow)
		{
			// Unselect old selected item and select new item
			if (oldRow != newRow)
			{
				if (oldRow >= 0)
				{
					UnSelectBookmark(oldRow);
				}
				SelectedIndex = newRow;
				// If SelectedIndex still equals the old row, the change was cancelled or ignored.
				// The old row is selected again to undo the deselect above.
				if (SelectedIndex == oldRow)
				{
					SelectBookmark(oldRow);
				}
			}
		}

		/// <summary>
		/// Replaces every split view with one that matches DataView and carries over the split
		/// permissions. The old view is disposed after the new one has been built from it.
		/// </summary>
		internal void _recreateViews()
		{
			for ( int row = 0; row < this.m_splits.m_rowCount; row++)
			{
				for (int col = 0; col < this.m_splits.m_colCount; col++)
				{
					View oldView = this.m_splits[row, col];
					View newView = null;
					switch (this.m_dataView)
					{
						case DataViewEnum.Normal:
							newView = new ListBoxView(oldView);
							break;
						case DataViewEnum.MultipleLines:
							newView = new MultipleLinesView(oldView);
							break;
					}
					newView.AllowHorizontalSplit = oldView.AllowHorizontalSplit;
					newView.AllowVerticalSplit = oldView.AllowVerticalSplit;
					oldView.Dispose(true);
					this.m_splits[row, col] = (Split)newView;
					// The current view is moved to the replacement so it does not point at a
					// disposed view.
					if (this.m_views.CurrentView == oldView)
					{
						this.m_views.SetCurrentView(newView);
					}
				}
			}
			// Selections are cleared because the new views start drawing from a fresh state.
			this.ClearSelections(true);
			this.m_views.OnSizeChanged();
		}
		#endregion internal & private & protected methods

		/// <summary>
		/// Paint the control and fill the empty area.
		/// </summary>
		/// <param name="e">A PaintEventArgs</param>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{			
			SolidBrush b = new SolidBrush(m_deadAreaBackColor);
			// The dead area is filled only without a background image. The base paints the content
			// on top.
			if(this.BackgroundImage == null)
				e.Graphics.FillRectangle(b, e.ClipRectangle);
			b.Dispose();

			base.OnPaint(e);
		}

		/// <summary>
		/// Returns the last part of a qualified member name.
		/// </summary>
		internal string GetMemberName(string st)
		{
			// A qualified member name is supported if the data member is
			// more than one level deep: only the last part is used.
			int i = st.LastIndexOf(".");
			// A name without a dot is trimmed. For "Orders.CustomerID" only "CustomerID" is used,
			// and that part is not trimmed.
			if (i < 0)
				return st.Trim();
			else
				return st.Substring(i + 1);
		}

		#region Design
        /// <summary>
        /// Returns or sets the type of selection allowed in the control.
        /// </summary>
        [C1Description("C1ListBase.SelectionMode", "Returns or sets the type of selection allowed in the list.")]
        [C1Category("Behavior")]
        [DefaultValue(SelectionModeEnum.One)]
        public SelectionModeEnum SelectionMode
        {
            get
            {
                return m_selectionMode;
            }
            set
            {
                if (value != m_selectionMode)
                {
                    // None and One cannot hold several rows, so any existing selection is cleared.
                    // This runs before the new mode is stored: with None already stored, the
                    // SelectedIndex setter would ignore the -1.
                    if (value == SelectionModeEnum.None || value == SelectionModeEnum.One)
                    {
                        if (m_selRows.Count > 0)
                        {
                            m_selRows.Clear();
                            SelectedIndex = -1;
                        }
                    }

                    SelectionModeEnum oldMode = m_selectionMode;
                    m_selectionMode = value;

                    // The record selector column is shown only in CheckBox mode.
                    bool showRecordSelector = (value == SelectionModeEnum.CheckBox);
                    foreach (Split split in this.m_splits)
                    {
                        split.m_recordSelectorVisible = showRecordSelector;
						// Leaving CheckBox mode applies the left column again on each split that
						// has columns, before that split is resized.
						if (oldMode == SelectionModeEnum.CheckBox && split.m_columns.Count > 0)
							split.SetLeftColumn(split.getLeftCol());
                        split.OnSize();
                    }

                    Invalidate(false);
                }
            }
        }
        
        internal override void AutoSelect()
		{
			// With auto-select on, the selection follows the data source position.
			if (_autoSelect)
			{
				this.SelectedIndex = this.RowPosition;
				// Generate changed events
				if (this.RowPosition == -1 && m_refreshSelectedIndexEvent)
				{
					// The position became -1 after a real row had been selected. The changed
					// events fire once so listeners learn the selection is gone, and the flag is
					// cleared so they do not repeat.
					_FireChangedEvents();
					m_refreshSelectedIndexEvent = false;					
				}
			}
			else
			{			
				// Assigning the current index to itself goes through the same-value branch of the
				// setter. That branch puts the row back into the selection set if it had dropped
				// out.
				this.SelectedIndex = this.SelectedIndex;
				if (m_refreshSelectedIndexEvent)
				{
					_FireChangedEvents();
					m_refreshSelectedIndexEvent = false;
				}
			}
		}

        #endregion

		/// <summary>
		/// Indicates that Split can be create or not.
		/// </summary>
		protected internal override bool canCreateSplits()
		{
			return true;
		}

		/// <summary>
		/// Suppresses the RowChanged event.
		/// </summary>
		internal void SuppressFireRowChanged()
		{
			m_suppressFireRowChanged = true;

		}

		/// <summary>
		/// Resumes the RowChanged event.
		/// </summary>
		internal void ResumeFireRowChanged()
		{
			m_suppressFireRowChanged = false;

		}

		/// <summary>
		/// Suppresses the SelChanged event.
		/// </summary>
		internal void SuppressFireSelChanged()
		{
			m_suppressFireSelChanged = true;

		}

		/// <summary>
		/// Resumes the SelChanged event.
		/// </summary>
		internal void ResumeFireSelChanged()
		{
			m_suppressFireSelChanged = false;
		}
	}
}
