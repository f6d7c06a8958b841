/*
 * Implements a modal chart property dialog that runs in one of two modes: a three-step wizard
 * (popup) or a tree-driven property editor. Every page edits a private preview chart, cloned from
 * the target chart through SaveChartToString and LoadChartFromString. The target is changed only
 * by UpdateChart, on OK or Apply. Selecting a tree node installs a set of tab pages; each page's
 * controls are filled from the preview by a useDefaults=true call and written back by a
 * useDefaults=false call, and ChartChanged then re-renders the preview bitmaps. Reentry flags and
 * the fireChanged counter stop control filling from being taken as user edits.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.DorviRo;
using C1.Util.Localization;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Dialog form whose handlers share their state through the fields below. The mode (_popup) is
	/// fixed by the constructor. The TreeNodes and ActiveNode properties must be set before
	/// ShowDialog, because the Load handler reads them once to prune and select tree nodes.
	/// </summary>
	internal class ChartWizard2Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// True when the caller passed data sources or the chart has a web chart. It is handed to
		/// the preview chart's vd member and, during Load, to bindingEditor1.s.
		/// </summary>
		private bool _isSourceBinding;
		/// <summary>
		/// Working copy that all pages edit and that ChartChanged renders; owned by the form and
		/// disposed in Dispose.
		/// </summary>
		private DorviRo _previewChart;
		/// <summary>
		/// The chart being edited. It is read in the constructor and written only in UpdateChart,
		/// so Cancel leaves it as it was after the last Apply.
		/// </summary>
		private DorviRo _chart;
		/// <summary>
		/// Last bitmaps rendered by ChartChanged; each is disposed before the next render and in
		/// Dispose.
		/// </summary>
		private Image _imgLarge;
		private Image _imgSmall;
		private C1.Win.DorviRo.Axis _axis;
		private Style _style;
		/// <summary>
		/// Top-level tree nodes cached in Load (non-popup only) so they can be removed and later
		/// re-inserted by IsGroup1Visible and by the subtype handler after pruning.
		/// </summary>
		private TreeNode _nodeAxisX;
		private TreeNode _nodeAxisY;
		private TreeNode _nodeAxisY2;
		private TreeNode _nodeGroup0Data;
		private TreeNode _nodeGroup1Data;
		/// <summary>
		/// Selects wizard mode and is fixed by the constructor; unrelated to _isPopup, which only
		/// changes WndProc behaviour.
		/// </summary>
		private bool _popup = false;
		/// <summary>
		/// Null means group 0; the Group getter substitutes ChartGroups[0].
		/// </summary>
		private ChartGroup _chartGroup = null;
		/// <summary>
		/// Set only through IsPopup; when true, WndProc swallows frame deactivation.
		/// </summary>
		private bool _isPopup;
		/// <summary>
		/// Saved chart string that UpdateChart compares against, replaced after each successful
		/// copy to the target.
		/// </summary>
		private string _hashCode;
		/// <summary>
		/// Reentry guard for ChartChanged, which toggles preview properties while rendering.
		/// </summary>
		private bool _updating = false;
		/// <summary>
		/// Tree panel width as a fraction of client width, taken once in the constructor and kept
		/// by the Resize handler.
		/// </summary>
		private double _ratio;
		private IChartDesigner _dProvider;
		/// <summary>
		/// Layout helpers created at the end of the constructor for tpPicker (with ctlData) and
		/// pnlOpts, and released in Dispose.
		/// </summary>
		private C1.Win.DorviRoBase.LayoutGuard _treeBinder;
		private C1.Win.DorviRoBase.LayoutGuard _treeBinder2;

		private System.Windows.Forms.TreeView tvMain;
		private System.Windows.Forms.TabControl tpPicker;
		private System.Windows.Forms.TabPage tpType;
		private System.Windows.Forms.TabPage tpPreview;
		private System.Windows.Forms.Panel pnlBottomLine;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TabPage tpData;
		private System.Windows.Forms.Panel pnlPreview;
		private System.ComponentModel.IContainer _componentsContainer;
		private System.Windows.Forms.PictureBox pbPreview;
		private System.Windows.Forms.Label lblDataSeries;
		private System.Windows.Forms.CheckBox cbLineSmoothed;
		private System.Windows.Forms.TabPage tpDataBinding;
		private System.Windows.Forms.Button btnRemoveSeries;
		private System.Windows.Forms.Button btnAddSeries;
		private System.Windows.Forms.TabPage tpAxis;
		private System.Windows.Forms.CheckBox cbAxVisible;
		private CompassButton btnAxCompass;
		private FillListBox lbChartTypes;
		private System.Windows.Forms.TabPage tpGridLines;
		private System.Windows.Forms.Label lblMajorSpacing;
		private NumericTextBox tbAxXMajorGridSpacing;
		private System.Windows.Forms.CheckBox cbAxXMajorGridSpacingAuto;
		private System.Windows.Forms.CheckBox cbAxXMajorGridVisible;
		private LinePatternPicker btnAxXMajorLine;
		private ColorButton btnAxColor;
		private System.Windows.Forms.Label lblMinorSpacing;
		private LinePatternPicker btnAxXMinorLine;
		private System.Windows.Forms.CheckBox cbAxXMinorGridVisible;
		private System.Windows.Forms.CheckBox cbAxXMinorGridSpacingAuto;
		private NumericTextBox tbAxXMinorGridSpacing;
		private System.Windows.Forms.ComboBox cboxDataSource;
		private System.Windows.Forms.Label lblDataSource;
		private System.Windows.Forms.ImageList ilSeries;
		private System.Windows.Forms.ComboBox cboxAxFmt;
		private System.Windows.Forms.Label lblAxTitle;
		private System.Windows.Forms.TextBox tbAxTitle;
		private System.Windows.Forms.Label lblAxFont;
		private System.Windows.Forms.TabPage tpStyle;
		private ColorButton btnStyleFC;
		private System.Windows.Forms.TabPage tpAxisAnno;
		private System.Windows.Forms.TextBox tbAxFMT;
		private ChartWizard2Form.AngleUpDown udAxAnnoRot;
		private System.Windows.Forms.Label lblAxRotation;
		private System.Windows.Forms.CheckBox cbAxOnTop;
		private System.Windows.Forms.ImageList ilChartTypes;
		private System.Windows.Forms.ImageList ilLine;
		private FillListBox lbDataSeries;
		private System.Windows.Forms.TextBox tbStyleText;
		private System.Windows.Forms.CheckBox cbStyleVisible;
		private CompassButton btnStyleCompass;
		private System.Windows.Forms.Label lblStyleText;
		private FillSwatch btnStyleFill;
		private a btnStyleBorder;
		private System.Windows.Forms.TabPage tpPlotArea;
		private System.Windows.Forms.CheckBox cbPABoxed;
		private FontPickerButton btnStyleFont;
		private System.Windows.Forms.Label lblStyleFont;
		private System.Windows.Forms.Panel pnlMinorGrid;
		private System.Windows.Forms.Label lblMinorGrid;
		private System.Windows.Forms.Panel pnlMajorGrid;
		private System.Windows.Forms.Label lblMajorGrid;
		private System.Windows.Forms.ImageList ilXY;
		private FillListBox lbSubTypes;
		private System.Windows.Forms.ImageList ilBar;
		private System.Windows.Forms.ImageList ilArea;
		private System.Windows.Forms.ImageList ilPie;
		private System.Windows.Forms.ImageList ilStock;
		private System.Windows.Forms.ImageList ilPolar;
		private FillSwatch btnPAFill;
		private q btnSymbol;
		private ColorGenerationListBox btnColorGen;
		private LinePatternPicker btnLine;
		private System.Windows.Forms.TextBox tbSerLabel;
		private FillSwatch btnSerColor;
		private System.Windows.Forms.CheckBox cbAA;
		private System.Windows.Forms.Button btnAxLabels;
		private System.Windows.Forms.Label lblAxMethod;
		private System.Windows.Forms.ComboBox cboxAxMethod;
		private System.Windows.Forms.Label lblAxFmtStr;
		private System.Windows.Forms.Label lblAxFmt;
		private System.Windows.Forms.TabPage tpDataTable;
		private ChartDataEditor ctlData;
		private System.Windows.Forms.ComboBox cboxStyleOrientation;
		private System.Windows.Forms.Label lblStyleOrientation;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnNext;
		private DropDownPictureBox pbSmallPreview;
		private System.Windows.Forms.TabPage tpWiz2;
		private System.Windows.Forms.Panel pnlWizLine;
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
		private System.Windows.Forms.Label lblGroup0;
		private System.Windows.Forms.TabPage tpComplexType;
		private System.Windows.Forms.ComboBox cboxChartType0;
		private System.Windows.Forms.PictureBox pbComplexTypes;
		private System.Windows.Forms.Label lblGroup1;
		private System.Windows.Forms.ComboBox cboxChartType1;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.CheckBox cbG1Stacked;
		private System.Windows.Forms.CheckBox cbG0Stacked;
		private System.Windows.Forms.CheckBox cbG13D;
		private System.Windows.Forms.CheckBox cbG03D;
		private System.Windows.Forms.Label lblSampleChart;
		private System.Windows.Forms.Label lblSerText;
		private System.Windows.Forms.TabPage tpScale;
		private System.Windows.Forms.CheckBox cbAxOriginAuto;
		private System.Windows.Forms.Label lblAxOrigin;
		private NumericTextBox tbAxOrigin;
		private System.Windows.Forms.CheckBox cbAxMinorAuto;
		private System.Windows.Forms.Label lblAxMinor;
		private NumericTextBox tbAxMinor;
		private System.Windows.Forms.CheckBox cbAxMajorAuto;
		private System.Windows.Forms.Label lblAxMajor;
		private NumericTextBox tbAxMajor;
		private System.Windows.Forms.CheckBox cbAxMaxAuto;
		private System.Windows.Forms.Label lblAxMax;
		private NumericTextBox tbAxMax;
		private System.Windows.Forms.CheckBox cbAxMinAuto;
		private System.Windows.Forms.Label lblAxMin;
		private NumericTextBox tbAxMin;
		private System.Windows.Forms.Panel pnlScaleTopLine;
		private System.Windows.Forms.CheckBox cbAxReversed;
		private System.Windows.Forms.CheckBox cbAxLog;
		private System.Windows.Forms.Panel pnlScaleLine;
		private FontPickerButton btnAxFont;
		private System.Windows.Forms.ImageList ilTree;
		private System.Windows.Forms.CheckBox cbDBSeriesLabels;
		private System.Windows.Forms.CheckBox cbDBAxisTitles;
		private System.Windows.Forms.CheckBox cbHideText;
		private System.Windows.Forms.CheckBox cbGrayscale;
		private System.Windows.Forms.NumericUpDown udDepth;
		private System.Windows.Forms.Label lblDepth;
		private System.Windows.Forms.Label lblElevation;
		private System.Windows.Forms.NumericUpDown udElev;
		private System.Windows.Forms.Label lblRotation;
		private System.Windows.Forms.NumericUpDown udRotation;
		private System.Windows.Forms.PictureBox pbView3D;
		private System.Windows.Forms.Label lbl3DView;
		private System.Windows.Forms.Panel pnl3DView;
		private System.Windows.Forms.Button btn3DViewDef;
		private BindingEditor bindingEditor1;
		private System.Windows.Forms.Label lblTypeInfo;
		private System.Windows.Forms.ImageList ilGantt;
		private System.Windows.Forms.ImageList ilColumn;
		private System.Windows.Forms.ImageList ilStep;
		private System.Windows.Forms.ImageList ilDoughnut;
		private System.Windows.Forms.ImageList ilCylinder;
		private System.Windows.Forms.ImageList ilCone;
		private System.Windows.Forms.ImageList ilPyramid;
		private CollapsePanel pnlOpts;

		/// <summary>
		/// Suppression counter behind fireChanged; zero means change notifications are allowed.
		/// </summary>
		private int _fireChanged;
		/// <summary>
		/// Last WindowState handled by the Resize handler, so only real state transitions take the
		/// restore branch.
		/// </summary>
		private FormWindowState _lastWindowSwitched;
		/// <summary>
		/// Tree collapse state captured when the form is maximized, compared on restore to decide
		/// whether the width must be corrected.
		/// </summary>
		private bool _isTreeHiddenBeforeMaximize = false;
		/// <summary>
		/// One-shot timer created lazily by PostResize and owned by _componentsContainer, so it is
		/// disposed with the form.
		/// </summary>
		private System.Windows.Forms.Timer _resizeTmr;
		/// <summary>
		/// Windows WM_NCACTIVATE message number (0x86), checked in WndProc.
		/// </summary>
		internal const int WmNcActivate = 134;
		/// <summary>
		/// Grayscale attributes built on first use in pbPreview_Paint and reused afterwards.
		/// </summary>
		private System.Drawing.Imaging.ImageAttributes grayAttr;
		/// <summary>
		/// Set while ProcessAxisTabPage runs, so CheckedChanged and TextChanged events raised by
		/// its own writes return at once.
		/// </summary>
		private bool _atpupd = false;
		/// <summary>
		/// Reentry guard for StyleProps.
		/// </summary>
		private bool _spFeed = false;
		/// <summary>
		/// Set while tpData_SomeStaff2 rebuilds the series list, so the designer is not notified
		/// for intermediate selections.
		/// </summary>
		private bool _serStpUpd = false;
		/// <summary>
		/// Stops SerDataBinding_Enter from re-entering while it commits grid edits.
		/// </summary>
		private bool _suppressEvents = false;
		/// <summary>
		/// Reentry guard for SomeStaff_Click, whose SelectedIndex writes raise
		/// cbREnSource_SelectedIndexChanged, which calls it again.
		/// </summary>
		private bool _bstpUpd = false;
		/// <summary>
		/// Cached DataSource property descriptor of the web chart, filled by PDWebDataSource.
		/// </summary>
		private System.ComponentModel.PropertyDescriptor _PDWebDS;
		/// <summary>
		/// Reentry guard for PlotAreaProperties; writing the up-down values raises
		/// ud3D_ValueChanged, which would write them back.
		/// </summary>
		private bool b_3dPropUpd = false;
		/// <summary>
		/// Set while ComplexType_Setup fills its controls, so the complex-type handlers ignore
		/// those events.
		/// </summary>
		private bool _complexUpdating = false;

		/// <summary>
		/// Localized text shown in the data source combo for a null entry.
		/// </summary>
		private string _none = "None";
		/// <summary>
		/// Candidate data sources, index-parallel to cboxDataSource items. Entry 0 is null and
		/// stands for no source; the default array holds only that entry.
		/// </summary>
		private object[] _allDataSources = new object[1];
		/// <summary>
		/// Bit set of pages the tree may show, normalized by the TreeNodes setter.
		/// </summary>
		private PropertyPageFlags _TreeNodes = PropertyPageFlags.All;
		/// <summary>
		/// Series index to preselect on the next data page visit; it is consumed once and reset to
		/// -1.
		/// </summary>
		private int _activeDataIdx = -1;
		/// <summary>
		/// Size applied by resizeProc on the next timer tick.
		/// </summary>
		private System.Drawing.Size _posts = System.Drawing.Size.Empty;
		/// <summary>
		/// True until the first Step 2 visit, so cbWizDB is initialized from the chart only once.
		/// </summary>
		private bool _dosw = true;
		/// <summary>
		/// Page the caller asked for, kept unnormalized so ActiveTreeNode and Load can select it.
		/// </summary>
		private PropertyPageFlags _ActiveNode = PropertyPageFlags.All;

		/// <summary>
		/// Designer link used by ctlSerList_SomeStaff2; null means no designer notifications.
		/// </summary>
		internal IChartDesigner Designer
		{
			get { return _dProvider; }
			set { _dProvider = value; }
		}

		/// <summary>
		/// True when any bit of flags is also set in _TreeNodes. A combined argument passes if only
		/// one of its bits is enabled.
		/// </summary>
		private bool hasFlags(PropertyPageFlags flags)
		{
			return ((int)_TreeNodes & (int)flags) > 0;
		}

		/// <summary>
		/// Pages to show in the non-popup tree. Load prunes nodes from this value, so it must be
		/// set before the form is shown.
		/// </summary>
		public PropertyPageFlags TreeNodes
		{
			get
			{
				return _TreeNodes;
			}
			set
			{
				_TreeNodes = value;

				// remember the requested nodes to select the active node later
				_ActiveNode = value;

				// A request for Preview alone gets the simple gallery added, so the tree has a
				// node to host it. For example, Preview becomes GallerySimple | Preview.
				if(_TreeNodes == PropertyPageFlags.Preview)
				{   
					_TreeNodes = PropertyPageFlags.GallerySimple | PropertyPageFlags.Preview;	
				}
				else if((int)_TreeNodes==0)
				{
					// An empty set falls back to the simple gallery, so the tree is never left
					// without pages.
					_TreeNodes = PropertyPageFlags.GallerySimple;
				}
			}
		}

		/// <summary>
		/// Maps straight onto the collapsible tree panel.
		/// </summary>
		public bool HideTree
		{
			get { return pnlOpts.Collapsed; }
			set { pnlOpts.Collapsed = value; }
		}

		/// <summary>
		/// Written by the caller before ShowDialog; the first Group0Data or Group1Data selection
		/// uses it and resets it.
		/// </summary>
		public int SeriesIndex
		{
			get { return _activeDataIdx; }
			set { _activeDataIdx = value; }
		}

		/// <summary>
		/// Opens the wizard. A boxed false is passed as provider; it is not an IDataFieldProvider,
		/// so the constructor falls back to the chart itself.
		/// </summary>
		internal static DialogResult ShowWizard(C1.Win.DorviRo.DorviRo chart, 
			object[] val)
		{
			return ShowWizardWithContext(chart, val, (object) false);
		}

		/// <summary>
		/// Runs the popup wizard modally; provider may supply data fields to the binding editor.
		/// </summary>
		internal static DialogResult ShowWizardWithContext(C1.Win.DorviRo.DorviRo chart, 
			object[] val, object provider)
		{
			ChartWizard2Form fm = 
				new ChartWizard2Form(chart, val, true, provider);
			return fm.ShowDialog();
		}

		/// <summary>
		/// Applies saved bounds only when they are non-empty; otherwise StartPosition stays
		/// CenterParent from InitializeComponent.
		/// </summary>
		private static void InitializePropertiesForm(ChartWizard2Form form, Rectangle bounds)
		{
			if (!bounds.IsEmpty)
			{
				form.StartPosition = FormStartPosition.Manual;
				form.Location = bounds.Location;
				form.Size = bounds.Size;
			}
		}

		/// <summary>
		/// Opens the full property editor at the given bounds and writes the final location and
		/// size back through the ref parameter, so the caller can reopen it at the same place.
		/// </summary>
		internal static DialogResult ShowPropertiesAt(C1.Win.DorviRo.DorviRo chart, 
			object[] val, ref Rectangle bounds)
		{
			ChartWizard2Form fm = 
				new ChartWizard2Form(chart, val,false);
			InitializePropertiesForm(fm, bounds);
			fm.TreeNodes = PropertyPageFlags.All;
			DialogResult _result=	fm.ShowDialog();
            bounds = new Rectangle(fm.Location, fm.Size);
            return _result;
		}

		/// <summary>
		/// Opens the editor restricted to the pages in val, with no explicit data sources, and
		/// round-trips the bounds like ShowPropertiesAt.
		/// </summary>
		internal static DialogResult ShowPageAt(C1.Win.DorviRo.DorviRo chart, 
			PropertyPageFlags val, ref Rectangle bounds)
		{
			ChartWizard2Form fm = 
				new ChartWizard2Form(chart, null, false);
			InitializePropertiesForm(fm, bounds);
			fm.TreeNodes = val;
			DialogResult _result= fm.ShowDialog();
            bounds = new Rectangle(fm.Location, fm.Size);
            return _result;
		}

		/// <summary>
		/// Opens the full property editor modally without touching bounds.
		/// </summary>
		internal static DialogResult ShowPropertiesWithContext(C1.Win.DorviRo.DorviRo chart, 
			object[] val, object provider)
		{
			ChartWizard2Form fm = 
				new ChartWizard2Form(chart, val,false,provider);
			return fm.ShowDialog();
		}

		#region Constructors
		/// <summary>
		/// Empty constructor; it leaves every control null, so such an instance cannot be shown.
		/// </summary>
		internal ChartWizard2Form()
		{
		}

		internal ChartWizard2Form(DorviRo chart, object[] val, bool popup)
			: this(chart, val, popup, null)
		{
		}

		/// <summary>
		/// Builds the candidate data source list, clones the chart into the preview, then lays out
		/// and localizes the controls. The popup setup runs before the tree texts and tags are
		/// assigned, because convertToXPStyle replaces the tree nodes.
		/// </summary>
		internal ChartWizard2Form(DorviRo chart, object[] val, bool popup, object provider)
		{
			Cursor.Current = Cursors.WaitCursor;
			_chart = chart;
			// Caller-supplied sources are used as given, so their first element takes the role of
			// the None entry.
			if (val != null && val.Length > 0)
			{
				_isSourceBinding = true;
				_allDataSources = val;
			}
			else
			{
				// A web chart's sources come from the DataSource property's standard values, with
				// null prepended as entry 0. For example, two standard values give {null, v0, v1}.
				if (chart.m_webChart != null)
				{
					_isSourceBinding = true;
					try
					{
						TypeConverter.StandardValuesCollection col = PDWebDataSource.Converter.GetStandardValues(new DesignerTypeDescriptorContext((IComponent)chart.m_webChart));
						if (col != null && col.Count > 0)
						{
							_allDataSources = new object[col.Count + 1];
							_allDataSources[0] = null;
							for (int i=0; i<col.Count; i++)
								_allDataSources[i+1] = col[i];
						}
					}
					catch 
					{
						// If the standard values cannot be read, the web chart's current source
						// alone is offered next to None.
						object o = WebDataSource;
						if (o != null)
							_allDataSources = new object[]{null, o};
					}
				}
				// Length 1 means only the None entry has been found so far; the chart's own source
				// is then offered as the second choice.
				if (chart.DataSource != null && _allDataSources.Length == 1)
					_allDataSources = new object[]{null, chart.DataSource};
			}

			_popup = popup;
			InitializeComponent();

            pnlPreview.Size = new Size(tpPreview.Size.Width, tpPreview.Size.Height - pnlPreview.Location.Y);

			_previewChart = new DorviRo();
			_previewChart.ad = _chart.IsDesign;
			_previewChart.Size = pbPreview.ClientSize;
			_previewChart.DataSource = chart.DataSource;
			
			// The saved string clones the chart and also becomes the baseline UpdateChart compares
			// against.
			_hashCode = chart.SaveChartToString(); 
			_previewChart.LoadChartFromString(_hashCode);
			
			_previewChart.UseAntiAliasedText = chart.UseAntiAliasedText;
			_previewChart.UseAntiAliasedGraphics = chart.UseAntiAliasedGraphics;

			// The image array returned for the target chart is passed on to the preview, the same
			// pairing UpdateChart uses when copying back.
			ChartDesignHelper.a(_previewChart, ChartDesignHelper.a(_chart));

			if (popup)
				InitializePopup();
			else InitializeNonPopup();

			LocalizationStrings.b(this, _componentsContainer);

			pbSmallPreview.SetDisplayText(LocalizationStrings.a("Show small chart"));
			_none = LocalizationStrings.a("None");
			// Popup mode has only the three wizard step nodes, so the fixed indexes used here
			// exist only in editor mode.
			if (!_popup)
			{
				tvMain.Nodes[0].Text = LocalizationStrings.a("Gallery");
				tvMain.Nodes[1].Text = LocalizationStrings.a("Data");
				tvMain.Nodes[1].Nodes[0].Text = LocalizationStrings.a("Binding");
				tvMain.Nodes[1].Nodes[1].Text = LocalizationStrings.a("DataTable");
				tvMain.Nodes[2].Text = LocalizationStrings.a("Data [Group1]");
				tvMain.Nodes[2].Nodes[0].Text = LocalizationStrings.a("Binding");
				tvMain.Nodes[2].Nodes[1].Text = LocalizationStrings.a("DataTable");
				tvMain.Nodes[3].Text = LocalizationStrings.a("Axis") + "X";
				tvMain.Nodes[3].Nodes[0].Text = LocalizationStrings.a("Gridlines");
				tvMain.Nodes[4].Text = LocalizationStrings.a("Axis") + "Y";
				tvMain.Nodes[4].Nodes[0].Text = LocalizationStrings.a("Gridlines");
				tvMain.Nodes[5].Text = LocalizationStrings.a("Axis") + "Y2";
				tvMain.Nodes[5].Nodes[0].Text = LocalizationStrings.a("Gridlines");
				tvMain.Nodes[6].Text = LocalizationStrings.a("Appearance");
				tvMain.Nodes[6].Nodes[0].Text = LocalizationStrings.a("Header");
				tvMain.Nodes[6].Nodes[1].Text = LocalizationStrings.a("Footer");
				tvMain.Nodes[6].Nodes[2].Text = LocalizationStrings.a("Legend");
				tvMain.Nodes[6].Nodes[3].Text = LocalizationStrings.a("ChartArea");
				tvMain.Nodes[6].Nodes[3].Nodes[0].Text = LocalizationStrings.a("PlotArea");
			}

			// Page tags assigned here mark each page's identity for code outside this file.
			tpAxis.Tag = PageTags.d;
			tpAxisAnno.Tag = PageTags.e;
			tpComplexType.Tag = PageTags.b;
			tpData.Tag = PageTags.i;
			tpDataBinding.Tag = PageTags.j;
			tpDataTable.Tag = PageTags.k;
			tpGridLines.Tag = PageTags.f;
			tpPlotArea.Tag = PageTags.m;
			tpPreview.Tag = PageTags.c;
			tpScale.Tag = PageTags.g;
			tpStyle.Tag = PageTags.l;
			tpType.Tag = PageTags.a;
			tpWiz2.Tag = PageTags.h;

			// Node tags are PropertyPageFlags values; tvMain_AfterSelect casts them to choose
			// pages, and FindDesiredNode compares them as integers.
			if (!_popup)
			{
				tvMain.Nodes[0].Tag = PropertyPageFlags.GallerySimple;
				tvMain.Nodes[1].Tag = PropertyPageFlags.Group0Data;
				tvMain.Nodes[1].Nodes[0].Tag = PropertyPageFlags.Group0DataBinding;
				tvMain.Nodes[1].Nodes[1].Tag = PropertyPageFlags.Group0DataTable;
				tvMain.Nodes[2].Tag = PropertyPageFlags.Group1Data;
				tvMain.Nodes[2].Nodes[0].Tag = PropertyPageFlags.Group1DataBinding;
				tvMain.Nodes[2].Nodes[1].Tag = PropertyPageFlags.Group1DataTable;
				tvMain.Nodes[3].Tag = PropertyPageFlags.AxisX;
				tvMain.Nodes[3].Nodes[0].Tag = PropertyPageFlags.AxisXGridLines;
				tvMain.Nodes[4].Tag = PropertyPageFlags.AxisY;
				tvMain.Nodes[4].Nodes[0].Tag = PropertyPageFlags.AxisYGridLines;
				tvMain.Nodes[5].Tag = PropertyPageFlags.AxisY2;
				tvMain.Nodes[5].Nodes[0].Tag = PropertyPageFlags.AxisY2GridLines;
				tvMain.Nodes[6].Tag = PropertyPageFlags.Appearance;
				tvMain.Nodes[6].Nodes[0].Tag = PropertyPageFlags.AppearanceHeader;
				tvMain.Nodes[6].Nodes[1].Tag = PropertyPageFlags.AppearanceFooter;
				tvMain.Nodes[6].Nodes[2].Tag = PropertyPageFlags.AppearanceLegend;
				tvMain.Nodes[6].Nodes[3].Tag = PropertyPageFlags.AppearanceChartArea;
				tvMain.Nodes[6].Nodes[3].Nodes[0].Tag = PropertyPageFlags.AppearancePlotArea;
			}
			
			lbChartTypes.a(false);
			lbSubTypes.a(false);

			this._previewChart.vd = _isSourceBinding;

			cbDBSeriesLabels.Visible = false;
			cbDBAxisTitles.Visible = false;

			// In popup mode the panel toggle button is hidden, and the tree and small preview
			// shift 8 pixels right to make room for the extra padding.
			if (_popup)
			{
				this.DockPadding.Right = 8;

				pnlOpts.ButtonVisible = false;
				pnlOpts.Width -= 8;
				tvMain.Location = new Point(8,0);
				pbSmallPreview.Location = new Point(8,180);
				pbSmallPreview.Size = new Size(pbSmallPreview.Width, pbSmallPreview.Height + 12);
			}

			// With the designed widths of 160 and 506 this gives about 0.316; in popup mode the
			// panel is 8 pixels narrower first.
			_ratio = (double) pnlOpts.Width / (double) this.ClientSize.Width;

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

			// Field names for binding come from the provider when it can supply them, otherwise
			// from the chart if it implements the interface. Otherwise none are set.
			if (provider is IDataFieldProvider)
				bindingEditor1.DataFieldProvider = (IDataFieldProvider)provider;
			else if ((object)_chart is IDataFieldProvider)
				bindingEditor1.DataFieldProvider = (IDataFieldProvider)(object)_chart;

			// The fill swatch shares the line picker's spot; tpData_SomeStaff2 shows only one of
			// the two.
			btnSerColor.Location = btnLine.Location;

			// The designed size becomes the minimum, so the form cannot shrink below its initial
			// layout.
			this.MinimumSize = this.Size;

			_treeBinder = C1.Win.DorviRoBase.LayoutGuard.a(tpPicker, true, new Control[]{ctlData});
			_treeBinder2 = C1.Win.DorviRoBase.LayoutGuard.a(pnlOpts, true);

			_treeBinder2.e(true);
		}

		#endregion

		/// <summary>
		/// Releases the layout helpers, the component container (image lists and the resize timer),
		/// the cached preview bitmaps and the preview chart.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_treeBinder != null)
				{
					_treeBinder.b();
					_treeBinder = null;
				}
				if (_treeBinder2 != null)
				{
					_treeBinder2.b();
					_treeBinder2 = null;
				}
				if (_componentsContainer != null)
					_componentsContainer.Dispose();
				if (_imgLarge != null)
				{
					_imgLarge.Dispose();
					_imgLarge = null;
				}
				if (_imgSmall != null)
				{
					_imgSmall.Dispose();
					_imgSmall = null;
				}
				if (_previewChart != null)
					_previewChart.Dispose();
			}
			base.Dispose(disposing);
		}

		#region InitializeComponent
		/// <summary>
		/// Creates every control and wires the events. The tree gets seven top-level nodes in a
		/// fixed order; the constructor and Load address them by index. All thirteen tab pages are
		/// added to tpPicker, but tvMain_AfterSelect later replaces the visible set. Elevation and
		/// rotation range over ±45 and annotation rotation over ±360; the decimal constructor's
		/// sign flag makes the minimums negative. Spacing boxes hook Enter, Leave, Validating and
		/// Validated for the auto-checkbox logic.
		/// </summary>
		private void InitializeComponent()
		{
			_componentsContainer = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChartWizard2Form));
			pnlOpts = new CollapsePanel();
			pnlOpts.Width = 160;
			tvMain = new System.Windows.Forms.TreeView();
			ilTree = new System.Windows.Forms.ImageList(_componentsContainer);
			tpPicker = new System.Windows.Forms.TabControl();
			tpType = new System.Windows.Forms.TabPage();
			lblTypeInfo = new System.Windows.Forms.Label();
			lbChartTypes = new FillListBox();
			ilChartTypes = new System.Windows.Forms.ImageList(_componentsContainer);
			lbSubTypes = new FillListBox();
			ilLine = new System.Windows.Forms.ImageList(_componentsContainer);
			tpAxis = new System.Windows.Forms.TabPage();
			btnAxFont = new FontPickerButton();
			cbAxOnTop = new System.Windows.Forms.CheckBox();
			lblAxFont = new System.Windows.Forms.Label();
			tbAxTitle = new System.Windows.Forms.TextBox();
			lblAxTitle = new System.Windows.Forms.Label();
			btnAxColor = new ColorButton();
			btnAxCompass = new CompassButton();
			cbAxVisible = new System.Windows.Forms.CheckBox();
			tpPlotArea = new System.Windows.Forms.TabPage();
			pnl3DView = new System.Windows.Forms.Panel();
			btn3DViewDef = new System.Windows.Forms.Button();
			lbl3DView = new System.Windows.Forms.Label();
			udDepth = new System.Windows.Forms.NumericUpDown();
			lblDepth = new System.Windows.Forms.Label();
			udRotation = new System.Windows.Forms.NumericUpDown();
			lblElevation = new System.Windows.Forms.Label();
			udElev = new System.Windows.Forms.NumericUpDown();
			lblRotation = new System.Windows.Forms.Label();
			pbView3D = new System.Windows.Forms.PictureBox();
			btnPAFill = new FillSwatch();
			cbPABoxed = new System.Windows.Forms.CheckBox();
			tpData = new System.Windows.Forms.TabPage();
			bindingEditor1 = new BindingEditor();
			cbStacked = new System.Windows.Forms.CheckBox();
			btnSerColor = new FillSwatch();
			tbSerLabel = new System.Windows.Forms.TextBox();
			lblSerText = new System.Windows.Forms.Label();
			lbDataSeries = new FillListBox();
			ilSeries = new System.Windows.Forms.ImageList(_componentsContainer);
			lblDataSeries = new System.Windows.Forms.Label();
			btnRemoveSeries = new System.Windows.Forms.Button();
			btnAddSeries = new System.Windows.Forms.Button();
			cbLineSmoothed = new System.Windows.Forms.CheckBox();
			btnLine = new LinePatternPicker();
			btnSymbol = new q();
			btnColorGen = new ColorGenerationListBox();
			tpAxisAnno = new System.Windows.Forms.TabPage();
			cboxAxMethod = new System.Windows.Forms.ComboBox();
			lblAxMethod = new System.Windows.Forms.Label();
			btnAxLabels = new System.Windows.Forms.Button();
			lblAxRotation = new System.Windows.Forms.Label();
			udAxAnnoRot = new ChartWizard2Form.AngleUpDown();
			tbAxFMT = new System.Windows.Forms.TextBox();
			lblAxFmtStr = new System.Windows.Forms.Label();
			lblAxFmt = new System.Windows.Forms.Label();
			cboxAxFmt = new System.Windows.Forms.ComboBox();
			tpDataBinding = new System.Windows.Forms.TabPage();
			cbDBSeriesLabels = new System.Windows.Forms.CheckBox();
			cbDBAxisTitles = new System.Windows.Forms.CheckBox();
			lblDataSource = new System.Windows.Forms.Label();
			cboxDataSource = new System.Windows.Forms.ComboBox();
			tpGridLines = new System.Windows.Forms.TabPage();
			pnlMajorGrid = new System.Windows.Forms.Panel();
			lblMajorGrid = new System.Windows.Forms.Label();
			lblMajorSpacing = new System.Windows.Forms.Label();
			cbAxXMajorGridSpacingAuto = new System.Windows.Forms.CheckBox();
			cbAxXMajorGridVisible = new System.Windows.Forms.CheckBox();
			tbAxXMajorGridSpacing = new NumericTextBox();
			btnAxXMajorLine = new LinePatternPicker();
			pnlMinorGrid = new System.Windows.Forms.Panel();
			lblMinorGrid = new System.Windows.Forms.Label();
			cbAxXMinorGridSpacingAuto = new System.Windows.Forms.CheckBox();
			tbAxXMinorGridSpacing = new NumericTextBox();
			lblMinorSpacing = new System.Windows.Forms.Label();
			cbAxXMinorGridVisible = new System.Windows.Forms.CheckBox();
			btnAxXMinorLine = new LinePatternPicker();
			tpScale = new System.Windows.Forms.TabPage();
			pnlScaleLine = new System.Windows.Forms.Panel();
			cbAxReversed = new System.Windows.Forms.CheckBox();
			cbAxLog = new System.Windows.Forms.CheckBox();
			pnlScaleTopLine = new System.Windows.Forms.Panel();
			cbAxOriginAuto = new System.Windows.Forms.CheckBox();
			lblAxOrigin = new System.Windows.Forms.Label();
			tbAxOrigin = new NumericTextBox();
			cbAxMinorAuto = new System.Windows.Forms.CheckBox();
			lblAxMinor = new System.Windows.Forms.Label();
			tbAxMinor = new NumericTextBox();
			cbAxMajorAuto = new System.Windows.Forms.CheckBox();
			lblAxMajor = new System.Windows.Forms.Label();
			tbAxMajor = new NumericTextBox();
			cbAxMaxAuto = new System.Windows.Forms.CheckBox();
			lblAxMax = new System.Windows.Forms.Label();
			tbAxMax = new NumericTextBox();
			cbAxMinAuto = new System.Windows.Forms.CheckBox();
			lblAxMin = new System.Windows.Forms.Label();
			tbAxMin = new NumericTextBox();
			tpWiz2 = new System.Windows.Forms.TabPage();
			cbWizDB = new System.Windows.Forms.CheckBox();
			tbWizAxisY = new System.Windows.Forms.TextBox();
			cbWizAxisY = new System.Windows.Forms.CheckBox();
			tbWizAxisX = new System.Windows.Forms.TextBox();
			cbWizAxisX = new System.Windows.Forms.CheckBox();
			tbWizLegend = new System.Windows.Forms.TextBox();
			cbWizLegend = new System.Windows.Forms.CheckBox();
			tbWizFooter = new System.Windows.Forms.TextBox();
			cbWizFooter = new System.Windows.Forms.CheckBox();
			tbWizHeader = new System.Windows.Forms.TextBox();
			cbWizHeader = new System.Windows.Forms.CheckBox();
			pnlWizLine = new System.Windows.Forms.Panel();
			tpComplexType = new System.Windows.Forms.TabPage();
			lblSampleChart = new System.Windows.Forms.Label();
			cbG1Stacked = new System.Windows.Forms.CheckBox();
			cbG0Stacked = new System.Windows.Forms.CheckBox();
			cbG13D = new System.Windows.Forms.CheckBox();
			lblGroup1 = new System.Windows.Forms.Label();
			cboxChartType1 = new System.Windows.Forms.ComboBox();
			pbComplexTypes = new System.Windows.Forms.PictureBox();
			cbG03D = new System.Windows.Forms.CheckBox();
			lblGroup0 = new System.Windows.Forms.Label();
			cboxChartType0 = new System.Windows.Forms.ComboBox();
			tpStyle = new System.Windows.Forms.TabPage();
			lblStyleOrientation = new System.Windows.Forms.Label();
			cboxStyleOrientation = new System.Windows.Forms.ComboBox();
			cbAA = new System.Windows.Forms.CheckBox();
			lblStyleFont = new System.Windows.Forms.Label();
			btnStyleFont = new FontPickerButton();
			btnStyleBorder = new a();
			btnStyleCompass = new CompassButton();
			lblStyleText = new System.Windows.Forms.Label();
			cbStyleVisible = new System.Windows.Forms.CheckBox();
			tbStyleText = new System.Windows.Forms.TextBox();
			btnStyleFill = new FillSwatch();
			btnStyleFC = new ColorButton();
			tpDataTable = new System.Windows.Forms.TabPage();
			ctlData = new ChartDataEditor();
			tpPreview = new System.Windows.Forms.TabPage();
			pnlPreview = new System.Windows.Forms.Panel();
			pbPreview = new System.Windows.Forms.PictureBox();
			pnlBottomLine = new System.Windows.Forms.Panel();
			btnOK = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			ilXY = new System.Windows.Forms.ImageList(_componentsContainer);
			ilBar = new System.Windows.Forms.ImageList(_componentsContainer);
			ilArea = new System.Windows.Forms.ImageList(_componentsContainer);
			ilPie = new System.Windows.Forms.ImageList(_componentsContainer);
			ilStock = new System.Windows.Forms.ImageList(_componentsContainer);
			ilPolar = new System.Windows.Forms.ImageList(_componentsContainer);
			btnBack = new System.Windows.Forms.Button();
			btnNext = new System.Windows.Forms.Button();
			pbSmallPreview = new DropDownPictureBox();
			errorProvider = new System.Windows.Forms.ErrorProvider();
			cbHideText = new System.Windows.Forms.CheckBox();
			cbGrayscale = new System.Windows.Forms.CheckBox();
			ilGantt = new System.Windows.Forms.ImageList(_componentsContainer);
			ilColumn = new System.Windows.Forms.ImageList(_componentsContainer);
			ilStep = new System.Windows.Forms.ImageList(_componentsContainer);
			ilDoughnut = new System.Windows.Forms.ImageList(_componentsContainer);
			ilCylinder = new System.Windows.Forms.ImageList(_componentsContainer);
			ilCone = new System.Windows.Forms.ImageList(_componentsContainer);
			ilPyramid = new System.Windows.Forms.ImageList(_componentsContainer);
			tpPicker.SuspendLayout();
			tpType.SuspendLayout();
			tpAxis.SuspendLayout();
			tpPlotArea.SuspendLayout();
			pnl3DView.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)udDepth).BeginInit();
			((System.ComponentModel.ISupportInitialize)udRotation).BeginInit();
			((System.ComponentModel.ISupportInitialize)udElev).BeginInit();
			tpData.SuspendLayout();
			tpAxisAnno.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)udAxAnnoRot).BeginInit();
			tpDataBinding.SuspendLayout();
			tpGridLines.SuspendLayout();
			pnlMajorGrid.SuspendLayout();
			pnlMinorGrid.SuspendLayout();
			tpScale.SuspendLayout();
			tpWiz2.SuspendLayout();
			tpComplexType.SuspendLayout();
			tpStyle.SuspendLayout();
			tpDataTable.SuspendLayout();
			tpPreview.SuspendLayout();
			pnlPreview.SuspendLayout();
			this.SuspendLayout();
			// tvMain
			tvMain.BackColor = System.Drawing.SystemColors.Window;
			tvMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tvMain.HideSelection = false;
			tvMain.HotTracking = true;
			tvMain.ImageList = ilTree;
			tvMain.Location = new System.Drawing.Point(18, 0);
			tvMain.Name = "treeView1";
			tvMain.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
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
			tvMain.ShowPlusMinus = false;
			tvMain.ShowRootLines = false;
			tvMain.Size = new System.Drawing.Size(140, 188);
			tvMain.TabIndex = 0;
			tvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvMain_AfterSelect);
			tvMain.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvMain_BeforeSelect);
			// ilTree
			ilTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			ilTree.ImageSize = new System.Drawing.Size(24, 24);
			ilTree.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilTree.ImageStream");
			ilTree.TransparentColor = System.Drawing.Color.Transparent;
			// tpPicker
			tpPicker.Appearance = System.Windows.Forms.TabAppearance.Normal;
			tpPicker.Controls.AddRange(new System.Windows.Forms.Control[] {tpType, tpDataBinding, tpAxis, tpPlotArea, tpData, tpAxisAnno, tpGridLines, tpScale, tpWiz2, tpComplexType, tpStyle, tpDataTable, tpPreview});
			tpPicker.HotTrack = true;
			tpPicker.Location = new System.Drawing.Point(162, 8);
			tpPicker.Name = "tabControl1";
			tpPicker.SelectedIndex = 0;
			tpPicker.Size = new System.Drawing.Size(340, 300);
			tpPicker.TabIndex = 1;
			tpPicker.Dock = System.Windows.Forms.DockStyle.Fill;
			tpPicker.SelectedIndexChanged += new System.EventHandler(this.tpPicker_SelectedIndexChanged);
			// tpType
			tpType.Controls.AddRange(new System.Windows.Forms.Control[] {lblTypeInfo, lbChartTypes, lbSubTypes});
			tpType.Location = new System.Drawing.Point(4, 25);
			tpType.Name = "tpType";
			tpType.Size = new System.Drawing.Size(336, 271);
			tpType.TabIndex = 0;
			tpType.Text = "Simple Types";
			// lblTypeInfo
			lblTypeInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblTypeInfo.Location = new System.Drawing.Point(112, 240);
			lblTypeInfo.Name = "lblTypeInfo";
			lblTypeInfo.Size = new System.Drawing.Size(224, 30);
			lblTypeInfo.TabIndex = 5;
			lblTypeInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblTypeInfo.Click += new System.EventHandler(this.lblTypeInfo_Click);
			// lbChartTypes
			lbChartTypes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lbChartTypes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			lbChartTypes.a(ilChartTypes);
			lbChartTypes.IntegralHeight = false;
			lbChartTypes.ItemHeight = 40;
			lbChartTypes.Items.AddRange(new object[] {"Line", "Scatter", "Step", "Column", "Bar", "Area", "Pie", "Dough-\nnut", "Stock", "Polar\nRadar", "Gantt", "Cylinder", "Cone", "Pyramid"});
			lbChartTypes.Location = new System.Drawing.Point(0, 16);
			lbChartTypes.Name = "lbChartTypes";
			lbChartTypes.Size = new System.Drawing.Size(104, 254);
			lbChartTypes.TabIndex = 0;
			lbChartTypes.SelectedIndexChanged += new System.EventHandler(this.lbChartTypes_SelectedIndexChanged);
			lbChartTypes.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbChartTypes_DrawItem);
			// ilChartTypes
			ilChartTypes.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			ilChartTypes.ImageSize = new System.Drawing.Size(32, 32);
			ilChartTypes.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilChartTypes.ImageStream");
			ilChartTypes.TransparentColor = System.Drawing.Color.Transparent;
			// lbSubTypes
			lbSubTypes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lbSubTypes.ColumnWidth = 72;
			lbSubTypes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			lbSubTypes.a(ilLine);
			lbSubTypes.ItemHeight = 72;
			lbSubTypes.Items.AddRange(new object[] {"1", "2", "3", "4", "5", "6"});
			lbSubTypes.Location = new System.Drawing.Point(112, 16);
			lbSubTypes.MultiColumn = true;
			lbSubTypes.Name = "lbSubTypes";
			lbSubTypes.Size = new System.Drawing.Size(224, 218);
			lbSubTypes.TabIndex = 1;
			lbSubTypes.SelectedIndexChanged += new System.EventHandler(this.lbSubTypes_SelectedIndexChanged);
			lbSubTypes.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbSubTypes_DrawItem);
			lbSubTypes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lbSubTypes_KeyPress);
			// ilLine
			ilLine.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			ilLine.ImageSize = new System.Drawing.Size(64, 64);
			ilLine.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilLine.ImageStream");
			ilLine.TransparentColor = System.Drawing.Color.Transparent;
			// tpAxis
			tpAxis.Controls.AddRange(new System.Windows.Forms.Control[] {btnAxFont, cbAxOnTop, lblAxFont, tbAxTitle, lblAxTitle, btnAxColor, btnAxCompass, cbAxVisible});
			tpAxis.Location = new System.Drawing.Point(4, 25);
			tpAxis.Name = "tpAxis";
			tpAxis.Size = new System.Drawing.Size(336, 271);
			tpAxis.TabIndex = 4;
			tpAxis.Text = "Axis";
			// btnAxFont
			btnAxFont.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnAxFont.Location = new System.Drawing.Point(8, 104);
			btnAxFont.Name = "btnAxFont";
			btnAxFont.Size = new System.Drawing.Size(120, 40);
			btnAxFont.TabIndex = 5;
			btnAxFont.Text = "button1";
			btnAxFont.SetSelectedFont(null);
			btnAxFont.Click += new System.EventHandler(this.AxisControlChanged);
			// cbAxOnTop
			cbAxOnTop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxOnTop.Location = new System.Drawing.Point(216, 56);
			cbAxOnTop.Name = "cbAxOnTop";
			cbAxOnTop.Size = new System.Drawing.Size(100, 20);
			cbAxOnTop.TabIndex = 3;
			cbAxOnTop.Text = "On top";
			cbAxOnTop.CheckedChanged += new System.EventHandler(this.AxisControlChanged);
			// lblAxFont
			lblAxFont.Location = new System.Drawing.Point(8, 88);
			lblAxFont.Name = "label17";
			lblAxFont.Size = new System.Drawing.Size(50, 20);
			lblAxFont.TabIndex = 4;
			lblAxFont.Text = "Font:";
			lblAxFont.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// tbAxTitle
			tbAxTitle.AcceptsReturn = true;
			tbAxTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbAxTitle.Location = new System.Drawing.Point(8, 32);
			tbAxTitle.Multiline = true;
			tbAxTitle.Name = "tbAxTitle";
			tbAxTitle.Size = new System.Drawing.Size(184, 48);
			tbAxTitle.TabIndex = 1;
			tbAxTitle.Text = "tbAxTitle";
			tbAxTitle.TextChanged += new System.EventHandler(this.AxisControlChanged);
			// lblAxTitle
			lblAxTitle.Location = new System.Drawing.Point(8, 16);
			lblAxTitle.Name = "label16";
			lblAxTitle.Size = new System.Drawing.Size(60, 20);
			lblAxTitle.TabIndex = 0;
			lblAxTitle.Text = "Title:";
			lblAxTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// btnAxColor
			btnAxColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnAxColor.Location = new System.Drawing.Point(8, 160);
			btnAxColor.Name = "btnAxColor";
			btnAxColor.Size = new System.Drawing.Size(120, 22);
			btnAxColor.TabIndex = 6;
			btnAxColor.Text = "Color";
			btnAxColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnAxColor.Click += new System.EventHandler(this.AxisControlChanged);
			// btnAxCompass
			btnAxCompass.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnAxCompass.Location = new System.Drawing.Point(8, 198);
			btnAxCompass.Name = "btnAxCompass";
			btnAxCompass.Size = new System.Drawing.Size(120, 22);
			btnAxCompass.TabIndex = 7;
			btnAxCompass.Text = "East";
			btnAxCompass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnAxCompass.Click += new System.EventHandler(this.AxisControlChanged);
			// cbAxVisible
			cbAxVisible.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxVisible.Location = new System.Drawing.Point(216, 32);
			cbAxVisible.Name = "cbAxVisible";
			cbAxVisible.Size = new System.Drawing.Size(72, 20);
			cbAxVisible.TabIndex = 2;
			cbAxVisible.Text = "Visible";
			cbAxVisible.CheckedChanged += new System.EventHandler(this.AxisControlChanged);
			// tpPlotArea
			tpPlotArea.Controls.AddRange(new System.Windows.Forms.Control[] {pnl3DView, pbView3D, btnPAFill, cbPABoxed});
			tpPlotArea.Location = new System.Drawing.Point(4, 25);
			tpPlotArea.Name = "tpPlotArea";
			tpPlotArea.Size = new System.Drawing.Size(336, 271);
			tpPlotArea.TabIndex = 8;
			tpPlotArea.Text = "PlotArea";
			// pnl3DView
			pnl3DView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			pnl3DView.Controls.AddRange(new System.Windows.Forms.Control[] {btn3DViewDef, lbl3DView, udDepth, lblDepth, udRotation, lblElevation, udElev, lblRotation});
			pnl3DView.Location = new System.Drawing.Point(4, 112);
			pnl3DView.Name = "pnl3DView";
			pnl3DView.Size = new System.Drawing.Size(120, 156);
			pnl3DView.TabIndex = 24;
			pnl3DView.Visible = false;
			// btn3DViewDef
			btn3DViewDef.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btn3DViewDef.Location = new System.Drawing.Point(22, 120);
			btn3DViewDef.Name = "btn3DViewDef";
			btn3DViewDef.Size = new System.Drawing.Size(75, 22);
			btn3DViewDef.TabIndex = 24;
			btn3DViewDef.Text = "Default";
			btn3DViewDef.Click += new System.EventHandler(this.btn3DViewDef_Click);
			// lbl3DView
			lbl3DView.BackColor = System.Drawing.SystemColors.ControlDark;
			lbl3DView.Dock = System.Windows.Forms.DockStyle.Top;
			lbl3DView.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			lbl3DView.Name = "label28";
			lbl3DView.Size = new System.Drawing.Size(118, 20);
			lbl3DView.TabIndex = 23;
			lbl3DView.Text = "3D View";
			lbl3DView.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// udDepth
			udDepth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			udDepth.Location = new System.Drawing.Point(64, 28);
			udDepth.Name = "udDepth";
			udDepth.Size = new System.Drawing.Size(44, 20);
			udDepth.TabIndex = 17;
			udDepth.ValueChanged += new System.EventHandler(this.ud3D_ValueChanged);
			// lblDepth
			lblDepth.Location = new System.Drawing.Point(8, 28);
			lblDepth.Name = "label25";
			lblDepth.Size = new System.Drawing.Size(40, 20);
			lblDepth.TabIndex = 18;
			lblDepth.Text = "Depth:";
			lblDepth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// udRotation
			udRotation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			udRotation.Location = new System.Drawing.Point(64, 88);
			udRotation.Maximum = new decimal(new int[] {45, 0, 0, 0});
			udRotation.Minimum = new decimal(new int[] {45, 0, 0, int.MinValue});
			udRotation.Name = "udRotation";
			udRotation.Size = new System.Drawing.Size(44, 20);
			udRotation.TabIndex = 21;
			udRotation.ValueChanged += new System.EventHandler(this.ud3D_ValueChanged);
			// lblElevation
			lblElevation.Location = new System.Drawing.Point(8, 58);
			lblElevation.Name = "label26";
			lblElevation.Size = new System.Drawing.Size(56, 20);
			lblElevation.TabIndex = 20;
			lblElevation.Text = "Elevation:";
			lblElevation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// udElev
			udElev.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			udElev.Location = new System.Drawing.Point(64, 58);
			udElev.Maximum = new decimal(new int[] {45, 0, 0, 0});
			udElev.Minimum = new decimal(new int[] {45, 0, 0, int.MinValue});
			udElev.Name = "udElev";
			udElev.Size = new System.Drawing.Size(44, 20);
			udElev.TabIndex = 19;
			udElev.ValueChanged += new System.EventHandler(this.ud3D_ValueChanged);
			// lblRotation
			lblRotation.Location = new System.Drawing.Point(8, 88);
			lblRotation.Name = "label27";
			lblRotation.Size = new System.Drawing.Size(56, 20);
			lblRotation.TabIndex = 22;
			lblRotation.Text = "Rotation:";
			lblRotation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// pbView3D
			pbView3D.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			pbView3D.Location = new System.Drawing.Point(136, 112);
			pbView3D.Name = "pbView3D";
			pbView3D.Size = new System.Drawing.Size(196, 160);
			pbView3D.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pbView3D.TabIndex = 23;
			pbView3D.TabStop = false;
			pbView3D.Visible = false;
			// btnPAFill
			btnPAFill.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnPAFill.Location = new System.Drawing.Point(4, 64);
			btnPAFill.Name = "btnPAFill";
			btnPAFill.Size = new System.Drawing.Size(120, 40);
			btnPAFill.TabIndex = 16;
			btnPAFill.Text = "Fill";
			btnPAFill.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnPAFill.Click += new System.EventHandler(this.PlotArea_Changed);
			// cbPABoxed
			cbPABoxed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbPABoxed.Location = new System.Drawing.Point(4, 16);
			cbPABoxed.Name = "cbPABoxed";
			cbPABoxed.Size = new System.Drawing.Size(104, 20);
			cbPABoxed.TabIndex = 15;
			cbPABoxed.Text = "Boxed";
			cbPABoxed.CheckedChanged += new System.EventHandler(this.PlotArea_Changed);
			// tpData
			tpData.Controls.AddRange(new System.Windows.Forms.Control[] {bindingEditor1, cbStacked, btnSerColor, tbSerLabel, lblSerText, lbDataSeries, lblDataSeries, btnRemoveSeries, btnAddSeries, cbLineSmoothed, btnLine, btnColorGen, btnSymbol});
			tpData.Location = new System.Drawing.Point(4, 25);
			tpData.Name = "tpData";
			tpData.Size = new System.Drawing.Size(336, 271);
			tpData.TabIndex = 2;
			tpData.Text = "ChartData";
			// bindingEditor1
			bindingEditor1.Location = new System.Drawing.Point(128, 140);
			bindingEditor1.Name = "bindingEditor1";
			bindingEditor1.Size = new System.Drawing.Size(204, 132);
			bindingEditor1.TabIndex = 11;
			// cbStacked
			cbStacked.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbStacked.Location = new System.Drawing.Point(4, 10);
			cbStacked.Name = "cbStacked";
			cbStacked.Size = new System.Drawing.Size(104, 20);
			cbStacked.TabIndex = 0;
			cbStacked.Text = "Stacked";
			cbStacked.CheckedChanged += new System.EventHandler(this.cbStacked_CheckedChanged);
			// btnSerColor
			btnSerColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnSerColor.Location = new System.Drawing.Point(128, 86);
			btnSerColor.Name = "btnSerColor";
			btnSerColor.Size = new System.Drawing.Size(112, 25);
			btnSerColor.TabIndex = 10;
			btnSerColor.Text = "Fill";
			btnSerColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnSerColor.Click += new System.EventHandler(this.btnSerFill_Click);
			// tbSerLabel
			tbSerLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbSerLabel.Location = new System.Drawing.Point(128, 58);
			tbSerLabel.Name = "tbSerLabel";
			tbSerLabel.Size = new System.Drawing.Size(204, 20);
			tbSerLabel.TabIndex = 7;
			tbSerLabel.Text = "textBox1";
			tbSerLabel.TextChanged += new System.EventHandler(this.tbSerText_TextChanged);
			// lblSerText
			lblSerText.Location = new System.Drawing.Point(128, 38);
			lblSerText.Name = "lblSerText";
			lblSerText.Size = new System.Drawing.Size(40, 20);
			lblSerText.TabIndex = 6;
			lblSerText.Text = "Label:";
			lblSerText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// lbDataSeries
			lbDataSeries.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lbDataSeries.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			lbDataSeries.a(ilSeries);
			lbDataSeries.IntegralHeight = false;
			lbDataSeries.ItemHeight = 32;
			lbDataSeries.Items.AddRange(new object[] {"Series 0"});
			lbDataSeries.Location = new System.Drawing.Point(4, 48);
			lbDataSeries.Name = "lbDataSeries";
			lbDataSeries.Size = new System.Drawing.Size(112, 184);
			lbDataSeries.TabIndex = 2;
			lbDataSeries.SelectedIndexChanged += new System.EventHandler(this.lbDataSeries_SelectedIndexChanged);
			// ilSeries
			ilSeries.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			ilSeries.ImageSize = new System.Drawing.Size(48, 24);
			ilSeries.TransparentColor = System.Drawing.Color.Transparent;
			// lblDataSeries
			lblDataSeries.Location = new System.Drawing.Point(4, 28);
			lblDataSeries.Name = "label1";
			lblDataSeries.Size = new System.Drawing.Size(80, 20);
			lblDataSeries.TabIndex = 1;
			lblDataSeries.Text = "Data Series:";
			lblDataSeries.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// btnRemoveSeries
			btnRemoveSeries.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnRemoveSeries.Location = new System.Drawing.Point(58, 242);
			btnRemoveSeries.Name = "btnRemoveSeries";
			btnRemoveSeries.Size = new System.Drawing.Size(58, 23);
			btnRemoveSeries.TabIndex = 4;
			btnRemoveSeries.Text = "Remove";
			btnRemoveSeries.Click += new System.EventHandler(this.btnRemoveSeries_Click);
			// btnAddSeries
			btnAddSeries.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnAddSeries.Location = new System.Drawing.Point(4, 242);
			btnAddSeries.Name = "btnAddSeries";
			btnAddSeries.Size = new System.Drawing.Size(48, 23);
			btnAddSeries.TabIndex = 3;
			btnAddSeries.Text = "Add";
			btnAddSeries.Click += new System.EventHandler(this.btnAddSeries_Click);
			// cbLineSmoothed
			cbLineSmoothed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbLineSmoothed.Location = new System.Drawing.Point(128, 114);
			cbLineSmoothed.Name = "cbLineSmoothed";
			cbLineSmoothed.Size = new System.Drawing.Size(88, 20);
			cbLineSmoothed.TabIndex = 10;
			cbLineSmoothed.Text = "Smoothed";
			cbLineSmoothed.CheckedChanged += new System.EventHandler(this.cbLineSmoothed_CheckedChanged);
			// btnLine
			btnLine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnLine.Location = new System.Drawing.Point(128, 86);
			btnLine.Name = "btnLine";
			btnLine.Size = new System.Drawing.Size(96, 23);
			btnLine.TabIndex = 8;
			btnLine.Text = "Line";
			btnLine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnLine.Click += new System.EventHandler(this.btnSerLine_Click);
			// btnSymbol
			btnSymbol.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnSymbol.Location = new System.Drawing.Point(236, 86);
			btnSymbol.Name = "btnSymbol";
			btnSymbol.Size = new System.Drawing.Size(96, 23);
			btnSymbol.TabIndex = 9;
			btnSymbol.Text = "No symbol";
			btnSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnSymbol.Click += new System.EventHandler(this.btnSerSymbol_Click);
			// btnColorGen
			btnColorGen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnColorGen.Location = new System.Drawing.Point(128, 10);
			btnColorGen.Name = "btnColorGen";
			btnColorGen.Size = new System.Drawing.Size(204, 23);
			btnColorGen.TabIndex = 5;
			btnColorGen.Text = "Color Generation";
			btnColorGen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnColorGen.Click += new System.EventHandler(this.btnSerChStyle_Click);
			// tpAxisAnno
			tpAxisAnno.Controls.AddRange(new System.Windows.Forms.Control[] {cboxAxMethod, lblAxMethod, btnAxLabels, lblAxRotation, udAxAnnoRot, tbAxFMT, lblAxFmtStr, lblAxFmt, cboxAxFmt});
			tpAxisAnno.Location = new System.Drawing.Point(4, 25);
			tpAxisAnno.Name = "tpAxisAnno";
			tpAxisAnno.Size = new System.Drawing.Size(336, 271);
			tpAxisAnno.TabIndex = 7;
			tpAxisAnno.Text = "Annotation";
			// cboxAxMethod
			cboxAxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cboxAxMethod.Location = new System.Drawing.Point(62, 16);
			cboxAxMethod.Name = "cboxAxMethod";
			cboxAxMethod.Size = new System.Drawing.Size(128, 21);
			cboxAxMethod.TabIndex = 1;
			cboxAxMethod.SelectedIndexChanged += new System.EventHandler(this.cbAxMethod_SelectedIndexChanged);
			// lblAxMethod
			lblAxMethod.Location = new System.Drawing.Point(0, 16);
			lblAxMethod.Name = "label12";
			lblAxMethod.Size = new System.Drawing.Size(60, 20);
			lblAxMethod.TabIndex = 0;
			lblAxMethod.Text = "Method:";
			lblAxMethod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// btnAxLabels
			btnAxLabels.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnAxLabels.Location = new System.Drawing.Point(192, 15);
			btnAxLabels.Name = "btnAxLabels";
			btnAxLabels.Size = new System.Drawing.Size(75, 22);
			btnAxLabels.TabIndex = 2;
			btnAxLabels.Text = "Labels...";
			btnAxLabels.Click += new System.EventHandler(this.btnAxLabels_Click);
			// lblAxRotation
			lblAxRotation.Location = new System.Drawing.Point(0, 80);
			lblAxRotation.Name = "label19";
			lblAxRotation.Size = new System.Drawing.Size(56, 20);
			lblAxRotation.TabIndex = 7;
			lblAxRotation.Text = "Rotation:";
			lblAxRotation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// udAxAnnoRot
			udAxAnnoRot.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			udAxAnnoRot.Location = new System.Drawing.Point(62, 80);
			udAxAnnoRot.Maximum = new decimal(new int[] {360, 0, 0, 0});
			udAxAnnoRot.Minimum = new decimal(new int[] {360, 0, 0, int.MinValue});
			udAxAnnoRot.Name = "udAxAnnoRot";
			udAxAnnoRot.Size = new System.Drawing.Size(56, 20);
			udAxAnnoRot.TabIndex = 8;
			udAxAnnoRot.ValueChanged += new System.EventHandler(this.AxisControlChanged);
			// tbAxFMT
			tbAxFMT.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbAxFMT.Location = new System.Drawing.Point(270, 48);
			tbAxFMT.Name = "tbAxFMT";
			tbAxFMT.Size = new System.Drawing.Size(66, 20);
			tbAxFMT.TabIndex = 6;
			tbAxFMT.Text = "textBox1";
			tbAxFMT.TextChanged += new System.EventHandler(this.AxisControlChanged);
			// lblAxFmtStr
			lblAxFmtStr.Location = new System.Drawing.Point(198, 48);
			lblAxFmtStr.Name = "lblAxFmtStr";
			lblAxFmtStr.Size = new System.Drawing.Size(80, 20);
			lblAxFmtStr.TabIndex = 5;
			lblAxFmtStr.Text = "Format string:";
			lblAxFmtStr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// lblAxFmt
			lblAxFmt.Location = new System.Drawing.Point(0, 48);
			lblAxFmt.Name = "lblAxFmt";
			lblAxFmt.Size = new System.Drawing.Size(48, 20);
			lblAxFmt.TabIndex = 3;
			lblAxFmt.Text = "Format:";
			lblAxFmt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// cboxAxFmt
			cboxAxFmt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cboxAxFmt.Location = new System.Drawing.Point(62, 48);
			cboxAxFmt.Name = "cboxAxFmt";
			cboxAxFmt.Size = new System.Drawing.Size(128, 21);
			cboxAxFmt.TabIndex = 4;
			cboxAxFmt.SelectedIndexChanged += new System.EventHandler(this.AxisControlChanged);
			// tpDataBinding
			tpDataBinding.Controls.AddRange(new System.Windows.Forms.Control[] {cbDBSeriesLabels, cbDBAxisTitles, lblDataSource, cboxDataSource});
			tpDataBinding.Location = new System.Drawing.Point(4, 25);
			tpDataBinding.Name = "tpDataBinding";
			tpDataBinding.Size = new System.Drawing.Size(336, 271);
			tpDataBinding.TabIndex = 3;
			tpDataBinding.Text = "Binding";
			// cbDBSeriesLabels
			cbDBSeriesLabels.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbDBSeriesLabels.Location = new System.Drawing.Point(80, 64);
			cbDBSeriesLabels.Name = "cbDBSeriesLabels";
			cbDBSeriesLabels.Size = new System.Drawing.Size(200, 20);
			cbDBSeriesLabels.TabIndex = 3;
			cbDBSeriesLabels.Text = "Use Y-field names for series labels";
			cbDBSeriesLabels.CheckedChanged += new System.EventHandler(this.cbWizSeriesTitles_CheckedChanged);
			// cbDBAxisTitles
			cbDBAxisTitles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbDBAxisTitles.Location = new System.Drawing.Point(80, 48);
			cbDBAxisTitles.Name = "cbDBAxisTitles";
			cbDBAxisTitles.Size = new System.Drawing.Size(176, 20);
			cbDBAxisTitles.TabIndex = 2;
			cbDBAxisTitles.Text = "Use field names for axis titles";
			cbDBAxisTitles.CheckedChanged += new System.EventHandler(this.cbWizDataTitles_CheckedChanged);
			// lblDataSource
			lblDataSource.Location = new System.Drawing.Point(4, 16);
			lblDataSource.Name = "label11";
			lblDataSource.Size = new System.Drawing.Size(72, 20);
			lblDataSource.TabIndex = 0;
			lblDataSource.Text = "Data source:";
			lblDataSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// cboxDataSource
			cboxDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cboxDataSource.DropDownWidth = 121;
			cboxDataSource.Location = new System.Drawing.Point(80, 16);
			cboxDataSource.Name = "cboxDataSource";
			cboxDataSource.Size = new System.Drawing.Size(184, 21);
			cboxDataSource.TabIndex = 1;
			cboxDataSource.SelectedIndexChanged += new System.EventHandler(this.cbREnSource_SelectedIndexChanged);
			// tpGridLines
			tpGridLines.Controls.AddRange(new System.Windows.Forms.Control[] {pnlMajorGrid, pnlMinorGrid});
			tpGridLines.Location = new System.Drawing.Point(4, 25);
			tpGridLines.Name = "tpGridLines";
			tpGridLines.Size = new System.Drawing.Size(336, 271);
			tpGridLines.TabIndex = 5;
			tpGridLines.Text = "GridLines";
			// pnlMajorGrid
			pnlMajorGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			pnlMajorGrid.Controls.AddRange(new System.Windows.Forms.Control[] {lblMajorGrid, lblMajorSpacing, cbAxXMajorGridSpacingAuto, cbAxXMajorGridVisible, tbAxXMajorGridSpacing, btnAxXMajorLine});
			pnlMajorGrid.Location = new System.Drawing.Point(0, 16);
			pnlMajorGrid.Name = "panel13";
			pnlMajorGrid.Size = new System.Drawing.Size(336, 56);
			pnlMajorGrid.TabIndex = 0;
			// lblMajorGrid
			lblMajorGrid.Location = new System.Drawing.Point(16, 4);
			lblMajorGrid.Name = "label24";
			lblMajorGrid.Size = new System.Drawing.Size(80, 16);
			lblMajorGrid.TabIndex = 0;
			lblMajorGrid.Text = "Major grid";
			// lblMajorSpacing
			lblMajorSpacing.Location = new System.Drawing.Point(88, 24);
			lblMajorSpacing.Name = "label8";
			lblMajorSpacing.Size = new System.Drawing.Size(48, 20);
			lblMajorSpacing.TabIndex = 2;
			lblMajorSpacing.Text = "Spacing:";
			lblMajorSpacing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// cbAxXMajorGridSpacingAuto
			cbAxXMajorGridSpacingAuto.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxXMajorGridSpacingAuto.Location = new System.Drawing.Point(192, 24);
			cbAxXMajorGridSpacingAuto.Name = "cbAxXMajorGridSpacingAuto";
			cbAxXMajorGridSpacingAuto.Size = new System.Drawing.Size(48, 20);
			cbAxXMajorGridSpacingAuto.TabIndex = 4;
			cbAxXMajorGridSpacingAuto.Text = "auto";
			cbAxXMajorGridSpacingAuto.CheckedChanged += new System.EventHandler(this.GridstpControlsChanged);
			// cbAxXMajorGridVisible
			cbAxXMajorGridVisible.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxXMajorGridVisible.Location = new System.Drawing.Point(8, 24);
			cbAxXMajorGridVisible.Name = "cbAxXMajorGridVisible";
			cbAxXMajorGridVisible.Size = new System.Drawing.Size(64, 20);
			cbAxXMajorGridVisible.TabIndex = 1;
			cbAxXMajorGridVisible.Text = "Visible";
			cbAxXMajorGridVisible.CheckedChanged += new System.EventHandler(this.cbAxXGridLine_CheckedChanged);
			// tbAxXMajorGridSpacing
			tbAxXMajorGridSpacing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbAxXMajorGridSpacing.Location = new System.Drawing.Point(144, 24);
			tbAxXMajorGridSpacing.Name = "tbAxXMajorGridSpacing";
			tbAxXMajorGridSpacing.Size = new System.Drawing.Size(40, 20);
			tbAxXMajorGridSpacing.TabIndex = 3;
			tbAxXMajorGridSpacing.Text = "textBox1";
			tbAxXMajorGridSpacing.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			tbAxXMajorGridSpacing.Enter += new System.EventHandler(this.tbTDMinMax_Enter);
			tbAxXMajorGridSpacing.Leave += new System.EventHandler(this.tbTDMinMax_Leave);
			tbAxXMajorGridSpacing.Validating += new System.ComponentModel.CancelEventHandler(this.tbTDMinMax_Validating);
			tbAxXMajorGridSpacing.Validated += new System.EventHandler(this.GridstpControlsChanged);
			// btnAxXMajorLine
			btnAxXMajorLine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnAxXMajorLine.Location = new System.Drawing.Point(240, 23);
			btnAxXMajorLine.Name = "btnAxXMajorLine";
			btnAxXMajorLine.Size = new System.Drawing.Size(88, 22);
			btnAxXMajorLine.TabIndex = 5;
			btnAxXMajorLine.Text = "Line";
			btnAxXMajorLine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnAxXMajorLine.Click += new System.EventHandler(this.cbAxXGridLine_CheckedChanged);
			// pnlMinorGrid
			pnlMinorGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			pnlMinorGrid.Controls.AddRange(new System.Windows.Forms.Control[] {lblMinorGrid, cbAxXMinorGridSpacingAuto, tbAxXMinorGridSpacing, lblMinorSpacing, cbAxXMinorGridVisible, btnAxXMinorLine});
			pnlMinorGrid.Location = new System.Drawing.Point(0, 80);
			pnlMinorGrid.Name = "panel12";
			pnlMinorGrid.Size = new System.Drawing.Size(336, 56);
			pnlMinorGrid.TabIndex = 1;
			// lblMinorGrid
			lblMinorGrid.Location = new System.Drawing.Point(16, 4);
			lblMinorGrid.Name = "label23";
			lblMinorGrid.Size = new System.Drawing.Size(80, 16);
			lblMinorGrid.TabIndex = 0;
			lblMinorGrid.Text = "Minor grid";
			// cbAxXMinorGridSpacingAuto
			cbAxXMinorGridSpacingAuto.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxXMinorGridSpacingAuto.Location = new System.Drawing.Point(192, 24);
			cbAxXMinorGridSpacingAuto.Name = "cbAxXMinorGridSpacingAuto";
			cbAxXMinorGridSpacingAuto.Size = new System.Drawing.Size(48, 20);
			cbAxXMinorGridSpacingAuto.TabIndex = 4;
			cbAxXMinorGridSpacingAuto.Text = "auto";
			cbAxXMinorGridSpacingAuto.CheckedChanged += new System.EventHandler(this.GridstpControlsChanged);
			// tbAxXMinorGridSpacing
			tbAxXMinorGridSpacing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbAxXMinorGridSpacing.Location = new System.Drawing.Point(144, 24);
			tbAxXMinorGridSpacing.Name = "tbAxXMinorGridSpacing";
			tbAxXMinorGridSpacing.Size = new System.Drawing.Size(40, 20);
			tbAxXMinorGridSpacing.TabIndex = 3;
			tbAxXMinorGridSpacing.Text = "textBox1";
			tbAxXMinorGridSpacing.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			tbAxXMinorGridSpacing.Enter += new System.EventHandler(this.tbTDMinMax_Enter);
			tbAxXMinorGridSpacing.Leave += new System.EventHandler(this.tbTDMinMax_Leave);
			tbAxXMinorGridSpacing.Validating += new System.ComponentModel.CancelEventHandler(this.tbTDMinMax_Validating);
			tbAxXMinorGridSpacing.Validated += new System.EventHandler(this.GridstpControlsChanged);
			// lblMinorSpacing
			lblMinorSpacing.Location = new System.Drawing.Point(88, 24);
			lblMinorSpacing.Name = "label4";
			lblMinorSpacing.Size = new System.Drawing.Size(48, 20);
			lblMinorSpacing.TabIndex = 2;
			lblMinorSpacing.Text = "Spacing:";
			lblMinorSpacing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// cbAxXMinorGridVisible
			cbAxXMinorGridVisible.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxXMinorGridVisible.Location = new System.Drawing.Point(8, 24);
			cbAxXMinorGridVisible.Name = "cbAxXMinorGridVisible";
			cbAxXMinorGridVisible.Size = new System.Drawing.Size(64, 20);
			cbAxXMinorGridVisible.TabIndex = 1;
			cbAxXMinorGridVisible.Text = "Visible";
			cbAxXMinorGridVisible.CheckedChanged += new System.EventHandler(this.cbAxXGridLine_CheckedChanged);
			// btnAxXMinorLine
			btnAxXMinorLine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnAxXMinorLine.Location = new System.Drawing.Point(240, 23);
			btnAxXMinorLine.Name = "btnAxXMinorLine";
			btnAxXMinorLine.Size = new System.Drawing.Size(88, 22);
			btnAxXMinorLine.TabIndex = 5;
			btnAxXMinorLine.Text = "Line";
			btnAxXMinorLine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnAxXMinorLine.Click += new System.EventHandler(this.cbAxXGridLine_CheckedChanged);
			// tpScale
			tpScale.Controls.AddRange(new System.Windows.Forms.Control[] {pnlScaleLine, cbAxReversed, cbAxLog, pnlScaleTopLine, cbAxOriginAuto, lblAxOrigin, tbAxOrigin, cbAxMinorAuto, lblAxMinor, tbAxMinor, cbAxMajorAuto, lblAxMajor, tbAxMajor, cbAxMaxAuto, lblAxMax, tbAxMax, cbAxMinAuto, lblAxMin, tbAxMin});
			tpScale.Location = new System.Drawing.Point(4, 25);
			tpScale.Name = "tpScale";
			tpScale.Size = new System.Drawing.Size(336, 271);
			tpScale.TabIndex = 12;
			tpScale.Text = "Scale";
			// pnlScaleLine
			pnlScaleLine.BackColor = System.Drawing.SystemColors.ControlDark;
			pnlScaleLine.Location = new System.Drawing.Point(0, 160);
			pnlScaleLine.Name = "panel18";
			pnlScaleLine.Size = new System.Drawing.Size(352, 1);
			pnlScaleLine.TabIndex = 15;
			// cbAxReversed
			cbAxReversed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxReversed.Location = new System.Drawing.Point(8, 208);
			cbAxReversed.Name = "cbAxReversed";
			cbAxReversed.Size = new System.Drawing.Size(92, 20);
			cbAxReversed.TabIndex = 17;
			cbAxReversed.Text = "Reversed";
			cbAxReversed.CheckedChanged += new System.EventHandler(this.tpTD_Changed);
			// cbAxLog
			cbAxLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxLog.Location = new System.Drawing.Point(8, 176);
			cbAxLog.Name = "cbAxLog";
			cbAxLog.Size = new System.Drawing.Size(108, 24);
			cbAxLog.TabIndex = 16;
			cbAxLog.Text = "Logarithmic";
			cbAxLog.CheckedChanged += new System.EventHandler(this.tpTD_Changed);
			// pnlScaleTopLine
			pnlScaleTopLine.BackColor = System.Drawing.SystemColors.ControlDark;
			pnlScaleTopLine.Location = new System.Drawing.Point(-8, 4);
			pnlScaleTopLine.Name = "panel17";
			pnlScaleTopLine.Size = new System.Drawing.Size(352, 1);
			pnlScaleTopLine.TabIndex = 35;
			// cbAxOriginAuto
			cbAxOriginAuto.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxOriginAuto.Location = new System.Drawing.Point(158, 128);
			cbAxOriginAuto.Name = "cbAxOriginAuto";
			cbAxOriginAuto.Size = new System.Drawing.Size(48, 20);
			cbAxOriginAuto.TabIndex = 14;
			cbAxOriginAuto.Text = "auto";
			cbAxOriginAuto.CheckedChanged += new System.EventHandler(this.tpTD_Changed);
			// lblAxOrigin
			lblAxOrigin.Location = new System.Drawing.Point(8, 128);
			lblAxOrigin.Name = "label7";
			lblAxOrigin.Size = new System.Drawing.Size(64, 20);
			lblAxOrigin.TabIndex = 12;
			lblAxOrigin.Text = "Origin:";
			lblAxOrigin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// tbAxOrigin
			tbAxOrigin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbAxOrigin.Location = new System.Drawing.Point(94, 128);
			tbAxOrigin.Name = "tbAxOrigin";
			tbAxOrigin.Size = new System.Drawing.Size(56, 20);
			tbAxOrigin.TabIndex = 13;
			tbAxOrigin.Text = "textBox1";
			tbAxOrigin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			tbAxOrigin.Enter += new System.EventHandler(this.tbTDMinMax_Enter);
			tbAxOrigin.Leave += new System.EventHandler(this.tbTDMinMax_Leave);
			tbAxOrigin.Validating += new System.ComponentModel.CancelEventHandler(this.tbTDMinMax_Validating);
			tbAxOrigin.Validated += new System.EventHandler(this.tbTDMinMax_Validated);
			// cbAxMinorAuto
			cbAxMinorAuto.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxMinorAuto.Location = new System.Drawing.Point(158, 96);
			cbAxMinorAuto.Name = "cbAxMinorAuto";
			cbAxMinorAuto.Size = new System.Drawing.Size(48, 20);
			cbAxMinorAuto.TabIndex = 11;
			cbAxMinorAuto.Text = "auto";
			cbAxMinorAuto.CheckedChanged += new System.EventHandler(this.tpTD_Changed);
			// lblAxMinor
			lblAxMinor.Location = new System.Drawing.Point(8, 96);
			lblAxMinor.Name = "label6";
			lblAxMinor.Size = new System.Drawing.Size(84, 20);
			lblAxMinor.TabIndex = 9;
			lblAxMinor.Text = "Minor unit:";
			lblAxMinor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// tbAxMinor
			tbAxMinor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbAxMinor.Location = new System.Drawing.Point(94, 96);
			tbAxMinor.Name = "tbAxMinor";
			tbAxMinor.Size = new System.Drawing.Size(56, 20);
			tbAxMinor.TabIndex = 10;
			tbAxMinor.Text = "textBox1";
			tbAxMinor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			tbAxMinor.Enter += new System.EventHandler(this.tbTDMinMax_Enter);
			tbAxMinor.Leave += new System.EventHandler(this.tbTDMinMax_Leave);
			tbAxMinor.Validating += new System.ComponentModel.CancelEventHandler(this.tbTDMinMax_Validating);
			tbAxMinor.Validated += new System.EventHandler(this.tbTDMinMax_Validated);
			// cbAxMajorAuto
			cbAxMajorAuto.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxMajorAuto.Location = new System.Drawing.Point(158, 72);
			cbAxMajorAuto.Name = "cbAxMajorAuto";
			cbAxMajorAuto.Size = new System.Drawing.Size(48, 20);
			cbAxMajorAuto.TabIndex = 8;
			cbAxMajorAuto.Text = "auto";
			cbAxMajorAuto.CheckedChanged += new System.EventHandler(this.tpTD_Changed);
			// lblAxMajor
			lblAxMajor.Location = new System.Drawing.Point(8, 72);
			lblAxMajor.Name = "label5";
			lblAxMajor.Size = new System.Drawing.Size(84, 20);
			lblAxMajor.TabIndex = 6;
			lblAxMajor.Text = "Major unit:";
			lblAxMajor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// tbAxMajor
			tbAxMajor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbAxMajor.Location = new System.Drawing.Point(94, 72);
			tbAxMajor.Name = "tbAxMajor";
			tbAxMajor.Size = new System.Drawing.Size(56, 20);
			tbAxMajor.TabIndex = 7;
			tbAxMajor.Text = "textBox1";
			tbAxMajor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			tbAxMajor.Enter += new System.EventHandler(this.tbTDMinMax_Enter);
			tbAxMajor.Leave += new System.EventHandler(this.tbTDMinMax_Leave);
			tbAxMajor.Validating += new System.ComponentModel.CancelEventHandler(this.tbTDMinMax_Validating);
			tbAxMajor.Validated += new System.EventHandler(this.tbTDMinMax_Validated);
			// cbAxMaxAuto
			cbAxMaxAuto.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxMaxAuto.Location = new System.Drawing.Point(158, 40);
			cbAxMaxAuto.Name = "cbAxMaxAuto";
			cbAxMaxAuto.Size = new System.Drawing.Size(48, 20);
			cbAxMaxAuto.TabIndex = 5;
			cbAxMaxAuto.Text = "auto";
			cbAxMaxAuto.CheckedChanged += new System.EventHandler(this.tpTD_Changed);
			// lblAxMax
			lblAxMax.Location = new System.Drawing.Point(8, 40);
			lblAxMax.Name = "label3";
			lblAxMax.Size = new System.Drawing.Size(56, 20);
			lblAxMax.TabIndex = 3;
			lblAxMax.Text = "Maximum:";
			lblAxMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// tbAxMax
			tbAxMax.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbAxMax.Location = new System.Drawing.Point(94, 40);
			tbAxMax.Name = "tbAxMax";
			tbAxMax.Size = new System.Drawing.Size(56, 20);
			tbAxMax.TabIndex = 4;
			tbAxMax.Text = "textBox1";
			tbAxMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			tbAxMax.Enter += new System.EventHandler(this.tbTDMinMax_Enter);
			tbAxMax.Leave += new System.EventHandler(this.tbTDMinMax_Leave);
			tbAxMax.Validating += new System.ComponentModel.CancelEventHandler(this.tbTDMinMax_Validating);
			tbAxMax.Validated += new System.EventHandler(this.tbTDMinMax_Validated);
			// cbAxMinAuto
			cbAxMinAuto.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAxMinAuto.Location = new System.Drawing.Point(158, 16);
			cbAxMinAuto.Name = "cbAxMinAuto";
			cbAxMinAuto.Size = new System.Drawing.Size(48, 20);
			cbAxMinAuto.TabIndex = 2;
			cbAxMinAuto.Text = "auto";
			cbAxMinAuto.CheckedChanged += new System.EventHandler(this.tpTD_Changed);
			// lblAxMin
			lblAxMin.Location = new System.Drawing.Point(8, 16);
			lblAxMin.Name = "label2";
			lblAxMin.Size = new System.Drawing.Size(56, 20);
			lblAxMin.TabIndex = 0;
			lblAxMin.Text = "Minimum:";
			lblAxMin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// tbAxMin
			tbAxMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbAxMin.Location = new System.Drawing.Point(94, 16);
			tbAxMin.Name = "tbAxMin";
			tbAxMin.Size = new System.Drawing.Size(56, 20);
			tbAxMin.TabIndex = 1;
			tbAxMin.Text = "textBox1";
			tbAxMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			tbAxMin.Enter += new System.EventHandler(this.tbTDMinMax_Enter);
			tbAxMin.Leave += new System.EventHandler(this.tbTDMinMax_Leave);
			tbAxMin.Validating += new System.ComponentModel.CancelEventHandler(this.tbTDMinMax_Validating);
			tbAxMin.Validated += new System.EventHandler(this.tbTDMinMax_Validated);
			// tpWiz2
			tpWiz2.Controls.AddRange(new System.Windows.Forms.Control[] {cbWizDB, tbWizAxisY, cbWizAxisY, tbWizAxisX, cbWizAxisX, tbWizLegend, cbWizLegend, tbWizFooter, cbWizFooter, tbWizHeader, cbWizHeader, pnlWizLine});
			tpWiz2.Location = new System.Drawing.Point(4, 25);
			tpWiz2.Name = "tpWiz2";
			tpWiz2.Size = new System.Drawing.Size(336, 271);
			tpWiz2.TabIndex = 10;
			tpWiz2.Text = "Chart elements";
			// cbWizDB
			cbWizDB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbWizDB.Location = new System.Drawing.Point(8, 208);
			cbWizDB.Name = "cbWizDB";
			cbWizDB.Size = new System.Drawing.Size(112, 20);
			cbWizDB.TabIndex = 10;
			cbWizDB.Text = "Use data binding";
			// tbWizAxisY
			tbWizAxisY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbWizAxisY.Location = new System.Drawing.Point(96, 160);
			tbWizAxisY.Name = "tbWizAxisY";
			tbWizAxisY.TabIndex = 9;
			tbWizAxisY.Text = "Axis Y";
			tbWizAxisY.TextChanged += new System.EventHandler(this.WizardElements_Changed);
			// cbWizAxisY
			cbWizAxisY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbWizAxisY.Location = new System.Drawing.Point(8, 160);
			cbWizAxisY.Name = "cbWizAxisY";
			cbWizAxisY.Size = new System.Drawing.Size(72, 20);
			cbWizAxisY.TabIndex = 8;
			cbWizAxisY.Text = "Axis Y";
			cbWizAxisY.CheckedChanged += new System.EventHandler(this.WizardElements_Changed);
			// tbWizAxisX
			tbWizAxisX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbWizAxisX.Location = new System.Drawing.Point(96, 125);
			tbWizAxisX.Name = "tbWizAxisX";
			tbWizAxisX.TabIndex = 7;
			tbWizAxisX.Text = "Axis X";
			tbWizAxisX.TextChanged += new System.EventHandler(this.WizardElements_Changed);
			// cbWizAxisX
			cbWizAxisX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbWizAxisX.Location = new System.Drawing.Point(8, 125);
			cbWizAxisX.Name = "cbWizAxisX";
			cbWizAxisX.Size = new System.Drawing.Size(72, 20);
			cbWizAxisX.TabIndex = 6;
			cbWizAxisX.Text = "Axis X";
			cbWizAxisX.CheckedChanged += new System.EventHandler(this.WizardElements_Changed);
			// tbWizLegend
			tbWizLegend.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbWizLegend.Location = new System.Drawing.Point(96, 80);
			tbWizLegend.Name = "tbWizLegend";
			tbWizLegend.TabIndex = 5;
			tbWizLegend.Text = "Legend";
			tbWizLegend.TextChanged += new System.EventHandler(this.WizardElements_Changed);
			// cbWizLegend
			cbWizLegend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbWizLegend.Location = new System.Drawing.Point(8, 80);
			cbWizLegend.Name = "cbWizLegend";
			cbWizLegend.Size = new System.Drawing.Size(72, 20);
			cbWizLegend.TabIndex = 4;
			cbWizLegend.Text = "Legend";
			cbWizLegend.CheckedChanged += new System.EventHandler(this.WizardElements_Changed);
			// tbWizFooter
			tbWizFooter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbWizFooter.Location = new System.Drawing.Point(96, 48);
			tbWizFooter.Name = "tbWizFooter";
			tbWizFooter.TabIndex = 3;
			tbWizFooter.Text = "Footer";
			tbWizFooter.TextChanged += new System.EventHandler(this.WizardElements_Changed);
			// cbWizFooter
			cbWizFooter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbWizFooter.Location = new System.Drawing.Point(8, 48);
			cbWizFooter.Name = "cbWizFooter";
			cbWizFooter.Size = new System.Drawing.Size(72, 20);
			cbWizFooter.TabIndex = 2;
			cbWizFooter.Text = "Footer";
			cbWizFooter.CheckedChanged += new System.EventHandler(this.WizardElements_Changed);
			// tbWizHeader
			tbWizHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbWizHeader.Location = new System.Drawing.Point(96, 16);
			tbWizHeader.Name = "tbWizHeader";
			tbWizHeader.TabIndex = 1;
			tbWizHeader.Text = "Header";
			tbWizHeader.TextChanged += new System.EventHandler(this.WizardElements_Changed);
			// cbWizHeader
			cbWizHeader.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbWizHeader.Location = new System.Drawing.Point(8, 16);
			cbWizHeader.Name = "cbWizHeader";
			cbWizHeader.Size = new System.Drawing.Size(72, 20);
			cbWizHeader.TabIndex = 0;
			cbWizHeader.Text = "Header";
			cbWizHeader.CheckedChanged += new System.EventHandler(this.WizardElements_Changed);
			// pnlWizLine
			pnlWizLine.BackColor = System.Drawing.SystemColors.ControlDark;
			pnlWizLine.Location = new System.Drawing.Point(0, 4);
			pnlWizLine.Name = "panel15";
			pnlWizLine.Size = new System.Drawing.Size(352, 4);
			pnlWizLine.TabIndex = 14;
			// tpComplexType
			tpComplexType.Controls.AddRange(new System.Windows.Forms.Control[] {lblSampleChart, cbG1Stacked, cbG0Stacked, cbG13D, lblGroup1, cboxChartType1, pbComplexTypes, cbG03D, lblGroup0, cboxChartType0});
			tpComplexType.Location = new System.Drawing.Point(4, 25);
			tpComplexType.Name = "tpComplexType";
			tpComplexType.Size = new System.Drawing.Size(336, 271);
			tpComplexType.TabIndex = 11;
			tpComplexType.Text = "Complex Types";
			// lblSampleChart
			lblSampleChart.Location = new System.Drawing.Point(0, 80);
			lblSampleChart.Name = "label18";
			lblSampleChart.Size = new System.Drawing.Size(96, 23);
			lblSampleChart.TabIndex = 8;
			lblSampleChart.Text = "Sample chart:";
			lblSampleChart.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// cbG1Stacked
			cbG1Stacked.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbG1Stacked.Location = new System.Drawing.Point(224, 48);
			cbG1Stacked.Name = "cbG1Stacked";
			cbG1Stacked.Size = new System.Drawing.Size(64, 21);
			cbG1Stacked.TabIndex = 6;
			cbG1Stacked.Text = "Stacked";
			cbG1Stacked.CheckedChanged += new System.EventHandler(this.ComplexTypeOptions_Changed);
			// cbG0Stacked
			cbG0Stacked.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbG0Stacked.Location = new System.Drawing.Point(224, 16);
			cbG0Stacked.Name = "cbG0Stacked";
			cbG0Stacked.Size = new System.Drawing.Size(64, 21);
			cbG0Stacked.TabIndex = 2;
			cbG0Stacked.Text = "Stacked";
			cbG0Stacked.CheckedChanged += new System.EventHandler(this.ComplexTypeOptions_Changed);
			// cbG13D
			cbG13D.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbG13D.Location = new System.Drawing.Point(296, 48);
			cbG13D.Name = "cbG13D";
			cbG13D.Size = new System.Drawing.Size(40, 21);
			cbG13D.TabIndex = 7;
			cbG13D.Text = "3D";
			cbG13D.CheckedChanged += new System.EventHandler(this.ComplexTypeOptions_Changed);
			// lblGroup1
			lblGroup1.Location = new System.Drawing.Point(0, 48);
			lblGroup1.Name = "label15";
			lblGroup1.Size = new System.Drawing.Size(96, 20);
			lblGroup1.TabIndex = 4;
			lblGroup1.Text = "Group1 on AxisY2";
			lblGroup1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// cboxChartType1
			cboxChartType1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cboxChartType1.Items.AddRange(new object[] {"None", "XYPlot", "Pie", "Bar", "Area", "Bubble", "HiLo", "HiLoOpenClose", "Step", "Candle"});
			cboxChartType1.Location = new System.Drawing.Point(96, 48);
			cboxChartType1.Name = "cboxChartType1";
			cboxChartType1.Size = new System.Drawing.Size(104, 21);
			cboxChartType1.TabIndex = 5;
			cboxChartType1.SelectedIndexChanged += new System.EventHandler(this.cboxChartType1_SelectedIndexChanged);
			// pbComplexTypes
			pbComplexTypes.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			pbComplexTypes.Location = new System.Drawing.Point(96, 80);
			pbComplexTypes.Name = "pbComplexTypes";
			pbComplexTypes.Size = new System.Drawing.Size(240, 190);
			pbComplexTypes.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pbComplexTypes.TabIndex = 3;
			pbComplexTypes.TabStop = false;
			// cbG03D
			cbG03D.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbG03D.Location = new System.Drawing.Point(296, 16);
			cbG03D.Name = "cbG03D";
			cbG03D.Size = new System.Drawing.Size(40, 21);
			cbG03D.TabIndex = 3;
			cbG03D.Text = "3D";
			cbG03D.CheckedChanged += new System.EventHandler(this.ComplexTypeOptions_Changed);
			// lblGroup0
			lblGroup0.Location = new System.Drawing.Point(0, 16);
			lblGroup0.Name = "label14";
			lblGroup0.Size = new System.Drawing.Size(96, 20);
			lblGroup0.TabIndex = 0;
			lblGroup0.Text = "Group0 on AxisY";
			lblGroup0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// cboxChartType0
			cboxChartType0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cboxChartType0.Items.AddRange(new object[] {"XYPlot", "Pie", "Bar", "Area", "Bubble", "HiLo", "HiLoOpenClose", "Candle", "Gantt", "Step", "Polar", "Radar"});
			cboxChartType0.Location = new System.Drawing.Point(96, 16);
			cboxChartType0.Name = "cboxChartType0";
			cboxChartType0.Size = new System.Drawing.Size(104, 21);
			cboxChartType0.TabIndex = 1;
			cboxChartType0.SelectedIndexChanged += new System.EventHandler(this.cboxChartType0_SelectedIndexChanged);
			// tpStyle
			tpStyle.Controls.AddRange(new System.Windows.Forms.Control[] {lblStyleOrientation, cboxStyleOrientation, cbAA, lblStyleFont, btnStyleFont, btnStyleBorder, btnStyleCompass, lblStyleText, cbStyleVisible, tbStyleText, btnStyleFill, btnStyleFC});
			tpStyle.Location = new System.Drawing.Point(4, 25);
			tpStyle.Name = "tpStyle";
			tpStyle.Size = new System.Drawing.Size(336, 271);
			tpStyle.TabIndex = 6;
			tpStyle.Text = "Appearance";
			// lblStyleOrientation
			lblStyleOrientation.Location = new System.Drawing.Point(144, 182);
			lblStyleOrientation.Name = "lblStyleOrientation";
			lblStyleOrientation.Size = new System.Drawing.Size(64, 21);
			lblStyleOrientation.TabIndex = 10;
			lblStyleOrientation.Text = "Orientation:";
			lblStyleOrientation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// cboxStyleOrientation
			cboxStyleOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cboxStyleOrientation.Location = new System.Drawing.Point(208, 182);
			cboxStyleOrientation.Name = "cboxStyleOrientation";
			cboxStyleOrientation.Size = new System.Drawing.Size(124, 21);
			cboxStyleOrientation.TabIndex = 11;
			cboxStyleOrientation.SelectedIndexChanged += new System.EventHandler(this.StyleChanged);
			// cbAA
			cbAA.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbAA.Location = new System.Drawing.Point(4, 230);
			cbAA.Name = "cbAA";
			cbAA.Size = new System.Drawing.Size(100, 24);
			cbAA.TabIndex = 5;
			cbAA.Text = "Antialiasing";
			cbAA.CheckedChanged += new System.EventHandler(this.cbSerAntialiasing_CheckedChanged);
			// lblStyleFont
			lblStyleFont.Location = new System.Drawing.Point(4, 160);
			lblStyleFont.Name = "label20";
			lblStyleFont.Size = new System.Drawing.Size(100, 20);
			lblStyleFont.TabIndex = 3;
			lblStyleFont.Text = "Font:";
			lblStyleFont.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// btnStyleFont
			btnStyleFont.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnStyleFont.Location = new System.Drawing.Point(4, 182);
			btnStyleFont.Name = "btnStyleFont";
			btnStyleFont.Size = new System.Drawing.Size(120, 40);
			btnStyleFont.TabIndex = 4;
			btnStyleFont.Text = "button1";
			btnStyleFont.SetSelectedFont(null);
			btnStyleFont.Click += new System.EventHandler(this.StyleChanged);
			// btnStyleBorder
			btnStyleBorder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnStyleBorder.Location = new System.Drawing.Point(4, 112);
			btnStyleBorder.Name = "btnStyleBorder";
			btnStyleBorder.Size = new System.Drawing.Size(120, 40);
			btnStyleBorder.TabIndex = 2;
			btnStyleBorder.Text = "Border";
			btnStyleBorder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnStyleBorder.Click += new System.EventHandler(this.StyleChanged);
			// btnStyleCompass
			btnStyleCompass.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnStyleCompass.Location = new System.Drawing.Point(208, 16);
			btnStyleCompass.Name = "btnStyleCompass";
			btnStyleCompass.Size = new System.Drawing.Size(124, 40);
			btnStyleCompass.TabIndex = 7;
			btnStyleCompass.Text = "East";
			btnStyleCompass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnStyleCompass.Click += new System.EventHandler(this.StyleChanged);
			// lblStyleText
			lblStyleText.Location = new System.Drawing.Point(144, 64);
			lblStyleText.Name = "lblStyleText";
			lblStyleText.Size = new System.Drawing.Size(56, 20);
			lblStyleText.TabIndex = 8;
			lblStyleText.Text = "Text:";
			lblStyleText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// cbStyleVisible
			cbStyleVisible.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbStyleVisible.Location = new System.Drawing.Point(144, 16);
			cbStyleVisible.Name = "cbStyleVisible";
			cbStyleVisible.Size = new System.Drawing.Size(64, 20);
			cbStyleVisible.TabIndex = 6;
			cbStyleVisible.Text = "Visible";
			cbStyleVisible.CheckedChanged += new System.EventHandler(this.StyleChanged);
			// tbStyleText
			tbStyleText.AcceptsReturn = true;
			tbStyleText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbStyleText.Location = new System.Drawing.Point(208, 64);
			tbStyleText.Multiline = true;
			tbStyleText.Name = "tbStyleText";
			tbStyleText.Size = new System.Drawing.Size(124, 88);
			tbStyleText.TabIndex = 9;
			tbStyleText.Text = "textBox1";
			tbStyleText.WordWrap = false;
			tbStyleText.TextChanged += new System.EventHandler(this.StyleChanged);
			// btnStyleFill
			btnStyleFill.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnStyleFill.Location = new System.Drawing.Point(4, 64);
			btnStyleFill.Name = "btnStyleFill";
			btnStyleFill.Size = new System.Drawing.Size(120, 40);
			btnStyleFill.TabIndex = 1;
			btnStyleFill.Text = "Fill";
			btnStyleFill.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnStyleFill.Click += new System.EventHandler(this.StyleChanged);
			// btnStyleFC
			btnStyleFC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnStyleFC.Location = new System.Drawing.Point(4, 16);
			btnStyleFC.Name = "btnStyleFC";
			btnStyleFC.Size = new System.Drawing.Size(120, 40);
			btnStyleFC.TabIndex = 0;
			btnStyleFC.Text = "ForeColor";
			btnStyleFC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnStyleFC.Click += new System.EventHandler(this.StyleChanged);
			// tpDataTable
			tpDataTable.Controls.AddRange(new System.Windows.Forms.Control[] {ctlData});
			tpDataTable.Location = new System.Drawing.Point(4, 25);
			tpDataTable.Name = "tpDataTable";
			tpDataTable.Size = new System.Drawing.Size(336, 271);
			tpDataTable.TabIndex = 9;
			tpDataTable.Text = "DataTable";
			// ctlData
			ctlData.Location = new System.Drawing.Point(4, 16);
			ctlData.Name = "chartDataEditor1";
			ctlData.Size = new System.Drawing.Size(328, 254);
			ctlData.TabIndex = 6;
			// tpPreview
			tpPreview.Controls.AddRange(new System.Windows.Forms.Control[] {pnlPreview, cbGrayscale, cbHideText});
			tpPreview.Location = new System.Drawing.Point(4, 25);
			tpPreview.Name = "tpPreview";
			tpPreview.Size = new System.Drawing.Size(336, 271);
			tpPreview.TabIndex = 1;
			tpPreview.Text = "Preview";
			// pnlPreview
			pnlPreview.Controls.AddRange(new System.Windows.Forms.Control[] {pbPreview});
			pnlPreview.Location = new System.Drawing.Point(0, 30);
			pnlPreview.Size = new System.Drawing.Size(tpPreview.Size.Width, tpPreview.Size.Height - pnlPreview.Location.Y);
			pnlPreview.Name = "pnlPreview";
			pnlPreview.TabIndex = 0;
			// pbPreview
			pbPreview.Dock = System.Windows.Forms.DockStyle.Fill;
			pbPreview.Name = "pbPreview";
			pbPreview.Size = pnlPreview.Size;
			pbPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pbPreview.TabIndex = 0;
			pbPreview.TabStop = false;
			pbPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.pbPreview_Paint);
			pbPreview.Resize += new System.EventHandler(this.pbPreview_Resize);
			// pnlBottomLine
			pnlBottomLine.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			pnlBottomLine.BackColor = System.Drawing.SystemColors.ControlDark;
			pnlBottomLine.Location = new System.Drawing.Point(8, 320);
			pnlBottomLine.Name = "panel1";
			pnlBottomLine.Size = new System.Drawing.Size(492, 1);
			pnlBottomLine.TabIndex = 2;
			// btnOK
			btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnOK.Location = new System.Drawing.Point(344, 328);
			btnOK.Name = "btnOK";
			btnOK.TabIndex = 4;
			btnOK.Text = "OK";
			btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// btnCancel
			btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnCancel.Location = new System.Drawing.Point(424, 328);
			btnCancel.Name = "btnCancel";
			btnCancel.TabIndex = 5;
			btnCancel.Text = "Cancel";
			btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// ilXY
			ilXY.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			ilXY.ImageSize = new System.Drawing.Size(64, 64);
			ilXY.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilXY.ImageStream");
			ilXY.TransparentColor = System.Drawing.Color.Transparent;
			// ilBar
			ilBar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			ilBar.ImageSize = new System.Drawing.Size(64, 64);
			ilBar.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilBar.ImageStream");
			ilBar.TransparentColor = System.Drawing.Color.Transparent;
			// ilArea
			ilArea.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			ilArea.ImageSize = new System.Drawing.Size(64, 64);
			ilArea.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilArea.ImageStream");
			ilArea.TransparentColor = System.Drawing.Color.Transparent;
			// ilPie
			ilPie.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			ilPie.ImageSize = new System.Drawing.Size(64, 64);
			ilPie.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilPie.ImageStream");
			ilPie.TransparentColor = System.Drawing.Color.Transparent;
			// ilStock
			ilStock.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			ilStock.ImageSize = new System.Drawing.Size(64, 64);
			ilStock.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilStock.ImageStream");
			ilStock.TransparentColor = System.Drawing.Color.Transparent;
			// ilPolar
			ilPolar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			ilPolar.ImageSize = new System.Drawing.Size(64, 64);
			ilPolar.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilPolar.ImageStream");
			ilPolar.TransparentColor = System.Drawing.Color.Transparent;
			// btnBack
			btnBack.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnBack.Location = new System.Drawing.Point(160, 328);
			btnBack.Name = "btnBack";
			btnBack.TabIndex = 2;
			btnBack.Text = "< Back";
			btnBack.Visible = false;
			btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// btnNext
			btnNext.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnNext.Location = new System.Drawing.Point(240, 328);
			btnNext.Name = "btnNext";
			btnNext.TabIndex = 3;
			btnNext.Text = "Next >";
			btnNext.Visible = false;
			btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// pbSmallPreview
			pbSmallPreview.Location = new System.Drawing.Point(18, 192);
			pbSmallPreview.SetExpandedBounds(new System.Drawing.Rectangle(18, 192, 140, 106));
			pbSmallPreview.SetCollapsedBounds(new System.Drawing.Rectangle(18, 278, 140, 19));
			pbSmallPreview.SetDisplayText("Show small chart");
			pbSmallPreview.Name = "pbSmallPreview";
			pbSmallPreview.SetDropDownEnabled(true);
			pbSmallPreview.Size = new System.Drawing.Size(140, 106);
			pbSmallPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pbSmallPreview.TabIndex = 8;
			pbSmallPreview.TabStop = false;
			pbSmallPreview.AddStateChanged(new System.EventHandler(this.pbSmallPreview_StateChanged));
			// errorProvider
			errorProvider.DataMember = null;
			// cbHideText
			cbHideText.Anchor = System.Windows.Forms.AnchorStyles.None;
			cbHideText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbHideText.Location = new System.Drawing.Point(4, 1);
			cbHideText.Name = "cbHideText";
			cbHideText.Size = new System.Drawing.Size(96, 20);
			cbHideText.TabIndex = 6;
			cbHideText.Text = "Hide text";
			cbHideText.Visible = false;
			cbHideText.CheckedChanged += new System.EventHandler(this.cbHideText_CheckedChanged);
			// cbGrayscale
			cbGrayscale.Anchor = System.Windows.Forms.AnchorStyles.None;
			cbGrayscale.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			cbGrayscale.Location = new System.Drawing.Point(102, 1);
			cbGrayscale.Name = "cbGrayscale";
			cbGrayscale.Size = new System.Drawing.Size(140, 20);
			cbGrayscale.TabIndex = 7;
			cbGrayscale.Text = "Preview as Grayscale";
			cbGrayscale.Visible = false;
			cbGrayscale.CheckedChanged += new System.EventHandler(this.cbGrayscale_CheckedChanged);
			// pnlOpts
			pnlOpts.Controls.AddRange(new System.Windows.Forms.Control[] {tvMain, pbSmallPreview});
			// ChartWizard2Form
			this.AcceptButton = btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = btnCancel;
			this.ClientSize = new System.Drawing.Size(506, 359);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {btnNext, btnBack, btnCancel, btnOK, pnlBottomLine, tpPicker, pnlOpts});
			this.DockPadding.Top = 8;
			this.DockPadding.Bottom = 52;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MaximizeBox = true;
			this.MinimizeBox = false;
			this.Name = "ChartWizard2Form";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Chart Properties";
			this.Load += new System.EventHandler(this.ChartWizard_Load);
			this.Resize += new System.EventHandler(this.TreeChart2Form_Resize);
			this.SystemColorsChanged += new System.EventHandler(this.ChartWizard2_SystemColorsChanged);
			tpPicker.ResumeLayout(false);
			tpType.ResumeLayout(false);
			tpAxis.ResumeLayout(false);
			tpPlotArea.ResumeLayout(false);
			pnl3DView.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)udDepth).EndInit();
			((System.ComponentModel.ISupportInitialize)udRotation).EndInit();
			((System.ComponentModel.ISupportInitialize)udElev).EndInit();
			tpData.ResumeLayout(false);
			tpAxisAnno.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)udAxAnnoRot).EndInit();
			tpDataBinding.ResumeLayout(false);
			tpGridLines.ResumeLayout(false);
			pnlMajorGrid.ResumeLayout(false);
			pnlMinorGrid.ResumeLayout(false);
			tpScale.ResumeLayout(false);
			tpWiz2.ResumeLayout(false);
			tpComplexType.ResumeLayout(false);
			tpStyle.ResumeLayout(false);
			tpDataTable.ResumeLayout(false);
			tpPreview.ResumeLayout(false);
			pnlPreview.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Preview
		/// <summary>
		/// Reads true only when no suppression is pending. Writing false increments the counter and
		/// writing true decrements it, never below zero. So two nested false writes need two true
		/// writes before notifications resume.
		/// </summary>
		private bool fireChanged
		{
			get
			{
				return _fireChanged == 0;
			}
			set
			{
				if (value)
					_fireChanged--;
				else
					_fireChanged++;
				if (_fireChanged < 0)
					_fireChanged = 0;
			}
		}

		/// <summary>
		/// Renders the preview into a large bitmap for the Preview page and a small one for the
		/// side preview, the complex-type sample and the 3D view. With Hide text checked, titles,
		/// legend and axis labels are blanked only for the render and restored afterwards.
		/// </summary>
		private void ChartChanged()
		{
			if (_updating || _previewChart == null)
				return;

			// Both the reentry flag and the suppression counter are raised, because the property
			// writes below raise change events on the preview chart.
			_updating = true;
			fireChanged = false;
			bool showHeader = _previewChart.Header.Visible;
			bool showFooter = _previewChart.Footer.Visible;
			bool showLegend = _previewChart.Legend.Visible;
			TickLabelsEnum xTickLabels = _previewChart.ChartArea.AxisX.TickLabels;
			TickLabelsEnum yTickLabels = _previewChart.ChartArea.AxisY.TickLabels;
			TickLabelsEnum y2TickLabels = _previewChart.ChartArea.AxisY2.TickLabels;
			string xText = _previewChart.ChartArea.AxisX.Text;
			string yText = _previewChart.ChartArea.AxisY.Text;
			string y2Text =  _previewChart.ChartArea.AxisY2.Text;
			if (cbHideText.Checked)
			{
				_previewChart.Header.Visible = false;
				_previewChart.Footer.Visible = false;
				_previewChart.Legend.Visible = false;
				_previewChart.ChartArea.AxisX.TickLabels = TickLabelsEnum.None;
				_previewChart.ChartArea.AxisY.TickLabels = TickLabelsEnum.None;
				_previewChart.ChartArea.AxisY2.TickLabels = TickLabelsEnum.None;
				_previewChart.ChartArea.AxisX.Text = "";
				_previewChart.ChartArea.AxisY.Text = "";
				_previewChart.ChartArea.AxisY2.Text = "";
			}

			// free the previous images
			pbPreview.Image = null;
			// The picture boxes are cleared before the old bitmaps are disposed, so none of them
			// paints a disposed image.
			pbSmallPreview.Image = null;
			pbComplexTypes.Image = null;
			pbView3D.Image = null;
			if (_imgLarge != null)
				_imgLarge.Dispose();
			if (_imgSmall != null)
				_imgSmall.Dispose();

			if (pbPreview.Size != pnlPreview.Size)
				pbPreview.Size = pnlPreview.Size;

			if (_previewChart.Size != pbPreview.Size)
				_previewChart.Size = pbPreview.Size;

			// The large image is taken at the preview box size, which follows its panel.
			_imgLarge = _previewChart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp);
			pbPreview.Image = _imgLarge;

            // The small image is rendered at the tab control's size and always with antialiased
            // graphics; the flag is restored when it was off.
            if (_previewChart.Size != tpPicker.Size)
            {
                _previewChart.Size = tpPicker.Size;

                if (_previewChart.UseAntiAliasedGraphics)
                    _imgSmall = _previewChart.GetImage();
                else
                {
                    _previewChart.UseAntiAliasedGraphics = true;
                    _imgSmall = _previewChart.GetImage();
                    _previewChart.UseAntiAliasedGraphics = false;
                }
            }

			// A chart with no border of its own gets a sunken frame on the picture box; a bordered
			// chart is shown without one.
			if (_previewChart.Style.Border.BorderStyle == BorderStyleEnum.None)
				pbSmallPreview.SetBorderStyle(BorderStyle.Fixed3D);
			else pbSmallPreview.SetBorderStyle(BorderStyle.None);

			pbSmallPreview.Image = _imgSmall;

			if (tpPicker.SelectedTab == tpComplexType)
			{
				if (_previewChart.Style.Border.BorderStyle == BorderStyleEnum.None)
					pbComplexTypes.BorderStyle = BorderStyle.Fixed3D;
				else pbComplexTypes.BorderStyle = BorderStyle.None;
				
				pbComplexTypes.Image = _imgSmall;
			}

			if (tpPicker.SelectedTab == tpPlotArea)
			{
				if (_previewChart.Style.Border.BorderStyle == BorderStyleEnum.None)
					pbView3D.BorderStyle = BorderStyle.Fixed3D;
				else pbView3D.BorderStyle = BorderStyle.None;
			}

			pbView3D.Image = _imgSmall;

			if (cbHideText.Checked)
			{
				_previewChart.Header.Visible = showHeader;
				_previewChart.Footer.Visible = showFooter;
				_previewChart.Legend.Visible = showLegend;
				_previewChart.ChartArea.AxisX.TickLabels = xTickLabels;
				_previewChart.ChartArea.AxisY.TickLabels = yTickLabels;
				_previewChart.ChartArea.AxisY2.TickLabels = y2TickLabels;
				_previewChart.ChartArea.AxisX.Text = xText;
				_previewChart.ChartArea.AxisY.Text = yText;
				_previewChart.ChartArea.AxisY2.Text = y2Text;
			}
			// Balances the fireChanged=false above and clears the reentry guard.
			fireChanged = true;
			_updating = false;
		}

		// Pushes the values of the current page into the preview chart.
		private void SwitchTrees()
		{
			// The first installed page tells which page set is showing; that page's controls are
			// written into the preview chart. The data table may be first or, in wizard step 3,
			// second after tpData.
			if (tpPicker.TabPages[0] == tpGridLines)
			{
				AxisGridLines(false);
				return;
			}
			if (tpPicker.TabPages[0] == tpAxis || tpPicker.TabPages[0] == tpAxisAnno)
			{
				ProcessAxisTabPage(false);
				return;
			}
			if (tpPicker.TabPages[0] == tpStyle)
			{
				StyleProps(false);
				return;
			}
			if (tpPicker.TabPages[0] == tpDataTable || (tpPicker.TabPages.Count > 1 && tpPicker.TabPages[1] == tpDataTable))
			{
				ctlData.CommitChanges();
			}
		}

		/// <summary>
		/// Keeps the current node scrolled into view after nodes are added or removed, or the tree
		/// height changes.
		/// </summary>
		private void EnsureSelectedNodeVisible()
		{
			if (tvMain.SelectedNode != null)
				tvMain.SelectedNode.EnsureVisible();
		}

		/// <summary>
		/// Removes a parent node only once all its children are gone, so a parent survives while
		/// any of its sub-pages is enabled.
		/// </summary>
		private void removeAndHide(TreeNode nd)
		{
			if (nd.Nodes.Count == 0) 
				nd.Remove();
		}

		/// <summary>
		/// Defers a size change to the next timer tick, outside the current Resize event. Repeated
		/// writes before the tick keep only the last size.
		/// </summary>
		private System.Drawing.Size PostResize
		{
			set
			{
				_posts = value;
				if (_resizeTmr == null)
				{
					_resizeTmr = new System.Windows.Forms.Timer(_componentsContainer);
					_resizeTmr.Interval = 1;
					_resizeTmr.Tick += new EventHandler(resizeProc);
				}
				_resizeTmr.Start();
			}
		}

		/// <summary>
		/// One-shot: the timer is stopped first, then the pending size is applied, the panel's
		/// minimum size enforced and the preview re-rendered.
		/// </summary>
		private void resizeProc(object sender, System.EventArgs e)
		{
			_resizeTmr.Stop();
			this.Size = _posts;
			pnlOpts.ApplyMinimumSize();
			ChartChanged();
		}

		/// <summary>
		/// Keeps the tree panel at its share of the width. When the tree was shown or hidden while
		/// maximized, the restore also corrects the window width.
		/// </summary>
		private void TreeChart2Form_Resize(object sender, System.EventArgs e)
		{
			if (!_popup && _lastWindowSwitched != this.WindowState)
			{
				bool wasMaximized = _lastWindowSwitched == FormWindowState.Maximized;
				_lastWindowSwitched = this.WindowState;

				if (this.WindowState == FormWindowState.Maximized)
					_isTreeHiddenBeforeMaximize = pnlOpts.Collapsed;
				else if (this.WindowState == FormWindowState.Normal && wasMaximized && _isTreeHiddenBeforeMaximize != pnlOpts.Collapsed)
				{
					// Example with _ratio 0.3, client width 500 and collapsed width 20. If the
					// tree was hidden before maximizing, the form grows by (150 - 20) / 0.7 ≈ 186
					// pixels. Otherwise it shrinks by 150 - 20 = 130 pixels.
					double newWidth = 0d;

					if (_isTreeHiddenBeforeMaximize)
						newWidth = (_ratio * (this.ClientSize.Width) - pnlOpts.CollapsedWidth) / (1 - _ratio);
					else
						newWidth = pnlOpts.CollapsedWidth - _ratio * this.ClientSize.Width;

					this.PostResize = new Size(this.Size.Width + (int)Math.Round(newWidth), this.Size.Height);

					// The corrected size arrives later through PostResize, which re-renders, so
					// this pass does nothing more.
					return;
				}
			}

			if (_ratio > 0)
			{
				// Only an expanded, non-toggling panel is resized. The gaps on each side of
				// tpPicker (val1, val2) are preserved.
				if (!pnlOpts.Collapsed && !pnlOpts.ToggleEnabled)
				{
					int val1 = tpPicker.Left - pnlOpts.Right;
					int val2 = this.ClientSize.Width - tpPicker.Right;

					this.SuspendLayout();
					pnlOpts.SuspendLayout();
					tpPicker.SuspendLayout();

					// Example: ratio 0.316 and client width 800 give a tree width of 253.
					int treeWidth = (int)Math.Round(_ratio * (this.ClientSize.Width));

					// change the order by width to avoid flicker of the tree panel
					if (treeWidth < pnlOpts.Width)
						pnlOpts.Width = treeWidth;

					tpPicker.Left = pnlOpts.Left + treeWidth + val1;
					tpPicker.Width = this.ClientSize.Width - tpPicker.Left - val2;

					if (treeWidth > pnlOpts.Width)
						pnlOpts.Width = treeWidth;

					pnlOpts.ResumeLayout();
					tpPicker.ResumeLayout();
					this.ResumeLayout();
				}

				//the chart may have changed sizes;
				//we need to update the image
				ChartChanged();
			}
		}

		/// <summary>
		/// Completes setup once the form exists. It caches nodes before pruning, removes nodes for
		/// disabled pages, loads images, renders the first preview, selects the requested node and
		/// hooks the data events.
		/// </summary>
		private void ChartWizard_Load(object sender, System.EventArgs e)
		{
			if (!_popup)
			{
				_nodeGroup0Data = tvMain.Nodes[1];
				_nodeGroup1Data = tvMain.Nodes[2];
				
				_nodeAxisX = tvMain.Nodes[3];
				_nodeAxisY = tvMain.Nodes[4];
				_nodeAxisY2 = tvMain.Nodes[5];
			}
			// Pruning runs from the deepest and last children back to node 0. Removing a node then
			// never shifts the indexes of nodes still to be checked; for example Legend (2) goes
			// before Footer (1) and Header (0).
			if (TreeNodes != PropertyPageFlags.All)
			{
				tvMain.Nodes[0].Tag = PropertyPageFlags.GallerySimple;
				tvMain.Nodes[1].Tag = PropertyPageFlags.Group0Data;
				tvMain.Nodes[1].Nodes[0].Tag = PropertyPageFlags.Group0DataBinding;
				tvMain.Nodes[1].Nodes[1].Tag = PropertyPageFlags.Group0DataTable;
				tvMain.Nodes[2].Tag = PropertyPageFlags.Group1Data;
				tvMain.Nodes[2].Nodes[0].Tag = PropertyPageFlags.Group1DataBinding;
				tvMain.Nodes[2].Nodes[1].Tag = PropertyPageFlags.Group1DataTable;

				//Here we remove the nodes corresponding with the inactive flags

				if ((TreeNodes & PropertyPageFlags.AppearancePlotArea) == 0)
					tvMain.Nodes[6].Nodes[3].Nodes.RemoveAt(0);

				if ((TreeNodes & PropertyPageFlags.AppearanceChartArea) == 0)
					removeAndHide(tvMain.Nodes[6].Nodes[3]);

				if ((TreeNodes & PropertyPageFlags.AppearanceLegend) == 0)
					tvMain.Nodes[6].Nodes.RemoveAt(2);

				if ((TreeNodes & PropertyPageFlags.AppearanceFooter) == 0)
					tvMain.Nodes[6].Nodes.RemoveAt(1);

				if ((TreeNodes & PropertyPageFlags.AppearanceHeader) == 0)
					tvMain.Nodes[6].Nodes.RemoveAt(0);

				if ((TreeNodes & PropertyPageFlags.Appearance) == 0)
					removeAndHide(tvMain.Nodes[6]);

				if ((TreeNodes & PropertyPageFlags.AxisY2GridLines) == 0)
					tvMain.Nodes[5].Nodes.RemoveAt(0);

				// An axis node survives while any of its axis, scale or annotation pages is
				// enabled; removeAndHide also keeps it while its Gridlines child remains.
				if (!hasFlags(PropertyPageFlags.AxisY2)
					&& !hasFlags(PropertyPageFlags.AxisY2Scale)
					&& !hasFlags(PropertyPageFlags.AxisY2Anno))
					removeAndHide(tvMain.Nodes[5]);

				if ((TreeNodes & PropertyPageFlags.AxisYGridLines) == 0)
					tvMain.Nodes[4].Nodes.RemoveAt(0);

				if (!hasFlags(PropertyPageFlags.AxisY)
					&& !hasFlags(PropertyPageFlags.AxisYScale)
					&& !hasFlags(PropertyPageFlags.AxisYAnno))
					removeAndHide(tvMain.Nodes[4]);

				if ((TreeNodes & PropertyPageFlags.AxisXGridLines) == 0)
					tvMain.Nodes[3].Nodes.RemoveAt(0);

				if (!hasFlags(PropertyPageFlags.AxisX)
					&& !hasFlags(PropertyPageFlags.AxisXScale)
					&& !hasFlags(PropertyPageFlags.AxisXAnno))
					removeAndHide(tvMain.Nodes[3]);

				if ((TreeNodes & PropertyPageFlags.Group1DataTable) == 0)
					tvMain.Nodes[2].Nodes.RemoveAt(1);

				if ((TreeNodes & PropertyPageFlags.Group1DataBinding) == 0)
					tvMain.Nodes[2].Nodes.RemoveAt(0);

				if ((TreeNodes & PropertyPageFlags.Group1Data) == 0)
					removeAndHide(tvMain.Nodes[2]);

				if ((TreeNodes & PropertyPageFlags.Group0DataTable) == 0)
					tvMain.Nodes[1].Nodes.RemoveAt(1);

				if ((TreeNodes & PropertyPageFlags.Group0DataBinding) == 0)
					tvMain.Nodes[1].Nodes.RemoveAt(0);

				if ((TreeNodes & PropertyPageFlags.Group0Data) == 0)
					removeAndHide(tvMain.Nodes[1]);

				// The gallery node goes only when neither the simple nor the complex gallery is
				// enabled.
				if (!hasFlags(PropertyPageFlags.GallerySimple) && !hasFlags(PropertyPageFlags.GalleryComplex))
					tvMain.Nodes.RemoveAt(0);
			}

			// These pages draw a one-pixel separator at their top edge through DrawTabPage.
			tpAxis.Paint += new PaintEventHandler(DrawTabPage);
			tpAxisAnno.Paint += new PaintEventHandler(DrawTabPage);
			tpData.Paint += new PaintEventHandler(DrawTabPage);
			tpDataBinding.Paint += new PaintEventHandler(DrawTabPage);
			tpDataTable.Paint += new PaintEventHandler(DrawTabPage);
			tpGridLines.Paint += new PaintEventHandler(DrawTabPage);
			tpPlotArea.Paint += new PaintEventHandler(DrawTabPage);
			tpStyle.Paint += new PaintEventHandler(DrawTabPage);
			tpType.Paint += new PaintEventHandler(DrawTabPage);
			tpComplexType.Paint += new PaintEventHandler(DrawTabPage);

			LoadImages();

			if (_popup)
				pbSmallPreview.SetDropDownEnabled(false);

			ChartChanged();
			tvMain.ExpandAll();

			// Selects the gallery entries that match the preview chart's current type.
			WizardProps2.FindInGallery(_previewChart, lbChartTypes, lbSubTypes);

			btnAxCompass.SetIsOneDirection(true);

			if (tvMain.Nodes.Count > 0)
				tvMain.SelectedNode = tvMain.Nodes[0];

			ctlData.DataGrid.CurrentCellChanged += new EventHandler(SerDataBinding_Enter);

			// The Group1 data node and the AxisY2 node are shown only when group 1 already has
			// series.
			if (!_popup)
				IsGroup1Visible = _previewChart.ChartGroups[1].ChartData.SeriesList.Count > 0;

			Size treeSize = tvMain.Size;
			tvMain.Size = new Size(8, treeSize.Height);
			tvMain.Size = treeSize;

			// The binding editor gets the source-binding state and re-renders the preview when its
			// binding changes.
			bindingEditor1.s = _isSourceBinding;
			bindingEditor1.DataBindingChanged += new EventHandler(OnDataSourceChanged);

			ComboBoxFiller();
			ActiveTreeNode();

			if (!_popup)
				btnNext.Enabled = false;

			Cursor.Current = Cursors.Default;

			ctlData.DataChanged += new EventHandler(ctlData_DataChanged);
			// A Preview-only request ends on the Preview tab, not the gallery page.
			if (_ActiveNode == PropertyPageFlags.Preview)
				this.tpPicker.SelectedTab = this.tpPreview;
		}

		/// <summary>
		/// Data grid edits are committed to the preview and rendered, and Apply is enabled. This
		/// happens only in editor mode and while notifications are not suppressed.
		/// </summary>
		private void ctlData_DataChanged(object sender, EventArgs e)
		{
			if (fireChanged && !_popup)
			{
				btnNext.Enabled = true;
				ctlData.CommitChanges();
				ChartChanged();
			}
		}

		// Select the pages that correspond to the selected tree node.
		private void tvMain_AfterSelect(object sender,
			System.Windows.Forms.TreeViewEventArgs e)
		{
			// Replaces the visible tab pages with the set for the selected node, loading each
			// page's controls from the preview chart on the way.
			System.Windows.Forms.TabPage[] LBtpp = null;

			if (_popup)
			{
				// May reselect the parent step node and return early; the reselect raises this
				// handler again for the parent.
				tpNodes();

				switch (tvMain.Nodes.IndexOf(e.Node))
				{
					case 0:
						LBtpp = new TabPage[]{tpType, tpPreview};
						break;
					// Step 2 loads the chart element boxes from the preview before its page is
					// installed.
					case 1:
						LBtpp = new TabPage[]{tpWiz2, tpPreview};
						tpType_Setup3D(true);
						break;
					// Step 3 shows the binding page when data binding was chosen in step 2,
					// otherwise the data table, always after the series page.
					case 2:
						if (cbWizDB.Checked)
						{
							LBtpp = new TabPage[]{tpData, tpDataBinding, tpPreview};
							SomeStaff_Click();
						}
						else
							LBtpp = new TabPage[]{tpData, tpDataTable, tpPreview};

						tpData_SomeStaff2();

						if (ctlData.Chart != _previewChart)
							ctlData.Chart = _previewChart;
						break;
				}

				cbHideText.Visible = false;
				pbSmallPreview.Visible = true;
				cbGrayscale.Visible = false;
				tpPicker.Enabled = false;
				tpPicker.SelectedTab = null;
				tpPicker.TabPages.Clear();
				// During the swap tpPicker is disabled, so tpPicker_SelectedIndexChanged ignores
				// the intermediate selection changes.
				if (LBtpp != null && LBtpp.Length > 0 && LBtpp[0] != null)
				{
					tpPicker.TabPages.AddRange(LBtpp);
					tpPicker.Enabled = true;
					LBtpp[0].Focus();
				}
				fireChanged = true;
				return;
			}

			PropertyPageFlags flags = (PropertyPageFlags)e.Node.Tag;
			// len counts the pages for the node. Most nodes need one, the gallery two when both
			// galleries are enabled, and axis nodes one per enabled sub-page. Preview adds one at
			// the end. For example, AxisX with AxisX and AxisXScale plus Preview gives 3: tpAxis,
			// tpScale, tpPreview.
			int len = 1;
			switch (flags)
			{
				case PropertyPageFlags.GallerySimple:
					if (hasFlags(PropertyPageFlags.GallerySimple) && hasFlags(PropertyPageFlags.GalleryComplex))
						len = 2;
					break;
				case PropertyPageFlags.AxisX:
					len = 0;
					if (hasFlags(PropertyPageFlags.AxisX))
						len ++;
					if (hasFlags(PropertyPageFlags.AxisXScale))
						len ++;
					if (hasFlags(PropertyPageFlags.AxisXAnno))
						len ++;
					// With only gridlines enabled for the axis, one slot is kept so the axis node
					// still shows a page.
					if (hasFlags(PropertyPageFlags.AxisXGridLines) && len == 0)
						len ++;
					break;
				case PropertyPageFlags.AxisY:
					if (!hasFlags(PropertyPageFlags.AxisY))
						len --;
					if (hasFlags(PropertyPageFlags.AxisYScale))
						len ++;
					if (hasFlags(PropertyPageFlags.AxisYAnno))
						len ++;
					if (hasFlags(PropertyPageFlags.AxisYGridLines) && len == 0)
						len ++;
					break;
				case PropertyPageFlags.AxisY2:
					if (!hasFlags(PropertyPageFlags.AxisY2))
						len --;
					if (hasFlags(PropertyPageFlags.AxisY2Scale))
						len ++;
					if (hasFlags(PropertyPageFlags.AxisY2Anno))
						len ++;
					if (hasFlags(PropertyPageFlags.AxisY2GridLines) && len == 0)
						len ++;
					break;
			}
			if (hasFlags(PropertyPageFlags.Preview))
				len ++;

			LBtpp = new TabPage[len];
			if (hasFlags(PropertyPageFlags.Preview))
				LBtpp[len - 1] = tpPreview;

			int k = 0;
			switch (flags)
			{
				case PropertyPageFlags.GallerySimple:
					if (hasFlags(PropertyPageFlags.GallerySimple))
						LBtpp[k++] = tpType;
					if (hasFlags(PropertyPageFlags.GalleryComplex))
						LBtpp[k++] = tpComplexType;
					break;
				// Group must be set before tpData_SomeStaff2 because it reads Group; a pending
				// SeriesIndex is applied afterwards and cleared.
				case PropertyPageFlags.Group0Data:
					Group = _previewChart.ChartGroups[0];
					LBtpp[0] = tpData;
					tpData_SomeStaff2();
					if (_activeDataIdx != -1)
					{
						lbDataSeries.SelectedIndex = _activeDataIdx;
						_activeDataIdx = -1;
					}
					break;
				case PropertyPageFlags.Group1Data:
					Group = _previewChart.ChartGroups[1];
					LBtpp[0] = tpData;
					tpData_SomeStaff2();
					if (_activeDataIdx != -1)
					{
						lbDataSeries.SelectedIndex = _activeDataIdx;
						_activeDataIdx = -1;
					}
					break;
				case PropertyPageFlags.Group0DataBinding:
					Group = _previewChart.ChartGroups[0];
					SomeStaff_Click();
					LBtpp[0] = tpDataBinding;
					break;
				case PropertyPageFlags.Group1DataBinding:
					Group = _previewChart.ChartGroups[1];
					SomeStaff_Click();
					LBtpp[0] = tpDataBinding;
					break;
				case PropertyPageFlags.Group0DataTable:
					ctlData.GroupIndex = 0;
					LBtpp[0] = tpDataTable;
					ctlData.Chart = _previewChart;
					break;
				case PropertyPageFlags.Group1DataTable:
					ctlData.GroupIndex = 1;
					LBtpp[0] = tpDataTable;
					ctlData.Chart = _previewChart;
					break;
				case PropertyPageFlags.AxisX:
					if (hasFlags(PropertyPageFlags.AxisX))
						LBtpp[k++] = tpAxis;
					if (hasFlags(PropertyPageFlags.AxisXScale))
						LBtpp[k++] = tpScale;
					if (hasFlags(PropertyPageFlags.AxisXAnno))
						LBtpp[k++] = tpAxisAnno;
					// Fallback for an axis node whose only enabled sub-page is gridlines: the axis
					// page fills the reserved slot.
					if (k == 0 && LBtpp.Length > 0) LBtpp[k++] = tpAxis;
					tpAxis.Text = LocalizationStrings.a("Axis") + " X";
					Axis = _previewChart.ChartArea.AxisX;
					break;
				case PropertyPageFlags.AxisY:
					if (hasFlags(PropertyPageFlags.AxisY))
						LBtpp[k++] = tpAxis;
					if (hasFlags(PropertyPageFlags.AxisYScale))
						LBtpp[k++] = tpScale;
					if (hasFlags(PropertyPageFlags.AxisYAnno))
						LBtpp[k++] = tpAxisAnno;
					if (k == 0 && LBtpp.Length > 0) LBtpp[k++] = tpAxis;
					tpAxis.Text = LocalizationStrings.a("Axis") + " Y";
					Axis = _previewChart.ChartArea.AxisY;
					break;
				case PropertyPageFlags.AxisY2:
					if (hasFlags(PropertyPageFlags.AxisY2))
						LBtpp[k++] = tpAxis;
					if (hasFlags(PropertyPageFlags.AxisY2Scale))
						LBtpp[k++] = tpScale;
					if (hasFlags(PropertyPageFlags.AxisY2Anno))
						LBtpp[k++] = tpAxisAnno;
					if (k == 0 && LBtpp.Length > 0) LBtpp[k++] = tpAxis;
					tpAxis.Text = LocalizationStrings.a("Axis") + " Y2";
					Axis = _previewChart.ChartArea.AxisY2;
					break;
				// Setting Axis loads the axis pages too; AxisGridLines(true) then loads the
				// gridline controls for the same axis.
				case PropertyPageFlags.AxisXGridLines:
					tpGridLines.Text = String.Format(LocalizationStrings.a("Gridlines - [Axis {0}]"), "X");
					Axis = _previewChart.ChartArea.AxisX;
					AxisGridLines(true);
					LBtpp[0] = tpGridLines;
					break;
				case PropertyPageFlags.AxisYGridLines:
					tpGridLines.Text = String.Format(LocalizationStrings.a("Gridlines - [Axis {0}]"), "Y");
					Axis = _previewChart.ChartArea.AxisY;
					AxisGridLines(true);
					LBtpp[0] = tpGridLines;
					break;
				case PropertyPageFlags.AxisY2GridLines:
					tpGridLines.Text = String.Format(LocalizationStrings.a("Gridlines - [Axis {0}]"), "Y2");
					Axis = _previewChart.ChartArea.AxisY2;
					AxisGridLines(true);
					LBtpp[0] = tpGridLines;
					break;
				case PropertyPageFlags.Appearance:
					Style = _previewChart.Style;
					tpStyle.Text = LocalizationStrings.a("Appearance");
					LBtpp[0] = tpStyle;
					break;
				case PropertyPageFlags.AppearanceHeader: 
					Style = _previewChart.Header.Style;
					tpStyle.Text = LocalizationStrings.a("Appearance [Header]");
					LBtpp[0] = tpStyle;
					break;
				case PropertyPageFlags.AppearanceFooter:
					Style = _previewChart.Footer.Style;
					tpStyle.Text = LocalizationStrings.a("Appearance [Footer]");
					LBtpp[0] = tpStyle;
					break;
				case PropertyPageFlags.AppearanceLegend:
					Style = _previewChart.Legend.Style;
					tpStyle.Text = LocalizationStrings.a("Appearance [Legend]");
					LBtpp[0] = tpStyle;
					break;
				case PropertyPageFlags.AppearanceChartArea:
					Style = _previewChart.ChartArea.Style;
					tpStyle.Text = LocalizationStrings.a("Appearance [ChartArea]");
					LBtpp[0] = tpStyle;
					break;
				case PropertyPageFlags.AppearancePlotArea:
					tpPlotArea.Text = LocalizationStrings.a("Appearance [PlotArea]");
					PlotAreaProperties(true);
					LBtpp[0] = tpPlotArea;
					// The small preview is hidden while the 3D view picture shows the same render.
					pbSmallPreview.Visible = !pbView3D.Visible;
					break;
			}
				
			if (LBtpp != null && LBtpp.Length > 0)
			{
				// Pages are rebuilt only when the first page changes or more than four are
				// showing, so moving between nodes that share a first page keeps the current tab.
				if (LBtpp[0] != tpPicker.TabPages[0] || tpPicker.TabPages.Count > 4)
				{
					tpPicker.Enabled = false;
					tpPicker.SelectedTab = null;
					tpPicker.TabPages.Clear();
					tpPicker.TabPages.AddRange(LBtpp);
					tpPicker.Enabled = true;
					tpPicker_SelectedIndexChanged(this, System.EventArgs.Empty);
				}
			}
			// Balances the fireChanged=false set in tvMain_BeforeSelect.
			fireChanged = true;
		}

		/// <summary>
		/// Refreshes the page just selected. Data pages reload from the preview, the gallery
		/// reselects the current type, and Preview commits pending edits before rendering.
		/// </summary>
		private void tpPicker_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (tpPicker.SelectedTab == null || !tpPicker.Enabled)
				return;

			cbHideText.Visible = false;
			cbGrayscale.Visible = false;

			if (tpPicker.SelectedTab == tpDataTable)
				ctlData.Reload();
			else if (tpPicker.SelectedTab == tpDataBinding)
				SomeStaff_Click();
			else if (tpPicker.SelectedTab == tpType)
				WizardProps2.FindInGallery(_previewChart, lbChartTypes, lbSubTypes);
			else if (tpPicker.SelectedTab == tpComplexType)
			{
				pbComplexTypes.Image = _imgSmall;
				ComplexType_Setup();
			}
			else if (tpPicker.SelectedTab == tpPreview)
			{
				cbHideText.Visible = true;
				cbGrayscale.Visible = true;
				// Edits are committed first in wizard mode or when Apply is already enabled, that
				// is when there are uncommitted edits.
				if (_popup || btnNext.Enabled)
					SwitchTrees();
				ChartChanged();
			}

			// The side preview is hidden on pages that show their own chart image: complex types,
			// Preview, and the plot area while its 3D picture is visible.
			if (tpPicker.SelectedTab != tpPlotArea)
			{
				pbSmallPreview.Visible = tpPicker.SelectedTab != tpComplexType && tpPicker.SelectedTab != tpPreview;
				return;
			}
			pbSmallPreview.Visible = !pbView3D.Visible;
		}

		/// <summary>
		/// Commits the current page, then copies the preview into the target: data source, chart
		/// layout, and antialiasing flags. changed records whether anything differed. The
		/// background image and the image array taken before the copy are put back afterwards.
		/// </summary>
		private void UpdateChart()
		{
			SwitchTrees();
			bool changed = false;
			Image backgroundImage = _chart.BackgroundImage;
			_chart.x();
			Image[] images = ChartDesignHelper.a(_chart);
			if (_chart.DataSource != _previewChart.DataSource)
			{
				changed = true;
				_chart.DataSource = _previewChart.DataSource;
				// For a web chart the chosen candidate is also written to the web chart's
				// DataSource property.
				if (_chart.m_webChart != null && cboxDataSource.SelectedIndex != -1)
					WebDataSource = _allDataSources[cboxDataSource.SelectedIndex];
			}
			string chartString = _previewChart.SaveChartToString();
			// A change is detected by comparing hash codes of the saved strings. On a difference
			// the string is loaded into the target and becomes the new baseline, so a later Apply
			// reloads only after further edits.
			if (_hashCode.GetHashCode() != chartString.GetHashCode())
			{
				changed = true;
				_chart.LoadChartFromString(chartString);
				_hashCode = chartString;
			}
			if (_chart.UseAntiAliasedText != _previewChart.UseAntiAliasedText)
			{
				changed = true;
				_chart.UseAntiAliasedText = _previewChart.UseAntiAliasedText;
			}
			if (_chart.UseAntiAliasedGraphics != _previewChart.UseAntiAliasedGraphics)
			{
				changed = true;
				_chart.UseAntiAliasedGraphics = _previewChart.UseAntiAliasedGraphics;
			}
			// An enabled tooltip is switched off and on again after the reload.
			if (_chart.ToolTip.Enabled)
			{
				_chart.ToolTip.Enabled = false;
				_chart.ToolTip.Enabled = true;
			}
			ChartDesignHelper.a(_chart, images);
			((C1.Win.DorviRoBase.baseChart)_chart).a(changed);
			if (_chart.BackgroundImage != backgroundImage)
				_chart.BackgroundImage = backgroundImage;
		}

		/// <summary>
		/// Copies the preview into the chart and closes with OK.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			UpdateChart();
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Closes without copying; the button's DialogResult makes ShowDialog return Cancel, though
		/// earlier Apply clicks have already reached the chart.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Commits the leaving page's controls before the selection changes, with notifications
		/// suppressed until tvMain_AfterSelect restores them.
		/// </summary>
		private void tvMain_BeforeSelect(object sender,
			TreeViewCancelEventArgs e)
		{
			fireChanged = false;
			if (tpPicker.TabPages.Count > 0)
				SwitchTrees();
		}

		/// <summary>
		/// The tree height follows the small preview's expanded or collapsed state and ends 4
		/// pixels above it.
		/// </summary>
		private void pbSmallPreview_StateChanged(object sender, System.EventArgs e)
		{
			tvMain.Size = new Size(tvMain.Size.Width, pbSmallPreview.Location.Y - tvMain.Location.Y - 4);
			EnsureSelectedNodeVisible();
		}
		#endregion

		internal bool IsPopup
		{
			get
			{
				return _isPopup;
			}
			set
			{
				_isPopup = value;
			}
		}

		/// <summary>
		/// When IsPopup is set, a deactivation request (wParam zero) is answered with 1 and not
		/// passed on, so the frame is not redrawn as inactive.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if (_isPopup)
			{
				int msg = m.Msg;
				if (msg == WmNcActivate && m.WParam == System.IntPtr.Zero)
				{
					m.Result = (System.IntPtr)1;
					return;
				}
			}
			base.WndProc(ref m);
		}

		#region Locale changes
		/// <summary>
		/// Re-renders so the preview picks up the new system colors.
		/// </summary>
		private void ChartWizard2_SystemColorsChanged(object sender, System.EventArgs e)
		{
			this.ChartChanged();
		}
		#endregion

		#region Misc stuff
		/// <summary>
		/// Replaces the image list contents with the images from ChartImages. The gallery lists not
		/// configured in InitializeComponent get a 64x64 size first, instead of the 16x16 default.
		/// </summary>
		private void LoadImages()
		{
			ChartDesignHelper.a(ilTree, ChartImages.r());
			ChartDesignHelper.a(ilChartTypes, ChartImages.q());
			ChartDesignHelper.a(ilXY, ChartImages.o());
			ChartDesignHelper.a(ilBar, ChartImages.n());
			ChartDesignHelper.a(ilArea, ChartImages.m());
			ChartDesignHelper.a(ilStock, ChartImages.l());
			ChartDesignHelper.a(ilLine, ChartImages.p());
			ChartDesignHelper.a(ilPie, ChartImages.k());
			ChartDesignHelper.a(ilPolar, ChartImages.j());
			ilGantt.ImageSize = new Size(64, 64);
			ChartDesignHelper.a(ilGantt, ChartImages.i());
			ilColumn.ImageSize = new Size(64, 64);
			ChartDesignHelper.a(ilColumn, ChartImages.g());
			ilStep.ImageSize = new Size(64, 64);
			ChartDesignHelper.a(ilStep, ChartImages.h());
			ilDoughnut.ImageSize = new Size(64, 64);
			ChartDesignHelper.a(ilDoughnut, ChartImages.f());
			ilCylinder.ImageSize = new Size(64, 64);
			ChartDesignHelper.a(ilCylinder, ChartImages.e());
			ilCone.ImageSize = new Size(64, 64);
			ChartDesignHelper.a(ilCone, ChartImages.d());
			ilPyramid.ImageSize = new Size(64, 64);
			ChartDesignHelper.a(ilPyramid, ChartImages.c());
		}

		private void cbHideText_CheckedChanged(object sender, System.EventArgs e)
		{
			ChartChanged();
		}

		private void cbGrayscale_CheckedChanged(object sender, System.EventArgs e)
		{
			ChartChanged();
		}

		private void pbPreview_Resize(object sender, System.EventArgs e)
		{
			ChartChanged();
		}

		/// <summary>
		/// Draws the already shown image again through a color matrix when grayscale is on. Each
		/// output channel is 0.3 R + 0.59 G + 0.11 B; pure red (255, 0, 0) becomes about 76 in all
		/// three channels.
		/// </summary>
		private void pbPreview_Paint(object sender, PaintEventArgs e)
		{
			if (cbGrayscale.Checked)
			{
				if (grayAttr == null)
				{
					grayAttr = new System.Drawing.Imaging.ImageAttributes();
					System.Drawing.Imaging.ColorMatrix matrix = new System.Drawing.Imaging.ColorMatrix(new float[][]
						{
							new float[] {0.3f, 0.3f, 0.3f, 0f, 0f},
							new float[] {0.59f, 0.59f, 0.59f, 0f, 0f},
							new float[] {0.11f, 0.11f, 0.11f, 0f, 0f},
							new float[] {0f, 0f, 0f, 1f, 0f, 0f},
							new float[] {0f, 0f, 0f, 0f, 1f, 0f},
							new float[] {0f, 0f, 0f, 0f, 0f, 1f}
						});
					grayAttr.SetColorMatrix(matrix);
				}
				PictureBox pb = sender as PictureBox;
				if (pb != null)
					e.Graphics.DrawImage(pb.Image, pb.ClientRectangle, 0, 0, pb.Image.Width, pb.Image.Height, GraphicsUnit.Pixel, grayAttr);
			}
		}

		/// <summary>
		/// Draws a one-pixel ControlDark line at y = 1 across the page.
		/// </summary>
		private void DrawTabPage(object sender, PaintEventArgs e)
		{
			TabPage page = sender as TabPage;
			if (page != null)
				e.Graphics.FillRectangle(SystemBrushes.ControlDark, 0, 1, page.Width, 1);
		}

		// highlights the selected wizard step
		private void tpNodes()
		{
			// Only step nodes are kept selected: a selected child redirects to its parent, and the
			// reselect runs AfterSelect again.
			if (tvMain.SelectedNode != null && tvMain.SelectedNode.Nodes.Count == 0)
			{
				tvMain.SelectedNode = tvMain.SelectedNode.Parent;
				return;
			}
			// The selected step and its child are drawn in ControlText, the others dimmed.
			// BeginUpdate limits this to one repaint.
			tvMain.BeginUpdate();
			foreach (TreeNode node in tvMain.Nodes)
			{
				Color color = node.IsSelected ? SystemColors.ControlText : SystemColors.ControlDark;
				foreach (TreeNode node2 in node.Nodes)
					node2.ForeColor = color;
				node.ForeColor = color;
			}
			tvMain.EndUpdate();
		}

		/// <summary>
		/// Replaces the page tree with three non-clickable wizard steps, each with one description
		/// child. Roots use a bold font 1.2 times larger (8.25 pt becomes 9.9 pt), children a
		/// regular font. The tree is disabled, so steps change only through Back and Next.
		/// </summary>
		private void convertToXPStyle()
		{
			tvMain.Size = new Size(tvMain.Size.Width, 176);
			tvMain.BorderStyle = BorderStyle.Fixed3D;
			tvMain.BackColor = this.BackColor;
			tvMain.ForeColor = SystemColors.ControlDark;
			tvMain.ShowLines = false;
			tvMain.HideSelection = true;
			tvMain.Scrollable = false;

			tvMain.Font = new Font(tvMain.Font.FontFamily, 1.2f * tvMain.Font.Size, FontStyle.Bold, tvMain.Font.Unit);
			Font f2 = new Font(tvMain.Font.FontFamily, tvMain.Font.Size, FontStyle.Regular, tvMain.Font.Unit);
		    
			tvMain.Nodes.Clear();
			tvMain.ImageList = null;
            
			TreeNode rootNode = new TreeNode(LocalizationStrings.a("Step 1"));
            TreeNode subNode = new TreeNode(LocalizationStrings.a("Choose chart type"));
			subNode.NodeFont = f2;
			rootNode.Nodes.Add(subNode);
			tvMain.Nodes.Add(rootNode);

			rootNode = new TreeNode(LocalizationStrings.a("Step 2"));
			subNode = new TreeNode(LocalizationStrings.a("Setup chart"));
			subNode.NodeFont = f2;
			rootNode.Nodes.Add(subNode);
			tvMain.Nodes.Add(rootNode);

			rootNode = new TreeNode(LocalizationStrings.a("Step 3"));
			subNode = new TreeNode(LocalizationStrings.a("Edit chart data"));
			subNode.NodeFont = f2;
			rootNode.Nodes.Add(subNode);
			tvMain.Nodes.Add(rootNode);

			tvMain.Enabled = false;
		}	

		/// <summary>
		/// Editor mode: shifts OK left and places Cancel and Apply to its right, 12 pixels apart.
		/// With the designed OK at x 344 and the default width 75, OK moves to 245, Cancel to 332
		/// and Apply to 419. The Next button becomes Apply.
		/// </summary>
		private void InitializeNonPopup()
		{
			int dx = 12;

			this.btnOK.Location = new Point(btnOK.Location.X - btnOK.Size.Width - 2*dx, btnOK.Location.Y);
			this.btnCancel.Location = new Point(btnOK.Right + dx, btnCancel.Location.Y);
			this.btnNext.Location = new Point(btnCancel.Right + dx, btnNext.Location.Y);
			
			this.btnNext.Visible = true;
			this.btnNext.Text = LocalizationStrings.a("Apply");
			this.btnNext.Enabled = false;

			_previewChart.ChartChanged += new EventHandler(ApplyDelayer);
		}

		/// <summary>
		/// Enables Apply when the preview chart reports a change outside suppressed updates.
		/// </summary>
		private void ApplyDelayer(object sender, EventArgs e)
		{
			if (fireChanged && !_popup)
				btnNext.Enabled = true;
		}

		/// <summary>
		/// Wizard mode: step tree, Back disabled until step 2, Finish replaces OK.
		/// </summary>
		private void InitializePopup()
		{
			_dosw = true;

			this.convertToXPStyle();
			this.btnBack.Visible = true;
			this.btnBack.Enabled = false;
			this.btnNext.Visible = true;
			tpPicker.Appearance = TabAppearance.Normal;
			tpPicker.HotTrack = false;
			this.Text = LocalizationStrings.a("Chart Wizard");
			btnOK.Text = LocalizationStrings.a("Finish");
			pbSmallPreview.Visible = true;
		}
		#endregion

		#region Chart elements
		/// <summary>
		/// With useDefaults true, fills the step 2 element boxes from the preview; otherwise writes
		/// them back and re-renders. Axis boxes are hidden for a pie group 0.
		/// </summary>
		private void tpType_Setup3D(bool useDefaults)
		{
			if (useDefaults)
			{
				bool hs = !(_previewChart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie);
                tbWizAxisX.Visible = hs;
                cbWizAxisX.Visible = hs;
                tbWizAxisY.Visible = hs;
                cbWizAxisY.Visible = hs;
                tbWizAxisX.Text = _previewChart.ChartArea.AxisX.Text;
                cbWizAxisX.Checked = _previewChart.ChartArea.AxisX.Visible;
                tbWizAxisY.Text = _previewChart.ChartArea.AxisY.Text;
                cbWizAxisY.Checked = _previewChart.ChartArea.AxisY.Visible;

                tbWizHeader.Text = _previewChart.Header.Text;
                // A header counts as shown only when it is visible and has text. Otherwise the box
                // gets sample text so enabling it shows something.
                cbWizHeader.Checked = _previewChart.Header.Visible && _previewChart.Header.Text.Length > 0;
                if (!cbWizHeader.Checked && _previewChart.Header.Text.Length == 0)
                    tbWizHeader.Text = "Header text";
				
                tbWizFooter.Text = _previewChart.Footer.Text;
                cbWizFooter.Checked = _previewChart.Footer.Visible && _previewChart.Footer.Text.Length > 0;
                if (!cbWizFooter.Checked && _previewChart.Footer.Text.Length == 0)
                    tbWizFooter.Text = "Footer text";

                tbWizLegend.Text = _previewChart.Legend.Text;
                cbWizLegend.Checked = _previewChart.Legend.Visible;

                // Data binding defaults from the chart only on the first step 2 visit; later
                // visits keep the user's choice.
                if (_dosw)
                {
                    _dosw = false;
                    cbWizDB.Checked = (_previewChart.DataSource != null || _previewChart.DataSource as string == string.Empty);
                }
			}
			else
			{
                _previewChart.ChartArea.AxisX.Text = tbWizAxisX.Text;
                _previewChart.ChartArea.AxisX.Visible = cbWizAxisX.Checked;
                _previewChart.ChartArea.AxisY.Text = tbWizAxisY.Text;
                _previewChart.ChartArea.AxisY.Visible = cbWizAxisY.Checked;

                _previewChart.Header.Text = tbWizHeader.Text;
                // A checked header or footer with empty text stays hidden.
                _previewChart.Header.Visible = cbWizHeader.Checked && tbWizHeader.Text.Length > 0;

                _previewChart.Footer.Text = tbWizFooter.Text;
                _previewChart.Footer.Visible = cbWizFooter.Checked && tbWizFooter.Text.Length > 0;

                _previewChart.Legend.Text = tbWizLegend.Text;
                _previewChart.Legend.Visible = cbWizLegend.Checked;

                // Binding uses the target chart's data source; unchecking clears the preview's
                // source.
                if (cbWizDB.Checked)
                    _previewChart.DataSource = _chart.DataSource;
                else _previewChart.DataSource = null;

                ChartChanged();
			}
		}

		/// <summary>
		/// Acts only while the step 2 page is selected, so filling the boxes from the chart while
		/// another page is current does not write them back.
		/// </summary>
		private void WizardElements_Changed(object sender,
			System.EventArgs e)
		{
			if (tpPicker.SelectedTab == tpWiz2)
				tpType_Setup3D(false);
		}
		#endregion

		#region Buttons
		/// <summary>
		/// In the wizard it moves to the next step and updates Back and Next. In the editor it is
		/// Apply: copy to the chart and disable until the next change.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if (_popup)
			{
				if (tvMain.SelectedNode.NextNode != null)
				{
					tvMain.SelectedNode = tvMain.SelectedNode.NextNode;
					btnNext.Enabled = (tvMain.SelectedNode.NextNode != null);
					btnBack.Enabled = true;
				}
			}
			else
			{
				UpdateChart();
				btnNext.Enabled = false;
			}
		}
		
		/// <summary>
		/// Moves to the previous step; Next is enabled again.
		/// </summary>
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			if (tvMain.SelectedNode.PrevNode != null)
			{
				tvMain.SelectedNode = tvMain.SelectedNode.PrevNode;
				btnBack.Enabled = tvMain.SelectedNode.PrevNode != null;
				btnNext.Enabled = true;
			}
		}
		#endregion

		#region Axes stuff
		/// <summary>
		/// Loads the axis, scale and annotation pages from _axis (useDefaults) or writes them back.
		/// Nothing happens while a call is running or when no axis is selected.
		/// </summary>
		private void ProcessAxisTabPage(bool useDefaults)
		{
			if (_atpupd || _axis == null)
				return;
			_atpupd = true;

			// The combos are filled lazily with the enum names, so SelectedItem can be parsed
			// straight back into the enum.
			if (this.cboxAxFmt.Items.Count == 0)
			{
				this.cboxAxFmt.Items.AddRange(System.Enum.GetNames(typeof(C1.Win.DorviRo.FormatEnum)));
			}
			if (cboxAxMethod.Items.Count == 0)
			{
				this.cboxAxMethod.Items.AddRange(System.Enum.GetNames(typeof(C1.Win.DorviRo.AnnotationMethodEnum)));
			}

			if (useDefaults)
			{
				tbAxMax.Text = _axis.Max.ToString();
				cbAxMaxAuto.Checked = _axis.AutoMax;
				tbAxMin.Text = _axis.Min.ToString();
				cbAxMinAuto.Checked = _axis.AutoMin;
				tbAxMajor.Text = _axis.UnitMajor.ToString();
				cbAxMajorAuto.Checked = _axis.AutoMajor;
				tbAxMinor.Text = _axis.UnitMinor.ToString();
				cbAxMinorAuto.Checked = _axis.AutoMinor;
				tbAxOrigin.Text = _axis.Origin.ToString();
				cbAxOriginAuto.Checked = _axis.AutoOrigin;
				cbAxVisible.Checked = _axis.Visible;
				cbAxLog.Checked = _axis.IsLogarithmic;
				cbAxReversed.Checked = _axis.Reversed;
				cbAxOnTop.Checked = _axis.OnTop;
				btnAxCompass.SetPosition(_axis.Compass);
				btnAxColor.a(_axis.ForeColor);
				tbAxTitle.Text = _axis.Text;
				btnAxFont.SetSelectedFont(_axis.Font);
				cboxAxFmt.SelectedItem = _axis.AnnoFormat.ToString();
				cboxAxMethod.SelectedItem = _axis.AnnoMethod.ToString();
				tbAxFMT.Text = _axis.AnnoFormatString;
				udAxAnnoRot.Value = (decimal)(_axis.AnnotationRotation);
			}
			else 
			{
				// Auto flags are written first and the preview rendered. The boxes of automatic
				// values then show what the axis reports, and manual values are parsed from the
				// text.
				_axis.Compass =	btnAxCompass.GetPosition();
				_axis.AutoMax = cbAxMaxAuto.Checked;
				_axis.AutoMin = cbAxMinAuto.Checked;
				_axis.AutoMajor = cbAxMajorAuto.Checked;
				_axis.AutoMinor = cbAxMinorAuto.Checked;
				_axis.AutoOrigin = cbAxOriginAuto.Checked;
				_axis.Visible = cbAxVisible.Checked;
				_axis.IsLogarithmic = cbAxLog.Checked;
				_axis.Reversed = cbAxReversed.Checked;
				_axis.OnTop = cbAxOnTop.Checked;
				ChartChanged();

				if (_axis.AutoMax)
					tbAxMax.Text = _axis.Max.ToString();
				else
				{
					// Unparsable text is ignored and the axis keeps its previous value.
					try
					{
						_axis.Max = double.Parse(tbAxMax.Text);
					}
					catch
					{
					}
				}
				if (_axis.AutoMin)
					tbAxMin.Text = _axis.Min.ToString();
				else
				{
					try
					{
						_axis.Min = double.Parse(tbAxMin.Text);
					}
					catch
					{
					}
				}
				if (_axis.AutoMajor)
					tbAxMajor.Text = _axis.UnitMajor.ToString();
				else
				{
					try
					{
						_axis.UnitMajor = double.Parse(tbAxMajor.Text);
					}
					catch
					{
					}
				}
				if (_axis.AutoMinor)
					tbAxMinor.Text = _axis.UnitMinor.ToString();
				else
				{
					try
					{
						_axis.UnitMinor = double.Parse(tbAxMinor.Text);
					}
					catch
					{
					}
				}
				if (_axis.AutoOrigin)
					tbAxOrigin.Text = _axis.Origin.ToString();
				else
				{
					try
					{
						_axis.Origin = double.Parse(tbAxOrigin.Text);
					}
					catch
					{
					}
				}

				_axis.ForeColor = btnAxColor.a();
				_axis.Text = tbAxTitle.Text;
				_axis.AnnoFormat = (C1.Win.DorviRo.FormatEnum) System.Enum.Parse(typeof(C1.Win.DorviRo.FormatEnum), cboxAxFmt.SelectedItem as String);
				_axis.AnnoMethod = (C1.Win.DorviRo.AnnotationMethodEnum) System.Enum.Parse(typeof(C1.Win.DorviRo.AnnotationMethodEnum), cboxAxMethod.SelectedItem as String);
				_axis.AnnoFormatString = tbAxFMT.Text;
				_axis.AnnotationRotation = (int)udAxAnnoRot.Value;
				_axis.Font = btnAxFont.GetSelectedFont();
			}
			_atpupd = false;
		}

		/// <summary>
		/// Loads one gridline block from grid or writes it back. While spacing is automatic the box
		/// shows defVal, the axis unit passed in; for example, a major unit of 10 shows 10.
		/// </summary>
		private void ProcessGridTab(bool useDefaults,
			ChartGridStyle grid, 
			System.Windows.Forms.CheckBox cbVis, 
			System.Windows.Forms.CheckBox cbAuto, 
			System.Windows.Forms.TextBox tb,
			double defVal,
			LinePatternPicker tbLine)
		{
			if (useDefaults)
			{
				if(grid.AutoSpace)
					tb.Text = defVal.ToString();
				else tb.Text = grid.Spacing.ToString();
				cbVis.Checked = grid.Visible;
				cbAuto.Checked = grid.AutoSpace;
				tbLine.LineColor = grid.Color;
				tbLine.LineWidth = grid.Thickness;
				tbLine.LinePattern = grid.Pattern;
				return;
			}

			grid.Visible = cbVis.Checked;
			grid.AutoSpace = cbAuto.Checked;
			if (grid.AutoSpace)
				tb.Text = defVal.ToString();
			else
			{
				try
				{
					grid.Spacing = double.Parse(tb.Text);
				}
				catch
				{
				}
			}
			grid.Color = tbLine.LineColor;
			grid.Thickness = tbLine.LineWidth;
			grid.Pattern = tbLine.LinePattern;
		}

		bool _GridstpUpd = false;

		/// <summary>
		/// The major block uses the axis major unit as its automatic spacing and the minor block
		/// the minor unit.
		/// </summary>
		private void AxisGridLines(bool useDefaults)
		{
			if (_GridstpUpd || this.Axis == null)
				return;

			_GridstpUpd = true;

			ProcessGridTab(useDefaults, this.Axis.GridMajor, this.cbAxXMajorGridVisible, 
				this.cbAxXMajorGridSpacingAuto, this.tbAxXMajorGridSpacing, 
				this.Axis.UnitMajor, btnAxXMajorLine);

			ProcessGridTab(useDefaults, this.Axis.GridMinor, this.cbAxXMinorGridVisible, 
				this.cbAxXMinorGridSpacingAuto, this.tbAxXMinorGridSpacing, 
				this.Axis.UnitMinor, btnAxXMinorLine);

			_GridstpUpd = false;
		}

		/// <summary>
		/// Every assignment reloads the axis pages, even for the same axis.
		/// </summary>
		private C1.Win.DorviRo.Axis Axis
		{
			get { return _axis; }
			set 
			{ 
				if (_axis != value)
				{
					_axis = value;
				}
				
				ProcessAxisTabPage(true);
			}
		}

		/// <summary>
		/// Maps a numeric box to its auto checkbox, or null for any other box.
		/// </summary>
		System.Windows.Forms.CheckBox Spacing2Auto(System.Windows.Forms.TextBox tb)
		{
			System.Windows.Forms.CheckBox res = null;
			if (tb != null)
			{
				if (tb == this.tbAxMin)
					res = cbAxMinAuto;
				else if (tb == this.tbAxMax)
					res = cbAxMaxAuto;
				else if (tb == this.tbAxMajor)
					res = cbAxMajorAuto;
				else if (tb == this.tbAxMinor)
					res = cbAxMinorAuto;
				else if (tb == this.tbAxOrigin)
					res = cbAxOriginAuto;
				else if (tb == this.tbAxXMajorGridSpacing)
					res = cbAxXMajorGridSpacingAuto;
				else if (tb == this.tbAxXMinorGridSpacing)
					res = cbAxXMinorGridSpacingAuto;
			}
			return res;
		}

		/// <summary>
		/// TextChanged is attached only while the box has focus, so programmatic text writes during
		/// loading do not clear the auto checkbox.
		/// </summary>
		private void tbTDMinMax_Enter(object sender, System.EventArgs e)
		{
			(sender as System.Windows.Forms.TextBox).TextChanged += new System.EventHandler(tbTDMinMax_TextChanged);
		}

		private void tbTDMinMax_Leave(object sender, System.EventArgs e)
		{
			(sender as System.Windows.Forms.TextBox).TextChanged -= new System.EventHandler(tbTDMinMax_TextChanged);
		}

		/// <summary>
		/// Typing into a box with auto checked unchecks it. The marker tag makes that checkbox's
		/// CheckedChanged handlers return early; the original tag is restored afterwards.
		/// </summary>
		private void tbTDMinMax_TextChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.TextBox tb0 = sender as System.Windows.Forms.TextBox;
			System.Windows.Forms.CheckBox cb = Spacing2Auto(tb0);
			if (cb != null && cb.Checked)
			{
				// suppress the processing in the CheckedChanged handlers
				object temp = cb.Tag;
				cb.Tag = "textchanging";
				cb.Checked = false;
				cb.Tag = temp;
			}
		}

		// used for the scale CheckedChanged events
		private void tpTD_Changed(object sender, System.EventArgs e)
		{
			System.Windows.Forms.CheckBox cb0 = sender as System.Windows.Forms.CheckBox;
			if (cb0 != null && cb0.Tag is string && (string)cb0.Tag == "textchanging")
				return;
			ProcessAxisTabPage(false);
		}

		/// <summary>
		/// Rejects unparsable input, a minimum not below the maximum, a maximum not above the
		/// minimum, and an origin outside [Min, Max]. On rejection the auto checkbox is set and the
		/// page rewritten, so the automatic value returns. Example: with Max 100, typing 150 as Min
		/// re-enables auto minimum. The event is never cancelled, so focus can leave.
		/// </summary>
		private void tbTDMinMax_Validating(object sender,
			System.ComponentModel.CancelEventArgs e)
		{
			System.Windows.Forms.TextBox tb0 = sender as System.Windows.Forms.TextBox;
			if (tb0 != null)
			{
				System.Windows.Forms.CheckBox cb = Spacing2Auto(tb0);
				try 
				{
					double val = double.Parse(tb0.Text);
					if ((tb0 == tbAxMin && val >= this.Axis.Max)
						|| (tb0 == tbAxMax && val <= this.Axis.Min)
						|| (tb0 == tbAxOrigin && val < this.Axis.Min)
						|| (tb0 == tbAxOrigin && val > this.Axis.Max))
						throw new Exception();
				}
				catch
				{
					if (cb != null)
					{
						cb.Checked = true;
						ProcessAxisTabPage(false);
					}
					return ;
				}
				// Accepted text the user edited turns auto off.
				if (tb0.Modified && cb != null)
					cb.Checked = false;
			}
		}

		private void tbTDMinMax_Validated(object sender, 
			System.EventArgs e)
		{
			ProcessAxisTabPage(false);
		}

		/// <summary>
		/// Gridline checkboxes and spacing boxes write the gridline page, unless the change came
		/// from typing in a spacing box.
		/// </summary>
		private void GridstpControlsChanged(object sender, 
			System.EventArgs e)
		{
			System.Windows.Forms.CheckBox cb0 = sender as System.Windows.Forms.CheckBox;
			if (cb0 != null && cb0.Tag is string && (string)cb0.Tag == "textchanging")
				return;
			AxisGridLines(false);
			ChartChanged();
		}

		// Toggle controls with selecting a method of specifying annotations
		private void cbAxMethod_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(cboxAxMethod.SelectedItem.ToString() == AnnotationMethodEnum.Values.ToString())
			{
				btnAxLabels.Visible = false;
				cboxAxFmt.Visible = true;
				tbAxFMT.Visible = true;
				lblAxFmt.Visible = true;
				lblAxFmtStr.Visible = true;
			}
			else
			{
				btnAxLabels.Visible = true;
				cboxAxFmt.Visible = false;
				tbAxFMT.Visible = false;
				lblAxFmt.Visible = false;
				lblAxFmtStr.Visible = false;
			}
			ProcessAxisTabPage(false);
			ChartChanged();
		}

		/// <summary>
		/// Opens the registered UI type editor for the axis value labels; the form-based context
		/// serves as both type descriptor context and service provider. The preview is re-rendered
		/// afterwards.
		/// </summary>
		private void btnAxLabels_Click(object sender, EventArgs e)
		{
			if(this.Axis != null)
			{
				System.Drawing.Design.UITypeEditor x = (System.Drawing.Design.UITypeEditor)System.ComponentModel.TypeDescriptor.GetEditor(this.Axis.ValueLabels, typeof(System.Drawing.Design.UITypeEditor));
			
				EditorServiceContext anp = new EditorServiceContext(this);
				x.EditValue(anp, anp, this.Axis.ValueLabels);
				this.ChartChanged();
			}
		}

		/// <summary>
		/// During ProcessAxisTabPage's own writes the nested call returns at once and _atpupd is
		/// still set, so no extra render happens.
		/// </summary>
		private void AxisControlChanged(object sender,System.EventArgs e)
		{
			ProcessAxisTabPage(false);
			if(!_atpupd)
				ChartChanged();
		}
		
		private void cbAxXGridLine_CheckedChanged(object sender, System.EventArgs e)
		{
			AxisGridLines(false);
			if (!_GridstpUpd)
				ChartChanged();
		}
		#endregion

		#region Style
		/// <summary>
		/// Every assignment reloads the appearance page for the chosen style.
		/// </summary>
		private Style Style
		{
			get { return _style; }
			set 
			{
				_style = value;
				
				StyleProps(true);
			}
		}
		
		/// <summary>
		/// Loads or writes the appearance page for _style. The controls shown depend on which
		/// element owns the style: titles and the legend get visible, text and position; the legend
		/// also gets orientation. The chart style reuses cbAA as Antialiasing, the chart area style
		/// as Inverted.
		/// </summary>
		private void StyleProps(bool useDefaults)
		{
			if (_style == null || _spFeed)
				return;

			_spFeed = true;

			Title titl = null;
			Legend legn = null;
			bool antiAFeatureAvailable = this.Style == _previewChart.Style;
			bool legendStyle = this.Style == _previewChart.Legend.Style;
			bool invertedFeatureAvailable = this.Style == _previewChart.ChartArea.Style;
			
			cbAA.Visible = antiAFeatureAvailable || invertedFeatureAvailable;
			lblStyleOrientation.Visible = legendStyle;
			cboxStyleOrientation.Visible = legendStyle;
			if (this.Style == _previewChart.Header.Style)
				titl = _previewChart.Header;
			else if (this.Style == _previewChart.Footer.Style)
				titl = _previewChart.Footer;
			else if (legendStyle)
			{
				legn = _previewChart.Legend;
				if (cboxStyleOrientation.Items.Count == 0)
					cboxStyleOrientation.Items.AddRange(System.Enum.GetNames(typeof(LegendOrientationEnum)));
			}
			else if (antiAFeatureAvailable)
			{
				cbAA.Checked = _previewChart.UseAntiAliasedText || _previewChart.UseAntiAliasedGraphics;
				cbAA.Text = LocalizationStrings.a("Antialiasing");
			}
			else if (invertedFeatureAvailable)
			{
				cbAA.Text = LocalizationStrings.a("Inverted");
				cbAA.Checked = _previewChart.ChartArea.Inverted;
			}

			bool isTitle = titl != null || legn != null;
			cbStyleVisible.Visible = isTitle;
			tbStyleText.Visible = isTitle;
			btnStyleCompass.Visible = isTitle;
			lblStyleText.Visible = isTitle;

			if (useDefaults)
			{
				btnStyleFC.a(_style.ForeColor);
				btnStyleFill.ApplyStyle(_style);
				btnStyleBorder.js(_style);
				btnStyleFont.SetSelectedFont(_style.Font);

				if(titl != null)
				{
					cbStyleVisible.Checked = titl.Visible;
					tbStyleText.Text = titl.Text;
					btnStyleCompass.SetPosition(titl.Compass);
				}
				else if(legn != null)
				{
					cbStyleVisible.Checked = legn.Visible;
					tbStyleText.Text = legn.Text;
					btnStyleCompass.SetPosition(legn.Compass);
					cboxStyleOrientation.SelectedItem = legn.Orientation.ToString();
				}
			}
			else
			{
				// Color and font are written only when they differ from the style's current
				// values.
				if (_style.ForeColor != btnStyleFC.a())
					_style.ForeColor = btnStyleFC.a();

				btnStyleFill.WriteStyle(_style);
				btnStyleBorder.b(_style);
				
				if (_style.Font != btnStyleFont.GetSelectedFont())
					_style.Font = btnStyleFont.GetSelectedFont();

				if(titl != null)
				{
					titl.Visible = cbStyleVisible.Checked;
					titl.Text = tbStyleText.Text;
					titl.Compass = btnStyleCompass.GetPosition();
				}
				else if(legn != null)
				{
					legn.Visible = cbStyleVisible.Checked;
					legn.Text = tbStyleText.Text;
					legn.Compass = btnStyleCompass.GetPosition();
					// Orientation is written only when an item is selected.
					if(cboxStyleOrientation.SelectedItem != null)
						legn.Orientation = (LegendOrientationEnum) System.Enum.Parse(typeof(LegendOrientationEnum), cboxStyleOrientation.SelectedItem as String);
				}
			}
			_spFeed = false;
		}

		private void StyleChanged(object sender, System.EventArgs e)
		{
			StyleProps(false);
			if (!_spFeed)
				ChartChanged();
		}

		/// <summary>
		/// For the chart style both antialiasing flags follow the checkbox; for the chart area
		/// style it sets Inverted and re-renders.
		/// </summary>
		private void cbSerAntialiasing_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.Style == _previewChart.Style)
			{
				_previewChart.UseAntiAliasedText = cbAA.Checked;
				_previewChart.UseAntiAliasedGraphics = cbAA.Checked;
				return;
			}
			if (this.Style == _previewChart.ChartArea.Style)
			{
				_previewChart.ChartArea.Inverted = cbAA.Checked;
				ChartChanged();
			}
		}
		#endregion
		
		#region ChartGroup stuff (tpData control)
		/// <summary>
		/// The getter falls back to group 0 when no group was chosen; the setter also retargets the
		/// binding editor.
		/// </summary>
		private ChartGroup Group
		{
			get
			{
				if (_chartGroup == null)
					return _previewChart.ChartGroups[0];
				return _chartGroup; 
			}
			set
			{
				_chartGroup = value;
				bindingEditor1.Group = _chartGroup;
			}
		}
		
		/// <summary>
		/// Group 1 counts as visible while its data node is in the tree. Showing it re-inserts that
		/// node at 2 and the AxisY2 node at 5 when their flags allow, and relabels the group 0
		/// node; hiding removes both.
		/// </summary>
		private bool IsGroup1Visible
		{
			get
			{
				return tvMain.Nodes.Contains(_nodeGroup1Data);
			}
			set
			{
				if (value)
				{
					if (!IsGroup1Visible)
					{
						if (hasFlags(PropertyPageFlags.Group1Data) && !tvMain.Nodes.Contains(_nodeGroup1Data))
						{
							tvMain.Nodes.Insert(2, _nodeGroup1Data);
							_nodeGroup1Data.Expand();
						}
						if (hasFlags(PropertyPageFlags.AxisY2) && !tvMain.Nodes.Contains(_nodeAxisY2))
						{
							tvMain.Nodes.Insert(5, _nodeAxisY2);
							_nodeAxisY2.Expand();
						}
					}
					_nodeGroup0Data.Text = LocalizationStrings.a("Data") + " [Group0]";
				}
				else
				{
					if (tvMain.Nodes.Contains(_nodeGroup1Data))
						tvMain.Nodes.Remove(_nodeGroup1Data);
					if (tvMain.Nodes.Contains(_nodeAxisY2))
						tvMain.Nodes.Remove(_nodeAxisY2);
					_nodeGroup0Data.Text = LocalizationStrings.a("Data");
				}
				EnsureSelectedNodeVisible();
			}
		}

		/// <summary>
		/// Rebuilds the series page from Group: binding editor, color generation, stacking, the
		/// series list with one swatch per series, and the controls that suit the group type. The
		/// preview is re-rendered afterwards.
		/// </summary>
		private void tpData_SomeStaff2()
		{
			_serStpUpd = true;
			// The binding editor is shown only when the preview has a data source that is not an
			// empty string.
			bindingEditor1.Visible = _previewChart.DataSource != null && _previewChart.DataSource as string != string.Empty;

			if (bindingEditor1.Chart == null)
				bindingEditor1.Chart = _previewChart;
			
			bindingEditor1.Group = Group;
			btnColorGen.SetGeneration(_previewChart.ColorGeneration);
			cbStacked.Checked = Group.Stacked;

			int selIdx = lbDataSeries.SelectedIndex;
			lbDataSeries.BeginUpdate();
			// Images and items are rebuilt together, so image i belongs to series i.
			ilSeries.Images.Clear();
			lbDataSeries.Items.Clear();
			// add all the series of the group into the list
			for(int i=0; i<Group.ChartData.SeriesList.Count; i++)
			{
				ChartDataSeries series = Group.ChartData[i];
				lbDataSeries.Items.Add(series);
				Bitmap bmp = ChartDesignHelper.a(ilSeries.ImageSize,
					series, Group, _previewChart.ChartArea.PlotArea.ForeColor, _previewChart.ChartArea.PlotArea.BackColor);
				ilSeries.Images.Add(bmp);
			}
			// The old selection is clamped to the new list. Example: index 3 selected and one
			// series removed from four leaves index 2; an empty list selects nothing.
			if (selIdx < 0)
				selIdx = 0;
			else if (selIdx >= lbDataSeries.Items.Count)
				selIdx = lbDataSeries.Items.Count - 1;

			if (Group.ChartData.SeriesList.Count > 0)
			{
				// When ChartDesignHelper.b(Group) is true, symbol and smoothing are hidden. HiLo,
				// Candle and HiLoOpenClose keep the line picker; the other types show the fill
				// swatch in its place.
				if (ChartDesignHelper.b(Group))
				{
					btnSymbol.Visible = false;
					cbLineSmoothed.Visible = false;
					if (Group.ChartType == Chart2DTypeEnum.HiLo
						|| Group.ChartType == Chart2DTypeEnum.Candle
						|| Group.ChartType == Chart2DTypeEnum.HiLoOpenClose)
					{
						btnLine.Visible = true;
						btnSerColor.Visible = false;
					}
					else
					{
						btnLine.Visible = false;
						btnSerColor.Visible = true;
						btnSerColor.Location = btnLine.Location;
					}
				}
				else
				{
					btnSymbol.Visible = true;
					cbLineSmoothed.Visible = true;
					btnLine.Visible = true;
					btnSerColor.Visible = false;
				}

				tbSerLabel.Visible = true;
				lblSerText.Visible = true;
				btnRemoveSeries.Enabled = true;
			}
			else
			{
				btnSymbol.Visible = false;
				cbLineSmoothed.Visible = false;
				btnLine.Visible = false;
				btnSerColor.Visible = false;
				tbSerLabel.Visible = false;
				lblSerText.Visible = false;
				btnRemoveSeries.Enabled = false;
				// An empty group 1 syncs the tree with the group's Visible flag.
				if (Group.Equals(_previewChart.ChartGroups[1]))
					this.IsGroup1Visible = Group.Visible;
			}
			
			lbDataSeries.EndUpdate();
			if (selIdx < lbDataSeries.Items.Count) lbDataSeries.SelectedIndex = selIdx;
			
			ChartChanged();

			_serStpUpd = false;
			ctlSerList_SomeStaff2();
		}

		/// <summary>
		/// Tells the designer which series is selected, keyed by the group's drawing order. Skipped
		/// during a rebuild, with nothing selected, or without a designer UI.
		/// </summary>
		private void ctlSerList_SomeStaff2()
		{
			if (lbDataSeries.SelectedIndex >= 0 && !_serStpUpd && _dProvider != null && _dProvider.DesignerUIObject != null)
				_dProvider.UpdateDesignerUI(Group.DrawingOrder, lbDataSeries.SelectedIndex);
		}

		/// <summary>
		/// Loads the line, fill, symbol, label and smoothing controls from the selected series. A
		/// series with no points is flagged on its label.
		/// </summary>
		private void lbDataSeries_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lbDataSeries.SelectedIndex >= 0)
			{
				btnRemoveSeries.Enabled = true;

				ChartDataSeries ser = Group.ChartData[lbDataSeries.SelectedIndex];
                
				btnLine.LineColor = ser.LineStyle.Color;
				btnSerColor.CurrentFill = ser.FillStyle;
				btnSerColor.Color1 = ser.FillStyle.Color1;
				btnSerColor.Color2 = ser.FillStyle.Color2;

				// A gradient fill clears hatch handling, and a hatch fill clears the gradient. Any
				// other fill type clears both on the swatch.
				switch (ser.FillStyle.FillType)
				{
					case FillTypeEnum.Gradient:
						btnSerColor.GradientStyle = ser.FillStyle.GradientStyle;
						break;
					case FillTypeEnum.Hatch:
						btnSerColor.GradientStyle = GradientStyleEnum.None;
						btnSerColor.HatchStyle = ser.FillStyle.HatchStyle;
						break;
					default:
						btnSerColor.GradientStyle = GradientStyleEnum.None;
						btnSerColor.HatchStyle = HatchStyleEnum.None;
						break;
				}

				btnSerColor.Invalidate();
				
				btnLine.LinePattern = ser.LineStyle.Pattern;
				btnLine.LineWidth = ser.LineStyle.Thickness;

				btnSymbol.b(ser.SymbolStyle.Color);
				btnSymbol.a(ser.SymbolStyle.Size);
				btnSymbol.a(ser.SymbolStyle.Shape);
				btnSymbol.a(ser.SymbolStyle.OutlineColor);
				btnSymbol.b(ser.SymbolStyle.OutlineWidth);
				tbSerLabel.Text = ser.Label;
				cbLineSmoothed.Checked = (ser.FitType == FitTypeEnum.Spline); 

				tpPlotArea_Ajusting(lblSerText, ser.PointData.Length == 0);

				bindingEditor1.DataSeries = ser;
			}
			ctlSerList_SomeStaff2();
		}

		/// <summary>
		/// The info text is non-empty only after a subtype has been applied; clicking it replaces
		/// the group's data with sample data.
		/// </summary>
		private void lblTypeInfo_Click(object sender,
			System.EventArgs e)
		{
			if (lblTypeInfo.Text.Length > 0)
			{
				DefsFiller();
			}
		}
		#endregion
		
		#region Sample data
		/// <summary>
		/// Yes/No warning that existing data will be lost; true only for Yes.
		/// </summary>
		internal static bool ConfirmDataLoss()
		{
			return MessageBox.Show(LocalizationStrings.a("Current data will be lost. Continue?"),
				LocalizationStrings.a("Warning"),
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Warning) == DialogResult.Yes;
		}

		/// <summary>
		/// After confirmation, clears the group's series and calls EnsureSampleData with
		/// _defaultSet reset, then re-renders.
		/// </summary>
		private void DefsFiller()
		{
			if (ConfirmDataLoss())
			{
				ChartData cd = Group.ChartData;
				cd._defaultSet = false;
				cd.SeriesList.Clear();
				cd.EnsureSampleData();
				ChartChanged();
			}
		}
		#endregion

		#region Series Type Modifications
		/// <summary>
		/// Copies the line picker's color, pattern and width to the selected series and rebuilds
		/// the list so its swatch updates.
		/// </summary>
		private void btnSerLine_Click(object sender, System.EventArgs e)
		{
			if (lbDataSeries.SelectedIndex >= 0)
			{
				ChartDataSeries newSeries = Group.ChartData[lbDataSeries.SelectedIndex];

				newSeries.LineStyle.Color = btnLine.DisplayColor;
				newSeries.LineStyle.Pattern = btnLine.LinePattern;
				newSeries.LineStyle.Thickness = btnLine.LineWidth;
				
				tpData_SomeStaff2();
			} 
		}

		/// <summary>
		/// Copies the symbol settings from btnSymbol to the selected series and rebuilds the list.
		/// </summary>
		private void btnSerSymbol_Click(object sender, EventArgs e)
		{
			if (lbDataSeries.SelectedIndex >= 0)
			{
				ChartDataSeries newSeries = Group.ChartData[lbDataSeries.SelectedIndex];
				newSeries.SymbolStyle.Color = btnSymbol.e();
				newSeries.SymbolStyle.Size = btnSymbol.a();
				newSeries.SymbolStyle.Shape = btnSymbol.c();
				newSeries.SymbolStyle.OutlineColor = btnSymbol.d();
				newSeries.SymbolStyle.OutlineWidth = btnSymbol.b();

				tpData_SomeStaff2();
			}
		}

		/// <summary>
		/// Color generation is chart-wide; the rebuild refreshes every series swatch.
		/// </summary>
		private void btnSerChStyle_Click(object sender, EventArgs e)
		{
			_previewChart.ColorGeneration = btnColorGen.GetGeneration();
			tpData_SomeStaff2();
		}

		/// <summary>
		/// The new series copies the previous last series' line pattern. If that series drew a line
		/// without symbols, the new one has no symbol either. The new series is selected
		/// afterwards.
		/// </summary>
		private void btnAddSeries_Click(object sender, EventArgs e)
		{
			ChartDataSeries lastSeries = null;
			int count = Group.ChartData.SeriesList.Count;
			if (count > 0)
				lastSeries = Group.ChartData.SeriesList[count - 1];

			ChartDataSeries series = Group.ChartData.SeriesList.AddNewSeries();
			if (lastSeries != null)
			{
				if (lastSeries.SymbolStyle.Shape == SymbolShapeEnum.None && lastSeries.LineStyle.Pattern != LinePatternEnum.None)
					series.SymbolStyle.Shape = SymbolShapeEnum.None;
				series.LineStyle.Pattern = lastSeries.LineStyle.Pattern;
			}
			tpData_SomeStaff2();
			lbDataSeries.SelectedItem = series;
		}

		/// <summary>
		/// Removes the selected series; the rebuild clamps the selection onto the shorter list.
		/// </summary>
		private void btnRemoveSeries_Click(object sender, EventArgs e)
		{
			if (lbDataSeries.SelectedIndex >= 0)
			{
				ChartDataSeries series = Group.ChartData[lbDataSeries.SelectedIndex];
				Group.ChartData.SeriesList.Remove(series);
				tpData_SomeStaff2();
			}
		}

		/// <summary>
		/// Writes the label on every keystroke without re-rendering.
		/// </summary>
		private void tbSerText_TextChanged(object sender, System.EventArgs e)
		{
			if (lbDataSeries.SelectedIndex >= 0)
				Group.ChartData[lbDataSeries.SelectedIndex].Label = tbSerLabel.Text;
		}

		/// <summary>
		/// Only switches between Line and Spline; any other fit type is left as it is.
		/// </summary>
		private void cbLineSmoothed_CheckedChanged(object sender, System.EventArgs e)
		{
			if (lbDataSeries.SelectedIndex >= 0)
			{
				ChartDataSeries ser = Group.ChartData[lbDataSeries.SelectedIndex];
				if (cbLineSmoothed.Checked)
				{
					if (ser.FitType == FitTypeEnum.Line)
						ser.FitType = FitTypeEnum.Spline;
				}
				else if (ser.FitType == FitTypeEnum.Spline)
					ser.FitType = FitTypeEnum.Line;
				
				ChartChanged();
			}
		}

		/// <summary>
		/// Gradient takes precedence over hatch, and hatch over solid: a swatch with both a
		/// gradient and a hatch set becomes a gradient fill.
		/// </summary>
		private void btnSerFill_Click(object sender, System.EventArgs e)
		{
			if (lbDataSeries.SelectedIndex >= 0)
			{
				ChartDataSeries series = Group.ChartData[lbDataSeries.SelectedIndex];
				series.FillStyle.Color1 = btnSerColor.Color1;
				series.FillStyle.Color2 = btnSerColor.Color2;

				if(btnSerColor.GradientStyle != GradientStyleEnum.None)
				{
					series.FillStyle.FillType = FillTypeEnum.Gradient;
					series.FillStyle.GradientStyle = btnSerColor.GradientStyle;
				}
				else if(btnSerColor.HatchStyle != HatchStyleEnum.None)
				{
					series.FillStyle.FillType = FillTypeEnum.Hatch;
					series.FillStyle.HatchStyle = btnSerColor.HatchStyle;
				}
				else
				{
					series.FillStyle.FillType = FillTypeEnum.SolidColor;
				}
				tpData_SomeStaff2();
			}
		}

		/// <summary>
		/// Stacks or unstacks the whole current group.
		/// </summary>
		private void cbStacked_CheckedChanged(object sender, System.EventArgs e)
		{
			Group.Stacked = cbStacked.Checked;
			ChartChanged();
		}

		/// <summary>
		/// Wizard only: when the grid's current cell moves, pending edits are committed and
		/// rendered. A current row whose cells are all DBNull, such as a fresh blank row, is
		/// skipped.
		/// </summary>
		private void SerDataBinding_Enter(object sender, EventArgs e)
		{
			if (_popup && !_suppressEvents)
			{
				int i = ctlData.DataGrid.CurrentRowIndex;
				if (i >= 0)
				{
					bool needDeleteRow = true;
					for (int j = 0; j < this.ctlData.DataTable.Columns.Count; j++)
					{
						if (!(this.ctlData.DataGrid[i, j] is DBNull))
						{
							needDeleteRow = false;
							break;
						}
					}
					if (needDeleteRow)
						return;
					
					// The flag blocks re-entry from cell changes that the commit itself may cause.
					_suppressEvents = true;
					ctlData.CommitChanges();
					ChartChanged();
					_suppressEvents = false;
				}
			}
		}
		#endregion

		#region tpDataBinding stuff
		/// <summary>
		/// Syncs the data source combo with the current source and flags a missing one. For a web
		/// chart the combo is set only when nothing is selected; IndexOf gives -1 for an unknown
		/// source, which leaves the combo empty.
		/// </summary>
		private void SomeStaff_Click()
		{
			if (_bstpUpd)
				return;

			_bstpUpd = true;
			if (_chart.m_webChart != null)
			{
                if (cboxDataSource.SelectedIndex == -1)
                    cboxDataSource.SelectedIndex = Array.IndexOf(_allDataSources, WebDataSource);
			}
			else
			{
				cboxDataSource.SelectedIndex = Array.IndexOf(_allDataSources, _previewChart.DataSource);
			}
			this.tpPlotArea_Ajusting(this.cboxDataSource, _previewChart.DataSource == null);
			_bstpUpd = false;
		}

		/// <summary>
		/// Looks up a component by name, first in the IContainer service of the site, then in the
		/// site's own container. It returns null unless the component is an IEnumerable or
		/// IListSource.
		/// </summary>
		private static object FindDataSource(IComponent comp, string name)
		{
			object obj = null;
			System.ComponentModel.ISite site = comp.Site;
			// No site info - break
			if (site == null)
				return obj;

			System.ComponentModel.IContainer cont = (System.ComponentModel.IContainer)site.GetService(typeof(System.ComponentModel.IContainer));
			if (cont == null)
				return obj;

			System.ComponentModel.IComponent component = cont.Components[name];
			// try to find valid dataSource
			if (!(component is IEnumerable) && !(component is IListSource))
			{
				// try to find valid dataSource in outer container
				cont = site.Container;
				if (cont == null)
					return obj;

				component = cont.Components[name];

				if (!(component is IEnumerable) && !(component is IListSource))
					return obj;				
			}
			return component;
		}

		/// <summary>
		/// Applies the chosen candidate to the preview. For a web chart the candidate is a name
		/// resolved through the component's site; otherwise it is the object itself. The wizard
		/// also rebuilds the series page.
		/// </summary>
		private void cbREnSource_SelectedIndexChanged(object sender,
			System.EventArgs e)
		{
			if (cboxDataSource.SelectedIndex < 0)
				return;
			object o = _allDataSources[cboxDataSource.SelectedIndex];

			if (_chart.m_webChart != null)
			{
				if (o != null)
					_previewChart.DataSource = FindDataSource((IComponent)_chart.m_webChart, o.ToString());
				else _previewChart.DataSource = null;
			}
			else
			{
				_previewChart.DataSource = o;
			}
			bindingEditor1.Chart = _previewChart;
			if (_popup)
				this.tpData_SomeStaff2();

			SomeStaff_Click();
		}

		private void cbWizDataTitles_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Copies each series' Y data field name into its label when the field is non-empty.
		/// </summary>
		private void cbWizSeriesTitles_CheckedChanged(object sender, System.EventArgs e)
		{
			if (cbDBSeriesLabels.Checked)
			{
				foreach(ChartDataSeries cs in Group.ChartData.SeriesList)
				{
					if (cs.Y.DataField.Length > 0)
						cs.Label = cs.Y.DataField;
				}
			}
		}

		/// <summary>
		/// Re-renders after the binding editor changes a binding.
		/// </summary>
		private void OnDataSourceChanged(object sender, System.EventArgs e)
		{
			ChartChanged();
		}

		// Fill the combobox with the available data sources
		private void ComboBoxFiller()
		{
			this.cboxDataSource.Items.Clear();
			foreach (object o in _allDataSources)
			{
				if (o != null)
				{
					string prefix = "";
					string enumName;

					System.ComponentModel.PropertyDescriptorCollection props = System.ComponentModel.TypeDescriptor.GetProperties(o);
					try 
					{
						// data source name by DataSet.Name
						object ds = props["DataSet"].GetValue(o);
						prefix = System.ComponentModel.TypeDescriptor.GetProperties(ds)["Name"].GetValue(ds).ToString() + ".";
					}
					catch
					{
					}
					try 
					{
						// data source name by Name property
						enumName = props["Name"].GetValue(o).ToString();
					}
					catch
					{
						enumName = o.ToString();
					}
					this.cboxDataSource.Items.Add(prefix + enumName);
				}
				else
				{
					// the first item means that the data source should be null
					this.cboxDataSource.Items.Add(_none);
				}
			}
		}
		#endregion

		#region DataSource stuff
		/// <summary>
		/// Descriptor of the web chart's DataSource property, looked up once; null without a web
		/// chart.
		/// </summary>
		private System.ComponentModel.PropertyDescriptor PDWebDataSource
		{
			get
			{
				if (_chart.m_webChart != null)
				{
					if (_PDWebDS == null)
					{
						System.ComponentModel.PropertyDescriptorCollection props = System.ComponentModel.TypeDescriptor.GetProperties(_chart.m_webChart);
						_PDWebDS = props["DataSource"];
					}
					return _PDWebDS;
				}
				return null;
			}
		}

		/// <summary>
		/// An empty string source reads as null; writes go through the descriptor to the web chart.
		/// </summary>
		private object WebDataSource
		{
			get
			{
				if (_chart.m_webChart != null)
				{
					object o = PDWebDataSource.GetValue(_chart.m_webChart);
                    if (o is string && ((string)o).Length == 0) 
					    return null;
                    return o;
				}
				return null;
			}
			set
			{
				if (_chart.m_webChart != null)
					PDWebDataSource.SetValue(_chart.m_webChart, value);
			}
		}
		#endregion
		
		#region PlotArea
		/// <summary>
		/// Loads or writes the plot area page. The 3D controls appear only when ChartDesignHelper.a
		/// reports true for group 0, or for a visible group 1, and the view has positive depth and
		/// non-zero elevation and rotation.
		/// </summary>
		private void PlotAreaProperties(bool useDefaults)
		{
			if(b_3dPropUpd)
				return;
			
			b_3dPropUpd = true;
			C1.Win.DorviRo.View3D view = _previewChart.ChartArea.PlotArea.View3D;
			bool areZeros = ChartDesignHelper.a(_previewChart.ChartGroups[0]) || IsGroup1Visible && ChartDesignHelper.a(_previewChart.ChartGroups[1]);
			if (areZeros)
				areZeros = view.Depth > 0 && view.Elevation != 0 && view.Rotation != 0;

			if (useDefaults)
			{
				cbPABoxed.Checked = _previewChart.ChartArea.PlotArea.Boxed;
				btnPAFill.Color1 = _previewChart.ChartArea.PlotArea.BackColor;
				btnPAFill.Color2 = _previewChart.ChartArea.PlotArea.BackColor2;
				btnPAFill.HatchStyle = _previewChart.ChartArea.PlotArea.HatchStyle;
				btnPAFill.GradientStyle = _previewChart.ChartArea.PlotArea.GradientStyle;
				btnPAFill.Opaque = _previewChart.ChartArea.PlotArea.Opaque;

				if (areZeros)
				{
					pnl3DView.Visible = true;
					pbView3D.Visible = true;
					this.ChartChanged();

					// Pie elevation is limited to 5..85 and rotation disabled; other types allow
					// -45..45. The limits are set before the values, and each value goes through
					// ChartDesignHelper.a with those limits before assignment.
					if (_previewChart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
					{
						udElev.Minimum = 5;
						udElev.Maximum = 85;
						udRotation.Enabled = false;
					}
					else
					{
						udElev.Minimum = -45;
						udElev.Maximum = 45;
						udRotation.Enabled = true;
					}

					udDepth.Value = view.Depth;
					udElev.Value = ChartDesignHelper.a(view.Elevation, (int)udElev.Minimum, (int)udElev.Maximum);
					udRotation.Value = ChartDesignHelper.a(view.Rotation, (int)udRotation.Minimum, (int)udRotation.Maximum);
				}
				else
				{
					pnl3DView.Visible = false;
					pbView3D.Visible = false;
				}
			}
			else
			{
				_previewChart.ChartArea.PlotArea.Boxed = cbPABoxed.Checked;
				_previewChart.ChartArea.PlotArea.BackColor = btnPAFill.Color1;
				_previewChart.ChartArea.PlotArea.BackColor2 = btnPAFill.Color2;
				_previewChart.ChartArea.PlotArea.HatchStyle = btnPAFill.HatchStyle;
				_previewChart.ChartArea.PlotArea.GradientStyle = btnPAFill.GradientStyle;
				_previewChart.ChartArea.PlotArea.Opaque = btnPAFill.Opaque;
				
				// View values are written only while the 3D controls are shown.
				if (pbView3D.Visible)
				{
					view.Depth = (int)udDepth.Value;
					view.Elevation = (int) udElev.Value;
					view.Rotation = (int) udRotation.Value;
				}
				ChartChanged();
			}
			b_3dPropUpd = false;
		}

		private void ud3D_ValueChanged(object sender, System.EventArgs e)
		{
			PlotAreaProperties(false);
		}

		/// <summary>
		/// Resets the view to depth 20, elevation 45, rotation 45 and reloads the page; 45 also
		/// lies inside the pie elevation range.
		/// </summary>
		private void btn3DViewDef_Click(object sender, System.EventArgs e)
		{
			C1.Win.DorviRo.View3D view = _previewChart.ChartArea.PlotArea.View3D;
			view.Depth = 20;
			view.Elevation = 45;
			view.Rotation = 45;
			PlotAreaProperties(true);
		}

		private void PlotArea_Changed(object sender, System.EventArgs e)
		{
			PlotAreaProperties(false);
		}
		#endregion

		#region Gallery
		/// <summary>
		/// Draws the icon, then the name 8 pixels to its right, vertically centered. A selected
		/// icon is drawn with white keyed transparent onto the list background. Indexes without an
		/// image are skipped.
		/// </summary>
		private void lbChartTypes_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (lbChartTypes.a() == null || e.Index < 0 || e.Index >= lbChartTypes.a().Images.Count)
				return;

			Image image = ilChartTypes.Images[e.Index];
			SolidBrush brush = new SolidBrush(e.ForeColor);
			e.DrawBackground();
			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			e.Graphics.DrawString(lbChartTypes.Items[e.Index].ToString(), e.Font, brush, e.Bounds.X + image.Width + 8, (float)(e.Bounds.Y + e.Bounds.Height / 2), sf);
			Rectangle rc = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 4, image.Width, image.Height);
			brush.Color = lbChartTypes.BackColor;
			e.Graphics.FillRectangle(brush, rc);
			if ((e.State & DrawItemState.Selected) != 0)
			{
				System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
				ia.SetColorKey(Color.White, Color.White);
				e.Graphics.DrawImage(image, rc, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
				ia.Dispose();
			}
			else
				ChartDesignHelper.a(e.Graphics, image, e.Bounds.X + 4, e.Bounds.Y + 4);
			brush.Dispose();
		}

		/// <summary>
		/// Draws only the subtype icon, handling selection like the type list.
		/// </summary>
		private void lbSubTypes_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (lbSubTypes.a() == null || e.Index < 0 || e.Index >= lbSubTypes.a().Images.Count)
				return;

			Image image = lbSubTypes.a().Images[e.Index];
			Rectangle rc = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 4, image.Width, image.Height);
			SolidBrush brush = new SolidBrush(lbChartTypes.BackColor);
			e.Graphics.FillRectangle(brush, rc);
			if ((e.State & DrawItemState.Selected) != 0)
			{
				System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
				ia.SetColorKey(Color.White, Color.White);
				e.Graphics.DrawImage(image, rc, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
				ia.Dispose();
			}
			else
				ChartDesignHelper.a(e.Graphics, image, e.Bounds.X + 4, e.Bounds.Y + 4);
			brush.Dispose();
		}

		/// <summary>
		/// List indexes follow the item order, Line (0) to Pyramid (13). A changed type swaps in
		/// its subtype image list, and FindSubtype then selects the subtype matching the preview.
		/// </summary>
		private void lbChartTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool changed = false;
			ImageList list = null;
			switch (lbChartTypes.SelectedIndex)
			{
				case 0: list = ilLine; break;
				case 1: list = ilXY; break;
				case 2: list = ilStep; break;
				case 3: list = ilColumn; break;
				case 4: list = ilBar; break;
				case 5: list = ilArea; break;
				case 6: list = ilPie; break;
				case 7: list = ilDoughnut; break;
				case 8: list = ilStock; break;
				case 9: list = ilPolar; break;
				case 10: list = ilGantt; break;
				case 11: list = ilCylinder; break;
				case 12: list = ilCone; break;
				case 13: list = ilPyramid; break;
			}
			if (list != null && lbSubTypes.a() != list)
			{
				lbSubTypes.a(list);
				changed = true;
			}
			lblTypeInfo.Text = "";
			if (changed)
				WizardProps2.FindSubtype(_previewChart, lbChartTypes, lbSubTypes);
		}

		/// <summary>
		/// Applies the preset for the selected type and subtype. A pie removes the axis nodes from
		/// the editor tree; other types re-insert those that are enabled, AxisY2 only while group 1
		/// is visible. The info label then offers sample data.
		/// </summary>
		private void lbSubTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			WizardProps2 props = null;
			if (lbChartTypes.SelectedIndex >= 0)
			{
				int index = lbSubTypes.SelectedIndex;
				if (index >= 0)
				{
					switch (lbChartTypes.SelectedIndex)
					{
						case 0: props = WizardProps2.propLine[index]; break;
						case 1: props = WizardProps2.propXY[index]; break;
						case 2: props = WizardProps2.propStep[index]; break;
						case 3: props = WizardProps2.propColumn[index]; break;
						case 4: props = WizardProps2.propBar[index]; break;
						case 5: props = WizardProps2.propArea[index]; break;
						case 6: props = WizardProps2.propPie[index]; break;
						case 7: props = WizardProps2.propDoughnut[index]; break;
						case 8: props = WizardProps2.propStock[index]; break;
						case 9: props = WizardProps2.propPolar[index]; break;
						case 10: props = WizardProps2.propGantt[index]; break;
						case 11: props = WizardProps2.propCylindric[index]; break;
						case 12: props = WizardProps2.propCone[index]; break;
						case 13: props = WizardProps2.propPyramid[index]; break;
					}
				}
				if (props != null)
				{
					props.ApplyTo(_previewChart);
					if (!_popup)
					{
						if (_previewChart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
						{
							if (tvMain.Nodes.Contains(_nodeAxisX))
								tvMain.Nodes.Remove(_nodeAxisX);
							if (tvMain.Nodes.Contains(_nodeAxisY))
								tvMain.Nodes.Remove(_nodeAxisY);
							if (tvMain.Nodes.Contains(_nodeAxisY2))
								tvMain.Nodes.Remove(_nodeAxisY2);
						}
						else
						{
							if (!tvMain.Nodes.Contains(_nodeAxisX) && hasFlags(PropertyPageFlags.AxisX))
							{
								tvMain.Nodes.Insert(2, _nodeAxisX);
								_nodeAxisX.ExpandAll();
							}
							if (!tvMain.Nodes.Contains(_nodeAxisY) && hasFlags(PropertyPageFlags.AxisY))
							{
								tvMain.Nodes.Insert(3, _nodeAxisY);
								_nodeAxisY.ExpandAll();
							}
							if (!tvMain.Nodes.Contains(_nodeAxisY2) && hasFlags(PropertyPageFlags.AxisY2) && IsGroup1Visible)
							{
								tvMain.Nodes.Insert(4, _nodeAxisY2);
								_nodeAxisY2.ExpandAll();
							}
						}
						EnsureSelectedNodeVisible();
					}
					ChartChanged();
					lblTypeInfo.Text = props.GetInfo() + "\r\n(" + LocalizationStrings.a("Click here to update sample data") + ")";
				}
			}
			else
			{
				lblTypeInfo.Text = "";
			}
		}

		/// <summary>
		/// Digits 1 to 9 select subtypes 0 to 8 when they exist, for example 3 selects index 2; 0
		/// is always swallowed.
		/// </summary>
		private void lbSubTypes_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '0')
				e.Handled = true;
			if (e.KeyChar >= '1' && e.KeyChar <= '9')
			{
				int index = e.KeyChar - '1';
				if (index < lbSubTypes.Items.Count)
				{
					lbSubTypes.SelectedIndex = index;
					e.Handled = true;
				}
			}
		}
		#endregion

		#region ComplexTypes stuff
		/// <summary>
		/// Flags a visible group without series on its type combo. A group 1 set to None is never
		/// flagged.
		/// </summary>
		private void CheckGroupData(int group)
		{
			bool hasData = _previewChart.ChartGroups[group].ChartData.SeriesList.Count > 0;
			bool showError = false;
			if (!hasData && _previewChart.ChartGroups[group].Visible)
				showError = true;

			switch (group)
			{
				case 0:
					tpPlotArea_Ajusting(cboxChartType0, showError);
					break;
				case 1:
					if (cboxChartType1.SelectedIndex != 0)
						tpPlotArea_Ajusting(cboxChartType1, showError);
					else
						tpPlotArea_Ajusting(cboxChartType1, false);
					break;
			}
		}

		/// <summary>
		/// Fills the complex types page with change handlers suppressed. Group 1 shows None when it
		/// is hidden, or when no type was picked (Tag null) and it has no series. The 3D boxes are
		/// checked only when the plot area view is 3D as well.
		/// </summary>
		private void ComplexType_Setup()
		{
			_complexUpdating = true;
			if (_previewChart.Style.Border.BorderStyle == BorderStyleEnum.None)
				pbComplexTypes.BorderStyle = BorderStyle.Fixed3D;
			else pbComplexTypes.BorderStyle = BorderStyle.None;

			cboxChartType0.Text = _previewChart.ChartGroups[0].ChartType.ToString();
			if (!_previewChart.ChartGroups[1].Visible ||
				(cboxChartType1.Tag == null && _previewChart.ChartGroups[1].ChartData.SeriesList.Count == 0))
			{
				cboxChartType1.Tag = null;
				cboxChartType1.SelectedIndex = 0;
			}
			else
			{
				cboxChartType1.Tag = true;
				cboxChartType1.Text = _previewChart.ChartGroups[1].ChartType.ToString();
			}
			tpPlotArea_Ajusting(cboxChartType1, false);

			cbG0Stacked.Checked = _previewChart.ChartGroups[0].Stacked;
			cbG1Stacked.Checked = _previewChart.ChartGroups[1].Stacked;
			bool is3D = _previewChart.ChartArea.PlotArea.View3D.Is3D;
			cbG03D.Checked = _previewChart.ChartGroups[0].Use3D && is3D;
			cbG13D.Checked = _previewChart.ChartGroups[1].Use3D && is3D;
			_complexUpdating = false;
			UpdateComplexTypeControls();
		}

		/// <summary>
		/// Polar and Radar in group 0 disable group 1 and force it to None. The stacked and 3D
		/// boxes follow what each chart type supports, and group 1's boxes are disabled while it is
		/// None.
		/// </summary>
		private void UpdateComplexTypeControls()
		{
			bool allowGroup1 = _previewChart.ChartGroups[0].ChartType != Chart2DTypeEnum.Polar
				&& _previewChart.ChartGroups[0].ChartType != Chart2DTypeEnum.Radar;
			cboxChartType1.Enabled = allowGroup1;
			if (!allowGroup1)
				cboxChartType1.SelectedIndex = 0;

			cbG0Stacked.Enabled = ChartDesignHelper.c(_previewChart.ChartGroups[0].ChartType);
			cbG03D.Enabled = ChartDesignHelper.b(_previewChart.ChartGroups[0].ChartType);
			if (cboxChartType1.SelectedIndex == 0)
			{
				cbG1Stacked.Enabled = false;
				cbG13D.Enabled = false;
				return;
			}
			cbG1Stacked.Enabled = ChartDesignHelper.c(_previewChart.ChartGroups[1].ChartType);
			cbG13D.Enabled = ChartDesignHelper.b(_previewChart.ChartGroups[1].ChartType);
		}

		/// <summary>
		/// Combo items are enum names, so the text parses directly into the chart type.
		/// </summary>
		private void cboxChartType0_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_complexUpdating)
				return;
			_previewChart.ChartGroups[0].ChartType = (Chart2DTypeEnum)Enum.Parse(typeof(Chart2DTypeEnum), cboxChartType0.Text);
			UpdateComplexTypeControls();
			ChartChanged();
		}

		/// <summary>
		/// Choosing a type shows group 1 and AxisY2, records the choice in Tag and shows the group
		/// 1 tree nodes. None hides both again; its tree node stays only if the group still has
		/// series.
		/// </summary>
		private void cboxChartType1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_complexUpdating)
				return;
			string typeName = cboxChartType1.Text;
			if (cboxChartType1.SelectedIndex != 0)
			{
				_previewChart.ChartGroups[1].Visible = true;
				_previewChart.ChartArea.AxisY2.Visible = true;
				_previewChart.ChartGroups[1].ChartType = (Chart2DTypeEnum)Enum.Parse(typeof(Chart2DTypeEnum), typeName);
				cboxChartType1.Tag = true;
				IsGroup1Visible = true;
				cbG1Stacked.Enabled = ChartDesignHelper.c(_previewChart.ChartGroups[1].ChartType);
				cbG13D.Enabled = ChartDesignHelper.b(_previewChart.ChartGroups[1].ChartType);
			}
			else
			{
				cboxChartType1.Tag = null;
				IsGroup1Visible = _previewChart.ChartGroups[1].ChartData.SeriesList.Count > 0;
				_previewChart.ChartArea.AxisY2.Visible = _previewChart.ChartGroups[1].Visible = false;
				cbG1Stacked.Enabled = false;
				cbG13D.Enabled = false;
			}
			UpdateComplexTypeControls();
			CheckGroupData(1);
			ChartChanged();
		}

		/// <summary>
		/// Writes all four options together, whichever box changed.
		/// </summary>
		private void ComplexTypeOptions_Changed(object sender, EventArgs e)
		{
			if (_complexUpdating)
				return;
			_previewChart.ChartGroups[0].Stacked = cbG0Stacked.Checked;
			_previewChart.ChartGroups[1].Stacked = cbG1Stacked.Checked;
			WizardProps2.Set3D(cbG03D.Checked, _previewChart, 0);
			WizardProps2.Set3D(cbG13D.Checked, _previewChart, 1);
			ChartChanged();
		}

		/// <summary>
		/// Sets or clears the error icon on a control; an empty message clears it. The text depends
		/// on which control is passed.
		/// </summary>
		private void tpPlotArea_Ajusting(Control cntl, bool val)
		{
			string str = "";
			if (val)
			{
				if (cntl == cboxChartType0)
					str = String.Format(LocalizationStrings.a("Group{0} does not have any data series.\nUse Data page to add new series."), 0);
				else if (cntl == cboxChartType1)
					str = String.Format(LocalizationStrings.a("Group{0} does not have any data series.\nUse Data page to add new series."), 1);
				else if (cntl == lblSerText)
					str = LocalizationStrings.a("This series does not have any data.\nUse data table page to add data.");
				else if (cntl == cboxDataSource)
					str = LocalizationStrings.a("Set data source to enable data binding.");
			}
			errorProvider.SetError(cntl, str);
		}
		#endregion

		/// <summary>
		/// Page to select when the form loads; All selects the first node.
		/// </summary>
		public PropertyPageFlags ActiveNode
		{
			get { return _ActiveNode; }
			set { _ActiveNode = value; }
		}

		/// <summary>
		/// Searches each top-level subtree depth-first for the requested page. If its node was
		/// pruned, the selection becomes null.
		/// </summary>
		private void ActiveTreeNode()
		{
			if (_ActiveNode != PropertyPageFlags.All)
			{
				TreeNode newnode=null;
				foreach(TreeNode node in tvMain.Nodes)
				{
					//Handle all child nodes (depth search)
					newnode = FindDesiredNode(_ActiveNode,node);
					if (newnode != null)
						break;
				}
				tvMain.SelectedNode = newnode;
			}
		}

		/// <summary>
		/// Depth search method, finds a node with the specified tag.
		/// </summary>
		private TreeNode FindDesiredNode(PropertyPageFlags tag, TreeNode tn)
		{
			// Tags are compared as integers, so this needs the numeric PropertyPageFlags tags
			// assigned to the editor tree.
			if ((int)tn.Tag == (int)tag)
				return tn;

			foreach (TreeNode cng in tn.Nodes)
			{
				TreeNode newnode = FindDesiredNode(tag,cng);
				if(newnode != null)
					return newnode;
			}
			return null;
		}

		// Up-down control that wraps out-of-range angles into the range.
		private class AngleUpDown : System.Windows.Forms.NumericUpDown
		{
			/// <summary>
			/// Out-of-range input is replaced by its remainder modulo 360 before normal validation.
			/// With the ±360 range, 370 becomes 10, -400 becomes -40 and 720 becomes 0.
			/// </summary>
			protected override void ValidateEditText()
			{
				string text = this.Text;
				decimal value;
				if (decimal.TryParse(text, out value))
				{
					if (value > Maximum || value < Minimum)
					{
						value = decimal.Remainder(value, 360m);
						this.Text = value.ToString();
					}
				}
				base.ValidateEditText();
			}

			public AngleUpDown()
			{
			}
		}
	}
}
