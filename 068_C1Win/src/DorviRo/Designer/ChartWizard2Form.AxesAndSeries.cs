/*
 * Keeps the wizard's controls and a chart's settings in step in both directions: axes, titles,
 * legend, styles, per-series line, symbol and fill, and the data source. Each Sync method takes an
 * onLoad flag: true copies chart values into controls, false writes control values back to the
 * chart, usually followed by RenderChartPreview. Control events call the write direction, while
 * the Axis and Style setters call the read direction when the selection changes. Boolean fields
 * (isUpdating, isNodeSelecting, isDirty, isValidating, isClosing, isLoadingData) are set around
 * each sync, so change events raised while controls are being filled return early. Series edits go
 * to the ChartDataSeries at tableToggle's selected index in Group, and RefreshSeriesList then
 * rebuilds the list, its legend images and the preview.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Data;
using System.Windows.Forms;

using C1.Util.Localization;

namespace C1.Win.DorviRo.Designer
{
	internal partial class ChartWizard2Form : Form
	{
		/// <summary>
		/// Moves okButton left by its own width plus two pads, then lines up cancel and refresh to
		/// its right, 12 px apart. For example, ok at x=400 and width 75 moves to 400-75-24=301,
		/// and cancel goes to 376+12=388. Apply starts disabled until OnChartChanged enables it.
		/// </summary>
		void LayoutButtons()
		{
			// Initial Wizard setup
			int xPad = 12;
			okButton.Location = new Point(okButton.Location.X - okButton.Size.Width - (2 * xPad), okButton.Location.Y);	
			cancelButton.Location = new Point(okButton.Right + xPad, cancelButton.Location.Y);
			refreshButton.Location = new Point(cancelButton.Right + xPad, refreshButton.Location.Y);
			refreshButton.Visible = true;
			refreshButton.Text = C1.Util.Localization.LocalizationManager.GetString("Apply");

			refreshButton.Enabled = false; 

			chart.ChartChanged += new EventHandler(OnChartChanged);
		}

		/// <summary>
		/// In compact layout refreshButton acts as the Next control (see OnNextClick and
		/// OnPrevClick), so a chart change enables it as Apply only outside that layout, and only
		/// while fireChanged is set.
		/// </summary>
		void OnChartChanged(object sender, EventArgs e)
		{
			if(fireChanged && compactLayout == false)
				refreshButton.Enabled = true;
		}

		/// <summary>
		/// Setting isFirstLoad makes the next SyncAxesHeaderLegend(true) choose the legend check's
		/// initial value once. browseButton is shown disabled because the first page has no
		/// previous page.
		/// </summary>
		void ShowFinishPage()
		{
			isFirstLoad = true;

			BuildStepTree();

			browseButton.Visible = true;
			browseButton.Enabled = false;
			refreshButton.Visible = true;
			pageTabs.Appearance = TabAppearance.Normal;
			pageTabs.HotTrack = false;
			Text = C1.Util.Localization.LocalizationManager.GetString("Chart Wizard");
			okButton.Text = C1.Util.Localization.LocalizationManager.GetString("Finish");
			headerPanel.Visible = true;
		}



		/// <summary>
		/// With onLoad true this reads axis titles, header, footer and legend into the controls;
		/// with false it writes them back and renders. Axis title controls are hidden when the
		/// first chart group is a Pie. A title's show check is on only if the title is visible and
		/// its text is non-empty. When the check is off and the text is empty, placeholder text is
		/// put in the box instead.
		/// </summary>
		private void SyncAxesHeaderLegend(bool onLoad)
		{
			if(onLoad)
			{
				bool showAxis = chart.ChartGroups[0].ChartType != Chart2DTypeEnum.Pie;
				xAxisTitleBox.Visible = showAxis;
				showXAxisTitleCheck.Visible = showAxis;
				yAxisTitleBox.Visible = showAxis;
				showYAxisTitleCheck.Visible = showAxis;

				xAxisTitleBox.Text = chart.ChartArea.AxisX.Text;
				showXAxisTitleCheck.Checked = chart.ChartArea.AxisX.Visible;
				yAxisTitleBox.Text = chart.ChartArea.AxisY.Text;
				showYAxisTitleCheck.Checked = chart.ChartArea.AxisY.Visible;

				titleBox.Text = chart.Header.Text;
				showTitleCheck.Checked = (chart.Header.Visible
											  && (chart.Header.Text.Length > 0));
				if(!showTitleCheck.Checked && chart.Header.Text.Length == 0)
				{
					titleBox.Text = "Header text";	// default initial value
				}

				subtitleBox.Text = chart.Footer.Text;
				showSubtitleCheck.Checked = (chart.Footer.Visible
											  && (chart.Footer.Text.Length > 0));
				if(!showSubtitleCheck.Checked && chart.Footer.Text.Length == 0)
				{
					subtitleBox.Text = "Footer text";	// default initial value
				}

				footnoteBox.Text = chart.Legend.Text;
				showFootnoteCheck.Checked = chart.Legend.Visible;

				if(isFirstLoad)
				{
					isFirstLoad = false;

					// Runs once per ShowFinishPage. The expression is true for any non-null
					// DataSource, an empty string included, and false for null.
					showLegendCheck.Checked = (chart.DataSource != null)
												|| (chart.DataSource as String == string.Empty);
				}
			}
			else
			{
				// Header and footer become visible only if checked and their text is non-empty, so
				// a checked box with blank text still hides the title.
				chart.ChartArea.AxisX.Text = xAxisTitleBox.Text;
				chart.ChartArea.AxisX.Visible = showXAxisTitleCheck.Checked;
				chart.ChartArea.AxisY.Text = yAxisTitleBox.Text;
				chart.ChartArea.AxisY.Visible = showYAxisTitleCheck.Checked;

				chart.Header.Text = titleBox.Text;
				chart.Header.Visible = showTitleCheck.Checked && titleBox.Text.Length > 0;
				chart.Footer.Text = subtitleBox.Text;
				chart.Footer.Visible = showSubtitleCheck.Checked && subtitleBox.Text.Length > 0;

				chart.Legend.Text = footnoteBox.Text;
				chart.Legend.Visible = showFootnoteCheck.Checked;

				// showLegendCheck decides whether the chart takes dataChart's DataSource or has it
				// cleared.
				if(showLegendCheck.Checked)
				{
					chart.DataSource = dataChart.DataSource;
				}
				else
				{
					chart.DataSource = null;
				}

				RenderChartPreview();
			}
		}
		/// <summary>
		/// In compact layout Next moves the tree selection to the next sibling and returns without
		/// committing. refreshButton stays enabled while a further node exists, and browseButton is
		/// enabled because a previous node now exists. In the full layout it commits and disables
		/// Apply until the chart changes again.
		/// </summary>
		private void OnNextClick(object sender, System.EventArgs e)
		{
			if(compactLayout)
			{
				if(pageTree.SelectedNode.NextNode != null)
				{
					// Cycle pages
					pageTree.SelectedNode = pageTree.SelectedNode.NextNode;

					refreshButton.Enabled = (pageTree.SelectedNode.NextNode != null);
					browseButton.Enabled = true;
				}
				
				return;
			}

			CommitChanges();

			// Leave button behaviour
			refreshButton.Enabled = false;
		}

        /// <summary>
        /// Mirror of OnNextClick for compact navigation: browseButton stays enabled while another
        /// previous node exists, and refreshButton (Next) is enabled again.
        /// </summary>
        private void OnPrevClick(object sender, System.EventArgs e)
        {
            if (pageTree.SelectedNode.PrevNode != null)
            {
                pageTree.SelectedNode = pageTree.SelectedNode.PrevNode;
                browseButton.Enabled = (pageTree.SelectedNode.PrevNode != null);
                refreshButton.Enabled = true;
            }
        }

		/// <summary>
		/// The isUpdating guard stops recursion, because assigning control values raises change
		/// events that call back into this method. Each combo is filled once with enum names, so
		/// SelectedItem can be matched and parsed by name. The five text and check pairs map
		/// fillColorPicker to Max, shadowColorPicker to Min, markerColorPicker to UnitMajor,
		/// lineColorPicker to UnitMinor and seriesColorPicker to Origin, each with its Auto flag.
		/// </summary>
		void SyncAxisSettings(bool onLoad)
		{
			if(isUpdating || selectedAxis == null)
				return;
			isUpdating = true;

			if(bindingCombo.Items.Count == 0)
				bindingCombo.Items.AddRange(Enum.GetNames(typeof(FormatEnum)));
			if(seriesCombo.Items.Count == 0)
				seriesCombo.Items.AddRange(Enum.GetNames(typeof(AnnotationMethodEnum)));

			if(onLoad)
			{
				fillColorPicker.Text = selectedAxis.Max.ToString();
				fillVisibleCheck.Checked = selectedAxis.AutoMax;

				shadowColorPicker.Text = selectedAxis.Min.ToString();
				shadowVisibleCheck.Checked = selectedAxis.AutoMin;

				markerColorPicker.Text = selectedAxis.UnitMajor.ToString();
				markerVisibleCheck.Checked = selectedAxis.AutoMajor;

				lineColorPicker.Text = selectedAxis.UnitMinor.ToString();
				lineVisibleCheck.Checked = selectedAxis.AutoMinor;

				seriesColorPicker.Text = selectedAxis.Origin.ToString();
				seriesVisibleCheck.Checked = selectedAxis.AutoOrigin;

				galleryCheck.Checked = selectedAxis.Visible;
				transparentCheck.Checked = selectedAxis.IsLogarithmic;
				gradientCheck.Checked = selectedAxis.Reversed;
				headerRowCheck.Checked = selectedAxis.OnTop;
				galleryEditor.set_Compass(selectedAxis.Compass);

				axisValueEditor.a(selectedAxis.ForeColor);
				bindingTextBox.Text = selectedAxis.Text;
				colorEditor.set_SelectedFont(selectedAxis.Font);

				bindingCombo.SelectedItem = selectedAxis.AnnoFormat.ToString();
				seriesCombo.SelectedItem = selectedAxis.AnnoMethod.ToString();
				dataTableNameBox.Text = selectedAxis.AnnoFormatString;
				rowCountUpDown.Value = selectedAxis.AnnotationRotation;
			}
			else
			{
				// Flags and booleans are written first, then the preview is rendered, and only
				// then are the five numeric values handled.
				selectedAxis.Compass = galleryEditor.get_Compass();

				selectedAxis.AutoMax =  fillVisibleCheck.Checked;
				selectedAxis.AutoMin = shadowVisibleCheck.Checked;
				selectedAxis.AutoMajor = markerVisibleCheck.Checked;
				selectedAxis.AutoMinor = lineVisibleCheck.Checked;
				selectedAxis.AutoOrigin = seriesVisibleCheck.Checked;
				selectedAxis.Visible = galleryCheck.Checked;
				selectedAxis.IsLogarithmic = transparentCheck.Checked;
				selectedAxis.Reversed = gradientCheck.Checked;
				selectedAxis.OnTop = headerRowCheck.Checked;

				// Rendering sits between writing the Auto flags and reading Max, Min, UnitMajor,
				// UnitMinor and Origin back, so the boxes show the values the axis holds after
				// that render.
				RenderChartPreview();

				// For each value, an Auto flag makes the text box show the axis value. Otherwise
				// the typed text is parsed with the current culture and stored. For example,
				// AutoMax off with text "100" sets Max to 100.
				if(selectedAxis.AutoMax)
					fillColorPicker.Text = selectedAxis.Max.ToString();
				else
				{
					selectedAxis.Max = double.Parse(fillColorPicker.Text);
				}

				if(selectedAxis.AutoMin)
					shadowColorPicker.Text = selectedAxis.Min.ToString();
				else
					selectedAxis.Min = double.Parse(shadowColorPicker.Text);

				if(selectedAxis.AutoMajor)
					markerColorPicker.Text = selectedAxis.UnitMajor.ToString();
				else
					selectedAxis.UnitMajor = double.Parse(markerColorPicker.Text);

				if(selectedAxis.AutoMinor)
					lineColorPicker.Text = selectedAxis.UnitMinor.ToString();
				else
					selectedAxis.UnitMinor = double.Parse(lineColorPicker.Text);

				if(selectedAxis.AutoOrigin)
					seriesColorPicker.Text = selectedAxis.Origin.ToString();
				else
					selectedAxis.Origin = double.Parse(seriesColorPicker.Text);

				selectedAxis.ForeColor = axisValueEditor.a();
				selectedAxis.Text = bindingTextBox.Text;
				// The combos hold enum names (filled above), so Enum.Parse turns the selected name
				// back into the value.
				selectedAxis.AnnoFormat = (FormatEnum)Enum.Parse(typeof(FormatEnum), bindingCombo.SelectedItem as string);
				selectedAxis.AnnoMethod = (AnnotationMethodEnum)Enum.Parse(typeof(AnnotationMethodEnum), seriesCombo.SelectedItem as string);
				selectedAxis.AnnoFormatString = dataTableNameBox.Text;
				selectedAxis.AnnotationRotation = (int)rowCountUpDown.Value;

				selectedAxis.Font = colorEditor.get_SelectedFont();
			}

			isUpdating = false;
		}

		/// <summary>
		/// Shared by the major and minor grid. autoSpacing is the axis unit the caller passes in.
		/// When AutoSpace is on, the spacing box shows that unit instead of Spacing. For example,
		/// AutoSpace with UnitMajor 20 shows "20".
		/// </summary>
		void SyncGridStyle(bool onLoad, ChartGridStyle gridStyle, CheckBox visibleCheck, CheckBox autoSpaceCheck, TextBox spacingBox, double autoSpacing, ListEditor lineEditor)
		{
			if(onLoad)
			{
				if(gridStyle.AutoSpace)
					spacingBox.Text = autoSpacing.ToString();
				else
					spacingBox.Text = gridStyle.Spacing.ToString();
				visibleCheck.Checked = gridStyle.Visible;
				autoSpaceCheck.Checked = gridStyle.AutoSpace;
				lineEditor.LineColor = gridStyle.Color;
				lineEditor.LineWidth = gridStyle.Thickness;
				lineEditor.LinePattern = gridStyle.Pattern;
				return;
			}

			gridStyle.Visible = visibleCheck.Checked;
			gridStyle.AutoSpace = autoSpaceCheck.Checked;
			// With AutoSpace on, the box is overwritten from autoSpacing and Spacing is not
			// written. Only a manual spacing is parsed from the text.
			if(gridStyle.AutoSpace)
				spacingBox.Text = autoSpacing.ToString();
			else
				gridStyle.Spacing = double.Parse(spacingBox.Text);
			gridStyle.Color = lineEditor.LineColor;
			gridStyle.Thickness = lineEditor.LineWidth;
			gridStyle.Pattern = lineEditor.LinePattern;
		}

		/// <summary>
		/// The major grid pairs with UnitMajor and the axisOptions box; the minor grid pairs with
		/// UnitMinor and axisSelector. Both controls are cast to TextBox, and the cast throws if
		/// either is a different control type. isNodeSelecting blocks reentry from events raised
		/// while the controls are filled.
		/// </summary>
		void SyncGridControls(bool onLoad)
		{
			if(isNodeSelecting || Axis == null)
				return;
			isNodeSelecting = true;

			SyncGridStyle(onLoad, Axis.GridMajor, logScaleCheck, autoScaleCheck, (TextBox)axisOptions, Axis.UnitMajor, axisListEditor);
			SyncGridStyle(onLoad, Axis.GridMinor, majorGridCheck, minorGridCheck, (TextBox)axisSelector, Axis.UnitMinor, gridListEditor);

			isNodeSelecting = false;
		}

		/// <summary>
		/// The setter reloads the axis controls only when a different axis object is assigned, so
		/// reassigning the same axis does not refresh them. Grid controls are not reloaded here.
		/// </summary>
		Axis Axis
		{
			get
			{
				return selectedAxis;
			}
			set
			{
				if(selectedAxis != value)
				{
					selectedAxis = value;
					SyncAxisSettings(true);
				}
			}
		}

		private void OnAxisSettingsChanged(object sender, System.EventArgs e)
		{
			SyncAxisSettings(false);
		}
		
		/// <summary>
		/// Runs on the Validating event of the numeric axis boxes and maps each box to its Auto
		/// check. Text that does not parse, or that breaks the range, turns the matching Auto check
		/// back on and resyncs, so the value reverts to automatic. The range rules are: Min below
		/// Axis.Max, Max above Axis.Min, and Origin within [Min, Max]. For example, Min 0, Max 100
		/// and Origin "150" fails and checks seriesVisibleCheck. e.Cancel is never set, so focus
		/// still moves on.
		/// </summary>
		private void ValidateAxisText(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox textBox = sender as TextBox; 
			if(textBox != null)
			{
				CheckBox cb = null;
				if(textBox == shadowColorPicker)
					cb = shadowVisibleCheck;
				else if(textBox == fillColorPicker)
					cb = fillVisibleCheck;
				else if(textBox == markerColorPicker)
					cb = markerVisibleCheck;
				else if(textBox == lineColorPicker)
					cb = lineVisibleCheck;
				else if(textBox == seriesColorPicker)
					cb = seriesVisibleCheck;
				else if(textBox == axisOptions)
					cb = autoScaleCheck;
				else if(textBox == axisSelector)
					cb = minorGridCheck;
				try
				{
					double min = double.Parse(textBox.Text);
					if(
						(textBox == shadowColorPicker && min >= Axis.Max)||
						(textBox == fillColorPicker && min <= Axis.Min)||
						(textBox == seriesColorPicker && min < Axis.Min)||
						(textBox == seriesColorPicker && min > Axis.Max))
						throw new Exception();
				}
				catch
				{
					if(cb != null)
					{
						cb.Checked = true;
						SyncAxisSettings(false);
					}
					return;
				}
				// A valid value the user actually edited clears the Auto check, so the next write
				// stores the typed number.
				if(textBox.Modified && cb != null)
					cb.Checked = false;
			}
		}

		private void OnAxisValueChanged(object sender, System.EventArgs e)
		{
			SyncAxisSettings(false);
		}

		private void OnGridValueChanged(object sender, System.EventArgs e)
		{
			SyncGridControls(false);
		}

		/// <summary>
		/// The chosen font is put straight on the axis and its name shown in colorEditor, and no
		/// preview is rendered here.
		/// </summary>
		private void OnFontButtonClick(object sender, System.EventArgs e)
		{
			if(selectedAxis != null)
			{
				FontDialog fd = new FontDialog();
				fd.Font = selectedAxis.Font;

				if(fd.ShowDialog() == DialogResult.OK)
				{
					selectedAxis.Font = fd.Font;
					colorEditor.Text = selectedAxis.Font.Name;
				}
			}
		}

		/// <summary>
		/// Compared by enum name because the combo holds names. The Values method shows the format
		/// combo, format string box and their labels and hides resetButton; any other method does
		/// the reverse.
		/// </summary>
		private void OnAnnotationMethodChanged(object sender, System.EventArgs e)
		{
			if(seriesCombo.SelectedItem.ToString() == AnnotationMethodEnum.Values.ToString())
			{
				resetButton.Visible = false;
				bindingCombo.Visible = true;
				dataTableNameBox.Visible = true;
				seriesValueLabel.Visible = true;
				seriesNameLabel.Visible = true;
			}
			else
			{
				resetButton.Visible = true;
				bindingCombo.Visible = false;
				dataTableNameBox.Visible = false;
				seriesValueLabel.Visible = false;
				seriesNameLabel.Visible = false;
			}
			SyncAxisSettings(false);
			RenderChartPreview();
		}


		/// <summary>
		/// Looks up the UITypeEditor registered for ValueLabels through TypeDescriptor, with one
		/// DropDownEditorContext serving as both the context and the service provider, then renders
		/// the preview after editing.
		/// </summary>
		private void OnEditValueLabels(object sender, System.EventArgs e)
		{
			if(Axis != null)
			{
				UITypeEditor v = (UITypeEditor)TypeDescriptor.GetEditor(this.Axis.ValueLabels, typeof(UITypeEditor));
				DropDownEditorContext context = new DropDownEditorContext(this);
				v.EditValue(context, context, this.Axis.ValueLabels);
				RenderChartPreview();
			}
		}

		/// <summary>
		/// isUpdating is still true after the call only if this event fired inside an outer sync,
		/// so rendering is skipped in that case.
		/// </summary>
		private void OnAxisEditEnd(object sender, System.EventArgs e)
		{
			SyncAxisSettings(false);
			if(!isUpdating)
				RenderChartPreview();
		}

		private void OnGridEditEnd(object sender, System.EventArgs e)
		{
			SyncGridControls(false);
			if(!isNodeSelecting)
				RenderChartPreview();
		}

		/// <summary>
		/// Unlike Axis, this setter reloads the controls on every assignment, even the same style.
		/// </summary>
		Style Style
		{
			get
			{
				return selectedStyle;
			}
			set
			{
				selectedStyle = value;
				SyncStyleControls(true);
			}
		}

		/// <summary>
		/// isDirty guards against reentry. The element that owns the style is found by reference
		/// comparison against the form, legend, chart area, header and footer styles.
		/// gridVisibleCheck doubles as Antialiasing for the form style and as Inverted for the
		/// chart area. dataSourceCombo holds legend orientation names. Title controls are shown
		/// only for the header, footer or legend.
		/// </summary>
		void SyncStyleControls(bool onLoad)
		{
			if(selectedStyle == null || isDirty)
				return;

			isDirty = true;

			// Ensure correct apply
			Title titleSettings = null;
			Legend legendSettings = null;
			bool isForm = Style == chart.Style;
			bool isLegend = Style == chart.Legend.Style;
			bool isChartArea = Style == chart.ChartArea.Style;

			gridVisibleCheck.Visible = (isForm || isChartArea);

			// Legend
			dataSourceLabel.Visible = isLegend;
			dataSourceCombo.Visible = isLegend;

			if(Style == chart.Header.Style)
			{
				titleSettings = chart.Header;
			}
			else if(Style == chart.Footer.Style)
			{
				titleSettings = chart.Footer;
			}
			else if(isLegend)
			{
				legendSettings = chart.Legend;
				
				// Orientation names are added once, so selection can match by name.
				if(dataSourceCombo.Items.Count == 0)
					dataSourceCombo.Items.AddRange(Enum.GetNames(typeof(LegendOrientationEnum)));
			}
			else if(isForm)
			{
				gridVisibleCheck.Checked = chart.UseAntiAlias;
				gridVisibleCheck.Text = C1.Util.Localization.LocalizationManager.GetString("Antialiasing");	
			}
			else if(isChartArea)
			{
				gridVisibleCheck.Text = C1.Util.Localization.LocalizationManager.GetString("Inverted");
				gridVisibleCheck.Checked = chart.ChartArea.Inverted;
			}

			// Assign properties to controls
			bool titleOrLegend = titleSettings != null || legendSettings != null;
			titleVisibleCheck.Visible = titleOrLegend;
			titleTextBox.Visible = titleOrLegend;
			titleEditor.Visible = titleOrLegend;
			titleLabel.Visible = titleOrLegend;
			if(onLoad)
			{
				// Update UI standard
				bindingValueEditor.a(selectedStyle.ForeColor);
				headerListEditor.CopyFromStyle(selectedStyle);
				legendEditor.ReadFromStyle(selectedStyle);
				legendOptionEditor.set_SelectedFont(selectedStyle.Font);
				
				// Update legend specific
				if(titleSettings != null)
				{
					titleVisibleCheck.Checked = titleSettings.Visible;
					titleTextBox.Text = titleSettings.Text;
					titleEditor.set_Compass(titleSettings.Compass);
				}
				else if(legendSettings != null)
				{
					titleVisibleCheck.Checked = legendSettings.Visible;
					titleTextBox.Text = legendSettings.Text;
					titleEditor.set_Compass(legendSettings.Compass);
					dataSourceCombo.SelectedItem = legendSettings.Orientation.ToString();
				}
			}
			else
			{
				// Update UI standard
				if(selectedStyle.ForeColor != bindingValueEditor.a())
					selectedStyle.ForeColor = bindingValueEditor.a();
				headerListEditor.CopyToStyle(selectedStyle);
				legendEditor.WriteToStyle(selectedStyle);
				if(selectedStyle.Font != legendOptionEditor.get_SelectedFont())
					selectedStyle.Font = legendOptionEditor.get_SelectedFont();

				// Update legend specific
				if(titleSettings != null)
				{
					titleSettings.Visible = titleVisibleCheck.Checked;
					titleSettings.Text = titleTextBox.Text;
					titleSettings.Compass = titleEditor.get_Compass();
				}
				else if(legendSettings != null)
				{
					legendSettings.Visible = titleVisibleCheck.Checked;
					legendSettings.Text = titleTextBox.Text;
					legendSettings.Compass = titleEditor.get_Compass();
					// The orientation is parsed only when an item is selected, because Enum.Parse
					// throws on a null string.
					if(dataSourceCombo.SelectedItem != null)
					{
						legendSettings.Orientation = (LegendOrientationEnum)Enum.Parse(typeof(LegendOrientationEnum), dataSourceCombo.SelectedItem as string);
					}
				}
			}
			isDirty = false;
		}

		/// <summary>
		/// Renders only when isDirty was not already set by an outer sync, following the same
		/// pattern as OnAxisEditEnd.
		/// </summary>
		private void OnStyleEditEnd(object sender, System.EventArgs e)
		{
			SyncStyleControls(false);

			if(!isDirty)
				RenderChartPreview();
		}

		/// <summary>
		/// Antialiasing is stored without re-rendering; Inverted is stored and the preview
		/// re-rendered.
		/// </summary>
		private void OnAntiAliasChanged(object sender, System.EventArgs e)
		{
			if(Style == chart.Style)
				chart.UseAntiAlias = gridVisibleCheck.Checked;
			else if(Style == chart.ChartArea.Style)
			{
				chart.ChartArea.Inverted = gridVisibleCheck.Checked;
				RenderChartPreview();
			}
		}
		/// <summary>
		/// Selecting the second appearance tab writes the axis title, header, footer and legend
		/// controls back to the chart.
		/// </summary>
		private void OnTabSelected(object sender, System.EventArgs e)
		{
			if(pageTabs.SelectedTab == appearanceTab2)
			{
				SyncAxesHeaderLegend(false);
			}
		}

		/// <summary>
		/// The getter falls back to the first chart group when none is chosen. The setter passes
		/// the raw value, possibly null, to bindingEditor.
		/// </summary>
		ChartGroup Group
		{
			get
			{
				if(chartGroup == null)
					return chart.ChartGroups[0];
				else
					return chartGroup;
			}
			set
			{
				chartGroup = value;
				bindingEditor.Group = chartGroup;
			}
		}

		/// <summary>
		/// Group 1 counts as shown when appearanceNode is in the tree. Showing it inserts
		/// appearanceNode at index 2 and axisY2Node at index 5, each only if its page flag is set
		/// and the node is not already present. The Data node gets the " [Group0]" suffix while the
		/// group 1 pages are present.
		/// </summary>
		private bool IsGroup1Visible
		{
			get
			{
				return pageTree.Nodes.Contains(appearanceNode);
			}
			set
			{
				if(value)
				{
					if(!IsGroup1Visible)
					{
						if(HasPageFlag(PropertyPageFlags.Group1Data) && !pageTree.Nodes.Contains(appearanceNode))
						{
							pageTree.Nodes.Insert(2, appearanceNode);
							appearanceNode.Expand();
						}
						if(HasPageFlag(PropertyPageFlags.AxisY2) && !pageTree.Nodes.Contains(axisY2Node))
						{
							pageTree.Nodes.Insert(5, axisY2Node);
							axisY2Node.Expand();
						}
					}
					axisNode.Text = C1.Util.Localization.LocalizationManager.GetString("Data") + " [Group0]";
				}
				else
				{
                    if (pageTree.Nodes.Contains(appearanceNode))
					{
						pageTree.Nodes.Remove(appearanceNode);
					}
                    if (pageTree.Nodes.Contains(axisY2Node))
					{
						pageTree.Nodes.Remove(axisY2Node);
					}
					axisNode.Text = C1.Util.Localization.LocalizationManager.GetString("Data");
				}
				EnsureSelectedNodeVisible();
			}
		}
		/// <summary>
		/// isValidating is set while the list is rebuilt so the UpdateSeriesPreview calls made
		/// along the way are skipped. The binding editor is visible only for a non-null DataSource
		/// that is not an empty string.
		/// </summary>
		void RefreshSeriesList()
		{
			isValidating = true; 

			bindingEditor.Visible = (chart.DataSource != null 
				&& (chart.DataSource as String != string.Empty));
			if(bindingEditor.Chart == null)
				bindingEditor.Chart = chart;
			bindingEditor.Group = Group;

			showLabelsCheck.Checked = Group.Stacked;

			int oldIndex = tableToggle.SelectedIndex;
			tableToggle.BeginUpdate();
			imageList.Images.Clear();
			tableToggle.Items.Clear();

			// One legend bitmap is added per series in list order, so image i belongs to series i.
			for(int j1 = 0; j1 < Group.ChartData.SeriesList.Count; ++j1)
			{
				ChartDataSeries ser = Group.ChartData[j1];

				tableToggle.Items.Add(ser);

				Bitmap bitmap = ChartDesignerUtilities.CreateLegendBitmap(imageList.ImageSize, ser, Group, chart.ChartArea.PlotArea.ForeColor, chart.ChartArea.PlotArea.BackColor);
				imageList.Images.Add(bitmap);
			}
			// The old selection is clamped to the new item count. For example, index 3 with three
			// items left becomes 2. An empty list turns a previous index of 0 or more into -1,
			// which clears the selection.
			if(oldIndex < 0)
				oldIndex = 0;
			else if(oldIndex >= tableToggle.Items.Count)
				oldIndex = tableToggle.Items.Count - 1;
			if(Group.ChartData.SeriesList.Count > 0)
			{
				// Filled chart types hide the symbol editor and spline check. HiLo, Candle and
				// HiLoOpenClose show the line editor; other filled types show the fill editor in
				// its place.
				if(ChartDesignerUtilities.IsFilledChartGroup(Group))
				{
					plotAreaEditor.Visible = false;
					showPreviewCheck.Visible = false;

					if(Group.ChartType == Chart2DTypeEnum.HiLo
						|| Group.ChartType == Chart2DTypeEnum.Candle
						|| Group.ChartType == Chart2DTypeEnum.HiLoOpenClose)
					{
						plotAreaListEditor.Visible = true;
						gridEditor.Visible = false;
					}
					else
					{
						plotAreaListEditor.Visible = false;
						gridEditor.Visible = true;
						gridEditor.Location = plotAreaListEditor.Location;
					}
				}
				else
				{
					plotAreaEditor.Visible = true;
					showPreviewCheck.Visible = true;

					plotAreaListEditor.Visible = true;
					gridEditor.Visible = false;
				}

				plotAreaTextBox.Visible = true;
				seriesInfoLabel.Visible = true;
				dataPrevButton.Enabled = true;
			}
			else
			{
				plotAreaEditor.Visible = false;
				showPreviewCheck.Visible = false;

				plotAreaListEditor.Visible = false;
				gridEditor.Visible = false;

				plotAreaTextBox.Visible = false;
				seriesInfoLabel.Visible = false;
				dataPrevButton.Enabled = false;

				// An empty second group syncs the group 1 pages in the tree with the group's
				// Visible flag.
				if(Group.Equals(chart.ChartGroups[1]))
				{
					IsGroup1Visible = Group.Visible;
				}
			}
			tableToggle.EndUpdate();
			if(oldIndex < tableToggle.Items.Count)
				tableToggle.SelectedIndex = oldIndex;

			RenderChartPreview();
			isValidating = false;

			UpdateSeriesPreview();
		}

		/// <summary>
		/// Passes the group's drawing order and the selected series index to the designer UI, but
		/// only outside a rebuild and when a designer UI object exists.
		/// </summary>
		private void UpdateSeriesPreview()
		{
			if(tableToggle.SelectedIndex >= 0 
				&& !isValidating
				&& designerInstance != null && designerInstance.DesignerUIObject != null)
			{
				designerInstance.UpdateDesignerUI(Group.DrawingOrder, tableToggle.SelectedIndex);
			}
		}

		/// <summary>
		/// Loads the selected series into the editors. A Gradient fill clears hatch handling, a
		/// Hatch fill clears the gradient, and any other fill type clears both.
		/// </summary>
		private void OnSeriesSelected(object sender, System.EventArgs e)
		{
			if(tableToggle.SelectedIndex >= 0)
			{
				dataPrevButton.Enabled = true;
				ChartDataSeries cds = Group.ChartData[tableToggle.SelectedIndex];
				plotAreaListEditor.LineColor = cds.LineStyle.Color;
				gridEditor.SetFillStyle(cds.FillStyle);
				gridEditor.SetColor1(cds.FillStyle.Color1);
				gridEditor.SetColor2(cds.FillStyle.Color2);
				switch(cds.FillStyle.FillType)
				{
					case FillTypeEnum.Gradient:
						gridEditor.SetGradientStyle(cds.FillStyle.GradientStyle);
						break;
					case FillTypeEnum.Hatch:
						gridEditor.SetGradientStyle(GradientStyleEnum.None);
						gridEditor.SetHatchStyle(cds.FillStyle.HatchStyle);
						break;
					default:
						gridEditor.SetGradientStyle(GradientStyleEnum.None);
						gridEditor.SetHatchStyle(HatchStyleEnum.None);
						break;
				}
				gridEditor.Invalidate();
				plotAreaListEditor.LinePattern = cds.LineStyle.Pattern;
				plotAreaListEditor.LineWidth = cds.LineStyle.Thickness;
				plotAreaEditor.SymbolColor = cds.SymbolStyle.Color;
				plotAreaEditor.SymbolSize = cds.SymbolStyle.Size;
				plotAreaEditor.Shape = cds.SymbolStyle.Shape;
				plotAreaEditor.OutlineColor = cds.SymbolStyle.OutlineColor;
				plotAreaEditor.OutlineWidth = cds.SymbolStyle.OutlineWidth;
				plotAreaTextBox.Text = cds.Label;

				// The spline check mirrors FitType Spline. The error marker shows when the series
				// has no points.
				showPreviewCheck.Checked = (cds.FitType == FitTypeEnum.Spline);
				SetErrorMessage(seriesInfoLabel, cds.PointData.Length == 0);

				bindingEditor.DataSeries = cds;
			}

			UpdateSeriesPreview();
		}

		/// <summary>
		/// Writes the line style, then rebuilds the list so the legend bitmap and preview reflect
		/// the change.
		/// </summary>
		private void OnLineStyleChanged(object sender, System.EventArgs e)
		{
			if(tableToggle.SelectedIndex >= 0)
			{
				ChartDataSeries cds = Group.ChartData[tableToggle.SelectedIndex];
				cds.LineStyle.Color = plotAreaListEditor.LineColor;
				cds.LineStyle.Pattern = plotAreaListEditor.LinePattern;
				cds.LineStyle.Thickness = plotAreaListEditor.LineWidth;
				RefreshSeriesList();
			}
		}

		private void OnSymbolStyleChanged(object sender, System.EventArgs e)
		{
			if(tableToggle.SelectedIndex >= 0)
			{
				ChartDataSeries cds = Group.ChartData[tableToggle.SelectedIndex];
				cds.SymbolStyle.Color = plotAreaEditor.SymbolColor;
				cds.SymbolStyle.Size = plotAreaEditor.SymbolSize;
				cds.SymbolStyle.Shape = plotAreaEditor.Shape;
				cds.SymbolStyle.OutlineColor = plotAreaEditor.OutlineColor;
				cds.SymbolStyle.OutlineWidth = plotAreaEditor.OutlineWidth;
				RefreshSeriesList();
			}
		}

		/// <summary>
		/// The new series copies the last series' line pattern. It also drops its symbol when the
		/// last series had no symbol but did draw a line. It is then selected after the rebuild.
		/// </summary>
		private void OnAddSeries(object sender, System.EventArgs e)
		{
			ChartDataSeries cdsLast = null;
			int count = Group.ChartData.SeriesList.Count; 
			if(count > 0)
				cdsLast = Group.ChartData.SeriesList[count - 1];
			ChartDataSeries cds = Group.ChartData.SeriesList.AddNewSeries();

			if(cdsLast != null)
			{
				// By default a symbol will show on all series but this removes the symbol
				// if a line is specified instead
				if(cdsLast.SymbolStyle.Shape == SymbolShapeEnum.None
					&& cdsLast.LineStyle.Pattern != LinePatternEnum.None)
				{
					cds.SymbolStyle.Shape = SymbolShapeEnum.None;
				}
				cds.LineStyle.Pattern = cdsLast.LineStyle.Pattern;
			}

			RefreshSeriesList();
			tableToggle.SelectedItem = cds;
		}
		/// <summary>
		/// RefreshSeriesList clamps the selection after removal.
		/// </summary>
		private void OnRemoveSeries(object sender, System.EventArgs e)
		{
			if(tableToggle.SelectedIndex >= 0)
			{
				ChartDataSeries cds = Group.ChartData[tableToggle.SelectedIndex];
				Group.ChartData.SeriesList.Remove(cds);
				RefreshSeriesList();
			}
		}
		private void OnSeriesLabelChanged(object sender, System.EventArgs e)
		{
			if(tableToggle.SelectedIndex >= 0)
			{
				ChartDataSeries cds = Group.ChartData[tableToggle.SelectedIndex];
				cds.Label = plotAreaTextBox.Text;
			}
		}
		/// <summary>
		/// The check toggles only between Line and Spline. A series with any other fit type is left
		/// unchanged either way.
		/// </summary>
		private void OnFitTypeChanged(object sender, System.EventArgs e)
		{
			if(tableToggle.SelectedIndex >= 0)
			{
				ChartDataSeries cds = Group.ChartData[tableToggle.SelectedIndex];
				if(showPreviewCheck.Checked)
				{
					if(cds.FitType == FitTypeEnum.Line)
						cds.FitType = FitTypeEnum.Spline;
				}
				else
				{
					if(cds.FitType == FitTypeEnum.Spline)
						cds.FitType = FitTypeEnum.Line;
				}
				RenderChartPreview();
			}
		}

		/// <summary>
		/// A gradient takes precedence over a hatch, and with neither chosen the fill becomes a
		/// solid color.
		/// </summary>
		private void OnFillStyleChanged(object sender, System.EventArgs e)
		{
			if(tableToggle.SelectedIndex >= 0)
			{
				ChartDataSeries cds = Group.ChartData[tableToggle.SelectedIndex];
				cds.FillStyle.Color1 = gridEditor.GetColor1();
				cds.FillStyle.Color2 = gridEditor.GetColor2();
				if(gridEditor.GetGradientStyle() != GradientStyleEnum.None)
				{
					cds.FillStyle.FillType = FillTypeEnum.Gradient;
					cds.FillStyle.GradientStyle = gridEditor.GetGradientStyle();
				}
				else if(gridEditor.GetHatchStyle() != HatchStyleEnum.None)
				{
					cds.FillStyle.FillType = FillTypeEnum.Hatch;
					cds.FillStyle.HatchStyle = gridEditor.GetHatchStyle();
				}
				else
				{
					cds.FillStyle.FillType = FillTypeEnum.SolidColor;
				}
				RefreshSeriesList();
			}
		}

		private void OnStackedChanged(object sender, System.EventArgs e)
		{
			Group.Stacked = showLabelsCheck.Checked;
			RenderChartPreview();
		}

		/// <summary>
		/// In compact layout, leaving a grid row that has at least one non-DBNull cell commits the
		/// data and renders. isLoadingData blocks reentry from grid events raised during the
		/// commit.
		/// </summary>
		private void OnDataGridRowChanged(object sender, System.EventArgs e)
		{
			if(compactLayout && !isLoadingData)
			{
				int currRow = dataEditor.DataGrid.CurrentRowIndex;
				if(currRow >= 0)
				{
					// Check for empty row
					bool rowIsEmpty = true;
					for(int j1 = 0; j1 < dataEditor.DataTable.Columns.Count; ++j1)
					{
						object obj = dataEditor.DataGrid[currRow, j1];
						if(!(obj is DBNull))
						{
							rowIsEmpty = false;
							break;
						}
					}
					if(rowIsEmpty) return;

					isLoadingData = true;

					dataEditor.CommitChanges();
					RenderChartPreview();

					isLoadingData = false;
				}
			}
		}


		/// <summary>
		/// isClosing blocks reentry, since setting SelectedIndex raises OnDataSourceChanged, which
		/// calls back here. For a web chart the combo is set only when nothing is selected.
		/// Otherwise it tracks chart.DataSource, and Array.IndexOf returns -1 when the source is
		/// not listed, which clears the selection.
		/// </summary>
		void RefreshDataSourceSelection()
		{
			if(isClosing)
				return;
			isClosing = true;

			if(dataChart.m_webChart != null)
			{
				if(axisTypeCombo.SelectedIndex == -1)
				{
					axisTypeCombo.SelectedIndex = Array.IndexOf(dataSourceItems, WebDataSource);
				}
			}
			else 
			{
				axisTypeCombo.SelectedIndex = Array.IndexOf(dataSourceItems, chart.DataSource);
			}
			SetErrorMessage(axisTypeCombo, chart.DataSource == null);

			isClosing = false;
		}

		/// <summary>
		/// Looks the name up first in the IContainer service from the site, then in site.Container.
		/// It returns a match only if it is IEnumerable or IListSource, and null otherwise or when
		/// the component has no site.
		/// </summary>
		static object FindComponentByName(IComponent component,string componentName)
		{
			object retVal = null;

			// Return null if the component does not have a site.
			if(component.Site == null)
				return retVal;

			// Get the ISite of the component.
			ISite site = component.Site;
			IContainer container;

			// Get the IContainer of the component.
			container = (IContainer) site.GetService(typeof(IContainer));

			// Return null if the container does not exist.
			if(container == null)
				return retVal;

			IComponent comp = container.Components[componentName];

			if(comp is IEnumerable || comp is IListSource)
				return comp;

			container = site.Container;

			// Return null if the container does not exist.
			if(container == null)
				return retVal;

			comp = container.Components[componentName];

			if(comp is IEnumerable || comp is IListSource)
				return comp;

			return retVal;
		}
		private void OnDataSourceChanged(object sender, System.EventArgs e)
		{
			if(axisTypeCombo.SelectedIndex < 0)
				return;
			// For a web chart the combo item is a component name resolved through the designer
			// container; otherwise the item itself becomes the data source.
			object o = dataSourceItems[axisTypeCombo.SelectedIndex];

			if(dataChart.m_webChart != null)
			{
				if(o != null)
				{
					chart.DataSource = FindComponentByName((IComponent)dataChart.m_webChart, o.ToString());
				}
				else
				{
					chart.DataSource = null;
				}
			}
			else
			{
				chart.DataSource = o;
			}
					
			bindingEditor.Chart = chart;
			if(compactLayout)
			{
				RefreshSeriesList();
			}
			RefreshDataSourceSelection();
		}

		private void OnPlaceholderClick(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// When checked, each series takes its Y DataField as its label, skipping empty fields.
		/// Unchecking leaves labels as they are.
		/// </summary>
		private void OnUseSeriesLabelsChanged(object sender, System.EventArgs e)
		{
			if(hiddenCheckA.Checked)
			{
				ChartDataSeriesCollection cdsc = Group.ChartData.SeriesList;
				foreach(ChartDataSeries cds in cdsc)
				{
					if(cds.Y.DataField.Length > 0)
						cds.Label = cds.Y.DataField;
				}
			}
		}

	}
}
