/*
 * Lets a property grid edit chart data in a modal grid dialog, handling either a single
 * ChartDataArray or a whole ChartDataSeries. EditValue chooses the path by the value's runtime
 * type. For these two types, the setup methods turn chart data into editorColumn arrays for the
 * Chart2dDataEditor form, and the matching modify methods write the columns back only after the
 * dialog returns OK. Any other value is handled through its non-public CreateEditorForm and
 * EditorModify methods, found by reflection. Each setup and modify pair must use the same column
 * order, because modify reads the columns by position.
 */
namespace C1.Win.DorviRo.DataEditor
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Windows.Forms.Design;
	using System.Reflection;
    using C1.Util.Localization;

	public class Chart2dDataTypeEditor : UITypeEditor
	{
		/// <summary>
		/// Set again on every EditValue call that has a context, an instance and a provider, so its
		/// value is only meaningful during that call.
		/// </summary>
		IWindowsFormsEditorService edSvc;

		public Chart2dDataTypeEditor()
		{
		}

		/// <summary>
		/// The dialog is offered only when the grid has an instance to edit; otherwise the base
		/// UITypeEditor style applies, which is None.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}

	 		return base.GetEditStyle(context);
		}

		/// <summary>
		/// Builds a column whose values are converted to the requested type through
		/// CopyDataOut(type). The column is given the array's hole value and IsHole check so the
		/// grid can recognise hole entries.
		/// </summary>
		static private editorColumn newEditorColumnFromType(string name, Type type, ChartDataArray cda)
		{
			editorColumn.holeChecker hc = null;
			hc = new editorColumn.holeChecker(cda.IsHole);

			editorColumn column = new editorColumn(name, type, cda.Hole, hc);
			object toTransfer = cda.CopyDataOut(type);
			// A null copy becomes a zero-length array of the target type, so the column never
			// holds a null array.
			if (toTransfer == null)
				toTransfer = Array.CreateInstance(type,0);
			column.DataArray = (Array)toTransfer;
			return column;
		}

		/// <summary>
		/// Like newEditorColumnFromType, but keeps the array's own element type; when the array is
		/// empty, cda.DataType sets the type of the zero-length array.
		/// </summary>
		static private editorColumn newEditorColumnFromArray(string name, ChartDataArray cda)
		{
			editorColumn.holeChecker hc = null;
			hc = new editorColumn.holeChecker(cda.IsHole);

			object toTransfer = cda.CopyDataOut();
			if (toTransfer == null)
				toTransfer = Array.CreateInstance(cda.DataType, 0);

			return new editorColumn(name, toTransfer, cda.Hole, hc);
		}

		internal static void setupFromChartDataArray(object value, Chart2dDataEditor frm)
		{
			ChartDataArray cda = (ChartDataArray)value;
			string name = cda.IndexName;
			frm.Text = name + C1Localizer.GetString(" data for series: ") 
				+ cda.m_parent.Label;

			// The combined point array is shown as the parent series' separate X and Y arrays,
			// read as floats, not as the array being edited.
			if (cda.m_arrayIndex.Equals(ChartPointData._arrayIndexEnum.PointData))
			{
				// if we are editing the combined PointData array the user must see
				// separate X and Y float columns rather than point structures

				editorColumn[] cc = new editorColumn[2] { newEditorColumnFromType("X", typeof(float), cda.m_parent.X), 
														 newEditorColumnFromType("Y", typeof(float), cda.m_parent.Y)};
				frm.editorColumnData = cc;
				return;
			}

			frm.editorColumnData = newEditorColumnFromArray(name, cda);
			return;
		}

		/// <summary>
		/// Reverses setupFromChartDataArray: for point data, column 0 goes back into the parent's X
		/// and column 1 into its Y; otherwise column 0 replaces the edited array's own data.
		/// </summary>
		internal static void modifyChartDataArray(object value, Chart2dDataEditor frm)
		{
			editorColumn[] cc = (editorColumn[])frm.editorColumnData;
			ChartDataArray cda = (ChartDataArray)value;

			if (cda.m_arrayIndex.Equals(ChartPointData._arrayIndexEnum.PointData))
			{
				cda.m_parent.X.CopyDataIn(cc[0].DataArray);
				cda.m_parent.Y.CopyDataIn(cc[1].DataArray);
				return;
			}
			cda.CopyDataIn(cc[0].DataArray);
			return;

		}

		internal static void setupFromChartDataSeries(object value, Chart2dDataEditor frm)
		{
			ChartDataSeries cds = (ChartDataSeries)value;
			Chart2DTypeEnum chartType = cds._group.ChartType;
			editorColumn[] cc = null;
			frm.Text = chartType.ToString() + C1Localizer.GetString(" data for series: ") + cds.Label;
			// Chart types not listed here leave cc null. Labels use localized suffixes, but the
			// leading X/Y/Y1 prefix tells which series array each column came from.
			switch (chartType)
			{
				case Chart2DTypeEnum.Area:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Step:
				case Chart2DTypeEnum.Histogram:
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.XYPlot:
					cc = new editorColumn[2] {newEditorColumnFromArray("X", cds.X), 
												  newEditorColumnFromArray("Y", cds.Y)};
					break;

				case Chart2DTypeEnum.Radar:
					cc = new editorColumn[2] {newEditorColumnFromArray("X(" + C1Localizer.GetString("Item") + ")", cds.X), 
												  newEditorColumnFromArray("Y(" + C1Localizer.GetString("Radius") + ")", cds.Y)};
					break;

				case Chart2DTypeEnum.Polar:
					cc = new editorColumn[2] {newEditorColumnFromArray("X(" + C1Localizer.GetString("Angle") + ")", cds.X), 
												  newEditorColumnFromArray("Y(" + C1Localizer.GetString("Radius") + ")", cds.Y)};
					break;

				case Chart2DTypeEnum.Bubble:
					cc = new editorColumn[3] {newEditorColumnFromArray("X", cds.X), 
												  newEditorColumnFromArray("Y", cds.Y), 
												  newEditorColumnFromArray("Y1", cds.Y1)};
					break;

				case Chart2DTypeEnum.HiLo:
					cc = new editorColumn[3] {newEditorColumnFromArray("X", cds.X), 
												  newEditorColumnFromArray("Y(" + C1Localizer.GetString("High") + ")", cds.Y), 
												  newEditorColumnFromArray("Y1(" + C1Localizer.GetString("Low") + ")", cds.Y1)};
					break;

				// Gantt has no X column, so column 0 is Y, and modifyChartDataSeries has to
				// special-case it.
				case Chart2DTypeEnum.Gantt:
					cc = new editorColumn[2] {newEditorColumnFromArray("Y(" + C1Localizer.GetString("Start") + ")", cds.Y), 
												  newEditorColumnFromArray("Y1(" + C1Localizer.GetString("Finish") + ")", cds.Y1)};
					break;

				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Candle:
					cc = new editorColumn[5] {newEditorColumnFromArray("X", cds.X), 
												  newEditorColumnFromArray("Y(" + C1Localizer.GetString("High") + ")", cds.Y), 
												  newEditorColumnFromArray("Y1(" + C1Localizer.GetString("Low") + ")", cds.Y1), 
												  newEditorColumnFromArray("Y2(" + C1Localizer.GetString("Open") + ")", cds.Y2), 
												  newEditorColumnFromArray("Y3(" + C1Localizer.GetString("Close") + ")", cds.Y3)};
					break;
			}

			frm.editorColumnData = cc;

			return;
		}

		/// <summary>
		/// Writes the columns back in the order setupFromChartDataSeries built them.
		/// </summary>
		internal static void modifyChartDataSeries(object value, Chart2dDataEditor frm)
		{
			editorColumn[] cc = (editorColumn[])frm.editorColumnData;
			ChartDataSeries cds = (ChartDataSeries)value;

			// copy what's there
			if (cds._group.ChartType == Chart2DTypeEnum.Gantt)
			{
				cds.Y.CopyDataIn(cc[0].DataArray);
				cds.Y1.CopyDataIn(cc[1].DataArray);
				return;
			}
			cds.X.CopyDataIn(cc[0].DataArray);
			cds.Y.CopyDataIn(cc[1].DataArray);
			// The column count decides which extra Y arrays are written: Bubble and HiLo have 3
			// columns, so only Y1 is written; HiLoOpenClose and Candle have 5, so Y1, Y2 and Y3
			// are all written.
			int ua = cc.Length;
	
			if (ua >= 3)
				cds.Y1.CopyDataIn(cc[2].DataArray);

			if (ua >= 4)
				cds.Y2.CopyDataIn(cc[3].DataArray);

			if (ua >= 5)
				cds.Y3.CopyDataIn(cc[4].DataArray);

			return;

		}

		/// <summary>
		/// Edits are copied into the existing object, so the same reference is always returned; a
		/// null provider, context or value skips editing entirely.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 	
		{
			if (context != null && context.Instance != null && provider != null)
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if (edSvc != null && value != null)
				{
					if (value is ChartDataArray ||
						value is ChartDataSeries)
					{
						C1.Win.DorviRo.DataEditor.Chart2dDataEditor frm = new C1.Win.DorviRo.DataEditor.Chart2dDataEditor();

						if (value is ChartDataArray)
						{
							// put in the user interface, make changes and modify
							// then call RefreshGridEntry
							setupFromChartDataArray(value, frm);
						}
						else
							if (value is ChartDataSeries)
						{
							// put in the user interface, make changes and modify
							// then call RefreshGridEntry
							setupFromChartDataSeries(value, frm);
						}

						// On Cancel nothing is copied back and the designer is not notified, so
						// the chart data stays as it was.
						if (edSvc.ShowDialog(frm) == DialogResult.OK)
						{
							// modify the structures; return to the context for viewing
							if (value is ChartDataArray)
							{
								modifyChartDataArray(value, frm);
								// Sets the chart's wizard changed flag, reached through the parent
								// series and its group, when both the chart and the wizard exist.
								DorviRo c1 = ((ChartDataArray)value).m_parent._group._chart;
								if (c1 != null && c1.m_wiz != null) 
									c1.m_wiz.changed = true;

							}
							else if (value is ChartDataSeries)
							{
								modifyChartDataSeries(value, frm);
								DorviRo c1 = ((ChartDataSeries)value)._group._chart;
								if (c1 != null && c1.m_wiz != null) 
									c1.m_wiz.changed = true;
							}

							// Tells the designer that the component changed so it can mark the
							// design dirty and support undo.
							context.OnComponentChanged();
						}

					}

					else
					{
						// see if we have a general dialog editor we know how to create and use
						// interrogate the class for protected methods by name

						MethodInfo cef = value.GetType().GetMethod("CreateEditorForm", 
							BindingFlags.Instance | BindingFlags.NonPublic
							);

						// If the value's type has no such method, no dialog appears and the value
						// comes back untouched.
						if (cef != null)
						{
							// and now call the protected method to bring back the editor
							Form frm = (Form)cef.Invoke(value, null);

							if (frm != null)
							{
								// put in the user interface, make changes and modify
								// then call RefreshGridEntry
								if (edSvc.ShowDialog(frm) == DialogResult.OK)
								{

									// get the EditorModify method

									MethodInfo med = value.GetType().GetMethod("EditorModify", 
										BindingFlags.Instance | BindingFlags.NonPublic
										);

									// If EditorModify is missing, the form's results are dropped,
									// but the change notification is still raised.
									if (med != null)
									{
										// and now call the protected method to apply the editor's changes
										med.Invoke(value, new Object[1] { frm });
									}


									context.OnComponentChanged();
								}
							}
						}

					}
					// Runs for any ChartDataArray whether or not the dialog was accepted; the
					// context object is treated as the grid entry to refresh.
					if (value is ChartDataArray)
					{
						if (System.Environment.Version >= new System.Version(1,1))
							RefreshGridEntry(context);             
					}

				}
			}	
		
			return value;
		}

		/// <summary>
		/// Works only through reflection on the entry's runtime type. Any exception, such as a
		/// missing cast target or a failed invoke, is swallowed, so a failed refresh never
		/// interrupts editing.
		/// </summary>
		private void RefreshGridEntry(Object ge)
		{
		/* This routine toggles the expanded property for the current grid entry; the effect is to 
		 * cause the propertygrid to do a complete refresh.   Under Visual Studio 2005, for some 
		 * reason, the property grid doesn't currently complete this task if only the data arrays
		 * change; the visible structures remain connected to the deleted arrays
		 */
			try
			{
   
			System.Type twCurrentGridEntryType;
			twCurrentGridEntryType = ge.GetType();

			PropertyInfo pie = twCurrentGridEntryType.GetProperty("Expanded");
			if (pie != null)
			{
				// Expanded must be a bool; any other type throws here, and the catch below absorbs
				// it.
				bool tbOldValue = (bool)pie.GetValue(ge, null); 
				MethodInfo mi = twCurrentGridEntryType.GetMethod("Refresh");
				if (mi != null)
				{
					mi.Invoke(ge, null);
				}
				
				// An entry that is already collapsed gets only the first Refresh. An expanded one
				// is collapsed, refreshed and expanded again, leaving it in the state the user
				// saw.
				if (tbOldValue)
				{
					pie.SetValue(ge, false, null);
				
					if (mi != null)
					{
						mi.Invoke(ge, null);
					}

					pie.SetValue(ge, true, null);
				}
				

			}
			}

			catch
			{
			}
			
		}


	}
}
