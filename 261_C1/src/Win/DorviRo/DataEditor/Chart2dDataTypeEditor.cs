/*
 * Property-grid editor for chart data. When the value is a ChartDataArray or ChartDataSeries,
 * EditValue loads it into a new Chart2dDataEditor as ChartColumnData columns and shows it modally.
 * On OK it copies the columns back into the same objects, sets the chart's changed flag and raises
 * OnComponentChanged. The Save methods read columns by position, so they must match the order the
 * Load methods build. Other values can supply their own form through non-public CreateEditorForm
 * and EditorModify methods found by reflection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using C1.Win.DorviRo;

namespace C1.Win.DorviRo.DataEditor {
	public class Chart2dDataTypeEditor : System.Drawing.Design.UITypeEditor {
		IWindowsFormsEditorService editorService = null;
		public Chart2dDataTypeEditor() {
		}

		/// <summary>
		/// Modal only when there is a context with an instance; otherwise the base style is used.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			if (context != null && context.Instance != null) {
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}

		/// <summary>
		/// Copies aSource's data out as valueType, with a filter wrapping aSource.IsHole. A null
		/// copy becomes an empty array, so the editor can still read its length.
		/// </summary>
		private static ChartColumnData createColumn(string headerName, Type valueType, ChartDataArray aSource) {
			ChartColumnData.ValueFilter hc = null;
			hc = new ChartColumnData.ValueFilter(aSource.IsHole);
			ChartColumnData aColumn = new ChartColumnData(headerName, valueType, aSource.Hole, hc);
			Object objectData = aSource.CopyDataOut(valueType);
			if (objectData == null) {
				objectData = Array.CreateInstance(valueType, 0);
			}
			aColumn.SetData((System.Array)objectData);
			return aColumn;
		}

		/// <summary>
		/// Same as the typed overload, except the data keeps aSource's own element type.
		/// </summary>
		private static ChartColumnData createColumn(string headerName, ChartDataArray aSource) {
			ChartColumnData.ValueFilter hc = null;
			hc = new ChartColumnData.ValueFilter(aSource.IsHole);
			Object objectData = aSource.CopyDataOut();
			if (objectData == null) {
				objectData = Array.CreateInstance(aSource.DataType, 0);
			}
			return new ChartColumnData(headerName, objectData, aSource.Hole, hc);
		}

		/// <summary>
		/// A PointData array is edited as the parent series' X and Y, both as float columns. Any
		/// other array is one column named after its IndexName.
		/// </summary>
		internal static void LoadArrayData(Object v, Chart2dDataEditor dataEditor) {
			//pack relevant display/entry data into the dataeditor
			ChartDataArray cda = (ChartDataArray)v;
			string headerName = cda.IndexName;
			// format as X data for series: [series name]
			dataEditor.Text = headerName + C1.Util.Localization.LocalizationStrings.Translate(" data for series: ") + cda.cds.Label;
			if (cda._peindex.Equals(ChartDataEnums._arrayIndexEnum.PointData)) {
				ChartColumnData[] a = new ChartColumnData[] { 
				createColumn("X", typeof(float), cda.cds.X),
				createColumn("Y", typeof(float), cda.cds.Y)
				};
				dataEditor.editorColumnData = a;
			} else {
				//customized data
				dataEditor.editorColumnData = createColumn(headerName, cda);
			}
		}

		/// <summary>
		/// Mirrors LoadArrayData. For PointData, a[0] and a[1] go back to X and Y; otherwise a[0]
		/// goes back into the array.
		/// </summary>
		internal static void SaveArrayData(Object v, Chart2dDataEditor dataEditor) {
			ChartColumnData[] a = (ChartColumnData[])dataEditor.editorColumnData;
			ChartDataArray cda = (ChartDataArray)v;
			if (cda._peindex.Equals(ChartDataEnums._arrayIndexEnum.PointData)) {
				cda.cds.X.CopyDataIn(a[0].GetData());
				cda.cds.Y.CopyDataIn(a[1].GetData());
			} else {
				cda.CopyDataIn(a[0].GetData());
			}
		}

		/// <summary>
		/// The column set depends on chart type. For example, Candle gives X, Y high, Y1 low, Y2
		/// open and Y3 close, while Gantt has no X column.
		/// </summary>
		internal static void LoadSeriesData(Object v, Chart2dDataEditor dataEditor) {
			ChartDataSeries cds = (ChartDataSeries)v;
			Chart2DTypeEnum type = cds._group.ChartType;
			ChartColumnData[] a = null;
			string title = type.ToString() + C1.Util.Localization.LocalizationStrings.Translate(" data for series: ") + cds.Label;
			dataEditor.Text = title;
            switch (type) {
                case Chart2DTypeEnum.XYPlot:
                case Chart2DTypeEnum.Pie:
                case Chart2DTypeEnum.Bar:
                case Chart2DTypeEnum.Area:
                case Chart2DTypeEnum.Step:
                case Chart2DTypeEnum.Histogram:
                    a = new ChartColumnData[] { 
				createColumn("X", cds.X),
				createColumn("Y", cds.Y)
				};
                    break;
                case Chart2DTypeEnum.Radar:
                    a = new ChartColumnData[] { 
				createColumn("X(" + C1.Util.Localization.LocalizationStrings.Translate("Item") + ")", cds.X),
				createColumn("Y(" + C1.Util.Localization.LocalizationStrings.Translate("Radius") + ")", cds.Y)
				};
                    break;
                case Chart2DTypeEnum.Polar:
                    a = new ChartColumnData[] { 
				createColumn("X(" + C1.Util.Localization.LocalizationStrings.Translate("Angle") + ")", cds.X),
				createColumn("Y(" + C1.Util.Localization.LocalizationStrings.Translate("Radius") + ")", cds.Y)
				};
                    break;
                case Chart2DTypeEnum.Bubble:
                    a = new ChartColumnData[] { 
				createColumn("X", cds.X),
				createColumn("Y", cds.Y),
				createColumn("Y1", cds.Y1)
				};
                    break;
                case Chart2DTypeEnum.HiLo:
                    a = new ChartColumnData[] { 
				createColumn("X", cds.X),
				createColumn("Y(" + C1.Util.Localization.LocalizationStrings.Translate("High") + ")", cds.Y),
				createColumn("Y1(" + C1.Util.Localization.LocalizationStrings.Translate("Low") + ")", cds.Y1)
				};
                    break;
                case Chart2DTypeEnum.Gantt:
                    a = new ChartColumnData[] { 
				createColumn("Y(" + C1.Util.Localization.LocalizationStrings.Translate("Start") + ")", cds.Y),
				createColumn("Y1(" + C1.Util.Localization.LocalizationStrings.Translate("Finish") + ")", cds.Y1)
				};
                    break;
                case Chart2DTypeEnum.HiLoOpenClose:
                case Chart2DTypeEnum.Candle:
                    a = new ChartColumnData[] { 
				createColumn("X", cds.X),
				createColumn("Y(" + C1.Util.Localization.LocalizationStrings.Translate("High") + ")", cds.Y),
				createColumn("Y1(" + C1.Util.Localization.LocalizationStrings.Translate("Low") + ")", cds.Y1),
				createColumn("Y2(" + C1.Util.Localization.LocalizationStrings.Translate("Open") + ")", cds.Y2),
				createColumn("Y3(" + C1.Util.Localization.LocalizationStrings.Translate("Close") + ")", cds.Y3)
				};
                    break;
            }
			dataEditor.editorColumnData = a;
		}

		/// <summary>
		/// Writes by position. Gantt gets Y and Y1 from a[0] and a[1]. Every other type gets X and
		/// Y, then Y1, Y2 and Y3 only when 3, 4 or 5 columns exist, so Bubble writes through Y1 and
		/// Candle through Y3.
		/// </summary>
		internal static void SaveSeriesData(Object v, Chart2dDataEditor dataEditor) {
			ChartColumnData[] a = (ChartColumnData[])dataEditor.editorColumnData;
			ChartDataSeries cds = (ChartDataSeries)v;
			int acount = a.Length;
			if (cds._group.ChartType == Chart2DTypeEnum.Gantt) {
				cds.Y.CopyDataIn(a[0].GetData());
				cds.Y1.CopyDataIn(a[1].GetData());
			} else {
				cds.X.CopyDataIn(a[0].GetData());
				cds.Y.CopyDataIn(a[1].GetData());
				if (acount >= 3) {
					cds.Y1.CopyDataIn(a[2].GetData());
				} //if
				if (acount >= 4) {
					cds.Y2.CopyDataIn(a[3].GetData());
				} //if
				if (acount >= 5) {
					cds.Y3.CopyDataIn(a[4].GetData());
				} //if
			}
		}


		/// <summary>
		/// The edits go into the passed object, which is returned unchanged as a reference.
		/// </summary>
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value) {
			if (context != null && context.Instance != null && provider != null) {
				editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if ((editorService != null) && (value != null)) {
					if (value is ChartDataArray || value is ChartDataSeries) {
						Chart2dDataEditor dataEditor = new Chart2dDataEditor();
						//pack relevant display/entry data into the dataeditor
						if (value is ChartDataArray) {
							LoadArrayData(value, dataEditor);
						} else if (value is ChartDataSeries) {
							LoadSeriesData(value, dataEditor);
						}
						// OK comes back when the editor's OK button closes it, since that button's
						// DialogResult is OK.
						if (editorService.ShowDialog(dataEditor) == DialogResult.OK) {
							if (value is ChartDataArray) {
								SaveArrayData(value, dataEditor);
								DorviRo c2d = ((ChartDataArray)value).cds._group._chart;
								if (c2d != null && c2d.vc != null) {
									c2d.vc.changed = true;
								}
							} else if (value is ChartDataSeries) {
								SaveSeriesData(value, dataEditor);
								DorviRo c2d = ((ChartDataSeries)value)._group._chart;
								if (c2d != null && c2d.vc != null) {
									c2d.vc.changed = true;
								}
							}
							context.OnComponentChanged();
						}
					} else {
						// test if property has a hook the form and opens it
						MethodInfo mi = value.GetType().GetMethod("CreateEditorForm", BindingFlags.NonPublic | BindingFlags.Instance);
						if(mi != null) {
							System.Windows.Forms.Form f = (System.Windows.Forms.Form)mi.Invoke(value, null);
							if (f != null && editorService.ShowDialog(f) == DialogResult.OK) {
								mi = value.GetType().GetMethod("EditorModify", BindingFlags.NonPublic | BindingFlags.Instance);
								if (mi != null) {
									mi.Invoke(value, new object[] { f });
								}
								context.OnComponentChanged();
							}
						}
					} //if == types
					// Runs whether or not the dialog was confirmed, and only for ChartDataArray.
					if (value is ChartDataArray && Environment.Version >= new Version(1, 1)) {
						CallRefreshMethod(context);
					} //if
				}
			}
			return value;
		}

		/// <summary>
		/// Calls the context's Refresh through reflection. If its Expanded property is true, it
		/// collapses the entry, refreshes again and re-expands it. Any reflection failure is
		/// ignored.
		/// </summary>
		void CallRefreshMethod(ITypeDescriptorContext context) {
			try {
				Type type = context.GetType();
				PropertyInfo pi = type.GetProperty("Expanded");
				if (pi != null) {
					bool b = (bool)pi.GetValue(context, null);
					MethodInfo mi = type.GetMethod("Refresh");
					if (mi != null) {
						mi.Invoke(context, null);
					}
					if (b) {
						pi.SetValue(context, false, null);
						if (mi != null) {
							mi.Invoke(context, null);
						}
						pi.SetValue(context, true, null);
					}
				} //if pi exist
			} catch {
				// could not reset Expanded state
			}
		}

	}
}
