using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Resources;

namespace C1.Win.DorviRo.Designer
{
	internal partial class ChartWizard2Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// Builds the dialog's controls; layout is suspended until every control is configured,
		/// then resumed.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChartWizard2Form));
			this.treeContainer = new TreeContainer();
			this.treeContainer.Width = 160;
			this.pageTree = new System.Windows.Forms.TreeView();
			this.colorImageList = new System.Windows.Forms.ImageList(this.components);
			this.pageTabs = new System.Windows.Forms.TabControl();
			this.generalTab = new System.Windows.Forms.TabPage();
			this.bindingHintLabel = new System.Windows.Forms.Label();
			this.categoryList = new ImageListBox();
			this.categoryImages = new System.Windows.Forms.ImageList(this.components);
			this.chartTypeList = new ImageListBox();
			this.columnImages = new System.Windows.Forms.ImageList(this.components);
			this.galleryTab = new System.Windows.Forms.TabPage();
			this.colorEditor = new LabelEditor();
			this.headerRowCheck = new System.Windows.Forms.CheckBox();
			this.bindingCaptionLabel = new System.Windows.Forms.Label();
			this.bindingTextBox = new System.Windows.Forms.TextBox();
			this.bindingLabel = new System.Windows.Forms.Label();
			this.axisValueEditor = new ValueEditor();
			this.galleryEditor = new SeriesEditor();
			this.galleryCheck = new System.Windows.Forms.CheckBox();
			this.appearanceTab = new System.Windows.Forms.TabPage();
			this.bindingPanel = new System.Windows.Forms.Panel();
			this.bindingButton = new System.Windows.Forms.Button();
			this.sampleLabel = new System.Windows.Forms.Label();
			this.depthUpDown = new System.Windows.Forms.NumericUpDown();
			this.opacityLabel = new System.Windows.Forms.Label();
			this.heightUpDown = new System.Windows.Forms.NumericUpDown();
			this.widthLabel = new System.Windows.Forms.Label();
			this.elevationUpDown = new System.Windows.Forms.NumericUpDown();
			this.heightLabel = new System.Windows.Forms.Label();
			this.sampleBox = new System.Windows.Forms.PictureBox();
			this.chartAreaListEditor = new AxisEditor();
			this.boxedCheckBox = new System.Windows.Forms.CheckBox();
			this.chartTypeTab = new System.Windows.Forms.TabPage();
			this.bindingEditor = new BindingEditor();
			this.showLabelsCheck = new System.Windows.Forms.CheckBox();
			this.gridEditor = new AxisEditor();
			this.plotAreaTextBox = new System.Windows.Forms.TextBox();
			this.seriesInfoLabel = new System.Windows.Forms.Label();
			this.tableToggle = new ImageListBox();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.previewLabel = new System.Windows.Forms.Label();
			this.dataPrevButton = new System.Windows.Forms.Button();
			this.dataNextButton = new System.Windows.Forms.Button();
			this.showPreviewCheck = new System.Windows.Forms.CheckBox();
			this.plotAreaListEditor = new ListEditor();
			this.plotAreaEditor = new PlotAreaEditor();
			this.dataTableTab = new System.Windows.Forms.TabPage();
			this.seriesCombo = new System.Windows.Forms.ComboBox();
			this.seriesLabel = new System.Windows.Forms.Label();
			this.resetButton = new System.Windows.Forms.Button();
			this.rowCountLabel = new System.Windows.Forms.Label();
			this.rowCountUpDown = new System.Windows.Forms.NumericUpDown();
			this.dataTableNameBox = new System.Windows.Forms.TextBox();
			this.seriesNameLabel = new System.Windows.Forms.Label();
			this.seriesValueLabel = new System.Windows.Forms.Label();
			this.bindingCombo = new System.Windows.Forms.ComboBox();
			this.dataTab = new System.Windows.Forms.TabPage();
			this.hiddenCheckA = new System.Windows.Forms.CheckBox();
			this.hiddenCheckB = new System.Windows.Forms.CheckBox();
			this.axisTypeLabel = new System.Windows.Forms.Label();
			this.axisTypeCombo = new System.Windows.Forms.ComboBox();
			this.axisTab = new System.Windows.Forms.TabPage();
			this.footerPanel = new System.Windows.Forms.Panel();
			this.headerLabel = new System.Windows.Forms.Label();
			this.axisLabel = new System.Windows.Forms.Label();
			this.autoScaleCheck = new System.Windows.Forms.CheckBox();
			this.logScaleCheck = new System.Windows.Forms.CheckBox();
			this.axisOptions = new OptionSelector();
			this.axisListEditor = new ListEditor();
			this.legendPanel = new System.Windows.Forms.Panel();
			this.footerLabel = new System.Windows.Forms.Label();
			this.minorGridCheck = new System.Windows.Forms.CheckBox();
			this.axisSelector = new OptionSelector();
			this.axisTitleLabel = new System.Windows.Forms.Label();
			this.majorGridCheck = new System.Windows.Forms.CheckBox();
			this.gridListEditor = new ListEditor();
			this.seriesStyleTab = new System.Windows.Forms.TabPage();
			this.colorPanel = new System.Windows.Forms.Panel();
			this.gradientCheck = new System.Windows.Forms.CheckBox();
			this.transparentCheck = new System.Windows.Forms.CheckBox();
			this.styleOptionsPanel = new System.Windows.Forms.Panel();
			this.seriesVisibleCheck = new System.Windows.Forms.CheckBox();
			this.seriesNameCaption = new System.Windows.Forms.Label();
			this.seriesColorPicker = new OptionSelector();
			this.lineVisibleCheck = new System.Windows.Forms.CheckBox();
			this.lineLabel = new System.Windows.Forms.Label();
			this.lineColorPicker = new OptionSelector();
			this.markerVisibleCheck = new System.Windows.Forms.CheckBox();
			this.markerLabel = new System.Windows.Forms.Label();
			this.markerColorPicker = new OptionSelector();
			this.fillVisibleCheck = new System.Windows.Forms.CheckBox();
			this.fillCaptionLabel = new System.Windows.Forms.Label();
			this.fillColorPicker = new OptionSelector();
			this.shadowVisibleCheck = new System.Windows.Forms.CheckBox();
			this.shadowLabel = new System.Windows.Forms.Label();
			this.shadowColorPicker = new OptionSelector();
			this.appearanceTab2 = new System.Windows.Forms.TabPage();
			this.showLegendCheck = new System.Windows.Forms.CheckBox();
			this.yAxisTitleBox = new System.Windows.Forms.TextBox();
			this.showYAxisTitleCheck = new System.Windows.Forms.CheckBox();
			this.xAxisTitleBox = new System.Windows.Forms.TextBox();
			this.showXAxisTitleCheck = new System.Windows.Forms.CheckBox();
			this.footnoteBox = new System.Windows.Forms.TextBox();
			this.showFootnoteCheck = new System.Windows.Forms.CheckBox();
			this.subtitleBox = new System.Windows.Forms.TextBox();
			this.showSubtitleCheck = new System.Windows.Forms.CheckBox();
			this.titleBox = new System.Windows.Forms.TextBox();
			this.showTitleCheck = new System.Windows.Forms.CheckBox();
			this.appearancePanel = new System.Windows.Forms.Panel();
			this.chartTab = new System.Windows.Forms.TabPage();
			this.fillLabel = new System.Windows.Forms.Label();
			this.secondaryStackedCheck = new System.Windows.Forms.CheckBox();
			this.primaryStackedCheck = new System.Windows.Forms.CheckBox();
			this.secondary3DCheck = new System.Windows.Forms.CheckBox();
			this.chartTypeLabel = new System.Windows.Forms.Label();
			this.chartStyleCombo = new System.Windows.Forms.ComboBox();
			this.borderPreview = new System.Windows.Forms.PictureBox();
			this.fillCheck = new System.Windows.Forms.CheckBox();
			this.textLabel = new System.Windows.Forms.Label();
			this.chartTypeCombo = new System.Windows.Forms.ComboBox();
			this.bindingTab = new System.Windows.Forms.TabPage();
			this.dataSourceLabel = new System.Windows.Forms.Label();
			this.dataSourceCombo = new System.Windows.Forms.ComboBox();
			this.gridVisibleCheck = new System.Windows.Forms.CheckBox();
			this.legendLabel = new System.Windows.Forms.Label();
			this.legendOptionEditor = new LabelEditor();
			this.legendEditor = new BorderPickerEditor();
			this.titleEditor = new SeriesEditor();
			this.titleLabel = new System.Windows.Forms.Label();
			this.titleVisibleCheck = new System.Windows.Forms.CheckBox();
			this.titleTextBox = new System.Windows.Forms.TextBox();
			this.headerListEditor = new AxisEditor();
			this.bindingValueEditor = new ValueEditor();
			this.chartDataTab = new System.Windows.Forms.TabPage();
			this.dataEditor = new ChartDataEditor();
			this.seriesTab = new System.Windows.Forms.TabPage();
			this.chartTypePanel = new System.Windows.Forms.Panel();
			this.previewBox = new System.Windows.Forms.PictureBox();
			this.generalPanel = new System.Windows.Forms.Panel();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.barImages = new System.Windows.Forms.ImageList(this.components);
			this.lineImages = new System.Windows.Forms.ImageList(this.components);
			this.lineImageList = new System.Windows.Forms.ImageList(this.components);
			this.bubbleImages = new System.Windows.Forms.ImageList(this.components);
			this.areaImageList = new System.Windows.Forms.ImageList(this.components);
			this.barImageList = new System.Windows.Forms.ImageList(this.components);
			this.dataPreviewBox = new System.Windows.Forms.PictureBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.refreshButton = new System.Windows.Forms.Button();
			this.headerPanel = new HeaderPanel();
			this.errorProvider = new System.Windows.Forms.ErrorProvider();
			this.opacityCheck = new System.Windows.Forms.CheckBox();
			this.financialImages = new System.Windows.Forms.ImageList(this.components);
			this.areaImages = new System.Windows.Forms.ImageList(this.components);
			this.gridImageList = new System.Windows.Forms.ImageList(this.components);
			this.stockImages = new System.Windows.Forms.ImageList(this.components);
			this.candleImages = new System.Windows.Forms.ImageList(this.components);
			this.funnelImages = new System.Windows.Forms.ImageList(this.components);
			this.axisImageList = new System.Windows.Forms.ImageList(this.components);
			this.pageTabs.SuspendLayout();
			this.generalTab.SuspendLayout();
			this.galleryTab.SuspendLayout();
			this.appearanceTab.SuspendLayout();
			this.bindingPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.depthUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.heightUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.elevationUpDown)).BeginInit();
			this.chartTypeTab.SuspendLayout();
			this.dataTableTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rowCountUpDown)).BeginInit();
			this.dataTab.SuspendLayout();
			this.axisTab.SuspendLayout();
			this.footerPanel.SuspendLayout();
			this.legendPanel.SuspendLayout();
			this.seriesStyleTab.SuspendLayout();
			this.appearanceTab2.SuspendLayout();
			this.chartTab.SuspendLayout();
			this.bindingTab.SuspendLayout();
			this.chartDataTab.SuspendLayout();
			this.seriesTab.SuspendLayout();
			this.chartTypePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeContainer
			// 
			this.treeContainer.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.pageTree,
																						this.headerPanel});
			// 
			// pageTree
			// 
			this.pageTree.BackColor = System.Drawing.Color.White;
			this.pageTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pageTree.HideSelection = false;
			this.pageTree.HotTracking = true;
			this.pageTree.ImageList = this.colorImageList;
			this.pageTree.Location = new System.Drawing.Point(18, 0);
			this.pageTree.Name = "treeView1";
			this.pageTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				 new System.Windows.Forms.TreeNode("Gallery", 0, 0),
																				 new System.Windows.Forms.TreeNode("Data", 3, 3, new System.Windows.Forms.TreeNode[] {
																																										new System.Windows.Forms.TreeNode("Binding", 1, 1),
																																										new System.Windows.Forms.TreeNode("DataTable", 2, 2)}),
																				 new System.Windows.Forms.TreeNode("Data [Group1]", 3, 3, new System.Windows.Forms.TreeNode[] {
																																												 new System.Windows.Forms.TreeNode("Binding", 1, 1),
																																												 new System.Windows.Forms.TreeNode("DataTable", 2, 2)}),
																				 new System.Windows.Forms.TreeNode("AxisX", 4, 4, new System.Windows.Forms.TreeNode[] {
																																										 new System.Windows.Forms.TreeNode("Gridlines", 13, 13)}),
																				 new System.Windows.Forms.TreeNode("AxisY", 5, 5, new System.Windows.Forms.TreeNode[] {
																																										 new System.Windows.Forms.TreeNode("Gridlines", 14, 14)}),
																				 new System.Windows.Forms.TreeNode("AxisY2", 6, 6, new System.Windows.Forms.TreeNode[] {
																																										  new System.Windows.Forms.TreeNode("Gridlines", 14, 14)}),
																				 new System.Windows.Forms.TreeNode("Appearance", 7, 7, new System.Windows.Forms.TreeNode[] {
																																											  new System.Windows.Forms.TreeNode("Header", 8, 8),
																																											  new System.Windows.Forms.TreeNode("Footer", 9, 9),
																																											  new System.Windows.Forms.TreeNode("Legend", 10, 10),
																																											  new System.Windows.Forms.TreeNode("ChartArea", 11, 11, new System.Windows.Forms.TreeNode[] {
																																																																			  new System.Windows.Forms.TreeNode("PlotArea", 12, 12)})})});
			this.pageTree.ShowPlusMinus = false;
			this.pageTree.ShowRootLines = false;
			this.pageTree.Size = new System.Drawing.Size(140, 188);
			this.pageTree.TabIndex = 0;
			this.pageTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeNodeSelected);
			this.pageTree.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnTreeNodeBeforeSelect);
			// 
			// colorImageList
			// 
			this.colorImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.colorImageList.ImageSize = new System.Drawing.Size(24, 24);
			this.colorImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTree.ImageStream")));
			this.colorImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// pageTabs
			// 
			this.pageTabs.Appearance = System.Windows.Forms.TabAppearance.Normal;
			this.pageTabs.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.generalTab,
																				   this.dataTab,
																				   this.galleryTab,
																				   this.appearanceTab,
																				   this.chartTypeTab,
																				   this.dataTableTab,
																				   this.axisTab,
																				   this.seriesStyleTab,
																				   this.appearanceTab2,
																				   this.chartTab,
																				   this.bindingTab,
																				   this.chartDataTab,
																				   this.seriesTab});
			this.pageTabs.HotTrack = true;
			this.pageTabs.Location = new System.Drawing.Point(156, 8);
			this.pageTabs.Name = "tabControl1";
			this.pageTabs.SelectedIndex = 0;
			this.pageTabs.Size = new System.Drawing.Size(344, 300);
			this.pageTabs.TabIndex = 1;
			this.pageTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pageTabs.SelectedIndexChanged += new System.EventHandler(this.OnPageTabSelected);
			// 
			// generalTab
			// 
			this.generalTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.bindingHintLabel,
																					 this.categoryList,
																					 this.chartTypeList});
			this.generalTab.Location = new System.Drawing.Point(4, 25);
			this.generalTab.Name = "tpType";
			this.generalTab.Size = new System.Drawing.Size(336, 271);
			this.generalTab.TabIndex = 0;
			this.generalTab.Text = "Simple Types";
			// 
			// bindingHintLabel
			// 
			this.bindingHintLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.bindingHintLabel.Location = new System.Drawing.Point(112, 240);
			this.bindingHintLabel.Name = "lblTypeInfo";
			this.bindingHintLabel.Size = new System.Drawing.Size(224, 30);
			this.bindingHintLabel.TabIndex = 5;
			this.bindingHintLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// categoryList
			// 
			this.categoryList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.categoryList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.categoryList.SetImageList(this.categoryImages);
			this.categoryList.IntegralHeight = false;
			this.categoryList.ItemHeight = 40;
			this.categoryList.Items.AddRange(new object[] {
															  "Line",
															  "Scatter",
															  "Step",
															  "Column",
															  "Bar",
															  "Area",
															  "Pie",
															  "Dough-\nnut",
															  "Stock",
															  "Polar\nRadar",
															  "Gantt",
															  "Cylinder",
															  "Cone",
															  "Pyramid"});
			this.categoryList.Location = new System.Drawing.Point(0, 16);
			this.categoryList.Name = "lbChartTypes";
			this.categoryList.Size = new System.Drawing.Size(104, 254);
			this.categoryList.TabIndex = 0;
			this.categoryList.SelectedIndexChanged += new System.EventHandler(this.OnChartTypeSelected);
			this.categoryList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawCategoryItem);
			// 
			// categoryImages
			// 
			this.categoryImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.categoryImages.ImageSize = new System.Drawing.Size(32, 32);
			this.categoryImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilChartTypes.ImageStream")));
			this.categoryImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// chartTypeList
			// 
			this.chartTypeList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.chartTypeList.ColumnWidth = 72;
			this.chartTypeList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.chartTypeList.SetImageList(this.columnImages);
			this.chartTypeList.ItemHeight = 72;
			this.chartTypeList.Items.AddRange(new object[] {
															   "1",
															   "2",
															   "3",
															   "4",
															   "5",
															   "6"});
			this.chartTypeList.Location = new System.Drawing.Point(112, 16);
			this.chartTypeList.MultiColumn = true;
			this.chartTypeList.Name = "lbSubTypes";
			this.chartTypeList.Size = new System.Drawing.Size(224, 218);
			this.chartTypeList.TabIndex = 1;
			this.chartTypeList.SelectedIndexChanged += new System.EventHandler(this.OnTemplateSelected);
			this.chartTypeList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawChartTypeItem);
			this.chartTypeList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnChartTypeKeyPress);
			// 
			// columnImages
			// 
			this.columnImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.columnImages.ImageSize = new System.Drawing.Size(64, 64);
			this.columnImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLine.ImageStream")));
			this.columnImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// galleryTab
			// 
			this.galleryTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.colorEditor,
																					 this.headerRowCheck,
																					 this.bindingCaptionLabel,
																					 this.bindingTextBox,
																					 this.bindingLabel,
																					 this.axisValueEditor,
																					 this.galleryEditor,
																					 this.galleryCheck});
			this.galleryTab.Location = new System.Drawing.Point(4, 25);
			this.galleryTab.Name = "tpAxis";
			this.galleryTab.Size = new System.Drawing.Size(336, 271);
			this.galleryTab.TabIndex = 4;
			this.galleryTab.Text = "Axis";
			// 
			// colorEditor
			// 
			this.colorEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.colorEditor.Location = new System.Drawing.Point(8, 104);
			this.colorEditor.Name = "btnAxFont";
			this.colorEditor.Size = new System.Drawing.Size(120, 40);
			this.colorEditor.TabIndex = 5;
			this.colorEditor.Text = "button1";
			this.colorEditor.set_SelectedFont(null);
			this.colorEditor.Click += new System.EventHandler(this.OnAxisEditEnd);
			// 
			// headerRowCheck
			// 
			this.headerRowCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.headerRowCheck.Location = new System.Drawing.Point(216, 56);
			this.headerRowCheck.Name = "cbAxOnTop";
			this.headerRowCheck.Size = new System.Drawing.Size(100, 20);
			this.headerRowCheck.TabIndex = 3;
			this.headerRowCheck.Text = "On top";
			this.headerRowCheck.CheckedChanged += new System.EventHandler(this.OnAxisEditEnd);
			// 
			// bindingCaptionLabel
			// 
			this.bindingCaptionLabel.Location = new System.Drawing.Point(8, 88);
			this.bindingCaptionLabel.Name = "label17";
			this.bindingCaptionLabel.Size = new System.Drawing.Size(50, 20);
			this.bindingCaptionLabel.TabIndex = 4;
			this.bindingCaptionLabel.Text = "Font:";
			this.bindingCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// bindingTextBox
			// 
			this.bindingTextBox.AcceptsReturn = true;
			this.bindingTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.bindingTextBox.Location = new System.Drawing.Point(8, 32);
			this.bindingTextBox.Multiline = true;
			this.bindingTextBox.Name = "tbAxTitle";
			this.bindingTextBox.Size = new System.Drawing.Size(184, 48);
			this.bindingTextBox.TabIndex = 1;
			this.bindingTextBox.Text = "tbAxTitle";
			this.bindingTextBox.TextChanged += new System.EventHandler(this.OnAxisEditEnd);
			// 
			// bindingLabel
			// 
			this.bindingLabel.Location = new System.Drawing.Point(8, 16);
			this.bindingLabel.Name = "label16";
			this.bindingLabel.Size = new System.Drawing.Size(60, 20);
			this.bindingLabel.TabIndex = 0;
			this.bindingLabel.Text = "Title:";
			this.bindingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// axisValueEditor
			// 
			this.axisValueEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.axisValueEditor.Location = new System.Drawing.Point(8, 160);
			this.axisValueEditor.Name = "btnAxColor";
			this.axisValueEditor.Size = new System.Drawing.Size(120, 22);
			this.axisValueEditor.TabIndex = 6;
			this.axisValueEditor.Text = "Color";
			this.axisValueEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.axisValueEditor.Click += new System.EventHandler(this.OnAxisEditEnd);
			// 
			// galleryEditor
			// 
			this.galleryEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.galleryEditor.Location = new System.Drawing.Point(8, 198);
			this.galleryEditor.Name = "btnAxCompass";
			this.galleryEditor.Size = new System.Drawing.Size(120, 22);
			this.galleryEditor.TabIndex = 7;
			this.galleryEditor.Text = "East";
			this.galleryEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryEditor.Click += new System.EventHandler(this.OnAxisEditEnd);
			// 
			// galleryCheck
			// 
			this.galleryCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.galleryCheck.Location = new System.Drawing.Point(216, 32);
			this.galleryCheck.Name = "cbAxVisible";
			this.galleryCheck.Size = new System.Drawing.Size(72, 20);
			this.galleryCheck.TabIndex = 2;
			this.galleryCheck.Text = "Visible";
			this.galleryCheck.CheckedChanged += new System.EventHandler(this.OnAxisEditEnd);
			// 
			// appearanceTab
			// 
			this.appearanceTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.bindingPanel,
																						this.sampleBox,
																						this.chartAreaListEditor,
																						this.boxedCheckBox});
			this.appearanceTab.Location = new System.Drawing.Point(4, 25);
			this.appearanceTab.Name = "tpPlotArea";
			this.appearanceTab.Size = new System.Drawing.Size(336, 271);
			this.appearanceTab.TabIndex = 8;
			this.appearanceTab.Text = "PlotArea";
			// 
			// bindingPanel
			// 
			this.bindingPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.bindingPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.bindingButton,
																					   this.sampleLabel,
																					   this.depthUpDown,
																					   this.opacityLabel,
																					   this.heightUpDown,
																					   this.widthLabel,
																					   this.elevationUpDown,
																					   this.heightLabel});
			this.bindingPanel.Location = new System.Drawing.Point(4, 112);
			this.bindingPanel.Name = "pnl3DView";
			this.bindingPanel.Size = new System.Drawing.Size(120, 156);
			this.bindingPanel.TabIndex = 24;
			this.bindingPanel.Visible = false;
			// 
			// bindingButton
			// 
			this.bindingButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bindingButton.Location = new System.Drawing.Point(22, 120);
			this.bindingButton.Name = "btn3DViewDef";
			this.bindingButton.Size = new System.Drawing.Size(75, 22);
			this.bindingButton.TabIndex = 24;
			this.bindingButton.Text = "Default";
			this.bindingButton.Click += new System.EventHandler(this.OnReset3DClick);
			// 
			// sampleLabel
			// 
			this.sampleLabel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.sampleLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.sampleLabel.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.sampleLabel.Name = "label28";
			this.sampleLabel.Size = new System.Drawing.Size(118, 20);
			this.sampleLabel.TabIndex = 23;
			this.sampleLabel.Text = "3D View";
			this.sampleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// depthUpDown
			// 
			this.depthUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.depthUpDown.Location = new System.Drawing.Point(64, 28);
			this.depthUpDown.Name = "udDepth";
			this.depthUpDown.Size = new System.Drawing.Size(44, 20);
			this.depthUpDown.TabIndex = 17;
			this.depthUpDown.ValueChanged += new System.EventHandler(this.OnPlotAreaChanged);
			// 
			// opacityLabel
			// 
			this.opacityLabel.Location = new System.Drawing.Point(8, 28);
			this.opacityLabel.Name = "label25";
			this.opacityLabel.Size = new System.Drawing.Size(40, 20);
			this.opacityLabel.TabIndex = 18;
			this.opacityLabel.Text = "Depth:";
			this.opacityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// heightUpDown
			// 
			this.heightUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.heightUpDown.Location = new System.Drawing.Point(64, 88);
			this.heightUpDown.Maximum = new System.Decimal(new int[] {
																		 45,
																		 0,
																		 0,
																		 0});
			this.heightUpDown.Minimum = new System.Decimal(new int[] {
																		 45,
																		 0,
																		 0,
																		 -2147483648});
			this.heightUpDown.Name = "udRotation";
			this.heightUpDown.Size = new System.Drawing.Size(44, 20);
			this.heightUpDown.TabIndex = 21;
			this.heightUpDown.ValueChanged += new System.EventHandler(this.OnPlotAreaChanged);
			// 
			// widthLabel
			// 
			this.widthLabel.Location = new System.Drawing.Point(8, 58);
			this.widthLabel.Name = "label26";
			this.widthLabel.Size = new System.Drawing.Size(56, 20);
			this.widthLabel.TabIndex = 20;
			this.widthLabel.Text = "Elevation:";
			this.widthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// elevationUpDown
			// 
			this.elevationUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.elevationUpDown.Location = new System.Drawing.Point(64, 58);
			this.elevationUpDown.Maximum = new System.Decimal(new int[] {
																			45,
																			0,
																			0,
																			0});
			this.elevationUpDown.Minimum = new System.Decimal(new int[] {
																			45,
																			0,
																			0,
																			-2147483648});
			this.elevationUpDown.Name = "udElev";
			this.elevationUpDown.Size = new System.Drawing.Size(44, 20);
			this.elevationUpDown.TabIndex = 19;
			this.elevationUpDown.ValueChanged += new System.EventHandler(this.OnPlotAreaChanged);
			// 
			// heightLabel
			// 
			this.heightLabel.Location = new System.Drawing.Point(8, 88);
			this.heightLabel.Name = "label27";
			this.heightLabel.Size = new System.Drawing.Size(56, 20);
			this.heightLabel.TabIndex = 22;
			this.heightLabel.Text = "Rotation:";
			this.heightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// sampleBox
			// 
			this.sampleBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.sampleBox.Location = new System.Drawing.Point(136, 112);
			this.sampleBox.Name = "pbView3D";
			this.sampleBox.Size = new System.Drawing.Size(196, 160);
			this.sampleBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.sampleBox.TabIndex = 23;
			this.sampleBox.TabStop = false;
			this.sampleBox.Visible = false;
			// 
			// chartAreaListEditor
			// 
			this.chartAreaListEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chartAreaListEditor.Location = new System.Drawing.Point(4, 64);
			this.chartAreaListEditor.Name = "btnPAFill";
			this.chartAreaListEditor.Size = new System.Drawing.Size(120, 40);
			this.chartAreaListEditor.TabIndex = 16;
			this.chartAreaListEditor.Text = "Fill";
			this.chartAreaListEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chartAreaListEditor.Click += new System.EventHandler(this.OnView3DChanged);
			// 
			// boxedCheckBox
			// 
			this.boxedCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.boxedCheckBox.Location = new System.Drawing.Point(4, 16);
			this.boxedCheckBox.Name = "cbPABoxed";
			this.boxedCheckBox.Size = new System.Drawing.Size(104, 20);
			this.boxedCheckBox.TabIndex = 15;
			this.boxedCheckBox.Text = "Boxed";
			this.boxedCheckBox.CheckedChanged += new System.EventHandler(this.OnView3DChanged);
			// 
			// chartTypeTab
			// 
			this.chartTypeTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.bindingEditor,
																					   this.showLabelsCheck,
																					   this.gridEditor,
																					   this.plotAreaTextBox,
																					   this.seriesInfoLabel,
																					   this.tableToggle,
																					   this.previewLabel,
																					   this.dataPrevButton,
																					   this.dataNextButton,
																					   this.showPreviewCheck,
																					   this.plotAreaListEditor,
																					   this.plotAreaEditor});
			this.chartTypeTab.Location = new System.Drawing.Point(4, 25);
			this.chartTypeTab.Name = "tpData";
			this.chartTypeTab.Size = new System.Drawing.Size(336, 271);
			this.chartTypeTab.TabIndex = 2;
			this.chartTypeTab.Text = "ChartData";
			// 
			// bindingEditor
			// 
			this.bindingEditor.Location = new System.Drawing.Point(128, 132);
			this.bindingEditor.Name = "bindingEditor1";
			this.bindingEditor.Size = new System.Drawing.Size(204, 132);
			this.bindingEditor.TabIndex = 11;
			// 
			// showLabelsCheck
			// 
			this.showLabelsCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.showLabelsCheck.Location = new System.Drawing.Point(4, 10);
			this.showLabelsCheck.Name = "cbStacked";
			this.showLabelsCheck.Size = new System.Drawing.Size(104, 20);
			this.showLabelsCheck.TabIndex = 0;
			this.showLabelsCheck.Text = "Stacked";
			this.showLabelsCheck.CheckedChanged += new System.EventHandler(this.OnStackedChanged);
			// 
			// gridEditor
			// 
			this.gridEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.gridEditor.Location = new System.Drawing.Point(236, 104);
			this.gridEditor.Name = "btnSerColor";
			this.gridEditor.Size = new System.Drawing.Size(96, 25);
			this.gridEditor.TabIndex = 10;
			this.gridEditor.Text = "Fill";
			this.gridEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.gridEditor.Click += new System.EventHandler(this.OnFillStyleChanged);
			// 
			// plotAreaTextBox
			// 
			this.plotAreaTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.plotAreaTextBox.Location = new System.Drawing.Point(128, 48);
			this.plotAreaTextBox.Name = "tbSerLabel";
			this.plotAreaTextBox.Size = new System.Drawing.Size(204, 20);
			this.plotAreaTextBox.TabIndex = 6;
			this.plotAreaTextBox.Text = "textBox1";
			this.plotAreaTextBox.TextChanged += new System.EventHandler(this.OnSeriesLabelChanged);
			// 
			// seriesInfoLabel
			// 
			this.seriesInfoLabel.Location = new System.Drawing.Point(128, 28);
			this.seriesInfoLabel.Name = "lblSerText";
			this.seriesInfoLabel.Size = new System.Drawing.Size(40, 20);
			this.seriesInfoLabel.TabIndex = 5;
			this.seriesInfoLabel.Text = "Label:";
			this.seriesInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tableToggle
			// 
			this.tableToggle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tableToggle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.tableToggle.SetImageList(this.imageList);
			this.tableToggle.IntegralHeight = false;
			this.tableToggle.ItemHeight = 32;
			this.tableToggle.Items.AddRange(new object[] {
															 "Series 0"});
			this.tableToggle.Location = new System.Drawing.Point(4, 48);
			this.tableToggle.Name = "lbDataSeries";
			this.tableToggle.Size = new System.Drawing.Size(112, 184);
			this.tableToggle.TabIndex = 2;
			this.tableToggle.SelectedIndexChanged += new System.EventHandler(this.OnSeriesSelected);
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList.ImageSize = new System.Drawing.Size(48, 24);
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// previewLabel
			// 
			this.previewLabel.Location = new System.Drawing.Point(4, 28);
			this.previewLabel.Name = "label1";
			this.previewLabel.Size = new System.Drawing.Size(80, 20);
			this.previewLabel.TabIndex = 1;
			this.previewLabel.Text = "Data Series:";
			this.previewLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dataPrevButton
			// 
			this.dataPrevButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.dataPrevButton.Location = new System.Drawing.Point(58, 242);
			this.dataPrevButton.Name = "btnRemoveSeries";
			this.dataPrevButton.Size = new System.Drawing.Size(58, 23);
			this.dataPrevButton.TabIndex = 4;
			this.dataPrevButton.Text = "Remove";
			this.dataPrevButton.Click += new System.EventHandler(this.OnRemoveSeries);
			// 
			// dataNextButton
			// 
			this.dataNextButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.dataNextButton.Location = new System.Drawing.Point(4, 242);
			this.dataNextButton.Name = "btnAddSeries";
			this.dataNextButton.Size = new System.Drawing.Size(48, 23);
			this.dataNextButton.TabIndex = 3;
			this.dataNextButton.Text = "Add";
			this.dataNextButton.Click += new System.EventHandler(this.OnAddSeries);
			// 
			// showPreviewCheck
			// 
			this.showPreviewCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.showPreviewCheck.Location = new System.Drawing.Point(128, 104);
			this.showPreviewCheck.Name = "cbLineSmoothed";
			this.showPreviewCheck.Size = new System.Drawing.Size(88, 20);
			this.showPreviewCheck.TabIndex = 9;
			this.showPreviewCheck.Text = "Smoothed";
			this.showPreviewCheck.CheckedChanged += new System.EventHandler(this.OnFitTypeChanged);
			// 
			// plotAreaListEditor
			// 
			this.plotAreaListEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.plotAreaListEditor.Location = new System.Drawing.Point(128, 76);
			this.plotAreaListEditor.Name = "btnLine";
			this.plotAreaListEditor.Size = new System.Drawing.Size(96, 23);
			this.plotAreaListEditor.TabIndex = 7;
			this.plotAreaListEditor.Text = "Line";
			this.plotAreaListEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.plotAreaListEditor.Click += new System.EventHandler(this.OnLineStyleChanged);
			// 
			// plotAreaEditor
			// 
			this.plotAreaEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.plotAreaEditor.Location = new System.Drawing.Point(236, 76);
			this.plotAreaEditor.Name = "btnSymbol";
			this.plotAreaEditor.Size = new System.Drawing.Size(96, 23);
			this.plotAreaEditor.TabIndex = 8;
			this.plotAreaEditor.Text = "No symbol";
			this.plotAreaEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.plotAreaEditor.Click += new System.EventHandler(this.OnSymbolStyleChanged);
			// 
			// dataTableTab
			// 
			this.dataTableTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.seriesCombo,
																					   this.seriesLabel,
																					   this.resetButton,
																					   this.rowCountLabel,
																					   this.rowCountUpDown,
																					   this.dataTableNameBox,
																					   this.seriesNameLabel,
																					   this.seriesValueLabel,
																					   this.bindingCombo});
			this.dataTableTab.Location = new System.Drawing.Point(4, 25);
			this.dataTableTab.Name = "tpAxisAnno";
			this.dataTableTab.Size = new System.Drawing.Size(336, 271);
			this.dataTableTab.TabIndex = 7;
			this.dataTableTab.Text = "Annotation";
			// 
			// seriesCombo
			// 
			this.seriesCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.seriesCombo.Location = new System.Drawing.Point(62, 16);
			this.seriesCombo.Name = "cboxAxMethod";
			this.seriesCombo.Size = new System.Drawing.Size(128, 21);
			this.seriesCombo.TabIndex = 1;
			this.seriesCombo.SelectedIndexChanged += new System.EventHandler(this.OnAnnotationMethodChanged);
			// 
			// seriesLabel
			// 
			this.seriesLabel.Location = new System.Drawing.Point(0, 16);
			this.seriesLabel.Name = "label12";
			this.seriesLabel.Size = new System.Drawing.Size(60, 20);
			this.seriesLabel.TabIndex = 0;
			this.seriesLabel.Text = "Method:";
			this.seriesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// resetButton
			// 
			this.resetButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.resetButton.Location = new System.Drawing.Point(192, 15);
			this.resetButton.Name = "btnAxLabels";
			this.resetButton.Size = new System.Drawing.Size(75, 22);
			this.resetButton.TabIndex = 2;
			this.resetButton.Text = "Labels...";
			this.resetButton.Click += new System.EventHandler(this.OnEditValueLabels);
			// 
			// rowCountLabel
			// 
			this.rowCountLabel.Location = new System.Drawing.Point(0, 80);
			this.rowCountLabel.Name = "label19";
			this.rowCountLabel.Size = new System.Drawing.Size(56, 20);
			this.rowCountLabel.TabIndex = 7;
			this.rowCountLabel.Text = "Rotation:";
			this.rowCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// rowCountUpDown
			// 
			this.rowCountUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.rowCountUpDown.Location = new System.Drawing.Point(62, 80);
			this.rowCountUpDown.Maximum = new System.Decimal(new int[] {
																		   360,
																		   0,
																		   0,
																		   0});
			this.rowCountUpDown.Minimum = new System.Decimal(new int[] {
																		   360,
																		   0,
																		   0,
																		   -2147483648});
			this.rowCountUpDown.Name = "udAxAnnoRot";
			this.rowCountUpDown.Size = new System.Drawing.Size(56, 20);
			this.rowCountUpDown.TabIndex = 8;
			this.rowCountUpDown.ValueChanged += new System.EventHandler(this.OnAxisEditEnd);
			// 
			// dataTableNameBox
			// 
			this.dataTableNameBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dataTableNameBox.Location = new System.Drawing.Point(270, 48);
			this.dataTableNameBox.Name = "tbAxFMT";
			this.dataTableNameBox.Size = new System.Drawing.Size(66, 20);
			this.dataTableNameBox.TabIndex = 6;
			this.dataTableNameBox.Text = "textBox1";
			this.dataTableNameBox.TextChanged += new System.EventHandler(this.OnAxisEditEnd);
			// 
			// seriesNameLabel
			// 
			this.seriesNameLabel.Location = new System.Drawing.Point(198, 48);
			this.seriesNameLabel.Name = "lblAxFmtStr";
			this.seriesNameLabel.Size = new System.Drawing.Size(80, 20);
			this.seriesNameLabel.TabIndex = 5;
			this.seriesNameLabel.Text = "Format string:";
			this.seriesNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// seriesValueLabel
			// 
			this.seriesValueLabel.Location = new System.Drawing.Point(0, 48);
			this.seriesValueLabel.Name = "lblAxFmt";
			this.seriesValueLabel.Size = new System.Drawing.Size(48, 20);
			this.seriesValueLabel.TabIndex = 3;
			this.seriesValueLabel.Text = "Format:";
			this.seriesValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// bindingCombo
			// 
			this.bindingCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.bindingCombo.Location = new System.Drawing.Point(62, 48);
			this.bindingCombo.Name = "cboxAxFmt";
			this.bindingCombo.Size = new System.Drawing.Size(128, 21);
			this.bindingCombo.TabIndex = 4;
			this.bindingCombo.SelectedIndexChanged += new System.EventHandler(this.OnAxisEditEnd);
			// 
			// dataTab
			// 
			this.dataTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.hiddenCheckA,
																				  this.hiddenCheckB,
																				  this.axisTypeLabel,
																				  this.axisTypeCombo});
			this.dataTab.Location = new System.Drawing.Point(4, 25);
			this.dataTab.Name = "tpDataBinding";
			this.dataTab.Size = new System.Drawing.Size(336, 271);
			this.dataTab.TabIndex = 3;
			this.dataTab.Text = "Binding";
			// 
			// hiddenCheckA
			// 
			this.hiddenCheckA.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.hiddenCheckA.Location = new System.Drawing.Point(80, 64);
			this.hiddenCheckA.Name = "cbDBSeriesLabels";
			this.hiddenCheckA.Size = new System.Drawing.Size(200, 20);
			this.hiddenCheckA.TabIndex = 3;
			this.hiddenCheckA.Text = "Use Y-field names for series labels";
			this.hiddenCheckA.CheckedChanged += new System.EventHandler(this.OnUseSeriesLabelsChanged);
			// 
			// hiddenCheckB
			// 
			this.hiddenCheckB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.hiddenCheckB.Location = new System.Drawing.Point(80, 48);
			this.hiddenCheckB.Name = "cbDBAxisTitles";
			this.hiddenCheckB.Size = new System.Drawing.Size(176, 20);
			this.hiddenCheckB.TabIndex = 2;
			this.hiddenCheckB.Text = "Use field names for axis titles";
			this.hiddenCheckB.CheckedChanged += new System.EventHandler(this.OnPlaceholderClick);
			// 
			// axisTypeLabel
			// 
			this.axisTypeLabel.Location = new System.Drawing.Point(4, 16);
			this.axisTypeLabel.Name = "label11";
			this.axisTypeLabel.Size = new System.Drawing.Size(72, 20);
			this.axisTypeLabel.TabIndex = 0;
			this.axisTypeLabel.Text = "Data source:";
			this.axisTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// axisTypeCombo
			// 
			this.axisTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.axisTypeCombo.DropDownWidth = 121;
			this.axisTypeCombo.Location = new System.Drawing.Point(80, 16);
			this.axisTypeCombo.Name = "cboxDataSource";
			this.axisTypeCombo.Size = new System.Drawing.Size(184, 21);
			this.axisTypeCombo.TabIndex = 1;
			this.axisTypeCombo.SelectedIndexChanged += new System.EventHandler(this.OnDataSourceChanged);
			// 
			// axisTab
			// 
			this.axisTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.footerPanel,
																				  this.legendPanel});
			this.axisTab.Location = new System.Drawing.Point(4, 25);
			this.axisTab.Name = "tpGridLines";
			this.axisTab.Size = new System.Drawing.Size(336, 271);
			this.axisTab.TabIndex = 5;
			this.axisTab.Text = "GridLines";
			// 
			// footerPanel
			// 
			this.footerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.footerPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.headerLabel,
																					  this.axisLabel,
																					  this.autoScaleCheck,
																					  this.logScaleCheck,
																					  this.axisOptions,
																					  this.axisListEditor});
			this.footerPanel.Location = new System.Drawing.Point(0, 16);
			this.footerPanel.Name = "panel13";
			this.footerPanel.Size = new System.Drawing.Size(336, 56);
			this.footerPanel.TabIndex = 0;
			// 
			// headerLabel
			// 
			this.headerLabel.Location = new System.Drawing.Point(16, 4);
			this.headerLabel.Name = "label24";
			this.headerLabel.Size = new System.Drawing.Size(80, 16);
			this.headerLabel.TabIndex = 0;
			this.headerLabel.Text = "Major grid";
			// 
			// axisLabel
			// 
			this.axisLabel.Location = new System.Drawing.Point(88, 24);
			this.axisLabel.Name = "label8";
			this.axisLabel.Size = new System.Drawing.Size(48, 20);
			this.axisLabel.TabIndex = 2;
			this.axisLabel.Text = "Spacing:";
			this.axisLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// autoScaleCheck
			// 
			this.autoScaleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.autoScaleCheck.Location = new System.Drawing.Point(192, 24);
			this.autoScaleCheck.Name = "cbAxXMajorGridSpacingAuto";
			this.autoScaleCheck.Size = new System.Drawing.Size(48, 20);
			this.autoScaleCheck.TabIndex = 4;
			this.autoScaleCheck.Text = "auto";
			this.autoScaleCheck.CheckedChanged += new System.EventHandler(this.OnGridValueChanged);
			// 
			// logScaleCheck
			// 
			this.logScaleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.logScaleCheck.Location = new System.Drawing.Point(8, 24);
			this.logScaleCheck.Name = "cbAxXMajorGridVisible";
			this.logScaleCheck.Size = new System.Drawing.Size(64, 20);
			this.logScaleCheck.TabIndex = 1;
			this.logScaleCheck.Text = "Visible";
			this.logScaleCheck.CheckedChanged += new System.EventHandler(this.OnGridEditEnd);
			// 
			// axisOptions
			// 
			this.axisOptions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.axisOptions.Location = new System.Drawing.Point(144, 24);
			this.axisOptions.Name = "tbAxXMajorGridSpacing";
			this.axisOptions.Size = new System.Drawing.Size(40, 20);
			this.axisOptions.TabIndex = 3;
			this.axisOptions.Text = "textBox1";
			this.axisOptions.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.axisOptions.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateAxisText);
			this.axisOptions.Validated += new System.EventHandler(this.OnGridValueChanged);
			// 
			// axisListEditor
			// 
			this.axisListEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.axisListEditor.Location = new System.Drawing.Point(240, 23);
			this.axisListEditor.Name = "btnAxXMajorLine";
			this.axisListEditor.Size = new System.Drawing.Size(88, 22);
			this.axisListEditor.TabIndex = 5;
			this.axisListEditor.Text = "Line";
			this.axisListEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.axisListEditor.Click += new System.EventHandler(this.OnGridEditEnd);
			// 
			// legendPanel
			// 
			this.legendPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.legendPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.footerLabel,
																					  this.minorGridCheck,
																					  this.axisSelector,
																					  this.axisTitleLabel,
																					  this.majorGridCheck,
																					  this.gridListEditor});
			this.legendPanel.Location = new System.Drawing.Point(0, 80);
			this.legendPanel.Name = "panel12";
			this.legendPanel.Size = new System.Drawing.Size(336, 56);
			this.legendPanel.TabIndex = 1;
			// 
			// footerLabel
			// 
			this.footerLabel.Location = new System.Drawing.Point(16, 4);
			this.footerLabel.Name = "label23";
			this.footerLabel.Size = new System.Drawing.Size(80, 16);
			this.footerLabel.TabIndex = 0;
			this.footerLabel.Text = "Minor grid";
			// 
			// minorGridCheck
			// 
			this.minorGridCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.minorGridCheck.Location = new System.Drawing.Point(192, 24);
			this.minorGridCheck.Name = "cbAxXMinorGridSpacingAuto";
			this.minorGridCheck.Size = new System.Drawing.Size(48, 20);
			this.minorGridCheck.TabIndex = 4;
			this.minorGridCheck.Text = "auto";
			this.minorGridCheck.CheckedChanged += new System.EventHandler(this.OnGridValueChanged);
			// 
			// axisSelector
			// 
			this.axisSelector.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.axisSelector.Location = new System.Drawing.Point(144, 24);
			this.axisSelector.Name = "tbAxXMinorGridSpacing";
			this.axisSelector.Size = new System.Drawing.Size(40, 20);
			this.axisSelector.TabIndex = 3;
			this.axisSelector.Text = "textBox1";
			this.axisSelector.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.axisSelector.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateAxisText);
			this.axisSelector.Validated += new System.EventHandler(this.OnGridValueChanged);
			// 
			// axisTitleLabel
			// 
			this.axisTitleLabel.Location = new System.Drawing.Point(88, 24);
			this.axisTitleLabel.Name = "label4";
			this.axisTitleLabel.Size = new System.Drawing.Size(48, 20);
			this.axisTitleLabel.TabIndex = 2;
			this.axisTitleLabel.Text = "Spacing:";
			this.axisTitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// majorGridCheck
			// 
			this.majorGridCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.majorGridCheck.Location = new System.Drawing.Point(8, 24);
			this.majorGridCheck.Name = "cbAxXMinorGridVisible";
			this.majorGridCheck.Size = new System.Drawing.Size(64, 20);
			this.majorGridCheck.TabIndex = 1;
			this.majorGridCheck.Text = "Visible";
			this.majorGridCheck.CheckedChanged += new System.EventHandler(this.OnGridEditEnd);
			// 
			// gridListEditor
			// 
			this.gridListEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.gridListEditor.Location = new System.Drawing.Point(240, 23);
			this.gridListEditor.Name = "btnAxXMinorLine";
			this.gridListEditor.Size = new System.Drawing.Size(88, 22);
			this.gridListEditor.TabIndex = 5;
			this.gridListEditor.Text = "Line";
			this.gridListEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.gridListEditor.Click += new System.EventHandler(this.OnGridEditEnd);
			// 
			// seriesStyleTab
			// 
			this.seriesStyleTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.colorPanel,
																						 this.gradientCheck,
																						 this.transparentCheck,
																						 this.styleOptionsPanel,
																						 this.seriesVisibleCheck,
																						 this.seriesNameCaption,
																						 this.seriesColorPicker,
																						 this.lineVisibleCheck,
																						 this.lineLabel,
																						 this.lineColorPicker,
																						 this.markerVisibleCheck,
																						 this.markerLabel,
																						 this.markerColorPicker,
																						 this.fillVisibleCheck,
																						 this.fillCaptionLabel,
																						 this.fillColorPicker,
																						 this.shadowVisibleCheck,
																						 this.shadowLabel,
																						 this.shadowColorPicker});
			this.seriesStyleTab.Location = new System.Drawing.Point(4, 25);
			this.seriesStyleTab.Name = "tpScale";
			this.seriesStyleTab.Size = new System.Drawing.Size(336, 271);
			this.seriesStyleTab.TabIndex = 12;
			this.seriesStyleTab.Text = "Scale";
			// 
			// colorPanel
			// 
			this.colorPanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.colorPanel.Location = new System.Drawing.Point(0, 160);
			this.colorPanel.Name = "panel18";
			this.colorPanel.Size = new System.Drawing.Size(352, 1);
			this.colorPanel.TabIndex = 15;
			// 
			// gradientCheck
			// 
			this.gradientCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.gradientCheck.Location = new System.Drawing.Point(8, 208);
			this.gradientCheck.Name = "cbAxReversed";
			this.gradientCheck.Size = new System.Drawing.Size(92, 20);
			this.gradientCheck.TabIndex = 17;
			this.gradientCheck.Text = "Reversed";
			this.gradientCheck.CheckedChanged += new System.EventHandler(this.OnAxisSettingsChanged);
			// 
			// transparentCheck
			// 
			this.transparentCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.transparentCheck.Location = new System.Drawing.Point(8, 176);
			this.transparentCheck.Name = "cbAxLog";
			this.transparentCheck.Size = new System.Drawing.Size(108, 24);
			this.transparentCheck.TabIndex = 16;
			this.transparentCheck.Text = "Logarithmic";
			this.transparentCheck.CheckedChanged += new System.EventHandler(this.OnAxisSettingsChanged);
			// 
			// styleOptionsPanel
			// 
			this.styleOptionsPanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.styleOptionsPanel.Location = new System.Drawing.Point(-8, 4);
			this.styleOptionsPanel.Name = "panel17";
			this.styleOptionsPanel.Size = new System.Drawing.Size(352, 1);
			this.styleOptionsPanel.TabIndex = 35;
			// 
			// seriesVisibleCheck
			// 
			this.seriesVisibleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.seriesVisibleCheck.Location = new System.Drawing.Point(158, 128);
			this.seriesVisibleCheck.Name = "cbAxOriginAuto";
			this.seriesVisibleCheck.Size = new System.Drawing.Size(48, 20);
			this.seriesVisibleCheck.TabIndex = 14;
			this.seriesVisibleCheck.Text = "auto";
			this.seriesVisibleCheck.CheckedChanged += new System.EventHandler(this.OnAxisSettingsChanged);
			// 
			// seriesNameCaption
			// 
			this.seriesNameCaption.Location = new System.Drawing.Point(8, 128);
			this.seriesNameCaption.Name = "label7";
			this.seriesNameCaption.Size = new System.Drawing.Size(64, 20);
			this.seriesNameCaption.TabIndex = 12;
			this.seriesNameCaption.Text = "Origin:";
			this.seriesNameCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// seriesColorPicker
			// 
			this.seriesColorPicker.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.seriesColorPicker.Location = new System.Drawing.Point(94, 128);
			this.seriesColorPicker.Name = "tbAxOrigin";
			this.seriesColorPicker.Size = new System.Drawing.Size(56, 20);
			this.seriesColorPicker.TabIndex = 13;
			this.seriesColorPicker.Text = "textBox1";
			this.seriesColorPicker.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.seriesColorPicker.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateAxisText);
			this.seriesColorPicker.Validated += new System.EventHandler(this.OnAxisValueChanged);
			// 
			// lineVisibleCheck
			// 
			this.lineVisibleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lineVisibleCheck.Location = new System.Drawing.Point(158, 96);
			this.lineVisibleCheck.Name = "cbAxMinorAuto";
			this.lineVisibleCheck.Size = new System.Drawing.Size(48, 20);
			this.lineVisibleCheck.TabIndex = 11;
			this.lineVisibleCheck.Text = "auto";
			this.lineVisibleCheck.CheckedChanged += new System.EventHandler(this.OnAxisSettingsChanged);
			// 
			// lineLabel
			// 
			this.lineLabel.Location = new System.Drawing.Point(8, 96);
			this.lineLabel.Name = "label6";
			this.lineLabel.Size = new System.Drawing.Size(84, 20);
			this.lineLabel.TabIndex = 9;
			this.lineLabel.Text = "Minor unit:";
			this.lineLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lineColorPicker
			// 
			this.lineColorPicker.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lineColorPicker.Location = new System.Drawing.Point(94, 96);
			this.lineColorPicker.Name = "tbAxMinor";
			this.lineColorPicker.Size = new System.Drawing.Size(56, 20);
			this.lineColorPicker.TabIndex = 10;
			this.lineColorPicker.Text = "textBox1";
			this.lineColorPicker.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.lineColorPicker.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateAxisText);
			this.lineColorPicker.Validated += new System.EventHandler(this.OnAxisValueChanged);
			// 
			// markerVisibleCheck
			// 
			this.markerVisibleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.markerVisibleCheck.Location = new System.Drawing.Point(158, 72);
			this.markerVisibleCheck.Name = "cbAxMajorAuto";
			this.markerVisibleCheck.Size = new System.Drawing.Size(48, 20);
			this.markerVisibleCheck.TabIndex = 8;
			this.markerVisibleCheck.Text = "auto";
			this.markerVisibleCheck.CheckedChanged += new System.EventHandler(this.OnAxisSettingsChanged);
			// 
			// markerLabel
			// 
			this.markerLabel.Location = new System.Drawing.Point(8, 72);
			this.markerLabel.Name = "label5";
			this.markerLabel.Size = new System.Drawing.Size(84, 20);
			this.markerLabel.TabIndex = 6;
			this.markerLabel.Text = "Major unit:";
			this.markerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// markerColorPicker
			// 
			this.markerColorPicker.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.markerColorPicker.Location = new System.Drawing.Point(94, 72);
			this.markerColorPicker.Name = "tbAxMajor";
			this.markerColorPicker.Size = new System.Drawing.Size(56, 20);
			this.markerColorPicker.TabIndex = 7;
			this.markerColorPicker.Text = "textBox1";
			this.markerColorPicker.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.markerColorPicker.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateAxisText);
			this.markerColorPicker.Validated += new System.EventHandler(this.OnAxisValueChanged);
			// 
			// fillVisibleCheck
			// 
			this.fillVisibleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.fillVisibleCheck.Location = new System.Drawing.Point(158, 40);
			this.fillVisibleCheck.Name = "cbAxMaxAuto";
			this.fillVisibleCheck.Size = new System.Drawing.Size(48, 20);
			this.fillVisibleCheck.TabIndex = 5;
			this.fillVisibleCheck.Text = "auto";
			this.fillVisibleCheck.CheckedChanged += new System.EventHandler(this.OnAxisSettingsChanged);
			// 
			// fillCaptionLabel
			// 
			this.fillCaptionLabel.Location = new System.Drawing.Point(8, 40);
			this.fillCaptionLabel.Name = "label3";
			this.fillCaptionLabel.Size = new System.Drawing.Size(56, 20);
			this.fillCaptionLabel.TabIndex = 3;
			this.fillCaptionLabel.Text = "Maximum:";
			this.fillCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// fillColorPicker
			// 
			this.fillColorPicker.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.fillColorPicker.Location = new System.Drawing.Point(94, 40);
			this.fillColorPicker.Name = "tbAxMax";
			this.fillColorPicker.Size = new System.Drawing.Size(56, 20);
			this.fillColorPicker.TabIndex = 4;
			this.fillColorPicker.Text = "textBox1";
			this.fillColorPicker.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.fillColorPicker.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateAxisText);
			this.fillColorPicker.Validated += new System.EventHandler(this.OnAxisValueChanged);
			// 
			// shadowVisibleCheck
			// 
			this.shadowVisibleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.shadowVisibleCheck.Location = new System.Drawing.Point(158, 16);
			this.shadowVisibleCheck.Name = "cbAxMinAuto";
			this.shadowVisibleCheck.Size = new System.Drawing.Size(48, 20);
			this.shadowVisibleCheck.TabIndex = 2;
			this.shadowVisibleCheck.Text = "auto";
			this.shadowVisibleCheck.CheckedChanged += new System.EventHandler(this.OnAxisSettingsChanged);
			// 
			// shadowLabel
			// 
			this.shadowLabel.Location = new System.Drawing.Point(8, 16);
			this.shadowLabel.Name = "label2";
			this.shadowLabel.Size = new System.Drawing.Size(56, 20);
			this.shadowLabel.TabIndex = 0;
			this.shadowLabel.Text = "Minimum:";
			this.shadowLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// shadowColorPicker
			// 
			this.shadowColorPicker.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.shadowColorPicker.Location = new System.Drawing.Point(94, 16);
			this.shadowColorPicker.Name = "tbAxMin";
			this.shadowColorPicker.Size = new System.Drawing.Size(56, 20);
			this.shadowColorPicker.TabIndex = 1;
			this.shadowColorPicker.Text = "textBox1";
			this.shadowColorPicker.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.shadowColorPicker.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateAxisText);
			this.shadowColorPicker.Validated += new System.EventHandler(this.OnAxisValueChanged);
			// 
			// appearanceTab2
			// 
			this.appearanceTab2.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.showLegendCheck,
																						 this.yAxisTitleBox,
																						 this.showYAxisTitleCheck,
																						 this.xAxisTitleBox,
																						 this.showXAxisTitleCheck,
																						 this.footnoteBox,
																						 this.showFootnoteCheck,
																						 this.subtitleBox,
																						 this.showSubtitleCheck,
																						 this.titleBox,
																						 this.showTitleCheck,
																						 this.appearancePanel});
			this.appearanceTab2.Location = new System.Drawing.Point(4, 25);
			this.appearanceTab2.Name = "tpWiz2";
			this.appearanceTab2.Size = new System.Drawing.Size(336, 271);
			this.appearanceTab2.TabIndex = 10;
			this.appearanceTab2.Text = "Chart elements";
			// 
			// showLegendCheck
			// 
			this.showLegendCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.showLegendCheck.Location = new System.Drawing.Point(8, 208);
			this.showLegendCheck.Name = "cbWizDB";
			this.showLegendCheck.Size = new System.Drawing.Size(112, 20);
			this.showLegendCheck.TabIndex = 10;
			this.showLegendCheck.Text = "Use data binding";
			// 
			// yAxisTitleBox
			// 
			this.yAxisTitleBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.yAxisTitleBox.Location = new System.Drawing.Point(96, 160);
			this.yAxisTitleBox.Name = "tbWizAxisY";
			this.yAxisTitleBox.TabIndex = 9;
			this.yAxisTitleBox.Text = "Axis Y";
			this.yAxisTitleBox.TextChanged += new System.EventHandler(this.OnTabSelected);
			// 
			// showYAxisTitleCheck
			// 
			this.showYAxisTitleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.showYAxisTitleCheck.Location = new System.Drawing.Point(8, 160);
			this.showYAxisTitleCheck.Name = "cbWizAxisY";
			this.showYAxisTitleCheck.Size = new System.Drawing.Size(72, 20);
			this.showYAxisTitleCheck.TabIndex = 8;
			this.showYAxisTitleCheck.Text = "Axis Y";
			this.showYAxisTitleCheck.CheckedChanged += new System.EventHandler(this.OnTabSelected);
			// 
			// xAxisTitleBox
			// 
			this.xAxisTitleBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.xAxisTitleBox.Location = new System.Drawing.Point(96, 125);
			this.xAxisTitleBox.Name = "tbWizAxisX";
			this.xAxisTitleBox.TabIndex = 7;
			this.xAxisTitleBox.Text = "Axis X";
			this.xAxisTitleBox.TextChanged += new System.EventHandler(this.OnTabSelected);
			// 
			// showXAxisTitleCheck
			// 
			this.showXAxisTitleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.showXAxisTitleCheck.Location = new System.Drawing.Point(8, 125);
			this.showXAxisTitleCheck.Name = "cbWizAxisX";
			this.showXAxisTitleCheck.Size = new System.Drawing.Size(72, 20);
			this.showXAxisTitleCheck.TabIndex = 6;
			this.showXAxisTitleCheck.Text = "Axis X";
			this.showXAxisTitleCheck.CheckedChanged += new System.EventHandler(this.OnTabSelected);
			// 
			// footnoteBox
			// 
			this.footnoteBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.footnoteBox.Location = new System.Drawing.Point(96, 80);
			this.footnoteBox.Name = "tbWizLegend";
			this.footnoteBox.TabIndex = 5;
			this.footnoteBox.Text = "Legend";
			this.footnoteBox.TextChanged += new System.EventHandler(this.OnTabSelected);
			// 
			// showFootnoteCheck
			// 
			this.showFootnoteCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.showFootnoteCheck.Location = new System.Drawing.Point(8, 80);
			this.showFootnoteCheck.Name = "cbWizLegend";
			this.showFootnoteCheck.Size = new System.Drawing.Size(72, 20);
			this.showFootnoteCheck.TabIndex = 4;
			this.showFootnoteCheck.Text = "Legend";
			this.showFootnoteCheck.CheckedChanged += new System.EventHandler(this.OnTabSelected);
			// 
			// subtitleBox
			// 
			this.subtitleBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.subtitleBox.Location = new System.Drawing.Point(96, 48);
			this.subtitleBox.Name = "tbWizFooter";
			this.subtitleBox.TabIndex = 3;
			this.subtitleBox.Text = "Footer";
			this.subtitleBox.TextChanged += new System.EventHandler(this.OnTabSelected);
			// 
			// showSubtitleCheck
			// 
			this.showSubtitleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.showSubtitleCheck.Location = new System.Drawing.Point(8, 48);
			this.showSubtitleCheck.Name = "cbWizFooter";
			this.showSubtitleCheck.Size = new System.Drawing.Size(72, 20);
			this.showSubtitleCheck.TabIndex = 2;
			this.showSubtitleCheck.Text = "Footer";
			this.showSubtitleCheck.CheckedChanged += new System.EventHandler(this.OnTabSelected);
			// 
			// titleBox
			// 
			this.titleBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.titleBox.Location = new System.Drawing.Point(96, 16);
			this.titleBox.Name = "tbWizHeader";
			this.titleBox.TabIndex = 1;
			this.titleBox.Text = "Header";
			this.titleBox.TextChanged += new System.EventHandler(this.OnTabSelected);
			// 
			// showTitleCheck
			// 
			this.showTitleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.showTitleCheck.Location = new System.Drawing.Point(8, 16);
			this.showTitleCheck.Name = "cbWizHeader";
			this.showTitleCheck.Size = new System.Drawing.Size(72, 20);
			this.showTitleCheck.TabIndex = 0;
			this.showTitleCheck.Text = "Header";
			this.showTitleCheck.CheckedChanged += new System.EventHandler(this.OnTabSelected);
			// 
			// appearancePanel
			// 
			this.appearancePanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.appearancePanel.Location = new System.Drawing.Point(0, 4);
			this.appearancePanel.Name = "panel15";
			this.appearancePanel.Size = new System.Drawing.Size(352, 4);
			this.appearancePanel.TabIndex = 14;
			// 
			// chartTab
			// 
			this.chartTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.fillLabel,
																				   this.secondaryStackedCheck,
																				   this.primaryStackedCheck,
																				   this.secondary3DCheck,
																				   this.chartTypeLabel,
																				   this.chartStyleCombo,
																				   this.borderPreview,
																				   this.fillCheck,
																				   this.textLabel,
																				   this.chartTypeCombo});
			this.chartTab.Location = new System.Drawing.Point(4, 25);
			this.chartTab.Name = "tpComplexType";
			this.chartTab.Size = new System.Drawing.Size(336, 271);
			this.chartTab.TabIndex = 11;
			this.chartTab.Text = "Complex Types";
			// 
			// fillLabel
			// 
			this.fillLabel.Location = new System.Drawing.Point(0, 80);
			this.fillLabel.Name = "label18";
			this.fillLabel.Size = new System.Drawing.Size(96, 23);
			this.fillLabel.TabIndex = 8;
			this.fillLabel.Text = "Sample chart:";
			this.fillLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// secondaryStackedCheck
			// 
			this.secondaryStackedCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.secondaryStackedCheck.Location = new System.Drawing.Point(224, 48);
			this.secondaryStackedCheck.Name = "cbG1Stacked";
			this.secondaryStackedCheck.Size = new System.Drawing.Size(64, 21);
			this.secondaryStackedCheck.TabIndex = 6;
			this.secondaryStackedCheck.Text = "Stacked";
			this.secondaryStackedCheck.CheckedChanged += new System.EventHandler(this.OnStackedOrDepthChanged);
			// 
			// primaryStackedCheck
			// 
			this.primaryStackedCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.primaryStackedCheck.Location = new System.Drawing.Point(224, 16);
			this.primaryStackedCheck.Name = "cbG0Stacked";
			this.primaryStackedCheck.Size = new System.Drawing.Size(64, 21);
			this.primaryStackedCheck.TabIndex = 2;
			this.primaryStackedCheck.Text = "Stacked";
			this.primaryStackedCheck.CheckedChanged += new System.EventHandler(this.OnStackedOrDepthChanged);
			// 
			// secondary3DCheck
			// 
			this.secondary3DCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.secondary3DCheck.Location = new System.Drawing.Point(296, 48);
			this.secondary3DCheck.Name = "cbG13D";
			this.secondary3DCheck.Size = new System.Drawing.Size(40, 21);
			this.secondary3DCheck.TabIndex = 7;
			this.secondary3DCheck.Text = "3D";
			this.secondary3DCheck.CheckedChanged += new System.EventHandler(this.OnStackedOrDepthChanged);
			// 
			// chartTypeLabel
			// 
			this.chartTypeLabel.Location = new System.Drawing.Point(0, 48);
			this.chartTypeLabel.Name = "label15";
			this.chartTypeLabel.Size = new System.Drawing.Size(96, 20);
			this.chartTypeLabel.TabIndex = 4;
			this.chartTypeLabel.Text = "Group1 on AxisY2";
			this.chartTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chartStyleCombo
			// 
			this.chartStyleCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.chartStyleCombo.Items.AddRange(new object[] {
																 "None",
																 "XYPlot",
																 "Pie",
																 "Bar",
																 "Area",
																 "Bubble",
																 "HiLo",
																 "HiLoOpenClose",
																 "Step",
																 "Candle"});
			this.chartStyleCombo.Location = new System.Drawing.Point(96, 48);
			this.chartStyleCombo.Name = "cboxChartType1";
			this.chartStyleCombo.Size = new System.Drawing.Size(104, 21);
			this.chartStyleCombo.TabIndex = 5;
			this.chartStyleCombo.SelectedIndexChanged += new System.EventHandler(this.OnSecondaryTypeChanged);
			// 
			// borderPreview
			// 
			this.borderPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.borderPreview.Location = new System.Drawing.Point(96, 80);
			this.borderPreview.Name = "pbComplexTypes";
			this.borderPreview.Size = new System.Drawing.Size(240, 190);
			this.borderPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.borderPreview.TabIndex = 3;
			this.borderPreview.TabStop = false;
			// 
			// fillCheck
			// 
			this.fillCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.fillCheck.Location = new System.Drawing.Point(296, 16);
			this.fillCheck.Name = "cbG03D";
			this.fillCheck.Size = new System.Drawing.Size(40, 21);
			this.fillCheck.TabIndex = 3;
			this.fillCheck.Text = "3D";
			this.fillCheck.CheckedChanged += new System.EventHandler(this.OnStackedOrDepthChanged);
			// 
			// textLabel
			// 
			this.textLabel.Location = new System.Drawing.Point(0, 16);
			this.textLabel.Name = "label14";
			this.textLabel.Size = new System.Drawing.Size(96, 20);
			this.textLabel.TabIndex = 0;
			this.textLabel.Text = "Group0 on AxisY";
			this.textLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chartTypeCombo
			// 
			this.chartTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.chartTypeCombo.Items.AddRange(new object[] {
																"XYPlot",
																"Pie",
																"Bar",
																"Area",
																"Bubble",
																"HiLo",
																"HiLoOpenClose",
																"Candle",
																"Gantt",
																"Step",
																"Polar",
																"Radar"});
			this.chartTypeCombo.Location = new System.Drawing.Point(96, 16);
			this.chartTypeCombo.Name = "cboxChartType0";
			this.chartTypeCombo.Size = new System.Drawing.Size(104, 21);
			this.chartTypeCombo.TabIndex = 1;
			this.chartTypeCombo.SelectedIndexChanged += new System.EventHandler(this.OnPrimaryTypeChanged);
			// 
			// bindingTab
			// 
			this.bindingTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.dataSourceLabel,
																					 this.dataSourceCombo,
																					 this.gridVisibleCheck,
																					 this.legendLabel,
																					 this.legendOptionEditor,
																					 this.legendEditor,
																					 this.titleEditor,
																					 this.titleLabel,
																					 this.titleVisibleCheck,
																					 this.titleTextBox,
																					 this.headerListEditor,
																					 this.bindingValueEditor});
			this.bindingTab.Location = new System.Drawing.Point(4, 25);
			this.bindingTab.Name = "tpStyle";
			this.bindingTab.Size = new System.Drawing.Size(336, 271);
			this.bindingTab.TabIndex = 6;
			this.bindingTab.Text = "Appearance";
			// 
			// dataSourceLabel
			// 
			this.dataSourceLabel.Location = new System.Drawing.Point(144, 182);
			this.dataSourceLabel.Name = "lblStyleOrientation";
			this.dataSourceLabel.Size = new System.Drawing.Size(64, 21);
			this.dataSourceLabel.TabIndex = 10;
			this.dataSourceLabel.Text = "Orientation:";
			this.dataSourceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dataSourceCombo
			// 
			this.dataSourceCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dataSourceCombo.Location = new System.Drawing.Point(208, 182);
			this.dataSourceCombo.Name = "cboxStyleOrientation";
			this.dataSourceCombo.Size = new System.Drawing.Size(124, 21);
			this.dataSourceCombo.TabIndex = 11;
			this.dataSourceCombo.SelectedIndexChanged += new System.EventHandler(this.OnStyleEditEnd);
			// 
			// gridVisibleCheck
			// 
			this.gridVisibleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.gridVisibleCheck.Location = new System.Drawing.Point(4, 230);
			this.gridVisibleCheck.Name = "cbAA";
			this.gridVisibleCheck.Size = new System.Drawing.Size(100, 24);
			this.gridVisibleCheck.TabIndex = 5;
			this.gridVisibleCheck.Text = "Antialiasing";
			this.gridVisibleCheck.CheckedChanged += new System.EventHandler(this.OnAntiAliasChanged);
			// 
			// legendLabel
			// 
			this.legendLabel.Location = new System.Drawing.Point(4, 160);
			this.legendLabel.Name = "label20";
			this.legendLabel.Size = new System.Drawing.Size(100, 20);
			this.legendLabel.TabIndex = 3;
			this.legendLabel.Text = "Font:";
			this.legendLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// legendOptionEditor
			// 
			this.legendOptionEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.legendOptionEditor.Location = new System.Drawing.Point(4, 182);
			this.legendOptionEditor.Name = "btnStyleFont";
			this.legendOptionEditor.Size = new System.Drawing.Size(120, 40);
			this.legendOptionEditor.TabIndex = 4;
			this.legendOptionEditor.Text = "button1";
			this.legendOptionEditor.set_SelectedFont(null);
			this.legendOptionEditor.Click += new System.EventHandler(this.OnStyleEditEnd);
			// 
			// legendEditor
			// 
			this.legendEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.legendEditor.Location = new System.Drawing.Point(4, 112);
			this.legendEditor.Name = "btnStyleBorder";
			this.legendEditor.Size = new System.Drawing.Size(120, 40);
			this.legendEditor.TabIndex = 2;
			this.legendEditor.Text = "Border";
			this.legendEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.legendEditor.Click += new System.EventHandler(this.OnStyleEditEnd);
			// 
			// titleEditor
			// 
			this.titleEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.titleEditor.Location = new System.Drawing.Point(208, 16);
			this.titleEditor.Name = "btnStyleCompass";
			this.titleEditor.Size = new System.Drawing.Size(124, 40);
			this.titleEditor.TabIndex = 7;
			this.titleEditor.Text = "East";
			this.titleEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.titleEditor.Click += new System.EventHandler(this.OnStyleEditEnd);
			// 
			// titleLabel
			// 
			this.titleLabel.Location = new System.Drawing.Point(144, 64);
			this.titleLabel.Name = "lblStyleText";
			this.titleLabel.Size = new System.Drawing.Size(56, 20);
			this.titleLabel.TabIndex = 8;
			this.titleLabel.Text = "Text:";
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// titleVisibleCheck
			// 
			this.titleVisibleCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.titleVisibleCheck.Location = new System.Drawing.Point(144, 16);
			this.titleVisibleCheck.Name = "cbStyleVisible";
			this.titleVisibleCheck.Size = new System.Drawing.Size(64, 20);
			this.titleVisibleCheck.TabIndex = 6;
			this.titleVisibleCheck.Text = "Visible";
			this.titleVisibleCheck.CheckedChanged += new System.EventHandler(this.OnStyleEditEnd);
			// 
			// titleTextBox
			// 
			this.titleTextBox.AcceptsReturn = true;
			this.titleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.titleTextBox.Location = new System.Drawing.Point(208, 64);
			this.titleTextBox.Multiline = true;
			this.titleTextBox.Name = "tbStyleText";
			this.titleTextBox.Size = new System.Drawing.Size(124, 88);
			this.titleTextBox.TabIndex = 9;
			this.titleTextBox.Text = "textBox1";
			this.titleTextBox.WordWrap = false;
			this.titleTextBox.TextChanged += new System.EventHandler(this.OnStyleEditEnd);
			// 
			// headerListEditor
			// 
			this.headerListEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.headerListEditor.Location = new System.Drawing.Point(4, 64);
			this.headerListEditor.Name = "btnStyleFill";
			this.headerListEditor.Size = new System.Drawing.Size(120, 40);
			this.headerListEditor.TabIndex = 1;
			this.headerListEditor.Text = "Fill";
			this.headerListEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.headerListEditor.Click += new System.EventHandler(this.OnStyleEditEnd);
			// 
			// bindingValueEditor
			// 
			this.bindingValueEditor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bindingValueEditor.Location = new System.Drawing.Point(4, 16);
			this.bindingValueEditor.Name = "btnStyleFC";
			this.bindingValueEditor.Size = new System.Drawing.Size(120, 40);
			this.bindingValueEditor.TabIndex = 0;
			this.bindingValueEditor.Text = "ForeColor";
			this.bindingValueEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.bindingValueEditor.Click += new System.EventHandler(this.OnStyleEditEnd);
			// 
			// chartDataTab
			// 
			this.chartDataTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.dataEditor});
			this.chartDataTab.Location = new System.Drawing.Point(4, 25);
			this.chartDataTab.Name = "tpDataTable";
			this.chartDataTab.Size = new System.Drawing.Size(336, 271);
			this.chartDataTab.TabIndex = 9;
			this.chartDataTab.Text = "DataTable";
			// 
			// dataEditor
			// 
			this.dataEditor.Location = new System.Drawing.Point(4, 16);
			this.dataEditor.Name = "chartDataEditor1";
			this.dataEditor.Size = new System.Drawing.Size(328, 254);
			this.dataEditor.TabIndex = 6;
			// 
			// seriesTab
			// 
			this.seriesTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.chartTypePanel});
			this.seriesTab.Location = new System.Drawing.Point(4, 25);
			this.seriesTab.Name = "tpPreview";
			this.seriesTab.Size = new System.Drawing.Size(336, 271);
			this.seriesTab.TabIndex = 1;
			this.seriesTab.Text = "Preview";
			// 
			// chartTypePanel
			// 
			this.chartTypePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.previewBox});
			this.chartTypePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chartTypePanel.Name = "pnlPreview";
			this.chartTypePanel.Size = new System.Drawing.Size(336, 271);
			this.chartTypePanel.TabIndex = 0;
			// 
			// previewBox
			// 
			this.previewBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.previewBox.Name = "pbPreview";
			this.previewBox.Size = new System.Drawing.Size(336, 271);
			this.previewBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.previewBox.TabIndex = 0;
			this.previewBox.TabStop = false;
			// 
			// generalPanel
			// 
			this.generalPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
																			   | System.Windows.Forms.AnchorStyles.Right)));
			this.generalPanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.generalPanel.Location = new System.Drawing.Point(8, 312);
			this.generalPanel.Name = "panel1";
			this.generalPanel.Size = new System.Drawing.Size(492, 1);
			this.generalPanel.TabIndex = 2;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.okButton.Location = new System.Drawing.Point(344, 328);
			this.okButton.Name = "btnOK";
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OnOkClicked);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cancelButton.Location = new System.Drawing.Point(424, 328);
			this.cancelButton.Name = "btnCancel";
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.OnCancelClicked);
			// 
			// barImages
			// 
			this.barImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.barImages.ImageSize = new System.Drawing.Size(64, 64);
			this.barImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilXY.ImageStream")));
			this.barImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lineImages
			// 
			this.lineImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.lineImages.ImageSize = new System.Drawing.Size(64, 64);
			this.lineImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilBar.ImageStream")));
			this.lineImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lineImageList
			// 
			this.lineImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.lineImageList.ImageSize = new System.Drawing.Size(64, 64);
			this.lineImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilArea.ImageStream")));
			this.lineImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// bubbleImages
			// 
			this.bubbleImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.bubbleImages.ImageSize = new System.Drawing.Size(64, 64);
			this.bubbleImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPie.ImageStream")));
			this.bubbleImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// areaImageList
			// 
			this.areaImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.areaImageList.ImageSize = new System.Drawing.Size(64, 64);
			this.areaImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilStock.ImageStream")));
			this.areaImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// barImageList
			// 
			this.barImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.barImageList.ImageSize = new System.Drawing.Size(64, 64);
			this.barImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPolar.ImageStream")));
			this.barImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// dataPreviewBox
			// 
			this.dataPreviewBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.dataPreviewBox.Location = new System.Drawing.Point(8, 320);
			this.dataPreviewBox.Name = "pictureBox1";
			this.dataPreviewBox.Size = new System.Drawing.Size(56, 32);
			this.dataPreviewBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.dataPreviewBox.TabIndex = 5;
			this.dataPreviewBox.TabStop = false;
			// 
			// browseButton
			// 
			this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.browseButton.Location = new System.Drawing.Point(160, 328);
			this.browseButton.Name = "btnBack";
			this.browseButton.TabIndex = 2;
			this.browseButton.Text = "< Back";
			this.browseButton.Visible = false;
			this.browseButton.Click += new System.EventHandler(this.OnPrevClick);
			// 
			// refreshButton
			// 
			this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.refreshButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.refreshButton.Location = new System.Drawing.Point(240, 328);
			this.refreshButton.Name = "btnNext";
			this.refreshButton.TabIndex = 3;
			this.refreshButton.Text = "Next >";
			this.refreshButton.Visible = false;
			this.refreshButton.Click += new System.EventHandler(this.OnNextClick);
			// 
			// headerPanel
			// 
			this.headerPanel.Location = new System.Drawing.Point(18, 192);
			this.headerPanel.set_TextBounds(new System.Drawing.Rectangle(18, 192, 140, 106));
			this.headerPanel.set_ScrollButtonBounds(new System.Drawing.Rectangle(18, 278, 140, 19));
			this.headerPanel.set_LabelText("Show small chart");
			this.headerPanel.Name = "pbSmallPreview";
			this.headerPanel.set_CustomPaint(true);
			this.headerPanel.Size = new System.Drawing.Size(140, 106);
			this.headerPanel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.headerPanel.TabIndex = 8;
			this.headerPanel.TabStop = false;
			this.headerPanel.add_ArrowClicked(new System.EventHandler(this.OnTreeResize));
			// 
			// errorProvider
			// 
			this.errorProvider.DataMember = null;
			// 
			// opacityCheck
			// 
			this.opacityCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.opacityCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.opacityCheck.Location = new System.Drawing.Point(400, 8);
			this.opacityCheck.Name = "cbHideText";
			this.opacityCheck.Size = new System.Drawing.Size(96, 20);
			this.opacityCheck.TabIndex = 6;
			this.opacityCheck.Text = "Hide text";
			this.opacityCheck.Visible = false;
			this.opacityCheck.CheckedChanged += new System.EventHandler(this.OnChartChanged2);
			// 
			// ChartWizard2Form
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(506, 359);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.opacityCheck,
																		  this.refreshButton,
																		  this.browseButton,
																		  this.cancelButton,
																		  this.okButton,
																		  this.generalPanel,
																		  this.pageTabs,
																		  this.dataPreviewBox,
																		  this.treeContainer});
			this.DockPadding.Bottom = 52;
			this.DockPadding.Top = 8;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChartWizard2Form";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Chart Properties";
			this.Load += new System.EventHandler(this.InitializeTree);
			this.SystemColorsChanged += new System.EventHandler(this.OnRefreshRequested);
			this.pageTabs.ResumeLayout(false);
			this.generalTab.ResumeLayout(false);
			this.galleryTab.ResumeLayout(false);
			this.appearanceTab.ResumeLayout(false);
			this.bindingPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.depthUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.heightUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.elevationUpDown)).EndInit();
			this.chartTypeTab.ResumeLayout(false);
			this.dataTableTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.rowCountUpDown)).EndInit();
			this.dataTab.ResumeLayout(false);
			this.axisTab.ResumeLayout(false);
			this.footerPanel.ResumeLayout(false);
			this.legendPanel.ResumeLayout(false);
			this.seriesStyleTab.ResumeLayout(false);
			this.appearanceTab2.ResumeLayout(false);
			this.chartTab.ResumeLayout(false);
			this.bindingTab.ResumeLayout(false);
			this.chartDataTab.ResumeLayout(false);
			this.seriesTab.ResumeLayout(false);
			this.chartTypePanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
