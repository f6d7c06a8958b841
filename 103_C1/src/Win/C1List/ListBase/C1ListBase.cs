using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.C1List.Design;
using C1.Win.C1List.Util;

namespace C1.Win.C1List.ListBase
{
	/// <summary>
	/// Displays data from a single database table in columns (fields)
	/// and rows (records).
	/// </summary>

	public abstract class C1ListBase : Frame
	{
		private System.ComponentModel.Container components = null;

		#region Constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		protected C1ListBase()
		{
			m_dataTable = new System.Data.DataTable();
			m_dataMode = DataModeEnum.Normal;

			RowDivider.Style = LineStyleEnum.None;
			// The sub-divider is copied from the divider after the handler is attached so it
			// starts with the same settings.
			m_rowDivider.LineChanged += new C1.Win.C1List.Util.GridLines.LineStyleEventHandler(RowDividerChanged);
			m_rowSubDivider = new GridLines(m_rowDivider);
			m_deadAreaBackColor = System.Drawing.SystemColors.ControlDark;

			// needed for designtime support
			if (Splits[0] != null && DisplayMember != string.Empty && Splits[0].DisplayColumns.Count > 0)
			{
				Splits[0].DisplayColumns[DisplayMember].Style.BackColor = System.Drawing.SystemColors.Info;
			}
		}

		#endregion

		#region protected Dispose method
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// The handler is detached before base disposal so a divider shared elsewhere does not
			// keep this control alive or call into it once disposed.
			m_rowDivider.LineChanged -= new C1.Win.C1List.Util.GridLines.LineStyleEventHandler(RowDividerChanged);
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region private Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Signals the object that initialization is complete.
		/// </summary>
		[C1Description("Signals the object that initialization is complete.")]
		public override void EndInit()
		{
			base.EndInit();
			// Sizes that depend on the settings are worked out only after initialization has
			// finished and every property is set.
			if (m_IntegralHeight)
			{
				ReCalculateSize();
			}
			if (this.SpringMode)
			{
				foreach (View myView in m_splits)
				{
					myView.CalcSpringColumnRatio();
				}
			}

			SynzentaToer();
		}


		internal override View CreateView()
		{
			return	new ListBaseView(this);
		}

		
		internal override View CreateView(View other)
		{
            View _v= new ListBaseView(other);
            return _v;
		}

		/// <summary>
		/// Initializes the conatined objects that constitute the
		/// Style hierarchy(S)
		/// </summary>
		protected override void InitializeStyles()
		{
			base.InitializeStyles ();
		}

		internal override void OnCreated()
		{
			// In the designer with no data, two placeholder columns are made so the control shows
			// a layout.
			if (m_data == null && IsDesignMode())
			{
				C1DataColumn _col;
				// create default columns
				_col = new C1DataColumn();
				_col.Ordinal = 0;
				m_gridColumns.Add(_col);

				_col = new C1DataColumn();
				_col.Ordinal = 1;
				m_gridColumns.Add(_col);
			}
			base.OnCreated();
		}

		internal override void OnCurrentPositionChanged(int newpos)
		{
			// Assigned only when it differs, so the setter runs once per move and does not loop
			// with the currency manager.
			if (SelectedIndex != newpos)
			{
				SelectedIndex = newpos;
			}
			base.OnCurrentPositionChanged(newpos);
		}

		#region Properties

		/// <summary>
		/// Indicates the data in the control has changed.
		/// </summary>
        protected override void SetDataSource(object datasource, BindingMemberInfo newDisplayMember, bool force)
		{
            base.SetDataSource(datasource, newDisplayMember, force);
			SynzentaToer();
		}

		
		internal void SynzentaToer()
		{
			if (this.DesignMode)
			{
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Specifies if a user is allowed to create horizontal splits.
		/// </summary>
		[DefaultValue(false), Layout,
		C1Category("Display"),
		C1Description("Specifies if a user is allowed to create horizontal splits.")]
		public bool AllowHorizontalSplit
		{
			get
			{
				return m_allowHorzSplit;
			}
			set
			{
				m_allowHorzSplit = value;
				m_views.AllowHorzSplit = value;
				if (this.DesignMode)
				{
					SynzentaToer();
				}
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Specifies if a user is allowed to create vertical splits.
		/// </summary>
		[Layout,
		DefaultValue(false),
		C1Category("Display"),
		C1Description("Specifies if a user is allowed to create vertical splits.")]
		public bool AllowVerticalSplit
		{
			get
			{
				return m_allowVertSplit;
			}
			set
			{
				m_allowVertSplit = value;
				m_views.AllowVertSplit = value;
				if (this.DesignMode)
				{
					SynzentaToer();
				}
			}
		}
		// -----------------------------------------------------
		/// <summary>
		/// Specifies if a user is allowed to resize the rows in the list.
		/// </summary>
		[C1Description("Specifies if a user is allowed to resize the rows in the list.")]
		[Browsable(false)]
		[Layout,
        C1Category("Behavior"),
        DefaultValue(RowSizingEnum.AllRows)]
		public RowSizingEnum AllowRowSizing
		{
			get
			{
				return m_views.CurrentView._allowRowSizing;
			}
			set
			{
				// Nothing is done when the value already matches the current split's setting.
				if (value != this.AllowRowSizing)
				{
					foreach (Split mySplit in m_splits)
					{
						mySplit.AllowRowSizing = value;
					}
				}
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Enables/disables interactive column movement.
		/// </summary>
		[C1Description("Enables/disables interactive column movement."),
		C1Category("Behavior"),
		DefaultValue(true)]
		public bool AllowColMove
		{
			get
			{
				return m_views.CurrentView._bAllowColMove;
			}
			set
			{
				foreach (Split mySplit in m_splits)
				{
					mySplit.AllowColMove = value;
				}
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Determines if a list or split displays odd-numbered rows
		/// in one style and even-numbered rows in another.
		/// </summary>
		[C1Description("Determines if a list or split displays odd-numbered rows in one style and even-numbered rows in another."),
		C1Category("Appearance"),
		DefaultValue(false),
		Layout]
		public bool AlternatingRows
		{
			get
			{
				return m_views.CurrentView._bAlternatingRows;
			}
			set
			{
				foreach (Split mySplit in m_splits)
				{
					mySplit.AlternatingRowStyle = value;
				}
				this.Invalidate();
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Determines the separation string for columns when using
		/// the AddItem method in AddItem mode.
		/// </summary>
		[C1Description("Determines the separation string for columns when using the AddItem method in AddItem mode."),
		C1Category("Data")]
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

		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the bookmark identifying the current row in the list.
		/// </summary>
		[C1Description("Returns or sets the bookmark identifying the current row in the list."),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public int Bookmark
		{
			get
			{
				// With no data source bound there is no position, so -1 is returned and
				// assignments are ignored.
				if (m_currencyManager != null)
					return m_currencyManager.Position;
				return -1;
			}
			set
			{
				if (m_currencyManager != null)
					m_currencyManager.Position = value;
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the Style object that controls the appearance of the caption area.
		/// </summary>
		[C1Description("Returns or sets the Style object that controls the appearance of the caption area."),
		C1Category("Styles"),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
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
        
		// -----------------------------------------------------
		/// <summary>
		/// Determines whether the list displays a pop-up text window
		/// when the cursor is idle.
		/// </summary>
		[C1Description("Determines whether the list displays a pop-up text window when the cursor is idle."),
		C1Category("Display"),
		DefaultValue(CellTipEnum.NoCellTips), Layout]
		public CellTipEnum CellTips
		{
			get
			{
				return m_cellTipType;
			}
			set
			{
				m_cellTipType = value;
				// Restarting the timer makes the delay count from now, not from an earlier start.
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

		// -----------------------------------------------------
		/// <summary>
		/// Determines the amount of time before the cell tip window is displayed.
		/// </summary>
		[C1Description("Determines the amount of time before the cell tip window is displayed."),
		DefaultValue(500), C1Category("Display"), Layout]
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
					// Zero or a negative delay falls back to 500 ms, because a timer interval must
					// be positive.
					if (value <= 0)
					{
						value = 500;
					}
					m_cellTipsDelay = value;
					m_cellTipTimer.Interval = value;
				}
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the width of the cell tip window.
		/// </summary>
		[DefaultValue(0),
		C1Description("Returns or sets the width of the cell tip window."),
		C1Category("Display"),
		Layout]
		public int CellTipsWidth
		{
			get
			{
				return m_cellTipWidth;
			}
			set
			{
				// -1 is allowed as a special width; smaller values are rejected.
				if (value < -1)
				{
					throw (new ArgumentOutOfRangeException(C1Localizer.GetString("Value should be greater than -1.")));
				}
				m_cellTipWidth = value;
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the column position of the current cell.
		/// </summary>
		[C1Description("Returns or sets the column position of the current cell."),
		Browsable(false),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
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

		// -----------------------------------------------------
		/// <summary>
		/// Specifies whether footers are displayed.
		/// </summary>
		[DefaultValue(false),
		C1Description("Specifies whether footers are displayed."),
		C1Category("Display"),
		Layout]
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
					foreach (View aview in m_splits)
					{
						aview._bShowColFooters = value;
					}
					m_views.OnSizeChanged();
                    Invalidate();
				}
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Specifies whether headers are displayed.
		/// </summary>
		[DefaultValue(true),
		C1Description("Specifies whether headers are displayed."),
		C1Category("Display"),
		Layout
		]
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
					foreach (View aview in m_splits)
					{
						aview._bShowColHeaders = value;
					}
					_bShowColHeaders = value;
					m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the height of the column headers.
		/// </summary>
		[C1Category("Display"), C1Description("Returns or sets the height of the column headers.")]
		public int ColumnCaptionHeight
		{
			get
			{
				return m_views.CurrentView._nColHeaderHeight;
			}
			set
			{
				if (value < 0)
					throw (new ArgumentOutOfRangeException("Value can not be less than zero."));
				else if (m_views.CurrentView._nColHeaderHeight != value)
				{
					// Zero selects the default height, the caption font height plus 4; a 13 pixel
					// font gives 17.
					if(value==0)
						m_views.CurrentView._nColHeaderHeight = m_views.CurrentView.m_styleCaption.Font.Height + 4;
					else
						m_views.CurrentView._nColHeaderHeight = value;
					m_views.CurrentView.OnSize();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Provides support for the -Property Browser- to determine if the property
		/// should be serilaized to the host file.
		/// </summary>
		virtual protected bool ShouldSerializeColumnCaptionHeight()
		{
			bool result = true;
			// make sure Font is not null
			if (m_views.CurrentView.m_styleHeading != null && m_views.CurrentView.m_styleHeading.Font != null)
				result = (m_views.CurrentView._nColHeaderHeight != m_views.CurrentView.m_styleHeading.Font.Height + 4);
			return result;
		}

		/// <summary>
		/// Selects the default value in the VB IDE 
		/// when the developer issues a restore to defualt.
		/// </summary>
		virtual protected void ResetColumnCaptionHeight()
		{
			if (m_views.CurrentView.m_styleHeading != null && m_views.CurrentView.m_styleHeading.Font != null)
				m_views.CurrentView._nColHeaderHeight = m_views.CurrentView.m_styleHeading.Font.Height + 4;
		}


		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the height of the column footers.
		/// </summary>
		[C1Description("Returns or sets the height of the column footers."),
		C1Category("Display")]
		public int ColumnFooterHeight
		{
			get
			{
				return m_views.CurrentView._nColFooterHeight;
			}
			set
			{
				if (value < 0)
					throw (new ArgumentOutOfRangeException(C1Localizer.GetString("Value greater than or equal to zero is valid.")));
				else
				{
					if (m_views.CurrentView._nColFooterHeight != value)
					{
						// Zero selects the default height, the footer font height plus 4.
						if(value==0)
							m_views.CurrentView._nColFooterHeight = m_views.CurrentView.m_styleFooter.Font.Height + 4;
						else
							m_views.CurrentView._nColFooterHeight = value;
						m_views.CurrentView.OnSize();
						Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Provides support for the -Property Browser- to determine if the property
		/// should be serilaized to the host file.
		/// </summary>
		virtual protected bool ShouldSerializeColumnFooterHeight()
		{
			bool result = true;
			// make sure Font isn't null
			if (m_views.CurrentView.m_styleFooter != null && m_views.CurrentView.m_styleFooter.Font != null)
				result = (m_views.CurrentView._nColFooterHeight != m_views.CurrentView.m_styleFooter.Font.Height + 4);
			return result;
		}
		/// <summary>
		/// Selects the default value in the VB IDE 
		/// when the developer issues a restore to defualt.
		/// </summary>
		virtual protected void ResetColumnFooterHeight()
		{
			if (m_views.CurrentView.m_styleFooter != null && m_views.CurrentView.m_styleFooter.Font != null)
				m_views.CurrentView._nColFooterHeight = m_views.CurrentView.m_styleFooter.Font.Height + 4;
		}


		// -----------------------------------------------------
		/// <summary>
		/// Returns a collection of C1DataColumn objects.
		/// </summary>
		[C1Description("Returns a collection of C1DataColumn objects."),


		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden),
		C1Category("Data")]
		public C1DataColumnCollection Columns
		{
			get
			{
				return m_gridColumns;
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the visibility of the current cell.
		/// </summary>
		[C1Description("Returns or sets the visibility of the current cell."),
		Browsable(false),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden),
		Obsolete("Will be removed.")]
		public bool CurrentCellVisible
		{
			get
			{
				return ((Split)m_views.CurrentView).CurrentCellVisible;
			}
			set
			{
				// Only true is passed on; assigning false has no effect.
				if (value)
				{
					foreach (Split mySplit in m_splits)
					{
						mySplit.CurrentCellVisible = true;
					}
				}
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Specifies the normal or additem mode.
		/// </summary>
		[C1Category("Data"),
		DefaultValue(DataModeEnum.Normal),
		C1Description("Specifies the normal or additem mode.")]
		public DataModeEnum DataMode
		{
			get
			{
				return m_dataMode;
			}
			set
			{
				// Setting the same mode again does nothing, so an AddItem table keeps its rows.
				if (m_dataMode != value)
				{
					m_dataMode = value;
					if (m_dataMode == DataModeEnum.Normal)
					{
						m_isBoundMode = true;
					}
					else
					{
						m_isBoundMode = false;
						// Switching to AddItem mode always starts with a new, empty table bound as
						// the data source, dropping any earlier bound data.
						m_dataTable = new System.Data.DataTable();
						SetDataSource(m_dataTable, new BindingMemberInfo(""), false);
					}
				}
			}
		}
		
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the method by which the list will display data.
		/// </summary>
		[C1Category("Display"),
		DefaultValue(DataViewEnum.Normal),
		C1Description("Returns or sets the method by which the list will display data."),
		Layout]
		public DataViewEnum DataView
		{
			get
			{
				return this.m_dataView;
			}
			set
			{
				if (m_dataView != value)
				{
					m_dataView = value;
					this._recreateViews ();
					this.Invalidate ();
				}
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Controls the background color of the dead area in the list.
		/// </summary>
		[C1Description("Controls the background color of the dead area in the list."),
		C1Category("Appearance")]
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
        
		// -----------------------------------------------------
		/// <summary>
		/// Specifies column width for auto-created columns.
		/// </summary>
		[DefaultValue(0),
		C1Description("Specifies column width for auto-created columns."),
		C1Category("Data"),
		Layout]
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
		
		// -----------------------------------------------------
		/// <summary>
		/// Indicates which list column will be the destination after cell movement.
		/// </summary>
		[C1Description("Indicates which list column will be the destination after cell movement."),
		Browsable(false),
		Obsolete("Will be removed.")]
		public int DestinationCol
		{
			get
			{
				return m_destProps.Col;
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Indicates which list row will be the destination after cell movement.
		/// </summary>
		[C1Description("Indicates which list row will be the destination after cell movement."),
		Browsable(false),
		Obsolete("Will be removed.")]
		public int DestinationRow
		{
			get
			{
				return m_destProps.Row;
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Indicates which list split will be the destination after cell movement.
		/// </summary>
		[C1Description("Indicates which list split will be the destination after cell movement."),
		Browsable(false),
		Obsolete("Will be removed.")]
		public int DestinationSplit
		{
			get
			{
				return m_destProps.Split;
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Determines how the list displays rows below the last data row.
		/// </summary>
		[C1Description("Returns or sets a value that determines how the list displays rows below the last data row."),
		DefaultValue(false),
		C1Category("Display"),
		Layout]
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

		
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an even-numbered row.
		/// </summary>
		[C1Description("Returns or sets the Style object that controls the appearance of an even-numbered row."),
		C1Category("Styles"),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public Style EvenRowStyle
		{
			get
			{
				// Reading this style marks that alternating row styles were asked for.
				m_isNotSetNormalStyle = true;
				return m_styleEvenRow;
			}
			set
            {
                m_styleEvenRow = value;

            }
		}

		// -----------------------------------------------------
		/// <summary>
		/// When True, applies right to left text functionality.
		/// </summary>
		[C1Category("Appearance"),
		C1Description("When True, applies right to left text functionality.")]
		public new System.Windows.Forms.RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			set
			{
				base.RightToLeft = value;
				m_views.OnSizeChanged();
				Invalidate ();
			}
		}
	
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets whether the last column will extend to fill the dead area of the list.
		/// </summary>
		[C1Description("Returns or sets whether the last column will extend to fill the dead area of the list."),
		DefaultValue(false),
		C1Category("Display"),
		Layout]
		public bool ExtendRightColumn
		{
			get
			{
				return m_views.CurrentView._bExtendRightCol;
			}
			set
			{
				foreach (View aview in m_splits)
				{
					aview._bExtendRightCol = value;
				}
				m_views.OnSizeChanged();
				Invalidate();
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Specifies whether the FetchRowStyle event will be fired.
		/// </summary>
		[C1Description("Specifies whether the FetchRowStyle event will be fired."), DefaultValue(false), C1Category("Behavior")]
		public bool FetchRowStyles
		{
			get
			{
				return m_views.CurrentView._bFetchRowStyle;
			}
			set
			{
				foreach (View aview in m_splits)
				{
					aview._bFetchRowStyle = value;
				}
				Invalidate ();
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets a value containing the bookmark for the first visible row in a list or split.
		/// </summary>
		[C1Description("Returns or sets a value containing the bookmark for the first visible row in a list or split."),
		Browsable(false), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public int TopIndex
		{
			get
			{
				return ((Split)m_views.CurrentView).FirstRow;
			}
			set
			{
				foreach (Split aSplit in m_splits)
				{
					aSplit.FirstRow = value;
				}
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the column width for each column in the control.
		/// </summary>
		[C1Category("Appearance"),
		C1Description("Returns or sets the column width for each column in the control."),
		DefaultValue(-1)
		]
		public int ColumnWidth
		{
			get
			{
				if (Columns.Count == 0)
				{
					return -1;
				}
				else if ((this.Splits.Count > 0) && (this.Splits[0] != null))
				{
					if (this.IsUniformColumnWidth())
					{
						if (FocusedSplit != null && FocusedSplit.DisplayColumns.Count > 0)
						{
							// The source might use ListBase data columns on one of the Splits but
							// others may have different ordinals on their display columns hence
							// the direct use of index 0.
							//
							return this.Splits[0].DisplayColumns[0].Width;
						}
						else
						{
							// The source might use ListBase data columns on one of the Splits but
							// others may have different ordinals on their display columns.
							// Returning -1 will tell the calling code to resort to other means
							// of detecting uniform width.
							//
							return -1;
						}
					}
					else
					{
						//make it consistent whether springmode or not.
						return -1;
					}
				}
				else
				{
					//make it consistent whether springmode or not.
					return -1;
				}
			}

			set
			{
				// -1 is allowed; 1073741823 is 2^30 - 1, the largest width accepted.
				if ( (value < -1) || (value > 1073741823))
				{
					throw new System.ArgumentOutOfRangeException();
				}
				//set the width of columns in all splits.
				foreach (Split mySplit in this.Splits)
				{
					foreach (C1DisplayColumn colInfo in mySplit.DisplayColumns)
					{
						colInfo.Width = value;
					}
				}
			}
		}


		/// <summary>
		/// True when every display column in every split has the same width; with no columns at all
		/// this is also true.
		/// </summary>
		private bool IsUniformColumnWidth()
		{
			int colWidth = -1;
			foreach (Split mySplit in this.Splits)
			{
				foreach (C1DisplayColumn colInfo in mySplit.DisplayColumns)
				{
					// -1 marks "no width seen yet", so a column whose width is -1 lets the next
					// width be accepted without a mismatch.
					if (colWidth != -1 && colWidth != colInfo.Width)
						return false;
					colWidth = colInfo.Width;
				}
			}
			return true;
		}

		// -----------------------------------------------------
		/// <summary>
		/// Determines the appearance of the list.
		/// </summary>
		[C1Category("Appearance"),
		C1Description("Determines the appearance of the list."),
		Layout,
		DefaultValue(FlatModeEnum.System)]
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
					// Glyph images are swapped only when visual styles are available; without them
					// the stored images always stay in use.
					if (C1.Win.C1List.Util.C1XpTheme.Available)
					{
						if (value == FlatModeEnum.System)
						{
							// The first bitmap fixes the size for both themed glyphs, so the open
							// and close images stay the same size.
							Bitmap ResourceImage = (Bitmap)m_resources[ImageResourcesEnum.Close];
							int w = ResourceImage.Width;
							int h = ResourceImage.Height;
							Bitmap buf = new Bitmap(w, h);
							using (Graphics g = Graphics.FromImage(buf))
							{
								this._theme.DrawGlyphTreeOpenClose(g, new Rectangle (0, 0, w, h), true);
							}

							m_resources[ImageResourcesEnum.Close] = buf;
							Bitmap buf1 = new Bitmap (w, h);
							using (Graphics g = Graphics.FromImage(buf1))
							{
								this._theme.DrawGlyphTreeOpenClose(g, new Rectangle(0, 0, w, h), false);
							}
							m_resources[ImageResourcesEnum.Open] = buf1;
						}
						else if (m_flatMode == FlatModeEnum.System)//from System to other 
						{
							// get the resources that were overwritten earlier with xp theme
							this.LoadOpenResource ();
							this.LoadCloseResource ();
						}
					}
					// The mode is stored after the glyph swap because the branch above compares
					// against the old mode.
					m_flatMode = value;
					switch (value)
					{
						case FlatModeEnum.Standard:
						case FlatModeEnum.System:
							m_styleHeading.Borders.BorderType = BorderTypeEnum.Raised;
							break;
						case FlatModeEnum.Flat:
						case FlatModeEnum.Popup:
							m_styleHeading.Borders.BorderType = BorderTypeEnum.Flat;
							// Flat headings drop their left and top borders; switching back to
							// Standard only sets Raised and does not restore those widths.
							m_styleHeading.Borders.Left = 0;
							m_styleHeading.Borders.Top = 0;
							break;
					}
					Invalidate();
				}
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Returns the Style object that controls the appearance of column footers.
		/// </summary>
		[C1Description("Returns the Style object that controls the appearance of column footers."),
		C1Category("Styles"),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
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
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns the Style object that controls the appearance of column heading.
		/// </summary>
		[C1Description("Returns the Style object that controls the appearance of column heading."),
		C1Category("Styles"),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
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

		// -----------------------------------------------------
		/// <summary>
		/// Returns the Style object that controls the appearance of hight light row.
		/// </summary>
		[C1Description("Returns the Style object that controls the appearance of hight light row."),
		C1Category("Styles"),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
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

		// -----------------------------------------------------
		/// <summary>
		/// Returns the HBar object that controls the appearance of the horizontal scrollbar.
		/// </summary>
		[C1Description("Returns the HBar object that controls the appearance of the horizontal scrollbar."),
		C1Category("ScrollBars"),
		Browsable(true)]
		public HBar HScrollBar
		{
			get
			{
				if (m_views.CurrentView != null) return m_views.CurrentView.m_horzSB;

				return null;
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the VBar object that controls the appearance of the vertical scrollbar.
		/// </summary>
		[C1Description("Returns or sets the VBar object that controls the appearance of the vertical scrollbar."),
		C1Category("ScrollBars")]
		public VBar VScrollBar
		{
			get
			{
				if (m_views.CurrentView != null) return m_views.CurrentView.m_vertSB;

				return null;
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Controls whether partial rows are displayed.
		/// </summary>
		[Browsable(false),
		C1Description("Controls whether partial rows are displayed."),
		DefaultValue(false)]
		public bool IntegralHeight
		{
			get
			{
				return m_IntegralHeight;
			}
			set
			{
				m_IntegralHeight = value;
				if (!IsDesignMode())
					ReCalculateSize();
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the zero-based index of the leftmost column in a list or split.
		/// </summary>
		[C1Description("Returns or sets the zero-based index of the leftmost column in a list or split."),
		Browsable(false), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public int LeftCol
		{
			get
			{
				return m_views.CurrentView.getLeftCol();
			}
			set
			{
				foreach (Split aSplit in m_splits)
				{
					aSplit.LeftCol = value;
				}
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the DataSource field used for incremental search.
		/// </summary>
		[DefaultValue(""),
		C1Category("Data"),
		C1Description("Returns or sets the DataSource field used for incremental search."),
		Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string DisplayMember
		{
			get
			{
				return m_displayMember;
			}
			set
			{
				// Null is stored as an empty string, so getters and length checks never see null.
				if (value == null)
				{
					value = String.Empty;
				}
				// The changed event is raised only for a real change.
				if (m_displayMember != value)
				{
					m_displayMember = value;

					EventArgs e = new EventArgs();
					OnDisplayMemberChanged(e);
				}
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Finds the row in the DataTable containing
		/// the specified value on the specified column.
		/// </summary>
		private int FindRow(object value, C1DataColumn dc)
		{
			// Finds the first row whose value in column dc equals value, comparing by the column's
			// data type; returns -1 when no row matches or there are no rows.
			System.Type dctype = dc.DataType;
			// This throws NullReferenceException for a null value; SelectedValue rejects null
			// before calling here.
			System.Type vtype = value.GetType();

			int maxrows = getMaxRows();
			int ret = -1;
			for (int i = 0; i < maxrows; i++)
			{
				object o = GetData(i, dc);
				// DBNull matches only a DBNull cell; no type conversion is tried for it.
				if (Convert.IsDBNull(value))
				{
					if (Convert.IsDBNull(o))
					{
						ret = i;
						break;
					}
					continue;
				}
				bool match = false;
				try
				{
					// determine column type through mapped type first
					// in order to assign null value to string type
					if (dctype == typeof(System.Int32))
					{
						match = Convert.ToInt32(o, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (dctype == typeof(System.Int16))
					{
						match = Convert.ToInt16(o, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToInt16(value, System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (dctype == typeof(System.Int64))
					{
						match = Convert.ToInt64(o, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (dctype == typeof(System.String))
					{
						// Strings are compared ignoring case with the invariant culture, so "abc"
						// matches a cell holding "ABC".
						match = String.Compare(Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture), Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), true, System.Globalization.CultureInfo.InvariantCulture) == 0;
					}
					else if (dctype == typeof(System.Boolean))
					{
						match = Convert.ToBoolean(o, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (dctype == typeof(System.Single))
					{
						match = Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (dctype == typeof(System.Double))
					{
						match = Convert.ToDouble(o, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (dctype == typeof(System.Decimal))
					{
						match = Convert.ToDecimal(o, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (dctype == typeof(System.DateTime))
					{
						match = Convert.ToDateTime(o, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToDateTime(value, System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (dctype == typeof(System.Byte))
					{
						match = Convert.ToByte(o, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToByte(value, System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (dctype == typeof(System.Char))
					{
						match = Convert.ToChar(o, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToChar(value, System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (dctype == typeof(System.Guid))
					{
						// The value must be a Guid; any other type makes CompareTo throw, and that
						// row is skipped by the catch below.
						match =	((Guid)o).CompareTo(value) == 0;
					}
					else if (dctype.IsEnum && dctype == vtype)
					{
						match = Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
					}
					else
					{
						// For other types this is reference equality on the boxed objects, so
						// equal but separately boxed values do not match.
						match = (o == value);
					}
				}
				catch {
					continue;
				}
				if (match)
				{
					ret = i;
					break;
				}
			}
			return ret;
		}

		// -----------------------------------------------------
		/// <summary>
		/// Gets or sets the value of the member property specified by the ValueMember property.
		/// </summary>
		[C1Description("Gets or sets the value of the member property specified by the ValueMember property."),
		Browsable(false),
		Bindable(true),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public object SelectedValue
		{
			get
			{
				// Without a ValueMember there is no value column, so null is returned even while a
				// row is selected.
				if (m_valueMember == String.Empty)
				{
					return null;
				}

				if (SelectedIndex < 0)
				{
					return null;
				}

				// Only the text after the last dot is used, so "Orders.Id" looks up the column
				// "Id".
				string cm = GetMemberName(m_valueMember);
				C1DataColumn dc = this.Columns[cm];

				if (dc != null)
				{
					return dc.CellValue(SelectedIndex);
				}
				return null;
			}
			set
			{
				// Null is rejected; pass DBNull.Value to select a row whose key cell is null.
				if (value == null)
				{
					throw new ArgumentNullException();
				}

				// With no ValueMember there is no key column, so the assignment is ignored.
				if (m_valueMember == String.Empty)
				{
					return;
				}

				string cm = GetMemberName(m_valueMember);
				C1DataColumn dc = this.Columns[cm];

				// If ValueMember names no column, dc is null and FindRow throws when reading its
				// DataType.
				int row = FindRow(value, dc);
				if (row == -1)
				{
					// A value found in no row clears the selection rather than leaving the old row
					// selected.
					SelectedIndex = -1;
					return;
				}

				if (SelectedIndex != row)
				{
					SelectedIndex = row;
				}
			}
		}
		
		// -----------------------------------------------------
		/// <summary>
		/// Gets or sets the text of the current selected row specified by the DisplayMember property.
		/// </summary>
		[C1Description("Gets or sets the text of the current selected row specified by the DisplayMember property."),
		Browsable(false),
		Bindable(false),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public string SelectedText
		{
			get
			{
				return GetDisplayText(SelectedIndex);
			}
		}
		
		// -----------------------------------------------------
		/// <summary>
		/// Specifies the field name for binding purposes.
		/// </summary>
		[DefaultValue(""),
		C1Category("Data"),
		C1Description("Specifies the field name for binding purposes."),
		Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor)),
		]
		public string ValueMember
		{
			get
			{
				return m_valueMember;
			}
			set
			{
				if (value == null)
				{
					value = String.Empty;
				}
				// Null is stored as an empty string, as with DisplayMember.
				if (m_valueMember != value)
				{
					m_valueMember = value;

					EventArgs e = new EventArgs();
					OnValueMemberChanged(e);
				}
			}
		}
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an odd-numbered row.
		/// </summary>
		[C1Description("Returns or sets the Style object that controls the appearance of an odd-numbered row."),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden),
		C1Category("Styles")]
		public Style OddRowStyle
		{
			get
			{
				// Reading this style marks that alternating row styles were asked for, as
				// EvenRowStyle does.
				m_isNotSetNormalStyle = true;
				return m_styleOddRow;
			}
			set
            {
                m_styleOddRow = value;

            }
		}

		// -----------------------------------------------------
		/// <summary>
		/// True if rightmost column can be clipped to the edge of a split.
		/// </summary>
		[DefaultValue(false),
		Browsable(false),
		C1Description("True if rightmost column can be clipped to the edge of a split."),
		Obsolete("This property is obsolete.")]
		public bool PartialRightColumn
		{
			get
			{
				return m_views.CurrentView.m_partialRightColumn;
			}
			set
			{
				if (value != this.PartialRightColumn)
				{
					foreach (Split aSplit in m_splits)
					{
						aSplit.m_partialRightColumn = value;
					}
				}
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the position of current list row relative to the first displayed row.
		/// </summary>
		[C1Description("Returns or sets the position of current list row relative to the first displayed row."),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden), Browsable(false)]
		public int Row
		{
			get
			{
				// Row is counted from the first displayed row; 12 with the top row at 10 gives 2.
				return m_views.CurrentView.m_currentRow - m_views.CurrentView.getTopRow();
			}
			set
			{
				m_views.SetCurrentRowIndex (value);
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Determines the style of the border drawn between list rows.
		/// </summary>
		[C1Description("Determines the style of the border drawn between list rows."),
		C1Category("Appearance"),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content),
		Layout]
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
					if (m_rowDivider != null)
					{
						m_rowDivider.LineChanged -= new GridLines.LineStyleEventHandler(this.RowDividerChanged);
					}
					m_rowDivider = new GridLines(value);
					m_rowDivider.LineChanged += new GridLines.LineStyleEventHandler(this.RowDividerChanged);
					Invalidate();
				}
			} 
		}

		internal GridLines RowSubDivider
		{
			get
			{
				return m_rowSubDivider;
			}
			set
			{
				if (m_rowSubDivider != value)
				{
					m_rowSubDivider = new GridLines(value);
					Invalidate();
				}
			}
		}
		
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the color of a RowSubDivider.
		/// </summary>
		[C1Description("Returns or sets the color of a RowSubDivider."),
		C1Category("Appearance"),
		Browsable(false)]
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

		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the height of all list rows.
		/// </summary>
		[C1Description("Returns or sets the height of all list rows."),
		C1Category("Appearance"), Layout]
		public int ItemHeight
		{
			get
			{
				return _rowHeight;
			}
			set
			{
				// Zero or a negative value selects the default height, the normal font height plus
				// 2; for a 13 pixel font that is 15.
				if (value <= 0)
				{
					value = m_styleNormal.Font.Height + 2;
				}
				if (_rowHeight != value)
				{
					_rowHeight = value;
					m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Provides support for the -Property Browser- to determine if the property
		/// should be serilaized to the host file.
		/// </summary>
		virtual protected bool ShouldSerializeItemHeight()
		{
			bool result = true;
			// make sure Font is not null
			if (m_styleNormal != null && m_styleNormal.Font != null)
				result = (_rowHeight != m_styleNormal.Font.Height + 2);
			return result;
		}

		/// <summary>
		/// Selects the default value in the VB IDE 
		/// when the developer issues a restore to defualt.
		/// </summary>
		virtual protected void ResetItemHeight()
		{
			if (m_styleNormal != null && m_styleNormal.Font != null)
				_rowHeight = m_styleNormal.Font.Height + 2;
		}

		// -----------------------------------------------------
		/// <summary>
		/// Returns the split that currently has the focus.
		/// </summary>
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Split FocusedSplit
		{
			get
			{
				return (Split)m_views.CurrentView;
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Controls whether rows are automatically highlighted
		/// as the mouse is moved over the C1List control.
		/// </summary>
		[C1Description("Controls whether rows are automatically highlighted as the mouse is moved over the C1List control."),
		DefaultValue(true),
		C1Category("Behavior"),
		Obsolete("Will be removed in next release.")]
		public bool RowTracking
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
		// -----------------------------------------------------
		/// <summary>
		/// Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.
		/// </summary>
		[C1Category("Display"), DefaultValue(false), Layout,
		C1Description("Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.")]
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

		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the bookmark of the currently selected item.
		/// </summary>
		[Bindable(true),
		C1Description("Returns or sets the bookmark of the currently selected item."),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public int SelectedIndex
		{
			get
			{
				return m_views.CurrentView.m_currentRow;
			}
			// Guards against re-entry: while this setter assigns Row and Bookmark, the currency
			// manager can report a position change that calls back into SelectedIndex; the flag
			// makes that nested call return at once.
			set
			{
				// prevent recursive setting
				if (_selIndexSetting)
				{
					return;
				}
				// Resetting the flag here is harmless: the check above already returned if it was
				// set, so it is always false at this point.
				_selIndexSetting = false;
				if (SelectionMode == SelectionModeEnum.None)
				{
					return ;
				}
				// if value is out of range return
				if (value < -1 || value >= ListCount)
				{
					return ;
				}
				// the other viws call set_SelectedIndex with a value bigger than rows.count so we should return.
				if (value >= m_views.CurrentView.m_rows.Count) return;

				// if current row ==value then return.
				if (value == SelectedIndex)
				{
					if (value != -1)
					{
						// update bookmark's selection
						if (!m_selRows.Contains(value))
						{
							this.SelectBookmark(value);
						}
					}
					return ;
				}
				// m_willbeIndex is published before SelChange fires so handlers can read
				// WillChangeToIndex, WillChangeToText and WillChangeToValue; a cancel restores it
				// to -1.
				m_willbeIndex = value;
				// if the change is not suppported return
				bool ret = FireSelChangeEvent();
				if (!ret)
				{
					m_willbeIndex = -1;
					return ;
				}
				// clear selected rows if we are changing the index.
				if (SelectionMode == SelectionModeEnum.One)
				{
					m_selRows.Clear (true);
				}
				// In extended multi-selection, holding Ctrl keeps the earlier rows selected;
				// without it the selection collapses to the new row.
				if (this.SelectionMode == SelectionModeEnum.MultiExtended)
				{
					Keys mks = System.Windows.Forms.Control.ModifierKeys;
					if ((Keys.Control & mks) == 0)
					{
						this.m_selRows.Clear(true);
					}
				}

				// select bookmark
				if (value > -1)
				{
					// A failure to record the bookmark must not stop the position change below, so
					// it is swallowed.
					try
					{
						this.SelectBookmark(value);
					}
					catch
					{
					}
				}


				// set the index
				_selIndexSetting = true;
				// The flag is raised only around these two assignments, so the position-change
				// callback they trigger sees it set and does not start a second selection change
				// or fire its events twice.
				Row = value;
				Bookmark = value;
				_selIndexSetting = false;
				FireRowChangeEvent ();//this will fire the row change event only once for any selection mode.
				// SelectedValueChanged is raised only when a ValueMember is set, since without one
				// SelectedValue is always null.
				if (m_valueMember.Trim() != String.Empty)
				{
					EventArgs e = new EventArgs();
					OnSelectedValueChanged(e);
				}
				// Remembers that a real row was chosen so AutoSelect can later raise the
				// deselection events through PatchEvents when the position falls to -1.
				_selChanged = (value != -1);
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Returns the bookmark identifying the will-be selected item in a control.
		/// </summary>
		[Browsable(false),
		C1Description("Returns the bookmark identifying the will-be selected item in a control.")
		]
		public int WillChangeToIndex
		{
			get
			{
				if (IsDesignMode())
				{
					return -1;
				}
				return m_willbeIndex;
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Returns the string identifying the text for the item to be selected.
		/// </summary>
		[Browsable(false),
		C1Description("Returns the string identifying the text for the item to be selected.")
		]
		public string WillChangeToText
		{
			get
			{
				return GetDisplayText(m_willbeIndex);
			}
		}
		
		internal string GetDisplayText(int index)
		{
			if (IsDesignMode())
				return string.Empty;
			// No row is selected, or there is no pending row, so the text is empty.
			if (index < 0)
			{
				return string.Empty;
			}

			// Without a DisplayMember the first column supplies the text.
			if (this.DisplayMember.Length == 0)
			{
				return GetItemText(index, 0);
			}
			else
			{
				return GetItemText(index, this.DisplayMember);
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Returns the object identifying the value to be selected.
		/// </summary>
		[Browsable(false),
		C1Description("Returns the object identifying the value to be selected.")
		]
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
				string cm = GetMemberName (m_valueMember);
				// find the value column
				C1DataColumn dc = Columns[cm];

				// Checked through WillChangeToIndex, which is -1 in design mode, before the column
				// is read.
				if (WillChangeToIndex == -1)
				{
					return null;
				}

				return Columns[cm].CellValue(m_willbeIndex);
			}
		}
		
		// -----------------------------------------------------
		/// <summary>
		/// Returns the SelectedRowCollection object.
		/// </summary>
		[Browsable(false),
		C1Description("Returns the SelectedRowCollection object.")]
		public SelectedRowCollection SelectedIndices
		{
			get
			{
				return m_selRows;
			}
		}
		
		// -----------------------------------------------------
		/// <summary>
		/// Returns the SelectedColumnCollection object.
		/// </summary>
		[Browsable(false),
		C1Description("Returns the SelectedColumnCollection object.")]
		public SelectedColumnCollection SelectedCols
		{
			get
			{
				return m_selCols;
			}
		}
		
		// -----------------------------------------------------
		/// <summary>
		/// Returns the Style object that controls the appearance of selected cells.
		/// </summary>
		[C1Description("Returns the Style object that controls the appearance of selected cells."),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden),
		C1Category("Styles")]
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
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns current split number.
		/// </summary>
		[C1Description("Returns current split number."),
		C1Category("Display"),
		Browsable(false),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public int Split
		{
			get
			{
				return m_splits.IndexOf(m_views.CurrentView);
			}
		}		
		// -----------------------------------------------------
		/// <summary>
		/// Returns a Collection of Split objects.
		/// </summary>
		[C1Description("Returns a Collection of Split objects."),
		C1Category("Display"),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public SplitCollection Splits
		{
			get
			{
				return m_splits;
			}
		}
		// -----------------------------------------------------
		/// <summary>
		/// Sets/returns index of the current split in the grid
		/// </summary>
		[C1Description("Sets/returns index of the current split in the grid"),
		C1Category("Display"),
		Browsable(false),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public int SplitIndex
		{
			get
			{
				return m_splits.IndexOf(m_views.CurrentView);
			}
			set
			{
				m_views.SetCurrentView(m_splits[value]);
			}
		}

		
		// -----------------------------------------------------
		/// <summary>
		/// Specifies whether the columns will resize when the list is resized.
		/// </summary>
		[C1Description("Specifies whether the columns will resize when the list is resized."),
		DefaultValue(false),
		C1Category("Behavior")]
		public bool SpringMode
		{
			get
			{
				return m_views.CurrentView._springMode;
			}
			set
			{
				foreach (View aview in m_splits)
				{
					aview._springMode = value;
				}

				// Column ratios are worked out only at run time; EndInit does it for controls
				// loaded from the designer.
				if (value && !this.DesignMode)
				{
					m_views.CalcSpringColumnRatio();
				}

			}
		}
       
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the normal Style object for the list.
		/// </summary>
		[C1Description("Returns or sets the normal Style object for the list."),
		C1Category("Styles"),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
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

		// -----------------------------------------------------
		/// <summary>
		/// Returns a collection of named Style objects.
		/// </summary>
		[C1Description("Returns a collection of named Style objects."),
		C1Category("Styles"),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public GridStyleCollection Styles
		{
			get
			{
				return m_namedStyles;
			}
		}
        
		// -----------------------------------------------------
		[Browsable(false),
		DefaultValue(false),
		Obsolete("Will be removed.")]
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

		// -----------------------------------------------------
		/// <summary>
		/// Returns the number of visible columns in the current split.
		/// </summary>
		[C1Description("Returns the number of visible columns in the current split."),
		Browsable(false)]
		public int VisibleCols
		{
			get
			{
				return m_views.CurrentView.VisibleCols;
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns the number of visible rows in the list.
		/// </summary>
		[C1Description("Returns the number of visible rows in the list."),
		Browsable(false)]
		public int VisibleRows
		{
			get
			{
				int bottomrow = m_views.CurrentView.getBottomRow();
				int toprow = m_views.CurrentView.getTopRow();

				// A missing top or bottom row means no rows are shown.
				if ((bottomrow == -1) || (toprow == -1))
				{
					return 0;
				}

				// Both ends are included: rows 10 to 19 are 10 visible rows.
				return bottomrow - toprow + 1;
			}
		}
		#endregion
		#region options Methods

		// -----------------------------------------------------
		/// <summary>
		/// Controls the font and color of cells within a list, column,
		/// or split according to value.
		/// </summary>
		[C1Description("Controls the font and color of cells within a list, column, or split according to value.")]
		public void AddSellaRex(SellaRexFlag condition, Style style)
		{
			this.m_styleNormal.addStatusCondition (condition, style);
			this.Invalidate ();
		}

		// -----------------------------------------------------
		/// <summary>
		/// Controls the font and color of cells within a list, column,
		/// or split according to their contents.
		/// </summary>
		[C1Description("Controls the font and color of cells within a list, column, or split according to their contents.")]
		public void AddRegexSellaRex(SellaRexFlag condition, Style style, string regex)
		{
			this.m_styleNormal.addRegexCondition (condition, regex, style);
			this.Invalidate ();
		}

		// -----------------------------------------------------
		/// <summary>
		/// Clears the regex's added to the style for a specific condition.
		/// </summary>
		public void ClearRegexSellaRex(SellaRexFlag condition)
		{
			this.m_styleNormal.clearRegexCondition(condition, "");
			this.Invalidate ();
		}

		// -----------------------------------------------------
		/// <summary>
		/// Clears the  specific regex added to the style.
		/// </summary>
		public void ClearRegexSellaRex(SellaRexFlag condition, string regex)
		{
			this.m_styleNormal.clearRegexCondition(condition, regex);
			this.Invalidate ();
		}


		// -----------------------------------------------------
		/// <summary>
		/// Sets the column titles in the AddItem mode.
		/// </summary>
		[C1Description("Sets the column titles in the AddItem mode.")]
		public void AddItemTitles(string titles)
		{
			// Outside AddItem mode these item methods do nothing and raise no error.
			if (DataMode != DataModeEnum.AddItem)
				return;
			
			// Titles are always split on ';', whatever AddItemSeparator holds.
			string[] titleArray = titles.Split(new char[]{';'});
			int newTitleCount = titleArray.Length;
			int titleCount = AddItemCols;
			// Extra titles add columns, but fewer titles than columns only rename the first ones;
			// columns are never removed here.
			if (newTitleCount > titleCount)
				AddItemCols = newTitleCount;

			// Renaming a DataTable column throws if the new name duplicates another column's name,
			// so titles must be distinct.
			for (int i = 0; i < newTitleCount; i++)
				m_dataTable.Columns[i].ColumnName = titleArray[i];

			deriveLayout();
		}

		// -----------------------------------------------------
		/// <summary>
		/// Add a new item to the end in the AddItem mode.
		/// </summary>
		[C1Description("Add a new item to the end in the AddItem mode.")]
		public void AddItem(string newItem)
		{
			if (DataMode != DataModeEnum.AddItem)
				return;
			
			int rowCount = m_dataTable.Rows.Count;
			InsertItem(newItem, rowCount);
		}

		// -----------------------------------------------------
		/// <summary>
		/// Inserts a new item at the index position in the AddItem mode.
		/// </summary>
		[C1Description("Inserts a new item at the index position in the AddItem mode.")]
		public void InsertItem(string item, int index)
		{
			if (DataMode != DataModeEnum.AddItem)
				return;
			
			if (index < 0)
				throw (new ArgumentOutOfRangeException());

			// With the default ';' separator, "1;Smith;NY" gives three cells; a row with more
			// parts than columns widens the table first.
			string[] itemArray = item.Split(new char[]{m_addItemSeparator});
			int newColCount = itemArray.Length;
			if (newColCount > AddItemCols)
				AddItemCols = newColCount;

			System.Data.DataRow dr = m_dataTable.NewRow();
			// Cells beyond the parts given stay at the column default (DBNull) in the new row.
			for (int i = 0; i < newColCount; i++)
				dr[i] = itemArray[i];
			
			// InsertAt with an index past the last row appends at the end, so only negative
			// indexes are rejected above.
			m_dataTable.Rows.InsertAt(dr, index);
			// While binding is suspended the row is left as an added row; ResumeBinding accepts
			// the changes later.
			if (!m_ignoreNotifications)
				m_dataTable.AcceptChanges();
			
			// Raised after the table has changed so overrides see the new row count.
			OnListCountChanged();
		}

		// -----------------------------------------------------
		/// <summary>
		/// Removes the item at the given position in the AddItem mode.
		/// </summary>
		[C1Description("Removes the item at the given position in the AddItem mode.")]
		public void RemoveItem(int index)
		{
			if (DataMode != DataModeEnum.AddItem)
				return;
			
			CancelEventArgs e = new CancelEventArgs();
			// BeforeDelete may cancel; nothing is removed and no count change is raised then.
			OnBeforeDelete(e);
			if (e.Cancel)
				return;

			try
			{
				// The selected index is saved so that, after removal, the same item stays selected
				// when it moves up one place.
				int oldSel = SelectedIndex;

				// notification to bindings
				m_bindingList.RemoveAt(index);

				m_dataTable.AcceptChanges();

				OnAfterDelete(EventArgs.Empty);

				// For example, removing row 2 while row 5 is selected moves the selection to row
				// 4, the same item.
				if (index < oldSel)
					oldSel--;

				// If the last row was selected and removed, the selection moves to the new last
				// row; an empty list leaves it at -1 and does not assign it.
				if (oldSel >= ListCount)
					oldSel = ListCount - 1;

				if (oldSel >= 0)
					SelectedIndex = oldSel;
			}
			catch { }

			OnListCountChanged();
		}

		// -----------------------------------------------------
		/// <summary>
		/// Clear all of the items in the AddItem mode.
		/// </summary>
		[C1Description("Clear all of the items in the AddItem mode.")]
		public void ClearItems()
		{
			if (DataMode != DataModeEnum.AddItem)
				return;
			// clear the bindings
			if (m_bindingList != null)
			{
				// The sort is removed before the rows are cleared so the binding list is not left
				// sorted on an empty table.
				m_bindingList.RemoveSort();
			}

			int oldRowCount = m_dataTable.Rows.Count;
			// An empty table is left as it is and no count change is raised.
			if (oldRowCount <= 0)
				return;
			
			// In unbound mode the saved row position is reset to -1 because no row remains.
			if (!m_isBoundMode)
				m_rowUnboundPosition = -1;
			
			m_dataTable.Rows.Clear();
			m_dataTable.AcceptChanges();

			OnListCountChanged();
		}

		// -----------------------------------------------------
		/// <summary>
		/// Fires when the bounded data source for a control
		/// is modified and the Tag property on the System.Data.DataTable is undefined.
		/// </summary>
		protected virtual void OnListCountChanged()
		{
		}
		// -----------------------------------------------------
		/// <summary>
		/// Temporary suspension of data binding notifications from the datasource.
		/// </summary>
		[C1Description("Temporary suspension of data binding notifications from the datasource.")]
		public void SuspendBinding()
		{
			if (m_currencyManager != null)
			{
				// The flag is set before binding is suspended so InsertItem leaves its rows
				// unaccepted until ResumeBinding.
				m_ignoreNotifications = true;
				m_currencyManager.SuspendBinding();
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Resumes data binding notification from the datasource.
		/// </summary>
		[C1Description("Resumes data binding notification from the datasource.")]
		public void ResumeBinding()
		{
			try
			{
				if (m_currencyManager != null)
				{
					m_currencyManager.ResumeBinding();

					// Rows added while suspended are accepted here, then Reset refreshes the
					// display from the table.
					m_dataTable.AcceptChanges();
					Reset();
				}
			}
			catch
			{
			}
			finally
			{
				m_ignoreNotifications = false;
			}
		}
		// -----------------------------------------------------
		/// <summary>
		/// Returns the total row number for the control.
		/// </summary>
		[C1Description("Returns the total row number for the control."),
		Browsable(false)]
		public int ListCount
		{
			get
			{
				return getMaxRows();
			}
		}
		#endregion
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the column number for the AddItem mode.
		/// </summary>
		[Browsable(false),
		C1Description("Returns or sets the column number for the AddItem mode."),
		C1Category("Data"),
		DefaultValue(0)]
		public int AddItemCols
		{
			get
			{
				return m_dataTable.Columns.Count;
			}
			set
			{
				// Zero is allowed and removes every column.
				if (value < 0)
					throw (new ArgumentOutOfRangeException());

				int existCols = m_dataTable.Columns.Count;
				if (value == existCols)
					return ;

				if (value > existCols)
				{
					// New columns take their name and type from the matching designer columns, so
					// a layout set at design time survives into AddItem mode.
					for (int i = existCols; i < value; i++)
					{
						System.Data.DataColumn dc = new System.Data.DataColumn();
						if (m_gridColumns != null && i < m_gridColumns.Count)
						{
							C1DataColumn _col = m_gridColumns[i];
							// A designer column with no DataField is bound by its caption, the
							// name the new table column gets.
							if (string.IsNullOrEmpty(_col.DataField))
							{
								_col.DataField = _col.Caption;
							}
							dc.ColumnName = _col.Caption;
							C1.Win.C1List.Util.NumberFormat.InitDataColumnType (dc, this.m_gridColumns[i].NumberFormat);
						}
						else
						{
							// Columns without a designer counterpart are named "Column 3" and so
							// on, after their zero-based index.
							dc.ColumnName = "Column " + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
							C1.Win.C1List.Util.NumberFormat.InitDataColumnType (dc, "");
						}
						m_dataTable.Columns.Add (dc);
					}
				}
				else
				{
					// Removing always at index rColCount trims the table from the right; each
					// removal shifts the next extra column into that index.
					int rColCount = value;
					for (int i = 0; i < existCols - value; i++)
					{
						m_dataTable.Columns.RemoveAt(rColCount);
					}
				}
				// The display layout is rebuilt so the splits show the new set of columns.
				deriveLayout();
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns the cell position for a set of coordinates.
		/// </summary>
		[C1Description("Returns the cell position for a set of coordinates.")]
		public bool CellContaining(int x, int y, 
			out int rowAt, out int colAt)
		{
			rowAt = -1;
			colAt = -1;

			int splitAt = SplitContaining(x, y);
			if (splitAt != -1)
			{
				View view = m_splits[splitAt];
                Point _p=new Point(x, y);
                return view.cellAt(_p, out rowAt, out colAt);
			}
			return false;
		}
		
		// -----------------------------------------------------
		/// <summary>
		/// Updates the cell data for the AddItem mode.
		/// </summary>
		[C1Description("Updates the cell data for the AddItem mode.")]
		public void SetAddItemData(int row, int col, string data)
		{
			if (DataMode != DataModeEnum.AddItem)
				return ;

			// make sure data table is not null
			if (m_dataTable == null)
			{
				return ;
			}

			int nrows = m_dataTable.Rows.Count;
			int ncols = m_dataTable.Columns.Count;

			// Row and column must point at an existing cell; this setter never grows the table.
			if (row < 0 || col < 0 || row > (nrows - 1) || col > (ncols - 1))
				throw (new ArgumentOutOfRangeException());

			m_dataTable.Rows[row][col] = data;
		}

		// -----------------------------------------------------
		/// <summary>
		/// Captures an image of the Components area.
		///	This includes the headers, footers caption area and
		/// all the items in the list.
		/// </summary>
		[Browsable(false)]
		public System.Drawing.Image CaptureImage()
		{
            return null;
        }

		
		// -----------------------------------------------------
		/// <summary>
		/// Removes a cell condition established with a previous
		/// call to the AddSellaRex method.
		/// </summary>
		[C1Description("Removes a cell condition established with a previous call to the AddSellaRex method.")]
		public void ClearSellaRex(SellaRexFlag condition)
		{
			m_styleNormal.clearStatusCondition (condition);
			Invalidate ();
		}


		// -----------------------------------------------------
		/// <summary>
		/// Deselects all selected columns in the current split.
		/// </summary>
		[C1Description("Deselects all selected columns in the current split.")]
		public void ClearSelCols()
		{
			m_selCols.Clear();
		}
		// -----------------------------------------------------
		/// <summary>
		/// Clears all selected rows.
		/// </summary>
		[C1Description("Clears all selected rows.")]
		public void ClearSelected()
		{
			m_selRows.Clear ();
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns the column index containing the specified coordinate.
		/// </summary>
		[C1Description("Returns the column index containing the specified coordinate.")]
		public int ColContaining(int x)
		{
			int c = -1;
			Point p = new Point (x, 0);
			// careful, splits may have different values, so we need to check each one
			foreach (View view in m_splits)
			{
				if (view.columnAt (p, out c))
					break;
			}
			return c;
		}


		// -----------------------------------------------------
		internal override string GetDisplayData (int row, C1DataColumn dc)
		{
			// The raw text is formatted only when the column has a NumberFormat; the special value
			// "FormatText Event" hands formatting to the FormatText event.
			string text = base.GetDisplayData (row, dc).ToString(System.Globalization.CultureInfo.InvariantCulture);
			string format = dc.NumberFormat;
			if (format != null && format.Length > 0)
			{
				if (format == "FormatText Event")
				{
					FormatTextEventArgs e = new FormatTextEventArgs (this.m_gridColumns.IndexOf (dc), row, text);
					OnFormatText (e);
					text = e.Value;
				}
				else
				{
					text = C1.Win.C1List.Util.NumberFormat.DoFormat (text, format, dc.m_desc);
				}
			}
			
			return text;
		}

		// -----------------------------------------------------
		/// <summary>
		/// Gets the display text for the specified row and column.
		/// </summary>
		[C1Description("Gets the display text for the specified row and column.")]
		public string GetDisplayText(int rowIndex,int colIndex)
		{
			// The column index is looked up in the first split's display order, which may differ
			// from Columns order.
			C1DataColumn _dc = this.Splits[0].DisplayColumns[colIndex].DataColumn;
			return this.GetDisplayData(rowIndex, _dc);
		}

		// -----------------------------------------------------
		internal string GetTranslateDisplayText (int rowIndex, int colIndex)
		{
			string val = this.GetItemText (rowIndex, colIndex);
			C1DataColumn c = this.Columns[colIndex];
			ValueItems vi = c.ValueItems;
			if (vi != null && vi.Translate)
			{
				val = (string)vi.getDisplayValue (val);
			}
			return val;
		}

		// -----------------------------------------------------
		internal string GetTranslateDisplayText(int rowIndex, string colName)
		{
			string val = this.GetItemText (rowIndex, colName);
			C1DataColumn c = this.Columns[colName];
			ValueItems vi = c.ValueItems;
			if (vi != null && vi.Translate)
			{
				val = (string)vi.getDisplayValue (val);
			}
			return val;
		}
		// -----------------------------------------------------
		/// <summary>
		/// Gets the cell text for any cell.
		/// </summary>
		[C1Description("Gets the cell text for any cell.")]
		public string GetItemText(int rowIndex,int colIndex)
		{
			return this.Columns[colIndex].CellText (rowIndex);
		}

		// -----------------------------------------------------
		/// <summary>
		/// Gets the cell text for any cell.
		/// </summary>
		[C1Description("Gets the cell text for any cell.")]
		public string GetItemText(int rowIndex, string colName)
		{
			// An empty column name means the first column.
			if (colName.Length == 0)
				return this.Columns[0].CellText (rowIndex);//the String.Empty refers to the first col.
			return this.Columns[colName].CellText (rowIndex);
		}
		// -----------------------------------------------------
		/// <summary>
		/// Sorts a specific column for the control.
		/// </summary>
		[C1Description("Sorts a specific column for the control.")]
		public void Sort(int col, SortDirEnum dir)
		{
			ClearSorts ();
			ClearSelCols ();
			C1DataColumn c = this.Columns[col];
			// Sorting needs a sortable binding list and a column bound to a property; otherwise
			// only sorts and column selection are cleared.
			if (canSort () && c.m_desc != null)
			{
				c.m_sortDir = dir;
				if (dir == SortDirEnum.None)
				{
					// Sorting with None removes an existing sort; the name-based overload below
					// leaves the current sort in place instead.
					if (m_bindingList.IsSorted)
					{
						m_bindingList.RemoveSort();
					}
					return;
				}
				m_bindingList.ApplySort(c.m_desc, dir == SortDirEnum.ASC ? ListSortDirection.Ascending : ListSortDirection.Descending);
				// AfterSort Event
				OnAfterSort(new FilterEventArgs(""));
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Sorts a specific column for the control.
		/// </summary>
		[C1Description("Sorts a specific column for the control.")]
		public void Sort(string colName, SortDirEnum dir)
		{
			ClearSorts ();
			ClearSelCols();
			C1DataColumn c = this.Columns[colName];
			if (canSort () && c.m_desc != null)
			{
				c.m_sortDir = dir;
				if (dir == SortDirEnum.None)
				{
					return;
				}
				m_bindingList.ApplySort(c.m_desc, dir == SortDirEnum.ASC ? ListSortDirection.Ascending : ListSortDirection.Descending);
				// AfterSort Event
				OnAfterSort(new FilterEventArgs(""));
			}
		}


		// -----------------------------------------------------
		/// <summary>
		/// Fires after a column is sorted by clicking the column header.
		/// </summary>
		[C1Description("Fires after a column is sorted by clicking the column header.")]
		public event FilterEventHandler AfterSort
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
		/// Fires when the user clicked on the column Title which is already sorted.
		/// The event would not be fired if the column is not sorted.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnAfterSort (FilterEventArgs e)
		{
			FilterEventHandler handler = this.Events[EVENT_AfterSort] as FilterEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Holds the current column/field layout.
		/// </summary>
		[C1Description("Holds the current column/field layout.")]
		public void HoldFields()
		{
			m_holdFields = true;
		}
		
		// -----------------------------------------------------
		/// <summary>
		/// Returns one of the PointAtEnum constants, which indicates 
		/// the kind of list element beneath the specified coordinate pair.
		/// </summary>
		[C1Description("Returns one of the PointAtEnum constants, which indicates the kind of list element beneath the specified coordinate pair.")]
		public PointAtEnum PointAt(int x, int y)
		{
			// if we aren't even in the bounds of the control,
			// get out of here...
			if (!this.ClientRectangle.Contains(x, y))
			{
				return PointAtEnum.NotInList;
			}

			Rectangle r = m_dataRect;
			Rectangle headPart = new Rectangle(0, 0, r.Width, r.Y);
			// The band above the data area is the caption; it is tested only when the data area
			// does not start at the top.
			if (r.Y > 0 && headPart.Contains(x, y))
			{
				return PointAtEnum.AtCaption;
			}
			
			int idx = SplitContaining(x, y);
			if (idx >= 0)
			{
				return m_splits[idx].PointAt(x, y);
			}

			// Points between splits, or during a split resize, report the split size box.
			if (m_resizeType == ResizeType.Horizontal || m_resizeType == ResizeType.Vertical 
				|| this._canHSize(x, y) || this._canVSize(x, y))
				return PointAtEnum.AtSplitSizeBox;

			#region return proper value
			if (r.Contains(x, y))
				return PointAtEnum.AtDataArea;
            
			return PointAtEnum.NotInList;
			#endregion
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns the Y coordinate of the top of a visible row.
		/// </summary>
		[C1Description("Returns the Y coordinate of the top of a visible row.")]
		public int RowTop(int row)
		{
			View view = m_views.CurrentView;

			return view.getRowTop(row);
		}

		// -----------------------------------------------------
		/// <summary>
		/// Re-establishes the connection with the bound data source.
		/// </summary>
		[C1Description("Re-establishes the connection with the bound data source.")]
		public void Rebind()
		{
			rebindData();
		}
		// -----------------------------------------------------
		/// <summary>
		/// Re-establishes the connection with the bound data source.
		/// </summary>
		[C1Description("Re-establishes the connection with the bound data source.")]
		public void Rebind(bool holdFields)
		{
			rebindData(holdFields);
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Returns the zero-based index of the display row containing the specified coordinate.
		/// </summary>
		[C1Description("Returns the zero-based index of the display row containing the specified coordinate.")]
		public int RowContaining(int y)
		{
			int r = -1;
			Point p = new Point (0, y);
			// careful, splits may have different values, so we need to check each one
			foreach (View view in m_splits)
			{
				if (view.rowAt (p, out r))
					break;
			}
			return r;
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// called when the current split is clicked on.
		/// </summary>
		internal void clickColumnHeader(Point p)
		{
			int c = -1;// index number for column selected

			foreach (View view in m_splits)
			{
				if (view.clickedColumnHeader (p, out c))
				{
					// click event.
					this.NotifyHeadClick (new ColEventArgs (c));

					// this used to be an error situation
					// fixed it to avoid an exception
                    if (view.Cursor != view.colSelectCursor() && view.Cursor != System.Windows.Forms.Cursors.Default)
						break;

					view.m_isColSorting = true;
					// sort on column.
					view.sortOn (c);
					// select column.
					view.selectCol(c);

					break;
				}

				// Footer clicks are looked for in each split that was not a header hit; a header
				// hit stops the loop before this point.
				int f = view.PointInColFooter (p);
				if (f != -1)
				{
					NotifyFootClick (new ColEventArgs (f));
				}
			}
		}
		#region PointAt

		// -----------------------------------------------------
		/// <summary>
		/// Returns the row index for a given point.
		/// </summary>
		[C1Description("Returns the row index for a given point.")]
		public int IndexFromPoint(System.Drawing.Point p)
		{
			return this.RowContaining(p.Y);
		}

		#endregion


		
		// -----------------------------------------------------
		/// <summary>
		/// Returns the Index value of the split containing the specified coordinate pair.
		/// </summary>
		[C1Description("Returns the Index value of the split containing the specified coordinate pair.")]
		public int SplitContaining(int x, int y)
		{
			for (int i = 0; i < m_splits.Count; i++)
			{
				if (m_splits[i].ClientRect.Contains(x, y))
				{
					return i;
				}
			}
			return -1;
		}
		// -----------------------------------------------------
		/// <summary>
		/// Scrolls the list data area by the specified number of rows and columns.
		/// </summary>
		[C1Description("Scrolls the list data area by the specified number of rows and columns.")]
		public void ScrollCtl(int cols, int rows)
		{
			scrollControl(cols, rows);
		}

		// -----------------------------------------------------
		/// <summary>
		/// Exports the specified rows from the list to the specified file as delimited ASCII text.
		/// </summary>
		[C1Description("Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath, RowSelectorEnum selector)
		{
			// The file is opened before exporting; failing to open it throws before any row is
			// read.
			ExportDelimitedFile aEDF = new ExportDelimitedFile(outPath);
			if (!aEDF.OpenFile())
				throw new Exception (C1Localizer.GetString("File path can not be found."));
			
			aEDF.ExportToDelimitedFile (this, selector);
		}

		// -----------------------------------------------------
		/// <summary>
		/// Exports the specified rows from the list to the specified file as delimited ASCII text.
		/// </summary>
		[C1Description("Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath, RowSelectorEnum selector, string delim)
		{
			ExportDelimitedFile aEDF = new ExportDelimitedFile(outPath);
			if (!aEDF.OpenFile())
				throw new Exception (C1Localizer.GetString("File path can not be found."));
			
			aEDF.ExportToDelimitedFile (this, selector, delim);
		}

		// -----------------------------------------------------
		/// <summary>
		/// Exports the specified rows from the list to the specified file as delimited ASCII text.
		/// </summary>
		[C1Description("Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath, RowSelectorEnum selector, string delim, string prefix)
		{
			ExportDelimitedFile aEDF = new ExportDelimitedFile(outPath);
			if (!aEDF.OpenFile())
				throw new Exception (C1Localizer.GetString("File path can not be found."));
			
			aEDF.ExportToDelimitedFile (this, selector, delim, prefix);
		}
		// -----------------------------------------------------
		/// <summary>
		/// Exports the specified rows from the list to the specified file as delimited ASCII text.
		/// </summary>
		[C1Description("Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath, RowSelectorEnum selector, string delim, string prefix, string suffix)
		{
			ExportDelimitedFile aEDF = new ExportDelimitedFile(outPath);
			if (!aEDF.OpenFile())
				throw new Exception (C1Localizer.GetString("File path can not be found."));
			
			aEDF.ExportToDelimitedFile (this, selector, delim, prefix, suffix);
		}
		// -----------------------------------------------------
		/// <summary>
		/// Exports the specified rows from the list to the specified file as delimited ASCII text.
		/// </summary>
		[C1Description("Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath, RowSelectorEnum selector, string delim, string prefix, string suffix, bool headers)
		{
			ExportDelimitedFile aEDF = new ExportDelimitedFile(outPath);
			if (!aEDF.OpenFile())
				throw new Exception (C1Localizer.GetString("File path can not be found."));
			
			aEDF.ExportToDelimitedFile (this, selector, delim, prefix, suffix, headers);
		}

		// -----------------------------------------------------
		/// <summary>
		/// Inserts a vertical split at the specified index.
		/// </summary>
		[C1Description("Inserts a vertical split at the specified index.")]
		public void InsertVerticalSplit(int idx)
		{
			Rectangle r = this.m_dataRect;
			int h = r.Height;
			this.m_views.InsertVertView(idx);
			int n = m_splits.m_rowCount;
			// The height is shared evenly, leaving 5 pixels between splits; with 300 pixels and 3
			// splits each gets (300 - 10) / 3 = 96.
			int newH = (h - (n - 1) * 5) / n;
			for (int i = 0; i < n; i++)
			{
				m_views.SetVertHeight (i, newH);
				h -= newH;
			}

			// What integer division leaves is given to the last split: 300 - 288 - 10 = 2, so it
			// becomes 98.
			h -= (n - 1) * 5;
			if (h != 0)
			{
				m_views.SetVertHeight (m_splits.m_rowCount - 1, newH + h);
			}
			m_views.AllowVertSplit = m_allowVertSplit;
			m_views.ComputeViewSize(m_dataRect);
			m_views.OnSizeChanged();
            m_views.syncHorzScroll();
			this.Invalidate();
		}

		// -----------------------------------------------------
		/// <summary>
		/// Removes a vertical split at the specified index.
		/// </summary>
		[C1Description("Removes a vertical split at the specified index.")]
		public void RemoveVerticalSplit(int idx)
		{
			// At least one vertical split must remain, so removing the last one throws.
			if (m_splits.m_rowCount == 1)
			{
				throw (new Exception(C1Localizer.GetString("Can't remove the last Vertical Split.")));
			}
			Rectangle r = this.m_dataRect;
			int h = r.Height;
			this.m_views.RemoveVertView(idx);
			int n = m_splits.m_rowCount;
			int newH = (h - (n - 1) * 5) / n;
			for (int i = 0; i < n; i++)
			{
				m_views.SetVertHeight (i, newH);
				h -= newH;
			}
			h -= (n - 1) * 5;
			if (h != 0)
			{
				m_views.SetVertHeight (m_splits.m_rowCount - 1, newH + h);
			}
			m_views.AllowVertSplit = m_allowVertSplit;
			m_views.ComputeViewSize (m_dataRect);
			m_views.OnSizeChanged ();
			this.Invalidate ();
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Inserts a horizontal split at the specified index.
		/// </summary>
		[C1Description("Inserts a horizontal split at the specified index.")]
		public void InsertHorizontalSplit(int idx)
		{
			Rectangle r = this.m_dataRect;
			int w = r.Width;
			this.m_views.InsertHorzView(idx);
			int n = m_splits.m_colCount;
			// Widths are shared the same way: 5 pixels between splits, and the remainder goes to
			// the last split.
			int newW = (w - (n - 1) * 5) / n;
			for (int i = 0; i < n; i++)
			{
				m_views.SetHorzWidth(i, newW);
				w -= newW;
			}
			w -= (n - 1) * 5;
			if (w != 0)
			{
				m_views.SetHorzWidth(n - 1, newW + w);
			}
			m_views.AllowHorzSplit = m_allowHorzSplit;
			m_views.ComputeViewSize(m_dataRect);
			m_views.OnSizeChanged();
			m_views.syncVertScroll();
			this.Invalidate();
		}

		// -----------------------------------------------------
		/// <summary>
		/// Removes a horizontal split at the specified index.
		/// </summary>
		[C1Description("Removes a horizontal split at the specified index.")]
		public void RemoveHorizontalSplit(int idx)
		{
			// At least one horizontal split must remain, so removing the last one throws.
			if (m_splits.m_colCount == 1)
			{
				throw (new Exception(C1Localizer.GetString("Can't remove the last Horizontal Split.")));
			}
			Rectangle r = this.m_dataRect;
			int w = r.Width;
			this.m_views.RemoveHorzView(idx);
			int n = m_splits.m_colCount;
			int newW = (w - (n - 1) * 5) / n;
			for (int i = 0; i < n; i++)
			{
				m_views.SetHorzWidth(i, newW);
				w -= newW;
			}
			w -= (n - 1) * 5;
			if (w != 0)
			{
				m_views.SetHorzWidth(n - 1, newW + w);
			}
			// When a single split is left it is made scalable with size 1 so it fills the whole
			// width.
			if (m_splits.m_colCount == 1)
				m_views.SetSplitSize (0, 1, SizeModeEnum.Scalable);
			m_views.AllowHorzSplit = m_allowHorzSplit;
			m_views.ComputeViewSize(m_dataRect);
			m_views.OnSizeChanged();
			this.Invalidate();
		}
        
		internal void FireColEvent(object evobj, ColEventArgs e)
		{
			ColEventHandler handler = this.Events[evobj] as ColEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		internal void FireCancelEvent(object evobj, CancelEventArgs e)
		{
			CancelEventHandler handler = this.Events[evobj] as CancelEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		internal void FireEvent(object evobj, EventArgs e)
		{
			EventHandler handler = this.Events[evobj] as EventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#region EventHandler
		// -----------------------------------------------------
		/// <summary>
		/// Fires when the headers of the control is clicked.
		/// </summary>
		[C1Description("Fires when the headers of the control is clicked.")]
		public event ColEventHandler ColHeadClick
		{
			add
			{
				this.Events.AddHandler(EVENT_HeadClick, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_HeadClick, value);
			}
		}

		/// <summary>
		/// Fires when the headers of the control is clicked.
		/// </summary>
		/// <param name="e"> The source of the event and information about the column.</param>
		protected override void OnHeadClick (ColEventArgs e)
		{
			
			this.FireColEvent(EVENT_HeadClick, e);
		}

        // -----------------------------------------------------
		/// <summary>
		/// Fires when the footer of the control is clicked.
		/// </summary>
		[C1Description("Fires when the footer of the control is clicked.")]
		public event ColEventHandler ColFootClick
		{
			add
			{
				this.Events.AddHandler(EVENT_FootClick, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_FootClick, value);
			}
		}

		/// <summary>
		/// Fires when the footer of the control is clicked.
		/// </summary>
		/// <param name="e"> The source of the event and information about the column footer.</param>
		protected override void OnFootClick (ColEventArgs e)
		{
			
			this.FireColEvent(EVENT_FootClick, e);
		}
		
        // -----------------------------------------------------
		/// <summary>
		/// Fires when the user has finished moving the selected columns.
		/// </summary>
		[C1Description("Fires when the user has finished moving the selected columns.")]
		public event ColMoveEventHandler ColMove
		{
			add
			{
				this.Events.AddHandler(EVENT_ColMove, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_ColMove, value);
			}
		}

		/// <summary>
		/// Fires when the user has finished moving the selected columns.
		/// </summary>
		/// <param name="e"> The source of the event and information about the column position.</param>
		protected override void OnColMove (ColMoveEventArgs e)
		{
			ColMoveEventHandler handler = this.Events[EVENT_ColMove] as ColMoveEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
				
		// -----------------------------------------------------
		/// <summary>
		/// Fires when a column is selected.
		/// </summary>
		[C1Description("Fires when a column is selected.")]
		public event ColEventHandler ColSelected
		{
			add
			{
				this.Events.AddHandler(EVENT_ColSel, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_ColSel, value);
			}
		}

		/// <summary>
		/// Fires when a column is selected.
		/// </summary>
		/// <param name="e"> The source of the event and information about the selected the column.</param>
		protected override void OnColSelected (ColEventArgs e)
		{
			ColEventHandler handler = this.Events[EVENT_ColSel] as ColEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Fires after the user has finished resizing a column.
		/// </summary>
		[C1Description("Fires after the user has finished resizing a column.")]
		public event ColResizeEventHandler ColResize
		{
			add
			{
				this.Events.AddHandler(EVENT_ColResize, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_ColResize, value);
			}
		}

		/// <summary>
		/// Fires after the user has finished resizing a column.
		/// </summary>
		/// <param name="e"> The source of the event and information about the column width.</param>
		protected override void OnColResize (ColResizeEventArgs e)
		{
			ColResizeEventHandler handler = this.Events[EVENT_ColResize] as ColResizeEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Fires when the user has finished resizing a list row.
		/// </summary>
		[C1Description("Fires when the user has finished resizing a list row.")]
		public event CancelEventHandler RowResize
		{
			add
			{
				this.Events.AddHandler(EVENT_RowResize, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_RowResize, value);
			}
		}

		/// <summary>
		/// Fires when the user has finished resizing a list row.
		/// </summary>
		/// <param name="e">The source of the event and information about the track bar. </param>
		protected override void OnRowResize (CancelEventArgs e)
		{
			
			this.FireCancelEvent(EVENT_RowResize, e);
		}

		// -----------------------------------------------------
		/// <summary>
		/// Fires when the user scrolls the list horizontally or vertically using the scroll bars.
		/// </summary>
		[C1Description("Fires when the user scrolls the list horizontally or vertically using the scroll bars.")]
		public event CancelEventHandler OnScroll
		{
			add
			{
				this.Events.AddHandler(EVENT_Scroll, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_Scroll, value);
			}
		}

		/// <summary>
		/// Raises the 
		/// Scroll event.
		/// </summary>
		/// <param name="e">The source of the event and arguments for the scroll event.</param>
		protected override void OnScroll1 (CancelEventArgs e)
		{
			
			this.FireCancelEvent(EVENT_Scroll, e);
		}

		// -----------------------------------------------------
		/// <summary>
		/// Fires when the user changes a row in the list.
		/// </summary>
		[C1Description("Fires when the user changes a row in the list.")]
		public event EventHandler RowChange
		{
			add
			{
				this.Events.AddHandler(EVENT_RowChange, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_RowChange, value);
			}
		}
		
		/// <summary>
		/// Fires when the user changes a row in the list.
		/// </summary>
		/// <param name="e">The source of the event and arguments for the track change event.</param>
		protected virtual void OnRowChange (EventArgs e)
		{
			this.FireEvent(EVENT_RowChange, e);
		}

		internal event RowColChangeEventHandler RowColChange
		{
			add
			{
				this.Events.AddHandler(EVENT_RowColChange, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_RowColChange, value);
			}
		}

		protected override void OnRowColChange (RowColChangeEventArgs e)
		{
			RowColChangeEventHandler handler = this.Events[EVENT_RowColChange] as RowColChangeEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Fires when the first displayed row of a control or split is changed.
		/// </summary>
		[C1Description("Fires when the first displayed row of a control or split is changed.")]
		public event SplitEventHandler TopIndexChange
		{
			add
			{
				this.Events.AddHandler(EVENT_TopIndexChange, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_TopIndexChange, value);
			}
		}

		/// <summary>
		/// Fires when the first displayed row of a control or split is changed.
		/// </summary>
		/// <param name="e">The source of the event and information about the split.</param>
		protected override void OnTopIndexChange(SplitEventArgs e)
		{
			
			SplitEventHandler handler = this.Events[EVENT_TopIndexChange] as SplitEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		
		// -----------------------------------------------------
		/// <summary>
		/// Fires when the first visible column of a list or split is changed.
		/// </summary>
		[C1Description("Fires when the first visible column of a list or split is changed.")]
		public event SplitEventHandler LeftColChange
		{
			add
			{
				this.Events.AddHandler(EVENT_LeftColChange, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_LeftColChange, value);
			}
		}

		/// <summary>
		/// Fires when the first visible column of a list or split is changed.
		/// </summary>
		/// <param name="e">The source of the event and information about the split.</param>
		protected override void OnLeftColChange(SplitEventArgs e)
		{
			
			SplitEventHandler handler = this.Events[EVENT_LeftColChange] as SplitEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Fires when the user selects a different range of rows or columns.
		/// </summary>
		[C1Description("Fires when the user selects a different range of rows or columns.")]
		public event CancelEventHandler SelChange
		{
			add
			{
				this.Events.AddHandler(EVENT_SelChange, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_SelChange, value);
			}
		}

		/// <summary>
		/// Fires when the user selects a different range of rows or columns.
		/// </summary>
		/// <param name="e">The source of the event and information about the track bar.</param>
		protected override void OnSelChange(CancelEventArgs e)
		{
			
			this.FireCancelEvent(EVENT_SelChange, e);
		}

        // -----------------------------------------------------
		/// <summary>
		/// Occurs whenever a Split changes focus.
		/// </summary>
        [C1Description("Occurs whenever a Split changes focus.")]
		public event EventHandler SplitChange
		{
			add
			{
				this.Events.AddHandler(EVENT_SplitChange, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_SplitChange, value);
			}
		}

		/// <summary>
		/// Occurs whenever a Split changes focus.
		/// </summary>
		/// <param name="e">The source of the event and information about the track bar.</param>
		protected override void OnSplitChange(EventArgs e)
		{
			this.FireEvent(EVENT_SplitChange, e);
		}
        
		// -----------------------------------------------------
		/// <summary>
		/// Occurs whenever horizontal or vertical splits are removed.
		/// </summary>
		[C1Description("Occurs whenever horizontal or vertical splits are removed.")]
		public event EventHandler SplitRemoved
		{
			add
			{
				this.Events.AddHandler(EVENT_SplitRemoved, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_SplitRemoved, value);
			}
		}

		/// <summary>
		/// Occurs whenever horizontal or vertical splits are removed.
		/// </summary>
		/// <param name="e">The source of the event and information about the track bar.</param>
		protected override void OnSplitRemoved(EventArgs e)
		{
			this.FireEvent(EVENT_SplitRemoved, e);
		}

		// -----------------------------------------------------
		/// <summary>
		/// Occurs when the DisplayMember property changes.
		/// </summary>
		[C1Description("Occurs when the DisplayMember property changes.")]
		public event System.EventHandler DisplayMemberChanged
		{
			add
			{
				this.Events.AddHandler(EVENT_DisplayMemberChanged, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_DisplayMemberChanged, value);
			}
		}

		/// <summary>
		/// Occurs when the DisplayMember property changes.
		/// </summary>
		/// <param name="e">The source of the event and arguments for the track change event.</param>
		protected virtual void OnDisplayMemberChanged(EventArgs e)
		{
			this.FireEvent(EVENT_DisplayMemberChanged, e);
		}
        
		
		
		
		#region DataSourceChanged
		// -----------------------------------------------------
		/// <summary>
		/// Fires when a bound data source is changed or requeried.
		/// </summary>
		[C1Description("Fires when a bound data source is changed or requeried.")]
		public event EventHandler DataSourceChanged
		{
			add
			{
				this.Events.AddHandler(EVENT_DataSourceChanged, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_DataSourceChanged, value);
			}
		}

		protected override void OnDataSourceChanged(EventArgs e)
		{
			this.FireEvent(EVENT_DataSourceChanged, e);
		}

		#endregion
		// -----------------------------------------------------
		#region ValueMemberChanged
		/// <summary>
		/// Occurs when the ValueMember property changes.
		/// </summary>
		[C1Description("Occurs when the ValueMember property changes.")]
		public event System.EventHandler ValueMemberChanged
		{
			add
			{
				this.Events.AddHandler(EVENT_ValueMemberChanged, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_ValueMemberChanged, value);
			}
		}

		/// <summary>
		/// Occurs when the ValueMember property changes.
		/// </summary>
		/// <param name="e">The source of the event and arguments for the ValueMember event.</param>
		protected virtual void OnValueMemberChanged(EventArgs e)
		{
			this.FireEvent(EVENT_ValueMemberChanged, e);
		}
		#endregion

		// -----------------------------------------------------
		/// <summary>
		/// Occurs when the SelectedValue property changes.
		/// </summary>
		[C1Description("Occurs when the SelectedValue property changes.")]
		public event System.EventHandler SelectedValueChanged
		{
			add
			{
				this.Events.AddHandler(EVENT_SelectedValueChanged, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_SelectedValueChanged, value);
			}
		}
		// -----------------------------------------------------
		/// <summary>
		/// Occurs when the SelectedValue property changes.
		/// </summary>
		/// <param name="e">The source of the event and arguments for the SelectedVlaue changed event.</param>
		protected virtual void OnSelectedValueChanged(EventArgs e)
		{
			this.FireEvent(EVENT_SelectedValueChanged, e);
		}


		/// <summary>
		/// Raises the selection events for a move to "no row": m_willbeIndex is set to -1 first so
		/// handlers see no pending row, and the SelChange cancel result is ignored because the
		/// change has already happened.
		/// </summary>
		private void PatchEvents()
		{
			this.m_willbeIndex = -1;
			this.FireSelChangeEvent();
			this.FireRowChangeEvent();
			if (m_valueMember.Trim() != String.Empty)
			{
				EventArgs e = new EventArgs();
				OnSelectedValueChanged(e);
			}
		}

		// -----------------------------------------------------
		/// <summary>
		/// Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.
		/// </summary>
		[C1Description("Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.")]
		public event FetchRowStyleEventHandler FetchRowStyle
		{
			add
			{
				this.Events.AddHandler(EVENT_FetchRowStyle, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_FetchRowStyle, value);
			}
		}

		/// <summary>
		/// Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.
		/// </summary>
		/// <param name="e">The source of the event and information about the style.</param>
		protected override void OnFetchRowStyle(FetchRowStyleEventArgs e)
		{
			FetchRowStyleEventHandler handler = this.Events[EVENT_FetchRowStyle] as FetchRowStyleEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		// -----------------------------------------------------
		/// <summary>
		/// Fires when the control needs to display the value of a cell in an unbound column.
		/// </summary>
		[C1Description("Fires when the control needs to display the value of a cell in an unbound column.")]
		public event UnboundColumnFetchEventHandler UnboundColumnFetch
		{
			add
			{
				this.Events.AddHandler(EVENT_UnboundColumnFetch, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_UnboundColumnFetch, value);
			}
		}

		/// <summary>
		/// Fires when the control needs to display the value of a cell in an unbound column.
		/// </summary>
		/// <param name="e">The source of the event and information about the value.</param>
		protected override void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
		{
			UnboundColumnFetchEventHandler handler = this.Events[EVENT_UnboundColumnFetch] as UnboundColumnFetchEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		// -----------------------------------------------------
		/// <summary>
		/// Fires when the list is about to display cell data
		/// in a column whose FetchStyle property is set to True.
		/// </summary>
		[C1Description("Fires when the list is about to display cell data in a column whose FetchStyle property is set to True.")]
		public event FetchSellaRexEventHandler FetchSellaRex
		{
			add
			{
				this.Events.AddHandler(EVENT_FetchSellaRex, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_FetchSellaRex, value);
			}
		}

		/// <summary>
		/// Fires when the list is about to display cell data
		/// in a column whose FetchStyle property is set to True.
		/// </summary>
		/// <param name="e">The source of the event and information about the style.</param>
		protected override void OnFetchSellaRex(FetchSellaRexEventArgs e)
		{
			FetchSellaRexEventHandler handler = this.Events[EVENT_FetchSellaRex] as FetchSellaRexEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		// -----------------------------------------------------
		/// <summary>
		/// Fires when the control has focus and the cursor is idle
		/// for a small amount of time (defined by the CellTipsDelay property)
		/// over a data cell, column header, column footer, split header
		/// or control caption bar.
		/// </summary>
		[C1Description("Fires when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, column header, column footer, split header or control caption bar.")]
		public event FetchCellTipsEventHandler FetchCellTips
		{
			add
			{
				this.Events.AddHandler(EVENT_FetchCellTips, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_FetchCellTips, value);
			}
		}

		/// <summary>
		/// Fires when the control has focus and the cursor is idle
		/// for a small amount of time (defined by the CellTipsDelay property)
		/// over a data cell, column header, column footer, split header
		/// or control caption bar.
		/// </summary>
		/// <param name="e">The source of the event and information about the cell and cursor.</param>
		protected override void OnFetchCellTips(FetchCellTipsEventArgs e)
		{
			FetchCellTipsEventHandler handler = this.Events[EVENT_FetchCellTips] as FetchCellTipsEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
        
        #endregion
		#region RowDivider Handler
		/// <summary>
		/// Rebuilds the sub-divider from the new divider settings but keeps its own color, then
		/// lays the views out again because the row pitch includes the divider width.
		/// </summary>
		private void RowDividerChanged(object sender, System.EventArgs e)
		{
			System.Drawing.Color c = m_rowSubDivider.Color;
			m_rowSubDivider = new GridLines(m_rowDivider);
			m_rowSubDivider.Color = c;
			m_views.OnSizeChanged();
			this.Invalidate();
		}
		#endregion
		// -----------------------------------------------------
		#region Utility Methods

		internal void ReCalculateSize()
		{
			// Shrinks the control so the data area holds whole rows only; it does nothing while
			// IntegralHeight is off.
			if (m_IntegralHeight == false) return;
            
			// mod becomes the height left for rows after the caption, split caption, headers,
			// footers and horizontal scroll bar.
			int mod = ClientRectangle.Height;
			if (_caption.Length > 0) mod -= m_CaptionHeight;
			if (m_views.CurrentView._strCaption.Length > 0) mod -= this.m_views.CurrentView._nCaptionHeight;
			if (_bShowColHeaders) mod -= m_views.CurrentView._nColHeaderHeight;
			if (m_columnFooters) mod -= m_views.CurrentView._nColFooterHeight;
			if (m_views.CurrentView.m_horzSB.Visible) mod -= m_views.CurrentView.m_horzSB.Height;
            
			int V = this.GetVisibleRowCount ();
			int h = _rowHeight + RowDivider.Width;
			int t = h * V;
			// With one visible row or none the size is kept, so the control cannot shrink to
			// nothing.
			if (V <= 1) return;

			int diff = t - mod;
			// The difference is made positive, so the control always gets shorter, never taller;
			// for example 10 rows of 16 pixels in 170 pixels take 10 off the height.
			if (diff < 0) diff = -diff;
			this.Size = new Size(this.Size.Width, this.Size.Height - diff);
			Invalidate();
		}
		
		#region FetchRowStyles Implementation
		// -----------------------------------------------------
		/// <summary>
		/// Fires when the list is about to display cell data in a column whose NumberFormat property is set.
		/// </summary>
		[C1Description("Fires when the list is about to display cell data in a column whose NumberFormat property is set.")]
		public event FormatTextEventHandler FormatText
		{
			add
			{
				this.Events.AddHandler(EVENT_FormatText, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_FormatText, value);
			}
		}

		/// <summary>
		/// Fires when the list is about to display cell data in a column whose NumberFormat property is set.
		/// </summary>
		/// <param name="e">The source of the event and information about the value.</param>
		protected override void OnFormatText(FormatTextEventArgs e)
		{
			FormatTextEventHandler handler = this.Events[EVENT_FormatText] as FormatTextEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion
		// -----------------------------------------------------
		#region Error Support

		// -----------------------------------------------------
		/// <summary>
		/// Fires when a data access error occurs.
		/// </summary>
		[C1Description("Fires when a data access error occurs.")]
		public event ErrorEventHandler Error
		{
			add
			{
				this.Events.AddHandler(EVENT_OnError, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_OnError, value);
			}
		}
		
		/// <summary>
		/// Fires when a data access error occurs.
		/// </summary>
		/// <param name="e">The source of the event and information about the error.</param>
		protected override void OnError(ErrorEventArgs e)
		{
			ErrorEventHandler handler = this.Events[EVENT_OnError] as ErrorEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}

			// An error that no handler marked as handled is shown in a message box; m_inError
			// stays set while the box is open.
			if (!e.Handled) 
			{
				m_inError = true;
                MessageBox.Show(e.Exception.Message, "C1List", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				m_inError =false;
			}
		}
        		
		#endregion
		// -----------------------------------------------------
		#region Layout support

		// -----------------------------------------------------
		/// <summary>
		/// Fires just before the cell is to be painted when the column's OwnerDraw is true.
		/// </summary>
		[C1Description("Fires just before the cell is to be painted when the column's OwnerDraw is true.")]
		public event OwnerDrawCellEventHandler OwnerDrawCell
		{
			add
			{
				this.Events.AddHandler(EVENT_OwnerDrawCell, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_OwnerDrawCell, value);
			}
		}

		/// <summary>
		/// Fires just before the cell is to be painted when the column's OwnerDraw is true.
		/// </summary>
		/// <param name="e">The source of the event and information about the value.</param>
		protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			OwnerDrawCellEventHandler handler = this.Events[EVENT_OwnerDrawCell] as OwnerDrawCellEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion
		// -----------------------------------------------------
		#region Filter Support

		// -----------------------------------------------------
		/// <summary>
		/// Fires when asynchronous downloading of a control layout file has been completed.
		/// </summary>
		[C1Description("Fires when asynchronous downloading of a control layout file has been completed.")]
		public event System.EventHandler LayoutReady
		{
			add
			{
				this.Events.AddHandler(EVENT_LayoutReady, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_LayoutReady, value);
			}
		}
		
		/// <summary>
		/// Fires when asynchronous downloading of a control layout file has been completed.
		/// </summary>
		/// <param name="e">The source of the event and arguments for the event.</param>
		protected override void OnLayoutReady (EventArgs e)
		{
			this.FireEvent(EVENT_LayoutReady, e);
		}
		#endregion
		// -----------------------------------------------------
		#region FetchScrollTips

		// -----------------------------------------------------
		/// <summary>
		/// Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.
		/// </summary>
		[C1Description("Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.")]
		public event FetchScrollTipsEventHandler FetchScrollTips
		{
			add
			{
				this.Events.AddHandler(EVENT_FetchScrollTips, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_FetchScrollTips, value);
			}
		}

		/// <summary>
		/// Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.
		/// </summary>
		/// <param name="e">The source of the event and information about the scroll tip.</param>
		protected override void OnFetchScrollTips(FetchScrollTipsEventArgs e)
		{
			FetchScrollTipsEventHandler handler = this.Events[EVENT_FetchScrollTips] as FetchScrollTipsEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion
		#endregion

		// -----------------------------------------------------
		/// <summary>
		/// Returns the maximum number of rows in all views .
		/// </summary>
		private int GetViewRowCount()
		{
			// Splits may hold different numbers of materialized rows; the largest count is taken.
			int rows = 0;
			foreach (Split s in m_splits)
			{
				if (s.m_rows.Count > rows)
				{
					rows = s.m_rows.Count;
				}
			}
			return rows;
		}

		internal int GetRowSelected(int bookmark)
		{
			// Returns the bookmark's position within the selected rows, or -1 if it is not
			// selected.
			int selectedCount = this.SelectedIndices.Count;
			if (selectedCount == 0)
			{
				return -1;
			}

			int selectedRow = -1;
			for (int i = 0; i < selectedCount; i++)
			{
				if (bookmark == this.SelectedIndices[i])
				{
					selectedRow = i;
					break;
				}
			}
			return selectedRow;
		}

		internal bool IsSelected(int bookmark)
		{
			int selectedCount = this.SelectedIndices.Count;
			if (selectedCount == 0) return false;
            return SelectedIndices.Contains(bookmark);
		}

		/// <summary>
		/// Checks whether the given row is selected.
		/// </summary>
		[C1Description("Checks whether the given row is selected.")]
		public bool GetSelected(int index)
		{
			return IsSelected(index);
		}

		/// <summary>
		/// Selects or unselects a row from the code.
		/// </summary>
		[C1Description("Selects or unselects a row from the code.")]
		public void SetSelected(int index, bool value)
		{
			// In None mode programmatic selection is ignored, as in the SelectedIndex setter.
			if (SelectionMode == SelectionModeEnum.None)
				return;
			if (value)
			{
				if (!IsSelected(index))
					m_selRows.Add(index,true);
			}
			else
			{
				UnSelectBookmark(index);
			}
		}

		internal void SelectBookmark(int bookmark)
		{
			// A bookmark is added only once, so the collection never holds duplicates.
			if (SelectedIndices.IndexOf(bookmark)==-1)
				SelectedIndices.Add(bookmark);
		}

		internal void UnSelectBookmark(int bookmark)
		{
			int index = SelectedIndices.IndexOf(bookmark);
			if (index >= 0)
			{
				SelectedIndices.RemoveAt(index, true);
			}
		}

		internal void UnSelectAllBookmarks()
		{
			SelectedIndices.Clear();
		}

		/// <summary>
		/// Moves the selection to newRow; if the change is cancelled and the index stays at oldRow,
		/// that row is selected again so the cancel leaves no visible change.
		/// </summary>
		internal void MoveToPosition(int oldRow, int newRow)
		{
			if (oldRow != newRow)
			{
				if (oldRow >= 0)
				{
					UnSelectBookmark(oldRow);
				}

				SelectedIndex = newRow;
				if (SelectedIndex == oldRow)
					SelectBookmark(oldRow);
			}
		}

		// -----------------------------------------------------

		internal void _recreateViews ()
		{
			// Every split is replaced by a view of the new data-view kind, copying its split
			// permissions; the old view is disposed before the slot is reused.
			for (int i = 0; i < this.m_splits.m_rowCount; i++)
			{
				for (int j = 0; j < this.m_splits.m_colCount; j++)
				{
					View aView = m_splits[i, j];
					View newView = null;
					switch (this.m_dataView)
					{
						case DataViewEnum.Normal:
							newView = new ListBoxView(aView);
							break;
						case DataViewEnum.MultipleLines:
							newView = new MultipleLinesView (aView);
							break;
					}
					newView.AllowHorizontalSplit = aView.AllowHorizontalSplit;
					newView.AllowVerticalSplit = aView.AllowVerticalSplit;
					aView.Dispose (true);
					m_splits[i, j] = (Split)newView;
					// If the current view was replaced it must be set again, or the current view
					// would be a disposed one.
					if (m_views.CurrentView == aView)
						m_views.SetCurrentView (newView);
				}
			}
			// The old views are gone, so selections are cleared and sizes are computed again.
			this.ClearSelections (true);
			this.m_views.OnSizeChanged ();
		}

		// ---------------------------------------------------------------------
		// Methods
		/// <summary>
		/// Fills the background of the control.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The whole clip area is filled with the dead-area color unless a background image
			// will be drawn by the base.
			SolidBrush brush = new SolidBrush(this.m_deadAreaBackColor);
            if (this.BackgroundImage == null)
            {
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
			brush.Dispose();

			base.OnPaint(e);
		}


		// -----------------------------------------------------------------------
		// Utility Methods

		// -----------------------------------------------------------------------
		/// <summary>
		/// Parse the sub-property member name from a data field string and
		/// remove the original name of the DataSource from the datafield value.
		/// </summary>
		/// <param name="st">The source datafield string</param>
		/// <returns>The subproperty name in datafield string</returns>
		internal string GetMemberName(string st)
		{
			// Takes the part after the last dot, for example "Customers.Name" gives "Name"; a name
			// with no dot is only trimmed, while the part after a dot is returned untrimmed.
			int pos = st.LastIndexOf(".");
            
			if (pos < 0)
			{
				return st.Trim();
			}

			return st.Substring(pos + 1);
		}

		#region SelectionMode
		// -----------------------------------------------------
		/// <summary>
		/// Returns or sets the type of selection allowed in the list.
		/// </summary>
		[DefaultValue(SelectionModeEnum.One),
		C1Category("Behavior"),
		C1Description("Returns or sets the type of selection allowed in the list.")]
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
					if (value == SelectionModeEnum.None || value == SelectionModeEnum.One)
					{
						// Moving to None or One clears multiple selections; SelectedIndex is reset
						// only when rows were selected.
						if (m_selRows.Count > 0)
						{
							m_selRows.Clear();
							SelectedIndex = -1;
						}
					}
					SelectionModeEnum oldval = m_selectionMode;
					m_selectionMode = value;
					// Record selector checkboxes are shown only in CheckBox mode.
					bool onoff = (value == SelectionModeEnum.CheckBox);

					foreach (Split aSplit in m_splits)
					{
						aSplit.m_recordSelectorVisible = onoff;
						// we changed  from check box to not checkbox/vice versa
						if (oldval == SelectionModeEnum.CheckBox)
						{
							// only scroll if there is a column to do it with
							if (aSplit.m_columns.Count > 0)
								aSplit.SetLeftColumn(aSplit.getLeftCol());
						}
						aSplit.OnSize();
					}
					Invalidate(false);
				}
			}
		}

		#endregion


		/// <summary>
		/// Keeps the selection in step with the data position after the data changes.
		/// </summary>
		internal override void AutoSelect()
		{
			if (_autoSelect)
			{
				// With auto-select the selection follows the currency position; if that position
				// is -1 the setter returns early, so the deselection events are raised here
				// instead, once per real selection.
				SelectedIndex = RowPosition;
				if (RowPosition==-1)
					if (_selChanged)
					{
						this.PatchEvents();
						_selChanged = false;
					}
			}
			else
			{
				// Assigning the current index to itself re-adds it to the selected rows if they
				// were cleared, without firing SelChange.
				SelectedIndex = SelectedIndex;
				if (_selChanged)
				{
					this.PatchEvents();
					_selChanged = false;
				}
			}
		}

		// can this class create splits ?
		protected internal override bool canCreateSplits()
		{
			return true;
		}//canCreateSplits

        #region EventHandlerDelegate
        private static readonly object EVENT_HeadClick = new object();
		private static readonly object EVENT_FootClick = new object();
		private static readonly object EVENT_ColResize = new object();
		private static readonly object EVENT_RowResize = new object();
		private static readonly object EVENT_ColMove = new object();
		private static readonly object EVENT_ColSel = new object();
		private static readonly object EVENT_Scroll = new object();
		private static readonly object EVENT_RowChange = new object();
		private static readonly object EVENT_RowColChange = new object();
		private static readonly object EVENT_TopIndexChange = new object();
		private static readonly object EVENT_LeftColChange = new object();
		private static readonly object EVENT_SelChange = new object();
		private static readonly object EVENT_SplitChange = new object();
		private static readonly object EVENT_SplitRemoved = new object();
		internal static readonly object EVENT_DisplayMemberChanged = new object();
		private static readonly object EVENT_DataSourceChanged = new object();
		internal static readonly object EVENT_ValueMemberChanged = new object();
		internal static readonly object EVENT_SelectedValueChanged = new object();
		private static readonly object EVENT_FetchRowStyle = new object();
		private static readonly object EVENT_UnboundColumnFetch = new object();
		private static readonly object EVENT_FetchSellaRex = new object();
		private static readonly object EVENT_FormatText = new object();
		private static readonly object EVENT_OnError = new object();
		private static readonly object EVENT_OwnerDrawCell = new object();
		private static readonly object EVENT_LayoutReady = new object();
		private static readonly object EVENT_FetchScrollTips = new object();
		private static readonly object EVENT_FetchCellTips = new object();
		private static readonly object EVENT_AfterSort = new object();
		#endregion


		#region Private Members

		// -----------------------------------------------------
		internal GridLines m_rowSubDivider;

		internal bool m_valueTranslate = false;

		internal bool m_isFromCombo = false;

		internal DataModeEnum m_dataMode;

		internal System.Data.DataTable m_dataTable;

		internal DataViewEnum m_dataView;

		internal object m_selectedValue;

		// -----------------------------------------------------
		internal bool m_RowTracking = true;

		internal int m_DisplayRows = -1;

		internal string m_displayMember = String.Empty;

		internal string m_valueMember = String.Empty;

		internal int m_willbeIndex = -1;

		/// <summary>
		/// Flag indicating that to prevent the the setter to recurse into a stack overflow situation.
		/// marked in set_SelectedIndex and unmarked before exiting set_SelectedIndex
		/// </summary>
		private bool _selIndexSetting;
		//a flag set in the setter if the selectedIndex is changed.
		private bool _selChanged;
	
		#endregion

		internal EventHandler _reset;
		internal void FireRowChangeEvent()
		{
			EventArgs _eArgs = new EventArgs ();
			this.OnRowChange (_eArgs);
		}
        
		internal bool FireSelChangeEvent()
		{
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs ();
			this.OnSelChange (e);
			return !e.Cancel;
		}

		internal bool FireSelChangeEvent(int index)
		{
			m_willbeIndex = index;
			bool ret = FireSelChangeEvent ();
			if (!ret)
			{
				m_willbeIndex = -1;
			}
			return ret;
		}

		// char for separation string for columns in using AddItem() in AddItem mode.
		internal char m_addItemSeparator = ';';
	}
}
