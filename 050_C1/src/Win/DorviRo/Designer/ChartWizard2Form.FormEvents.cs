/*
 * Event handlers for a chart editing form that works on a separate chart, m_chart, and copies it
 * into m_originalChart only when ApplyChanges runs. Selecting a tree node commits the outgoing
 * page through CommitChanges in BeforeSelect, then AfterSelect picks a set of tab pages from the
 * node's index (wizard) or its PropertyPageFlags tag (editor). UpdateImage renders m_chart into
 * the preview picture boxes after loads, resizes, page switches and data edits. The fireChanged
 * counter mutes data-change handling while selection and rendering run. The Resize handlers keep
 * the side panel at the fraction m_pnlFraction of the client width.
 */
using C1.Util;
using C1.Util.Licensing;
using C1.Util.Localization;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.DorviRo.Designer
{
	internal partial class ChartWizard2Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// A nesting counter behind a bool: each false assignment increments _fireChanged and each
		/// true decrements it, so the getter reports true only when every suppression has been
		/// matched. For example, false, false, true leaves 1, so reads stay false until one more
		/// true.
		/// </summary>
		private bool fireChanged
		{
			get {return _fireChanged == 0;}
			set 
			{
				if (value)
					_fireChanged--;
				else
					_fireChanged++;
				// Clamps at zero, so a surplus true cannot leave a negative count that would make
				// later false assignments ineffective.
				if (_fireChanged < 0)
					_fireChanged = 0;
			}
		}

		/// <summary>
		/// Renders m_chart into a bitmap for pbPreview and an anti-aliased image shared by
		/// pbSmallPreview, pbComplexTypes and pbView3D. m_updatingImage stops reentry while the
		/// chart is being changed and captured.
		/// </summary>
		private void UpdateImage()
		{
			if (m_updatingImage || m_chart == null)
				return;
			m_updatingImage = true;

			fireChanged = false;

			// Snapshot of every setting the hide-text option overwrites, so the chart can be put
			// back exactly after capture.
			bool needRestore = false;
			bool hvis = m_chart.Header.Visible;
			bool fvis = m_chart.Footer.Visible;
			bool lvis = m_chart.Legend.Visible;
			TickLabelsEnum lblX = m_chart.ChartArea.AxisX.TickLabels;
			TickLabelsEnum lblY = m_chart.ChartArea.AxisY.TickLabels;
			TickLabelsEnum lblY2 = m_chart.ChartArea.AxisY2.TickLabels;
			string ointx = m_chart.ChartArea.AxisX.Text;
			string inty = m_chart.ChartArea.AxisY.Text;
			string inty2 = m_chart.ChartArea.AxisY2.Text;

			// With hide text checked, the header, footer, legend, tick labels and axis titles are
			// all blanked only for this capture.
			if (cbHideText.Checked)
			{
				m_chart.Header.Visible = false;
				m_chart.Footer.Visible = false;
				m_chart.Legend.Visible = false;
				
				m_chart.ChartArea.AxisX.TickLabels = TickLabelsEnum.None;
				m_chart.ChartArea.AxisY.TickLabels = TickLabelsEnum.None;
				m_chart.ChartArea.AxisY2.TickLabels = TickLabelsEnum.None;

				m_chart.ChartArea.AxisX.Text = "";
				m_chart.ChartArea.AxisY.Text = "";
				m_chart.ChartArea.AxisY2.Text = "";

				needRestore = true;
			}

			// Images are detached from the picture boxes before the old bitmaps are disposed, so
			// no control keeps a disposed image to paint.
			pbPreview.Image = null;
			pbSmallPreview.Image = null;
			pbComplexTypes.Image = null;
			pbView3D.Image = null;

			if (m_img != null)
				m_img.Dispose();
			if (m_imgAA != null)
				m_imgAA.Dispose();

			// The preview box is matched to its panel and the chart to the box, so the captured
			// bitmap fills the box at 1:1.
			if (pbPreview.Size != pnlPreview.Size)
				pbPreview.Size = pnlPreview.Size;

			if (m_chart.Size != pbPreview.Size)
				m_chart.Size = pbPreview.Size;

			m_img = m_chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp);

			pbPreview.Image = m_img;

			// draw the anti-aliased image only if the chart or the tabpage was resized,
			// not when we switch between tabs
			if (m_chart.Size != tabControl1.Size)
			{
				m_chart.Size = tabControl1.Size;
				if (m_chart.UseAntiAliasedGraphics)
					m_imgAA = m_chart.GetImage();
				else
				{
					// Anti-aliasing is switched on only for this capture and then off again, so
					// the chart's own setting, which ApplyChanges compares and copies, stays as
					// the user left it.
					m_chart.UseAntiAliasedGraphics = true;
					m_imgAA = m_chart.GetImage();
					m_chart.UseAntiAliasedGraphics = false;
				}
			}
			// The picture box gets a 3D border only when the chart draws no border of its own, so
			// one border shows either way.
			if (m_chart.Style.Border.BorderStyle == BorderStyleEnum.None)
				pbSmallPreview.BorderStyle = BorderStyle.Fixed3D;
			else
				pbSmallPreview.BorderStyle = BorderStyle.None;
			
			pbSmallPreview.Image = m_imgAA;
			
			// The complex-types and 3D boxes get their borders only while their page is selected;
			// pbView3D receives the image either way.
			if (tabControl1.SelectedTab == tpComplexType)
			{
				if (m_chart.Style.Border.BorderStyle == BorderStyleEnum.None)
					pbComplexTypes.BorderStyle = BorderStyle.Fixed3D;
				else
					pbComplexTypes.BorderStyle = BorderStyle.None;
				pbComplexTypes.Image = m_imgAA;
			}
			if (tabControl1.SelectedTab == tpPlotArea)
			{
				if (m_chart.Style.Border.BorderStyle == BorderStyleEnum.None)
					pbView3D.BorderStyle = BorderStyle.Fixed3D;
				else
					pbView3D.BorderStyle = BorderStyle.None;
			}
			pbView3D.Image = m_imgAA;

			if (needRestore)
			{
				m_chart.Header.Visible = hvis;
				m_chart.Footer.Visible = fvis;
				m_chart.Legend.Visible = lvis;
				
				m_chart.ChartArea.AxisX.TickLabels = lblX;
				m_chart.ChartArea.AxisY.TickLabels = lblY;
				m_chart.ChartArea.AxisY2.TickLabels = lblY2;

				m_chart.ChartArea.AxisX.Text = ointx;
				m_chart.ChartArea.AxisY.Text = inty;
				m_chart.ChartArea.AxisY2.Text = inty2;
			}
			
			// Matches the fireChanged = false above, re-enabling data change handling once the
			// chart is restored.
			fireChanged = true;
			m_updatingImage = false;
		}

		/// <summary>
		/// Chooses what to commit from the first tab page of the current set: grid lines, axis
		/// pages and style call their Update method with false (AfterSelect passes true when
		/// opening them), and the data table may sit first or second. Any other page set commits
		/// nothing here.
		/// </summary>
		private void CommitChanges()
		{
			if (tabControl1.TabPages[0] == tpGridLines)
				UpdateGridlines(false);
			else if (tabControl1.TabPages[0] == tpAxis ||
				tabControl1.TabPages[0] == tpAxisAnno)
				UpdateAxis(false);
			else if (tabControl1.TabPages[0] == tpStyle)
				UpdateStyle(false);
			else if (
				(tabControl1.TabPages[0] == tpDataTable) ||
				(tabControl1.TabPages.Count > 1 &&
				 tabControl1.TabPages[1] == tpDataTable))
					chartDataEditor1.ApplyChanges();
		}

		private void EnsureSelectedNodeVisible()
		{
			if (treeView1.SelectedNode != null)
				treeView1.SelectedNode.EnsureVisible();
		}

		/// <summary>
		/// Used after a node's children were removed, so a group node whose own flag is off still
		/// stays when it has a surviving child page.
		/// </summary>
		private void RemoveIfNoSubnodes(TreeNode node)
		{
			if (node.Nodes.Count == 0)
				node.Remove();
		}

		/// <summary>
		/// Defers a window resize: it stores the target size and starts a 1 ms timer, created once
		/// and owned by components, whose tick applies the size outside the Resize event that
		/// requested it.
		/// </summary>
		private Size PostResize
		{
			set
			{
				postResizeWindowSize = value;
				if (postResizeTimer == null)
				{
					postResizeTimer = new Timer(components);
					postResizeTimer.Interval = 1;
					postResizeTimer.Tick += new EventHandler(postResizeTick);					
				}
				postResizeTimer.Start();
			}
		}
		
		/// <summary>
		/// Stopping first makes each request fire once; setting Size raises Resize again, and the
		/// saved window state now matches, so that pass only lays out the panel.
		/// </summary>
		private void postResizeTick(object sender, EventArgs e)
		{
			postResizeTimer.Stop();

			this.Size = this.postResizeWindowSize;
			pnl.SetParentMinimum();
			UpdateImage();
		}

		/// <summary>
		/// In editor mode, a window-state change is handled first: maximizing records whether the
		/// panel was hidden, and restoring from maximized with a different hidden state resizes the
		/// window instead. Otherwise the panel is kept at m_pnlFraction of the client width.
		/// </summary>
		private void ChartWizard2Form_Resize(object sender, System.EventArgs e)
		{
			if (!m_isWizard && this._previousWindowState != this.WindowState)
			{
				bool wasFullScreen = _previousWindowState == FormWindowState.Maximized;
				this._previousWindowState = this.WindowState;
			
				if (this.WindowState == FormWindowState.Maximized)
				{
					this.panelHiddedWhenMaximzed = this.pnl.IsHidden;
				}
				else if (this.WindowState == FormWindowState.Normal && wasFullScreen)
				{
					if (this.panelHiddedWhenMaximzed != this.pnl.IsHidden)
					{
						// Example with m_pnlFraction 0.25, client width 800 and MinWidth 150: if
						// the panel was hidden when maximized, dResize = (200 - 150) / 0.75 ≈
						// 66.7, so the window widens by 67; otherwise dResize = 150 - 200 = -50,
						// so it narrows by 50.
						double dResize = 0;
						if (this.panelHiddedWhenMaximzed)
							dResize = (this.m_pnlFraction * this.ClientSize.Width - this.pnl.MinWidth) / (1 - this.m_pnlFraction);
						else
							dResize = this.pnl.MinWidth - this.m_pnlFraction * this.ClientSize.Width;

						this.PostResize = new Size(this.Size.Width + (int)Math.Round(dResize), this.Size.Height);
						return;
					}
				}
			}
			
			if (m_pnlFraction > 0)
			{
				if (!pnl.IsHidden && !pnl.InternalSizeChange)
				{
					// rdist is the gap between panel and tab control and ldist the right margin;
					// both are kept while widths change.
					int rdist = tabControl1.Left - pnl.Right, ldist = ClientSize.Width - tabControl1.Right;
					SuspendLayout();
					pnl.SuspendLayout();
					tabControl1.SuspendLayout();


					// With fraction 0.25 and client width 800, n is 200. The panel is shrunk
					// before the tab control moves left, or grown after it moves right, so the two
					// never overlap in between.
					int n = (int)Math.Round(m_pnlFraction * ClientSize.Width);
					if (n < pnl.Width) pnl.Width = n;
					tabControl1.Left = pnl.Left + n + rdist;
					tabControl1.Width = ClientSize.Width - tabControl1.Left - ldist;
					if (n > pnl.Width) pnl.Width = n;
					pnl.ResumeLayout();
					tabControl1.ResumeLayout();
					ResumeLayout();
				}
				// Re-renders whenever the fraction is positive, even when the panel is hidden or
				// changing size internally.
				UpdateImage();
			}
		}

		/// <summary>
		/// In editor mode the top-level nodes are cached by position before any removal, so the
		/// indices assume the layout: gallery, group 0 data, group 1 data, axes X, Y, Y2, then
		/// appearance at 6.
		/// </summary>
		private void ChartWizard2Form_Load(object sender, System.EventArgs e)
		{
			if (!m_isWizard)
			{
				m_dataGroup0Node = treeView1.Nodes[1];
				m_dataGroup1Node = treeView1.Nodes[2];
				m_axisXNode = treeView1.Nodes[3];
				m_axisYNode = treeView1.Nodes[4];
				m_axisY2Node = treeView1.Nodes[5];
			}
			
			if (TreeNodes != PropertyPageFlags.All)
			{
				// These tags are what AfterSelect casts to PropertyPageFlags to pick pages.
				treeView1.Nodes[0].Tag = PropertyPageFlags.GallerySimple;
				treeView1.Nodes[1].Tag = PropertyPageFlags.Group0Data;
				treeView1.Nodes[1].Nodes[0].Tag = PropertyPageFlags.Group0DataBinding;
				treeView1.Nodes[1].Nodes[1].Tag = PropertyPageFlags.Group0DataTable;
				treeView1.Nodes[2].Tag = PropertyPageFlags.Group1Data;
				treeView1.Nodes[2].Nodes[0].Tag = PropertyPageFlags.Group1DataBinding;
				treeView1.Nodes[2].Nodes[1].Tag = PropertyPageFlags.Group1DataTable;

				// remove unused tree nodes
				if ((TreeNodes & PropertyPageFlags.AppearancePlotArea) == 0)
					treeView1.Nodes[6].Nodes[3].Nodes.RemoveAt(0);
				// Unwanted nodes are removed from the highest index down and children before
				// parents, so each hard-coded index still points at its intended node when
				// reached.
				if ((TreeNodes & PropertyPageFlags.AppearanceChartArea) == 0)
					RemoveIfNoSubnodes(treeView1.Nodes[6].Nodes[3]);
				if ((TreeNodes & PropertyPageFlags.AppearanceLegend) == 0)
					treeView1.Nodes[6].Nodes.RemoveAt(2);
				if ((TreeNodes & PropertyPageFlags.AppearanceFooter) == 0)
					treeView1.Nodes[6].Nodes.RemoveAt(1);
				if ((TreeNodes & PropertyPageFlags.AppearanceHeader) == 0)
					treeView1.Nodes[6].Nodes.RemoveAt(0);
				if ((TreeNodes & PropertyPageFlags.Appearance) == 0)
					RemoveIfNoSubnodes(treeView1.Nodes[6]);
				if ((TreeNodes & PropertyPageFlags.AxisY2GridLines) == 0)
					treeView1.Nodes[5].Nodes.RemoveAt(0);
				// An axis node is dropped only when none of its three axis pages is wanted and its
				// grid-lines child is already gone.
				if (!HasNode(PropertyPageFlags.AxisY2) &&
					!HasNode(PropertyPageFlags.AxisY2Scale) && 
					!HasNode(PropertyPageFlags.AxisY2Anno))
					RemoveIfNoSubnodes(treeView1.Nodes[5]);
				if ((TreeNodes & PropertyPageFlags.AxisYGridLines) == 0)
					treeView1.Nodes[4].Nodes.RemoveAt(0);
				if (!HasNode(PropertyPageFlags.AxisY) &&
					!HasNode(PropertyPageFlags.AxisYScale) && 
					!HasNode(PropertyPageFlags.AxisYAnno))
					RemoveIfNoSubnodes(treeView1.Nodes[4]);
				if ((TreeNodes & PropertyPageFlags.AxisXGridLines) == 0)
					treeView1.Nodes[3].Nodes.RemoveAt(0);
				if (!HasNode(PropertyPageFlags.AxisX) && 
					!HasNode(PropertyPageFlags.AxisXScale) && 
					!HasNode(PropertyPageFlags.AxisXAnno))
					RemoveIfNoSubnodes(treeView1.Nodes[3]);
				if ((TreeNodes & PropertyPageFlags.Group1DataTable) == 0)
					treeView1.Nodes[2].Nodes.RemoveAt(1);
				if ((TreeNodes & PropertyPageFlags.Group1DataBinding) == 0)
					treeView1.Nodes[2].Nodes.RemoveAt(0);
				if ((TreeNodes & PropertyPageFlags.Group1Data) == 0)
					RemoveIfNoSubnodes(treeView1.Nodes[2]);
				if ((TreeNodes & PropertyPageFlags.Group0DataTable) == 0)
					treeView1.Nodes[1].Nodes.RemoveAt(1);
				if ((TreeNodes & PropertyPageFlags.Group0DataBinding) == 0)
					treeView1.Nodes[1].Nodes.RemoveAt(0);
				if ((TreeNodes & PropertyPageFlags.Group0Data) == 0)
					RemoveIfNoSubnodes(treeView1.Nodes[1]);
				// The gallery root is removed outright when neither gallery page is wanted,
				// without checking children.
				if (!HasNode(PropertyPageFlags.GallerySimple) && !HasNode(PropertyPageFlags.GalleryComplex))
					treeView1.Nodes.RemoveAt(0);
			}		

			tpAxis.Paint += new PaintEventHandler(tabPage_Paint);
			tpAxisAnno.Paint += new PaintEventHandler(tabPage_Paint);
			tpData.Paint += new PaintEventHandler(tabPage_Paint);
			tpDataBinding.Paint += new PaintEventHandler(tabPage_Paint);
			tpDataTable.Paint += new PaintEventHandler(tabPage_Paint);
			tpGridLines.Paint += new PaintEventHandler(tabPage_Paint);
			tpPlotArea.Paint += new PaintEventHandler(tabPage_Paint);
			tpStyle.Paint += new PaintEventHandler(tabPage_Paint);
			tpType.Paint += new PaintEventHandler(tabPage_Paint);
			tpComplexType.Paint += new PaintEventHandler(tabPage_Paint);

			LoadHighColorImages();

			if (m_isWizard)
				pbSmallPreview.RollEnabled = false;
			// The first render runs before a node is selected, so the previews have images when
			// the first page shows.
			UpdateImage();
			treeView1.ExpandAll();
			WizardProps2.FindInGallery(m_chart, lbChartTypes, lbSubTypes);

			btnAxCompass.IsOneDirection = true;
			// Every node may have been removed by the flags above, so selection is skipped on an
			// empty tree.
			if (treeView1.Nodes.Count > 0)
				treeView1.SelectedNode = treeView1.Nodes[0];
			chartDataEditor1.DataGrid.CurrentCellChanged += new EventHandler(chartDataEditor1_CurrentCellChanged);
			// Group 1 starts visible only when it already holds series.
			if (!m_isWizard)
				IsGroup1Visible = m_chart.ChartGroups[1].ChartData.SeriesList.Count > 0;
			// Workaround for .NET 2 tree view initial selection visibility bug
			Size ts = treeView1.Size;
			treeView1.Size = new Size(8, ts.Height);
			treeView1.Size = ts;

			bindingEditor1._DesignMode = _designMode;
			bindingEditor1.DataBindingChanged += new EventHandler(DataBindingChanged);

			InitDataSources();
			SetActiveNode();
			// In editor mode btnNext marks pending data edits: disabled here, enabled by
			// chartDataEditor1_DataChanged, and checked before the preview page commits.
			if (!m_isWizard)
				btnNext.Enabled = false;
			Cursor.Current = Cursors.Default;
			// Hooked near the end so setup above raises no data-change handling.
			chartDataEditor1.DataChanged += new EventHandler(chartDataEditor1_DataChanged);
			if (_activeNode == PropertyPageFlags.Preview)
				tabControl1.SelectedTab = tpPreview;
		}

		/// <summary>
		/// Data edits are applied and previewed at once, only in editor mode and only when no
		/// suppression is pending.
		/// </summary>
		private void chartDataEditor1_DataChanged(object sender, EventArgs e)
		{
			if (!(fireChanged && !m_isWizard))
				return;

			btnNext.Enabled = true;
			chartDataEditor1.ApplyChanges();
			UpdateImage();
		}

		/// <summary>
		/// Wizard mode maps the top-level node index 0, 1 or 2 to a step's page set, each ending
		/// with tpPreview. Editor mode counts the pages for the node's tag, sizes an array, then
		/// fills it in order.
		/// </summary>
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TabPage[] tp = null;
			if (m_isWizard)
			{
				UpdateWizardTree();
				switch (treeView1.Nodes.IndexOf(e.Node))
				{
					case 0:
						tp = new TabPage[] {tpType, tpPreview};
						break;
					case 1:
						tp = new TabPage[] {tpWiz2, tpPreview};
						UpdateWizardStep2(true);
						break;
					case 2:
						if (cbWizDB.Checked) 
						{
							tp = new TabPage[] {tpData, tpDataBinding, tpPreview};
							InitDataBinding();
						}
						else
							tp = new TabPage[] {tpData, tpDataTable, tpPreview};
						RefreshSeries();
						if (chartDataEditor1.Chart != m_chart)
							chartDataEditor1.Chart = m_chart;
						break;
					default:
						tp = null;
						break;
				}
				cbHideText.Visible = false;
				pbSmallPreview.Visible = true;
				cbGrayscale.Visible = false;

				// The tab control is disabled while pages are swapped; SelectedIndexChanged
				// returns early when disabled, so the intermediate selections are ignored.
				tabControl1.Enabled = false;
				tabControl1.SelectedTab = null;
				tabControl1.TabPages.Clear();
				if (tp != null && tp.Length > 0 && tp[0] != null)
				{
					tabControl1.TabPages.AddRange(tp);
					tabControl1.Enabled = true;
					tp[0].Focus();
				}
				// Balances the fireChanged = false set in treeView1_BeforeSelect.
				fireChanged = true;
			}
			else
			{
				PropertyPageFlags snodeflags = (PropertyPageFlags)e.Node.Tag;
				// Example for Y: with AxisY and AxisYScale wanted and AxisYAnno not, l = 1 + 1 =
				// 2, then 3 with Preview. With only grid lines wanted, l drops to 0 and rises back
				// to 1, so the node still gets one page.
				int l = 1;
				switch(snodeflags)
				{
					case PropertyPageFlags.GallerySimple:
						if (HasNode(PropertyPageFlags.GallerySimple) && HasNode(PropertyPageFlags.GalleryComplex))
							l = 2;
						break;
					case PropertyPageFlags.AxisX:
						l = 0;
						if (HasNode(PropertyPageFlags.AxisX))
							++l;
						if (HasNode(PropertyPageFlags.AxisXScale))
							++l;
						if (HasNode(PropertyPageFlags.AxisXAnno))
							++l;
						if (HasNode(PropertyPageFlags.AxisXGridLines) && l == 0)
							++l;
						break;
					case PropertyPageFlags.AxisY:
						if (!HasNode(PropertyPageFlags.AxisY))
							--l;
						if (HasNode(PropertyPageFlags.AxisYScale))
							++l;
						if (HasNode(PropertyPageFlags.AxisYAnno))
							++l;
						if (HasNode(PropertyPageFlags.AxisYGridLines) && l == 0)
							++l;
						break;
					case PropertyPageFlags.AxisY2:
						if (!HasNode(PropertyPageFlags.AxisY2))
							--l;
						if (HasNode(PropertyPageFlags.AxisY2Scale))
							++l;
						if (HasNode(PropertyPageFlags.AxisY2Anno))
							++l;
						if (HasNode(PropertyPageFlags.AxisY2GridLines) && l == 0)
							++l;
						break;
				}
				// Preview, when wanted, always takes the last slot.
				if (HasNode(PropertyPageFlags.Preview))
					l++;
				TabPage[] tps = new TabPage[l];
				if (HasNode(PropertyPageFlags.Preview))
					tps[l - 1] = tpPreview;
				int x = 0;
				switch(snodeflags)
				{
					case PropertyPageFlags.GallerySimple:
						if (HasNode(PropertyPageFlags.GallerySimple))
							tps[x++] = tpType;
						if (HasNode(PropertyPageFlags.GalleryComplex))
							tps[x++] = tpComplexType;
						break;
					case PropertyPageFlags.Group0Data:
						Group = m_chart.ChartGroups[0];
						tps[0] = tpData;
						RefreshSeries();
						// seriesIndex is a one-shot pending selection: applied once, then reset to
						// -1.
						if (seriesIndex != -1)
						{
							lbDataSeries.SelectedIndex = seriesIndex;
							seriesIndex = -1;
						}
						break;
					case PropertyPageFlags.Group1Data:
						Group = m_chart.ChartGroups[1];
						tps[0] = tpData;
						RefreshSeries();
						if (seriesIndex != -1)
						{
							lbDataSeries.SelectedIndex = seriesIndex;
							seriesIndex = -1;
						}
						break;
					case PropertyPageFlags.Group0DataBinding:
						Group = m_chart.ChartGroups[0];
						InitDataBinding();
						tps[0] = tpDataBinding;
						break;
					case PropertyPageFlags.Group1DataBinding:
						Group = m_chart.ChartGroups[1];
						InitDataBinding();
						tps[0] = tpDataBinding;
						break;
					case PropertyPageFlags.Group0DataTable:
						chartDataEditor1.GroupIndex = 0;
						tps[0] = tpDataTable;
						chartDataEditor1.Chart = m_chart;
						break;
					case PropertyPageFlags.Group1DataTable:
						chartDataEditor1.GroupIndex = 1;
						tps[0] = tpDataTable;
						chartDataEditor1.Chart = m_chart;
						break;
					case PropertyPageFlags.AxisX:
						if (HasNode(PropertyPageFlags.AxisX))
							tps[x++] = tpAxis;
						if (HasNode(PropertyPageFlags.AxisXScale))
							tps[x++] = tpScale;
						if (HasNode(PropertyPageFlags.AxisXAnno))
							tps[x++] = tpAxisAnno;
						// Fills the slot counted by the grid-lines rule above, so the array never
						// starts with null.
						if (x == 0 && tps.Length > 0)
							tps[x++] = tpAxis;
						tpAxis.Text = C1Localizer.GetString("Axis") + " X";
						Axis = m_chart.ChartArea.AxisX;
						break;
					case PropertyPageFlags.AxisY:
						if (HasNode(PropertyPageFlags.AxisY))
							tps[x++] = tpAxis;
						if (HasNode(PropertyPageFlags.AxisYScale))
							tps[x++] = tpScale;
						if (HasNode(PropertyPageFlags.AxisYAnno))
							tps[x++] = tpAxisAnno;
						if (x == 0 && tps.Length > 0)
							tps[x++] = tpAxis;
						tpAxis.Text = C1Localizer.GetString("Axis") + " Y";
						Axis = m_chart.ChartArea.AxisY;
						break;
					case PropertyPageFlags.AxisY2:
						if (HasNode(PropertyPageFlags.AxisY2))
							tps[x++] = tpAxis;
						if (HasNode(PropertyPageFlags.AxisY2Scale))
							tps[x++] = tpScale;
						if (HasNode(PropertyPageFlags.AxisY2Anno))
							tps[x++] = tpAxisAnno;
						if (x == 0 && tps.Length > 0)
							tps[x++] = tpAxis;
						tpAxis.Text = C1Localizer.GetString("Axis") + " Y2";
						Axis = m_chart.ChartArea.AxisY2;
						break;
					case PropertyPageFlags.AxisXGridLines:
						tpGridLines.Text = string.Format
							(C1Localizer.GetString("Gridlines - [Axis {0}]"), "X");
						Axis = m_chart.ChartArea.AxisX;
						UpdateGridlines(true);
						tps[0] = tpGridLines;
						break;
					case PropertyPageFlags.AxisYGridLines:
						tpGridLines.Text = string.Format
							(C1Localizer.GetString("Gridlines - [Axis {0}]"), "Y");
						Axis = m_chart.ChartArea.AxisY;
						UpdateGridlines(true);
						tps[0] = tpGridLines;
						break;
					case PropertyPageFlags.AxisY2GridLines:
						tpGridLines.Text = string.Format
							(C1Localizer.GetString("Gridlines - [Axis {0}]"), "Y2");
						Axis = m_chart.ChartArea.AxisY2;
						UpdateGridlines(true);
						tps[0] = tpGridLines;
						break;
					case PropertyPageFlags.Appearance:
						Style = m_chart.Style;
						tpStyle.Text = C1Localizer.GetString("Appearance");
						tps[0] = tpStyle;
						break;
					case PropertyPageFlags.AppearanceHeader:
						Style = m_chart.Header.Style;
						tpStyle.Text = C1Localizer.GetString("Appearance [Header]");
						tps[0] = tpStyle;
						break;
					case PropertyPageFlags.AppearanceFooter:
						Style = m_chart.Footer.Style;
						tpStyle.Text = C1Localizer.GetString("Appearance [Footer]");
						tps[0] = tpStyle;
						break;
					case PropertyPageFlags.AppearanceLegend:
						Style = m_chart.Legend.Style;
						tpStyle.Text = C1Localizer.GetString("Appearance [Legend]");
						tps[0] = tpStyle;
						break;
					case PropertyPageFlags.AppearanceChartArea:
						Style = m_chart.ChartArea.Style;
						tpStyle.Text = C1Localizer.GetString("Appearance [ChartArea]");
						tps[0] = tpStyle;
						break;
					case PropertyPageFlags.AppearancePlotArea:
						tpPlotArea.Text = C1Localizer.GetString("Appearance [PlotArea]");
					
						UpdatePlotArea(true);
						
						tps[0] = tpPlotArea;
						// The small preview hides while the 3D view is showing.
						pbSmallPreview.Visible = !pbView3D.Visible;
						break;
				}
				if (tps != null && tps.Length > 0)
				{
					// Pages are rebuilt only when the first page changes or more than four pages
					// are present; otherwise the current pages stay while Axis or Style below
					// switch their target.
					if (tps[0] != tabControl1.TabPages[0] || tabControl1.TabPages.Count > 4)
					{
						tabControl1.Enabled = false;
						tabControl1.SelectedTab = null;
						tabControl1.TabPages.Clear();
						tabControl1.TabPages.AddRange(tps);
						tabControl1.Enabled = true;

						// Called directly because selection changes made while the tab control was
						// disabled were ignored by the handler.
						tabControl1_SelectedIndexChanged(this, EventArgs.Empty);	// workaround
					}
				}
				fireChanged = true; 
			}
		}

		/// <summary>
		/// Adjusts the preview controls and refreshes the newly selected page; returns while the
		/// tab control is disabled or empty.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (tabControl1.SelectedTab == null || !tabControl1.Enabled)
				return;
		
			cbHideText.Visible = false;
			cbGrayscale.Visible = false;

			if (tabControl1.SelectedTab == tpDataTable)
				chartDataEditor1.RefreshGrid();
			else if (tabControl1.SelectedTab == tpDataBinding)			
				InitDataBinding();
			else if (tabControl1.SelectedTab == tpType)			
				WizardProps2.FindInGallery(m_chart, lbChartTypes, lbSubTypes);			
			else if (tabControl1.SelectedTab == tpComplexType)
			{
				pbComplexTypes.Image = m_imgAA;
				InitComplexTypesPage();
			}
			else if (tabControl1.SelectedTab == tpPreview)
			{
				cbHideText.Visible = true;
				cbGrayscale.Visible = true;
				// Pending edits are committed before previewing only in the wizard or when btnNext
				// shows data edits.
				if (m_isWizard || btnNext.Enabled)
					CommitChanges();
				UpdateImage();
			}

			// The small preview hides on pages that already show the large image.
			if (tabControl1.SelectedTab != tpPlotArea)
			{
				if (tabControl1.SelectedTab == tpComplexType || 
					tabControl1.SelectedTab == tpPreview)
					pbSmallPreview.Visible = false;
				else
					pbSmallPreview.Visible = true;
			}
			else
				pbSmallPreview.Visible = !pbView3D.Visible;
		}

		/// <summary>
		/// Copies the working chart into m_originalChart within one batch update; needsUpdate
		/// records whether anything differed and is passed to EndBatchUpdate.
		/// </summary>
		private void ApplyChanges()
		{
			CommitChanges();
	
			// Reload the original object's Chart
			bool needsUpdate = false;
			// The background image is saved first and put back at the end if loading the chart
			// replaced it.
			Image backImage = m_originalChart.BackgroundImage;
			m_originalChart.StartBatchUpdate();

			// store the labels (which are temporarily altered by the wizard) before Saving, then restore them
			// after.
			Image[] labelImages = Utils.SaveLabelsImages(m_originalChart);
			if (m_originalChart.DataSource != m_chart.DataSource)
			{
				needsUpdate = true;
				m_originalChart.DataSource = m_chart.DataSource;
				// For a web chart, the data source is taken from the entry the combo box's index
				// selects.
				if (m_originalChart.m_webChart != null && cboxDataSource.SelectedIndex != -1)
					WebDataSource = m_dataSources[cboxDataSource.SelectedIndex];
			}
			string newChart = m_chart.SaveChartToString();
			// Serialized charts are compared by hash code, so equal hashes count as no change.
			if (m_savedChart.GetHashCode() != newChart.GetHashCode())
			{
				needsUpdate = true;
				m_originalChart.LoadChartFromString(newChart);
				m_savedChart = newChart;	// must be AFTER the above command
			}
			// The two anti-aliasing flags are compared and copied one by one, each counting as a
			// change.
			if (m_originalChart.UseAntiAliasedText != m_chart.UseAntiAliasedText)
			{
				needsUpdate = true;
				m_originalChart.UseAntiAliasedText = m_chart.UseAntiAliasedText;
			}
			if (m_originalChart.UseAntiAliasedGraphics != m_chart.UseAntiAliasedGraphics)
			{
				needsUpdate = true;
				m_originalChart.UseAntiAliasedGraphics = m_chart.UseAntiAliasedGraphics;
			}

			// refresh tooltips, to allow gaps to be calculated, and applied in custom ranges
			if (m_originalChart.ToolTip.Enabled)
			{
				m_originalChart.ToolTip.Enabled = false;
				m_originalChart.ToolTip.Enabled = true;
			}

			Utils.RestoreLabelsImages(m_originalChart, labelImages);
			m_originalChart.EndBatchUpdate(needsUpdate);
			if (m_originalChart.BackgroundImage != backImage)
				m_originalChart.BackgroundImage = backImage;
		}
		/// <summary>
		/// OK applies the edits before closing; Cancel below closes without applying.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			ApplyChanges();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();		
		}

		/// <summary>
		/// Runs before AfterSelect replaces the pages: it suppresses data change handling and
		/// commits the outgoing page so its edits are not lost.
		/// </summary>
		private void treeView1_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			fireChanged = false;
			if (this.tabControl1.TabPages.Count > 0)
				CommitChanges();
		}

		/// <summary>
		/// The tree view is sized to end 4 pixels above the small preview, then the selected node
		/// is scrolled into view.
		/// </summary>
		private void pbSmallPreview_RollChanged(object sender, System.EventArgs e)
		{
			treeView1.Size = new Size(treeView1.Size.Width, pbSmallPreview.Location.Y - treeView1.Location.Y - 4);
			EnsureSelectedNodeVisible();
		}		

		//used to stop tabpage from being highlighted when form is deactivated
		internal bool IsPopup
		{
			get { return m_isPopup; }
			set { m_isPopup = value;}  
		}
		/// <summary>
		/// While IsPopup is set, a WM_NCACTIVATE with wParam zero (deactivation) is answered with 1
		/// and not passed on, so the frame keeps its active look.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m_isPopup && m.Msg == WM_NCACTIVATE && m.WParam == IntPtr.Zero)
			{
				m.Result = (IntPtr)1;
				return;
			}
			base.WndProc (ref m);
		}

		/// <summary>
		/// Re-renders so the previews pick up the new system colors.
		/// </summary>
		private void ChartWizard2Form_SystemColorsChanged(object sender, EventArgs e)
		{
			UpdateImage();
		}

		/// <summary>
		/// Fills the tree and chart-type image lists; the lists whose ImageSize is set here are
		/// given 64x64 before loading, while the others keep their existing size.
		/// </summary>
		private void LoadHighColorImages()
		{
			Utils.LoadImagesToList(this.ilTree, ImageStore.PropertiesTreeView);
			
			Utils.LoadImagesToList(this.ilChartTypes, ImageStore.ChartTypes32x32);
			Utils.LoadImagesToList(this.ilXY, ImageStore.XY64x64);
			Utils.LoadImagesToList(this.ilBar, ImageStore.Bar64x64);
			Utils.LoadImagesToList(this.ilArea, ImageStore.Area64x64);
			Utils.LoadImagesToList(this.ilStock, ImageStore.Stock64x64);
			Utils.LoadImagesToList(this.ilLine, ImageStore.Line64x64);
			Utils.LoadImagesToList(this.ilPie, ImageStore.Pie64x64);
			Utils.LoadImagesToList(this.ilPolar, ImageStore.Polar64x64);
			this.ilGantt.ImageSize = new Size(64,64);
			Utils.LoadImagesToList(this.ilGantt, ImageStore.Gantt64x64);

			this.ilColumn.ImageSize = new Size(64,64);
			Utils.LoadImagesToList(this.ilColumn, ImageStore.Col64x64);
			this.ilStep.ImageSize = new Size(64,64);
			Utils.LoadImagesToList(this.ilStep, ImageStore.Step64x64);
			this.ilDoughnut.ImageSize = new Size(64,64);
			Utils.LoadImagesToList(this.ilDoughnut, ImageStore.Doughnut64x64);
			this.ilCyl.ImageSize = new Size(64,64);
			Utils.LoadImagesToList(this.ilCyl, ImageStore.Cyl64x64);
			this.ilCon.ImageSize = new Size(64,64);
			Utils.LoadImagesToList(this.ilCon, ImageStore.Con64x64);
			this.ilPyr.ImageSize = new Size(64,64);
			Utils.LoadImagesToList(this.ilPyr, ImageStore.Pyr64x64);
		}

		/// <summary>
		/// Re-renders so the previews reflect the hide-text setting read in UpdateImage.
		/// </summary>
		private void cbHideText_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateImage();
		}

		/// <summary>
		/// Re-renders the previews when the grayscale option changes.
		/// </summary>
		private void cbGrayscale_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateImage();
		}
	}
}
