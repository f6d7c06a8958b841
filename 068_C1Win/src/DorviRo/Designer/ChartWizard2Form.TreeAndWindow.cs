/*
 * Drives the chart wizard's page tree and tab area. On setup it prunes tree nodes whose
 * PropertyPageFlags are missing from TreeNodes, wires up tab painting and data events, and renders
 * a first preview. Selecting a node decides which tab pages to show: in the compact three-step
 * layout by the node's top-level index, otherwise by the flag stored in its Tag. It also points
 * the shared Group, Axis or Style fields at the part of chart being edited. Before the selection
 * changes, RefreshActiveTab writes the current page back into chart, and OK copies chart onto
 * dataChart through CommitChanges. The fireChanged counter mutes data-change refreshes while pages
 * switch or the preview renders.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using C1.Util.Localization;
using C1.Util;
using C1.Win.DorviRo.Designer;

namespace C1.Win.DorviRo.Designer
{
	internal partial class ChartWizard2Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// Order matters here: pruning first, then the preview, tree expansion and first selection.
		/// OnDataChanged is attached only near the end, so none of the loading done above can reach
		/// it.
		/// </summary>
		private void InitializeTree(object sender, System.EventArgs e)
		{

			// The five node fields are read from fixed top-level positions before pruning, which
			// would otherwise shift those indices.
			if (!compactLayout)
			{
				axisNode = pageTree.Nodes[1];
				appearanceNode = pageTree.Nodes[2];
				axisXNode = pageTree.Nodes[3];
				axisYNode = pageTree.Nodes[4];
				axisY2Node = pageTree.Nodes[5];
			}

			// remove unavailable nodes
			if (TreeNodes != PropertyPageFlags.All)
			{
				// gallery
				pageTree.Nodes[0].Tag = PropertyPageFlags.GallerySimple;
				// group0 data
				pageTree.Nodes[1].Tag = PropertyPageFlags.Group0Data;
				// These Tag values are what OnTreeNodeSelected casts to PropertyPageFlags and
				// switches on.
				pageTree.Nodes[1].Nodes[0].Tag = PropertyPageFlags.Group0DataBinding;
				pageTree.Nodes[1].Nodes[1].Tag = PropertyPageFlags.Group0DataTable;
				// group1 data
				pageTree.Nodes[2].Tag = PropertyPageFlags.Group1Data;
				pageTree.Nodes[2].Nodes[0].Tag = PropertyPageFlags.Group1DataBinding;
				pageTree.Nodes[2].Nodes[1].Tag = PropertyPageFlags.Group1DataTable;

				// Removal runs from the last top-level node (6) back to the first, and inside each
				// node from the highest child index down, so every later RemoveAt still hits the
				// intended node. For example, footer at index 1 is removed before header at index
				// 0, so header is still at 0 when its turn comes.
				if ((TreeNodes & PropertyPageFlags.AppearancePlotArea) == 0)
				{
					// Drops child 0 of the node at index 3 under the appearance group.
					pageTree.Nodes[6].Nodes[3].Nodes.RemoveAt(0);
				}

				if ((TreeNodes & PropertyPageFlags.AppearanceChartArea) == 0)
				{
					// The node at index 3 is removed only if its own child is already gone. With
					// AppearancePlotArea set it stays, even when AppearanceChartArea is missing.
					RemoveIfEmpty(pageTree.Nodes[6].Nodes[3]);
				}

				if ((TreeNodes & PropertyPageFlags.AppearanceLegend) == 0)
				{
					pageTree.Nodes[6].Nodes.RemoveAt(2);
				}

				if ((TreeNodes & PropertyPageFlags.AppearanceFooter) == 0)
				{
					pageTree.Nodes[6].Nodes.RemoveAt(1);
				}

				if ((TreeNodes & PropertyPageFlags.AppearanceHeader) == 0)
				{
					pageTree.Nodes[6].Nodes.RemoveAt(0);
				}

				// The appearance group itself goes only once all its children have been removed.
				if ((TreeNodes & PropertyPageFlags.Appearance) == 0)
				{
					RemoveIfEmpty(pageTree.Nodes[6]);
				}

				// Child 0 of each axis node is its grid lines page. The axis node is dropped only
				// when none of its three own flags is set and no child is left.
				if ((TreeNodes & PropertyPageFlags.AxisY2GridLines) == 0)
				{
					pageTree.Nodes[5].Nodes.RemoveAt(0);
				}

				if (!HasPageFlag(PropertyPageFlags.AxisY2)
					&& !HasPageFlag(PropertyPageFlags.AxisY2Scale) 
					&& !HasPageFlag(PropertyPageFlags.AxisY2Anno))
				{
					// RemoveIfEmpty keeps the axis node if the grid lines child survived.
					RemoveIfEmpty(pageTree.Nodes[5]);
				}

				if ((TreeNodes & PropertyPageFlags.AxisYGridLines) == 0)
				{
					pageTree.Nodes[4].Nodes.RemoveAt(0);
				}

				if (!HasPageFlag(PropertyPageFlags.AxisY) 
					&& !HasPageFlag(PropertyPageFlags.AxisYScale) 
					&& !HasPageFlag(PropertyPageFlags.AxisYAnno))
				{
					RemoveIfEmpty(pageTree.Nodes[4]);
				}

				if ((TreeNodes & PropertyPageFlags.AxisXGridLines) == 0)
				{
					pageTree.Nodes[3].Nodes.RemoveAt(0);
				}

				if (!HasPageFlag(PropertyPageFlags.AxisX) 
					&& !HasPageFlag(PropertyPageFlags.AxisXScale) 
					&& !HasPageFlag(PropertyPageFlags.AxisXAnno))
				{
					RemoveIfEmpty(pageTree.Nodes[3]);
				}

				// For each data group, the table child (index 1) is removed before the binding
				// child (index 0), keeping the lower index valid.
				if ((TreeNodes & PropertyPageFlags.Group1DataTable) == 0)
				{
					pageTree.Nodes[2].Nodes.RemoveAt(1);
				}

				if ((TreeNodes & PropertyPageFlags.Group1DataBinding) == 0)
				{
					pageTree.Nodes[2].Nodes.RemoveAt(0);
				}

				if ((TreeNodes & PropertyPageFlags.Group1Data) == 0)
				{
					RemoveIfEmpty(pageTree.Nodes[2]);
				}

				if ((TreeNodes & PropertyPageFlags.Group0DataTable) == 0)
				{
					pageTree.Nodes[1].Nodes.RemoveAt(1);
				}

				if ((TreeNodes & PropertyPageFlags.Group0DataBinding) == 0)
				{
					pageTree.Nodes[1].Nodes.RemoveAt(0);
				}

				if ((TreeNodes & PropertyPageFlags.Group0Data) == 0)
				{
					RemoveIfEmpty(pageTree.Nodes[1]);
				}

				// The gallery node is removed last because it sits at index 0, and taking it out
				// earlier would shift every other top-level index down by one.
				if (!HasPageFlag(PropertyPageFlags.GallerySimple)
					&& !HasPageFlag(PropertyPageFlags.GalleryComplex))
				{
					pageTree.Nodes.RemoveAt(0);
				}
			}


			// draw a separator line on the tab pages
			galleryTab.Paint += new PaintEventHandler(OnTabPagePaint);
			dataTableTab.Paint += new PaintEventHandler(OnTabPagePaint);
			chartTypeTab.Paint += new PaintEventHandler(OnTabPagePaint);
			dataTab.Paint += new PaintEventHandler(OnTabPagePaint);
			chartDataTab.Paint += new PaintEventHandler(OnTabPagePaint);
			axisTab.Paint += new PaintEventHandler(OnTabPagePaint);
			appearanceTab.Paint += new PaintEventHandler(OnTabPagePaint);
			bindingTab.Paint += new PaintEventHandler(OnTabPagePaint);
			generalTab.Paint += new PaintEventHandler(OnTabPagePaint);
			chartTab.Paint += new PaintEventHandler(OnTabPagePaint);

			RegisterImages();

			if (compactLayout)
			{
				headerPanel.set_CustomPaint(false);
			}
			// Renders once now so the preview images exist before any page is shown.
			RenderChartPreview();

			pageTree.ExpandAll();

			// Sets the gallery category and type lists from the chart's current settings.
			ChartPreset.ReadChartSelection(chart, categoryList, chartTypeList);

			galleryEditor.set_IsOneDirection(true);
			// After pruning the tree may be empty, so a first node is selected only if one exists;
			// that selection builds the initial tab set.
			if (pageTree.Nodes.Count > 0)
			{
				pageTree.SelectedNode = pageTree.Nodes[0];
			}
			dataEditor.DataGrid.CurrentCellChanged += new EventHandler(OnDataGridRowChanged);

			// hide the group when it's empty
			if (!compactLayout)
				IsGroup1Visible = chart.ChartGroups[1].ChartData.SeriesList.Count > 0;

            // after the tree is expanded, some nodes are hidden anyway
            // so this code resizes and resets the tree to fix this issue
            Size treeSize = pageTree.Size;
            pageTree.Size = new Size(8, treeSize.Height);
            pageTree.Size = treeSize;

			bindingEditor.suppressEvents = hasExternalData;
			bindingEditor.DataBindingChanged += new EventHandler(RefreshPreview);

			FillDataSourceList();
			SelectActiveNode();

			if (!compactLayout)
			{
				// In the full layout the refresh button starts disabled; OnDataChanged enables it
				// once table data is edited.
				refreshButton.Enabled = false;
			}
			System.Windows.Forms.Cursor.Current = Cursors.Default;

			// refresh wizard on table editing events
			dataEditor.DataChanged += new EventHandler(OnDataChanged);

			// start on the preview page if requested
			if (activeNodeFlags == PropertyPageFlags.Preview)
			{
				// A requested Preview start switches to the preview tab after SelectActiveNode has
				// set the tree.
				pageTabs.SelectedTab = seriesTab;
			}

		}

		/// <summary>
		/// Reacts to edits in the table editor only when fireChanged is true and not in compact
		/// layout: it enables the refresh button, commits the edited cells and re-renders the
		/// preview.
		/// </summary>
		void OnDataChanged(object sender, EventArgs e)
		{
			if (fireChanged && !compactLayout)
			{
				refreshButton.Enabled = true;
				dataEditor.CommitChanges();
				RenderChartPreview();
			}
		}

		/// <summary>
		/// Builds the tab set for the selected node. The compact path maps the three step nodes to
		/// fixed page sets. The full path sizes and fills an array from the node's flag tag and the
		/// enabled page flags, then sets the shared Group, Axis or Style the pages edit.
		/// </summary>
		void OnTreeNodeSelected(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TabPage[] pagesToShow = null;
			if (compactLayout)
			{
				UpdateNodeColors();
				// A child step node is not in the top-level collection, so IndexOf returns -1, no
				// case matches, and the tabs are left cleared and disabled.
				int index = pageTree.Nodes.IndexOf(e.Node);
				switch (index)
				{
					case 0:
						pagesToShow = new TabPage[] { generalTab, seriesTab };
						break;
					case 1:
						pagesToShow = new TabPage[] { appearanceTab2, seriesTab };
						SyncAxesHeaderLegend(true);
						break;
					case 2:
						// When showLegendCheck is checked, step 3 shows dataTab and refreshes its
						// data source selection; otherwise it shows chartDataTab, whose selection
						// reloads dataEditor.
						if (showLegendCheck.Checked)
						{
							pagesToShow = new TabPage[] { chartTypeTab, dataTab, seriesTab };
							RefreshDataSourceSelection();
						}
						else
						{
							pagesToShow = new TabPage[] { chartTypeTab, chartDataTab, seriesTab };
						}
						RefreshSeriesList();
						if (dataEditor.Chart != chart)
						{
							dataEditor.Chart = chart;
						}
						break;
				}

				opacityCheck.Visible = false;
				headerPanel.Visible = true;
				// Tabs are disabled while being cleared and refilled, so OnPageTabSelected, which
				// returns early on a disabled control, ignores the intermediate selections.
				pageTabs.Enabled = false;
				pageTabs.SelectedTab = null;
				pageTabs.TabPages.Clear();
				if (pagesToShow != null && pagesToShow.Length > 0 && pagesToShow[0] != null)
				{
					pageTabs.TabPages.AddRange(pagesToShow);
					pageTabs.Enabled = true;
					pagesToShow[0].Focus();
				}
				// Balances the fireChanged = false set in OnTreeNodeBeforeSelect.
				fireChanged = true;
				return;
			}

			// filter pages that shall be shown depending on the tree item selected
			PropertyPageFlags tag = (PropertyPageFlags) e.Node.Tag;
			// One slot is the default for every tag that shows a single page.
			int count = 1;
			switch (tag)
			{
				case PropertyPageFlags.GallerySimple:
					if (HasPageFlag(PropertyPageFlags.GallerySimple)
						&& HasPageFlag(PropertyPageFlags.GalleryComplex))
					{
						count = 2;
					}
					break;
				// AxisX counts from zero, one per enabled page; the grid lines flag only
				// guarantees at least one slot. AxisY and AxisY2 reach the same total by starting
				// at 1 and subtracting when their own flag is missing.
				case PropertyPageFlags.AxisX:
					count = 0;
					if (HasPageFlag(PropertyPageFlags.AxisX))
					{
						count++;
					}
					if (HasPageFlag(PropertyPageFlags.AxisXScale))
					{
						count++;
					}
					if (HasPageFlag(PropertyPageFlags.AxisXAnno))
					{
						count++;
					}
					if (HasPageFlag(PropertyPageFlags.AxisXGridLines))
					{
						if (count == 0)
						{
							count++;
						}
					}
					break;
				case PropertyPageFlags.AxisY:
					if (!HasPageFlag(PropertyPageFlags.AxisY))
					{
						count--;
					}
					if (HasPageFlag(PropertyPageFlags.AxisYScale))
					{
						count++;
					}
					if (HasPageFlag(PropertyPageFlags.AxisYAnno))
					{
						count++;
					}

					if (HasPageFlag(PropertyPageFlags.AxisYGridLines))
					{
						if (count == 0)
						{
							count++;
						}
					}
					break;
				case PropertyPageFlags.AxisY2:
					if (!HasPageFlag(PropertyPageFlags.AxisY2))
					{
						count--;
					}
					if (HasPageFlag(PropertyPageFlags.AxisY2Scale))
					{
						count++;
					}
					if (HasPageFlag(PropertyPageFlags.AxisY2Anno))
					{
						count++;
					}
					if (HasPageFlag(PropertyPageFlags.AxisY2GridLines))
					{
						if (count == 0)
						{
							count++;
						}
					}
					break;
			}

			// The preview page takes one extra slot, placed last.
			if (HasPageFlag(PropertyPageFlags.Preview))
			{
				count++;
			}

			pagesToShow = new TabPage[count];
			if (HasPageFlag(PropertyPageFlags.Preview))
			{
				// always at the end
				pagesToShow[count - 1] = seriesTab;
			}

			// count is reused as the next fill position.
			count = 0;
			switch (tag)
			{
				case PropertyPageFlags.GallerySimple:
					if (HasPageFlag(PropertyPageFlags.GallerySimple))
					{
						pagesToShow[count++] = generalTab;
					}
					if (HasPageFlag(PropertyPageFlags.GalleryComplex))
					{
						pagesToShow[count++] = chartTab;
					}
					break;
				case PropertyPageFlags.Group0Data:
					Group = chart.ChartGroups[0];
					pagesToShow[0] = chartTypeTab;
					RefreshSeriesList();
					// A pending series index is applied once and reset to -1, so later selections
					// of this node do not reapply it.
					if (seriesIndexValue != -1)
					{
						tableToggle.SelectedIndex = seriesIndexValue;
						seriesIndexValue = -1;
					}
					break;
				case PropertyPageFlags.Group1Data:
					Group = chart.ChartGroups[1];
					pagesToShow[0] = chartTypeTab;
					RefreshSeriesList();
					if (seriesIndexValue != -1)
					{
						tableToggle.SelectedIndex = seriesIndexValue;
						seriesIndexValue = -1;
					}
					break;
				case PropertyPageFlags.Group0DataBinding:
					Group = chart.ChartGroups[0];
					RefreshDataSourceSelection();
					pagesToShow[0] = dataTab;
					break;
				case PropertyPageFlags.Group1DataBinding:
					Group = chart.ChartGroups[1];
					RefreshDataSourceSelection();
					pagesToShow[0] = dataTab;
					break;

				case PropertyPageFlags.Group0DataTable:
					// The table page edits the group chosen by GroupIndex, 0 here and 1 below.
					dataEditor.GroupIndex = 0;
					pagesToShow[0] = chartDataTab;
					dataEditor.Chart = chart;
					break;
				case PropertyPageFlags.Group1DataTable:
					dataEditor.GroupIndex = 1;
					pagesToShow[0] = chartDataTab;
					dataEditor.Chart = chart;
					break;

				case PropertyPageFlags.AxisX:
					if (HasPageFlag(PropertyPageFlags.AxisX))
					{
						pagesToShow[count++] = galleryTab;
					}
					if (HasPageFlag(PropertyPageFlags.AxisXScale))
					{
						pagesToShow[count++] = seriesStyleTab;
					}
					if (HasPageFlag(PropertyPageFlags.AxisXAnno))
					{
						pagesToShow[count++] = dataTableTab;
					}
					// With only grid lines enabled, the counted slot is filled with galleryTab
					// rather than left null.
					if (count == 0 && pagesToShow.Length > 0)
					{
						pagesToShow[count++] = galleryTab;
					}
					// The same galleryTab serves X, Y and Y2, so its caption and the Axis field
					// are switched to the axis this node stands for.
					galleryTab.Text = C1.Util.Localization.LocalizationManager.GetString("Axis") + " X";
					Axis = chart.ChartArea.AxisX;
					break;
				case PropertyPageFlags.AxisY:
					if (HasPageFlag(PropertyPageFlags.AxisY))
					{
						pagesToShow[count++] = galleryTab;
					}
					if (HasPageFlag(PropertyPageFlags.AxisYScale))
					{
						pagesToShow[count++] = seriesStyleTab;
					}
					if (HasPageFlag(PropertyPageFlags.AxisYAnno))
					{
						pagesToShow[count++] = dataTableTab;
					}
					if (count == 0 && pagesToShow.Length > 0)
					{
						pagesToShow[count++] = galleryTab;
					}
					galleryTab.Text = C1.Util.Localization.LocalizationManager.GetString("Axis") + " Y";
					Axis = chart.ChartArea.AxisY;

					break;
				case PropertyPageFlags.AxisY2:
					if (HasPageFlag(PropertyPageFlags.AxisY2))
					{
						pagesToShow[count++] = galleryTab;
					}
					if (HasPageFlag(PropertyPageFlags.AxisY2Scale))
					{
						pagesToShow[count++] = seriesStyleTab;
					}
					if (HasPageFlag(PropertyPageFlags.AxisY2Anno))
					{
						pagesToShow[count++] = dataTableTab;
					}
					if (count == 0 && pagesToShow.Length > 0)
					{
						pagesToShow[count++] = galleryTab;
					}
					galleryTab.Text = C1.Util.Localization.LocalizationManager.GetString("Axis") + " Y2";
					Axis = chart.ChartArea.AxisY2;
					break;
				// Axis is set before SyncGridControls(true) runs, so the call works on the axis of
				// the selected node.
				case PropertyPageFlags.AxisXGridLines:
					axisTab.Text = string.Format(C1.Util.Localization.LocalizationManager.GetString("Gridlines - [Axis {0}]"), "X");

					Axis = chart.ChartArea.AxisX;
					SyncGridControls(true);
					pagesToShow[0] = axisTab;
					break;
				case PropertyPageFlags.AxisYGridLines:
					axisTab.Text = string.Format(C1.Util.Localization.LocalizationManager.GetString("Gridlines - [Axis {0}]"), "Y");
					Axis = chart.ChartArea.AxisY;
					SyncGridControls(true);
					pagesToShow[0] = axisTab;

					break;
				case PropertyPageFlags.AxisY2GridLines:
					axisTab.Text = string.Format(C1.Util.Localization.LocalizationManager.GetString("Gridlines - [Axis {0}]"), "Y2");
					Axis = chart.ChartArea.AxisY2;
					SyncGridControls(true);
					pagesToShow[0] = axisTab;
					break;
				// All appearance nodes share bindingTab; only the edited Style and the caption
				// differ.
				case PropertyPageFlags.Appearance:
					Style = chart.Style;
					bindingTab.Text = C1.Util.Localization.LocalizationManager.GetString("Appearance");
					pagesToShow[0] = bindingTab;
					break;
				case PropertyPageFlags.AppearanceHeader:
					Style = chart.Header.Style;
					bindingTab.Text = C1.Util.Localization.LocalizationManager.GetString("Appearance [Header]");
					pagesToShow[0] = bindingTab;
					break;
				case PropertyPageFlags.AppearanceFooter:
					Style = chart.Footer.Style;
					bindingTab.Text = C1.Util.Localization.LocalizationManager.GetString("Appearance [Footer]");
					pagesToShow[0] = bindingTab;
					break;
				case PropertyPageFlags.AppearanceLegend:
					Style = chart.Legend.Style;
					bindingTab.Text = C1.Util.Localization.LocalizationManager.GetString("Appearance [Legend]");
					pagesToShow[0] = bindingTab;
					break;
				case PropertyPageFlags.AppearanceChartArea:
					Style = chart.ChartArea.Style;
					bindingTab.Text = C1.Util.Localization.LocalizationManager.GetString("Appearance [ChartArea]");
					pagesToShow[0] = bindingTab;
					break;
				case PropertyPageFlags.AppearancePlotArea:
					appearanceTab.Text = C1.Util.Localization.LocalizationManager.GetString("Appearance [PlotArea]");
					SyncPlotArea(true);
					pagesToShow[0] = appearanceTab;

					// The header panel is shown only while sampleBox is hidden, matching
					// OnPageTabSelected.
					headerPanel.Visible = !sampleBox.Visible;
					break;
			}

			if (pagesToShow != null && pagesToShow.Length > 0)
			{
				// Tabs are rebuilt only when the first page changes or more than four pages are
				// shown. Moving from header to footer appearance, for example, keeps bindingTab in
				// place and changes only Style and the caption above.
				if (pagesToShow[0] != pageTabs.TabPages[0] || pageTabs.TabPages.Count > 4)
				{
					pageTabs.Enabled = false;
					pageTabs.SelectedTab = null;
					pageTabs.TabPages.Clear();
					pageTabs.TabPages.AddRange(pagesToShow);
					pageTabs.Enabled = true;

					// Called directly because selection events were ignored while the tab control
					// was disabled.
					OnPageTabSelected(this, EventArgs.Empty);
				}
			}

			fireChanged = true;
		}

		/// <summary>
		/// Refreshes the page just selected from chart's current state. Preview, opacity check and
		/// header panel visibility are set per tab; nothing happens while the tab control is
		/// disabled or empty.
		/// </summary>
		void OnPageTabSelected(object sender, EventArgs e)
		{
			if (pageTabs.SelectedTab == null || !pageTabs.Enabled)
				return;

			opacityCheck.Visible = false;

			if (pageTabs.SelectedTab == chartDataTab)
			{
				dataEditor.Reload();
			}

			else if (pageTabs.SelectedTab == dataTab)
			{
				RefreshDataSourceSelection();
			}

			else if (pageTabs.SelectedTab == generalTab)
			{
				ChartPreset.ReadChartSelection(chart, categoryList, chartTypeList);
			}

			else if (pageTabs.SelectedTab == chartTab)
			{
				borderPreview.Image = previewImage;
				LoadFromChart();

			}
				// make sure pressing preview tab updates the preview
			else if (pageTabs.SelectedTab == seriesTab)
			{
				opacityCheck.Visible = true;
				// RefreshActiveTab first writes the first page's controls into chart, so the
				// preview includes pending edits. In the full layout this happens only after
				// OnDataChanged has enabled the refresh button.
				if (compactLayout || refreshButton.Enabled)
				{
					RefreshActiveTab();
				}
				RenderChartPreview();
			}

			// The header panel is hidden on chartTab and seriesTab. On appearanceTab it is shown
			// only when sampleBox is hidden, and on every other tab it is shown.
			if (pageTabs.SelectedTab != appearanceTab)
			{
				if (pageTabs.SelectedTab == chartTab || 
					pageTabs.SelectedTab == seriesTab)
				{
					headerPanel.Visible = false;
				}
				else
				{
					headerPanel.Visible = true;
				}
			}
			else
			{
				headerPanel.Visible = !sampleBox.Visible;
			}
		}

		/// <summary>
		/// Copies the edited chart onto dataChart. Data source, saved layout string and
		/// anti-aliasing are each compared and copied only when they differ. Updates are suspended
		/// meanwhile, and ResumeUpdate is told whether anything changed.
		/// </summary>
		void CommitChanges()
		{
			RefreshActiveTab();

			var returnImage = false;
			// dataChart's background image and chart images are captured here and put back after
			// the copy.
			var eImage = dataChart.BackgroundImage;
			dataChart.SuspendUpdate();
			var eImageArray = ChartDesignerUtilities.GetChartImages(dataChart);
			
			if (dataChart.DataSource != chart.DataSource)
			{
				returnImage = true;
				dataChart.DataSource = chart.DataSource;
				// For a web chart, the data source item at the combo's selected index is also
				// assigned; with no selection (-1) this step is skipped.
				if (dataChart.m_webChart != null
					&& axisTypeCombo.SelectedIndex != -1)
				{
					WebDataSource = dataSourceItems[axisTypeCombo.SelectedIndex];
				}
			}

			string chartString = chart.SaveChartToString();
			// savedChartXml holds the last layout string copied. The chart is reloaded only when
			// the hash codes of the old and new strings differ, and the new string is then
			// remembered.
			if (savedChartXml.GetHashCode() != chartString.GetHashCode())
			{
				returnImage = true;
				dataChart.LoadChartFromString(chartString);
				savedChartXml = chartString;
			}

			if (dataChart.UseAntiAlias != chart.UseAntiAlias)
			{
				returnImage = true;
				dataChart.UseAntiAlias = chart.UseAntiAlias;
			}

			ChartDesignerUtilities.SetChartImages(dataChart, eImageArray);
			dataChart.ResumeUpdate(returnImage);

			// Restores the captured background image if the copy replaced it.
			if (dataChart.BackgroundImage != eImage)
			{
				dataChart.BackgroundImage = eImage;
			}
		}

		/// <summary>
		/// Changes reach dataChart only through this path, before the dialog closes with OK.
		/// </summary>
		void OnOkClicked(object sender, System.EventArgs e)
		{
			CommitChanges();
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Closes without CommitChanges, so dataChart keeps its state; DialogResult is not set to
		/// OK here.
		/// </summary>
		private void OnCancelClicked(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Raises the suppression count and writes the current page back into chart before the
		/// selection moves. OnTreeNodeSelected releases the count at its end.
		/// </summary>
		private void OnTreeNodeBeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			fireChanged = false;
			if (pageTabs.TabPages.Count > 0)
			{
				RefreshActiveTab();
			}
		}

		/// <summary>
		/// Fits the tree's height to end 4 pixels above the header panel. For example, a tree at Y
		/// 10 with the panel at Y 200 gets height 186.
		/// </summary>
		private void OnTreeResize(object sender, EventArgs e)
		{
			pageTree.Size = new Size(pageTree.Size.Width,
				headerPanel.Location.Y - pageTree.Location.Y - 4);
			EnsureSelectedNodeVisible();
		}

		/// <summary>
		/// A nesting counter stored in previousSeriesIndex: setting false increments it, setting
		/// true decrements it with a floor of 0, and the getter is true only at 0. Example:
		/// BeforeSelect sets false (1), the preview sets false (2) then true (1), and the select
		/// handler sets true (0). Extra true calls cannot drive it below zero.
		/// </summary>
		private bool fireChanged
		{
			get
			{
				return previousSeriesIndex == 0;
			}
			set
			{
				if (value)
				{
					previousSeriesIndex--;
				}
				else
				{
					previousSeriesIndex++;
				}
				if (previousSeriesIndex < 0)
					previousSeriesIndex = 0;
			}
		}

		/// <summary>
        ///Gets or sets the popup state of the property page
		/// </summary>
		internal Boolean IsPopup
		{
			// IsPopup is kept in isDataLinked, which WndProc reads.
			get
			{
				return isDataLinked;
			}
			set
			{
				isDataLinked = value;
			}
		}

		/// <summary>
		/// While isDataLinked is set, a WM_NCACTIVATE with wParam zero (the window losing
		/// activation) is answered with 1 and not passed to the base handler. The default
		/// inactive-caption handling therefore does not run.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			const int WM_NCACTIVATE = 0x86;

			if (isDataLinked)
			{
				int msg = m.Msg;

				if (msg == WM_NCACTIVATE)
				{
					if (m.WParam == IntPtr.Zero)
					{
						m.Result = (IntPtr)1;
						return;
					}
				}
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// This handler and OnChartChanged2 re-render unconditionally; unlike OnDataChanged they do
		/// not check fireChanged.
		/// </summary>
		void OnRefreshRequested(object sender, EventArgs e)
		{
			RenderChartPreview();
		}

		void OnChartChanged2(object sender, EventArgs e)
		{
			RenderChartPreview();
		}

		/// <summary>
		/// Renders chart into originalImage and an anti-aliased previewImage and hands them to the
		/// preview controls. With opacityCheck checked, it first blanks titles, legend, tick labels
		/// and axis texts, then restores the saved values. fireChanged is held false throughout.
		/// </summary>
		void RenderChartPreview()
		{
			fireChanged = false;

			bool headerVisible = chart.Header.Visible;
			bool footerVisible = chart.Footer.Visible;
			bool legendVisible = chart.Legend.Visible;
			TickLabelsEnum xTickLabels = chart.ChartArea.AxisX.TickLabels;
			TickLabelsEnum yTickLabels = chart.ChartArea.AxisY.TickLabels;
			TickLabelsEnum y2TickLabels = chart.ChartArea.AxisY2.TickLabels;
			string xText = chart.ChartArea.AxisX.Text;
			string yText = chart.ChartArea.AxisY.Text;
			string y2Text = chart.ChartArea.AxisY2.Text;

			// hide titles, legend and axis labels while rendering a bare preview
			if (opacityCheck.Checked)
			{
				chart.Header.Visible = false;
				chart.Footer.Visible = false;
				chart.Legend.Visible = false;
				chart.ChartArea.AxisX.TickLabels = TickLabelsEnum.None;
				chart.ChartArea.AxisY.TickLabels = TickLabelsEnum.None;
				chart.ChartArea.AxisY2.TickLabels = TickLabelsEnum.None;
				chart.ChartArea.AxisX.Text = "";
				chart.ChartArea.AxisY.Text = "";
				chart.ChartArea.AxisY2.Text = "";
			}

			// Image references are detached from the controls before the old bitmaps are disposed.
			previewBox.Image = null;
			headerPanel.Image = null;
			borderPreview.Image = null;
			sampleBox.Image = null;

			if (originalImage != null)
			{
				originalImage.Dispose();
			}
			if (previewImage != null)
			{
				previewImage.Dispose();
			}

			originalImage = chart.GetImage();
			previewBox.Image = originalImage;

			// previewImage is always anti-aliased. If chart already uses anti-aliasing it is the
			// same object as originalImage; otherwise the flag is switched on for a second render
			// and then switched back.
			if (chart.UseAntiAlias)
			{
				previewImage = originalImage;
			}
			else
			{
				chart.UseAntiAlias = true;
				previewImage = chart.GetImage();
				chart.UseAntiAlias = false;
			}

			// A chart without its own border gets a Fixed3D frame around the preview; a chart with
			// one gets no frame.
			if (chart.Style.Border.BorderStyle == BorderStyleEnum.None)
			{
				headerPanel.set_CustomBorderStyle(System.Windows.Forms.BorderStyle.Fixed3D);
			}
			else
			{
				headerPanel.set_CustomBorderStyle(System.Windows.Forms.BorderStyle.None);
			}
			headerPanel.Image = previewImage;

			if (pageTabs.SelectedTab == chartTab)
			{
				if (chart.Style.Border.BorderStyle == BorderStyleEnum.None)
				{
					borderPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
				}
				else
				{
					borderPreview.BorderStyle = System.Windows.Forms.BorderStyle.None;
				}
				borderPreview.Image = previewImage;
			}

			if (pageTabs.SelectedTab == appearanceTab)
			{
				if (chart.Style.Border.BorderStyle == BorderStyleEnum.None)
				{
					sampleBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
				}
				else
				{
					sampleBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
				}
			}
			sampleBox.Image = previewImage;

			if (opacityCheck.Checked)
			{
				chart.Header.Visible = headerVisible;
				chart.Footer.Visible = footerVisible;
				chart.Legend.Visible = legendVisible;
				chart.ChartArea.AxisX.TickLabels = xTickLabels;
				chart.ChartArea.AxisY.TickLabels = yTickLabels;
				chart.ChartArea.AxisY2.TickLabels = y2TickLabels;
				chart.ChartArea.AxisX.Text = xText;
				chart.ChartArea.AxisY.Text = yText;
				chart.ChartArea.AxisY2.Text = y2Text;
			}

			fireChanged = true;
		}

		/// <summary>
		/// Writes the controls of the page currently first in the tab set back into chart, chosen
		/// by which tab is first. The grid, axis and style sync calls use false here, while page
		/// selection calls them with true.
		/// </summary>
		void RefreshActiveTab()
		{
			if (pageTabs.TabPages[0] == axisTab)
			{
				SyncGridControls(false);
				return;
			}

			if (pageTabs.TabPages[0] == galleryTab || pageTabs.TabPages[0] == dataTableTab)
			{
				SyncAxisSettings(false);
				return;
			}

			if (pageTabs.TabPages[0] == bindingTab)
			{
				SyncStyleControls(false);
				return;
			}

			// In the compact step 3 set the table page is second, hence the index 1 check.
			if (pageTabs.TabPages[0] == chartDataTab
				|| (pageTabs.TabPages.Count > 1 && pageTabs.TabPages[1] == chartDataTab))
			{
				dataEditor.CommitChanges();
			}
		}

		void EnsureSelectedNodeVisible()
		{
			if (pageTree.SelectedNode != null)
			{
				pageTree.SelectedNode.EnsureVisible();
			}
		}

		/// <summary>
		/// Used by pruning so a group node disappears only after all its children were removed.
		/// </summary>
		void RemoveIfEmpty(TreeNode node)
		{
			if (node.Nodes.Count == 0)
			{
				node.Remove();
			}
		}

		void RegisterImages()
		{
			ChartDesignerUtilities.FillImageList(colorImageList, ChartImageResources.TreeImages);
			ChartDesignerUtilities.FillImageList(categoryImages, ChartImageResources.ChartTypeImages);
			ChartDesignerUtilities.FillImageList(barImages, ChartImageResources.XYImages);
			ChartDesignerUtilities.FillImageList(lineImages, ChartImageResources.BarImages);
			ChartDesignerUtilities.FillImageList(lineImageList, ChartImageResources.AreaImages);
			ChartDesignerUtilities.FillImageList(areaImageList, ChartImageResources.StockImages);
			ChartDesignerUtilities.FillImageList(columnImages, ChartImageResources.LineImages);
			ChartDesignerUtilities.FillImageList(bubbleImages, ChartImageResources.PieImages);
			ChartDesignerUtilities.FillImageList(barImageList, ChartImageResources.PolarImages);

			// Image size is set to 64 by 64 before filling, so these lists take their images at
			// that size.
			financialImages.ImageSize = new Size(64, 64);
			ChartDesignerUtilities.FillImageList(financialImages, ChartImageResources.GanttImages);
			areaImages.ImageSize = new Size(64, 64);
			ChartDesignerUtilities.FillImageList(areaImages, ChartImageResources.ColumnImages);
			gridImageList.ImageSize = new Size(64, 64);
			ChartDesignerUtilities.FillImageList(gridImageList, ChartImageResources.StepImages);
			stockImages.ImageSize = new Size(64, 64);
			ChartDesignerUtilities.FillImageList(stockImages, ChartImageResources.DoughnutImages);
			candleImages.ImageSize = new Size(64, 64);
			ChartDesignerUtilities.FillImageList(candleImages, ChartImageResources.CylinderImages);
			funnelImages.ImageSize = new Size(64, 64);
			ChartDesignerUtilities.FillImageList(funnelImages, ChartImageResources.ConeImages);
			axisImageList.ImageSize = new Size(64, 64);
			ChartDesignerUtilities.FillImageList(axisImageList, ChartImageResources.PyramidImages);
		}

	    
        /// <summary>
        /// Draws a one-pixel ControlDark line across the full width of the tab page at y = 1.
        /// </summary>
        void OnTabPagePaint(object sender, PaintEventArgs e)
		{
			var tp = sender as TabPage;

			if (tp != null)
			{
				e.Graphics.FillRectangle(SystemBrushes.ControlDark, 0, 1, tp.Width, 1);
			}
		}

		/// <summary>
		/// Compact layout only. A selected leaf is redirected to its parent and nothing else
		/// happens. Otherwise the selected top node and its children are drawn in ControlText, all
		/// others in ControlDark, inside BeginUpdate/EndUpdate.
		/// </summary>
		void UpdateNodeColors()
		{
			if (pageTree.SelectedNode != null && pageTree.SelectedNode.Nodes.Count== 0)
			{
				pageTree.SelectedNode = pageTree.SelectedNode.Parent;
				return;
			}

			pageTree.BeginUpdate();

			foreach (TreeNode aTopNode in pageTree.Nodes)
			{
				Color topColor = aTopNode.IsSelected ? SystemColors.ControlText : SystemColors.ControlDark;

				foreach (TreeNode aBottomNode in aTopNode.Nodes)
				{
					aBottomNode.ForeColor = topColor;
				}
				aTopNode.ForeColor = topColor;
			}
			pageTree.EndUpdate();
		}

		/// <summary>
		/// Replaces the tree with three step nodes, each holding one description child. Their order
		/// (0, 1, 2) is what the compact branch of OnTreeNodeSelected switches on by index.
		/// </summary>
		void BuildStepTree()
		{
			// Fixed height of 176 with scrolling off, so all three steps must fit without
			// scrolling.
			pageTree.Size = new System.Drawing.Size(pageTree.Size.Width, 176);
			pageTree.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			pageTree.BackColor = this.BackColor;
			pageTree.ForeColor = SystemColors.ControlDark;
			pageTree.ShowLines = false;
			pageTree.HideSelection = true;
			pageTree.Scrollable = false;

			// Step nodes use a bold font 1.2 times the current size, and the children get a
			// regular font of that enlarged size.
			pageTree.Font = new Font(pageTree.Font.FontFamily, 1.2f * pageTree.Font.Size, FontStyle.Bold, pageTree.Font.Unit);
			Font normalFont = new Font(pageTree.Font.FontFamily, pageTree.Font.Size, FontStyle.Regular, pageTree.Font.Unit);

			pageTree.Nodes.Clear();
			pageTree.ImageList = null;
			TreeNode node1 = new TreeNode(C1.Util.Localization.LocalizationManager.GetString("Step 1"));
			TreeNode node2 = new TreeNode(C1.Util.Localization.LocalizationManager.GetString("Choose chart type"));
			node2.NodeFont = normalFont;
			node1.Nodes.Add(node2);
			pageTree.Nodes.Add(node1);
			TreeNode node3 = new TreeNode(C1.Util.Localization.LocalizationManager.GetString("Step 2"));
			TreeNode node4 = new TreeNode(C1.Util.Localization.LocalizationManager.GetString("Setup chart"));
			node4.NodeFont = normalFont;
			node3.Nodes.Add(node4);
			pageTree.Nodes.Add(node3);

			TreeNode node5 = new TreeNode(C1.Util.Localization.LocalizationManager.GetString("Step 3"));
			TreeNode node6 = new TreeNode(C1.Util.Localization.LocalizationManager.GetString("Edit chart data"));
			node6.NodeFont = normalFont;
			node5.Nodes.Add(node6);
			pageTree.Nodes.Add(node5);

			// The tree is disabled, so it takes no user input.
			pageTree.Enabled = false;
		}
	}
}
