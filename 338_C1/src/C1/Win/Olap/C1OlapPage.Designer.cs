namespace C1.Win.Olap
{
	partial class C1OlapPage
    {
        #region Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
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
			this._chk = new System.Windows.Forms.ToolStripSeparator();
			this._chkShowTitle = new System.Windows.Forms.ToolStripMenuItem();
			this._chkShowGridLines = new System.Windows.Forms.ToolStripMenuItem();
			this._chkStacked = new System.Windows.Forms.ToolStripMenuItem();
			this._chkChartTotals = new System.Windows.Forms.ToolStripMenuItem();
			this._mnuReport = new System.Windows.Forms.ToolStripSplitButton();
			this._itemPreview = new System.Windows.Forms.ToolStripMenuItem();
			this._itemPrint = new System.Windows.Forms.ToolStripMenuItem();
			this._mnul = new System.Windows.Forms.ToolStripSeparator();
			this._itemReportOptions = new System.Windows.Forms.ToolStripMenuItem();
			this._statusStrip = new System.Windows.Forms.StatusStrip();
			this._lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this._lblSelection = new System.Windows.Forms.ToolStripStatusLabel();
			this._pdfDoc = new C1.TorveRex.TorveRexDocument();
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
			this._tab.SelectedIndexChanged += new System.EventHandler(this._putOlapPanel_VisibleChanged);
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
			this._mnuGrid.DropDownOpening += new System.EventHandler(this._mnuGrid_DropDownOpening);
			this._mnuGrid.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._mnuGrid_DropDownItemClicked);
			// 
			// _mnuSubotalRows
			// 
			this._mnuSubotalRows.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._chkRowGrandTotals,
            this._chkRowSubtotals,
            this._chkRowNoTotals});
			this._mnuSubotalRows.Name = "_mnuSubotalRows";
			resources.ApplyResources(this._mnuSubotalRows, "_mnuSubotalRows");
			this._mnuSubotalRows.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._mnuGrid_DropDownItemClicked);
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
			this._mnuSubotalCols.Name = "_mnuSubotalCols";
			resources.ApplyResources(this._mnuSubotalCols, "_mnuSubotalCols");
			this._mnuSubotalCols.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._mnuGrid_DropDownItemClicked);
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
            this._chk,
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
			// _chk
			// 
			this._chk.Name = "toolStripMenuItem1";
			resources.ApplyResources(this._chk, "toolStripMenuItem1");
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
            this._mnul,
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
			// _mnul
			// 
			this._mnul.Name = "toolStripMenuItem2";
			resources.ApplyResources(this._mnul, "toolStripMenuItem2");
			// 
			// _itemReportOptions
			// 
			resources.ApplyResources(this._itemReportOptions, "_itemReportOptions");
			this._itemReportOptions.Name = "_itemReportOptions";
			// 
			// _statusStrip
			// 
			this._statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._lblStatus,
            this._lblSelection});
			resources.ApplyResources(this._statusStrip, "_statusStrip");
			this._statusStrip.Name = "_statusStrip";
			this._statusStrip.SizingGrip = false;
			// 
			// _lblStatus
			// 
			this._lblStatus.Name = "_labelStatus";
			resources.ApplyResources(this._lblStatus, "_labelStatus");
			this._lblStatus.Spring = true;
			// 
			// _lblSelection
			// 
			this._lblSelection.Name = "_labelSelection";
			resources.ApplyResources(this._lblSelection, "_labelSelection");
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

		private System.Windows.Forms.StatusStrip _statusStrip;
		private System.Windows.Forms.TabControl _tab;
		private System.Windows.Forms.TabPage _pgOlapGrid;
		private System.Windows.Forms.TabPage _pgOlapChart;
		private System.Windows.Forms.TabPage _pgRawData;
		private System.Windows.Forms.ToolStripMenuItem _chkRowGrandTotals;
		private System.Windows.Forms.ToolStripMenuItem _chkRowSubtotals;
		private System.Windows.Forms.ToolStripMenuItem _chkRowNoTotals;
		private System.Windows.Forms.ToolStripMenuItem _chkColGrandTotals;
		private System.Windows.Forms.ToolStripMenuItem _chkColSubtotals;
		private System.Windows.Forms.ToolStripMenuItem _chkColNoTotals;
		private System.Windows.Forms.ToolStripMenuItem _chkShowZeros;
		private System.Windows.Forms.ToolStripMenuItem _chkShowTitle;
		private System.Windows.Forms.ToolStripMenuItem _chkShowGridLines;
		private System.Windows.Forms.ToolStripMenuItem _chkStacked;
		private System.Windows.Forms.ToolStripMenuItem _chkChartTotals;
		private System.Windows.Forms.SplitContainer _splitContainer;
		private C1OlapGrid _olapGrid;
		private C1OlapChart _olapChart;
		private C1.Win.BrateTra.BrateTra _rawDataGrid;
		private System.Windows.Forms.ToolStrip _toolStrip;
		private C1OlapPanel _olapPanel;
		private System.Windows.Forms.ToolStripButton _btnOpen;
		private System.Windows.Forms.ToolStripButton _btnSave;
		private System.Windows.Forms.ToolStripDropDownButton _mnuGrid;
		private System.Windows.Forms.ToolStripDropDownButton _mnuChart;
		private System.Windows.Forms.ToolStripSplitButton _mnuReport;
		private System.Windows.Forms.ToolStripStatusLabel _lblStatus;
		private System.Windows.Forms.ToolStripStatusLabel _lblSelection;
		private System.Windows.Forms.ToolStripMenuItem _mnuChartType;
		private System.Windows.Forms.ToolStripMenuItem _mnuChartPalette;
		private System.Windows.Forms.ToolStripMenuItem _itemPreview;
		private System.Windows.Forms.ToolStripMenuItem _itemPrint;
		private System.Windows.Forms.ToolStripSeparator _mnul;
		private System.Windows.Forms.ToolStripMenuItem _itemReportOptions;
		private C1.TorveRex.TorveRexDocument _pdfDoc;
		private System.Windows.Forms.ToolStripMenuItem _mnuSubotalRows;
		private System.Windows.Forms.ToolStripMenuItem _mnuSubotalCols;
		private System.Windows.Forms.ToolStripSeparator _chkTotalsColumn;
		private System.Windows.Forms.ToolStripSeparator _chk;
		private System.Windows.Forms.ToolStripButton _btnUndo;
		private System.Windows.Forms.ToolStripButton _btnRedo;
		private System.Windows.Forms.ToolStripSeparator _sepUndo;
		private System.Windows.Forms.ToolStripSeparator _sepSave;
		private System.Windows.Forms.ToolStripButton _btnExport;
	}
}
