/*
 * Backs the chart wizard's pages for sample data, series styling, data binding, plot area, chart
 * type and combined chart types. Most handlers copy a control's state into the working chart
 * m_chart (or its active Group), then call RefreshSeries or UpdateImage to redraw the preview. The
 * flags initBinding, updatingPlotArea, changingCell and initCTpages are set while code writes to
 * controls or data, so that the change events this raises return early. In web mode
 * (m_originalChart.m_webChart set) data sources are held as names and resolved to components
 * through the designer container; otherwise the chart's DataSource object is used directly.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using C1.Win.DorviRo.Localization;
using C1.Util.Localization;
namespace C1.Win.DorviRo.Designer
{
	internal partial class ChartWizard2Form : System.Windows.Forms.Form
	{		
		#region Form and control initialization

		internal static bool CheckWithUser()
		{
			// Returns true only when the user answers Yes, so callers can skip destructive work on
			// No.
			return (MessageBox.Show(C1Localizer.GetString("Current data will be lost. Continue?"), C1Localizer.GetString("Warning"),
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes);
		}

		private void UpdateSampleData()
		{
			if (CheckWithUser())
			{
				// Nothing is touched unless the user confirms; the series list is emptied and
				// regenerated by _setDefaultData, and _defaultSet is cleared before that call.
				ChartData cd = Group.ChartData;
				cd._defaultSet = false;
				cd.SeriesList.Clear();
				cd._setDefaultData();
				UpdateImage();
			}
		}

		private void btnLineColor_Click(object sender, System.EventArgs e)
		{
			// The list box index is used directly as the series index in Group.ChartData, so the
			// two must stay in the same order.
			if (lbDataSeries.SelectedIndex >= 0)
			{
				// Copies colour, pattern and thickness as one unit from the line style button onto
				// the selected series.
				ChartDataSeries cds = Group.ChartData[lbDataSeries.SelectedIndex];
				cds.LineStyle.Color = btnLine.Color;
				cds.LineStyle.Pattern = btnLine.LinePattern;
				cds.LineStyle.Thickness = btnLine.LineWidth;
				RefreshSeries();
			}
		}

		private void btnSymColor_Click(object sender, System.EventArgs e)
		{
			if (lbDataSeries.SelectedIndex >= 0)
			{
				// All five symbol settings are copied together, so any one change in the button
				// replaces the series' whole symbol style.
				ChartDataSeries cds = Group.ChartData[lbDataSeries.SelectedIndex];
				cds.SymbolStyle.Color = btnSymbol.Color;
				cds.SymbolStyle.Size = btnSymbol.SymbolSize;
				cds.SymbolStyle.Shape = btnSymbol.Shape;
				cds.SymbolStyle.OutlineColor = btnSymbol.OutlineColor;
				cds.SymbolStyle.OutlineWidth = btnSymbol.OutlineWidth;
				RefreshSeries();
			}
		}

		private void btnColorGen_Click(object sender, System.EventArgs e)
		{
			m_chart.ColorGeneration = btnColorGen.ColorGeneration;
			RefreshSeries();
		}

		private void btnAddSeries_Click(object sender, System.EventArgs e)
		{
			ChartDataSeries lastSeries=null;
			// Remembers the current last series before adding, so the new one can copy its line
			// style.
			int cnt = Group.ChartData.SeriesList.Count;
			if (cnt > 0)
				lastSeries = Group.ChartData.SeriesList[cnt-1];
			ChartDataSeries cds = Group.ChartData.SeriesList.AddNewSeries();
			if (lastSeries != null)
			{
				// A series drawn as a line with no symbols gives the new series no symbols too;
				// the line pattern is copied in every case.
				if (lastSeries.SymbolStyle.Shape == SymbolShapeEnum.None && lastSeries.LineStyle.Pattern != LinePatternEnum.None)
					cds.SymbolStyle.Shape = SymbolShapeEnum.None;
				cds.LineStyle.Pattern = lastSeries.LineStyle.Pattern;
			}
			RefreshSeries();
			// Selection is set after RefreshSeries so that it applies to the list as refreshed.
			lbDataSeries.SelectedItem = cds;
		}

		private void btnRemoveSeries_Click(object sender, System.EventArgs e)
		{
			if (lbDataSeries.SelectedIndex >= 0)
			{
				ChartDataSeries cds = Group.ChartData[lbDataSeries.SelectedIndex];
				Group.ChartData.SeriesList.Remove(cds);
				RefreshSeries();
			}
		}

		private void tbSerLabel_TextChanged(object sender, System.EventArgs e)
		{
			if (lbDataSeries.SelectedIndex >= 0)
			{
				// Only the label is stored; the preview is not redrawn here.
				Group.ChartData[lbDataSeries.SelectedIndex].Label = tbSerLabel.Text;
			}
		}

		private void cbLineSmoothed_CheckedChanged(object sender, System.EventArgs e)
		{
			if (lbDataSeries.SelectedIndex >= 0)
			{
				ChartDataSeries cds = Group.ChartData[lbDataSeries.SelectedIndex];
				// Switches only between Line and Spline fits; any other fit type is left as it is
				// when the box is toggled.
				if (cbLineSmoothed.Checked)
				{
					if (cds.FitType == FitTypeEnum.Line)
						cds.FitType = FitTypeEnum.Spline;
				}
				else
				{
					if (cds.FitType == FitTypeEnum.Spline)
						cds.FitType = FitTypeEnum.Line;
				}
				UpdateImage();
			}
		}

		private void btnSerColor_Click(object sender, System.EventArgs e)
		{
			if (lbDataSeries.SelectedIndex >= 0)
			{
				ChartDataSeries cds = Group.ChartData[lbDataSeries.SelectedIndex];
				cds.FillStyle.Color1 = btnSerColor.Color1;
				cds.FillStyle.Color2 = btnSerColor.Color2;
				// Gradient wins over hatch: with both set, the fill becomes Gradient and the hatch
				// style is not copied; with neither set, the fill is SolidColor.
				if (btnSerColor.GradientStyle != GradientStyleEnum.None)
				{
					cds.FillStyle.FillType = FillTypeEnum.Gradient;
					cds.FillStyle.GradientStyle = btnSerColor.GradientStyle;
				}
				else if (btnSerColor.HatchStyle != HatchStyleEnum.None)
				{
					cds.FillStyle.FillType = FillTypeEnum.Hatch;
					cds.FillStyle.HatchStyle = btnSerColor.HatchStyle;
				}
				else
				{
					cds.FillStyle.FillType = FillTypeEnum.SolidColor;
				}
				RefreshSeries();
			}
		}

		private void cbStacked_CheckedChanged(object sender, System.EventArgs e)
		{
			Group.Stacked = cbStacked.Checked;
			UpdateImage();
		}

		private void chartDataEditor1_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// changingCell stops this handler from acting again while ApplyChanges and UpdateImage
			// are running.
			if (m_isWizard && !changingCell)
			{
				int rI = chartDataEditor1.DataGrid.CurrentRowIndex;
				if (rI >= 0)
				{
					// A row whose cells are all DBNull, such as a freshly started empty row, is
					// skipped so blank rows are not pushed into the chart.
					bool rowIsClear=true;
					for (int i=0; i<chartDataEditor1.DataTable.Columns.Count; i++)
					{
                        if (!(chartDataEditor1.DataGrid[rI, i] is DBNull))
						{
							rowIsClear = false;
							break;
						}
					}
					if (rowIsClear)
						return;

					changingCell = true;
					chartDataEditor1.ApplyChanges();
					UpdateImage();
					changingCell = false;
				}
			}
		}
		#endregion

		#region Data Binding
		private void InitDataBinding()
		{
			// Setting SelectedIndex below raises cboxDataSource_SelectedIndexChanged, which calls
			// back here; the flag ends that loop.
			if (initBinding) return;
			initBinding = true;
			if (m_originalChart.m_webChart != null)
			{
				// In web mode the combo is synced only while nothing is selected; Array.IndexOf
				// gives -1 when the source is not in m_dataSources, leaving the combo empty.
				if (cboxDataSource.SelectedIndex == -1)
					cboxDataSource.SelectedIndex = Array.IndexOf(m_dataSources, WebDataSource);
			}
			else
				cboxDataSource.SelectedIndex = Array.IndexOf(m_dataSources, m_chart.DataSource);
			// Shows the "set data source" hint exactly when the working chart has no data source.
			SetHint(cboxDataSource, (m_chart.DataSource == null));
			initBinding = false;
		}

		/// <summary>
		/// Resolves a data source name to a component, returning null unless the match is
		/// IEnumerable or IListSource.
		/// </summary>
		private static object GetSelectedDataSource(IComponent component, string dataSource)
		{
			object selected = null;
			ISite site = component.Site;
			if (site != null)
			{
				IContainer container = (IContainer)site.GetService(typeof(IContainer));
				if (container != null)
				{
					// A missing name gives null from the indexer, which fails the type test and
					// falls through to the second lookup in site.Container.
					IComponent comp = container.Components[dataSource];
					// First search in page namespace
					if (!(comp is IEnumerable) && !(comp is IListSource))
					{
						// and now in container namespace
						container = site.Container;
						if (container == null)
							return selected;
						comp = container.Components[dataSource];
						if (!(comp is IEnumerable) && !(comp is IListSource))
							return selected;
					}
					selected = comp;
				}
			}
			return selected;
		}

		private void cboxDataSource_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cboxDataSource.SelectedIndex < 0)
				return;
			// m_dataSources and the combo items are built in the same order by InitDataSources, so
			// the combo index picks the matching entry.
			object ds = m_dataSources[cboxDataSource.SelectedIndex];
			if (m_originalChart.m_webChart != null)
			{
				if (ds != null)
					m_chart.DataSource = GetSelectedDataSource((IComponent)m_originalChart.m_webChart, ds.ToString());
				else
					m_chart.DataSource = null;
			}
			else
				m_chart.DataSource = ds;
			// The binding editor is handed the chart again so it reflects the new data source.
			bindingEditor1.Chart = m_chart;
			if (m_isWizard)
				RefreshSeries();
			// Brings the combo and hint back in line with the data source just set.
			InitDataBinding();
		}

		private void cbDBAxisTitles_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void cbDBSeriesLabels_CheckedChanged(object sender, System.EventArgs e)
		{
			if (cbDBSeriesLabels.Checked)
			{
				// Only series whose Y DataField is not empty take that field name as label;
				// unchecking the box leaves labels as they are.
				foreach(ChartDataSeries cds in Group.ChartData.SeriesList)
				{
					if (cds.Y.DataField.Length > 0)
						cds.Label = cds.Y.DataField;
				}
			}
		}

		private void DataBindingChanged(object sender, System.EventArgs e)
		{
			UpdateImage();
		}

		private void InitDataSources()
		{
			cboxDataSource.Items.Clear();
			foreach (object obj in m_dataSources)
			{
				if (obj != null)
				{
					// Items whose DataSet has a name get it as a prefix, e.g. table "Orders" in
					// data set "Sales" is listed as "Sales.Orders".
					string prefix = "";
					string name;
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(obj);
					try
					{
						// When there is no DataSet property or no name, the lookup throws and is
						// swallowed, leaving the prefix empty.
						object dataSet = props["DataSet"].GetValue(obj);
						prefix = TypeDescriptor.GetProperties(dataSet)["Name"].GetValue(dataSet).ToString() + ".";
					}
					catch
					{
					}
					try
					{
						// Falls back to ToString when the object exposes no readable Name
						// property.
						name = props["Name"].GetValue(obj).ToString();
					}
					catch
					{
						name = obj.ToString();
					}
					cboxDataSource.Items.Add(prefix + name);
				}
				else
					cboxDataSource.Items.Add(_sNone);
			}
		}

		private object DataSource
		{
			get
			{
				if (m_originalChart.m_webChart != null)
				{
					try
					{
						// In web mode the stored name is resolved through the designer; no
						// designer or any exception gives null.
						string dataSource = WebDataSource as string;
						if (_designer != null)
							return _designer.GetSelectedDataSource((IComponent)m_originalChart.m_webChart, dataSource);
						else
							return null;
					}
					catch
					{
						return null;
					}
				}
				else
				{
					return m_originalChart.DataSource;
				}
			}
		}

		private PropertyDescriptor PDWebDataSource
		{
			get
			{
				if (m_originalChart.m_webChart != null)
				{
					// The DataSource property descriptor of the web chart is looked up once and
					// cached in m_pdWebDataSource.
					if (m_pdWebDataSource == null)
					{
						PropertyDescriptorCollection props = TypeDescriptor.GetProperties(m_originalChart.m_webChart);
						m_pdWebDataSource = props["DataSource"];
					}
					return m_pdWebDataSource;
				}
				return null;
			}
		}

		private object WebDataSource
		{
			get
			{
				if (m_originalChart.m_webChart != null)
				{
					object ds = PDWebDataSource.GetValue(m_originalChart.m_webChart);
					// An empty string is returned as null, so callers treat "" and no source
					// alike.
					if (ds is string && ((string)ds).Length == 0)
						ds = null;
					return ds;
				}
				return null;
			}
			set
			{
				if (m_originalChart.m_webChart != null)
				{
					// Writes through the property descriptor of the web chart rather than to the
					// working chart.
					PDWebDataSource.SetValue(m_originalChart.m_webChart, value);
				}
			}
		}

		#endregion

		#region PlotArea

		private void UpdatePlotArea(bool fromChart)
		{
			// Setting the up-down values below raises udDepth_ValueChanged, which calls this with
			// false; the flag stops that call from writing half-loaded control values back to the
			// chart.
			if (updatingPlotArea) return;
			updatingPlotArea = true;

			View3D v3d = m_chart.ChartArea.PlotArea.View3D;
			// The 3D controls are shown only when a visible group is 3D and depth, elevation and
			// rotation are all non-zero.
			bool is3d = Utils.Is3DGroup(m_chart.ChartGroups[0]) || (IsGroup1Visible && Utils.Is3DGroup(m_chart.ChartGroups[1]));
			if (is3d) is3d = (v3d.Depth > 0 && v3d.Elevation != 0 && v3d.Rotation != 0);
		
			if (fromChart)
			{
				cbPABoxed.Checked = m_chart.ChartArea.PlotArea.Boxed;
				btnPAFill.Color1 = m_chart.ChartArea.PlotArea.BackColor;
				btnPAFill.Color2 = m_chart.ChartArea.PlotArea.BackColor2;
				btnPAFill.HatchStyle = m_chart.ChartArea.PlotArea.HatchStyle;
				btnPAFill.GradientStyle = m_chart.ChartArea.PlotArea.GradientStyle;
				btnPAFill.Opaque = m_chart.ChartArea.PlotArea.Opaque;

				if (is3d)
				{
					pnl3DView.Visible = true;
					pbView3D.Visible = true;
					UpdateImage();
					// Pie charts allow elevation 5..85 with rotation locked; other types allow
					// -45..45 with rotation editable.
					if (m_chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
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
					udDepth.Value = v3d.Depth;
					// Stored angles are clamped to the control range, e.g. elevation 60 on a
					// non-pie chart is shown as 45.
					udElev.Value = Utils.Clamp(v3d.Elevation, (int)udElev.Minimum, (int)udElev.Maximum);
					udRotation.Value = Utils.Clamp(v3d.Rotation, (int)udRotation.Minimum, (int)udRotation.Maximum);
				}
				else
				{
					pnl3DView.Visible = false;
					pbView3D.Visible = false;
				}
			}
			else
			{
				m_chart.ChartArea.PlotArea.Boxed = cbPABoxed.Checked;
				m_chart.ChartArea.PlotArea.BackColor = btnPAFill.Color1;
				m_chart.ChartArea.PlotArea.BackColor2 = btnPAFill.Color2;
				m_chart.ChartArea.PlotArea.HatchStyle = btnPAFill.HatchStyle;
				m_chart.ChartArea.PlotArea.GradientStyle = btnPAFill.GradientStyle;
				m_chart.ChartArea.PlotArea.Opaque = btnPAFill.Opaque;

				// The view angles are written back only while the 3D view controls are showing.
				if (pbView3D.Visible)
				{
					v3d.Depth = (int)udDepth.Value;
					v3d.Elevation = (int)udElev.Value;
					v3d.Rotation = (int)udRotation.Value;
				}

				UpdateImage();
			}
			updatingPlotArea = false;
		}

		private class AngleNumericUpDown : NumericUpDown
		{
			/// <summary>
			/// Out-of-range text is reduced modulo 360 before normal validation, e.g. 400 becomes
			/// 40; a negative value keeps its sign, so -400 becomes -40.
			/// </summary>
			protected override void ValidateEditText()
			{
				string t = this.Text;
				decimal i;

                bool succeeded = Decimal.TryParse(t, out i);
                if (succeeded)
                {
					if (i > this.Maximum || i < this.Minimum)
					{
						i = i % 360;
						this.Text = i.ToString();
					}
				}
                
                // Runs base validation after any reduction.
                base.ValidateEditText();
			}
		}

		private void udDepth_ValueChanged(object sender, System.EventArgs e)
		{
			UpdatePlotArea(false);
		}

		private void btn3DViewDef_Click(object sender, System.EventArgs e)
		{
			View3D v3d = m_chart.ChartArea.PlotArea.View3D;
			// Resets the view to depth 20, elevation 45, rotation 45, then reloads the controls
			// from the chart.
			v3d.Depth = 20;
			v3d.Elevation = 45;
			v3d.Rotation = 45;
			UpdatePlotArea(true);
		}

		private void cbPABoxed_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdatePlotArea(false);
		}
		#endregion

		#region Chart Types
		private void lbChartTypes_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Draws item text and icon by hand; items without a matching image are not drawn.
			if (lbChartTypes.ImageList == null) 
				return;
			int index = e.Index;
			if (index < 0 || index >= lbChartTypes.ImageList.Images.Count) return;
			Image img = ilChartTypes.Images[index];

			SolidBrush fontBr = new SolidBrush(e.ForeColor);
			e.DrawBackground();
			StringFormat fmt = new StringFormat();
			fmt.LineAlignment = StringAlignment.Center;
			// Text starts 8 pixels past the icon and is centred vertically in the item bounds.
			e.Graphics.DrawString(lbChartTypes.Items[index].ToString(), e.Font, fontBr, e.Bounds.X + img.Width + 8, (float)(e.Bounds.Y +  e.Bounds.Height/ 2), fmt);

			// draw image
			Rectangle rc = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 4, img.Width, img.Height);

			// The brush first used for the text is reused to clear the icon area to the list
			// background.
			fontBr.Color = lbChartTypes.BackColor;
			e.Graphics.FillRectangle(fontBr,rc);
			// Selected items draw the icon in colour with white keyed out; others draw it in
			// grayscale.
			if ((e.State & DrawItemState.Selected) > 0)
			{
				System.Drawing.Imaging.ImageAttributes attr = new System.Drawing.Imaging.ImageAttributes();
				attr.SetColorKey(System.Drawing.Color.White, System.Drawing.Color.White);
				e.Graphics.DrawImage(img, rc, 0, 0, img.Width, img.Height, System.Drawing.GraphicsUnit.Pixel, attr);
				attr.Dispose();
			}
			else
				Utils.DrawGrayscaleImage(e.Graphics, img, e.Bounds.X + 4, e.Bounds.Y + 4);
			fontBr.Dispose();
		}

		private void listBox1_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (lbSubTypes.ImageList == null) 
				return;
			int index = e.Index;
			if (index < 0 || index >= lbSubTypes.ImageList.Images.Count) 
				return;
			Image img = lbSubTypes.ImageList.Images[index];
			Rectangle rc = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 4, img.Width, img.Height);
			// Same drawing as the chart type list but with no text, only the icon inset 4 pixels.
			SolidBrush fontBr = new SolidBrush(lbChartTypes.BackColor);
			e.Graphics.FillRectangle(fontBr,rc);
			if ((e.State & DrawItemState.Selected) > 0)
			{
				System.Drawing.Imaging.ImageAttributes attr = 
					new System.Drawing.Imaging.ImageAttributes();
				attr.SetColorKey(System.Drawing.Color.White, System.Drawing.Color.White);
				e.Graphics.DrawImage(img, rc, 0, 0, img.Width, img.Height, System.Drawing.GraphicsUnit.Pixel, attr);
				attr.Dispose();
			}
			else
				Utils.DrawGrayscaleImage(e.Graphics, img, e.Bounds.X + 4, e.Bounds.Y + 4);
			fontBr.Dispose();
		}

		private void lbChartTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool newTypeList	= false;
			// Each chart type index 0..13 shows its own image list of subtypes; the order must
			// match the prop arrays used in lbSubTypes_SelectedIndexChanged.
			switch (lbChartTypes.SelectedIndex)
			{
				case 0:
					if (this.lbSubTypes.ImageList != this.ilLine)
					{
						this.lbSubTypes.ImageList = this.ilLine;
						newTypeList = true;
					}
					break;
				case 1:
					if (this.lbSubTypes.ImageList != this.ilXY)
					{
						this.lbSubTypes.ImageList = this.ilXY;
						newTypeList = true;
					}
					break;
				case 2:
					if (this.lbSubTypes.ImageList != this.ilStep)
					{
						this.lbSubTypes.ImageList = this.ilStep;
						newTypeList = true;
					}
					break;
				case 3:
					if (this.lbSubTypes.ImageList != this.ilColumn)
					{
						this.lbSubTypes.ImageList = this.ilColumn;
						newTypeList = true;
					}
					break;
				case 4:
					if (this.lbSubTypes.ImageList != this.ilBar)
					{
						this.lbSubTypes.ImageList = this.ilBar;
						newTypeList = true;
					}
					break;
				case 5:
					if (this.lbSubTypes.ImageList != this.ilArea)
					{
						this.lbSubTypes.ImageList = this.ilArea;
						newTypeList = true;
					}
					break;
				case 6:
					if (this.lbSubTypes.ImageList != this.ilPie)
					{
						this.lbSubTypes.ImageList = this.ilPie;
						newTypeList = true;
					}
					break;
				case 7:
					if (this.lbSubTypes.ImageList != this.ilDoughnut)
					{
						this.lbSubTypes.ImageList = this.ilDoughnut;
						newTypeList = true;
					}
					break;
				case 8:
					if (this.lbSubTypes.ImageList != this.ilStock)
					{
						this.lbSubTypes.ImageList = this.ilStock;
						newTypeList = true;
					}
					break;
				case 9:
					if (this.lbSubTypes.ImageList != this.ilPolar)
					{
						this.lbSubTypes.ImageList = this.ilPolar;
						newTypeList = true;
					}
					break;
				case 10:
					if (this.lbSubTypes.ImageList != this.ilGantt)
					{
						this.lbSubTypes.ImageList = this.ilGantt;
						newTypeList = true;
					}
					break;
				case 11:
					if (this.lbSubTypes.ImageList != this.ilCyl)
					{
						this.lbSubTypes.ImageList = this.ilCyl;
						newTypeList = true;
					}
					break;
				case 12:
					if (this.lbSubTypes.ImageList != this.ilCon)
					{
						this.lbSubTypes.ImageList = this.ilCon;
						newTypeList = true;
					}
					break;
				case 13:
					if (this.lbSubTypes.ImageList != this.ilPyr)
					{
						this.lbSubTypes.ImageList = this.ilPyr;
						newTypeList = true;
					}
					break;
			}
			lblTypeInfo.Text = "";
			if (newTypeList)
			{
				// Only a change of list reselects a subtype, through FindSubtype, to match the
				// current chart.
				WizardProps2.FindSubtype(m_chart, lbChartTypes, lbSubTypes);
			}
		}

		private void lbSubTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			WizardProps2 prop = null;
			if (this.lbChartTypes.SelectedIndex >= 0)
			{
				int index = lbSubTypes.SelectedIndex;
				if (index >= 0)
				{
					// The subtype index selects the preset from the WizardProps2 array for the
					// chart type, in the same order as its image list.
					switch (lbChartTypes.SelectedIndex)
					{
						case 0:	// Line
							prop = WizardProps2.propLine[index]; break;
						case 1:	// XY
							prop = WizardProps2.propXY[index];	break;
						case 2:	 // Step
							prop = WizardProps2.propStep[index];	break;
						case 3:	// Column
							prop = WizardProps2.propColumn[index];	break;
						case 4:	// Bar
							prop = WizardProps2.propBar[index];	break;
						case 5:	// Area
							prop = WizardProps2.propArea[index];	break;
						case 6:	// Pie
							prop = WizardProps2.propPie[index];	break;
						case 7:	// Doughnut
							prop = WizardProps2.propDoughnut[index];  break;
						case 8:	// Stock
							prop = WizardProps2.propStock[index];	break;
						case 9:	// Polar
							prop = WizardProps2.propPolar[index];	break;
						case 10:	// Gantt
							prop = WizardProps2.propGantt[index];	break;
						case 11:	// Cylindric
							prop = WizardProps2.propCylindric[index];	break;
						case 12:	// Cone
							prop = WizardProps2.propCone[index];	break;
						case 13:	// Pyramid
							prop = WizardProps2.propPyramid[index];	break;
					}

					if (prop != null)
					{
						prop.ApplyTo(m_chart);
						if (!m_isWizard)
						{
							// Outside the wizard a pie chart drops the axis pages from the tree;
							// other types put them back at fixed positions 2, 3 and 4 when HasNode
							// allows them.
							if( m_chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
							{
								if (treeView1.Nodes.Contains(m_axisXNode))
									treeView1.Nodes.Remove(m_axisXNode);
								if (treeView1.Nodes.Contains(m_axisYNode))
									treeView1.Nodes.Remove(m_axisYNode);
								if (treeView1.Nodes.Contains(m_axisY2Node))
									treeView1.Nodes.Remove(m_axisY2Node);
							}
							else
							{
								if (!treeView1.Nodes.Contains(m_axisXNode) && HasNode(PropertyPageFlags.AxisX))
								{
									treeView1.Nodes.Insert(2, m_axisXNode);
									m_axisXNode.ExpandAll();
								}
								if (!treeView1.Nodes.Contains(m_axisYNode) && HasNode(PropertyPageFlags.AxisY))
								{
									treeView1.Nodes.Insert(3, m_axisYNode);
									m_axisYNode.ExpandAll();
								}
								// The Y2 axis page is added only while group 1 is visible.
								if (!treeView1.Nodes.Contains(m_axisY2Node) && HasNode(PropertyPageFlags.AxisY2) && IsGroup1Visible)
								{
									treeView1.Nodes.Insert(4, m_axisY2Node);
									m_axisY2Node.ExpandAll();
								}
							}
							EnsureSelectedNodeVisible();
						}
						UpdateImage();
						// Shows the preset description and a prompt to regenerate sample data.
						lblTypeInfo.Text =  prop.GetInfo() + "\r\n(" + C1Localizer.GetString("Click here to update sample data") + ")";	
					}
				}
			}
			else
				lblTypeInfo.Text = "";
		}

		private void lbSubTypes_KeyPressed(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Keys '1' to '9' pick subtypes 0 to 8, e.g. '3' selects index 2; '0' is swallowed,
			// and a digit past the last item is left to the list box.
			if (e.KeyChar == '0') 
				e.Handled = true;
			if (e.KeyChar >= '1' && e.KeyChar <= '9')
			{
				int i = (int)(e.KeyChar-'1');
				if (i < lbSubTypes.Items.Count)
				{
					lbSubTypes.SelectedIndex = i;
					e.Handled = true;
				}
			}
		}
		#endregion

		private void CheckForData(int gi)
		{
			// A hint shows only for a visible group with no series; group 1 with combo index 0
			// never shows one.
			bool hasSeries = m_chart.ChartGroups[gi].ChartData.SeriesList.Count > 0;
			bool setHint = false;
			if (!hasSeries && m_chart.ChartGroups[gi].Visible)
				setHint = true;
			if (gi == 0)
				SetHint(cboxChartType0, setHint);
			else if (gi == 1)
			{
				if (cboxChartType1.SelectedIndex != 0)
					SetHint(cboxChartType1, setHint);
				else
					SetHint(cboxChartType1, false);
			}
		}

		#region Complex Types
		private void InitComplexTypesPage()
		{
			// Suppresses the combo and check box handlers while controls are loaded from the
			// chart.
			initCTpages = true;
			// The preview box gets its own 3D border only when the chart draws no border of its
			// own.
			if (m_chart.Style.Border.BorderStyle == BorderStyleEnum.None)
			{
				pbComplexTypes.BorderStyle = BorderStyle.Fixed3D;
			}
			else
			{
				pbComplexTypes.BorderStyle = BorderStyle.None;
			}

			cboxChartType0.Text = m_chart.ChartGroups[0].ChartType.ToString();
			// Group 1 is shown as index 0 when hidden, or when it was never chosen (Tag null) and
			// has no series; Tag true marks a chosen second group.
			if (!m_chart.ChartGroups[1].Visible || (cboxChartType1.Tag == null && m_chart.ChartGroups[1].ChartData.SeriesList.Count==0))
			{
				cboxChartType1.Tag = null;
				cboxChartType1.SelectedIndex = 0;
			}
			else
			{
				cboxChartType1.Tag = true;
				cboxChartType1.Text = m_chart.ChartGroups[1].ChartType.ToString();
			}
			SetHint(cboxChartType1, false);
			cbG0Stacked.Checked = m_chart.ChartGroups[0].Stacked;
			cbG1Stacked.Checked = m_chart.ChartGroups[1].Stacked;
			// A group's 3D box is checked only when the group uses 3D and the view is 3D too.
			bool use3D = m_chart.ChartArea.PlotArea.View3D.Is3D;
			cbG03D.Checked = m_chart.ChartGroups[0].Use3D && use3D;
			cbG13D.Checked = m_chart.ChartGroups[1].Use3D && use3D;
			initCTpages = false;
			UpdateCTCPage();
		
		}
		private void UpdateCTCPage()
		{
			// Polar and Radar in group 0 disable the second group and force its combo to index 0.
			bool e = (m_chart.ChartGroups[0].ChartType != Chart2DTypeEnum.Polar &&
				m_chart.ChartGroups[0].ChartType != Chart2DTypeEnum.Radar);
			cboxChartType1.Enabled = e;
			if (!e)
				cboxChartType1.SelectedIndex = 0;
			cbG0Stacked.Enabled = Utils.IsStackable(m_chart.ChartGroups[0].ChartType);
			cbG03D.Enabled = Utils.Is3D(m_chart.ChartGroups[0].ChartType);
			// Index 0 on the group 1 combo disables its stacking and 3D boxes.
			if (cboxChartType1.SelectedIndex == 0)
			{
				cbG1Stacked.Enabled = false;
				cbG13D.Enabled = false;
			}
			else
			{
				cbG1Stacked.Enabled = Utils.IsStackable(m_chart.ChartGroups[1].ChartType);
				cbG13D.Enabled = Utils.Is3D(m_chart.ChartGroups[1].ChartType);
			}
		}

		private void cboxChartType0_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (initCTpages) return;
			// The combo text must match a Chart2DTypeEnum name exactly, or Enum.Parse throws.
			m_chart.ChartGroups[0].ChartType = (Chart2DTypeEnum)System.Enum.Parse(typeof(Chart2DTypeEnum), cboxChartType0.Text);
			UpdateCTCPage();
			UpdateImage();
		}

		private void cboxChartType1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (initCTpages) return;
			string s = cboxChartType1.Text;
			// Any index other than 0 makes group 1 and the Y2 axis visible and parses its type
			// from the text.
			if( cboxChartType1.SelectedIndex != 0)
			{
				m_chart.ChartGroups[1].Visible = true;
				m_chart.ChartArea.AxisY2.Visible = true;
				m_chart.ChartGroups[1].ChartType = (Chart2DTypeEnum)System.Enum.Parse(typeof(Chart2DTypeEnum), s);
				cboxChartType1.Tag = true;
				IsGroup1Visible = true;
				cbG1Stacked.Enabled = Utils.IsStackable(m_chart.ChartGroups[1].ChartType);
				cbG13D.Enabled = Utils.Is3D(m_chart.ChartGroups[1].ChartType);
			}
			else
			{
				cboxChartType1.Tag = null;
				// With index 0 the group and Y2 axis are hidden, but IsGroup1Visible stays true
				// while group 1 still holds series.
				IsGroup1Visible = m_chart.ChartGroups[1].ChartData.SeriesList.Count > 0;
				m_chart.ChartArea.AxisY2.Visible = m_chart.ChartGroups[1].Visible = false;
				cbG1Stacked.Enabled = false;
				cbG13D.Enabled = false;
			}

			UpdateCTCPage();
			CheckForData(1);
			UpdateImage();
		}

		private void cbG0Stacked_CheckedChanged(object sender, System.EventArgs e)
		{
			if (initCTpages) return;
			// Copies all four stacking and 3D boxes, not just this one, so both groups match the
			// page.
			m_chart.ChartGroups[0].Stacked = cbG0Stacked.Checked;
			m_chart.ChartGroups[1].Stacked = cbG1Stacked.Checked;
			WizardProps2.Set3D(cbG03D.Checked, m_chart, 0);
			WizardProps2.Set3D(cbG13D.Checked, m_chart, 1);
			UpdateImage();
		}

		private void SetHint(Control ctrl, bool enable)
		{
			// An empty message clears the error icon, so passing false, or a control not listed
			// here, removes any hint.
			string s = "";
			if (enable) 
			{
				if (ctrl == cboxChartType0)
					s = String.Format(C1Localizer.GetString("Group{0} does not have any data series.\nUse Data page to add new series."), 0);
				else if (ctrl == cboxChartType1)
				{
					s = String.Format(C1Localizer.GetString("Group{0} does not have any data series.\nUse Data page to add new series."), 1);
				}
				else if (ctrl == lblSerText)
					s = C1Localizer.GetString("This series does not have any data.\nUse data table page to add data.");
				else if (ctrl == cboxDataSource)
					s = C1Localizer.GetString("Set data source to enable data binding.");
			}
			errorProvider1.SetError(ctrl, s);
		}
		#endregion

		/// <summary>
		/// Names the property page to select when the tree is shown; All means no page is selected.
		/// </summary>
		public PropertyPageFlags ActiveNode
		{
			get
			{
				return _activeNode;
			}
			set
			{
				_activeNode = value;
			}
		}
		private void SetActiveNode()
		{
			// Searches each root node depth-first; if no node matches, the tree selection is
			// cleared to null.
			if (_activeNode != PropertyPageFlags.All)
			{
				System.Windows.Forms.TreeNode node=null;
				foreach (System.Windows.Forms.TreeNode root in treeView1.Nodes)
				{
					node = FindNode(_activeNode, root);
					if (node != null)
						break;
				}
				treeView1.SelectedNode = node;
			}
		}
		/// <summary>
		/// Depth-first search; every node visited must hold a PropertyPageFlags in its Tag, or the
		/// cast throws.
		/// </summary>
		private System.Windows.Forms.TreeNode FindNode(PropertyPageFlags pf, System.Windows.Forms.TreeNode node)
		{
			if ((PropertyPageFlags)node.Tag == pf)
				return node;
			foreach (System.Windows.Forms.TreeNode child in node.Nodes)
			{
				System.Windows.Forms.TreeNode n = FindNode(pf, child);
				if (n != null)
					return n;
			}
			return null;
		}
	}
}
