using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Xml.Serialization;
using System.Data;
using System.Data.Common;
using System.Drawing.Printing;
using System.ComponentModel.Design.Serialization;
using C1.Util.Licensing;
using C1.Olap;
using C1.Win.DorviRo;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util;
using C1.Win.Olap.Localization;
using C1.TorveRex;


namespace C1.Win.Olap
{
	/// <summary>
	/// Provides a complete user interface for Olap applications.
	/// </summary>
	[ToolboxItem(true), ToolboxBitmap(typeof(C1OlapPage), "C1OlapPage.png")]
	[C1Description("C1OlapPage", "Provides a complete user interface for Olap applications.") ]
	[DefaultProperty("DataSource"), ComplexBindingProperties("DataSource", "DataMember") ]
	[Docking(DockingBehavior.AutoDock) ]
	[LicenseProvider() ]
	[Designer("C1.Win.Olap.Design.C1OlapPageDesigner, C1.Win.Olap.4.Design, Version=4.0.20211.495")]
	public class C1OlapPage : C1BasePanel, ISupportInitialize
	{
		static C1OlapPage()
		{
			TypeDescriptor.AddProvider(
				new C1.Util.Design.DynamizentaToerProvider(typeof(C1OlapGrid), TypeDescriptor.GetProvider(typeof(object))),
				typeof(object));
		}

		/// <summary>
		/// Displays AboutBox for this control (for internal use).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}

		//-------------------------------------------------------------------------
		#region ** fields

		private System.ComponentModel.IContainer components;

		private StatusStrip _statusStrip;
		private C1OlapPrintDocument _doc;

		private TabControl _tab;
		private TabPage _pgOlapGrid;
		private TabPage _pgOlapChart;
		private TabPage _pgRawData;

		private ToolStripMenuItem _mnuChartType;
		private ToolStripMenuItem _mnuChartPalette;
		private ToolStripMenuItem _mnuSubotalCols;
		private ToolStripMenuItem _chkShowZeros;
		private ToolStripSeparator _sepSave;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem _chkStacked;
		private ToolStripMenuItem _chkShowTitle;

		private SplitContainer _splitContainer;
		private C1OlapGrid _olapGrid;
		private C1OlapChart _olapChart;
		private C1.Win.BrateTra.BrateTra _rawDataGrid;

		private ToolStrip _toolStrip;
		private C1OlapPanel _olapPanel;

		// pane fields
		// first tool strip
		private bool _showSelectionStatus = true;
		private ToolStripButton _btnOpen;
		private ToolStripButton _btnSave;

		private ToolStripDropDownButton _mnuGrid;
		private ToolStripDropDownButton _mnuChart;
		private ToolStripSplitButton _mnuReport;

		private ToolStripStatusLabel _labelSelection;
		private ToolStripStatusLabel _labelStatus;
		private ToolStripMenuItem _chkShowGridLines;
		private ToolStripMenuItem _chkChartTotals;

		private ToolStripMenuItem _itemPrint;
		private ToolStripMenuItem _itemPreview;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem _itemReportOptions;

		private TorveRexDocument _pdf;
		private ToolStripMenuItem _mnuSubotalRows;
		private ToolStripMenuItem _chkRowGrandTotals;
		private ToolStripMenuItem _chkRowSubtotals;
		private ToolStripMenuItem _chkRowNoTotals;
		private ToolStripMenuItem _chkColGrandTotals;
		private ToolStripMenuItem _chkColNoTotals;
		private ToolStripSeparator _chkTotalsColumn;
		private ToolStripMenuItem _chkColSubtotals;
		private ToolStripButton _btnUndo;
		private ToolStripButton _btnRedo;
		private ToolStripSeparator _sepUndo;
		private ToolStripButton _btnExport;

		private bool _showRawData = true;
		private bool _shortcutsEnabled = true;
		private OlapPageUndoStack _undo;

		#endregion

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1OlapPage"/> class.
		/// </summary>
		public C1OlapPage()
		{
			// if invalid license detected, display message box and throw exception
			ProviderInfo.Validate(typeof(C1OlapPage), this);

			InitializeComponent();
			_rawDataGrid.VisualStyle = _olapGrid.VisualStyle;
			_doc = new C1OlapPrintDocument(this);
			_undo = new OlapPageUndoStack(this, _btnUndo, _btnRedo);

			// fill the chart type and palette menus
			string[] ct = C1.Win.Olap.Properties.Resources.ChartTypes.Split('|');
			// Assumes the resource string lists one name per ChartType value in enum order,
			// indexed by the numeric value; an enum value past the list length throws
			// IndexOutOfRangeException here.
			foreach (ChartType t in Enum.GetValues(typeof(ChartType)))
			{
				string name = ct[(int)t];
				ToolStripMenuItem item = _mnuChartType.DropDownItems.Add(name) as ToolStripMenuItem;
				item.Tag = t;
				item.Checked = OlapChart.ChartType == t;
			}
			foreach (ColorGeneration cg in Enum.GetValues(typeof(ColorGeneration)))
			{
				// Custom and Default are left out of the palette menu, so a chart already using
				// either shows no checked palette item.
				if (cg != ColorGeneration.Custom && cg != ColorGeneration.Default)
				{
					ToolStripMenuItem item = _mnuChartPalette.DropDownItems.Add(cg.ToString()) as ToolStripMenuItem;
					item.Tag = cg;
					item.Checked = OlapChart.ColorGeneration == cg;
				}
			}

			// set up events
			C1OlapEngine eng = OlapEngine;
			eng.Updating += new EventHandler(_olap_Updating);
			eng.Updated += new EventHandler(_olap_Updated);
			eng.LoadedFields += new EventHandler(_olap_LoadedFields);
			_olapPanel.DataSourceChanged += new EventHandler(OlapPanel_DataSourceChanged);
			_olapPanel.ViewDefinitionChanged += new EventHandler(OlapPanel_ViewDefinitionChanged);
			// Shares the page's BindingContext with the raw data tab so the raw grid uses the same
			// currency managers as the rest of the page.
			_pgRawData.BindingContext = BindingContext;
			_olapGrid.AfterSort +=new SortColEventHandler(OlapGrid_AfterSort);
			_olapGrid.AfterResizeColumn += new RowColEventHandler(OlapGrid_AfterResizeColumn);
		}

		#endregion

		//-------------------------------------------------------------------------
		#region ** events

		void	_olap_Updating(object sender, EventArgs e)
		{
			OnUpdating(e);
		}

		void	_olap_Updated(object sender, EventArgs e)
		{
			if (ShowSelectionStatus)
			{
				_labelSelection.Text = GetSelectionMessage();
			}
			OnUpdated(e);
		}

		void	_olap_LoadedFields(object sender, EventArgs e)
		{
			OnLoadedFields(e);
		}

		void	OlapPanel_DataSourceChanged(object sender, EventArgs e)
		{
			OnDataSourceChanged(e);
		}

		void OlapPanel_ViewDefinitionChanged(object sender, EventArgs e)
		{
			OnViewDefinitionChanged(e);
		}

		/// <summary>
		/// Sorting reorders the grid rows, so the chart is refreshed to keep its series in the same
		/// order.
		/// </summary>
		void OlapGrid_AfterSort(object sender, C1.Win.BrateTra.SortColEventArgs e)
		{
			// Update chart
			_olapChart.Update();
		}

		/// <summary>
		/// A column resize is treated as a possible view change; the string comparison in
		/// OnViewDefinitionChanged decides whether listeners are told.
		/// </summary>
		void OlapGrid_AfterResizeColumn(object sender, RowColEventArgs e)
		{
			OnViewDefinitionChanged(e);
		}

		#endregion

		//-------------------------------------------------------------------------
		#region ** ISupportInitialize

		int _initializing = 0;

		void	ISupportInitialize.BeginInit()
		{
			// A counter rather than a flag so nested BeginInit/EndInit pairs work; the raw data
			// grid is bound only when the outermost EndInit brings it back to zero.
			_initializing++;
			// Suspends engine updates so that property values set during initialization are not
			// each recomputed.
			OlapEngine.BeginUpdate();
			((ISupportInitialize)_olapPanel).BeginInit();
		}

		void	ISupportInitialize.EndInit()
		{
			_initializing--;
			((ISupportInitialize)_olapPanel).EndInit();
			// Resumes the engine after the panel has finished its own EndInit, so the panel's
			// settings are in place before the engine updates.
			OlapEngine.EndUpdate();

			// update raw data grid after initialization
			if (_initializing <= 0)
			{
				// Deferred from the DataSource and DataMember setters while initializing, so the
				// grid is bound once with both values set instead of with a half-set pair.
				RawDataGrid.SetDataBinding(OlapPanel.DataSource, OlapPanel.DataMember);

			}

			// clear undo/redo stack after load
			_undo.Clear();
		}

		#endregion

		//-------------------------------------------------------------------------
		#region ** C1OlapPanel properties

		/// <summary>
		/// Gets or sets the object that contains the data to be analyzed.
		/// </summary>
		[C1Category("Data")
		, TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")
		, AttributeProvider(typeof(IListSource))
		, DefaultValue((string)null)
		, RefreshProperties(RefreshProperties.Repaint)
		, C1Description("C1OlapPage.DataSource", "Gets or sets the object that contains the data to be analyzed.") ]
		new public object DataSource
		{
			get { return OlapPanel.DataSource; }
			set
			{
				OlapPanel.DataSource = value;
				// During initialization the binding waits for EndInit; outside it the raw grid
				// follows every change at once.
				if (_initializing <= 0)
				{
					RawDataGrid.SetDataBinding(OlapPanel.DataSource, OlapPanel.DataMember);
				}
			}
		}

		/// <summary>
		/// Gets or sets the specific list in a <see cref="DataSource"/> object to be analyzed.
		/// </summary>
		[C1Category("Data")
		, DefaultValue("")
		, Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))
		, C1Description("C1OlapPage.DataMember", "Gets or sets the specific list in a DataSource object to be analyzed.") ]
		new public string DataMember
		{
			get { return OlapPanel.DataMember; }
			set
			{
				OlapPanel.DataMember = value;
				// Same deferral as the DataSource setter: DataMember may be assigned before
				// DataSource during initialization.
				if (_initializing <= 0)
				{
					RawDataGrid.SetDataBinding(OlapPanel.DataSource, OlapPanel.DataMember);
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of total rows to include in the output table.
		/// </summary>
		[C1Category("Grid")
		, DefaultValue(ShowTotals.GrandTotals)
		, C1Description("C1OlapPage.ShowTotalsRows", "Gets or sets the type of total rows to include in the output table.") ]
		public ShowTotals ShowTotalsRows 
		{
			get { return OlapPanel.ShowTotalsRows; }
			set { OlapPanel.ShowTotalsRows = value; }
		}

		/// <summary>
		/// Gets or sets the type of total columns to include in the output table.
		/// </summary>
		[C1Category("Grid")
		, DefaultValue(ShowTotals.GrandTotals)
		, C1Description("C1OlapPage.ShowTotalsColumns", "Gets or sets the type of total columns to include in the output table.") ]
		public ShowTotals ShowTotalsColumns
		{
			get { return OlapPanel.ShowTotalsColumns;}
			set { OlapPanel.ShowTotalsColumns = value; }
		}

		/// <summary>
		/// This property is obsolete. Please use the ShowTotalsRows instead.
		/// </summary>
		[Browsable(false)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		, EditorBrowsable(EditorBrowsableState.Never)
		, Obsolete("Please use ShowTotalsRows instead")]
		public bool ShowTotalsRow 
		{
			get { return OlapPanel.ShowTotalsRow; }
			set { OlapPanel.ShowTotalsRow = value; }
		}

		/// <summary>
		/// This property is obsolete. Please use the ShowTotalsColumns instead.
		/// </summary>
		[Browsable(false)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		, EditorBrowsable(EditorBrowsableState.Never)
		, Obsolete("Please use ShowTotalsColumns instead")]
		public bool ShowTotalsColumn
		{
			get { return OlapPanel.ShowTotalsColumn; }
			set { OlapPanel.ShowTotalsColumn = value; }
		}

		/// <summary>
		/// Whether to display zero values or leave the cells empty.
		/// </summary>
		[C1Category("Grid")
		, DefaultValue(true)
		, C1Description("C1OlapPage.ShowZeros", "Whether to display zero values or leave the cells empty.") ]
		public bool ShowZeros
		{
			get { return OlapPanel.ShowZeros; }
			set { OlapPanel.ShowZeros = value; }
		}

		/// <summary>
		/// Whether the page should include a tab showing the raw data.
		/// </summary>
		[C1Category("Behavior")
		, DefaultValue(true)
		, C1Description("C1OlapPage.ShowRawData", "Whether the page should include a tab showing the raw data.") ]
		public bool ShowRawData
		{
			get { return _showRawData; }
			set
			{
				_showRawData = value;
				if (value)
				{
					if (!_tab.TabPages.Contains(_pgRawData))
						_tab.TabPages.Add(_pgRawData);
				}
				else
				{
					if (_tab.TabPages.Contains(_pgRawData))
						_tab.TabPages.Remove(_pgRawData);
				}
			}
		}

		/// <summary>
		/// Whether to show the detail records when the user right-clicks a cell.
		/// </summary>
		[C1Category("Grid")
		, DefaultValue(true)
		, C1Description("C1OlapPage.ShowDetailOnRightClick", "Whether to show the detail records when the user right-clicks a cell.") ]
		public bool ShowDetailOnRightClick
		{
			get { return OlapGrid.ShowDetailOnRightClick; }
			set { OlapGrid.ShowDetailOnRightClick = value; }
		}

		/// <summary>
		/// Gets or sets a value that determines the appearance of the grid.
		/// </summary>
		[C1Category("Grid")
		, DefaultValue(VisualStyle.Office2007Blue)
		, C1Description("C1OlapPage.VisualStyle", "Gets or sets a value that determines the appearance of the grid.") ]
		public VisualStyle VisualStyle
		{
			get { return OlapGrid.VisualStyle; }
			set 
			{ 
				OlapGrid.VisualStyle = value;
				RawDataGrid.VisualStyle = value;
			}
		}

		#endregion

		//-------------------------------------------------------------------------
		#region ** C1OlapChart properties

		/// <summary>
		/// Determines the type of chart to create.
		/// </summary>
		[C1Category("Chart")
		, DefaultValue(ChartType.Bar)
		, C1Description("C1OlapPage.ChartType", "Determines the type of chart to create.") ]
		public ChartType ChartType
		{
			get { return OlapChart.ChartType; }
			set { OlapChart.ChartType = value; }
		}

		/// <summary>
		/// Determines the color scheme for the chart.
		/// </summary>
		[C1Category("Chart")
		, DefaultValue(ColorGeneration.Office)
		, C1Description("C1OlapPage.Palette", "Determines the color scheme for the chart.") ]
		public ColorGeneration Palette
		{
			get { return OlapChart.ColorGeneration; }
			set { OlapChart.ColorGeneration = value; }
		}

		/// <summary>
		/// Whether the chart should include a title.
		/// </summary>
		[C1Category("Chart")
		, DefaultValue(true)
		, C1Description("C1OlapPage.ShowTitle", "Whether the chart should include a title.") ]
		public bool ShowTitle
		{
			get { return OlapChart.ShowTitle; }
			set { OlapChart.ShowTitle = value; }
		}

		/// <summary>
		/// Whether the chart should include a legend.
		/// </summary>
		[C1Category("Chart")
		, DefaultValue(ShowLegend.Automatic)
		, C1Description("C1OlapPage.ShowLegend", "Whether the chart should include a legend.") ]
		public ShowLegend ShowLegend
		{
			get { return OlapChart.ShowLegend; }
			set { OlapChart.ShowLegend = value; }
		}

		/// <summary>
		/// Whether the chart should include gridlines along the X axis.
		/// </summary>
		[C1Category("Chart")
		, DefaultValue(true)
		, C1Description("C1OlapPage.ShowGridLines", "Whether the chart should include gridlines along the X axis.") ]
		public bool ShowGridLines
		{
			get { return OlapChart.ShowGridLines; }
			set { OlapChart.ShowGridLines = value; }
		}

		/// <summary>
		/// Whether chart series should be stacked or placed side-by-side.
		/// </summary>
		[C1Category("Chart")
		, DefaultValue(true)
		, C1Description("C1OlapPage.Stacked", "Whether the chart series should be stacked or placed side-by-side.") ]
		public bool Stacked
		{
			get { return OlapChart.Stacked; }
			set { OlapChart.Stacked = value; }
		}

		/// <summary>
		/// Whether the chart should display only totals.
		/// </summary>
		[C1Category("Chart")
		, DefaultValue(false)
		, C1Description("C1OlapPage.ChartTotals", "Whether the chart should display only totals.") ]
		public bool ChartTotals
		{
			get { return OlapChart.ChartTotals; }
			set 
			{ 
				OlapChart.ChartTotals = value;
				// A totals-only chart needs total columns to plot, so turning it on forces grand
				// totals when column totals are None; turning it off leaves the totals setting as
				// it is.
				if (value && OlapEngine.ShowTotalsColumns == ShowTotals.None)
					OlapEngine.ShowTotalsColumns = ShowTotals.GrandTotals;
			}
		}

		#endregion

		//-------------------------------------------------------------------------
		#region ** misc properties

		/// <summary>
		/// Gets a <see cref="C1OlapPrintDocument"/> object that can be used to print the contents of the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public C1OlapPrintDocument Document
		{
			get { return _doc; }
		}

		/// <summary>
		/// Whether the page should handle shortcut keys (open/save/undo/redo).
		/// </summary>
		[DefaultValue(true)
		, C1Description("C1OlapPage.ShortcutsEnabled", "Whether the page should handle shortcut keys (open/save/undo/redo).") ]
		public bool ShortcutsEnabled
		{
			get { return _shortcutsEnabled; }
			set { _shortcutsEnabled = value; }
		}

		/// <summary>
		/// Whether the toolbar should include undo/redo buttons.
		/// </summary>
		[DefaultValue(true)
		, C1Description("C1OlapPage.ShowUndoRedo", "Whether the toolbar should include undo/redo buttons.") ]
		public bool ShowUndoRedo 
		{
			get { return _btnUndo.Available; }
			set 
			{ 
				// All three items share one visibility, so the state is read from the undo button
				// alone.
				if (value != ShowUndoRedo)
				{
					_btnUndo.Visible = _btnRedo.Visible = _sepUndo.Visible = value;
				}
			}
		}

		#endregion

		//-------------------------------------------------------------------------
		#region ** events

		/// <summary>
		/// Occurs before the output table is updated.
		/// </summary>
		[C1Description("C1OlapPage.Updating", "Occurs before the output table is updated") ]
		public event EventHandler Updating;
		
		/// <summary>
		/// Raises the <see cref="Updating"/> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnUpdating(EventArgs e)
		{
			if (Updating != null)
				Updating(this, e);
		}

		/// <summary>
		/// Occurs after the output table has been updated.
		/// </summary>
		[C1Description("C1OlapPage.Updated", "Occurs after the output table has been updated") ]
		public event EventHandler Updated;

		/// <summary>
		/// Raises the <see cref="Updated"/> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnUpdated(EventArgs e)
		{
			if (Updated != null)
				Updated(this, e);
		}

		/// <summary>
		/// Occurs after the fields have been loaded.
		/// </summary>
		[C1Description("C1OlapPage.LoadedFields", "Occurs after the fields have been loaded") ]
		public event EventHandler LoadedFields;

		/// <summary>
		/// Raises the <see cref="LoadedFields"/> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnLoadedFields(EventArgs e)
		{
			if (LoadedFields != null)
				LoadedFields(this, e);
		}

		/// <summary>
		/// Occurs when the value of the ViewDefinition property changes.
		/// </summary>
		[C1Description("C1OlapPage.ViewDefinitionChanged", "Occurs when the value of the ViewDefinition property changes.") ]
		public event EventHandler ViewDefinitionChanged;

		/// <summary>
		/// Holds the last ViewDefinition string raised to listeners; it starts as null, so the
		/// first call always raises the event.
		/// </summary>
		private string _lastViewDefinition;
		/// <summary>
		/// Raises the ViewDefinitionChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnViewDefinitionChanged(EventArgs e)
		{
			// Serializes the whole view and compares it with the last value, so the event fires
			// only on a real change; this suppresses duplicate notifications, for example when a
			// chart menu toggle leaves the XML unchanged.
			string viewDef = ViewDefinition;
			if (viewDef != _lastViewDefinition)
			{
				_lastViewDefinition = viewDef;
				if (ViewDefinitionChanged != null)
				{
					ViewDefinitionChanged(this, e);
				}
			}
		}

		/// <summary>
		/// Occurs when the value of the DataSource property changes.
		/// </summary>
		new public event EventHandler DataSourceChanged;

		/// <summary>
		/// Raises the DataSourceChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (DataSourceChanged != null)
			{
				DataSourceChanged(this, e);
			}
		}

		#endregion

		//-------------------------------------------------------------------------
		#region ** new properties

		/// <summary>
		/// Gets a reference to the underlying <see cref="C1OlapPanel"/> object.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public C1OlapPanel OlapPanel
		{
			get { return _olapPanel; }
		}

		/// <summary>
		/// Gets a reference to the underlying <see cref="C1OlapEngine"/> object.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public C1OlapEngine OlapEngine
		{
			get { return OlapPanel.OlapEngine; }
		}

		/// <summary>
		/// Gets a reference to the embedded <see cref="TabControl"/> object.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public TabControl TabControl
		{
			get { return _tab; }
		}

		/// <summary>
		/// Gets a reference to the embedded <see cref="ToolStrip"/> object.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public ToolStrip	ToolStrip
		{
			get { return _toolStrip; }
		}

		/// <summary>
		/// Gets a reference to the embedded <see cref="ToolStripButton"/> that handles the Open operation.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public ToolStripButton	ButtonOpen
		{
			get { return _btnOpen; }
		}

		/// <summary>
		/// Gets a reference to the embedded <see cref="ToolStripButton"/> that handles the Save operation.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public ToolStripButton	ButtonSave
		{
			get { return _btnSave; }
		}

		/// <summary>
		/// Gets a reference to the embedded <see cref="ToolStripDropDownButton"/> that handles the grid settings.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public ToolStripDropDownButton MenuGrid
		{
			get { return _mnuGrid; }
		}

		/// <summary>
		/// Gets a reference to the embedded <see cref="ToolStripDropDownButton"/> that handles the chart settings.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public ToolStripDropDownButton MenuChart
		{
			get { return _mnuChart; }
		}

		/// <summary>
		/// Gets a reference to the embedded <see cref="ToolStripSplitButton"/> that handles the Report options.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public ToolStripSplitButton MenuReport
		{
			get { return _mnuReport; }
		}

		/// <summary>
		/// Gets a reference to the embedded <see cref="ToolStripStatusLabel"/> that shows the control status.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public ToolStripStatusLabel LabelStatus
		{
			get { return _labelStatus; }
		}

		/// <summary>
		/// Gets or sets whether the control should show the sum of the selected cells in the status bar.
		/// </summary>
		[C1Category("Grid")
		, DefaultValue(true)
		, C1Description("C1OlapPage.ShowSelectionStatus", "Gets or sets whether the control should show the sum of the selected cells in the status bar.") ]
		public bool ShowSelectionStatus
		{
			get { return _showSelectionStatus; }
			set { _showSelectionStatus = value; }
		}

		/// <summary>
		/// Gets a reference to the embedded <see cref="ToolStripStatusLabel"/> that shows selection statistics.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public ToolStripStatusLabel LabelSelection
		{
			get { return _labelSelection; }
		}

		/// <summary>
		/// Gets a reference to the embedded <see cref="C1OlapGrid"/> object.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public C1OlapGrid OlapGrid
		{
			get { return _olapGrid; }
		}

		/// <summary>
		/// Gets a reference to the embedded <see cref="C1OlapChart"/> object.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public C1OlapChart OlapChart
		{
			get { return _olapChart; }
		}

		/// <summary>
		/// Gets a reference to the embedded <see cref="BrateTra"/> object used to show the raw data.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public C1.Win.BrateTra.BrateTra RawDataGrid
		{
			get { return _rawDataGrid; }
		}

		#endregion

		//----------------------------------------------------------------------
		#region ** event handlers

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (ShortcutsEnabled)
			{
				// check shortcuts that start with Ctrl key
				ToolStripButton btn = null;
				switch (keyData)
				{
					case Keys.Z | Keys.Control:
						btn = _btnUndo;
						break;
					case Keys.Y | Keys.Control:
						btn = _btnRedo;
						break;
					case Keys.S | Keys.Control:
						btn = _btnSave;
						break;
					case Keys.O | Keys.Control:
						btn = _btnOpen;
						break;
				}

				// shortcut matched, invoke item's click event
				if (btn != null && btn.Visible && btn.Enabled)
				{
					btn.PerformClick();
				}
			}

			// The base handler always runs, even after a shortcut fired, so the key still reaches
			// other processing.
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void _btnOpen_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = C1.Win.Olap.Properties.Resources.FileDialogFilter;
				dlg.DefaultExt = C1.Win.Olap.Properties.Resources.FileDialogDefaultExt;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						ReadXml(dlg.FileName);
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
				dlg.Filter = C1.Win.Olap.Properties.Resources.FileDialogFilter;
				dlg.DefaultExt = C1.Win.Olap.Properties.Resources.FileDialogDefaultExt;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						WriteXml(dlg.FileName);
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
				dlg.Filter = C1.Win.Olap.Properties.Resources.ExportDialogFilter;
				dlg.DefaultExt = C1.Win.Olap.Properties.Resources.ExportDialogDefaultExt;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						string path = dlg.FileName;
						// The extension is matched case-insensitively; any extension other than
						// xlsx, xls or csv, including none at all, is saved as tab-separated text.
						switch (Path.GetExtension(path).ToLower())
						{
							case ".xlsx":
							case ".xls":
								// Excel output keeps merged ranges so the merged pivot headers
								// survive export; the text formats cannot hold merges and only
								// include the fixed header cells.
								OlapGrid.SaveGrid(path, FileFormatEnum.Excel, FileFlags.IncludeFixedCells | FileFlags.SaveMergedRanges | FileFlags.LoadMergedRanges);
								break;
							case ".csv":
								OlapGrid.SaveGrid(path, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells);
								break;
							case ".txt":
							default:
								OlapGrid.SaveGrid(path, FileFormatEnum.TextTab, FileFlags.IncludeFixedCells);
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

		private void _mnuView_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Rows and columns each have three mutually exclusive choices; the check marks are not
			// set here but refreshed by UpdateMenus when a menu opens.
			if (e.ClickedItem == _chkRowGrandTotals)
				OlapPanel.ShowTotalsRows = ShowTotals.GrandTotals;
			else if (e.ClickedItem == _chkRowSubtotals)
				OlapPanel.ShowTotalsRows = ShowTotals.Subtotals;
			else if (e.ClickedItem == _chkRowNoTotals)
				OlapPanel.ShowTotalsRows = ShowTotals.None;
			else if (e.ClickedItem == _chkColGrandTotals)
				OlapPanel.ShowTotalsColumns = ShowTotals.GrandTotals;
			else if (e.ClickedItem == _chkColSubtotals)
				OlapPanel.ShowTotalsColumns = ShowTotals.Subtotals;
			else if (e.ClickedItem == _chkColNoTotals)
				OlapPanel.ShowTotalsColumns = ShowTotals.None;
			else if (e.ClickedItem == _chkShowZeros)
				OlapPanel.ShowZeros = !OlapPanel.ShowZeros;

		}

		private void _mnuChart_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem == _chkStacked)
				OlapChart.Stacked = !OlapChart.Stacked;
			else if (e.ClickedItem == _chkShowGridLines)
				OlapChart.ShowGridLines = !OlapChart.ShowGridLines;
			else if (e.ClickedItem == _chkShowTitle)
				OlapChart.ShowTitle = !OlapChart.ShowTitle;
			else if (e.ClickedItem == _chkChartTotals)
				OlapChart.ChartTotals = !OlapChart.ChartTotals;

			// Called for every click, including ones on the type and palette submenus; the string
			// comparison drops calls that changed nothing.
			OnViewDefinitionChanged(EventArgs.Empty);

		}

		private void _mnuChartType_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// change chart type
			if (OlapChart.ChartType != (ChartType)e.ClickedItem.Tag)
			{
				OlapChart.ChartType = (ChartType)e.ClickedItem.Tag;
				OnViewDefinitionChanged(EventArgs.Empty);
			}

			// update menu to show selection
			foreach (ToolStripMenuItem item in _mnuChartType.DropDownItems)
			{
				item.Checked = (item == e.ClickedItem);
			}
		}
		private void _mnuChartPalette_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// change chart palette
			if (OlapChart.ColorGeneration != (ColorGeneration)e.ClickedItem.Tag)
			{
				OlapChart.ColorGeneration = (ColorGeneration)e.ClickedItem.Tag;
				OnViewDefinitionChanged(EventArgs.Empty);
			}

			// update menu to show selection
			foreach (ToolStripMenuItem item in _mnuChartPalette.DropDownItems)
			{
				item.Checked = (item == e.ClickedItem);
			}
		}

		private void _mnuView_DropDownOpening(object sender, EventArgs e)
		{
			// update menu items with current settings
			UpdateMenus();
		}

		private void _mnuChart_DropDownOpening(object sender, EventArgs e)
		{
			// update menu items with current settings
			UpdateMenus();
		}

		private void _mnuReport_ButtonClick(object sender, EventArgs e)
		{
			using (C1OlapPrintPreviewDialog dlg = new C1OlapPrintPreviewDialog(this.TopLevelControl))
			{
				dlg.Document = Document;
				dlg.ShowDialog(this);
			}
		}

		private void _mnuReport_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			ToolStripItem item = e.ClickedItem;
			if (item.Equals(_itemPreview))
			{
				// Straightforward print preview
				using (C1OlapPrintPreviewDialog dlg = new C1OlapPrintPreviewDialog(this.TopLevelControl))
				{
					dlg.Document = Document;
					dlg.ShowDialog(this);
				}
			}
			else if (item.Equals(_itemPrint))
			{
				// Printing
				using (PrintDialog dlg = new PrintDialog())
				{
					dlg.Document = Document;
					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
						dlg.Document.Print();
					}
				}
			}
			else if (item.Equals(_itemReportOptions))
			{
				// Display Options dialog
				if (Document.ShowOptions() == DialogResult.OK)
				{
					// make sure the undo logs the options
					OnViewDefinitionChanged(EventArgs.Empty);
				}
			}
		}

		private void _tab_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ShowSelectionStatus)
			{
				_labelSelection.Text = GetSelectionMessage();
			}
		}

		/// <summary>
		/// Moves focus back to the panel after the splitter is dragged, so the splitter bar does
		/// not keep keyboard focus.
		/// </summary>
		private void _splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
		{
			_olapPanel.Focus();
		}

		void _olapGrid_SelChange(object sender, System.EventArgs e)
		{
			if (ShowSelectionStatus)
			{
				_labelSelection.Text = GetSelectionMessage();
			}
		}

		#endregion

		#region ** persistence

		/// <summary>
		/// Saves and XML file with the current view definition and report options.
		/// </summary>
		/// <param name="path">XML file to create.</param>
		/// <remarks>
		/// This method allows you to save and reload the view definition (OlapEngine properties)
		/// and report options (PrintDocument properties) as a single file.
		/// 
		/// <para>The file created by this method can be loaded using the <see cref="ReadXml(string)"/>
		/// method, or by clicking the Open button on the C1OlapPage control user interface.</para>
		/// </remarks>
		public void WriteXml(string path)
		{
			// FileMode.Create overwrites an existing file; a failure part way through can leave it
			// truncated.
			using (FileStream fs = new FileStream(path, FileMode.Create))
			{
				using (XmlWriter xw = XmlWriter.Create(fs, C1OlapEngine.GetXmlWriterSettings()))
				{
					WriteXml(xw);
				}
			}
		}

		/// <summary>
		/// Saves an XML file with the current view definition and report options.
		/// </summary>
		/// <param name="xw">Writer that will write the XML.</param>
		/// <remarks>
		/// <para>The file created by this method can be loaded using the <see cref="ReadXml(XmlReader)"/>
		/// method.</para>
		/// </remarks>
		public void WriteXml(XmlWriter xw)
		{
			// Section order here is engine, print document, chart; ReadXml matches sections by
			// element name, so the order is not relied on when reading back.
			xw.WriteStartElement("C1OlapPage");
			OlapEngine.WriteXml(xw);
			Document.WriteXml(xw);
			OlapChart.WriteXml(xw);
			xw.WriteEndElement();
		}

		/// <summary>
		/// Loads a view definition and report options from an XML file.
		/// </summary>
		/// <param name="path">XML file to read.</param>
		/// <remarks>
		/// This method allows you to save and reload the view definition (OlapEngine properties)
		/// and report options (PrintDocument properties) as a single file.
		/// 
		/// <para>The file read by this method is usually created using the <see cref="WriteXml(string)"/>
		/// method, or by clicking the Save button on the C1OlapPage control user interface.</para>
		/// </remarks>
		public void ReadXml(string path)
		{
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				XmlReader xr = XmlReader.Create(fs);
				ReadXml(xr);
			}
		}

		/// <summary>
		/// Reads a view definition and report options from an XML document.
		/// </summary>
		/// <param name="xr">Reader that will provide the XML data.</param>
		/// <remarks>
		/// <para>The stream returned by this method is usually created using the <see cref="WriteXml(string)"/>
		/// method, or by clicking the Save button on the C1OlapPage control user interface.</para>
		/// </remarks>
		public void ReadXml(XmlReader xr)
		{
			// The loop starts on the reader's current node without a first Read, so a reader from
			// XmlReader.Create sits before the root and the first pass only advances it; a reader
			// already placed on an element is handled from that element.
			bool done = false;
			while (!done)
			{
				if (xr.NodeType == XmlNodeType.Element)
				{
					switch (xr.Name)
					{
						case "C1OlapEngine":
							// ReadSubtree hands the engine a reader bounded to this element, so
							// the engine cannot read past its own end tag into the sibling
							// sections that follow.
							OlapEngine.ReadXml(xr.ReadSubtree());
							break;
						case "C1OlapPrintDocument":
							Document.ReadXml(xr.ReadSubtree());
							break;
						case "C1OlapChart":
							OlapChart.ReadXml(xr.ReadSubtree());
							break;
					}
				}
				// Stops at the page's own end tag so that a reader embedded in a larger document
				// is left on that tag instead of consuming the rest of the outer XML.
				if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1OlapPage")
				{
					break;
				}
				// Read returns false at end of input, which ends the loop even when no C1OlapPage
				// end tag was seen, as with a bare engine, document or chart fragment.
				done = !xr.Read();
			}
		}

		/// <summary>
		/// Gets or sets a string containing the current view definition and report options.
		/// </summary>
		/// <remarks>
		/// The view definition is an XML string that contains the current view definition 
		/// (OlapEngine properties), the current report optrions (PrintDocument properties),
		/// and the current chart to display (OlapChart properties). 
		/// 
		/// <para>You can use the ViewDefinition property to save and restore an olap view, or
		/// to switch from one view definition to another as a way to create "bookmarks".</para>
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public string ViewDefinition
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				using (XmlWriter xw = XmlWriter.Create(sb, C1OlapEngine.GetXmlWriterSettings()))
				{
					WriteXml(xw);
				}
				return sb.ToString();
			}
			set
			{
				XmlReader xr = XmlReader.Create(new StringReader(value));
				ReadXml(xr);
				// Raised explicitly because ReadXml itself raises nothing; the comparison inside
				// OnViewDefinitionChanged still drops it when the loaded view equals the last one
				// reported.
				OnViewDefinitionChanged(EventArgs.Empty);
			}
		}

		#endregion

		#region ** helpers

		string GetSelectionMessage()
		{
			C1OlapEngine olap = OlapEngine;
			string msg = string.Empty;
			if (olap != null && olap.DataSource != null)
			{
				// The record count shows only when the data source is an IList; other sources give
				// an empty message and no sum.
				IList lst = (olap.DataSource as IList);
				if (lst != null)
				{
					msg = string.Format(C1.Win.Olap.Properties.Resources.RecordCount, lst.Count);
				}
				// The selection sum is only added on the grid tab and when at least one value
				// field is defined, since otherwise there is no value to format.
				if (_tab.SelectedTab == _pgOlapGrid && olap.ValueFields.Count > 0)
				{
					if (!_olapGrid.Selection.IsSingleCell)
					{
						// A zero sum is left out, so a selection whose values cancel, such as 5
						// and -5, shows only the record count.
						double sum = _olapGrid.Aggregate(AggregateEnum.Sum);
						if (sum != 0)
						{
							// The value field's format string is used only for numeric fields;
							// other types fall back to the default double formatting.
							string fmt = Types.IsNumeric(olap.ValueField.Type) ? olap.ValueField.Format : null;
							msg += string.Format(C1.Win.Olap.Properties.Resources.SelectionSum, sum.ToString(fmt));
						}
					}
				}
			}
			return msg;
		}
		/// <summary>
		/// Rebuilds every check mark from the current properties, so menus stay right after changes
		/// made in code, by undo, or by loading a view.
		/// </summary>
		void UpdateMenus()
		{
			// rows, columns totals
			_chkRowGrandTotals.Checked = ShowTotalsRows == ShowTotals.GrandTotals;
			_chkRowSubtotals.Checked = ShowTotalsRows == ShowTotals.Subtotals;
			_chkRowNoTotals.Checked = ShowTotalsRows == ShowTotals.None;
			_chkColGrandTotals.Checked = ShowTotalsColumns == ShowTotals.GrandTotals;
			_chkColSubtotals.Checked = ShowTotalsColumns == ShowTotals.Subtotals;
			_chkColNoTotals.Checked = ShowTotalsColumns == ShowTotals.None;
			_chkShowZeros.Checked = ShowZeros;

			// chart
			_chkShowTitle.Checked = ShowTitle;
			_chkStacked.Checked = Stacked;
			_chkShowGridLines.Checked = ShowGridLines;
			_chkChartTotals.Checked = ChartTotals;
			foreach (ToolStripMenuItem item in _mnuChartType.DropDownItems)
			{
				item.Checked = OlapChart.ChartType == (ChartType)item.Tag;
			}
			foreach (ToolStripMenuItem item in _mnuChartPalette.DropDownItems)
			{
				item.Checked = OlapChart.ColorGeneration == (ColorGeneration)item.Tag;
			}
		}
		#endregion

		#region ** designer support

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes only the designer's component container; the child controls are disposed
			// through the base class.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region ** Designer generated code - DO NOT MODIFY!

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1OlapPage));
			this._splitContainer = new System.Windows.Forms.SplitContainer();
			this._olapPanel = new C1.Win.Olap.C1OlapPanel();
			this._tab = new System.Windows.Forms.TabControl();
			this._pgOlapGrid = new System.Windows.Forms.TabPage();
			this._olapGrid = new C1.Win.Olap.C1OlapGrid();
			this._pgOlapChart = new System.Windows.Forms.TabPage();
			this._olapChart = new C1.Win.Olap.C1OlapChart();
			this._pgRawData = new System.Windows.Forms.TabPage();
			this._rawDataGrid = new C1.Win.BrateTra.BrateTra();
			this._toolStrip = new System.Windows.Forms.ToolStrip();
			this._btnOpen = new System.Windows.Forms.ToolStripButton();
			this._btnSave = new System.Windows.Forms.ToolStripButton();
			this._sepSave = new System.Windows.Forms.ToolStripSeparator();
			this._btnUndo = new System.Windows.Forms.ToolStripButton();
			this._btnRedo = new System.Windows.Forms.ToolStripButton();
			this._sepUndo = new System.Windows.Forms.ToolStripSeparator();
			this._mnuGrid = new System.Windows.Forms.ToolStripDropDownButton();
			this._mnuSubotalRows = new System.Windows.Forms.ToolStripMenuItem();
			this._chkRowGrandTotals = new System.Windows.Forms.ToolStripMenuItem();
			this._chkRowSubtotals = new System.Windows.Forms.ToolStripMenuItem();
			this._chkRowNoTotals = new System.Windows.Forms.ToolStripMenuItem();
			this._mnuSubotalCols = new System.Windows.Forms.ToolStripMenuItem();
			this._chkColGrandTotals = new System.Windows.Forms.ToolStripMenuItem();
			this._chkColSubtotals = new System.Windows.Forms.ToolStripMenuItem();
			this._chkColNoTotals = new System.Windows.Forms.ToolStripMenuItem();
			this._chkTotalsColumn = new System.Windows.Forms.ToolStripSeparator();
			this._chkShowZeros = new System.Windows.Forms.ToolStripMenuItem();
			this._mnuChart = new System.Windows.Forms.ToolStripDropDownButton();
			this._mnuChartType = new System.Windows.Forms.ToolStripMenuItem();
			this._mnuChartPalette = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this._chkShowTitle = new System.Windows.Forms.ToolStripMenuItem();
			this._chkShowGridLines = new System.Windows.Forms.ToolStripMenuItem();
			this._chkStacked = new System.Windows.Forms.ToolStripMenuItem();
			this._chkChartTotals = new System.Windows.Forms.ToolStripMenuItem();
			this._mnuReport = new System.Windows.Forms.ToolStripSplitButton();
			this._itemPreview = new System.Windows.Forms.ToolStripMenuItem();
			this._itemPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this._itemReportOptions = new System.Windows.Forms.ToolStripMenuItem();
			this._statusStrip = new System.Windows.Forms.StatusStrip();
			this._labelStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this._labelSelection = new System.Windows.Forms.ToolStripStatusLabel();
			this._pdf = new C1.TorveRex.TorveRexDocument();
			this._btnExport = new System.Windows.Forms.ToolStripButton();
			this._splitContainer.Panel1.SuspendLayout();
			this._splitContainer.Panel2.SuspendLayout();
			this._splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._olapPanel)).BeginInit();
			this._tab.SuspendLayout();
			this._pgOlapGrid.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._olapGrid)).BeginInit();
			this._pgOlapChart.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._olapChart)).BeginInit();
			this._pgRawData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._rawDataGrid)).BeginInit();
			this._toolStrip.SuspendLayout();
			this._statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// _splitContainer
			// 
			resources.ApplyResources(this._splitContainer, "_splitContainer");
			this._splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this._splitContainer.Name = "_splitContainer";
			// 
			// _splitContainer.Panel1
			// 
			this._splitContainer.Panel1.Controls.Add(this._olapPanel);
			resources.ApplyResources(this._splitContainer.Panel1, "_splitContainer.Panel1");
			// 
			// _splitContainer.Panel2
			// 
			this._splitContainer.Panel2.Controls.Add(this._tab);
			this._splitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this._splitContainer_SplitterMoved);
			// 
			// _olapPanel
			// 
			resources.ApplyResources(this._olapPanel, "_olapPanel");
			this._olapPanel.Name = "_olapPanel";
			// 
			// _tab
			// 
			this._tab.Controls.Add(this._pgOlapGrid);
			this._tab.Controls.Add(this._pgOlapChart);
			this._tab.Controls.Add(this._pgRawData);
			resources.ApplyResources(this._tab, "_tab");
			this._tab.Name = "_tab";
			this._tab.SelectedIndex = 0;
			this._tab.SelectedIndexChanged += new System.EventHandler(this._tab_SelectedIndexChanged);
			// 
			// _pgOlapGrid
			// 
			this._pgOlapGrid.Controls.Add(this._olapGrid);
			resources.ApplyResources(this._pgOlapGrid, "_pgOlapGrid");
			this._pgOlapGrid.Name = "_pgOlapGrid";
			this._pgOlapGrid.UseVisualStyleBackColor = true;
			// 
			// _olapGrid
			// 
			this._olapGrid.AllowMergingFixed = C1.Win.BrateTra.AllowMergingEnum.FixedOnly;
			this._olapGrid.BorderStyle = C1.Win.BrateTra.Util.BaseControls.BorderStyleEnum.None;
			resources.ApplyResources(this._olapGrid, "_olapGrid");
			this._olapGrid.DataSource = this._olapPanel;
			this._olapGrid.DrawMode = C1.Win.BrateTra.DrawModeEnum.OwnerDraw;
			this._olapGrid.Name = "_olapGrid";
			this._olapGrid.Rows.Count = 1;
			this._olapGrid.Rows.DefaultSize = 21;
			this._olapGrid.StyleInfo = resources.GetString("_olapGrid.StyleInfo");
			this._olapGrid.SubtotalBackground = System.Drawing.Color.Empty;
			this._olapGrid.SelChange += new System.EventHandler(this._olapGrid_SelChange);
			// 
			// _pgOlapChart
			// 
			this._pgOlapChart.Controls.Add(this._olapChart);
			resources.ApplyResources(this._pgOlapChart, "_pgOlapChart");
			this._pgOlapChart.Name = "_pgOlapChart";
			this._pgOlapChart.UseVisualStyleBackColor = true;
			// 
			// _olapChart
			// 
			this._olapChart.DataSource = this._olapPanel;
			resources.ApplyResources(this._olapChart, "_olapChart");
			this._olapChart.Name = "_olapChart";
			// 
			// _pgRawData
			// 
			this._pgRawData.Controls.Add(this._rawDataGrid);
			resources.ApplyResources(this._pgRawData, "_pgRawData");
			this._pgRawData.Name = "_pgRawData";
			this._pgRawData.UseVisualStyleBackColor = true;
			// 
			// _rawDataGrid
			// 
			this._rawDataGrid.AllowEditing = false;
			this._rawDataGrid.AutoClipboard = true;
			this._rawDataGrid.BorderStyle = C1.Win.BrateTra.Util.BaseControls.BorderStyleEnum.None;
			this._rawDataGrid.ClipboardCopyMode = C1.Win.BrateTra.ClipboardCopyModeEnum.DataOnly;
			resources.ApplyResources(this._rawDataGrid, "_rawDataGrid");
			this._rawDataGrid.Name = "_rawDataGrid";
			this._rawDataGrid.Rows.DefaultSize = 21;
			// 
			// _toolStrip
			// 
			this._toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._btnOpen,
            this._btnSave,
			this._btnExport,
            this._sepSave,
            this._btnUndo,
            this._btnRedo,
            this._sepUndo,
            this._mnuGrid,
            this._mnuChart,
            this._mnuReport});
			resources.ApplyResources(this._toolStrip, "_toolStrip");
			this._toolStrip.Name = "_toolStrip";
			// 
			// _btnOpen
			// 
			this._btnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this._btnOpen, "_btnOpen");
			this._btnOpen.Name = "_btnOpen";
			this._btnOpen.Click += new System.EventHandler(this._btnOpen_Click);
			// 
			// _btnSave
			// 
			this._btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this._btnSave, "_btnSave");
			this._btnSave.Name = "_btnSave";
			this._btnSave.Click += new System.EventHandler(this._btnSave_Click);
			// 
			// _sepSave
			// 
			this._sepSave.Name = "_sepSave";
			resources.ApplyResources(this._sepSave, "_sepSave");
			// 
			// _btnUndo
			// 
			this._btnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this._btnUndo, "_btnUndo");
			this._btnUndo.Name = "_btnUndo";
			// 
			// _btnRedo
			// 
			this._btnRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this._btnRedo, "_btnRedo");
			this._btnRedo.Name = "_btnRedo";
			// 
			// _sepUndo
			// 
			this._sepUndo.Name = "_sepUndo";
			resources.ApplyResources(this._sepUndo, "_sepUndo");
			// 
			// _mnuGrid
			// 
			this._mnuGrid.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mnuSubotalRows,
            this._mnuSubotalCols,
            this._chkTotalsColumn,
            this._chkShowZeros});
			resources.ApplyResources(this._mnuGrid, "_mnuGrid");
			this._mnuGrid.Margin = new System.Windows.Forms.Padding(4);
			this._mnuGrid.Name = "_mnuGrid";
			this._mnuGrid.DropDownOpening += new System.EventHandler(this._mnuView_DropDownOpening);
			this._mnuGrid.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._mnuView_DropDownItemClicked);
			// 
			// _mnuSubotalRows
			// 
			this._mnuSubotalRows.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._chkRowGrandTotals,
            this._chkRowSubtotals,
            this._chkRowNoTotals});
			resources.ApplyResources(this._mnuSubotalRows, "_mnuSubotalRows");
			this._mnuSubotalRows.Name = "_mnuSubotalRows";
			this._mnuSubotalRows.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._mnuView_DropDownItemClicked);
			// 
			// _chkRowGrandTotals
			// 
			this._chkRowGrandTotals.Checked = true;
			this._chkRowGrandTotals.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkRowGrandTotals.Name = "_chkRowGrandTotals";
			resources.ApplyResources(this._chkRowGrandTotals, "_chkRowGrandTotals");
			// 
			// _chkRowSubtotals
			// 
			this._chkRowSubtotals.Name = "_chkRowSubtotals";
			resources.ApplyResources(this._chkRowSubtotals, "_chkRowSubtotals");
			// 
			// _chkRowNoTotals
			// 
			this._chkRowNoTotals.Name = "_chkRowNoTotals";
			resources.ApplyResources(this._chkRowNoTotals, "_chkRowNoTotals");
			// 
			// _mnuSubotalCols
			// 
			this._mnuSubotalCols.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._chkColGrandTotals,
            this._chkColSubtotals,
            this._chkColNoTotals});
			resources.ApplyResources(this._mnuSubotalCols, "_mnuSubotalCols");
			this._mnuSubotalCols.Name = "_mnuSubotalCols";
			this._mnuSubotalCols.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._mnuView_DropDownItemClicked);
			// 
			// _chkColGrandTotals
			// 
			this._chkColGrandTotals.Checked = true;
			this._chkColGrandTotals.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkColGrandTotals.Name = "_chkColGrandTotals";
			resources.ApplyResources(this._chkColGrandTotals, "_chkColGrandTotals");
			// 
			// _chkColSubtotals
			// 
			this._chkColSubtotals.Name = "_chkColSubtotals";
			resources.ApplyResources(this._chkColSubtotals, "_chkColSubtotals");
			// 
			// _chkColNoTotals
			// 
			this._chkColNoTotals.Name = "_chkColNoTotals";
			resources.ApplyResources(this._chkColNoTotals, "_chkColNoTotals");
			// 
			// _chkTotalsColumn
			// 
			this._chkTotalsColumn.Name = "_chkTotalsColumn";
			resources.ApplyResources(this._chkTotalsColumn, "_chkTotalsColumn");
			// 
			// _chkShowZeros
			// 
			this._chkShowZeros.Checked = true;
			this._chkShowZeros.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkShowZeros.Name = "_chkShowZeros";
			resources.ApplyResources(this._chkShowZeros, "_chkShowZeros");
			// 
			// _mnuChart
			// 
			this._mnuChart.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mnuChartType,
            this._mnuChartPalette,
            this.toolStripMenuItem1,
            this._chkShowTitle,
            this._chkShowGridLines,
            this._chkStacked,
            this._chkChartTotals});
			resources.ApplyResources(this._mnuChart, "_mnuChart");
			this._mnuChart.Name = "_mnuChart";
			this._mnuChart.DropDownOpening += new System.EventHandler(this._mnuChart_DropDownOpening);
			this._mnuChart.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._mnuChart_DropDownItemClicked);
			// 
			// _mnuChartType
			// 
			this._mnuChartType.Name = "_mnuChartType";
			resources.ApplyResources(this._mnuChartType, "_mnuChartType");
			this._mnuChartType.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._mnuChartType_DropDownItemClicked);
			// 
			// _mnuChartPalette
			// 
			this._mnuChartPalette.Name = "_mnuChartPalette";
			resources.ApplyResources(this._mnuChartPalette, "_mnuChartPalette");
			this._mnuChartPalette.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._mnuChartPalette_DropDownItemClicked);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// _chkShowTitle
			// 
			this._chkShowTitle.Checked = true;
			this._chkShowTitle.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkShowTitle.Name = "_chkShowTitle";
			resources.ApplyResources(this._chkShowTitle, "_chkShowTitle");
			// 
			// _chkShowGridLines
			// 
			this._chkShowGridLines.Checked = true;
			this._chkShowGridLines.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkShowGridLines.Name = "_chkShowGridLines";
			resources.ApplyResources(this._chkShowGridLines, "_chkShowGridLines");
			// 
			// _chkStacked
			// 
			this._chkStacked.Checked = true;
			this._chkStacked.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkStacked.Name = "_chkStacked";
			resources.ApplyResources(this._chkStacked, "_chkStacked");
			// 
			// _chkChartTotals
			// 
			this._chkChartTotals.Name = "_chkChartTotals";
			resources.ApplyResources(this._chkChartTotals, "_chkChartTotals");
			// 
			// _mnuReport
			// 
			this._mnuReport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._itemPreview,
            this._itemPrint,
            this.toolStripMenuItem2,
            this._itemReportOptions});
			resources.ApplyResources(this._mnuReport, "_mnuReport");
			this._mnuReport.Name = "_mnuReport";
			this._mnuReport.ButtonClick += new System.EventHandler(this._mnuReport_ButtonClick);
			this._mnuReport.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._mnuReport_DropDownItemClicked);
			// 
			// _itemPreview
			// 
			resources.ApplyResources(this._itemPreview, "_itemPreview");
			this._itemPreview.Name = "_itemPreview";
			// 
			// _itemPrint
			// 
			resources.ApplyResources(this._itemPrint, "_itemPrint");
			this._itemPrint.Name = "_itemPrint";
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
			// 
			// _itemReportOptions
			// 
			resources.ApplyResources(this._itemReportOptions, "_itemReportOptions");
			this._itemReportOptions.Name = "_itemReportOptions";
			// 
			// _statusStrip
			// 
			this._statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._labelStatus,
            this._labelSelection});
			resources.ApplyResources(this._statusStrip, "_statusStrip");
			this._statusStrip.Name = "_statusStrip";
			this._statusStrip.SizingGrip = false;
			// 
			// _labelStatus
			// 
			this._labelStatus.Name = "_labelStatus";
			resources.ApplyResources(this._labelStatus, "_labelStatus");
			this._labelStatus.Spring = true;
			// 
			// _labelSelection
			// 
			this._labelSelection.Name = "_labelSelection";
			resources.ApplyResources(this._labelSelection, "_labelSelection");
			// 
			// _btnExport
			// 
			this._btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this._btnExport, "_btnExport");
			this._btnExport.Name = "_btnExport";
			this._btnExport.Click += new System.EventHandler(this._btnExport_Click);
			// 
			// C1OlapPage
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this._splitContainer);
			this.Controls.Add(this._statusStrip);
			this.Controls.Add(this._toolStrip);
			this.Name = "C1OlapPage";
			this._splitContainer.Panel1.ResumeLayout(false);
			this._splitContainer.Panel2.ResumeLayout(false);
			this._splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._olapPanel)).EndInit();
			this._tab.ResumeLayout(false);
			this._pgOlapGrid.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._olapGrid)).EndInit();
			this._pgOlapChart.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._olapChart)).EndInit();
			this._pgRawData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._rawDataGrid)).EndInit();
			this._toolStrip.ResumeLayout(false);
			this._toolStrip.PerformLayout();
			this._statusStrip.ResumeLayout(false);
			this._statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion
	}
}
