/*
 * Edits a working copy of a DorviRo chart in a modal dialog that runs either as a step-by-step
 * wizard or as tree-navigated property pages. The constructor first gathers candidate data
 * sources, then builds a fresh chart, loads it from the original chart's serialized string, copies
 * the anti-alias settings and label images, and initializes the wizard or property pages. It then
 * tags tree nodes and tab pages with enum values. The static Run methods construct, optionally
 * position and show the form. The property-page variants choose which tree nodes appear through
 * TreeNodes and hand the final bounds back through a ref Rectangle. Dispose releases the resizers,
 * preview images and working chart.
 */
using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Resources;

using C1.Util.Licensing;
using C1.Win.DorviRo;
using C1.Win.DorviRo.Util;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>Summary description for ChartWizard2Form.</summary>
	internal partial class ChartWizard2Form : System.Windows.Forms.Form
	{
		#region ** fields

        /// <summary>
        /// Placeholder text for "no selection"; the constructor replaces it with the localized
        /// string after localization runs.
        /// </summary>
        private string _sNone = "None";
		private bool _designMode;

		/// <summary>
		/// Starts as a one-slot array; the constructor keeps it, replaces it with the caller's
		/// array, or rebuilds it with slot 0 set to null and real sources from slot 1 onward.
		/// </summary>
		private object[] m_dataSources = new object[1];
		/// <summary>
		/// Working chart the dialog edits; created in the constructor, filled from the original's
		/// serialized state and disposed in Dispose.
		/// </summary>
		private DorviRo m_chart;
		/// <summary>
		/// Chart passed by the caller; read for its design flag, label images and, when it
		/// implements IDataFieldProvider, as the binding editor's field provider.
		/// </summary>
		private DorviRo m_originalChart;
		/// <summary>
		/// Preview images owned by the form; both are disposed and nulled in Dispose.
		/// </summary>
		private Image m_img;
		private Image m_imgAA;

        private Axis m_axis;
        private Style m_style;

		private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.TreeNode m_axisXNode;
		private System.Windows.Forms.TreeNode m_axisYNode;
        private System.Windows.Forms.TreeNode m_axisY2Node;
		private System.Windows.Forms.TreeNode m_dataGroup0Node;
        private System.Windows.Forms.TreeNode m_dataGroup1Node;
        private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpType;
		private System.Windows.Forms.TabPage tpPreview;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TabPage tpData;
		private System.Windows.Forms.Panel pnlPreview;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pbPreview;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox cbLineSmoothed;
		private System.Windows.Forms.TabPage tpDataBinding;
		private System.Windows.Forms.Button btnRemoveSeries;
		private System.Windows.Forms.Button btnAddSeries;
		private System.Windows.Forms.TabPage tpAxis;
		private System.Windows.Forms.CheckBox cbAxVisible;
		private CompassButton btnAxCompass;
		private System.Windows.Forms.TabPage tpGridLines;
		private System.Windows.Forms.Label label8;
		private DoubleTextBox tbAxXMajorGridSpacing;
		private System.Windows.Forms.CheckBox cbAxXMajorGridSpacingAuto;
		private System.Windows.Forms.CheckBox cbAxXMajorGridVisible;
		private LineEditButton btnAxXMajorLine;
		private ColorPicker btnAxColor;
		private System.Windows.Forms.Label label4;
		private LineEditButton btnAxXMinorLine;
		private System.Windows.Forms.CheckBox cbAxXMinorGridVisible;
		private System.Windows.Forms.CheckBox cbAxXMinorGridSpacingAuto;
		private DoubleTextBox tbAxXMinorGridSpacing;
		private System.Windows.Forms.ComboBox cboxDataSource;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ImageList ilSeries;
		private System.Windows.Forms.ComboBox cboxAxFmt;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox tbAxTitle;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TabPage tpStyle;
		private ColorPicker btnStyleFC;
		private System.Windows.Forms.TabPage tpAxisAnno;
		private System.Windows.Forms.TextBox tbAxFMT;
		private ImageListBox lbDataSeries;
		private ChartWizard2Form.AngleNumericUpDown udAxAnnoRot;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.CheckBox cbAxOnTop;
		private System.Windows.Forms.ImageList ilChartTypes;
		private System.Windows.Forms.ImageList ilLine;
        private ImageListBox lbChartTypes;
		private System.Windows.Forms.TextBox tbStyleText;
		private System.Windows.Forms.CheckBox cbStyleVisible;
		private CompassButton btnStyleCompass;
		private System.Windows.Forms.Label lblStyleText;
		private FillPicker btnStyleFill;
		private BorderPicker btnStyleBorder;
		private System.Windows.Forms.TabPage tpPlotArea;
		private System.Windows.Forms.CheckBox cbPABoxed;
		private FontButton btnStyleFont;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Panel panel12;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Panel panel13;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.ImageList ilXY;
        private ImageListBox lbSubTypes;
		private System.Windows.Forms.ImageList ilBar;
		private System.Windows.Forms.ImageList ilArea;
		private System.Windows.Forms.ImageList ilPie;
		private System.Windows.Forms.ImageList ilStock;
		private System.Windows.Forms.ImageList ilPolar;
		private FillPicker btnPAFill;
		private SymbolEditButton btnSymbol;
		private ColorGenButton btnColorGen;
		private LineEditButton btnLine;
		private System.Windows.Forms.TextBox tbSerLabel;
		private FillPicker btnSerColor;
		private System.Windows.Forms.CheckBox cbAA;
		private System.Windows.Forms.Button btnAxLabels;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox cboxAxMethod;
		private System.Windows.Forms.Label lblAxFmtStr;
		private System.Windows.Forms.Label lblAxFmt;
		private System.Windows.Forms.TabPage tpDataTable;
		private ChartDataEditor chartDataEditor1;
		private System.Windows.Forms.ComboBox cboxStyleOrientation;
		private System.Windows.Forms.Label lblStyleOrientation;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnNext;
		private RollPictureBox pbSmallPreview;
		/// <summary>
		/// Set once in the constructor; selects InitWizard over InitProperties, skips tree
		/// localization and tagging, and switches to the wizard layout.
		/// </summary>
		private	bool		m_isWizard;
		private	ChartGroup	m_group;
		private bool		m_isPopup = false;
		/// <summary>
		/// Serialized state of the original chart taken at construction, which is also the source
		/// used to load m_chart.
		/// </summary>
		private string		m_savedChart = null;
		private bool		m_updatingImage = false;
		/// <summary>
		/// Side panel width as a share of the client width, taken after any wizard narrowing; for
		/// example a 192 px panel in a 768 px client gives 0.25.
		/// </summary>
		private double	m_pnlFraction;
		private System.Windows.Forms.TabPage tpWiz2;
		private System.Windows.Forms.Panel panel15;
		private System.Windows.Forms.CheckBox cbWizHeader;
		private System.Windows.Forms.TextBox tbWizHeader;
		private System.Windows.Forms.TextBox tbWizFooter;
		private System.Windows.Forms.CheckBox cbWizFooter;
		private System.Windows.Forms.TextBox tbWizLegend;
		private System.Windows.Forms.CheckBox cbWizLegend;
		private System.Windows.Forms.TextBox tbWizAxisX;
		private System.Windows.Forms.CheckBox cbWizAxisX;
		private System.Windows.Forms.TextBox tbWizAxisY;
		private System.Windows.Forms.CheckBox cbWizAxisY;
		private System.Windows.Forms.CheckBox cbWizDB;
		private System.Windows.Forms.CheckBox cbStacked;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TabPage tpComplexType;
		private System.Windows.Forms.ComboBox cboxChartType0;
		private System.Windows.Forms.PictureBox pbComplexTypes;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ComboBox cboxChartType1;
		private IChartDesigner _designer;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.CheckBox cbG1Stacked;
		private System.Windows.Forms.CheckBox cbG0Stacked;
		private System.Windows.Forms.CheckBox cbG13D;
		private System.Windows.Forms.CheckBox cbG03D;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label lblSerText;
		private System.Windows.Forms.TabPage tpScale;
		private System.Windows.Forms.CheckBox cbAxOriginAuto;
		private System.Windows.Forms.Label label7;
		private DoubleTextBox tbAxOrigin;
		private System.Windows.Forms.CheckBox cbAxMinorAuto;
		private System.Windows.Forms.Label label6;
		private DoubleTextBox tbAxMinor;
		private System.Windows.Forms.CheckBox cbAxMajorAuto;
		private System.Windows.Forms.Label label5;
		private DoubleTextBox tbAxMajor;
		private System.Windows.Forms.CheckBox cbAxMaxAuto;
		private System.Windows.Forms.Label label3;
		private DoubleTextBox tbAxMax;
		private System.Windows.Forms.CheckBox cbAxMinAuto;
		private System.Windows.Forms.Label label2;
		private DoubleTextBox tbAxMin;
		private System.Windows.Forms.Panel panel17;
		private System.Windows.Forms.CheckBox cbAxReversed;
		private System.Windows.Forms.CheckBox cbAxLog;
		private System.Windows.Forms.Panel panel18;
		private FontButton btnAxFont;
		private System.Windows.Forms.ImageList ilTree;
		private System.Windows.Forms.CheckBox cbDBSeriesLabels;
		private System.Windows.Forms.CheckBox cbDBAxisTitles;
		private System.Windows.Forms.CheckBox cbHideText;
		private System.Windows.Forms.CheckBox cbGrayscale;
		private System.Windows.Forms.NumericUpDown udDepth;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.NumericUpDown udElev;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.NumericUpDown udRotation;
		private System.Windows.Forms.PictureBox pbView3D;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Panel pnl3DView;
		private System.Windows.Forms.Button btn3DViewDef;
		private BindingEditor bindingEditor1;
		private System.Windows.Forms.Label lblTypeInfo;
		private System.ComponentModel.PropertyDescriptor m_pdWebDataSource;
		private System.Windows.Forms.ImageList ilGantt;
		private System.Windows.Forms.ImageList ilColumn;
		private System.Windows.Forms.ImageList ilStep;
		private System.Windows.Forms.ImageList ilDoughnut;
		private System.Windows.Forms.ImageList ilCyl;
		private System.Windows.Forms.ImageList ilCon;
		private System.Windows.Forms.ImageList ilPyr;

        private HideablePanel pnl;

        private int _fireChanged;
        private FormWindowState _previousWindowState;
        private bool panelHiddedWhenMaximzed;
        private System.Windows.Forms.Timer postResizeTimer;
        private Size postResizeWindowSize = Size.Empty;
        /// <summary>
        /// Win32 message id sent when a window's non-client area is activated or deactivated.
        /// </summary>
        internal const int WM_NCACTIVATE = 0x86;
        private ImageAttributes _ia_preview_grayscale;
        private bool updatingAxis;
        private bool updatingGridLines;
        private bool updatingStyle;
        private bool _refreshingSeries;
        private bool changingCell;
        private bool initBinding;
        private bool _initDB = true;
        private bool updatingPlotArea;
        private bool initCTpages;

        /// <summary>
        /// Chart designer attached to the dialog; plain get/set over _designer.
        /// </summary>
        internal IChartDesigner Designer
        {
            get { return _designer; }
            set { _designer = value; }
        }
		#endregion ** fields

		#region ** initialization
        /// <summary>
        /// Leaves InitializeComponent uncalled, so an instance made this way has no controls and
        /// only the field initializers apply.
        /// </summary>
        internal ChartWizard2Form()
        {
        }

		/// <summary>Create a wizard instance.</summary>
		internal ChartWizard2Form(DorviRo chart, object[] datasources, bool isWizard)
            :this(chart, datasources, isWizard, null)
		{
		}

        /// <summary>
        /// When parent implements IDataFieldProvider, it takes priority over the original chart as
        /// the binding editor's field provider.
        /// </summary>
        internal ChartWizard2Form(DorviRo chart, object[] datasources, bool isWizard, object parent)
        {
            // Shows the wait cursor while the data-source lookup, cloning and page setup below
            // run.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            m_originalChart = chart;
            // A non-empty caller array wins outright: it turns on design mode and is used as
            // given, with no null slot added.
            if (datasources != null && datasources.Length > 0)
            {   //window is running design wizard on container controller
                _designMode = true;
                m_dataSources = datasources;
            }
            else
            {
                //get the data sources of the web chart
                if (chart.m_webChart != null)
                {
                    // A web chart also counts as design mode, whichever of the two lookups below
                    // succeeds.
                    _designMode = true;
                    try
                    {
                         // Asks the web data source converter for its standard values, using a
                         // descriptor context built around the web chart.
                         ICollection dataSources1 = PDWebDataSource.Converter.GetStandardValues(new DSTypeDescriptorContext(chart.m_webChart));
                         if (dataSources1 != null && dataSources1.Count > 0)
                         {
                             // Allocates one slot more than the collection and shifts every source
                             // up by one; three sources a, b, c give [null, a, b, c]. An empty
                             // collection leaves the one-slot default.
                             m_dataSources = new object[dataSources1.Count + 1];
                             m_dataSources[0] = null;
                             int index = 0;
                             foreach (object ds in dataSources1)
                             {
                                 m_dataSources[index + 1] = ds;
                                 index++;
                             }
                         }
                    }
                    catch //not a web chart
                    {
                        // Any exception from the lookup falls back to the WebDataSource property,
                        // giving [null, ds]; if that is null too, the one-slot default remains.
                        object ds = this.WebDataSource;
                        if (ds != null)
                        {
                            m_dataSources = new object[2];
                            m_dataSources[0] = null;
                            m_dataSources[1] = ds;
                        }
                    }
                }

                // Length 1 means no list was built above, so the chart's own DataSource becomes
                // the only choice after the leading null slot.
                if (chart.DataSource != null && m_dataSources.Length == 1)
                {   //if the DataSource is not worked when binding standing alone DorviRo
                    m_dataSources = new object[2];
                    m_dataSources[0] = null;
                    m_dataSources[1] = chart.DataSource;
                }
            }

            m_isWizard = isWizard;

            // Must run before any control is touched below; every control field is null until it
            // does.
            InitializeComponent();

			// Stretches the preview panel to fill the tab page below its own top offset; a 400x300
			// page with the panel at Y=40 gives 400x260.
			pnlPreview.Size = new Size(tpPreview.Size.Width, tpPreview.Size.Height - pnlPreview.Location.Y);

			// create the chart object
			m_chart = new DorviRo();
			// The working chart is sized to the preview picture box and given the original's
			// design flag and DataSource before the serialized state is loaded into it.
			m_chart.m_wiz2formDesign = m_originalChart.IsDesign;
			m_chart.Size = pbPreview.ClientSize;
			m_chart.DataSource = chart.DataSource;
			
			//clone the chart
			m_savedChart = chart.SaveChartToString();
			// Loads the working chart from the saved string, after which the anti-alias flags are
			// copied from the original separately.
			m_chart.LoadChartFromString(m_savedChart);
			m_chart.UseAntiAliasedText = chart.UseAntiAliasedText;
			m_chart.UseAntiAliasedGraphics = chart.UseAntiAliasedGraphics;
			// clone the images of labels
			Utils.RestoreLabelsImages(m_chart, Utils.SaveLabelsImages(m_originalChart));

			// Page initialization runs after cloning, so it reads the working chart's loaded
			// state.
			if (isWizard)
				InitWizard();
			else
				InitProperties();

			// Localizes the form after initialization; the two strings that follow are fetched
			// separately.
			C1.Util.Localization.C1Localizer.LocalizeForm(this, this.components);

            pbSmallPreview.MinText = C1.Util.Localization.C1Localizer.GetString("Show small chart");
            _sNone = C1.Util.Localization.C1Localizer.GetString("None");

            //localize tree.
            if (!m_isWizard)
            {
                // Assumes the fixed tree layout: 0 gallery, 1 and 2 the two data groups each with
                // binding and table children, 3 to 5 the X, Y and Y2 axes each with a gridlines
                // child, 6 appearance with ChartArea holding PlotArea; the tagging block below
                // relies on the same indices.
                treeView1.Nodes[0].Text = C1.Util.Localization.C1Localizer.GetString("Gallery");
                treeView1.Nodes[1].Text = C1.Util.Localization.C1Localizer.GetString("Data");
                treeView1.Nodes[1].Nodes[0].Text = C1.Util.Localization.C1Localizer.GetString("Binding");
                treeView1.Nodes[1].Nodes[1].Text = C1.Util.Localization.C1Localizer.GetString("DataTable");
                treeView1.Nodes[2].Text = C1.Util.Localization.C1Localizer.GetString("Data [Group1]");
                treeView1.Nodes[2].Nodes[0].Text = C1.Util.Localization.C1Localizer.GetString("Binding");
                treeView1.Nodes[2].Nodes[1].Text = C1.Util.Localization.C1Localizer.GetString("DataTable");

                treeView1.Nodes[3].Text = C1.Util.Localization.C1Localizer.GetString("Axis") + "X";
                treeView1.Nodes[3].Nodes[0].Text = C1.Util.Localization.C1Localizer.GetString("Gridlines");
                treeView1.Nodes[4].Text = C1.Util.Localization.C1Localizer.GetString("Axis") + "Y";
                treeView1.Nodes[4].Nodes[0].Text = C1.Util.Localization.C1Localizer.GetString("Gridlines");
                treeView1.Nodes[5].Text = C1.Util.Localization.C1Localizer.GetString("Axis") + "Y2";
                treeView1.Nodes[5].Nodes[0].Text = C1.Util.Localization.C1Localizer.GetString("Gridlines");

                treeView1.Nodes[6].Text = C1.Util.Localization.C1Localizer.GetString("Appearance");
                treeView1.Nodes[6].Nodes[0].Text = C1.Util.Localization.C1Localizer.GetString("Header");
                treeView1.Nodes[6].Nodes[1].Text = C1.Util.Localization.C1Localizer.GetString("Footer");
                treeView1.Nodes[6].Nodes[2].Text = C1.Util.Localization.C1Localizer.GetString("Legend");
                treeView1.Nodes[6].Nodes[3].Text = C1.Util.Localization.C1Localizer.GetString("ChartArea");
                treeView1.Nodes[6].Nodes[3].Nodes[0].Text = C1.Util.Localization.C1Localizer.GetString("PlotArea");
            }

            //the right panel of Wizard
            tpAxis.Tag = PropertyPageEnum.Axis;
            // Tags each tab page with its PropertyPageEnum value so a page can be identified from
            // the control itself.
            tpAxisAnno.Tag = PropertyPageEnum.AxisAnno;
            tpComplexType.Tag = PropertyPageEnum.ComplexType;
            tpData.Tag = PropertyPageEnum.Data;
            tpDataBinding.Tag = PropertyPageEnum.DataBinding;
            tpDataTable.Tag = PropertyPageEnum.DataTable;
            tpGridLines.Tag = PropertyPageEnum.AxisGridLines;
            tpPlotArea.Tag = PropertyPageEnum.PlotArea;
            tpPreview.Tag = PropertyPageEnum.Preview;
            tpScale.Tag = PropertyPageEnum.AxisScale;
            tpStyle.Tag = PropertyPageEnum.Appearance;
            tpType.Tag = PropertyPageEnum.Gallery;
            tpWiz2.Tag = PropertyPageEnum.Wiz2;

            if (!m_isWizard)
            {
                // Tags each tree node with the PropertyPageFlags value it stands for, using the
                // same indices as the localization block.
                treeView1.Nodes[0].Tag = PropertyPageFlags.GallerySimple;
                treeView1.Nodes[1].Tag = PropertyPageFlags.Group0Data;
                treeView1.Nodes[1].Nodes[0].Tag = PropertyPageFlags.Group0DataBinding;
                treeView1.Nodes[1].Nodes[1].Tag = PropertyPageFlags.Group0DataTable;
                treeView1.Nodes[2].Tag = PropertyPageFlags.Group1Data;
                treeView1.Nodes[2].Nodes[0].Tag = PropertyPageFlags.Group1DataBinding;
                treeView1.Nodes[2].Nodes[1].Tag = PropertyPageFlags.Group1DataTable;

                treeView1.Nodes[3].Tag = PropertyPageFlags.AxisX;
                treeView1.Nodes[3].Nodes[0].Tag = PropertyPageFlags.AxisXGridLines;
                treeView1.Nodes[4].Tag = PropertyPageFlags.AxisY;
                treeView1.Nodes[4].Nodes[0].Tag = PropertyPageFlags.AxisYGridLines;
                treeView1.Nodes[5].Tag = PropertyPageFlags.AxisY2;
                treeView1.Nodes[5].Nodes[0].Tag = PropertyPageFlags.AxisY2GridLines;

                treeView1.Nodes[6].Tag = PropertyPageFlags.Appearance;
                treeView1.Nodes[6].Nodes[0].Tag = PropertyPageFlags.AppearanceHeader;
                treeView1.Nodes[6].Nodes[1].Tag = PropertyPageFlags.AppearanceFooter;
                treeView1.Nodes[6].Nodes[2].Tag = PropertyPageFlags.AppearanceLegend;
                treeView1.Nodes[6].Nodes[3].Tag = PropertyPageFlags.AppearanceChartArea;
                treeView1.Nodes[6].Nodes[3].Nodes[0].Tag = PropertyPageFlags.AppearancePlotArea;
            }

			// prevent drawing chart type images on owner-draw override
			this.lbChartTypes.DrawImage = false;
			this.lbSubTypes.DrawImage = false;

            // The working chart's designer-form flag mirrors the design mode chosen during the
            // data-source lookup.
            m_chart.IsDesigner2Form = _designMode;
            // Hides both binding option check boxes in every mode.
            cbDBSeriesLabels.Visible = false;
            cbDBAxisTitles.Visible = false;

            if (m_isWizard)
            {
                // Wizard layout: 8 px right padding, a narrower side panel without its hide
                // button, the tree shifted to x=8, and the small preview moved to y=180 and made
                // 12 px taller.
                this.DockPadding.Right = 8;
                pnl.ShowButton = false;
                pnl.Width -= 8;
                treeView1.Location = new Point(8, 0);
                pbSmallPreview.Location = new Point(8, 180);
                pbSmallPreview.Size = new Size(pbSmallPreview.Width, pbSmallPreview.Height + 12);
            }
            // Computed after the wizard narrowing, so the ratio reflects the panel's actual
            // starting width.
            m_pnlFraction = (double)pnl.Width / (double)this.ClientSize.Width;

            //use the smooth effect on the button
            btnOK.FlatStyle = FlatStyle.System;
            btnCancel.FlatStyle = FlatStyle.System;
            btnNext.FlatStyle = FlatStyle.System;
            btnBack.FlatStyle = FlatStyle.System;
            btnAddSeries.FlatStyle = FlatStyle.System;
            btnRemoveSeries.FlatStyle = FlatStyle.System;
            btn3DViewDef.FlatStyle = FlatStyle.System;
            cbAA.FlatStyle = FlatStyle.System;
            cbAxLog.FlatStyle = FlatStyle.System;
            cbAxMajorAuto.FlatStyle = FlatStyle.System;
            cbAxMaxAuto.FlatStyle = FlatStyle.System;
            cbAxMinAuto.FlatStyle = FlatStyle.System;
            cbAxMinorAuto.FlatStyle = FlatStyle.System;
            cbAxOnTop.FlatStyle = FlatStyle.System;
            cbAxOriginAuto.FlatStyle = FlatStyle.System;
            cbAxReversed.FlatStyle = FlatStyle.System;
            cbAxVisible.FlatStyle = FlatStyle.System;
            cbAxXMajorGridSpacingAuto.FlatStyle = FlatStyle.System;
            cbAxXMajorGridVisible.FlatStyle = FlatStyle.System;
            cbAxXMinorGridSpacingAuto.FlatStyle = FlatStyle.System;
            cbAxXMinorGridVisible.FlatStyle = FlatStyle.System;
            cbDBAxisTitles.FlatStyle = FlatStyle.System;
            cbDBSeriesLabels.FlatStyle = FlatStyle.System;
            cbG03D.FlatStyle = FlatStyle.System;
            cbG0Stacked.FlatStyle = FlatStyle.System;
            cbG13D.FlatStyle = FlatStyle.System;
            cbG1Stacked.FlatStyle = FlatStyle.System;
            cbHideText.FlatStyle = FlatStyle.System;
            cbGrayscale.FlatStyle = FlatStyle.System;
            cbLineSmoothed.FlatStyle = FlatStyle.System;
            cbPABoxed.FlatStyle = FlatStyle.System;
            cbStacked.FlatStyle = FlatStyle.System;
            cbStyleVisible.FlatStyle = FlatStyle.System;
            cbWizAxisX.FlatStyle = FlatStyle.System;
            cbWizAxisY.FlatStyle = FlatStyle.System;
            cbWizDB.FlatStyle = FlatStyle.System;
            cbWizFooter.FlatStyle = FlatStyle.System;
            cbWizHeader.FlatStyle = FlatStyle.System;
            cbWizLegend.FlatStyle = FlatStyle.System;

            // Gives the custom picker and editor buttons the Standard flat style, while the plain
            // buttons and check boxes above use System.
            btnSerColor.FlatStyle = FlatStyle.Standard;
            btnStyleBorder.FlatStyle = FlatStyle.Standard;
            btnStyleFC.FlatStyle = FlatStyle.Standard;
            btnStyleFill.FlatStyle = FlatStyle.Standard;
            btnStyleFont.FlatStyle = FlatStyle.Standard;
            btnSymbol.FlatStyle = FlatStyle.Standard;
            btnPAFill.FlatStyle = FlatStyle.Standard;
            btnColorGen.FlatStyle = FlatStyle.Standard;
            btnAxColor.FlatStyle = FlatStyle.Standard;
            btnAxCompass.FlatStyle = FlatStyle.Standard;
            btnAxXMajorLine.FlatStyle = FlatStyle.Standard;
            btnAxXMinorLine.FlatStyle = FlatStyle.Standard;
            btnLine.FlatStyle = FlatStyle.Standard;
            btnStyleCompass.FlatStyle = FlatStyle.Standard;
            btnAxFont.FlatStyle = FlatStyle.Standard;
            btnAxLabels.FlatStyle = FlatStyle.Standard;

            if (parent is IDataFieldProvider)
            {
                // A parent field provider takes priority; if neither parent nor original chart
                // implements the interface, the binding editor keeps its default.
                bindingEditor1.DataFieldProvider = (IDataFieldProvider)parent;
            }
            else if (this.m_originalChart is IDataFieldProvider)
            {
                bindingEditor1.DataFieldProvider = (IDataFieldProvider)this.m_originalChart;
            }
            
            //fix design bug of the form
            this.btnSerColor.Location = this.btnLine.Location;

            // Pins the minimum size to the size reached at this point, so the dialog can't shrink
            // below its starting layout.
            this.MinimumSize = this.Size;
            // One resizer manages the tab control together with the data editor; the other manages
            // the side panel, which keeps a fixed X.
            _dialogResizer = C1.Win.DorviRoBase.DialogResizer.CreateInitialized(this.tabControl1, true, chartDataEditor1);
            _pnlResizer = C1.Win.DorviRoBase.DialogResizer.CreateInitialized(this.pnl, true);
            _pnlResizer.FixedX = true;
        }

        /// <summary>
        /// Created at the end of the constructor; Dispose deinitializes and nulls each.
        /// </summary>
        C1.Win.DorviRoBase.DialogResizer _dialogResizer;
        C1.Win.DorviRoBase.DialogResizer _pnlResizer;

		/// <summary>Run the chart wizard for a brand new chart.</summary>
		internal static DialogResult RunWizard(DorviRo chart, object[] datasources)
		{
			// The boolean false binds to the object parent parameter; as it isn't an
			// IDataFieldProvider, the constructor uses the original chart as the field provider
			// when it qualifies.
			return RunWizard(chart, datasources, false);
		}
        
        internal static DialogResult RunWizard(DorviRo chart, object[] datasources, object parent)
        {
            // Always opens in wizard mode, modal, and returns the dialog result unchanged.
            var wiz = new ChartWizard2Form(chart, datasources, true, parent);
            DialogResult result = wiz.ShowDialog();
            return result;
        }

        static void maybeSetWizLocation(ChartWizard2Form wiz, Rectangle rect)
        {
            // An empty rectangle leaves the designer's start position; any other places and sizes
            // the form exactly.
            if (!rect.IsEmpty)
            {
                wiz.StartPosition = FormStartPosition.Manual;
                wiz.Location = rect.Location;
                wiz.Size = rect.Size;
            }
        }

        internal static DialogResult RunPropPages(DorviRo chart, object[] datasources, ref Rectangle rect)
		{
            // Shows every tree node; on return rect holds the final location and size, so passing
            // the same variable back reopens the dialog where it closed.
            var wiz = new ChartWizard2Form(chart, datasources, false);
            maybeSetWizLocation(wiz, rect);
            wiz.TreeNodes = PropertyPageFlags.All;
			DialogResult result = wiz.ShowDialog();
            rect = new Rectangle(wiz.Location, wiz.Size);
			return result;
		}

        internal static DialogResult RunPropPages(DorviRo chart, PropertyPageFlags ppf, ref Rectangle rect)
        {
            // Passing null data sources sends the constructor down the web-chart and chart
            // DataSource lookup path.
            var wiz = new ChartWizard2Form(chart, null, false);
            maybeSetWizLocation(wiz, rect);
            // Restricts the tree to the requested flags; see the setter for how Preview and None
            // are widened.
            wiz.TreeNodes = ppf;

            DialogResult result = wiz.ShowDialog();
            rect = new Rectangle(wiz.Location, wiz.Size);
            return result;
        }
        /// <summary>Run the property pages for an existing chart.</summary>
        internal static DialogResult RunPropPages(DorviRo chart, object[] datasources, object parent)
        {
            // Leaves TreeNodes at its default, so all nodes are available.
            var wiz = new ChartWizard2Form(chart, datasources, false, parent);
            DialogResult result = wiz.ShowDialog();
            return result;
        }
        bool HasNode(PropertyPageFlags node)
        {
            // True when the requested flag shares any bit with the allowed set; with
            // GallerySimple|Preview allowed, HasNode(Preview) is true.
            return (_treeNodes & node) > 0;
        }

        /// <summary>
        /// Both default to All; the TreeNodes setter overwrites them together.
        /// </summary>
        PropertyPageFlags _treeNodes = PropertyPageFlags.All;
        PropertyPageFlags _activeNode = PropertyPageFlags.All;

        public PropertyPageFlags TreeNodes
        {
            get { return _treeNodes; }
            set
            {
                // _activeNode keeps the value exactly as requested, before the widening below
                // changes _treeNodes.
                _treeNodes = value;
                _activeNode = value;
                if (_treeNodes == PropertyPageFlags.Preview)
                {
                    // Preview alone is widened to GallerySimple|Preview, and None to
                    // GallerySimple, so the allowed set is never left without the simple gallery.
                    _treeNodes = PropertyPageFlags.GallerySimple | PropertyPageFlags.Preview;
                }
                else if (_treeNodes == PropertyPageFlags.None)
                {
                    _treeNodes = PropertyPageFlags.GallerySimple;
                }
            }
        }

        public bool HideTree
        {
            // Delegates directly to the side panel's hidden state.
            get { return pnl.IsHidden; }
            set { pnl.IsHidden = value; }
        }

        /// <summary>
        /// Defaults to -1; the property only stores and returns it.
        /// </summary>
        int seriesIndex = -1;
        public int SeriesIndex 
        {
            get { return seriesIndex; }
            set { seriesIndex = value; }
        }

		#endregion ** initialization

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each resizer is deinitialized and nulled before the container components are
                // disposed.
                if (_dialogResizer != null)
                {
                    _dialogResizer.DeInitialize();
                    _dialogResizer = null;
                }
                if (_pnlResizer != null)
                {
                    _pnlResizer.DeInitialize();
                    _pnlResizer = null;
                }
                if (components != null)
                    components.Dispose();
                // Releases both preview images and the working chart; the original chart is left
                // to its caller.
                if (m_img != null)
                {
                    m_img.Dispose();
                    m_img = null;
                }
                if (m_imgAA != null)
                {
                    m_imgAA.Dispose();
                    m_imgAA = null;
                }
                if (m_chart != null)
                {
                    m_chart.Dispose();
                }
            }
            // Runs last, for both disposing and finalizing calls.
            base.Dispose(disposing);
        }
    }
}
