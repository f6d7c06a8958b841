/*
 * Runs the chart wizard pages for plot-area appearance, chart types and data sources, copying
 * values between the form's controls and the `chart` being edited and redrawing the preview with
 * `RenderChartPreview` after each change. When `dataChart.m_webChart` is set, data sources are
 * read and written through the web chart's `DataSource` property instead of
 * `dataChart.DataSource`. Two flags keep change handlers from writing back while controls are
 * being filled: `suppressEvents` in `SyncPlotArea` and `isPreviewEnabled` in `LoadFromChart`.
 * Picking a category swaps the icon list shown in `chartTypeList`, and picking an icon applies a
 * `ChartPreset` and adds or removes the axis pages in `pageTree`.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using C1.Win.DorviRo.Designer;
using C1.Util.Localization;
using System.Web.UI.Design;

namespace C1.Win.DorviRo.Designer
{
	internal partial class ChartWizard2Form : Form
	{
		private void RefreshPreview(object sender, EventArgs e)
		{
			this.RenderChartPreview();
		}

		private void FillDataSourceList()
		{
			// Clearing first means repeated calls rebuild the list instead of appending to it;
			// each entry of `dataSourceItems` gives one item, in the same order.
			this.axisTypeCombo.Items.Clear();
			foreach (object thisObject in this.dataSourceItems)
			{
				if (thisObject != null)
				{
					// The prefix stays empty when the object has no `DataSet` property or it has
					// no `Name`: the indexer then yields null and the exception is swallowed. An
					// object whose `DataSet` is named `Orders` and whose own `Name` is `Customers`
					// is listed as `Orders.Customers`.
					string dataSetName = "";

					PropertyDescriptorCollection thisProperties = TypeDescriptor.GetProperties(thisObject);
					try 
					{
						object ds = thisProperties["DataSet"].GetValue(thisObject);
						PropertyDescriptorCollection dataSetProperties = TypeDescriptor.GetProperties(ds);
						dataSetName = dataSetProperties["Name"].GetValue(ds).ToString() + ".";
					} 
					catch {}

					string name;
					try 
					{
						name = thisProperties["Name"].GetValue(thisObject).ToString();
					}
					catch
					{
						// Objects without a readable `Name` property are listed by their
						// `ToString` text.
						name = thisObject.ToString();
					}
					this.axisTypeCombo.Items.Add(dataSetName + name);
				}
				else
				{
					// A null entry is shown as `noneLabel`, so the combo index still lines up with
					// `dataSourceItems`.
					this.axisTypeCombo.Items.Add(this.noneLabel);
				}
			}
		}

		private object DataSource
		{
			get
			{
				// With a web chart, the data source is resolved at design time from the ID held in
				// its `DataSource` property. If that value is not a string, the `as` cast passes
				// null as the ID. Any failure in the lookup yields null rather than an exception.
				if (this.dataChart.m_webChart != null)
				{
				    object ds;

					string dataSourceID;
					try 
					{
						dataSourceID = this.WebDataSource as string;
						ds = DesignTimeData.GetSelectedDataSource((IComponent) this.dataChart.m_webChart, dataSourceID);
					}
					catch
					{
						ds = null;
					}
					return ds;
				}
				else
				{
                    return this.dataChart.DataSource;
				}
			}
		}

		private PropertyDescriptor PDWebDataSource
		{
			get
			{
                if (this.dataChart.m_webChart != null)
				{
					// The descriptor is looked up by name once and cached in `selectedProperty`
					// for later calls.
					if (selectedProperty == null)
					{
						PropertyDescriptorCollection webPDs = TypeDescriptor.GetProperties(this.dataChart.m_webChart);
						selectedProperty = webPDs["DataSource"];
					}
					return selectedProperty;
				}
                return null;
			}
		}
		
		private object WebDataSource
		{
			get
			{
			    if (this.dataChart.m_webChart != null)
			    {				    
					object dataSource = PDWebDataSource.GetValue(this.dataChart.m_webChart);
					// An empty string is reported as null, so callers treat "no ID" and "empty ID"
					// alike.
					if ((dataSource is string) && ((string) dataSource).Length == 0)
					{
						return null;
					}
					return dataSource;
			    }
			    return null;
			}
			set
			{
                if (this.dataChart.m_webChart != null)
				{
                    // Without a web chart the setter does nothing.
                    PDWebDataSource.SetValue(this.dataChart.m_webChart, value);
				}
			}
		}

		private void SyncPlotArea(bool toControls)
		{
			// Filling the controls below raises their change handlers, which call back into this
			// method with false. The guard makes those nested calls return at once, so half-filled
			// controls are not written into the chart.
			if (this.suppressEvents) return;
			this.suppressEvents = true;

			View3D thisView3D = this.chart.ChartArea.PlotArea.View3D;

			// Secondary group 1 counts only while `IsGroup1Visible` is true.
			bool show3dControls = ChartDesignerUtilities.Is3DFilledType(this.chart.ChartGroups[0]) 
				|| (this.IsGroup1Visible && ChartDesignerUtilities.Is3DFilledType(this.chart.ChartGroups[1]));

			if (show3dControls)
			{
				// The 3D controls appear only when the view is actually 3D, as the chart draws it:
				// a view of 20/45/0 is still 3D.
				show3dControls = thisView3D.Is3D;
			}
			// toControls true copies chart values into the controls; false copies control values back
			// into the chart and redraws.
			if (toControls)
			{
			    this.boxedCheckBox.Checked = this.chart.ChartArea.PlotArea.Boxed;
				this.chartAreaListEditor.SetColor1(this.chart.ChartArea.PlotArea.BackColor);
				this.chartAreaListEditor.SetColor2(this.chart.ChartArea.PlotArea.BackColor2);
				this.chartAreaListEditor.SetHatchStyle(this.chart.ChartArea.PlotArea.HatchStyle);
				this.chartAreaListEditor.SetGradientStyle(this.chart.ChartArea.PlotArea.GradientStyle);
				this.chartAreaListEditor.SetFilled(this.chart.ChartArea.PlotArea.Opaque);


				if (show3dControls)
				{
					this.bindingPanel.Visible = true;
					this.sampleBox.Visible = true;
					this.RenderChartPreview();

					// Pies take an elevation of 5 to 85 and have no editable rotation; other types
					// take -45 to 45. The range is set before the value, because a `NumericUpDown`
					// throws when its `Value` is outside `Minimum`..`Maximum`.
					if (this.chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
					{
						this.elevationUpDown.Minimum = 5;
						this.elevationUpDown.Maximum = 85;
					    this.heightUpDown.Enabled = false;
					}
					else
					{
                        this.elevationUpDown.Minimum = -45;
						this.elevationUpDown.Maximum = 45;
			            this.heightUpDown.Enabled = true;
					}

					this.depthUpDown.Value = thisView3D.Depth;
					// Clamping keeps stored chart values inside the new range, for example an
					// elevation of 60 on a column chart shows as 45. The chart itself is not
					// changed until the controls are written back.
					this.elevationUpDown.Value = ChartDesignerUtilities.Clamp(thisView3D.Elevation, (int) this.elevationUpDown.Minimum, (int) this.elevationUpDown.Maximum);
					this.heightUpDown.Value = ChartDesignerUtilities.Clamp(thisView3D.Rotation, (int) this.heightUpDown.Minimum, (int) this.heightUpDown.Maximum);
				}
				else
				{
				    this.bindingPanel.Visible = false;
					this.sampleBox.Visible = false;
				}
			}
			else
			{
                this.chart.ChartArea.PlotArea.Boxed = this.boxedCheckBox.Checked;
				this.chart.ChartArea.PlotArea.BackColor = this.chartAreaListEditor.GetColor1();
				this.chart.ChartArea.PlotArea.BackColor2 = this.chartAreaListEditor.GetColor2();
				this.chart.ChartArea.PlotArea.HatchStyle = this.chartAreaListEditor.GetHatchStyle();
				this.chart.ChartArea.PlotArea.GradientStyle = this.chartAreaListEditor.GetGradientStyle();
				this.chart.ChartArea.PlotArea.Opaque = this.chartAreaListEditor.GetFilled();

				// The 3D values are copied back only while the 3D panel is shown, as decided by
				// the last sync into the controls.
				if (this.sampleBox.Visible)
				{
					thisView3D.Depth = (int) this.depthUpDown.Value;
					thisView3D.Elevation = (int) this.elevationUpDown.Value;
					thisView3D.Rotation = (int) this.heightUpDown.Value;
				}
				this.RenderChartPreview();
			}
			this.suppressEvents = false;
		}

		private void OnPlotAreaChanged(object sender, System.EventArgs e)
		{
			this.SyncPlotArea(false);
		}

		private void OnReset3DClick(object sender, System.EventArgs e)
		{
			View3D thisView3D = chart.ChartArea.PlotArea.View3D;

			// Resets to depth 20, elevation 45 and rotation 45; 45 is inside both the pie and
			// non-pie elevation ranges. Syncing into the controls then redraws the preview when
			// the 3D controls are visible.
			thisView3D.Depth = 20;
			thisView3D.Elevation = 45;
			thisView3D.Rotation = 45;
			this.SyncPlotArea(true);
		}

		private void OnView3DChanged(object sender, System.EventArgs e)
		{
			this.SyncPlotArea(false);
		}

		private void DrawCategoryItem(object sender, DrawItemEventArgs e)
		{
			// The index is checked against `categoryList`'s image list, while the icon itself is
			// taken from `categoryImages`.
			if (this.categoryList.GetImageList() == null || e.Index < 0 || e.Index >= this.categoryList.GetImageList().Images.Count)
				return;
			Image image = this.categoryImages.Images[e.Index];
            SolidBrush thisBrush = new SolidBrush(e.ForeColor);
            e.DrawBackground();

			StringFormat thisSf = new StringFormat();
			thisSf.LineAlignment = StringAlignment.Center;
            // Text starts 8 pixels right of the icon and is vertically centred on the item's
            // middle line. For an item at X 0 with a 32-pixel icon, the text starts at X 40.
            e.Graphics.DrawString(this.categoryList.Items[e.Index].ToString(), e.Font, thisBrush, (float) (e.Bounds.X + image.Width + 8), (float) (e.Bounds.Y + e.Bounds.Height / 2), thisSf);

			// The icon sits 4 pixels in from the item's top-left corner and is first painted over
			// with the list's back colour, clearing what was drawn there before.
			Rectangle bounds = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 4, image.Width, image.Height);
			thisBrush.Color = this.categoryList.BackColor;
			e.Graphics.FillRectangle(thisBrush, bounds);
			// Selected items draw the icon with white keyed out as transparent; other items draw
			// it greyed through `DrawImageDisabled`.
			if ((e.State & DrawItemState.Selected) > DrawItemState.None)
			{
				ImageAttributes thisAttrib = new ImageAttributes();
				thisAttrib.SetColorKey(Color.White, Color.White);
				e.Graphics.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, thisAttrib);
				thisAttrib.Dispose();
			}
			else
			{
				ControlPaint.DrawImageDisabled(e.Graphics, image, e.Bounds.X + 4, e.Bounds.Y + 4, e.BackColor);
			}
			thisBrush.Dispose();
		}

		/// <summary>
		/// Draws only the icon, with no text, using the same inset, background fill and
		/// selected-versus-greyed rule as `DrawCategoryItem`.
		/// </summary>
		private void DrawChartTypeItem(object sender, DrawItemEventArgs e)
		{
			if (this.chartTypeList.GetImageList() == null || e.Index < 0 || e.Index >= this.chartTypeList.GetImageList().Images.Count)
				return;
			Image image = (Image) this.chartTypeList.GetImageList().Images[e.Index];
		    Rectangle bounds = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 4, image.Width, image.Height);
			SolidBrush thisBrush = new SolidBrush(this.categoryList.BackColor);
			e.Graphics.FillRectangle(thisBrush, bounds);
			if ((e.State & DrawItemState.Selected) > DrawItemState.None)
			{
				ImageAttributes thisAttrib = new ImageAttributes();
				thisAttrib.SetColorKey(Color.White, Color.White);
				e.Graphics.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, thisAttrib);
				thisAttrib.Dispose();
			}
			else
			{
		        ControlPaint.DrawImageDisabled(e.Graphics, image, e.Bounds.X + 4, e.Bounds.Y + 4, e.BackColor);
			}
			thisBrush.Dispose();
		}

		private void OnChartTypeSelected(object sender, System.EventArgs e)
		{
			// `changed` becomes true only when the category maps to a different image list than
			// the one already shown, so reselecting the same category leaves the chart alone. An
			// index outside 0..13 changes nothing.
			bool changed = false;
			switch(this.categoryList.SelectedIndex)
			{
				case 0:
				{
					if (this.chartTypeList.GetImageList() != this.columnImages)
					{
						this.chartTypeList.SetImageList(this.columnImages);
						changed = true;
					}
					break;
				}
				case 1:
				{
					if (this.chartTypeList.GetImageList() != this.barImages)
					{
						this.chartTypeList.SetImageList(this.barImages);
						changed = true;
					}
					break;
				}
				case 2:
				{
					if (this.chartTypeList.GetImageList() != this.gridImageList)
					{
						this.chartTypeList.SetImageList(this.gridImageList);
						changed = true;
					}
					break;
				}
				case 3:
				{
					if (this.chartTypeList.GetImageList() != this.areaImages)
					{
						this.chartTypeList.SetImageList(this.areaImages);
						changed = true;
					}
					break;
				}
				case 4:
				{
					if (this.chartTypeList.GetImageList() != this.lineImages)
					{
						this.chartTypeList.SetImageList(this.lineImages);
						changed = true;
					}
					break;
				}
				case 5:
				{
					if (this.chartTypeList.GetImageList() != this.lineImageList)
					{
						this.chartTypeList.SetImageList(this.lineImageList);
						changed = true;
					}
					break;
				}
				case 6:
				{
					if (this.chartTypeList.GetImageList() != this.bubbleImages)
					{
						this.chartTypeList.SetImageList(this.bubbleImages);
						changed = true;
					}
					break;
				}
				case 7:
				{
					if (this.chartTypeList.GetImageList() != this.stockImages)
					{
						this.chartTypeList.SetImageList(this.stockImages);
						changed = true;
					}
					break;
				}
				case 8:
				{
					if (this.chartTypeList.GetImageList() != this.areaImageList)
					{
						this.chartTypeList.SetImageList(this.areaImageList);
						changed = true;
					}
					break;
				}
				case 9:
				{
					if (this.chartTypeList.GetImageList() != this.barImageList)
					{
						this.chartTypeList.SetImageList(this.barImageList);
						changed = true;
					}
					break;
				}
				case 10:
				{
					if (this.chartTypeList.GetImageList() != this.financialImages)
					{
						this.chartTypeList.SetImageList(this.financialImages);
						changed = true;
					}
					break;
				}
				case 11:
				{
					if (this.chartTypeList.GetImageList() != this.candleImages)
					{
						this.chartTypeList.SetImageList(this.candleImages);
						changed = true;
					}
					break;
				}
				case 12:
				{
					if (this.chartTypeList.GetImageList() != this.funnelImages)
					{
						this.chartTypeList.SetImageList(this.funnelImages);
						changed = true;
					}
					break;
				}
				case 13:
				{
					if (this.chartTypeList.GetImageList() != this.axisImageList)
					{
						this.chartTypeList.SetImageList(this.axisImageList);
						changed = true;
					}
					break;
				}
			}

			// The hint text is cleared on every category change and filled again by
			// `OnTemplateSelected` once a type is picked.
			this.bindingHintLabel.Text = "";
			if (changed)
			{
				ChartPreset.ApplyGroupSelection(this.chart, this.categoryList, this.chartTypeList);
			}
		}

		private void OnTemplateSelected(object sender, System.EventArgs e)
		{
			ChartPreset thisChartTypeItem = null;
			if (this.categoryList.SelectedIndex >= 0)
			{
				int index = this.chartTypeList.SelectedIndex;
				if (index >= 0)
				{
					// The category index picks the preset array and the type index picks the
					// preset within it, for example category 3 with type 1 applies
					// `BarPresets[1]`.
					switch(this.categoryList.SelectedIndex)
					{
						case 0:
						{
							thisChartTypeItem = ChartPreset.XYPlotPresets[index];
							break;
						}
						case 1:
						{
							thisChartTypeItem = ChartPreset.XYBubblePresets[index];
							break;
						}
						case 2:
						{
							thisChartTypeItem = ChartPreset.StepPresets[index];
							break;
						}
						case 3:
						{
							thisChartTypeItem = ChartPreset.BarPresets[index];
							break;
						}
						case 4:
						{
							thisChartTypeItem = ChartPreset.InvertedBarPresets[index];
							break;
						}
						case 5:
						{
							thisChartTypeItem = ChartPreset.AreaPresets[index];
							break;
						}
						case 6:
						{
							thisChartTypeItem = ChartPreset.PiePresets[index];
							break;
						}
						case 7:
						{
							thisChartTypeItem = ChartPreset.DoughnutPresets[index];
							break;
						}
						case 8:
						{
							thisChartTypeItem = ChartPreset.HiLoPresets[index];
							break;
						}
						case 9:
						{
							thisChartTypeItem = ChartPreset.PolarPresets[index];
							break;
						}
						case 10:
						{
							thisChartTypeItem = ChartPreset.GanttPresets[index];
							break;
						}
						case 11:
						{
							thisChartTypeItem = ChartPreset.CylinderBarPresets[index];
							break;
						}
						case 12:
						{
							thisChartTypeItem = ChartPreset.ConeBarPresets[index];
							break;
						}
						case 13:
						{
							thisChartTypeItem = ChartPreset.PyramidBarPresets[index];
							break;
						}
					}
				}

				if (thisChartTypeItem != null)
				{
					thisChartTypeItem.ApplyToChart(this.chart);
					if (!this.compactLayout)
					{
						// Pie charts have no axes, so the X, Y and Y2 axis pages are taken out of
						// the tree.
						if (this.chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
						{
							if (this.pageTree.Nodes.Contains(this.axisXNode))
							{
								this.pageTree.Nodes.Remove(this.axisXNode);
							}

							if (this.pageTree.Nodes.Contains(this.axisYNode))
							{
								this.pageTree.Nodes.Remove(this.axisYNode);
							}

							if (this.pageTree.Nodes.Contains(this.axisY2Node))
							{
								this.pageTree.Nodes.Remove(this.axisY2Node);
							}
						}
						else
						{
							// For other types, the axis pages come back at fixed tree positions 2,
							// 3 and 4, and only if the page mask allows them. Y2 also needs the
							// secondary group to be visible. Each page is checked with `Contains`
							// first, so a node is never inserted twice.
							if (!this.pageTree.Nodes.Contains(this.axisXNode) && this.HasPageFlag(PropertyPageFlags.AxisX))
							{
								this.pageTree.Nodes.Insert(2, this.axisXNode);
								this.axisXNode.ExpandAll();
							}
							if (!this.pageTree.Nodes.Contains(this.axisYNode) && this.HasPageFlag(PropertyPageFlags.AxisY))
							{
								this.pageTree.Nodes.Insert(3, this.axisYNode);
								this.axisYNode.ExpandAll();
							}
							if (!this.pageTree.Nodes.Contains(this.axisY2Node) && this.HasPageFlag(PropertyPageFlags.AxisY2) && IsGroup1Visible)
							{
								this.pageTree.Nodes.Insert(4, this.axisY2Node);
								this.axisY2Node.ExpandAll();
							}
						}
						// The tree may have just lost or gained nodes, so the selected node is
						// brought back into view.
						this.EnsureSelectedNodeVisible();
					}
					this.RenderChartPreview();					
					this.bindingHintLabel.Text = thisChartTypeItem.Describe();
				}
			}
			else
			{
				this.bindingHintLabel.Text = "";
			}
		}

		private void OnChartTypeKeyPress(object sender, KeyPressEventArgs e)
		{
			// '0' is swallowed because there is no item for it.
			if (e.KeyChar == '0')
				e.Handled = true;

			if (e.KeyChar >= '1' && e.KeyChar <= '9')
			{
			    // Keys '1'..'9' select items 0..8, for example '3' selects index 2, and only when
			    // that item exists. Other keys pass through unhandled.
			    int index = e.KeyChar - '1';
				if (index < this.chartTypeList.Items.Count)
				{
					this.chartTypeList.SelectedIndex = index;
					e.Handled = true;
				}
			}
		}

		private void UpdateGroupControls(int groupIndex)
		{
			// A group is flagged empty only if it is visible and has no series; a hidden empty
			// group shows no error.
			bool hasSeriesData = (this.chart.ChartGroups[groupIndex].ChartData.SeriesList.Count > 0);
			bool isEmpty = false;
			if (!hasSeriesData && this.chart.ChartGroups[groupIndex].Visible)
			{
				 isEmpty = true;
			}

			switch(groupIndex)
			{
				case 0:
				{
					this.SetErrorMessage(this.chartTypeCombo, isEmpty);
					break;
				}
				case 1:
				{
					// Index 0 of `chartStyleCombo` means no secondary group, so any error on it is
					// cleared. A group index other than 0 or 1 changes nothing.
					if (this.chartStyleCombo.SelectedIndex != 0)
					{
						this.SetErrorMessage(this.chartStyleCombo, isEmpty);
					}
					else
					{
						this.SetErrorMessage(this.chartStyleCombo, false);
					}
					break;
				}
			}
		}

		private void LoadFromChart()
		{
			// `isPreviewEnabled` is true while the controls are filled, so the type, stacked and
			// 3D handlers return without writing back into the chart.
			this.isPreviewEnabled = true;
            // The preview border is the reverse of the chart's: a chart with no border gets a
            // single-line preview border, and any chart border gives the preview none.
            if (this.chart.Style.Border.BorderStyle == BorderStyleEnum.None)
			{
				this.borderPreview.BorderStyle = BorderStyle.FixedSingle;
			}
			else
			{
				this.borderPreview.BorderStyle = BorderStyle.None;
			}

			this.chartTypeCombo.Text = this.chart.ChartGroups[0].ChartType.ToString();
			// The secondary combo shows "none" (index 0) when group 1 is hidden, or when it was
			// never chosen (`Tag` is null) and holds no series. Otherwise `Tag` is set to true to
			// mark the secondary group as chosen.
			if (!this.chart.ChartGroups[1].Visible || (this.chartStyleCombo.Tag == null && this.chart.ChartGroups[1].ChartData.SeriesList.Count == 0))
			{
				this.chartStyleCombo.Tag = null;
				this.chartStyleCombo.SelectedIndex = 0;
			}
			else
			{
				this.chartStyleCombo.Tag = true;
                this.chartStyleCombo.Text = this.chart.ChartGroups[1].ChartType.ToString();
			}
			this.SetErrorMessage(this.chartStyleCombo, false);
		    this.primaryStackedCheck.Checked = this.chart.ChartGroups[0].Stacked;
		    this.secondaryStackedCheck.Checked = this.chart.ChartGroups[1].Stacked;

            bool isPlotAreaView3D = this.chart.ChartArea.PlotArea.View3D.Is3D;
			// A 3D box is checked only when its group uses 3D and the plot area's view is itself
			// 3D.
			this.fillCheck.Checked = !this.chart.ChartGroups[0].Use3D ? false : isPlotAreaView3D;

			this.secondary3DCheck.Checked = !this.chart.ChartGroups[1].Use3D ? false : isPlotAreaView3D;

			// The flag is cleared before `UpdateEnabledStates`, so the enabled states reflect the
			// values just loaded.
			this.isPreviewEnabled = false;
			this.UpdateEnabledStates();
		}

		private void UpdateEnabledStates()
		{
            // Polar and Radar charts allow no secondary group, so its combo is disabled and reset
            // to "none".
            bool enable = this.chart.ChartGroups[0].ChartType != Chart2DTypeEnum.Polar && this.chart.ChartGroups[0].ChartType != Chart2DTypeEnum.Radar;
		    this.chartStyleCombo.Enabled = enable;
			if (!enable)
            {
			    this.chartStyleCombo.SelectedIndex = 0;
			}
			this.primaryStackedCheck.Enabled = ChartDesignerUtilities.HasAxes(this.chart.ChartGroups[0].ChartType);
			this.fillCheck.Enabled = ChartDesignerUtilities.IsBarOrAreaType(this.chart.ChartGroups[0].ChartType);

			// The secondary stacked and 3D boxes stay disabled while no secondary group is
			// selected.
			if (this.chartStyleCombo.SelectedIndex == 0)
			{
			    this.secondaryStackedCheck.Enabled = false;
			    this.secondary3DCheck.Enabled = false;
			}
			else
			{
			    this.secondaryStackedCheck.Enabled = ChartDesignerUtilities.HasAxes(this.chart.ChartGroups[1].ChartType);
				this.secondary3DCheck.Enabled = ChartDesignerUtilities.IsBarOrAreaType(this.chart.ChartGroups[1].ChartType);
			}
		}

		private void OnPrimaryTypeChanged(object sender, System.EventArgs e)
		{
			if (this.isPreviewEnabled)
				return;

			// The combo text must be the name of a `Chart2DTypeEnum` member for `Enum.Parse` to
			// succeed.
			this.chart.ChartGroups[0].ChartType = (Chart2DTypeEnum) Enum.Parse(typeof(Chart2DTypeEnum), this.chartTypeCombo.Text);
			this.UpdateEnabledStates();
			this.RenderChartPreview();
		}

		private void OnSecondaryTypeChanged(object sender, EventArgs e)
		{
			if (this.isPreviewEnabled)
				return;

			string type = this.chartStyleCombo.Text;
			// Choosing a type shows group 1 and the Y2 axis. Choosing "none" hides both, but
			// `IsGroup1Visible` stays true while group 1 still holds series.
			if (this.chartStyleCombo.SelectedIndex != 0)
			{
				this.chart.ChartGroups[1].Visible = true;
				this.chart.ChartArea.AxisY2.Visible = true;
				this.chart.ChartGroups[1].ChartType = (Chart2DTypeEnum) Enum.Parse(typeof(Chart2DTypeEnum), type);
				this.chartStyleCombo.Tag = true;
				this.IsGroup1Visible = true;

				this.secondaryStackedCheck.Enabled = ChartDesignerUtilities.HasAxes(this.chart.ChartGroups[1].ChartType);
				this.secondary3DCheck.Enabled = ChartDesignerUtilities.IsBarOrAreaType(this.chart.ChartGroups[1].ChartType);
			}
			else
			{
				this.chartStyleCombo.Tag = null;
				this.IsGroup1Visible = this.chart.ChartGroups[1].ChartData.SeriesList.Count > 0;
				this.chart.ChartArea.AxisY2.Visible = this.chart.ChartGroups[1].Visible = false;
				this.secondaryStackedCheck.Enabled = false;
				this.secondary3DCheck.Enabled = false;
			}
			this.UpdateEnabledStates();
			// Refreshes the "no series" error on the secondary combo for the new selection.
			this.UpdateGroupControls(1);
			this.RenderChartPreview();
		}

		private void OnStackedOrDepthChanged(object sender, System.EventArgs e)
		{
			if (this.isPreviewEnabled)
				return;

			// All four boxes are written back on every change, whichever one raised it;
			// `ChartPreset.SetUse3D` applies each group's 3D choice.
			this.chart.ChartGroups[0].Stacked = this.primaryStackedCheck.Checked;
			this.chart.ChartGroups[1].Stacked = this.secondaryStackedCheck.Checked;
			ChartPreset.SetUse3D(this.fillCheck.Checked, this.chart, 0);
			ChartPreset.SetUse3D(this.secondary3DCheck.Checked, this.chart, 1);
			this.RenderChartPreview();
		}

		private void SetErrorMessage(Control control, bool showError)
		{
			string error = "";
			// An empty string clears the `ErrorProvider` icon. The group number is substituted
			// into the localized message, so `chartTypeCombo` reports group 0 and
			// `chartStyleCombo` group 1.
			if (showError)
			{
				if (control == this.chartTypeCombo)
				{
					error = String.Format(C1.Util.Localization.LocalizationManager.GetString("Group{0} does not have any data series.\nUse Data page to add new series."), 0);
				}
				else if (control == this.chartStyleCombo)
				{
					error = String.Format(C1.Util.Localization.LocalizationManager.GetString("Group{0} does not have any data series.\nUse Data page to add new series."), 1);
				}
				else if (control == this.seriesInfoLabel)
				{
					error = C1.Util.Localization.LocalizationManager.GetString("This series does not have any data.\nUse data table page to add data.");
				}
				else if (control == this.axisTypeCombo)
				{
					error = C1.Util.Localization.LocalizationManager.GetString("Set data source to enable data binding.");
				}
			}
			this.errorProvider.SetError(control, error);
		}

		/// <summary>
		/// The PropertyPage mask to show.
		/// </summary>
		public PropertyPageFlags ActiveNode
		{
			// Read by `SelectActiveNode`; the value `All` leaves the tree selection unchanged.
			get
			{
				return this.activeNodeFlags;
			}
			set
			{
				this.activeNodeFlags = value;
			}
		}

		/// <summary>
		/// Set selected node
		/// </summary>
		private void SelectActiveNode()
		{
			// Top-level nodes are searched in order and the first match is selected. When nothing
			// matches, `SelectedNode` is set to null, which clears the selection.
			if (this.activeNodeFlags != PropertyPageFlags.All)
			{
				TreeNode node = null;
				foreach (TreeNode firstLevelNode in this.pageTree.Nodes)
				{
					node = this.FindNodeByFlags(this.activeNodeFlags, firstLevelNode);
					if (node != null)
						break;
				}
				this.pageTree.SelectedNode = node;
			}
		}

		/// <summary>
		/// Find node with associated tag. Recursive method.
		/// </summary>
		/// <param name="flags">Page flag</param>
		/// <param name="startNode">Initial node</param>
		private TreeNode FindNodeByFlags(PropertyPageFlags flags, TreeNode startNode)
		{
			// Each visited node's `Tag` must be a boxed `PropertyPageFlags`, because the unboxing
			// cast throws otherwise. Matching uses exact equality, not a bit test, so a node
			// tagged with several flags does not match just one of them. Nodes are checked parent
			// first, then children depth first.
			if ((PropertyPageFlags) startNode.Tag == flags)
			{
				return startNode;
			}
			else
			{
				TreeNode node;
				foreach (TreeNode childNode in startNode.Nodes)
				{
					node = this.FindNodeByFlags(flags, childNode);
					if (node != null)
					{
						return node;
					}
				}
				// Nothing is found, return null
				return null;
			}
		}
	}
}
