/*
 * Runs a modal dialog that edits a chart, either as a three-step wizard or as tabbed property
 * pages, using the same gallery, data and view pages. On entry the chart is saved to a string so
 * that Cancel can reload it, and a preview chart is loaded from that string to take header, footer
 * and legend edits, while the data page edits the real chart's series directly. A gallery choice
 * is a WizardProps entry located by type and subtype position: it is tested against a chart to
 * find the chart's current place in the gallery, and applied to the preview or the chart.
 * SetApplyState decides whether Apply is enabled, and btnApply_Click copies the choice and the
 * preview settings back to the chart inside a batch update.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Data;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	internal partial class ChartWizard : System.Windows.Forms.Form
	{
		/// <summary>
		/// Chart being edited; it receives gallery and data changes and, on Apply, the preview's
		/// header, footer and legend settings.
		/// </summary>
		private DorviRo	m_chart;
		/// <summary>
		/// True only after RunWizard; it switches Back/Next into page stepping instead of
		/// property-page behavior.
		/// </summary>
		private bool wizard_mode;
		/// <summary>
		/// Gallery entry for the current type and subtype, recomputed by updateProps; null when no
		/// type or no marked subtype is chosen.
		/// </summary>
		private ChartWizard.WizardProps props;
		/// <summary>
		/// Wizard pages in step order; only pages[currentTab] is shown at a time.
		/// </summary>
		private System.Windows.Forms.TabPage[] pages;
		/// <summary>
		/// Index into pages; it stays in range because updatePages disables Back on the first page
		/// and Next on the last.
		/// </summary>
		private int currentTab;
		/// <summary>
		/// Set by edits that the text and compass comparison in SetApplyState cannot see (series,
		/// style and special-data changes).
		/// </summary>
		private bool m_changed;

		/// <summary>
		/// Write-only setter that stores the flag and immediately re-evaluates whether Apply is
		/// enabled.
		/// </summary>
		internal bool changed
		{
			set
			{
				m_changed = value;
				SetApplyState();
			}
		}

		/// <summary>
		/// Cleared while updateViewPage fills the view controls, so that their change events do not
		/// write back into the preview.
		/// </summary>
		private bool update = true;

		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.TabPage tpGallery;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListView lvTypes;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ListView lvSubtypes;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage tpData;
		private System.Windows.Forms.TabPage tpView;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TextBox tbInfo;
		private System.Windows.Forms.ImageList ilChartTypes;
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
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private DorviRo chPreview;
		private System.Windows.Forms.ComboBox cbCompass;
		private System.Windows.Forms.PropertyGrid pgSer;
		private System.Windows.Forms.ListBox lbSer;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnMoveSerUp;
		private System.Windows.Forms.Button btnMoveSerDown;
		private System.Windows.Forms.Button btnAddSer;
		private System.Windows.Forms.Button btnRemSer;
		private System.Windows.Forms.PropertyGrid pgSpecialData;

        private C1.Win.DorviRoBase.DialogResizer _designerResizer;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Serialized copy of the chart taken when the dialog opens; it seeds the preview and
		/// restores the chart on Cancel.
		/// </summary>
		private string m_savedChart = String.Empty;

		public ChartWizard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Localization runs before the size is captured, so the minimum size is the size of
			// the localized designed form.
			C1.Util.Localization.C1Localizer.LocalizeForm(this, components);
			// Overrides the designer's FixedDialog border so the dialog can be resized, but never
			// below its initial size.
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MinimumSize = this.Size;

			// assign DialogResizer to resize controls in the tabControl1
            _designerResizer = C1.Win.DorviRoBase.DialogResizer.CreateInitialized(tabControl1, true);
		}

		/// <summary>
		/// Configures the buttons for stepping: Next no longer closes the form, and Apply becomes
		/// Finish, which closes with OK.
		/// </summary>
		public DialogResult RunWizard(DorviRo chart)
		{
			m_chart = chart;
			this.pages = new TabPage[]{ tpGallery, tpData, tpView };
			wizard_mode = true;
			this.Text = C1Localizer.GetString("Chart Wizard");

			btnBack.Visible = true;

			btnNext.Text = C1Localizer.GetString("Next >");
			btnNext.DialogResult = DialogResult.None;

			btnApply.Text = C1Localizer.GetString("Finish");
			btnApply.DialogResult = DialogResult.OK;

			return RunDialog();
		}

		/// <summary>
		/// Uses the designer's button setup, where Next is labeled OK and closes with OK and Back
		/// stays hidden.
		/// </summary>
		public DialogResult RunPropPages(DorviRo chart)
		{
			m_chart = chart;
			return RunDialog();
		}

		/// <summary>
		/// Snapshot bitmap of the chart that this form owns; RunDialog and btnApply_Click dispose
		/// it before replacing or dropping it.
		/// </summary>
		internal System.Drawing.Image m_img = null;
		private DialogResult RunDialog()
		{
			DialogResult result = DialogResult.Cancel;
			try
			{
				// Saved before anything else so the Cancel branch can undo all edits, including
				// series changes made directly on m_chart.
				m_savedChart = m_chart.SaveChartToString();
				// On non-web charts a bitmap is taken and repainting is turned off while the
				// dialog is open.
				if (!m_chart.m_isWeb)
				{
					m_img = m_chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp);
					m_chart.Repaint = false;
				}
				m_chart.m_wiz = this;
				// The preview starts as an exact copy of the chart, so text and style comparisons
				// begin equal.
				chPreview.LoadChartFromString(m_savedChart);
				result = ShowDialog();
				if (result == DialogResult.Cancel)
				{
					m_chart.LoadChartFromString(m_savedChart);
				}
			}
			finally
			{
				// Runs even if ShowDialog throws, so the chart is never left with repainting off
				// or still linked to this form.
				m_chart.Repaint = true;
				m_chart.m_wiz = null;
				if (m_img != null)
				{
					m_img.Dispose();
					m_img = null;
				}
			}
			return result;
		}

		internal static DialogResult RunWizardEx(DorviRo chart)
		{
			ChartWizard wiz = new ChartWizard();
			return wiz.RunWizard(chart);
		}

		internal static DialogResult RunPropPagesEx(DorviRo chart)
		{
			ChartWizard wiz = new ChartWizard();
			return wiz.RunPropPages(chart);
		}

		/// <summary>
		/// Fills a subtype list with one numbered item per image pair, because each image list
		/// holds a normal image for every subtype followed by its marked variant. For example, 12
		/// images give items 1 to 6, with item i showing image i and its marked form at i+6.
		/// </summary>
		private void initItems(System.Windows.Forms.ListView view,
			System.Windows.Forms.ImageList images)
		{
			view.Items.Clear();
			for (int i=0; i<images.Images.Count/2; i++)
			{
				view.Items.Add((i+1).ToString()).ImageIndex = i;
			}
			view.ArrangeIcons(ListViewAlignment.SnapToGrid);

			// workaround:
			view.Scrollable = false;
			view.Scrollable = true;
		}

		/// <summary>
		/// Moves the list's real selection into the image index: all items are reset to their
		/// normal image, the selected one gets its marked image at index plus item count, and the
		/// selection is then cleared. With 6 items and item 2 selected, item 2 ends up showing
		/// image 8.
		/// </summary>
		private void updateSelection(System.Windows.Forms.ListView view)
		{
			if (view.SelectedIndices.Count > 0)
			{
				for (int i=0; i<view.Items.Count; i++)
				{
					view.Items[i].ImageIndex = i;
				}
				view.Items[view.SelectedIndices[0]].ImageIndex +=
					view.Items.Count;
				view.Items[view.SelectedIndices[0]].Selected = false;
			}
		}

		/// <summary>
		/// Reads back the marker set by updateSelection: with 6 items, the item whose image index
		/// is i+6 is the choice; returns -1 when none is marked.
		/// </summary>
		private int getSelection(System.Windows.Forms.ListView view)
		{
			for (int i=0; i<view.Items.Count; i++)
			{
				if (view.Items[i].ImageIndex == view.Items.Count+i)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns on the first entry whose Test matches the chart. The type is selected first so
		/// its handler can fill lvSubtypes for that type before subtype i is selected and marked.
		/// </summary>
		private bool findInArray(WizardProps[] props, int n)
		{
			for (int i=0; i<props.Length; i++)
			{
				if (props[i].Test(m_chart))
				{
					lvTypes.EnsureVisible(n);
					lvTypes.Items[n].Selected = true;
					lvSubtypes.Items[i].Selected = true;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Searches the galleries in list order, so when two galleries hold the same settings, the
		/// earlier one wins; for example, XYPlot with the flags false, true, false matches Line
		/// before XY. If nothing matches, only the first type is selected and no subtype is marked.
		/// </summary>
		private void findInGallery()
		{
			if (m_chart == null)
			{
				return;
			}

			if (findInArray(propLine, 0)) return;
			if (findInArray(propXY, 1)) return;
			if (findInArray(propBar, 2)) return;
			if (findInArray(propArea, 3)) return;
			if (findInArray(propPie, 4)) return;
			if (findInArray(propStock, 5)) return;
			if (findInArray(propPolar, 6)) return;

			lvTypes.Items[0].Selected = true;
		}

		/// <summary>
		/// Order matters here: the wizard page is installed, the gallery selection is derived from
		/// the chart, the first element is selected so the view controls are filled, and the
		/// preview is synced before the Apply state is computed.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);

			if (this.wizard_mode)
				this.updatePages();

			this.tbInfo.Text = "";
			this.findInGallery();
			this.tvElements.SelectedNode = this.tvElements.Nodes[0];
			this.updateChartToView();
			SetApplyState();
		}

		/// <summary>
		/// The switch cases follow the order of the lvTypes items, and n indexes that gallery's
		/// array, so each array must have an entry for every image pair in its list.
		/// </summary>
		private void updateProps()
		{
			props = null;

			if (lvTypes.SelectedIndices.Count == 0)
			{
				return;
			}

			int n = getSelection(lvSubtypes);
			if (n < 0)
			{
				return;
			}

			switch (lvTypes.SelectedIndices[0])
			{
				case 0:		props = propLine[n];	break;
				case 1:		props = propXY[n];		break;
				case 2:		props = propBar[n];		break;
				case 3:		props = propArea[n];	break;
				case 4:		props = propPie[n];		break;
				case 5:		props = propStock[n];	break;
				case 6:		props = propPolar[n];	break;
			}
		}

		private void updateInfo()
		{
			if (tabControl1.SelectedIndex == 0)
			{
				updateProps();
				if (props != null)
				{
					tbInfo.Text = props.getInfo();
				}
				else
				{
					tbInfo.Text = "";
				}
			}
			else
			{
				tbInfo.Text = "";
			}
		}

		/// <summary>
		/// The chart type comes from the pending gallery choice if one exists, otherwise from the
		/// first chart group. That type picks the group's type-specific settings object for
		/// pgSpecialData, or none for other types.
		/// </summary>
		private void updateDataPage()
		{
			Chart2DTypeEnum t = m_chart.ChartGroups[0].ChartType;

			updateProps();
			if (props != null)
			{
				t = props.ChartType;
			}

			switch (t)
			{
				case Chart2DTypeEnum.Bubble:
					this.pgSpecialData.SelectedObject =
						(m_chart.ChartGroups[0]).Bubble;
					break;
				case Chart2DTypeEnum.Bar:
					this.pgSpecialData.SelectedObject =
						(m_chart.ChartGroups[0]).Bar;
					break;
				case Chart2DTypeEnum.Pie:
					this.pgSpecialData.SelectedObject =
						(m_chart.ChartGroups[0]).Pie;
					break;
				case Chart2DTypeEnum.Polar:
					this.pgSpecialData.SelectedObject =
						(m_chart.ChartGroups[0]).Polar;
					break;
				case Chart2DTypeEnum.Radar:
					this.pgSpecialData.SelectedObject =
						(m_chart.ChartGroups[0]).Radar;
					break;
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Candle:
					this.pgSpecialData.SelectedObject =
						(m_chart.ChartGroups[0]).HiLoData;
					break;
				default:
					this.pgSpecialData.SelectedObject = null;
					break;
			}
		}

		/// <summary>
		/// Rebuilds the tab control with just the current page, then runs prepareTab for it. On the
		/// last page the Finish button takes Enter and focus.
		/// </summary>
		private void updatePages()
		{
			this.tabControl1.TabPages.Clear();
			this.tabControl1.TabPages.Add(pages[currentTab]);
			prepareTab();

			btnBack.Enabled = (currentTab > 0);
			btnNext.Enabled = (currentTab < pages.Length - 1);

			if (btnNext.Enabled)
			{
				AcceptButton = btnNext;
			}
			else
			{
				AcceptButton = btnApply;
				btnApply.Select();
			}
		}

		/// <summary>
		/// Setting tbText, cbVisible and cbCompass raises their change handlers; update stays false
		/// until all three are set, so updatePreview ignores those half-filled states.
		/// </summary>
		private void updateViewPage()
		{
			this.update = false;
			// The node text selects the element, so these cases must match the designer's node
			// names: Header, Footer and Legend.
			switch (tvElements.SelectedNode.Text)
			{
				case "Header":
					this.tbText.Text = this.chPreview.Header.Text;
					this.cbVisible.Checked = this.chPreview.Header.Visible;
					this.pgStyle.SelectedObject =
						this.chPreview.Header.Style;
					this.cbCompass.Text =
						this.chPreview.Header.Compass.ToString();
					break;
				case "Footer":
					this.tbText.Text = this.chPreview.Footer.Text;
					this.cbVisible.Checked = this.chPreview.Footer.Visible;
					this.pgStyle.SelectedObject =
						this.chPreview.Footer.Style;
					this.cbCompass.Text =
						this.chPreview.Footer.Compass.ToString();
					break;
				case "Legend":
					this.tbText.Text = this.chPreview.Legend.Text;
					this.cbVisible.Checked = this.chPreview.Legend.Visible;
					this.pgStyle.SelectedObject =
						this.chPreview.Legend.Style;
					this.cbCompass.Text =
						this.chPreview.Legend.Compass.ToString();
					break;
			}
			this.update = true;
		}

		/// <summary>
		/// The compass combo's item position is cast straight to CompassEnum, so its items must
		/// stay in the enum's order.
		/// </summary>
		private void updatePreview()
		{
			if (!update)
				return;

			switch (tvElements.SelectedNode.Text)
			{
				case "Header":
					this.chPreview.Header.Text = tbText.Text;
					this.chPreview.Header.Visible = cbVisible.Checked;
					this.chPreview.Header.Compass =
						(CompassEnum)cbCompass.SelectedIndex;
					break;
				case "Footer":
					this.chPreview.Footer.Text = tbText.Text;
					this.chPreview.Footer.Visible = cbVisible.Checked;
					this.chPreview.Footer.Compass =
						(CompassEnum)cbCompass.SelectedIndex; 
					break;
				case "Legend":
					this.chPreview.Legend.Text = tbText.Text;
					this.chPreview.Legend.Visible = cbVisible.Checked;
					this.chPreview.Legend.Compass =
						(CompassEnum)cbCompass.SelectedIndex;
					break;
			}
			SetApplyState();
		}

		/// <summary>
		/// Copies the chart's text, visibility and compass into the preview, then gives the preview
		/// a style context built from the chart's styles through a detached collection.
		/// </summary>
		private void updateChartToView()
		{
			this.chPreview.Header.Text = m_chart.Header.Text;
			this.chPreview.Header.Visible = m_chart.Header.Visible;
			this.chPreview.Header.Compass = m_chart.Header.Compass;

			this.chPreview.Footer.Text = m_chart.Footer.Text;
			this.chPreview.Footer.Visible = m_chart.Footer.Visible;
			this.chPreview.Footer.Compass = m_chart.Footer.Compass;

			this.chPreview.Legend.Text = m_chart.Legend.Text;
			this.chPreview.Legend.Visible = m_chart.Legend.Visible;
			this.chPreview.Legend.Compass = m_chart.Legend.Compass;

			NamedStyleCollection tmpSC = new NamedStyleCollection(m_chart);
			tmpSC.SetStyles();
			tmpSC.detachFromChart();
			chPreview.StyleContext = tmpSC.GetStyles();
		}

		/// <summary>
		/// Writes the preview's settings to the chart inside one batch update; styles are applied
		/// attribute by attribute from each preview style onto the chart's matching style.
		/// </summary>
		private void updateViewToChart()
		{
			m_chart.StartBatchUpdate();

			m_chart.Header.Text = chPreview.Header.Text;
			m_chart.Header.Visible = chPreview.Header.Visible;
			m_chart.Header.Compass = chPreview.Header.Compass;
			chPreview.Header.Style._style.utilStyle().ApplySpecializedAttributes(
				m_chart.Header.Style._style.utilStyle());

			m_chart.Footer.Text = chPreview.Footer.Text;
			m_chart.Footer.Visible = chPreview.Footer.Visible;
			m_chart.Footer.Compass = chPreview.Footer.Compass;
			chPreview.Footer.Style._style.utilStyle().ApplySpecializedAttributes(
				m_chart.Footer.Style._style.utilStyle());

			m_chart.Legend.Text = chPreview.Legend.Text;
			m_chart.Legend.Visible = chPreview.Legend.Visible;
			m_chart.Legend.Compass = chPreview.Legend.Compass;
			chPreview.Legend.Style._style.utilStyle().ApplySpecializedAttributes(
				m_chart.Legend.Style._style.utilStyle());

			m_chart.EndBatchUpdate();
		}

		/// <summary>
		/// Runs when a page is shown. The gallery page clears and re-derives its selection from the
		/// chart, the view page applies the gallery choice to the preview, and the data page
		/// applies it to the real chart so series editing matches the chosen type.
		/// </summary>
		private void prepareTab()
		{
			if (this.tpGallery.Equals(this.tabControl1.SelectedTab))
			{
				if (lvTypes.SelectedIndices.Count > 0)
				{
					lvTypes.Items[lvTypes.SelectedIndices[0]].Selected =
						false;
				}
				findInGallery();
			}
			if (this.tpView.Equals(this.tabControl1.SelectedTab))
			{
				updateProps();
				if (props != null)
				{
					props.ApplyTo(this.chPreview);
				}
			}

			if(tpData.Equals(tabControl1.SelectedTab))
			{
				updateProps();
				if(props != null)
					props.ApplyTo(m_chart);

				// Keeps the list position across the rebuild, clamped to the new series count:
				// with 3 series and index 2, removing one gives index 1; with no series the index
				// becomes -1, which leaves nothing selected.
				int index = this.lbSer.SelectedIndex;
				if(index == -1)
					index = 0;
				if(index >= (m_chart.ChartGroups[0]).ChartData.SeriesList.Count)
					index = (m_chart.ChartGroups[0]).ChartData.SeriesList.Count - 1;

				lbSer.Items.Clear();
				for(int i=0; i<(m_chart.ChartGroups[0]).ChartData.SeriesList.Count; i++)
					lbSer.Items.Add((m_chart.ChartGroups[0]).ChartData.SeriesList[i].Label);
				lbSer.SelectedIndex = index;
				lbSer.Refresh();

				updateDataPage();
			}
		}

		/// <summary>
		/// Apply is enabled when the gallery choice does not match the chart, when the changed flag
		/// is set, or when any preview text, visibility or compass differs from the chart. The
		/// non-short-circuit | operators evaluate every comparison.
		/// </summary>
		private void SetApplyState()
		{
			if (wizard_mode == true)
			{
				btnApply.Enabled = true;
			}

			updateProps();
			if (props != null)
			{
				if (!props.Test (m_chart))
				{
					btnApply.Enabled = true;
					return;
				}
			}

			if (m_changed)
			{
				btnApply.Enabled = true;
				return;
			}

			btnApply.Enabled = (!m_chart.Header.Text.Equals(chPreview.Header.Text) |
				!m_chart.Header.Visible.Equals(chPreview.Header.Visible) |
				!m_chart.Header.Compass.Equals(chPreview.Header.Compass) |
				!m_chart.Footer.Text.Equals(chPreview.Footer.Text) |
				!m_chart.Footer.Visible.Equals(chPreview.Footer.Visible) |
				!m_chart.Footer.Compass.Equals(chPreview.Footer.Compass) |
				!m_chart.Legend.Text.Equals(chPreview.Legend.Text) |
				!m_chart.Legend.Visible.Equals(chPreview.Legend.Visible) |
				!m_chart.Legend.Compass.Equals(chPreview.Legend.Compass));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the container's components, such as the image lists, are disposed here; the
			// controls are released by the base Form.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The designer state is the property-page layout: Next shows OK and closes the dialog, and
		/// Back is hidden until RunWizard changes these.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Line", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))}, 
            0);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "XY-plot", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))}, 
            1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bar", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))}, 
            2);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Area", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))}, 
            3);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Pie", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))}, 
            4);
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Stock", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))}, 
            5);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Polar/Radar", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))}, 
            6);
			 System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChartWizard));
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))}, 
            0);
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))}, 
            1);
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "3", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))}, 
            2);
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "4", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))}, 
            3);
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "5", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))}, 
            4);
			this.btnApply = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.tpGallery = new System.Windows.Forms.TabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.lvTypes = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.ilChartTypes = new System.Windows.Forms.ImageList(this.components);
			this.lvSubtypes = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.ilXY = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.tpData = new System.Windows.Forms.TabPage();
			this.pgSpecialData = new System.Windows.Forms.PropertyGrid();
			this.btnMoveSerDown = new System.Windows.Forms.Button();
			this.btnMoveSerUp = new System.Windows.Forms.Button();
			this.btnRemSer = new System.Windows.Forms.Button();
			this.btnAddSer = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.lbSer = new System.Windows.Forms.ListBox();
			this.pgSer = new System.Windows.Forms.PropertyGrid();
			this.tpView = new System.Windows.Forms.TabPage();
			this.chPreview = new C1.Win.DorviRo.DorviRo();
			this.tabControl2 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.cbCompass = new System.Windows.Forms.ComboBox();
			this.tbText = new System.Windows.Forms.TextBox();
			this.cbVisible = new System.Windows.Forms.CheckBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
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
			this.tpGallery.SuspendLayout();
			this.tpData.SuspendLayout();
			this.tpView.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chPreview)).BeginInit();
			this.tabControl2.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();

			// 
			// btnApply
			// 
			this.btnApply.Anchor = System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Right;
			this.btnApply.Location = new System.Drawing.Point(304, 314);
			this.btnApply.Name = "btnApply";
			this.btnApply.TabIndex = 14;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);

			// 
			// panel1
			// 
			this.panel1.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Location = new System.Drawing.Point(4, 298);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(384, 4);
			this.panel1.TabIndex = 16;

			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(12, 314);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";

			// 
			// btnNext
			// 
			this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Right;
			this.btnNext.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnNext.Location = new System.Drawing.Point(196, 314);
			this.btnNext.Name = "btnNext";
			this.btnNext.TabIndex = 13;
			this.btnNext.Text = "OK";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);

			// 
			// btnBack
			// 
			this.btnBack.Anchor = System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Right;
			this.btnBack.Location = new System.Drawing.Point(118, 314);
			this.btnBack.Name = "btnBack";
			this.btnBack.TabIndex = 12;
			this.btnBack.Text = "< Back";
			this.btnBack.Visible = false;
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);

			// 
			// tpGallery
			// 
			this.tpGallery.Controls.AddRange ( new System.Windows.Forms.Control[] {
				this.label2,
				this.lvTypes,
				this.lvSubtypes,
				this.label1});			
			this.tpGallery.Location = new System.Drawing.Point(4, 22);
			this.tpGallery.Name = "tpGallery";
			this.tpGallery.Size = new System.Drawing.Size(376, 238);
			this.tpGallery.TabIndex = 0;
			this.tpGallery.Text = "Gallery";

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
			this.lvTypes.Items.AddRange(
				new System.Windows.Forms.ListViewItem[] {listViewItem1, 
				listViewItem2, listViewItem3, listViewItem4, listViewItem5, 
				listViewItem6, listViewItem7});
			this.lvTypes.Location = new System.Drawing.Point(4, 32);
			this.lvTypes.MultiSelect = false;
			this.lvTypes.Name = "lvTypes";
			this.lvTypes.Size = new System.Drawing.Size(120, 200);
			this.lvTypes.SmallImageList = this.ilChartTypes;
			this.lvTypes.TabIndex = 4;
			this.lvTypes.View = System.Windows.Forms.View.Details;
			this.lvTypes.SelectedIndexChanged += new
				System.EventHandler(this.lvTypes_SelectedIndexChanged);

			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 100;

			// 
			// ilChartTypes
			// 
			this.ilChartTypes.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilChartTypes.ImageSize = new System.Drawing.Size(32, 32);
			this.ilChartTypes.ImageStream =
				((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilChartTypes.ImageStream")));
			this.ilChartTypes.TransparentColor = System.Drawing.Color.Transparent;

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
			this.lvSubtypes.Items.AddRange(
				new System.Windows.Forms.ListViewItem[] {listViewItem8, listViewItem9,
				listViewItem10, listViewItem11, listViewItem12});
			this.lvSubtypes.LabelWrap = false;
			this.lvSubtypes.Location = new System.Drawing.Point(132, 32);
			this.lvSubtypes.MultiSelect = false;
			this.lvSubtypes.Name = "lvSubtypes";
			this.lvSubtypes.Size = new System.Drawing.Size(240, 200);
			this.lvSubtypes.SmallImageList = this.ilXY;
			this.lvSubtypes.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lvSubtypes.TabIndex = 5;
			this.lvSubtypes.View = System.Windows.Forms.View.SmallIcon;
			this.lvSubtypes.SelectedIndexChanged += new
				System.EventHandler(this.lvSubtypes_SelectedIndexChanged);

			// 
			// columnHeader2
			// 
			this.columnHeader2.Width = 16;

			// 
			// ilXY
			// 
			this.ilXY.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilXY.ImageSize = new System.Drawing.Size(64, 64);
			this.ilXY.ImageStream =
				((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilXY.ImageStream")));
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
			// tpData
			// 
			this.tpData.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.pgSpecialData,
				this.btnMoveSerUp,
				this.btnMoveSerDown,
				this.btnRemSer,
				this.btnAddSer,
				this.label3,
				this.lbSer,
				this.pgSer});
			this.tpData.Location = new System.Drawing.Point(4, 22);
			this.tpData.Name = "tpData";
			this.tpData.Size = new System.Drawing.Size(376, 238);
			this.tpData.TabIndex = 2;
			this.tpData.Text = "Data";
			this.tpData.Visible = false;

			// 
			// pgSpecialData
			// 
			this.pgSpecialData.CommandsVisibleIfAvailable = true;
			this.pgSpecialData.HelpVisible = false;
			this.pgSpecialData.LargeButtons = false;
			this.pgSpecialData.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.pgSpecialData.Location = new System.Drawing.Point(4, 176);
			this.pgSpecialData.Name = "pgSpecialData";
			this.pgSpecialData.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.pgSpecialData.Size = new System.Drawing.Size(160, 60);
			this.pgSpecialData.TabIndex = 8;
			this.pgSpecialData.Text = "PropertyGrid";
			this.pgSpecialData.ToolbarVisible = false;
			this.pgSpecialData.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pgSpecialData.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.pgSpecialData.PropertyValueChanged += new
				System.Windows.Forms.PropertyValueChangedEventHandler(this.pgSpecialData_PropertyValueChanged);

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
			this.lbSer.SelectedIndexChanged += new System.EventHandler(this.lbSer_SelectedIndexChanged);

			// 
			// pgSer
			// 
			this.pgSer.CommandsVisibleIfAvailable = true;
			this.pgSer.HelpVisible = false;
			this.pgSer.LargeButtons = false;
			this.pgSer.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.pgSer.Location = new System.Drawing.Point(168, 4);
			this.pgSer.Name = "pgSer";
			this.pgSer.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.pgSer.Size = new System.Drawing.Size(208, 232);
			this.pgSer.TabIndex = 1;
			this.pgSer.Text = "propertyGrid1";
			this.pgSer.ToolbarVisible = false;
			this.pgSer.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pgSer.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.pgSer.PropertyValueChanged += new
				System.Windows.Forms.PropertyValueChangedEventHandler(this.pgSer_PropertyValueChanged);

			// 
			// tpView
			// 
			this.tpView.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.chPreview,
				this.tabControl2,
				this.tvElements});
			this.tpView.Location = new System.Drawing.Point(4, 22);
			this.tpView.Name = "tpView";
			this.tpView.Size = new System.Drawing.Size(376, 238);
			this.tpView.TabIndex = 1;
			this.tpView.Text = "View";
			this.tpView.Visible = false;

			// 
			// chPreview
			// 
			this.chPreview.BackColor = System.Drawing.Color.White;
			this.chPreview.Location = new System.Drawing.Point(180, 4);
			this.chPreview.Name = "chPreview";
			this.chPreview.Size = new System.Drawing.Size(192, 232);
			this.chPreview.TabIndex = 6;

			// 
			// tabControl2
			// 
			this.tabControl2.Controls.AddRange(
				new System.Windows.Forms.Control[] {this.tabPage1, 
				this.tabPage2});
			this.tabControl2.Location = new System.Drawing.Point(0, 60);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.SelectedIndex = 0;
			this.tabControl2.Size = new System.Drawing.Size(176, 176);
			this.tabControl2.TabIndex = 5;

			// 
			// tabPage1
			// 
			this.tabPage1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.cbCompass,
				this.tbText,
				this.cbVisible});
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(168, 150);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Text";

			// 
			// cbCompass
			// 
			this.cbCompass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCompass.Items.AddRange(new object[] {"North", "South", "East", "West"});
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
			// tabPage2
			// 
			this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
    	    	this.pgStyle});
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(168, 150);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Style";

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
			this.pgStyle.PropertyValueChanged += new
				System.Windows.Forms.PropertyValueChangedEventHandler(this.pgStyle_PropertyValueChanged);

			// 
			// tvElements
			// 
			this.tvElements.HideSelection = false;
			this.tvElements.ImageIndex = -1;
			this.tvElements.Location = new System.Drawing.Point(0, 4);
			this.tvElements.Name = "tvElements";
			this.tvElements.Nodes.AddRange(
				new System.Windows.Forms.TreeNode[] {new System.Windows.Forms.TreeNode("Header"), new System.Windows.Forms.TreeNode("Footer"),
				new System.Windows.Forms.TreeNode("Legend")});
			this.tvElements.SelectedImageIndex = -1;
			this.tvElements.Size = new System.Drawing.Size(176, 52);
			this.tvElements.TabIndex = 0;
			this.tvElements.AfterSelect += new
				System.Windows.Forms.TreeViewEventHandler(this.tvElements_AfterSelect);

			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left
				| System.Windows.Forms.AnchorStyles.Right;
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tpGallery,
				this.tpData,
				this.tpView});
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
			this.tbInfo.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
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
			this.ilLine.ImageStream =
				((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLine.ImageStream")));
			this.ilLine.TransparentColor = System.Drawing.Color.Transparent;

			// 
			// ilBar
			// 
			this.ilBar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilBar.ImageSize = new System.Drawing.Size(64, 64);
			this.ilBar.ImageStream =
				((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilBar.ImageStream")));
			this.ilBar.TransparentColor = System.Drawing.Color.Transparent;

			// 
			// ilArea
			// 
			this.ilArea.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilArea.ImageSize = new System.Drawing.Size(64, 64);
			this.ilArea.ImageStream =
				((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilArea.ImageStream")));
			this.ilArea.TransparentColor = System.Drawing.Color.Transparent;

			// 
			// ilPie
			// 
			this.ilPie.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilPie.ImageSize = new System.Drawing.Size(64, 64);
			this.ilPie.ImageStream =
				((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPie.ImageStream")));
			this.ilPie.TransparentColor = System.Drawing.Color.Transparent;

			// 
			// ilStock
			// 
			this.ilStock.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilStock.ImageSize = new System.Drawing.Size(64, 64);
			this.ilStock.ImageStream =
				((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilStock.ImageStream")));
			this.ilStock.TransparentColor = System.Drawing.Color.Transparent;

			// 
			// ilPolar
			// 
			this.ilPolar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilPolar.ImageSize = new System.Drawing.Size(64, 64);
			this.ilPolar.ImageStream =
				((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPolar.ImageStream")));
			this.ilPolar.TransparentColor = System.Drawing.Color.Transparent;

			// 
			// ilArrowButtons
			// 
			this.ilArrowButtons.ImageSize = new System.Drawing.Size(11, 11);
			this.ilArrowButtons.ImageStream =
				((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilArrowButtons.ImageStream")));
			this.ilArrowButtons.TransparentColor = System.Drawing.Color.White;

			// 
			// ChartWizard
			// 
			this.ClientSize = new System.Drawing.Size(392, 343);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tbInfo,
				this.btnApply,
				this.tabControl1,
				this.panel1,
				this.btnCancel,
				this.btnNext,
				this.btnBack});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = true;
			this.MinimizeBox = false;
			this.Name = "ChartWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Chart Properties";
			this.ShowIcon = false;
			this.tpGallery.ResumeLayout(false);
			this.tpData.ResumeLayout(false);
			this.tpView.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chPreview)).EndInit();
			this.tabControl2.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Events
		/// <summary>
		/// A click marks the subtype through its image and clears the real selection, so this
		/// handler runs again with nothing selected, and that second pass leaves the marker in
		/// place.
		/// </summary>
		private void lvSubtypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			updateSelection(lvSubtypes);
			updateInfo();
			SetApplyState();
		}

		/// <summary>
		/// Choosing a type reloads the subtype list from that type's image list, which drops any
		/// previous subtype marker. Deselecting a type resets all subtype images to their normal
		/// variant.
		/// </summary>
		private void lvTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lvTypes.SelectedIndices.Count != 0)
			{
				switch (lvTypes.SelectedIndices[0])
				{
					case 0:
						lvSubtypes.SmallImageList =
							this.ilLine;
						initItems(lvSubtypes, this.ilLine);
						break;
					case 1:
						lvSubtypes.SmallImageList =
							this.ilXY;
						initItems(lvSubtypes, this.ilXY);
						break;
					case 2:
						lvSubtypes.SmallImageList =
							this.ilBar;
						initItems(lvSubtypes, this.ilBar);
						break;
					case 3:
						lvSubtypes.SmallImageList =
							this.ilArea;
						initItems(lvSubtypes, this.ilArea);
						break;
					case 4:
						lvSubtypes.SmallImageList =
							this.ilPie;
						initItems(lvSubtypes, this.ilPie);
						break;
					case 5:
						lvSubtypes.SmallImageList =
							this.ilStock;
						initItems(lvSubtypes, this.ilStock);
						break;
					case 6:
						lvSubtypes.SmallImageList =
							this.ilPolar;
						initItems(lvSubtypes, this.ilPolar);
						break;
				}
			}
			else
			{
				if (lvSubtypes.SelectedIndices.Count > 0)
				{
					lvSubtypes.Items[lvSubtypes.SelectedIndices[0]].Selected =
						false;
				}
				for (int i=0; i<lvSubtypes.Items.Count; i++)
				{
					lvSubtypes.Items[i].ImageIndex = i;
				}
			}

			updateInfo();
			SetApplyState();
		}

		/// <summary>
		/// Off the gallery page, the gallery choice is first re-derived from the chart, so props
		/// then describes the chart as it already is. The gallery choice and then the preview
		/// settings are written inside one batch, and the changed flag is cleared.
		/// </summary>
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			if (!this.tpGallery.Equals(this.tabControl1.SelectedTab))
			{
				if (lvTypes.SelectedIndices.Count > 0)
				{
					lvTypes.Items[lvTypes.SelectedIndices[0]].Selected =
						false;
				}
				findInGallery();
			}
			m_chart.StartBatchUpdate();
			updateProps();
			if (props != null)
			{
				props.ApplyTo(m_chart);
			}

			updateViewToChart();
			changed = false;

			// For any sender other than btnNext, the batch is closed and, on non-web charts, the
			// snapshot bitmap is replaced to match the applied chart.
			if (sender != (object)btnNext)
			{
				m_chart.EndBatchUpdate();
				if (!m_chart.m_isWeb)
				{
					// update preview img
					if (m_img != null)
					{
						m_img.Dispose();
						m_img = null;
					}
					m_img = m_chart.GetImage(
						System.Drawing.Imaging.ImageFormat.Bmp);
					// force repaint
					m_chart.Repaint = true;
					m_chart.Repaint = false;
				}
			}
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			if (wizard_mode)
			{
				currentTab--;
				updatePages();
			}
		}

		/// <summary>
		/// In property-page mode this applies the changes before the button's OK result closes the
		/// dialog.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if (wizard_mode)
			{
				currentTab++;
				updatePages();
			}
			else
			{
				btnApply_Click(btnApply, e);
			}
		}

		private void tvElements_AfterSelect(object sender,
			System.Windows.Forms.TreeViewEventArgs e)
		{
			updateViewPage();
		}

		private void cbVisible_CheckedChanged(object sender,
			System.EventArgs e)
		{
			updatePreview();
		}

		private void tbText_TextChanged(object sender, System.EventArgs e)
		{
			updatePreview();
		}

		private void tabControl1_SelectedIndexChanged(object sender,
			System.EventArgs e)
		{
			prepareTab();
		}

		private void cbCompass_SelectedIndexChanged(object sender,
			System.EventArgs e)
		{
			updatePreview();
		}

		private void lbSer_SelectedIndexChanged(object sender,
			System.EventArgs e)
		{
			if(this.lbSer.SelectedIndex != -1)
			{
				this.pgSer.SelectedObject =
					(m_chart.ChartGroups[0]).ChartData.SeriesList[this.lbSer.SelectedIndex];
				this.btnRemSer.Enabled = true;
			}
			else
			{
				this.btnRemSer.Enabled = false;
			}
		}

		private void btnMoveSerUp_Click(object sender, System.EventArgs e)
		{
			// Moves the series by removing it and inserting it one slot earlier. For example, with
			// A, B, C and C selected, the order becomes A, C, B, and the selection follows to 1
			// before prepareTab relists the labels.
			if (this.lbSer.SelectedIndex != - 1 && this.lbSer.SelectedIndex > 0)
			{
				ChartDataSeriesCollection seriesCollection = (m_chart.ChartGroups[0]).ChartData.SeriesList;
				ChartDataSeries s = seriesCollection[this.lbSer.SelectedIndex];
				seriesCollection.RemoveAt(this.lbSer.SelectedIndex);
				seriesCollection.Insert(this.lbSer.SelectedIndex - 1, s);
				this.lbSer.SelectedIndex--;
				this.prepareTab();
				this.changed = true;
			}
		}

		private void btnMoveSerDown_Click(object sender, System.EventArgs e)
		{
			// This mirrors the move up, bounded by the last list item.
			if (this.lbSer.SelectedIndex != - 1 && this.lbSer.SelectedIndex < this.lbSer.Items.Count - 1)
			{
				ChartDataSeriesCollection seriesCollection = (m_chart.ChartGroups[0]).ChartData.SeriesList;
				ChartDataSeries s = seriesCollection[this.lbSer.SelectedIndex];
				seriesCollection.RemoveAt(this.lbSer.SelectedIndex);
				seriesCollection.Insert(this.lbSer.SelectedIndex + 1, s);
				this.lbSer.SelectedIndex++;
				this.prepareTab();
				this.changed = true;
			}
		}

		/// <summary>
		/// The new series is appended; prepareTab relists the series and keeps the current list
		/// position.
		/// </summary>
		private void btnAddSer_Click(object sender, System.EventArgs e)
		{
			(m_chart.ChartGroups[0]).ChartData.SeriesList.AddNewSeries();
			this.prepareTab();
			this.changed = true;
		}

		private void btnRemSer_Click(object sender, System.EventArgs e)
		{
			// After removal, prepareTab clamps the selection, so removing the last series moves
			// the selection to the new last one.
			if (this.lbSer.SelectedIndex != - 1)
			{
				(m_chart.ChartGroups[0]).ChartData.SeriesList.RemoveAt(this.lbSer.SelectedIndex);
				this.prepareTab();
				this.changed = true;
			}
		}

		private void pgSer_PropertyValueChanged(object s,
			System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			this.changed = true;
			// A Label edit is mirrored into the list box entry so that its text stays in step
			// without a full rebuild.
			if  (
					e.ChangedItem.Label.Equals("Label") &&
					this.lbSer.SelectedIndex != - 1)
			{
				lbSer.Items[this.lbSer.SelectedIndex] =
					e.ChangedItem.Value.ToString();
			}
		}

		private void pgStyle_PropertyValueChanged(object s,
			System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			this.changed = true;
		}

		private void pgSpecialData_PropertyValueChanged(object s,
			System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			this.changed = true;
		}
		#endregion

		#region Gallery
		/// <summary>
		/// Gallery arrays are indexed by subtype position, so the entry order must match the image
		/// order in the matching image list; the same applies to each array below.
		/// </summary>
		private static ChartWizard.WizardProps[] propLine = 
		{
			new ChartWizard.WizardProps(Chart2DTypeEnum.XYPlot, false, true, false),
			ChartWizard.WizardProps.createLine3D(false),
			new ChartWizard.WizardProps(Chart2DTypeEnum.XYPlot, true, true, false),
			ChartWizard.WizardProps.createLine3D(true),
			new ChartWizard.WizardProps(Chart2DTypeEnum.XYPlot, false, true, true),
			new ChartWizard.WizardProps(Chart2DTypeEnum.XYPlot, true, true, true)
		};

		/// <summary>
		/// Entries 1 and 2 have the same settings as Line entries 0 and 4, so findInGallery reports
		/// such charts under Line.
		/// </summary>
		private static ChartWizard.WizardProps[] propXY = 
		{
			new ChartWizard.WizardProps(Chart2DTypeEnum.XYPlot, false, false, true),
			new ChartWizard.WizardProps(Chart2DTypeEnum.XYPlot, false, true, false),
			new ChartWizard.WizardProps(Chart2DTypeEnum.XYPlot, false, true, true),
			new
				ChartWizard.WizardProps(Chart2DTypeEnum.XYPlot, false, true,
				false, FitTypeEnum.Spline),
			new
				ChartWizard.WizardProps(Chart2DTypeEnum.XYPlot, false, true,
				true, FitTypeEnum.Spline),
			new ChartWizard.WizardProps(Chart2DTypeEnum.Bubble, false, false,
				true),
			new ChartWizard.WizardProps(Chart2DTypeEnum.Bubble, false, true,
				true)
		};

		private static ChartWizard.WizardProps[] propBar = 
		{
			new ChartWizard.WizardProps(Chart2DTypeEnum.Bar, false),
			ChartWizard.WizardProps.createBar3D(false, false),
			new ChartWizard.WizardProps(Chart2DTypeEnum.Bar, true),
			ChartWizard.WizardProps.createBar3D(true, false),
			ChartWizard.WizardProps.createInverted(
				Chart2DTypeEnum.Bar, false),
			ChartWizard.WizardProps.createBar3D(false, true),
			ChartWizard.WizardProps.createInverted(
				Chart2DTypeEnum.Bar, true),
			ChartWizard.WizardProps.createBar3D(true, true)
		};

		private static ChartWizard.WizardProps[] propArea = 
		{
			new ChartWizard.WizardProps(Chart2DTypeEnum.Area, false),
			ChartWizard.WizardProps.createArea3D(false),
			new ChartWizard.WizardProps(Chart2DTypeEnum.Area, true),
			ChartWizard.WizardProps.createArea3D(true)
		};

		private static ChartWizard.WizardProps[] propPie = 
		{
			ChartWizard.WizardProps.createPie(false, false),
			ChartWizard.WizardProps.createPie(false, true),
			ChartWizard.WizardProps.createPie(true, false),
			ChartWizard.WizardProps.createPie(true, true)
		};

		private static ChartWizard.WizardProps[] propStock = 
		{
			new ChartWizard.WizardProps(Chart2DTypeEnum.HiLo),
			new ChartWizard.WizardProps(Chart2DTypeEnum.HiLoOpenClose),
			new ChartWizard.WizardProps(Chart2DTypeEnum.Candle)
		};

		private static ChartWizard.WizardProps[] propPolar = 
		{
			new ChartWizard.WizardProps(Chart2DTypeEnum.Polar, false, false, true),
			new ChartWizard.WizardProps(Chart2DTypeEnum.Polar, false, true, false),
			new ChartWizard.WizardProps(Chart2DTypeEnum.Polar, false, true, true),
			ChartWizard.WizardProps.createRadar( true, false, false),
			ChartWizard.WizardProps.createRadar( true, true, false),
			ChartWizard.WizardProps.createRadar( true, false, true)
		};
		#endregion
	}
}
