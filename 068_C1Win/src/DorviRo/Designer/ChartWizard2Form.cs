/*
 * Holds the state of a chart property wizard and builds it in the constructor. The constructor
 * collects the data source choices into dataSourceItems and runs InitializeComponent. It then
 * creates a separate preview chart that is loaded from a string saved from the caller's chart.
 * Last, it localizes and tags the tree nodes and tab pages and adjusts the layout in compact mode.
 * TreeNodes sets which pages apply, HideTree forwards to treeContainer, and Dispose releases the
 * images and the preview chart. Controls may only be touched after InitializeComponent has run
 * inside the constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Drawing.Design;

using C1.Util.Localization;
using C1.Win.DorviRo;

namespace C1.Win.DorviRo.Designer
{
	internal partial class ChartWizard2Form : System.Windows.Forms.Form
	{
		internal const int DefaultPanelHeight = 134;

		/// <summary>
		/// Set to true when the caller passes data source items or the chart has a web chart; the
		/// constructor later copies it to the preview chart's ShowDefaultTranslucent.
		/// </summary>
		private bool hasExternalData=false;

		/// <summary>
		/// Preview chart created by this form and disposed in Dispose; dataChart is the chart
		/// passed in, which is read from but never disposed here.
		/// </summary>
		private DorviRo chart;
		private DorviRo dataChart;
		/// <summary>
		/// Both images are disposed and set to null in Dispose when not null.
		/// </summary>
		private System.Drawing.Image originalImage;
		private System.Drawing.Image previewImage;
		private Axis	selectedAxis;
		/// <summary>
		/// Replaced by the localized "None" string in the constructor.
		/// </summary>
		private string  noneLabel="None";
		private Style selectedStyle = null;

		// nodes
		private System.Windows.Forms.TreeNode axisXNode;
		private System.Windows.Forms.TreeNode axisYNode;
		private System.Windows.Forms.TreeNode axisY2Node;
		private System.Windows.Forms.TreeNode axisNode;
		private System.Windows.Forms.TreeNode appearanceNode;
		/// <summary>
		/// Starts as one null entry, so index 0 is always null unless the caller supplies its own
		/// items. The constructor treats a length of 1 as "nothing found yet".
		/// </summary>
		private object[] dataSourceItems = {null};
		/// <summary>
		/// Copy of the constructor's designer argument. When true, tree node texts and tags are not
		/// set and the tree panel is shifted for the narrower layout.
		/// </summary>
		private bool compactLayout = false;
		private ChartGroup chartGroup = null;
		private bool isDataLinked = false;
		/// <summary>
		/// Chart settings saved from the caller's chart at construction and loaded into the preview
		/// chart.
		/// </summary>
		private string savedChartXml = null;
		private IChartDesigner designerInstance = null;

		/// <summary>
		/// Defaults to All; narrowed through the TreeNodes setter.
		/// </summary>
		private PropertyPageFlags pageFlags = PropertyPageFlags.All;
		private System.Windows.Forms.TreeView pageTree;
		private System.Windows.Forms.TabControl pageTabs;
		private System.Windows.Forms.TabPage generalTab;
		private System.Windows.Forms.TabPage seriesTab;
		private System.Windows.Forms.Panel generalPanel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.TabPage chartTypeTab;
		private System.Windows.Forms.Panel chartTypePanel;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox previewBox;
		private System.Windows.Forms.Label previewLabel;
		private System.Windows.Forms.CheckBox showPreviewCheck;
		private System.Windows.Forms.TabPage dataTab;
		private System.Windows.Forms.Button dataPrevButton;
		private System.Windows.Forms.Button dataNextButton;
		private System.Windows.Forms.TabPage galleryTab;
		private System.Windows.Forms.CheckBox galleryCheck;
		private SeriesEditor galleryEditor;
		private ImageListBox categoryList;
		private System.Windows.Forms.TabPage axisTab;
		private System.Windows.Forms.Label axisLabel;
		private OptionSelector axisOptions;
		private System.Windows.Forms.CheckBox autoScaleCheck;
		private System.Windows.Forms.CheckBox logScaleCheck;
		private ListEditor axisListEditor;
		private ValueEditor axisValueEditor;
		private System.Windows.Forms.Label axisTitleLabel;
		private ListEditor gridListEditor;
		private System.Windows.Forms.CheckBox majorGridCheck;
		private System.Windows.Forms.CheckBox minorGridCheck;
		private OptionSelector axisSelector;
		private System.Windows.Forms.ComboBox axisTypeCombo;
		private System.Windows.Forms.Label axisTypeLabel;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ComboBox bindingCombo;
		private System.Windows.Forms.Label bindingLabel;
		private System.Windows.Forms.TextBox bindingTextBox;
		private System.Windows.Forms.Label bindingCaptionLabel;
		private System.Windows.Forms.TabPage bindingTab;
		private ValueEditor bindingValueEditor;
		private System.Windows.Forms.TabPage dataTableTab;
		private System.Windows.Forms.TextBox dataTableNameBox;
		private System.Windows.Forms.NumericUpDown rowCountUpDown;
		private System.Windows.Forms.Label rowCountLabel;
		private System.Windows.Forms.CheckBox headerRowCheck;
		private System.Windows.Forms.ImageList categoryImages;
		private System.Windows.Forms.ImageList columnImages;
		private ImageListBox tableToggle;
		private System.Windows.Forms.TextBox titleTextBox;
		private System.Windows.Forms.CheckBox titleVisibleCheck;
		private SeriesEditor titleEditor;
		private System.Windows.Forms.Label titleLabel;
		private AxisEditor headerListEditor;
		private BorderPickerEditor legendEditor;
		private System.Windows.Forms.TabPage appearanceTab;
		private System.Windows.Forms.CheckBox boxedCheckBox;
		private LabelEditor legendOptionEditor;
		private System.Windows.Forms.Label legendLabel;
		private System.Windows.Forms.Panel legendPanel;
		private System.Windows.Forms.Label footerLabel;
		private System.Windows.Forms.Panel footerPanel;
		private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.ImageList barImages;
		private ImageListBox chartTypeList;
		private System.Windows.Forms.ImageList lineImages;
		private System.Windows.Forms.ImageList lineImageList;
		private System.Windows.Forms.ImageList bubbleImages;
		private System.Windows.Forms.ImageList areaImageList;
		private System.Windows.Forms.ImageList barImageList;
		private AxisEditor chartAreaListEditor;
		private PlotAreaEditor plotAreaEditor;
		private ListEditor plotAreaListEditor;
		private System.Windows.Forms.TextBox plotAreaTextBox;
		private AxisEditor gridEditor;
		private System.Windows.Forms.CheckBox gridVisibleCheck;
		private System.Windows.Forms.Button resetButton;
		private System.Windows.Forms.Label seriesLabel;
		private System.Windows.Forms.ComboBox seriesCombo;
		private System.Windows.Forms.Label seriesNameLabel;
		private System.Windows.Forms.Label seriesValueLabel;
		private System.Windows.Forms.TabPage chartDataTab;
		private ChartDataEditor	dataEditor;
		private System.Windows.Forms.PictureBox dataPreviewBox;
		private System.Windows.Forms.ComboBox dataSourceCombo;
		private System.Windows.Forms.Label dataSourceLabel;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Button refreshButton;
		private HeaderPanel headerPanel;
		private System.Windows.Forms.TabPage appearanceTab2;
		private System.Windows.Forms.Panel appearancePanel;
		private System.Windows.Forms.CheckBox showTitleCheck;
		private System.Windows.Forms.TextBox titleBox;
		private System.Windows.Forms.TextBox subtitleBox;
		private System.Windows.Forms.CheckBox showSubtitleCheck;
		private System.Windows.Forms.TextBox footnoteBox;
		private System.Windows.Forms.CheckBox showFootnoteCheck;
		private System.Windows.Forms.TextBox xAxisTitleBox;
		private System.Windows.Forms.CheckBox showXAxisTitleCheck;
		private System.Windows.Forms.TextBox yAxisTitleBox;
		private System.Windows.Forms.CheckBox showYAxisTitleCheck;
		private System.Windows.Forms.CheckBox showLegendCheck;
		private System.Windows.Forms.CheckBox showLabelsCheck;
		private System.Windows.Forms.Label textLabel;
		private System.Windows.Forms.TabPage chartTab;
		private System.Windows.Forms.ComboBox chartTypeCombo;
		private System.Windows.Forms.PictureBox borderPreview;
		private System.Windows.Forms.Label chartTypeLabel;
		private System.Windows.Forms.ComboBox chartStyleCombo;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.CheckBox secondaryStackedCheck;
		private System.Windows.Forms.CheckBox primaryStackedCheck;
		private System.Windows.Forms.CheckBox secondary3DCheck;
		private System.Windows.Forms.CheckBox fillCheck;
		private System.Windows.Forms.Label fillLabel;
		private System.Windows.Forms.Label seriesInfoLabel;
		private System.Windows.Forms.TabPage seriesStyleTab;
		private System.Windows.Forms.CheckBox seriesVisibleCheck;
		private System.Windows.Forms.Label seriesNameCaption;
		private OptionSelector seriesColorPicker;
		private System.Windows.Forms.CheckBox lineVisibleCheck;
		private System.Windows.Forms.Label lineLabel;
		private OptionSelector lineColorPicker;
		private System.Windows.Forms.CheckBox markerVisibleCheck;
		private System.Windows.Forms.Label markerLabel;
		private OptionSelector markerColorPicker;
		private System.Windows.Forms.CheckBox fillVisibleCheck;
		private System.Windows.Forms.Label fillCaptionLabel;
		private OptionSelector fillColorPicker;
		private System.Windows.Forms.CheckBox shadowVisibleCheck;
		private System.Windows.Forms.Label shadowLabel;
		private OptionSelector shadowColorPicker;
		private System.Windows.Forms.Panel styleOptionsPanel;
		private System.Windows.Forms.CheckBox gradientCheck;
		private System.Windows.Forms.CheckBox transparentCheck;
		private System.Windows.Forms.Panel colorPanel;
		private LabelEditor colorEditor;
		private System.Windows.Forms.ImageList colorImageList;
		private System.Windows.Forms.CheckBox hiddenCheckA;
		private System.Windows.Forms.CheckBox hiddenCheckB;
		private System.Windows.Forms.CheckBox opacityCheck;
		private System.Windows.Forms.NumericUpDown depthUpDown;
		private System.Windows.Forms.Label opacityLabel;
		private System.Windows.Forms.Label widthLabel;
		private System.Windows.Forms.NumericUpDown elevationUpDown;
		private System.Windows.Forms.Label heightLabel;
		private System.Windows.Forms.NumericUpDown heightUpDown;
		private System.Windows.Forms.PictureBox sampleBox;
		private System.Windows.Forms.Label sampleLabel;
		private System.Windows.Forms.Panel bindingPanel;
		private System.Windows.Forms.Button bindingButton;
		private BindingEditor bindingEditor;
		private System.Windows.Forms.Label bindingHintLabel;
		private System.Windows.Forms.ImageList financialImages;
		private System.Windows.Forms.ImageList areaImages;
		private System.Windows.Forms.ImageList gridImageList;
		private System.Windows.Forms.ImageList stockImages;
		private System.Windows.Forms.ImageList candleImages;
		private System.Windows.Forms.ImageList funnelImages;
		private System.Windows.Forms.ImageList axisImageList;
		private TreeContainer treeContainer;

		/// <summary>
		/// -1 until SeriesIndex is assigned.
		/// </summary>
		private int seriesIndexValue = -1;
		private int previousSeriesIndex = 0;
		
		private bool isFirstLoad = true;
		private bool isUpdating = false;
		private bool isNodeSelecting = false;
		private bool isDirty = false;
		private bool isValidating = false;
		private bool isLoadingData = false;
		private bool isClosing = false;

		private System.ComponentModel.PropertyDescriptor selectedProperty=null;
		private bool suppressEvents = false;
		private bool isPreviewEnabled = false;

		/// <summary>
		/// Keeps the raw value last given to TreeNodes, before the setter widens pageFlags; the
		/// constructor starts it at All.
		/// </summary>
		private PropertyPageFlags activeNodeFlags;

		internal IChartDesigner Designer
		{
			get
			{
				return designerInstance;
			}
			set
			{
				designerInstance = value;
			}
		}
		/// <summary>
		/// True when any bit of pageFlag is also set in pageFlags. For example, with pageFlags =
		/// GallerySimple | Preview, HasPageFlag(Preview) gives a non-zero AND and returns true.
		/// </summary>
		private bool HasPageFlag(PropertyPageFlags pageFlag)
		{
			return ((pageFlags & pageFlag) > 0);
		}

		public PropertyPageFlags TreeNodes
		{
			get
			{
				return this.pageFlags;
			}
			// Stores the value in both fields, then widens only pageFlags. Preview on its own
			// becomes GallerySimple | Preview, and zero becomes GallerySimple, so this setter
			// never leaves pageFlags at zero. activeNodeFlags keeps the unadjusted value.
			set
			{
				this.pageFlags = value;
				this.activeNodeFlags = value;

				if (pageFlags == PropertyPageFlags.Preview)
				{					
					pageFlags = PropertyPageFlags.GallerySimple | PropertyPageFlags.Preview;
				}
				else if (pageFlags == 0)
				{					
					pageFlags = PropertyPageFlags.GallerySimple;
				}
			}
		}

		/// <summary>
		/// Reads and writes the collapsed state of treeContainer, so it works only after
		/// InitializeComponent has created that control.
		/// </summary>
		public bool HideTree 
		{
			get
			{
				return this.treeContainer.GetCollapsed();
			}
			set
			{
				this.treeContainer.SetCollapsed(value);
			}
		}

		public int SeriesIndex
		{
			get
			{
				return seriesIndexValue;
			}
			set
			{
				seriesIndexValue = value;
			}
		}

		/// <summary>
		/// Same as the four-argument constructor with a null service provider.
		/// </summary>
		internal ChartWizard2Form(DorviRo desginChart, object[] items, bool designer) : 
			this(desginChart, items, designer, null)
		{
		}

		/// <summary>
		/// Builds the data source list, creates and loads the preview chart, picks the button
		/// layout, then localizes and tags the tree and tabs. The cursor is set to the wait cursor
		/// at the start.
		/// </summary>
		internal ChartWizard2Form(DorviRo desginChart, object[] items, bool designer, object serviceProvider)
		{
			activeNodeFlags = PropertyPageFlags.All;

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			dataChart = desginChart;
			// Caller-supplied items are used as they are, with no null entry inserted in front.
			if (items != null && items.Length > 0)
			{
				this.hasExternalData = true;
				dataSourceItems = items;
			} 
			else
			{
				// in web mode
				if (desginChart.m_webChart != null)
				{
					// Web mode: asks PDWebDataSource.Converter for its standard values through a
					// descriptor context for the web chart. If any come back, the list becomes
					// null followed by each source. For example, two sources give a three-element
					// array with null at index 0.
					hasExternalData = true;
					try
					{
						TypeConverter.StandardValuesCollection sources = PDWebDataSource.Converter.GetStandardValues(new DesignerTypeDescriptorContext((IComponent)desginChart.m_webChart));
						if(sources!=null && sources.Count>0) 
						{
							dataSourceItems = new object[sources.Count + 1];
							dataSourceItems[0] = null;
							for( int i=0; i<sources.Count ;i++) 
							{
								dataSourceItems[i+1] = sources[i]; 
							}
						}
					} 
					catch 
					{
						// Any exception from the converter falls back to the WebDataSource value.
						// The list becomes {null, src} only when that value is not null; otherwise
						// the list stays as it was.
						object src = WebDataSource;
						if(src != null)
							dataSourceItems = new object[]{null, src};
					}
				}
				// Also runs after the web branch. If nothing was added (the length is still 1),
				// the chart's own DataSource becomes the only choice after null.
				if (desginChart.DataSource != null && dataSourceItems.Length == 1)
					dataSourceItems = new object[]{ null, desginChart.DataSource };
			}

			compactLayout = designer;

			// Creates all controls. Every statement below that uses a control depends on this call
			// coming first.
			this.InitializeComponent();

			// The preview chart is distinct from dataChart. It is sized to previewBox's client
			// area and given its settings by saving the design chart to a string and loading that
			// string, so it holds its own copy of those settings.
			chart = new DorviRo();
			chart.IsDesignMode = dataChart.IsDesign;
			chart.Size = previewBox.ClientSize;
			chart.DataSource = DataSource;
			savedChartXml = desginChart.SaveChartToString();
			chart.LoadChartFromString(savedChartXml);
			chart.UseAntiAlias = desginChart.UseAntiAlias;
			// Copies the image collection from the design chart so the preview can draw the same
			// images.
			ChartDesignerUtilities.SetChartImages(chart, ChartDesignerUtilities.GetChartImages(dataChart));
			
			// In designer mode the form goes straight to the finish page; otherwise the wizard
			// buttons are laid out.
			if (designer)
			{
				ShowFinishPage();			
			}
			else
			{
				LayoutButtons();			
			}

			// Applies localization to the form and its components first; the header panel text and
			// noneLabel are then set from the localized strings.
			C1.Util.Localization.LocalizationManager.ApplyLocalization(this, components);
			// localize labels, check boxes.
			this.headerPanel.set_LabelText(C1.Util.Localization.LocalizationManager.GetString("Show small chart"));
			noneLabel = C1.Util.Localization.LocalizationManager.GetString("None");

			// localize first tab item tree
			if (!compactLayout)
			{
				// Texts are set by fixed index, so the tree from InitializeComponent must have
				// these seven roots in this order, with the child nodes indexed here. Reordering
				// the nodes requires updating this block and the Tag block below. Axis captions
				// are the localized "Axis" plus a literal X, Y or Y2.
				pageTree.Nodes[0].Text = C1.Util.Localization.LocalizationManager.GetString("Gallery");
				pageTree.Nodes[1].Text = C1.Util.Localization.LocalizationManager.GetString("Data");
				pageTree.Nodes[1].Nodes[0].Text = C1.Util.Localization.LocalizationManager.GetString("Binding");
				pageTree.Nodes[1].Nodes[1].Text = C1.Util.Localization.LocalizationManager.GetString("DataTable");
				pageTree.Nodes[2].Text = C1.Util.Localization.LocalizationManager.GetString("Data [Group1]");
				pageTree.Nodes[2].Nodes[0].Text = C1.Util.Localization.LocalizationManager.GetString("Binding");
				pageTree.Nodes[2].Nodes[1].Text = C1.Util.Localization.LocalizationManager.GetString("DataTable");
				pageTree.Nodes[3].Text = C1.Util.Localization.LocalizationManager.GetString("Axis") + "X";
				pageTree.Nodes[3].Nodes[0].Text = C1.Util.Localization.LocalizationManager.GetString("Gridlines");
				pageTree.Nodes[4].Text = C1.Util.Localization.LocalizationManager.GetString("Axis") + "Y";
				pageTree.Nodes[4].Nodes[0].Text = C1.Util.Localization.LocalizationManager.GetString("Gridlines");
				pageTree.Nodes[5].Text = C1.Util.Localization.LocalizationManager.GetString("Axis") + "Y2";
				pageTree.Nodes[5].Nodes[0].Text = C1.Util.Localization.LocalizationManager.GetString("Gridlines");
				pageTree.Nodes[6].Text = C1.Util.Localization.LocalizationManager.GetString("Appearance");
				pageTree.Nodes[6].Nodes[0].Text = C1.Util.Localization.LocalizationManager.GetString("Header");
				pageTree.Nodes[6].Nodes[1].Text = C1.Util.Localization.LocalizationManager.GetString("Footer");
				pageTree.Nodes[6].Nodes[2].Text = C1.Util.Localization.LocalizationManager.GetString("Legend");
				pageTree.Nodes[6].Nodes[3].Text = C1.Util.Localization.LocalizationManager.GetString("ChartArea");
				pageTree.Nodes[6].Nodes[3].Nodes[0].Text = C1.Util.Localization.LocalizationManager.GetString("PlotArea");
			}
			// Each tab page's Tag holds its WizardPage value, so a tab can be identified by that
			// value.
			galleryTab.Tag=WizardPage.Gallery;
			dataTableTab.Tag=WizardPage.DataTable;
			chartTab.Tag = WizardPage.Chart;
			chartTypeTab.Tag=WizardPage.ChartType;
			dataTab.Tag=WizardPage.Data;
			chartDataTab.Tag=WizardPage.ChartData;
			axisTab.Tag=WizardPage.Axis;
			appearanceTab.Tag=WizardPage.Appearance;
			seriesTab.Tag=WizardPage.Series;
			seriesStyleTab.Tag=WizardPage.SeriesStyle;
			bindingTab.Tag=WizardPage.Binding;
			generalTab.Tag = WizardPage.General;
			appearanceTab2.Tag = WizardPage.Titles;

			if (!compactLayout)
			{
				// Each node's Tag holds the PropertyPageFlags value for its page, in the same
				// index layout as the texts above; compact layout skips this.
				pageTree.Nodes[0].Tag = PropertyPageFlags.GallerySimple;
				pageTree.Nodes[1].Tag = PropertyPageFlags.Group0Data;
				pageTree.Nodes[1].Nodes[0].Tag = PropertyPageFlags.Group0DataBinding;
				pageTree.Nodes[1].Nodes[1].Tag = PropertyPageFlags.Group0DataTable;				
				pageTree.Nodes[2].Tag = PropertyPageFlags.Group1Data;
				pageTree.Nodes[2].Nodes[0].Tag = PropertyPageFlags.Group1DataBinding;
				pageTree.Nodes[2].Nodes[1].Tag = PropertyPageFlags.Group1DataTable;					
				pageTree.Nodes[3].Tag = PropertyPageFlags.AxisX;
				pageTree.Nodes[3].Nodes[0].Tag = PropertyPageFlags.AxisXGridLines;
				pageTree.Nodes[4].Tag = PropertyPageFlags.AxisY;
				pageTree.Nodes[4].Nodes[0].Tag = PropertyPageFlags.AxisYGridLines;
				pageTree.Nodes[5].Tag = PropertyPageFlags.AxisY2;
				pageTree.Nodes[5].Nodes[0].Tag = PropertyPageFlags.AxisY2GridLines;
				pageTree.Nodes[6].Tag = PropertyPageFlags.Appearance;
				pageTree.Nodes[6].Nodes[0].Tag = PropertyPageFlags.AppearanceHeader;
				pageTree.Nodes[6].Nodes[1].Tag = PropertyPageFlags.AppearanceFooter;
				pageTree.Nodes[6].Nodes[2].Tag = PropertyPageFlags.AppearanceLegend;			
				pageTree.Nodes[6].Nodes[3].Tag = PropertyPageFlags.AppearanceChartArea;
				pageTree.Nodes[6].Nodes[3].Nodes[0].Tag = PropertyPageFlags.AppearancePlotArea;
			}

			// Both lists start with images turned off.
			categoryList.SetShowImages(false);
			chartTypeList.SetShowImages(false);
			
			// The preview chart uses the default translucency only when external data sources were
			// found or supplied.
			this.chart.ShowDefaultTranslucent = hasExternalData;
			
			// These two check boxes are created but kept hidden.
			hiddenCheckA.Visible = false;
			hiddenCheckB.Visible = false;
			
			// Hide tree panel in Plugin mode
			if (compactLayout)
			{
				
				// Compact layout: adds 8 pixels of right padding, hides the tree toggle, and
				// narrows the container by 8. It then moves the tree 8 pixels to the right and
				// places the header panel at (8, 180), 12 pixels taller.
				this.DockPadding.Right = 8;
				treeContainer.SetToggleVisible(false);
				treeContainer.Width -= 8;
		
				pageTree.Location = new System.Drawing.Point(8, 0);
				this.headerPanel.Location = new System.Drawing.Point(8, 180);
				this.headerPanel.Size = new System.Drawing.Size(this.headerPanel.Width, this.headerPanel.Height + 12);

			}

		}

		#region Dispose

		/// <summary>
		/// On disposing, releases the components container, both images and the preview chart.
		/// dataChart is left alone. The chart field is not set to null after disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
					components.Dispose();

				if (originalImage != null)
				{
					originalImage.Dispose();
					originalImage = null;
				}
				if (previewImage != null)
				{
					previewImage.Dispose();
					previewImage = null;
				}
				if (chart != null)
					chart.Dispose();

			}
			// Always called, whether or not disposing is true, so the base form releases its own
			// resources.
			base.Dispose( disposing );
		}
		#endregion
	}
}
