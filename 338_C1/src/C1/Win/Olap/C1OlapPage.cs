namespace C1.Win.Olap
{
#region imports
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using C1.Olap;
	using C1.Win.Olap.Localization;
#endregion imports

	/// <summary>
	/// <b>C1OlapPage</b> provides a complete user interface for OLAP applications.
	/// </summary>
	/// <remarks>
	/// <b>C1OlapPage</b> configures the engine in the background to display the 
	/// information in a user-friendly way.
	/// Developers may customize the grid and chart, for example changing cell styles
	/// and alternate background colors, (to obtain a banded grid look), and changing
	/// the formats of the field values from the default (N) to something more specific
	/// (currency, percentage, fixed, etc).
	/// </remarks>
	[Designer(typeof(C1.Win.Olap.Design.C1OlapPageDesigner))]
	[LicenseProvider]
	[System.Drawing.ToolboxBitmap(typeof(C1OlapPage), "C1OlapPage.png")]
	[ToolboxItem(true)]
	[ComplexBindingProperties("DataSource", "DataMember")]
	[C1Description("C1OlapPage", "Provides a complete user interface for Olap applications.")]
	[Docking(DockingBehavior.AutoDock)]
	[DefaultProperty("DataSource")]
	public partial class C1OlapPage : C1BasePanel, System.ComponentModel.ISupportInitialize
	{
		//.........................
		#region ** fields
        private bool showSelectionStatus = true;
        private bool showRawData = true;
        private bool shortcutsEnabled = true;

		private C1OlapPrintDocument _doc;
		private ViewDefinitionToolbarBinding _uiManager;
		private int _updating;
		private string _viewDefinition;
		private EventHandler _updatingEvt;
		private EventHandler _updatedEvt;
		private EventHandler _loadedFieldsEvt;
		private EventHandler _viewDefinitionChangedEvt;
		private EventHandler _dataSourceChangedEvt;
		#endregion
		//.............................
		#region ** ctor

		/// <summary>
		/// Shows the about box.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1OlapPage"/> class.
		/// </summary>
		public C1OlapPage()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1OlapPage), this);

			InitializeComponent();
			// The raw grid starts with the same visual style as the pivot grid; the VisualStyle
			// setter keeps them in step afterwards.
			_rawDataGrid.VisualStyle = _olapGrid.VisualStyle;

			// custom print doc
			_doc = new C1OlapPrintDocument(this);

			// ui manager
			_uiManager = new ViewDefinitionToolbarBinding(this, _btnUndo, _btnRedo);

			// fill chart menus
			string[] names = Properties.Resources.ChartTypes.Split('|');
			// Each ChartType value is used as an index into the pipe-separated ChartTypes
			// resource, so that resource must list one name per enum value in enum order; a
			// missing name throws IndexOutOfRangeException here.
			foreach (ChartType ct in Enum.GetValues(typeof(ChartType)))
			{
				string name = names[(int)ct];
				var mi = _mnuChartType.DropDownItems.Add(name) as ToolStripMenuItem;
				mi.Tag = ct;
				mi.Checked = _olapChart.ChartType == ct;
			}
			foreach (C1.Win.DorviRo.ColorGeneration clr in Enum.GetValues(typeof(C1.Win.DorviRo.ColorGeneration)))
			{
				// Custom and None are left off the palette menu, so a palette set to either of
				// them through the Palette property leaves no menu item checked.
				if (clr != C1.Win.DorviRo.ColorGeneration.Custom &&
					clr != C1.Win.DorviRo.ColorGeneration.None)
				{
					var mi = _mnuChartPalette.DropDownItems.Add(clr.ToString()) as ToolStripMenuItem;
					mi.Tag = clr;
					mi.Checked = _olapChart.ColorGeneration == clr;
				}
			}

			// hook up events
			var engine = OlapEngine;
			engine.Updating += new EventHandler(engine_Updating);
			engine.Updated += new EventHandler(engine_Updated);
			engine.LoadedFields += new EventHandler(engine_LoadedFields);
			this._olapPanel.DataSourceChanged += new EventHandler(_olapPanel_DataSourceChanged);
			this._olapPanel.ViewDefinitionChanged += new EventHandler(_olapPanel_ViewDefinitionChanged);

			// explicitly set binding context, because the tab
			// is not auto-initialized in some apps 
			_pgRawData.BindingContext = this.BindingContext;

			// show sorting/resize
			_olapGrid.AfterSort += new C1.Win.BrateTra.SortColEventHandler(_olapGrid_AfterSort);
			_olapGrid.AfterResizeColumn += new C1.Win.BrateTra.RowColEventHandler(_olapGrid_AfterResizeColumn);
		}

		void engine_Updating(object sender, EventArgs e)
		{
			OnUpdating(e);
		}
		void engine_Updated(object sender, EventArgs e)
		{
			// The selection sum can change when the engine recalculates, so the status text is
			// rebuilt after each update.
			if (ShowSelectionStatus)
				_lblSelection.Text = GetStatusText();
			OnUpdated(e);
		}
		void engine_LoadedFields(object sender, EventArgs e)
		{
			OnLoadedFields(e);
		}
		void _olapPanel_ViewDefinitionChanged(object sender, EventArgs e)
		{
			OnViewDefinitionChanged(e);
		}
		void _olapPanel_DataSourceChanged(object sender, EventArgs e)
		{
			OnDataSourceChanged(e);
		}
		void _olapGrid_AfterResizeColumn(object sender, C1.Win.BrateTra.RowColEventArgs e)
		{
			// A column resize can change the saved layout, so it is reported as a view change;
			// OnViewDefinitionChanged drops the event if the XML is unchanged.
			OnViewDefinitionChanged(e);
		}
		void _olapGrid_AfterSort(object sender, C1.Win.BrateTra.SortColEventArgs e)
		{
            // After a sort the chart is redrawn so its series follow the grid's new row order.
            _olapChart.Update();
		}
		#endregion

		//------------------------------------------------------------
		#region ** ISupportInitialize

		void System.ComponentModel.ISupportInitialize.BeginInit()
		{
			// BeginInit and EndInit nest through this counter; the raw data grid is rebound only
			// when the outermost EndInit brings it back to zero, so DataSource and DataMember set
			// in between are bound once.
			this._updating++;
			this.OlapEngine.BeginUpdate();
			((System.ComponentModel.ISupportInitialize)this._olapPanel).BeginInit();
		}
		void System.ComponentModel.ISupportInitialize.EndInit()
		{
			this._updating--;
			((System.ComponentModel.ISupportInitialize)this._olapPanel).EndInit();
			// The engine update is ended before the raw grid is bound so that the grid binds to
			// the engine's settled state.
			OlapEngine.EndUpdate();
			// Binding happens here rather than in the DataSource and DataMember setters while
			// initializing, because during BeginInit the DataMember may not be assigned yet and
			// binding to a half-set pair would fail or bind the wrong list.
			if (this._updating <= 0)
			{
                _rawDataGrid.SetDataBinding(_olapPanel.DataSource, _olapPanel.DataMember);
			}
			// Undo/redo buttons are refreshed after every EndInit, even a nested one, so their
			// enabled state matches the view loaded during initialization.
			_uiManager.Refresh();
		}
		#endregion

		//------------------------------------------------------------
		#region ** object model

		/// <summary>
		/// Gets or sets the object that contains the data to be analyzed.
		/// </summary>
		[C1Description("C1OlapPage.DataSource", "Gets or sets the object that contains the data to be analyzed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[System.ComponentModel.AttributeProvider(typeof(System.ComponentModel.IListSource))]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design"),
		DefaultValue(null), C1Category("Data")]
		public object DataSource
		{
			get { return this._olapPanel.DataSource; }
			set
			{
				this._olapPanel.DataSource = value;
				// Outside BeginInit/EndInit the raw grid follows the new source at once; inside,
				// EndInit does the binding.
				if (this._updating <= 0)
				{
                    _rawDataGrid.SetDataBinding(_olapPanel.DataSource, _olapPanel.DataMember);
				}
			}
		}
		/// <summary>
		/// Gets or sets the specific list in a DataSource object to be analyzed.
		/// </summary>
		[C1Description("C1OlapPage.DataMember", "Gets or sets the specific list in a DataSource object to be analyzed.")]
		[DefaultValue(""),
		Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)),
		C1Category("Data")]
		public string DataMember
		{
			get { return this._olapPanel.DataMember; }
			set
			{
				this._olapPanel.DataMember = value;
				// Same rule as DataSource: skip binding while initializing, since the matching
				// DataSource may not be set yet.
				if (this._updating <= 0)
				{
                    _rawDataGrid.SetDataBinding(_olapPanel.DataSource, _olapPanel.DataMember);
				}
			}
		}
		/// <summary>
		/// Gets or sets the type of total rows to include in the output table.
		/// </summary>
		[C1Description("C1OlapPage.ShowTotalsRows", "Gets or sets the type of total rows to include in the output table.")]
		[DefaultValue(ShowTotals.GrandTotals)]
		[C1Category("Grid")]
		public ShowTotals ShowTotalsRows
		{
			get { return _olapPanel.ShowTotalsRows; }
			set { _olapPanel.ShowTotalsRows = value; }
		}
		/// <summary>
		/// Gets or sets the type of total columns to include in the output table.
		/// </summary>
		[C1Description("C1OlapPage.ShowTotalsColumns", "Gets or sets the type of total columns to include in the output table.")]
		[DefaultValue(ShowTotals.GrandTotals)]
		[C1Category("Grid")]
		public ShowTotals ShowTotalsColumns
		{
			get { return _olapPanel.ShowTotalsColumns; }
			set { _olapPanel.ShowTotalsColumns = value; }
		}
        
        /// <summary>
        /// Please use <see cref="ShowTotalsRows"/> instead.
        /// </summary>
		[Obsolete("Please use ShowTotalsRows instead")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowTotalsRow
		{
			get { return _olapPanel.ShowTotalsRow; }
			set { _olapPanel.ShowTotalsRow = value; }
		}
		
        /// <summary>
        /// Please use <see cref="ShowTotalsColumns"/> instead.
        /// </summary>
        [Obsolete("Please use ShowTotalsColumns instead")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowTotalsColumn
		{
			get { return _olapPanel.ShowTotalsColumn; }
			set { _olapPanel.ShowTotalsColumn = value; }
		}

		/// <summary>
		/// Whether to display zero values or leave the cells empty.
		/// </summary>
		[C1Description("C1OlapPage.ShowZeros", "Whether to display zero values or leave the cells empty.")]
		[DefaultValue(true)]
		[C1Category("Grid")]
		public bool ShowZeros
		{
			get { return _olapPanel.ShowZeros; }
			set { _olapPanel.ShowZeros = value;	}
		}
		/// <summary>
		/// Whether the page should include a tab showing the raw data.
		/// </summary>
		[C1Description("C1OlapPage.ShowRawData", "Whether the page should include a tab showing the raw data.")]
		[DefaultValue(true)]
		[C1Category("Behavior")]
		public bool ShowRawData
		{
			get { return this.showRawData; }
			set
			{
                showRawData = value;
				if (value)
				{
					if (!this._tab.TabPages.Contains(this._pgRawData))
						this._tab.TabPages.Add(this._pgRawData);
				}
				else
				{
					if (this._tab.TabPages.Contains(this._pgRawData))
						this._tab.TabPages.Remove(this._pgRawData);
				}
			}
		}
		/// <summary>
		/// Whether to show the detail records when the user right-clicks a cell.
		/// </summary>
		[C1Description("C1OlapPage.ShowDetailOnRightClick", "Whether to show the detail records when the user right-clicks a cell.")]
		[DefaultValue(true)]
		[C1Category("Grid")]
		public bool ShowDetailOnRightClick
		{
			get { return _olapGrid.ShowDetailOnRightClick; }
			set { _olapGrid.ShowDetailOnRightClick = value; }
		}
		/// <summary>
		/// Gets or sets a value that determines the appearance of the grid.
		/// </summary>
		[C1Description("C1OlapPage.VisualStyle", "Gets or sets a value that determines the appearance of the grid.")]
		[DefaultValue(C1.Win.BrateTra.VisualStyle.Office2007Blue)]
		[C1Category("Grid")]
		public C1.Win.BrateTra.VisualStyle VisualStyle
		{
			get { return _olapGrid.VisualStyle; }
			set 
			{ 
				_olapGrid.VisualStyle = value;
				_rawDataGrid.VisualStyle = value;
			}
		}
		/// <summary>
		/// Determines the type of chart to create.
		/// </summary>
		[C1Description("C1OlapPage.ChartType", "Determines the type of chart to create.")]
		[DefaultValue(ChartType.Bar)]
		[C1Category("Chart")]
		public ChartType ChartType
		{
			get { return _olapChart.ChartType; }
			set { _olapChart.ChartType = value; }
		}
		/// <summary>
		/// Determines the color scheme for the chart.
		/// </summary>
		[C1Description("C1OlapPage.Palette", "Determines the color scheme for the chart.")]
		[DefaultValue(C1.Win.DorviRo.ColorGeneration.Office)]
		[C1Category("Chart")]
		public C1.Win.DorviRo.ColorGeneration Palette
		{
			get { return _olapChart.ColorGeneration; }
			set { _olapChart.ColorGeneration = value; }
		}
		/// <summary>
		/// Whether the chart should include a title.
		/// </summary>
		[C1Description("C1OlapPage.ShowTitle", "Whether the chart should include a title.")]
		[DefaultValue(true)]
		[C1Category("Chart")]
		public bool ShowTitle
		{
			get { return _olapChart.ShowTitle; }
			set { _olapChart.ShowTitle = value; }
		}
		/// <summary>
		/// Whether the chart should include a legend.
		/// </summary>
		[C1Description("C1OlapPage.ShowLegend", "Whether the chart should include a legend.")]
		[DefaultValue(ShowLegend.Automatic)]
		[C1Category("Chart")]
		public ShowLegend ShowLegend
		{
			get { return _olapChart.ShowLegend; }
			set { _olapChart.ShowLegend = value; }
		}
		/// <summary>
		/// Whether the chart should include gridlines along the X axis.
		/// </summary>
		[C1Description("C1OlapPage.ShowGridLines", "Whether the chart should include gridlines along the X axis.")]
		[DefaultValue(true)]
		[C1Category("Chart")]
		public bool ShowGridLines
		{
			get { return _olapChart.ShowGridLines; }
			set { _olapChart.ShowGridLines = value; }
		}
		/// <summary>
		/// Whether the chart series should be stacked or placed side-by-side.
		/// </summary>
		[C1Description("C1OlapPage.Stacked", "Whether the chart series should be stacked or placed side-by-side.")]
		[DefaultValue(true)]
		[C1Category("Chart")]
		public bool Stacked
		{
			get { return _olapChart.Stacked; }
			set { _olapChart.Stacked = value; }
		}
		/// <summary>
		/// Whether the chart should display only totals.
		/// </summary>
		[C1Description("C1OlapPage.ChartTotals", "Whether the chart should display only totals.")]
		[DefaultValue(false)]
		[C1Category("Chart")]
		public bool ChartTotals
		{
			get { return _olapChart.ChartTotals; }
			set 
			{ 
				_olapChart.ChartTotals = value;
				// Charting totals needs total columns from the engine; if none are shown, grand
				// totals are switched on so the chart has something to draw. Turning ChartTotals
				// off again does not restore the previous setting.
				if (value && OlapEngine.ShowTotalsColumns == 0)
					OlapEngine.ShowTotalsColumns = ShowTotals.GrandTotals;
			}
		}
		/// <summary>
		/// Gets a reference to the <see cref="C1OlapPrintDocument"/> object
		/// associated with a <b>C1OlapPage</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1OlapPrintDocument Document
		{
			get { return this._doc; }
		}

		/// <summary>
		/// Whether the page should handle shortcut keys (open/save/undo/redo).
		/// </summary>
		[C1Description("C1OlapPage.ShortcutsEnabled", "Whether the page should handle shortcut keys (open/save/undo/redo).")]
		[DefaultValue(true)]
		public bool ShortcutsEnabled
		{
			get { return this.shortcutsEnabled; }
			set { this.shortcutsEnabled = value; }
		}
		/// <summary>
		/// Whether the toolbar should include undo/redo buttons.
		/// </summary>
		[C1Description("C1OlapPage.ShowUndoRedo", "Whether the toolbar should include undo/redo buttons.")]
		[DefaultValue(true)]
		public bool ShowUndoRedo
		{
			get { return this._btnUndo.Available; }
			set
			{
				// The guard avoids setting three Visible properties when nothing changes. The
				// getter reads only the undo button, so the three items are kept in step here.
				if (value != ShowUndoRedo)
				{
					this._btnUndo.Visible = this._btnRedo.Visible = this._sepUndo.Visible = value;
				}
			}
		}
		#endregion

		//------------------------------------------------------------
		#region ** events
		/// <summary>
		/// Occurs before the output table is updated
		/// </summary>
		[C1Description("C1OlapPage.Updating", "Occurs before the output table is updated")]
		public event EventHandler Updating
		{
			add { _updatingEvt += value; }
			remove { _updatingEvt -= value; }
		}

		protected virtual void OnUpdating(EventArgs e)
		{
			if (_updatingEvt != null)
				_updatingEvt(this, e);
		}
		/// <summary>
		/// Occurs after the output table has been updated
		/// </summary>
		[C1Description("C1OlapPage.Updated", "Occurs after the output table has been updated")]
		public event EventHandler Updated
		{
			add { _updatedEvt += value; }
			remove { _updatedEvt -= value; }
		}

		protected virtual void OnUpdated(EventArgs e)
		{
			if (_updatedEvt != null)
				_updatedEvt(this, e);
		}
		/// <summary>
		/// Occurs after the fields have been loaded
		/// </summary>
		[C1Description("C1OlapPage.LoadedFields", "Occurs after the fields have been loaded")]
		public event EventHandler LoadedFields
		{
			add { _loadedFieldsEvt += value; }
			remove { _loadedFieldsEvt -= value; }
		}

		protected virtual void OnLoadedFields(EventArgs e)
		{
			if (_loadedFieldsEvt != null)
				_loadedFieldsEvt(this, e);
		}
		/// <summary>
		/// Occurs when the value of the ViewDefinition property changes.
		/// </summary>
		[C1Description("C1OlapPage.ViewDefinitionChanged", "Occurs when the value of the ViewDefinition property changes.")]
		public event EventHandler ViewDefinitionChanged
		{
			add { _viewDefinitionChangedEvt += value; }
			remove { _viewDefinitionChangedEvt -= value; }
		}

		/// <summary>
		/// The event fires only when the serialized XML differs from the last string seen, so
		/// repeated calls for the same state, such as a resize that changes nothing saved, raise no
		/// event. The cached string is updated before handlers run.
		/// </summary>
		protected virtual void OnViewDefinitionChanged(EventArgs e)
		{
			// Building the ViewDefinition string writes the whole engine, print document and chart
			// to XML each call, so this check has a cost on every notification.
			string s = this.ViewDefinition;
			if (s != this._viewDefinition)
			{
				this._viewDefinition = s;
				if (_viewDefinitionChangedEvt != null)
					_viewDefinitionChangedEvt(this, e);
			}
		}
		/// <summary>
		/// Occurs when the value of the DataSource property changes.
		/// </summary>
		public event EventHandler DataSourceChanged
		{
			add { _dataSourceChangedEvt += value; }
			remove { _dataSourceChangedEvt -= value; }
		}

		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (_dataSourceChangedEvt != null)
				_dataSourceChangedEvt(this, e);
		}
		#endregion

		//------------------------------------------------------------
		#region ** object model from designer

		/// <summary>
		/// Gets the <see cref="C1OlapPanel"/> associated
		/// with a <b>C1OlapPage</b>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public C1OlapPanel OlapPanel
		{
			get { return _olapPanel; }
		}
		/// <summary>
		/// Gets the <see cref="C1.Olap.C1OlapEngine"/> associated
		/// with a <b>C1OlapPage</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Olap.C1OlapEngine OlapEngine
		{
			get { return this.OlapPanel.OlapEngine; }
		}

		/// <summary>
		/// Gets the <b>TabControl</b> located within the <b>C1OlapPage</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TabControl TabControl
		{
            get { return _tab; }
		}
		/// <summary>
		/// Gets the <b>ToolStrip</b> located within the <b>C1OlapPage</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStrip ToolStrip
		{
			get { return this._toolStrip; }
		}
		/// <summary>
		/// Gets the Open button located within the ToolStrip.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStripButton ButtonOpen
		{
			get { return this._btnOpen; }
		}
		/// <summary>
		/// Gets the Save button located within the ToolStrip.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStripButton ButtonSave
		{
			get { return this._btnSave; }
		}
		/// <summary>
		/// Gets the Grid button located within the ToolStrip.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStripDropDownButton MenuGrid
		{
			get { return this._mnuGrid; }
		}
		/// <summary>
		/// Gets the Chart button located within the ToolStrip.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStripDropDownButton MenuChart
		{
			get { return this._mnuChart; }
		}
		/// <summary>
		/// Gets the Report button located within the ToolStrip.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStripSplitButton MenuReport
		{
			get { return this._mnuReport; }
		}
		/// <summary>
		/// Gets the Status label located within the ToolStrip.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStripStatusLabel LabelStatus
		{
			get { return this._lblStatus; }
		}
		/// <summary>
		/// Gets the Selection label located within the ToolStrip.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStripStatusLabel LabelSelection
		{
			get { return this._lblSelection; }
		}
		/// <summary>
		/// Gets or sets whether the control should show the sum of the selected
		/// cells in the status bar.
		/// </summary>
		[C1Description("C1OlapPage.ShowSelectionStatus", "Gets or sets whether the control should show the sum of the selected cells in the status bar.")]
		[DefaultValue(true)]
		[C1Category("Grid")]
		public bool ShowSelectionStatus
		{
			get { return this.showSelectionStatus; }
			set { this.showSelectionStatus = value; }
		}
		#endregion

		//------------------------------------------------------------
		#region ** object model (internals)
		/// <summary>
		/// Gets the <see cref="C1OlapGrid"/> object contained in a <b>C1OlapPage</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1OlapGrid OlapGrid
		{
			get { return this._olapGrid; }
		}
		/// <summary>
		/// Gets the <see cref="C1OlapChart"/> object contained in a <b>C1OlapPage</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1OlapChart OlapChart
		{
			get { return this._olapChart; }
		}
		/// <summary>
		/// Gets grid object containing the raw data in a <b>C1OlapPage</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.BrateTra.BrateTra RawDataGrid
		{
			get { return this._rawDataGrid; }
		}
		#endregion

		//------------------------------------------------------------
		#region ** client events

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Only the four shortcuts map to toolbar buttons, and a hidden or disabled button is
			// not clicked, so hiding undo/redo also turns off Ctrl+Z and Ctrl+Y.
			if (ShortcutsEnabled)
			{
				ToolStripButton btn = null;
				switch (keyData)
				{
					case Keys.Control | Keys.Z:
						btn = _btnUndo;
						break;
					case Keys.Control | Keys.Y:
						btn = _btnRedo;
						break;
					case Keys.Control | Keys.S:
						btn = _btnSave;
						break;
					case Keys.Control | Keys.O:
						btn = _btnOpen;
						break;
				}
				if (btn != null && btn.Visible && btn.Enabled)
				{
					btn.PerformClick();
				}
			}
			// The base is always called, even after a button was clicked, so the key still goes on
			// to normal processing.
			return base.ProcessCmdKey(ref msg, keyData);
		}
		private void _btnOpen_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = Properties.Resources.FileDialogFilter;
				dlg.DefaultExt = Properties.Resources.FileDialogDefaultExt;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						this.ReadXml(dlg.FileName);
					}
					catch (Exception x)
					{
						MessageBox.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}
		private void _btnSave_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = Properties.Resources.FileDialogFilter;
				dlg.DefaultExt = Properties.Resources.FileDialogDefaultExt;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						this.WriteXml(dlg.FileName);
					}
					catch (Exception x)
					{
						MessageBox.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}
		private void _btnExport_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = Properties.Resources.ExportDialogFilter;
				dlg.DefaultExt = Properties.Resources.ExportDialogDefaultExt;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						// The format follows the file extension, compared in lower case. Any
						// extension other than .xlsx, .xls or .csv, or none at all, is saved as
						// tab-separated text.
						switch (System.IO.Path.GetExtension(dlg.FileName).ToLower())
						{
							case ".xlsx":
							case ".xls":
								// Only Excel output keeps merged header ranges and leaves out
								// hidden rows and columns; CSV and text write the fixed rows with
								// no other flags.
								this._olapGrid.SaveGrid(dlg.FileName, C1.Win.BrateTra.FileFormatEnum.Excel, C1.Win.BrateTra.FileFlags.IncludeFixed | C1.Win.BrateTra.FileFlags.VisibleOnly | C1.Win.BrateTra.FileFlags.SaveMergedRanges);
								break;
							case ".csv":
								this._olapGrid.SaveGrid(dlg.FileName, C1.Win.BrateTra.FileFormatEnum.TextComma, C1.Win.BrateTra.FileFlags.IncludeFixed);
								break;
							default://txt
								this._olapGrid.SaveGrid(dlg.FileName, C1.Win.BrateTra.FileFormatEnum.TextTab, C1.Win.BrateTra.FileFlags.IncludeFixed);
								break;
						}
					}
					catch (Exception x)
					{
						MessageBox.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}
		/// <summary>
		/// This handler is attached to the Grid menu and to both totals submenus, since submenu
		/// clicks are raised by the submenu, not by the parent menu.
		/// </summary>
		private void _mnuGrid_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem == this._chkRowGrandTotals)
			{
				_olapPanel.ShowTotalsRows = ShowTotals.GrandTotals;
			}
			else if (e.ClickedItem == this._chkRowSubtotals)
			{
				_olapPanel.ShowTotalsRows = ShowTotals.Subtotals;
			}
			else if (e.ClickedItem == this._chkRowNoTotals)
			{
				_olapPanel.ShowTotalsRows = ShowTotals.None;
			}
			else if (e.ClickedItem == this._chkColGrandTotals)
			{
				_olapPanel.ShowTotalsColumns = ShowTotals.GrandTotals;
			}
			else if (e.ClickedItem == this._chkColSubtotals)
			{
				_olapPanel.ShowTotalsColumns = ShowTotals.Subtotals;
			}
			else if (e.ClickedItem == this._chkColNoTotals)
			{
				_olapPanel.ShowTotalsColumns = ShowTotals.None;
			}
			else if (e.ClickedItem == this._chkShowZeros)
			{
				// Show Zeros toggles; the totals items set one value each, and their check marks
				// are refreshed by _updateGridMenu when the menu opens.
				_olapPanel.ShowZeros = !_olapPanel.ShowZeros;
			}
		}
		private void _mnuChart_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem == this._chkStacked)
			{
				_olapChart.Stacked = !_olapChart.Stacked;
			}
			else if (e.ClickedItem == this._chkShowGridLines)
			{
				_olapChart.ShowGridLines = !_olapChart.ShowGridLines;
			}
			else if (e.ClickedItem == this._chkShowTitle)
			{
				_olapChart.ShowTitle = !_olapChart.ShowTitle;
			}
			else if (e.ClickedItem == this._chkChartTotals)
			{
				_olapChart.ChartTotals = !_olapChart.ChartTotals;
			}
			// Raised for any click in this menu, including the type and palette submenu items; the
			// XML comparison drops it when nothing changed.
			OnViewDefinitionChanged(EventArgs.Empty);
		}
		private void _mnuChartType_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The Tag holds the ChartType stored when the menu was filled in the constructor, so
			// every item in this submenu must carry one or the cast throws.
			if (_olapChart.ChartType != (ChartType)e.ClickedItem.Tag)
			{
				_olapChart.ChartType = (ChartType)e.ClickedItem.Tag;
				OnViewDefinitionChanged(EventArgs.Empty);
			}
			// Check marks are reset even when the type did not change, so only the clicked item
			// stays checked.
			foreach (ToolStripMenuItem mi in _mnuChartType.DropDownItems)
			{
				mi.Checked = mi == e.ClickedItem;
			}
		}
		private void _mnuChartPalette_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The Tag holds the ColorGeneration stored in the constructor; the view change is
			// raised only when the palette really changes.
			if (_olapChart.ColorGeneration != (C1.Win.DorviRo.ColorGeneration)e.ClickedItem.Tag)
			{
				_olapChart.ColorGeneration = (C1.Win.DorviRo.ColorGeneration)e.ClickedItem.Tag;
				OnViewDefinitionChanged(EventArgs.Empty);
			}
			foreach (ToolStripMenuItem mi in _mnuChartPalette.DropDownItems)
			{
				mi.Checked = mi == e.ClickedItem;
			}
		}

		private void _mnuGrid_DropDownOpening(object sender, EventArgs e)
		{
			this._updateGridMenu();
		}
		private void _mnuChart_DropDownOpening(object sender, EventArgs e)
		{
			// The chart menu opens with the same refresh as the grid menu, because _updateGridMenu
			// updates the check marks of both menus.
			this._updateGridMenu();
		}
		private void _mnuReport_ButtonClick(object sender, EventArgs e)
		{
			// The preview is owned by the top-level form, and the dialog is disposed when closed;
			// the print document belongs to the page and is reused.
			using (C1OlapPrintPreviewDialog dlg = new C1OlapPrintPreviewDialog(this.TopLevelControl))
			{
				dlg.Document = Document;
				dlg.ShowDialog(this);
			}
		}
		private void _mnuReport_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			ToolStripItem item = e.ClickedItem;
			if (item.Equals(this._itemPreview))
			{
				using (C1OlapPrintPreviewDialog dlg = new C1OlapPrintPreviewDialog(this.TopLevelControl))
				{
					dlg.Document = Document;
					dlg.ShowDialog(this);
				}
			}
			else if (item.Equals(this._itemPrint))
			{
				using (System.Windows.Forms.PrintDialog dlg = new PrintDialog())
				{
					dlg.Document = Document;
					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
						dlg.Document.Print();
					}
				}
			}
			else if (item.Equals(this._itemReportOptions))
			{
				// Report options are part of the saved XML, so a confirmed change is reported as a
				// view change.
				if (Document.ShowOptions() == DialogResult.OK)
				{
					OnViewDefinitionChanged(EventArgs.Empty);
				}
			}
		}
		private void _olapGrid_SelChange(object sender, EventArgs e)
		{
			if (ShowSelectionStatus)
                _lblSelection.Text = GetStatusText();
		}
		/// <summary>
		/// This handler runs on tab changes; the selection sum is shown only while the grid tab is
		/// selected, so the text must be rebuilt.
		/// </summary>
		private void _putOlapPanel_VisibleChanged(object sender, EventArgs e)
		{
			if (showSelectionStatus)
                _lblSelection.Text = GetStatusText();
		}
		private void _splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// Focus goes back to the panel after the splitter is dragged, so the splitter does not
			// keep keyboard focus.
			_olapPanel.Focus();
		}
		#endregion

		//------------------------------------------------------------
		#region ** public API
        /// <summary>
        /// Saves the user interface to an Xml stream.
        /// </summary>
        /// <param name="path">File name.</param>
        /// <remarks>Saves <b>C1OlapEngine</b>, <b>C1OlapPrintDocument</b> and 
        /// <b>C1OlapChart</b> configurations.</remarks>
		public void WriteXml(string path)
		{
			using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create))
			{
				// The same writer settings as the engine are used, so files and the ViewDefinition
				// string are formatted alike.
				using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(fs, C1OlapEngine.GetXmlWriterSettings()))
				{
					this.WriteXml(xw);
				}
			}
		}
        /// <summary>
        /// Saves the user interface to an Xml writer.
        /// </summary>
        /// <param name="xw">Xml writer.</param>
        /// <remarks>Saves <b>C1OlapEngine</b>, <b>C1OlapPrintDocument</b> and 
        /// <b>C1OlapChart</b> configurations.</remarks>
		public void WriteXml(System.Xml.XmlWriter xw)
		{
			// The three sections are written in a fixed order inside one root element. ReadXml
			// matches them by element name, so the order is not needed for reading.
			xw.WriteStartElement("C1OlapPage");
			this.OlapEngine.WriteXml(xw);
			this.Document.WriteXml(xw);
			this.OlapChart.WriteXml(xw);
			xw.WriteEndElement();
		}
        /// <summary>
        /// Loads the user interface from an Xml stream (saved with <see cref="C1OlapPage.WriteXml(string)"/>).
        /// </summary>
        /// <param name="path">File name.</param>
		public void ReadXml(string path)
		{
			using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
			{
				// The reader is not disposed here; the file stream is closed when the using block
				// ends.
				System.Xml.XmlReader xr = System.Xml.XmlReader.Create(fs);
				this.ReadXml(xr);
			}
		}
        /// <summary>
        /// Loads the user interface from an Xml reader (saved with <see cref="C1OlapPage.WriteXml(System.Xml.XmlWriter)"/>).
        /// </summary>
        /// <param name="xr">Xml reader.</param>
		public void ReadXml(System.Xml.XmlReader xr)
		{
			// Reading starts at the reader's current node and goes on until the end of the stream
			// or a closing C1OlapPage tag. Unknown elements are passed over node by node; a file
			// without the three known elements loads nothing and raises no error.
			bool done = false;
			while (!done)
			{
				if (xr.NodeType == System.Xml.XmlNodeType.Element)
				{
					switch (xr.Name)
					{
						case "C1OlapEngine":
							// Each section is read through ReadSubtree, so a section reader cannot
							// read past its own element.
							this.OlapEngine.ReadXml(xr.ReadSubtree());
							break;
						case "C1OlapPrintDocument":
							Document.ReadXml(xr.ReadSubtree());
							break;
						case "C1OlapChart":
							this.OlapChart.ReadXml(xr.ReadSubtree());
							break;
					}
				}
				// Stopping at the page's end element leaves an outer reader positioned right after
				// this page, so the page can be read as part of a larger document.
				if (xr.NodeType == System.Xml.XmlNodeType.EndElement && xr.Name == "C1OlapPage")
					break;
				done = !xr.Read();
			}
		}
		/// <summary>
		/// Gets or sets an Xml string describing the current view definition.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ViewDefinition
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(sb, C1OlapEngine.GetXmlWriterSettings()))
				{
					this.WriteXml(xw);
				}
				return sb.ToString();
			}
			set
			{
				// A null or malformed string throws here or while reading, before any change event
				// is raised.
				System.Xml.XmlReader xr = System.Xml.XmlReader.Create(new System.IO.StringReader(value));
				this.ReadXml(xr);
				// Raised after loading so listeners and the cached XML see the new layout; it is
				// dropped if the loaded view equals the previous one.
				OnViewDefinitionChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region ** implementation

        string GetStatusText()
        {
            C1.Olap.C1OlapEngine engine = this.OlapEngine;
            string s = string.Empty;
            if (engine != null && engine.DataSource != null)
            {
                // The record count is shown only when the data source is an IList; other sources,
                // such as a DataTable that is not an IList, give an empty count part.
                System.Collections.IList list = engine.DataSource as System.Collections.IList;
                if (list != null)
                {
                    s = string.Format(C1.Win.Olap.Properties.Resources.RecordCount, list.Count);
                }
                // The sum is shown only on the grid tab, with at least one value field and more
                // than one cell selected. A sum of exactly zero is left out, so a selection adding
                // up to 0 shows no sum.
                if (this._tab.SelectedTab == this._pgOlapGrid &&
                    engine.ValueFields.Count > 0 && this._olapGrid.Selection.IsSingleCell == false)
                {
                    double sum = _olapGrid.Aggregate(C1.Win.BrateTra.AggregateEnum.Sum);
                    if(sum != 0)
                    {
                        // The first value field's format is used only when it is numeric;
                        // otherwise ToString(null) gives the general format, for example 1234.5
                        // shows as "1234.5".
                        string selFormat = C1.Olap.TypeChecks.IsNumeric(engine.ValueField.Type) ? engine.ValueField.Format : null;
                        s += string.Format(Properties.Resources.SelectionSum, sum.ToString(selFormat));
                    }
                }
            }
            return s;
        }
        /// <summary>
        /// Syncs every check mark in the grid and chart menus with the current properties, so
        /// changes made in code or loaded from XML show when a menu opens.
        /// </summary>
        void _updateGridMenu()
        {
            // menu/totals
            _chkRowGrandTotals.Checked = this.ShowTotalsRows == ShowTotals.GrandTotals;
            _chkRowSubtotals.Checked = this.ShowTotalsRows == ShowTotals.Subtotals;
            _chkRowNoTotals.Checked = this.ShowTotalsRows == ShowTotals.None;
            _chkColGrandTotals.Checked = this.ShowTotalsColumns == ShowTotals.GrandTotals;
            _chkColSubtotals.Checked = this.ShowTotalsColumns == ShowTotals.Subtotals;
            _chkColNoTotals.Checked = this.ShowTotalsColumns == ShowTotals.None;
            _chkShowZeros.Checked = this.ShowZeros;

            // chart options
            _chkShowTitle.Checked = this.ShowTitle;
            _chkStacked.Checked = this.Stacked;
            _chkShowGridLines.Checked = this.ShowGridLines;
            _chkChartTotals.Checked = this.ChartTotals;

            // chart types
            foreach (ToolStripMenuItem mi in _mnuChartType.DropDownItems)
            {
                mi.Checked = _olapChart.ChartType == (ChartType)mi.Tag;
            }

            // chart colors
            foreach (ToolStripMenuItem mi in _mnuChartPalette.DropDownItems)
            {
                mi.Checked = _olapChart.ColorGeneration == (C1.Win.DorviRo.ColorGeneration)mi.Tag;
            }
        }
		#endregion
	}
}
