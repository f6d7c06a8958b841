/*
 * A modal dialog that edits a chart in two modes: a three-step wizard that shows the gallery, data
 * and view pages one at a time through Back and Next, and a properties dialog that keeps all three
 * tabs. make() saves the chart to an XML string, loads that string into the preview chart
 * chartView, shows the dialog and reloads the saved string into the chart when the result is
 * Cancel. The two gallery list views pick a ChartPreset from the static arrays by type row and
 * subtype position, and updateCharttype derives charttype from them before most actions read it.
 * Header, footer and legend edits go to chartView first and reach the real chart only in
 * fillChart, which btnApply_Click calls. updateBtn enables the Finish/Apply button from the
 * preset, the changed flag and any difference between the two charts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{	

	#region ChartWizard

	/// <summary>
	/// The new ChartWizard used to create, edit and view chart-type, data and style of a ChartObject.
	/// </summary>
	internal class ChartWizard : System.Windows.Forms.Form
	{
		#region Variables

		/// <summary>
		/// Chart being edited, set by ShowWizard or ShowProperties before make() runs; series edits
		/// on the data page act on it directly, and only Cancel's reload of the saved XML undoes
		/// them.
		/// </summary>
		private DorviRo ch;		// the chart object that is used to set and get the properties
		/// <summary>
		/// True only after ShowWizard; it switches OnLoad, Next and Back to page-by-page
		/// navigation.
		/// </summary>
		private bool wizard;	// is this the wizard-mode?
		/// <summary>
		/// Recomputed by updateCharttype from the two gallery list views; null when no type row is
		/// selected or no subtype is marked.
		/// </summary>
		private	ChartPreset charttype;	// the charttype that has been chosen/edited
		/// <summary>
		/// Wizard page order is gallery, data, view, and tabindex indexes into it.
		/// </summary>
		private TabPage[] tabpages; // the tabpages in the tabcontrol
		private int tabindex = 0;	// the current index in tabpages

		/// <summary>
		/// Set through the changed property by series and property-grid edits and cleared after
		/// Apply; it is one of the conditions in updateBtn.
		/// </summary>
		private bool isChanged = false; // if we are editing; has anything been changed?

		private C1.Win.DorviRoBase.LayoutGuard culture;

		/// <summary>
		/// Bitmap of a desktop chart taken when the dialog opens and again after each Apply; make()
		/// disposes it in its finally block.
		/// </summary>
		internal System.Drawing.Image PreviewImage;

		/// <summary>
		/// Write-only, and every assignment re-evaluates the Finish/Apply button at once.
		/// </summary>
		internal bool changed
		{
			set
			{
				isChanged = value;
				updateBtn();
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new ChartWizard.
		/// </summary>
		public ChartWizard()
		{
			InitializeComponent();

			// localization
			LocalizationStrings.b(this, this.components);

			// InitializeComponent leaves the form as FixedDialog, so it is switched to Sizable
			// here, and MinimumSize takes the designed size so the layout can grow but never
			// shrinks below it.
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MinimumSize = Size;

			culture = C1.Win.DorviRoBase.LayoutGuard.a(this.tabControl1, true);
		}
		#endregion Constructor
		
		#region Public methods
		/// <summary>
		/// Wizard mode: Next stops closing the dialog (DialogResult.None) and Finish closes it with
		/// OK, whereas InitializeComponent makes Next an OK button and leaves Apply without a
		/// result.
		/// </summary>
		public System.Windows.Forms.DialogResult ShowWizard(DorviRo ch)
		{
			this.ch = ch;

			tabpages = new TabPage[]{this.tabPage1, this.tabPage3, this.tabPage2 };

			wizard = true;

			this.Text = LocalizationStrings.a("Chart Wizard");
			this.btnBack.Visible = true; // show the back-button

			this.btnNext.Text = LocalizationStrings.a("Next >");
			this.btnNext.DialogResult = DialogResult.None; 

			this.btnFinish.Text = LocalizationStrings.a("Finish");
			this.btnFinish.DialogResult = DialogResult.OK; 

			return make();
		}
		/// <summary>
		/// Properties mode keeps the buttons from InitializeComponent: btnNext, labelled OK,
		/// applies and then closes with OK, btnFinish, labelled Apply, applies without closing, and
		/// all three tabs stay visible.
		/// </summary>
		public System.Windows.Forms.DialogResult ShowProperties(DorviRo ch)
		{
			this.ch = ch;
			return make();
		}
		#endregion
		#region Private methods
		/// <summary>
		/// Runs one modal session. The finally block turns Repaint back on, clears ch.vc and
		/// disposes the preview bitmap even when loading or ShowDialog throws, and the exception
		/// still propagates.
		/// </summary>
		private DialogResult make()
		{
			DialogResult r = DialogResult.Cancel;


			try
			{
				// store the original xml-string
				xmlstring = ch.SaveChartToString();

				// stores the current picture of the chart
				if (!ch.m_isWeb)
				{
					// The bitmap is taken before Repaint is switched off for the session; web
					// charts skip both steps.
					PreviewImage = ch.GetImage(System.Drawing.Imaging.ImageFormat.Bmp); 
					ch.Repaint = false;
				}				

				// The chart keeps a reference to this dialog for the whole session, and finally
				// sets it back to null.
				ch.vc = this;
					
				// The preview starts as a copy of ch built from the same string that Cancel
				// restores.
				this.chartView.LoadChartFromString(xmlstring);					

				r = this.ShowDialog();

				// Cancel reloads the string saved at the start, which undoes series edits and
				// every Apply made during the session; OK keeps what was applied.
				if(r == DialogResult.Cancel)
					ch.LoadChartFromString(xmlstring);
			}
			finally
			{
				ch.Repaint = true;
				ch.vc = null;
				if (PreviewImage!=null)
				{
					PreviewImage.Dispose();
					PreviewImage = null;
				}
			}

            return r;
		}
		/// <summary>
		/// Each call builds a new form, so no selection or flag from an earlier session carries
		/// over.
		/// </summary>
		internal static System.Windows.Forms.DialogResult RunWizard(DorviRo aw)
		{
			ChartWizard cw = new ChartWizard();
			DialogResult res = cw.ShowWizard(aw);
			return res;
		}
		internal static System.Windows.Forms.DialogResult RunProperties(DorviRo aw)
		{
			ChartWizard cw = new ChartWizard();			
			DialogResult res = cw.ShowProperties(aw);
			return res;
		}
		/// <summary>
		/// Each image list holds two images per subtype, plain ones in the first half and marked
		/// ones in the second, so the item count is half the image count; a list of 2n images
		/// yields items "1" to "n" with plain images 0 to n-1.
		/// </summary>
		private void fillTypes(ListView lv, ImageList il)
		{
			lv.Items.Clear();
			for(int i = 0; i<(il.Images.Count/2); i++) 
				lv.Items.Add((i+1).ToString()).ImageIndex = i;
			// Rebuilding the items drops any earlier subtype mark, because each new item gets its
			// plain image.
			lv.ArrangeIcons(ListViewAlignment.SnapToGrid);

			// hack to remove scrollbar; doesn't work with "Top" aligned lv
			lv.Scrollable = false;
			lv.Scrollable = true; 
		}
		/// <summary>
		/// The chosen subtype is recorded in its image index, not in the Selected flag. Every item
		/// is reset to its plain image, the selected item gets image i + Count, and then Selected
		/// is cleared. Example with 6 items: choosing item 2 sets its ImageIndex to 8. Clearing
		/// Selected raises SelectedIndexChanged again with nothing selected, and that second pass
		/// changes nothing here.
		/// </summary>
		private void setSelected(ListView lv)
		{
			if(lv.SelectedIndices.Count > 0)
			{
				for(int i = 0; i<lv.Items.Count; i++) 
					lv.Items[i].ImageIndex = i;
				// shift the imageindex of the selected item to its selected image
				lv.Items[lv.SelectedIndices[0]].ImageIndex = lv.Items[lv.SelectedIndices[0]].ImageIndex + lv.Items.Count;
				lv.Items[lv.SelectedIndices[0]].Selected = false;
			}
		}
		/// <summary>
		/// Reads back the mark set by setSelected: it returns the first item whose ImageIndex
		/// equals Count + position, or -1. Example: 6 items with item 2 on image 8 returns 2.
		/// </summary>
		private int getSelected(ListView lv)
		{
			for(int i = 0; i<lv.Items.Count; i++)
				if(lv.Items[i].ImageIndex == lv.Items.Count+i)
					return i;
			return -1;
		}
		/// <summary>
		/// Finds the first preset in the array whose b(ch) is true. Selecting the type row first
		/// raises lvTypes_SelectedIndexChanged, which rebuilds lvSubtypes, so item i exists when it
		/// is selected, and that selection runs setSelected to mark it. tab must be the lvTypes row
		/// that belongs to this array.
		/// </summary>
		private bool setCheckedCT(ChartPreset [] types, int tab)
		{
			for(int i = 0; i<types.Length; i++)
				if(types[i].b(ch))
				{
					this.lvTypes.EnsureVisible(tab);
					this.lvTypes.Items[tab].Selected = true;
					this.lvSubtypes.Items[i].Selected = true;
					return true;
				}
			return false;
		}
		/// <summary>
		/// Arrays are tried in the order of the lvTypes rows, 0 Line through 6 Polar/Radar, and the
		/// first match wins. With no match only row 0 is selected, which leaves no subtype marked
		/// and charttype null.
		/// </summary>
		private void updateListView()
		{
			if(ch == null)
				return;

			if(setCheckedCT(lines, 0))
				return;
			if(setCheckedCT(xys, 1))
				return;
			if(setCheckedCT(bars, 2))
				return;
			if(setCheckedCT(areas, 3))
				return;
			if(setCheckedCT(pies, 4))
				return;
			if(setCheckedCT(stocks, 5))
				return;
			if(setCheckedCT(polars, 6))
				return;

			// default
			this.lvTypes.Items[0].Selected = true;
		}
		/// <summary>
		/// In wizard mode updateIndex cuts the tab control down to the first page before the
		/// gallery is synced. Selecting the Header node loads the text controls through
		/// AfterSelect, fillView copies ch's element settings into chartView, and updateBtn runs
		/// last so it compares the filled view.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if(wizard)
				updateIndex();

			// Removes the placeholder text that InitializeComponent puts in the info line.
			this.tbInfo.Text = "";
			updateListView();
			this.tvElements.SelectedNode = this.tvElements.Nodes[0];
			fillView();
			updateBtn();
		}
		/// <summary>
		/// The info line shows the preset's a() text only while the first tab in the control is
		/// selected; on any other tab it is empty.
		/// </summary>
		private void updateTextbox()
		{
			// if we have to types-panel
			if(tabControl1.SelectedIndex == 0)
			{
				updateCharttype();
				if(charttype != null)
					this.tbInfo.Text = charttype.a();
				else
					this.tbInfo.Text = "";
			}
			else
				this.tbInfo.Text = "";
		}
		/// <summary>
		/// Picks the sub-object of chart group 0 that the data page's small grid edits. The chart's
		/// current type is the fallback, and a marked preset's b() overrides it, so the grid
		/// follows the gallery choice before Apply. The three stock types share HiLoData, and
		/// unlisted types empty the grid.
		/// </summary>
		private void updateStyle()
		{
			Chart2DTypeEnum cht = ch.ChartGroups[0].ChartType;
			updateCharttype();
			if(charttype != null)
				cht = charttype.b();

			
			switch(cht)
			{
				case Chart2DTypeEnum.Bubble:
					this.propertyGrid1.SelectedObject = ch.ChartGroups[0].Bubble;
					break;
				case Chart2DTypeEnum.Bar:
					this.propertyGrid1.SelectedObject = ch.ChartGroups[0].Bar;
					break;
				case Chart2DTypeEnum.Pie:
					this.propertyGrid1.SelectedObject = ch.ChartGroups[0].Pie;
					break;
				case Chart2DTypeEnum.Polar:	
					this.propertyGrid1.SelectedObject = ch.ChartGroups[0].Polar;
					break;
				case Chart2DTypeEnum.Radar:
					this.propertyGrid1.SelectedObject = ch.ChartGroups[0].Radar;
					break;
				case Chart2DTypeEnum.HiLo:
					this.propertyGrid1.SelectedObject = ch.ChartGroups[0].HiLoData;
					break;			
				case Chart2DTypeEnum.HiLoOpenClose:
					this.propertyGrid1.SelectedObject = ch.ChartGroups[0].HiLoData;
					break;
				case Chart2DTypeEnum.Candle:
					this.propertyGrid1.SelectedObject = ch.ChartGroups[0].HiLoData;
					break;
				default:
					this.propertyGrid1.SelectedObject = null;
					break;
			}
		}
		/// <summary>
		/// The control holds only the current page, so clicking tabs cannot skip ahead. Back is
		/// disabled on page 0 and Next on the last page, which keeps tabindex within 0..2. On the
		/// last page Enter presses Finish, which also gets the focus.
		/// </summary>
		private void updateIndex()
		{
			this.tabControl1.TabPages.Clear();
			this.tabControl1.TabPages.Add(tabpages[tabindex]);
			updateTabPage();

			this.btnBack.Enabled = tabindex > 0;
			this.btnNext.Enabled = tabindex < (tabpages.Length-1);
			
			if(this.btnNext.Enabled)
				AcceptButton = this.btnNext;
			else
			{
				AcceptButton = this.btnFinish;
				this.btnFinish.Select();
			}
		}
		/// <summary>
		/// isf is false while the controls are filled, so their change events do not send
		/// half-loaded values back through updateViewSO. The compass is selected by matching its
		/// enum name against the combo's item text, and a node other than the three known ones
		/// leaves the controls unchanged.
		/// </summary>
		private void updateViewTB()
		{
			this.isf = false;
			switch(this.tvElements.SelectedNode.Text)
			{
				case "Header":
					this.tbText.Text = this.chartView.Header.Text;
					this.cbVisible.Checked = this.chartView.Header.Visible;
					this.pgStyle.SelectedObject = this.chartView.Header.Style;
					this.cbCompass.Text = this.chartView.Header.Compass.ToString();
					break;
				case "Footer":
					this.tbText.Text = this.chartView.Footer.Text;					
					this.cbVisible.Checked = this.chartView.Footer.Visible;					
					this.pgStyle.SelectedObject = this.chartView.Footer.Style;					
					this.cbCompass.Text = this.chartView.Footer.Compass.ToString();					
					break;
				case "Legend":
					this.tbText.Text = this.chartView.Legend.Text;
					this.cbVisible.Checked = this.chartView.Legend.Visible;
					this.pgStyle.SelectedObject = this.chartView.Legend.Style;
					this.cbCompass.Text = this.chartView.Legend.Compass.ToString();					
					break;
			}
			this.isf = true;
		}
		// store the text to the chart
		private void updateViewSO()
		{
			// Writes only to chartView; ch receives these values in fillChart. The compass comes
			// from the combo position, so the item order North, South, East, West must stay in
			// line with the enum values 0..3.
			if(!isf)
				return;

            switch (this.tvElements.SelectedNode.Text)
            {
                case "Header":
                    this.chartView.Header.Text = this.tbText.Text;
                    this.chartView.Header.Visible = this.cbVisible.Checked;
                    this.chartView.Header.Compass = (CompassEnum)this.cbCompass.SelectedIndex;
                    break;
                case "Footer":
                    this.chartView.Footer.Text = this.tbText.Text;
                    this.chartView.Footer.Visible = this.cbVisible.Checked;
                    this.chartView.Footer.Compass = (CompassEnum)this.cbCompass.SelectedIndex;
                    break;
                case "Legend":
                    this.chartView.Legend.Text = this.tbText.Text;
                    this.chartView.Legend.Visible = this.cbVisible.Checked;
                    this.chartView.Legend.Compass = (CompassEnum)this.cbCompass.SelectedIndex;
                    break;
            }

			updateBtn();
		}
		// copy the values from the original chart to the viewing-chart
		private void fillView()
		{
			// Only text, visibility and compass are copied field by field; chartView's styles come
			// from the StyleContext built from ch below.
			this.chartView.Header.Text = ch.Header.Text;
			this.chartView.Header.Visible = ch.Header.Visible;
			this.chartView.Header.Compass = ch.Header.Compass;

			this.chartView.Footer.Text = ch.Footer.Text;
			this.chartView.Footer.Visible = ch.Footer.Visible;
			this.chartView.Footer.Compass = ch.Footer.Compass;

			this.chartView.Legend.Text = ch.Legend.Text;
			this.chartView.Legend.Visible = ch.Legend.Visible;
			this.chartView.Legend.Compass = ch.Legend.Compass;
			
			NamedStyleCollection dsc = new NamedStyleCollection(ch);
			dsc.b();
			dsc.d();

			this.chartView.StyleContext = dsc.c();
		}
		// copys the viewing-chart to the original chart
		private void fillChart()
		{
			// store the modified data
			ch.x();
			// copy the chart-view to the original chart
			ch.Header.Text = this.chartView.Header.Text;
			// Text, visibility and compass are copied one by one from chartView back into ch. For
			// each element, the view's inner style has b called with ch's inner style of the same
			// element.
			ch.Header.Visible = this.chartView.Header.Visible;
			ch.Header.Compass = this.chartView.Header.Compass;
			this.chartView.Header.Style._style.s().b(ch.Header.Style._style.s());
			ch.Footer.Text = this.chartView.Footer.Text;
			ch.Footer.Visible = this.chartView.Footer.Visible;
			ch.Footer.Compass = this.chartView.Footer.Compass;
			this.chartView.Footer.Style._style.s().b(ch.Footer.Style._style.s());
			ch.Legend.Text = this.chartView.Legend.Text;		
			ch.Legend.Visible = this.chartView.Legend.Visible;
			ch.Legend.Compass = this.chartView.Legend.Compass;
			this.chartView.Legend.Style._style.s().b(ch.Legend.Style._style.s());

			// restore the modified data
			ch.w();
		}
		/// <summary>
		/// Only the block for the selected page runs. It runs on every tab switch in properties
		/// mode, and after every page change in wizard mode through updateIndex.
		/// </summary>
		private void updateTabPage()
		{
			//The gallery tabpage was selected
			if(this.tabPage1.Equals(this.tabControl1.SelectedTab))
			{										
				// deselect the items
				if(lvTypes.SelectedIndices.Count > 0)
					lvTypes.Items[this.lvTypes.SelectedIndices[0]].Selected = false;
				
				// select the current items
				updateListView();				
			}

			//The view tabpage was selected so we update the view tab page
			if(this.tabPage2.Equals(this.tabControl1.SelectedTab))
			{				
				// update the type value for the viewing chart
				updateCharttype();
				// The preview chart gets the marked preset; ch is not passed here.
				if(charttype != null)
					charttype.a(this.chartView);
			}
			
			//The data tabpage was selected so we update the data tab page
			if(this.tabPage3.Equals(this.tabControl1.SelectedTab))
			{
				// update the type value for the data content
				updateCharttype();
				// On the data page the preset is passed to ch itself, not to the preview, before
				// its series are listed.
				if(charttype != null)
					charttype.a(ch);

				// hack to reset the selected index; otherwise the index is set to -1 after
				// a call to LoadChartFromString. A simple cbSer.SelectedIndex = 0 doesn't work!
				int i = lbSer.SelectedIndex; 
				// Keeps the previous series selection, clamped to the list: -1 becomes 0 and an
				// index past the end becomes the last series. Example: 3 series with index 2
				// selected and one removed gives i = 1; with no series left i ends at -1 and
				// nothing is selected.
				if(i == -1)
					i = 0;
				if(i >= ch.ChartGroups[0].ChartData.SeriesList.Count)
					i = ch.ChartGroups[0].ChartData.SeriesList.Count-1;


				// Clearing the items resets SelectedIndex, which is why it was read first.
				lbSer.Items.Clear();
				for(int sr=0; sr<ch.ChartGroups[0].ChartData.SeriesList.Count; sr++)
					lbSer.Items.Add(ch.ChartGroups[0].ChartData.SeriesList[sr].Label);

				lbSer.SelectedIndex = i;
				lbSer.Refresh();			

				// Runs after the preset step so the small grid reflects the chosen type.
				updateStyle();
			}			
		}
		/// <summary>
		/// A marked preset for which b(ch) is false, or the changed flag, enables the button and
		/// ends the method early.
		/// </summary>
		private void updateBtn()
		{
			if(wizard)
				this.btnFinish.Enabled = true;

			updateCharttype();

			if(charttype != null && !(charttype.b(ch)))
			{
				this.btnFinish.Enabled = true;
				return;
			}

			if(this.isChanged)
			{
				this.btnFinish.Enabled = true;
				return;
			}
			
			// Otherwise the button is enabled when any header, footer or legend text, visibility
			// or compass differs between ch and chartView; the non-short-circuit | evaluates all
			// nine comparisons.
			this.btnFinish.Enabled =
				!ch.Header.Text.Equals(this.chartView.Header.Text) | ch.Header.Visible != this.chartView.Header.Visible | ch.Header.Compass != this.chartView.Header.Compass |
				!ch.Footer.Text.Equals(this.chartView.Footer.Text) | ch.Footer.Visible != this.chartView.Footer.Visible | ch.Footer.Compass != this.chartView.Footer.Compass |
				!ch.Legend.Text.Equals(this.chartView.Legend.Text) | ch.Legend.Visible != this.chartView.Legend.Visible | ch.Legend.Compass != this.chartView.Legend.Compass;
		}
		#endregion
		#region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{


			// components owns the image lists created with it in InitializeComponent, so disposing
			// it releases them.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Initialize components
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChartWizard));

            this.btnFinish = new System.Windows.Forms.Button();
			this.pannelline = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.lvTypes = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.stickers32 = new System.Windows.Forms.ImageList(this.components);
			this.lvSubtypes = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.ilXY = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.btnMoveSerDown = new System.Windows.Forms.Button();
			this.btnMoveSerUp = new System.Windows.Forms.Button();
			this.btnRemSer = new System.Windows.Forms.Button();
			this.btnAddSer = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.lbSer = new System.Windows.Forms.ListBox();
			this.propertyGrid3 = new System.Windows.Forms.PropertyGrid();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.chartView = new C1.Win.DorviRo.DorviRo();
			this.tabControl2 = new System.Windows.Forms.TabControl();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.cbCompass = new System.Windows.Forms.ComboBox();
			this.tbText = new System.Windows.Forms.TextBox();
			this.cbVisible = new System.Windows.Forms.CheckBox();
			this.tabPage1b = new System.Windows.Forms.TabPage();
			this.pgStyle = new System.Windows.Forms.PropertyGrid();
			this.tvElements = new System.Windows.Forms.TreeView();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tbInfo = new System.Windows.Forms.TextBox();
			this.ilLine = new System.Windows.Forms.ImageList(this.components);
			this.ilBar = new System.Windows.Forms.ImageList(this.components);
			this.ilArea = new System.Windows.Forms.ImageList(this.components);
			this.ilPie = new System.Windows.Forms.ImageList(this.components);
			this.ilStock = new System.Windows.Forms.ImageList(this.components);
			this.ilPolar = new System.Windows.Forms.ImageList(this.components);
			this.ilArrowButtons = new System.Windows.Forms.ImageList(this.components);

			this.tabPage1.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chartView)).BeginInit();
			this.tabControl2.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.tabPage1b.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnFinish
			// 
			this.btnFinish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnFinish.Location = new System.Drawing.Point(304, 314);
			this.btnFinish.Name = "btnApply";
			this.btnFinish.TabIndex = 14;
			this.btnFinish.Text = "Apply";
			this.btnFinish.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// pannelline
			// 
			this.pannelline.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pannelline.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pannelline.Location = new System.Drawing.Point(4, 298);
			this.pannelline.Name = "panel1";
			this.pannelline.Size = new System.Drawing.Size(384, 4);
			this.pannelline.TabIndex = 16;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(12, 314);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnNext.Location = new System.Drawing.Point(196, 314);
			this.btnNext.Name = "btnNext";
			this.btnNext.TabIndex = 13;
			this.btnNext.Text = "OK";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnBack
			// 
			this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBack.Location = new System.Drawing.Point(118, 314);
			this.btnBack.Name = "btnBack";
			this.btnBack.TabIndex = 12;
			this.btnBack.Text = "< Back";
			this.btnBack.Visible = false;
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.label2);
			this.tabPage1.Controls.Add(this.lvTypes);
			this.tabPage1.Controls.Add(this.lvSubtypes);
			this.tabPage1.Controls.Add(this.label1);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tpGallery";
			this.tabPage1.Size = new System.Drawing.Size(376, 238);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Gallery";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(128, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 16);
			this.label2.TabIndex = 7;
			this.label2.Text = "Chart sub-type:";
			// 
			// lvTypes
			// 
			this.lvTypes.Alignment = System.Windows.Forms.ListViewAlignment.Default;
			this.lvTypes.BackColor = System.Drawing.SystemColors.Window;
			this.lvTypes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lvTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1});
			this.lvTypes.FullRowSelect = true;
			this.lvTypes.GridLines = true;
			this.lvTypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvTypes.HideSelection = false;
			this.lvTypes.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																					new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																													  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Line", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 0),
																					new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																													  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "XY-plot", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 1),
																					new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																													  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bar", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 2),
																					new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																													  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Area", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 3),
																					new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																													  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Pie", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 4),
																					new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																													  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Stock", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 5),
																					new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																													  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Polar/Radar", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 6)});
			this.lvTypes.Location = new System.Drawing.Point(4, 32);
			this.lvTypes.MultiSelect = false;
			this.lvTypes.Name = "lvTypes";
			this.lvTypes.Size = new System.Drawing.Size(120, 200);
			this.lvTypes.SmallImageList = this.stickers32;
			this.lvTypes.TabIndex = 4;
			this.lvTypes.View = System.Windows.Forms.View.Details;
			this.lvTypes.SelectedIndexChanged += new System.EventHandler(this.lvTypes_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 100;
			// 
			// stickers32
			// 
			this.stickers32.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.stickers32.ImageSize = new System.Drawing.Size(32, 32);
			this.stickers32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilChartTypes.ImageStream")));
			this.stickers32.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lvSubtypes
			// 
			this.lvSubtypes.Alignment = System.Windows.Forms.ListViewAlignment.SnapToGrid;
			this.lvSubtypes.BackColor = System.Drawing.SystemColors.Window;
			this.lvSubtypes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lvSubtypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.columnHeader2});
			this.lvSubtypes.GridLines = true;
			this.lvSubtypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvSubtypes.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																					   new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 0),
																					   new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 1),
																					   new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "3", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 2),
																					   new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "4", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 3),
																					   new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "5", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 4)});
			this.lvSubtypes.LabelWrap = false;
			this.lvSubtypes.Location = new System.Drawing.Point(132, 32);
			this.lvSubtypes.MultiSelect = false;
			this.lvSubtypes.Name = "lvSubtypes";
			this.lvSubtypes.Size = new System.Drawing.Size(240, 200);
			this.lvSubtypes.SmallImageList = this.ilXY;
			this.lvSubtypes.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lvSubtypes.TabIndex = 5;
			this.lvSubtypes.View = System.Windows.Forms.View.SmallIcon;
			this.lvSubtypes.SelectedIndexChanged += new System.EventHandler(this.lvSubtypes_SelectedIndexChanged);
			// 
			// columnHeader2
			// 
			this.columnHeader2.Width = 16;
			// 
			// ilXY
			// 
			this.ilXY.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilXY.ImageSize = new System.Drawing.Size(64, 64);
			this.ilXY.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilXY.ImageStream")));
			this.ilXY.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 6;
			this.label1.Text = "Chart type:";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.propertyGrid1);
			this.tabPage3.Controls.Add(this.btnMoveSerUp);
			this.tabPage3.Controls.Add(this.btnMoveSerDown);
			this.tabPage3.Controls.Add(this.btnRemSer);
			this.tabPage3.Controls.Add(this.btnAddSer);
			this.tabPage3.Controls.Add(this.label3);
			this.tabPage3.Controls.Add(this.lbSer);
			this.tabPage3.Controls.Add(this.propertyGrid3);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tpData";
			this.tabPage3.Size = new System.Drawing.Size(376, 238);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Data";
			this.tabPage3.Visible = false;
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.HelpVisible = false;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point(4, 176);
			this.propertyGrid1.Name = "pgSpecialData";
			this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid1.Size = new System.Drawing.Size(160, 60);
			this.propertyGrid1.TabIndex = 8;
			this.propertyGrid1.Text = "PropertyGrid";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this._pg1_PropertyValueChanged);
			// 
			// btnRemSer
			// 
			this.btnRemSer.Location = new System.Drawing.Point(96, 132);
			this.btnRemSer.Name = "btnRemSer";
			this.btnRemSer.Size = new System.Drawing.Size(56, 20);
			this.btnRemSer.TabIndex = 7;
			this.btnRemSer.Text = "Remove";
			this.btnRemSer.Click += new System.EventHandler(this.btnRemSer_Click);
			// 
			// btnAddSer
			// 
			this.btnAddSer.Location = new System.Drawing.Point(16, 132);
			this.btnAddSer.Name = "btnAddSer";
			this.btnAddSer.Size = new System.Drawing.Size(56, 20);
			this.btnAddSer.TabIndex = 6;
			this.btnAddSer.Text = "Add";
			this.btnAddSer.Click += new System.EventHandler(this.btnAddSer_Click);
			// 
			// btnMoveSerDown
			// 
			this.btnMoveSerDown.ImageIndex = 1;
			this.btnMoveSerDown.ImageList = this.ilArrowButtons;
			this.btnMoveSerDown.Location = new System.Drawing.Point(144, 4);
			this.btnMoveSerDown.Name = "btnMoveSerDown";
			this.btnMoveSerDown.Size = new System.Drawing.Size(20, 20);
			this.btnMoveSerDown.TabIndex = 5;
			this.btnMoveSerDown.Text = "";
			this.btnMoveSerDown.Click += new System.EventHandler(this.btnMoveSerDown_Click);
			// 
			// btnMoveSerUp
			// 
			this.btnMoveSerUp.ImageIndex = 0;
			this.btnMoveSerUp.ImageList = this.ilArrowButtons;
			this.btnMoveSerUp.Location = new System.Drawing.Point(116, 4);
			this.btnMoveSerUp.Name = "btnMoveSerUp";
			this.btnMoveSerUp.Size = new System.Drawing.Size(20, 20);
			this.btnMoveSerUp.TabIndex = 4;
			this.btnMoveSerUp.Text = "";
			this.btnMoveSerUp.Click += new System.EventHandler(this.btnMoveSerUp_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(4, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "Data series";
			// 
			// lbSer
			// 
			this.lbSer.Location = new System.Drawing.Point(4, 28);
			this.lbSer.Name = "lbSer";
			this.lbSer.Size = new System.Drawing.Size(160, 95);
			this.lbSer.TabIndex = 2;
			this.lbSer.SelectedIndexChanged += new System.EventHandler(this.cbSer_SelectedIndexChanged);
			// 
			// propertyGrid3
			// 
			this.propertyGrid3.CommandsVisibleIfAvailable = true;
			this.propertyGrid3.HelpVisible = false;
			this.propertyGrid3.LargeButtons = false;
			this.propertyGrid3.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid3.Location = new System.Drawing.Point(168, 4);
			this.propertyGrid3.Name = "pgSer";
			this.propertyGrid3.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid3.Size = new System.Drawing.Size(208, 232);
			this.propertyGrid3.TabIndex = 1;
			this.propertyGrid3.Text = "propertyGrid1";
			this.propertyGrid3.ToolbarVisible = false;
			this.propertyGrid3.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid3.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.propertyGrid3.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid3_PropertyValueChanged);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.chartView);
			this.tabPage2.Controls.Add(this.tabControl2);
			this.tabPage2.Controls.Add(this.tvElements);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tpView";
			this.tabPage2.Size = new System.Drawing.Size(376, 238);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "View";
			this.tabPage2.Visible = false;
			// 
			// chartView
			// 
			this.chartView.BackColor = System.Drawing.Color.White;
			this.chartView.Location = new System.Drawing.Point(180, 4);
			this.chartView.Name = "chPreview";
			this.chartView.Size = new System.Drawing.Size(192, 232);
			this.chartView.TabIndex = 6;
			// 
			// tabControl2
			// 
			this.tabControl2.Controls.Add(this.tabPage4);
			this.tabControl2.Controls.Add(this.tabPage1b);
			this.tabControl2.Location = new System.Drawing.Point(0, 60);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.SelectedIndex = 0;
			this.tabControl2.Size = new System.Drawing.Size(176, 176);
			this.tabControl2.TabIndex = 5;
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.cbCompass);
			this.tabPage4.Controls.Add(this.tbText);
			this.tabPage4.Controls.Add(this.cbVisible);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage1";
			this.tabPage4.Size = new System.Drawing.Size(168, 150);
			this.tabPage4.TabIndex = 0;
			this.tabPage4.Text = "Text";
			// 
			// cbCompass
			// 
			this.cbCompass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCompass.Items.AddRange(new object[] {
														   "North",
														   "South",
														   "East",
														   "West"});
			this.cbCompass.Location = new System.Drawing.Point(92, 12);
			this.cbCompass.MaxDropDownItems = 4;
			this.cbCompass.Name = "cbCompass";
			this.cbCompass.Size = new System.Drawing.Size(72, 21);
			this.cbCompass.TabIndex = 3;
			this.cbCompass.SelectedIndexChanged += new System.EventHandler(this.cbCompass_SelectedIndexChanged);
			// 
			// tbText
			// 
			this.tbText.Location = new System.Drawing.Point(4, 44);
			this.tbText.Multiline = true;
			this.tbText.Name = "tbText";
			this.tbText.Size = new System.Drawing.Size(160, 48);
			this.tbText.TabIndex = 1;
			this.tbText.Text = "";
			this.tbText.WordWrap = false;
			this.tbText.TextChanged += new System.EventHandler(this.tbText_TextChanged);
			// 
			// cbVisible
			// 
			this.cbVisible.Location = new System.Drawing.Point(4, 8);
			this.cbVisible.Name = "cbVisible";
			this.cbVisible.Size = new System.Drawing.Size(72, 24);
			this.cbVisible.TabIndex = 2;
			this.cbVisible.Text = "Visible";
			this.cbVisible.CheckedChanged += new System.EventHandler(this.cbVisible_CheckedChanged);
			// 
			// tabPage1b
			// 
			this.tabPage1b.Controls.Add(this.pgStyle);
			this.tabPage1b.Location = new System.Drawing.Point(4, 22);
			this.tabPage1b.Name = "tabPage2";
			this.tabPage1b.Size = new System.Drawing.Size(168, 150);
			this.tabPage1b.TabIndex = 1;
			this.tabPage1b.Text = "Style";
			// 
			// pgStyle
			// 
			this.pgStyle.CommandsVisibleIfAvailable = true;
			this.pgStyle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgStyle.HelpVisible = false;
			this.pgStyle.LargeButtons = false;
			this.pgStyle.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.pgStyle.Name = "pgStyle";
			this.pgStyle.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.pgStyle.Size = new System.Drawing.Size(168, 150);
			this.pgStyle.TabIndex = 3;
			this.pgStyle.Text = "propertyGrid1";
			this.pgStyle.ToolbarVisible = false;
			this.pgStyle.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pgStyle.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.pgStyle.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgStyle_PropertyValueChanged);
			// 
			// tvElements
			// 
			this.tvElements.HideSelection = false;
			this.tvElements.ImageIndex = -1;
			this.tvElements.Location = new System.Drawing.Point(0, 4);
			this.tvElements.Name = "tvElements";
			this.tvElements.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				   new System.Windows.Forms.TreeNode("Header"),
																				   new System.Windows.Forms.TreeNode("Footer"),
																				   new System.Windows.Forms.TreeNode("Legend")});
			this.tvElements.SelectedImageIndex = -1;
			this.tvElements.Size = new System.Drawing.Size(176, 52);
			this.tvElements.TabIndex = 0;
			this.tvElements.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvElements_AfterSelect);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.ItemSize = new System.Drawing.Size(44, 18);
			this.tabControl1.Location = new System.Drawing.Point(4, 6);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(384, 264);
			this.tabControl1.TabIndex = 15;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tbInfo
			// 
			this.tbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.tbInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbInfo.Location = new System.Drawing.Point(8, 280);
			this.tbInfo.Name = "tbInfo";
			this.tbInfo.ReadOnly = true;
			this.tbInfo.Size = new System.Drawing.Size(376, 13);
			this.tbInfo.TabIndex = 17;
			this.tbInfo.TabStop = false;
			this.tbInfo.Text = "textBox1";
			// 
			// ilLine
			// 
			this.ilLine.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilLine.ImageSize = new System.Drawing.Size(64, 64);
			this.ilLine.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLine.ImageStream")));
			this.ilLine.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ilBar
			// 
			this.ilBar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilBar.ImageSize = new System.Drawing.Size(64, 64);
			this.ilBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilBar.ImageStream")));
			this.ilBar.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ilArea
			// 
			this.ilArea.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilArea.ImageSize = new System.Drawing.Size(64, 64);
			this.ilArea.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilArea.ImageStream")));
			this.ilArea.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ilPie
			// 
			this.ilPie.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilPie.ImageSize = new System.Drawing.Size(64, 64);
			this.ilPie.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPie.ImageStream")));
			this.ilPie.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ilStock
			// 
			this.ilStock.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilStock.ImageSize = new System.Drawing.Size(64, 64);
			this.ilStock.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilStock.ImageStream")));
			this.ilStock.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ilPolar
			// 
			this.ilPolar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilPolar.ImageSize = new System.Drawing.Size(64, 64);
			this.ilPolar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPolar.ImageStream")));
			this.ilPolar.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ilArrowButtons
			// 
			this.ilArrowButtons.ImageSize = new System.Drawing.Size(11, 11);
			this.ilArrowButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilArrowButtons.ImageStream")));
			this.ilArrowButtons.TransparentColor = System.Drawing.Color.White;
			// 
			// ChartWizard
			// 
			this.ClientSize = new System.Drawing.Size(392, 343);
			
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tbInfo,
																		  this.btnFinish,
																		  this.tabControl1,
																		  this.pannelline,
																		  this.btnCancel,
																		  this.btnNext,
																		  this.btnBack
																	  });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = true;
			this.MinimizeBox = false;
			this.Name = "ChartWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Chart Properties";
			this.ShowIcon = false;
			this.tabPage1.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chartView)).EndInit();
			this.tabControl2.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.tabPage1b.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region EventHandlers
		/// <summary>
		/// One click on a subtype raises this twice. The first pass has the item selected, and
		/// setSelected moves its image and clears Selected; the second pass has nothing selected.
		/// Both passes refresh the info line and the button.
		/// </summary>
		private void lvSubtypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			setSelected(lvSubtypes);
			updateTextbox();
			updateBtn();
		}
		/// <summary>
		/// A type row picks the image list that defines the subtype items and rebuilds them, which
		/// drops the old mark. With no row selected, each item gets its plain image back, so
		/// getSelected returns -1 and charttype becomes null.
		/// </summary>
		private void lvTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(lvTypes.SelectedIndices.Count > 0)
				switch(lvTypes.SelectedIndices[0])
				{
					case 0:
						lvSubtypes.SmallImageList =	ilLine;
						fillTypes(lvSubtypes, ilLine);
						break;
					case 1:
						lvSubtypes.SmallImageList =	ilXY;
						fillTypes(lvSubtypes, ilXY);
						break;
					case 2:
						lvSubtypes.SmallImageList = ilBar;
						fillTypes(lvSubtypes, ilBar);
						break;
					case 3:
						lvSubtypes.SmallImageList = ilArea;
						fillTypes(lvSubtypes, ilArea);
						break;
					case 4:
						lvSubtypes.SmallImageList = ilPie;
						fillTypes(lvSubtypes, ilPie);
						break;
					case 5:
						lvSubtypes.SmallImageList = ilStock;
						fillTypes(lvSubtypes, ilStock);
						break;
					case 6:
						lvSubtypes.SmallImageList = ilPolar;
						fillTypes(lvSubtypes, ilPolar);
						break;
				}
			else
			{
				if(lvSubtypes.SelectedIndices.Count > 0)
					lvSubtypes.Items[lvSubtypes.SelectedIndices[0]].Selected = false;
				for(int i = 0; i<lvSubtypes.Items.Count; i++) 
					lvSubtypes.Items[i].ImageIndex = i;
			}

			updateTextbox();
			updateBtn();
		}
		/// <summary>
		/// In properties mode this is the OK button: it applies with btnFinish as the sender, and
		/// the dialog then closes with its OK result.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if(wizard)
			{
				tabindex++;
				updateIndex();
			}
			else
				btnApply_Click(btnFinish, e);
		}
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			if(wizard)
			{
				tabindex--;
				updateIndex();
			}
		}
		private void btnApply_Click(object sender, System.EventArgs e)
		{

			// When Apply is pressed from the data or view page, the gallery marks are rebuilt from
			// ch through updateListView before charttype is read.
			if(!this.tabPage1.Equals(this.tabControl1.SelectedTab))
			{
				if(lvTypes.SelectedIndices.Count > 0)
					lvTypes.Items[this.lvTypes.SelectedIndices[0]].Selected = false;
				updateListView();
			}

			ch.x();
			updateCharttype();

			if(charttype != null)
				charttype.a(ch);

			fillChart();
			// Clears the flag and re-evaluates the button against the chart as it now stands.
			changed = false;

			// Desktop charts get a new preview bitmap, and Repaint is switched on and then off
			// again so the session keeps it off; web charts only get w().
			if (sender!=btnNext)
			{
				if(!ch.m_isWeb)
				{
					if (PreviewImage!=null)
					{
						PreviewImage.Dispose();
						PreviewImage = null;
					}
					PreviewImage = ch.GetImage(System.Drawing.Imaging.ImageFormat.Bmp);
					ch.Repaint = true;
					ch.Repaint = false;
				}
				else
					ch.w();
			}
		}
		/// <summary>
		/// Maps the lvTypes row to its preset array and the marked subtype position to an entry;
		/// for example, row 2 with subtype 3 marked gives bars[3]. The position indexes the array
		/// directly, so each image list must hold exactly twice as many images as its array has
		/// presets.
		/// </summary>
		private void updateCharttype()
		{
			if(lvTypes.SelectedIndices.Count <= 0)
			{
				charttype = null;
				return;
			}
			int n = getSelected(lvSubtypes);
			if(n < 0)
				charttype = null;
			else
				switch(lvTypes.SelectedIndices[0])
				{
					case 0:
						charttype = lines[n];
						break;
					case 1:
						charttype = xys[n];
						break;
					case 2:
						charttype = bars[n];
						break;
					case 3:
						charttype = areas[n];
						break;
					case 4:
						charttype = pies[n];
						break;
					case 5:
						charttype = stocks[n];
						break;
					case 6:
						charttype = polars[n];
						break;
				}
		}
		private void tvElements_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Loading runs with isf false, so selecting a node never writes the controls back.
			updateViewTB();
		}
		private void cbVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			// Each of the three element editors goes through updateViewSO, which also re-evaluates
			// the button.
			updateViewSO();
		}
		private void tbText_TextChanged(object sender, System.EventArgs e)
		{
			updateViewSO();
		}
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			updateTabPage();
		}
		private void cbCompass_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			updateViewSO();
		}
		private void cbSer_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The series grid edits the ChartDataSeries object inside ch, and Remove is enabled
			// only while a series is selected.
			if(lbSer.SelectedIndex != -1)
			{
				propertyGrid3.SelectedObject = ch.ChartGroups[0].ChartData.SeriesList[lbSer.SelectedIndex];
				btnRemSer.Enabled = true;
			}
			else
				btnRemSer.Enabled = false;
		}

        /// <summary>
        /// Removes selected ChartDataSeries from ChartDataSeriesCollection.
        /// </summary>
        /// <param name="sender"><see cref="object"/></param>
        /// <param name="e"><see cref="System.EventArgs"/></param>
		private void btnRemSer_Click(object sender, System.EventArgs e)
		{
			if(lbSer.SelectedIndex != -1)
			{
				// The series is removed from ch at once, and updateTabPage rebuilds the list and
				// clamps the selection to the new end.
				ch.ChartGroups[0].ChartData.SeriesList.RemoveAt(lbSer.SelectedIndex);
				updateTabPage();
				changed = true;
        	}
		}
		/// <summary>
		/// Removing the series and inserting it one place earlier swaps it with the one before it.
		/// The list selection moves with it before updateTabPage rebuilds the list, so the same
		/// series stays selected; for example, the series at 2 moves to 1.
		/// </summary>
		private void btnMoveSerUp_Click(object sender, System.EventArgs e)
		{
			if(lbSer.SelectedIndex != -1 && lbSer.SelectedIndex > 0)
			{
				ChartDataSeriesCollection sc = ch.ChartGroups[0].ChartData.SeriesList;
				ChartDataSeries s = sc[lbSer.SelectedIndex];
				sc.RemoveAt(lbSer.SelectedIndex);
				sc.Insert(lbSer.SelectedIndex-1, s);
				lbSer.SelectedIndex--;
				updateTabPage();
				changed = true; 
			}
		}

        /// <summary>
        /// Moves selected <see cref="ChartDataSeries"/> down in the ChartDataSeriesCollection.
        /// </summary>
        /// <param name="sender"><see cref="object"/></param>
        /// <param name="e"><see cref="System.EventArgs"/></param>
		private void btnMoveSerDown_Click(object sender, System.EventArgs e)
		{
			if(lbSer.SelectedIndex != -1 && lbSer.SelectedIndex < (lbSer.Items.Count-1))
			{
				ChartDataSeriesCollection sc = ch.ChartGroups[0].ChartData.SeriesList;
				ChartDataSeries s = sc[lbSer.SelectedIndex];
				// Inserting at index + 1 in the shortened list places the series after its old
				// neighbour; for example, with 4 series the one at 1 moves to 2.
				sc.RemoveAt(lbSer.SelectedIndex);
				sc.Insert(lbSer.SelectedIndex+1, s);
				lbSer.SelectedIndex++;
				updateTabPage();
				changed = true;
			}
		}
		private void btnAddSer_Click(object sender, System.EventArgs e)
		{
			// AddNewSeries adds the series to ch, and updateTabPage lists it while keeping the
			// current selection.
			ch.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
			updateTabPage();
			changed = true;
        }
		private void propertyGrid3_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// A renamed series gets its list entry replaced in place, because the list holds label
			// strings copied when it was built.
			changed = true;
			// update listbox after nameChange
			if(e.ChangedItem.Label.Equals("Label") && lbSer.SelectedIndex != -1)
				lbSer.Items[lbSer.SelectedIndex] = e.ChangedItem.Value.ToString();
		}
		private void pgStyle_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// pgStyle edits the style objects of chartView's elements, so only the flag is needed
			// here.
			changed = true;
		}
		private void _pg1_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			changed = true;
		}
		#endregion
		
		#region Global Fields
		// The existing types and subtypes; keep synced with the images in the imagelists
		private static ChartPreset[] lines = 
			new ChartPreset[]{new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, false),
					 ChartPreset.a(false),
					 new ChartPreset(Chart2DTypeEnum.XYPlot, true, true, false),
					 ChartPreset.a(true),
					 new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, true),
					 new ChartPreset(Chart2DTypeEnum.XYPlot, true, true, true)};

		/// <summary>
		/// Array order defines the subtype positions: entry n is list item n+1, with plain image n
		/// and marked image n + Length in the matching image list.
		/// </summary>
		private static ChartPreset[] xys = 
			new ChartPreset[]{new ChartPreset(Chart2DTypeEnum.XYPlot, false, false, true),
					 new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, false),
					 new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, true),
					 new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, false, FitTypeEnum.Spline),
					 new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, true, FitTypeEnum.Spline),
					 new ChartPreset(Chart2DTypeEnum.Bubble, false, false, true),
					 new ChartPreset(Chart2DTypeEnum.Bubble, false, true, true)};
			
		private static ChartPreset[] bars = 
			new ChartPreset[]{new ChartPreset(Chart2DTypeEnum.Bar, false),
					 ChartPreset.a(false, false),
					 new ChartPreset(Chart2DTypeEnum.Bar, true),
					 ChartPreset.a(true, false),
					 ChartPreset.a(Chart2DTypeEnum.Bar, false),
					 ChartPreset.a(false, true),
					 ChartPreset.a(Chart2DTypeEnum.Bar, true),
					 ChartPreset.a(true, true)};

		private static ChartPreset[] areas = 
			new ChartPreset[]{new ChartPreset(Chart2DTypeEnum.Area, false),
					 ChartPreset.b(false),
					 new ChartPreset(Chart2DTypeEnum.Area, true),
					 ChartPreset.b(true)};

		private static ChartPreset[] pies = 
			new ChartPreset[]{ChartPreset.b(false, false),
					 ChartPreset.b(false, true),
					 ChartPreset.b(true, false),
					 ChartPreset.b(true, true)};

		/// <summary>
		/// Three entries for the three stock types, which updateStyle all maps to HiLoData.
		/// </summary>
		private static ChartPreset[] stocks = 
			new ChartPreset[]{new ChartPreset(Chart2DTypeEnum.HiLo),
					 new ChartPreset(Chart2DTypeEnum.HiLoOpenClose),
					 new ChartPreset(Chart2DTypeEnum.Candle)};

		private static ChartPreset[] polars = 
			new ChartPreset[]{new ChartPreset(Chart2DTypeEnum.Polar, false, false, true),
					 new ChartPreset(Chart2DTypeEnum.Polar, false, true, false),
					 new ChartPreset(Chart2DTypeEnum.Polar, false, true, true),
					 ChartPreset.a(true, false, false),
					 ChartPreset.a(true, true, false),
					 ChartPreset.a(true, false, true)};

		#endregion
		#region Fields

		// parts of the form
		private System.Windows.Forms.Button btnFinish;
	
		private System.Windows.Forms.Panel pannelline;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListView lvTypes;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ListView lvSubtypes;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TextBox tbInfo;
		
		private System.Windows.Forms.ImageList stickers32;
		private System.Windows.Forms.ImageList ilXY;
		private System.Windows.Forms.ImageList ilLine;
		private System.Windows.Forms.ImageList ilBar;
		private System.Windows.Forms.ImageList ilArea;
		private System.Windows.Forms.ImageList ilPie;
		private System.Windows.Forms.ImageList ilStock;
		private System.Windows.Forms.ImageList ilPolar;
		private System.Windows.Forms.ImageList ilArrowButtons;

		private System.Windows.Forms.TreeView tvElements;
		private System.Windows.Forms.TextBox tbText;
		private System.Windows.Forms.CheckBox cbVisible;
		private System.Windows.Forms.PropertyGrid pgStyle;
		private System.Windows.Forms.TabControl tabControl2;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.TabPage tabPage1b;

		/// <summary>
		/// Preview chart loaded from the same XML as ch; header, footer and legend edits land here
		/// first.
		/// </summary>
		private DorviRo chartView;
		private System.Windows.Forms.ComboBox cbCompass;

		/// <summary>
		/// Holds the labels of group 0's series in SeriesList order, so its indices address
		/// SeriesList directly.
		/// </summary>
		private System.Windows.Forms.ListBox lbSer;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnAddSer;
		private System.Windows.Forms.Button btnMoveSerDown;
		private System.Windows.Forms.Button btnMoveSerUp;
		/// <summary>
		/// Edits the series selected in lbSer.
		/// </summary>
		private System.Windows.Forms.PropertyGrid propertyGrid3;
		private System.Windows.Forms.Button btnRemSer;
		
		/// <summary>
		/// Shows the type-specific object chosen by updateStyle.
		/// </summary>
		private System.Windows.Forms.PropertyGrid propertyGrid1;

		// used to restore the chart on cancel
		private string xmlstring = string.Empty;

		// used by certain event-handlers to block propagating
		private bool isf = true;

		private System.ComponentModel.IContainer components;
		#endregion
	}
	#endregion
}
