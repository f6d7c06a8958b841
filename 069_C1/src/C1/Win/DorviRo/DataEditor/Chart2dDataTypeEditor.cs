/*
 * Design-time property editor that opens a modal Chart2dDataEditor for a ChartDataArray or
 * ChartDataSeries value. EditValue loads the value's arrays into ChartColumnData columns, shows
 * the dialog through the editor service, and on OK copies the columns back into the same objects,
 * flags the chart's designer and notifies the context. The Load and Save helpers must agree on
 * column order, since saving reads columns by index. Other values fall back to CreateEditorForm
 * and EditorModify methods found by reflection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.DorviRo.DataEditor
{
	public class Chart2dDataTypeEditor : UITypeEditor
	{
		/// <summary>
		/// Set on each EditValue call from the provider.
		/// </summary>
		private IWindowsFormsEditorService editorService = null;

		public Chart2dDataTypeEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal editing is offered only when there is a component instance; otherwise the base
			// style applies.
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}

		#region converter functions
		/// <summary>
		/// Copies the array out as the requested type. A null copy becomes an empty array, so the
		/// editor gets a zero-length column rather than null. The column's filter is the array's
		/// IsHole.
		/// </summary>
		private static ChartColumnData _ArrayConvertEdit(string name, Type type, ChartDataArray array)
		{
			ChartColumnData.ValueFilter checker = new ChartColumnData.ValueFilter(array.IsHole);
			ChartColumnData column = new ChartColumnData(name, type, array.Hole, checker);
			object data = array.CopyDataOut(type);
			if (data == null)
				data = Array.CreateInstance(type, 0);
			column.SetData((Array)data);
			return column;
		}

		/// <summary>
		/// Same as the overload above, but keeps the array's own DataType.
		/// </summary>
		private static ChartColumnData _ArrayConvertEdit(string name, ChartDataArray array)
		{
			ChartColumnData.ValueFilter checker = new ChartColumnData.ValueFilter(array.IsHole);
			object data = array.CopyDataOut();
			if (data == null)
				data = Array.CreateInstance(array.DataType, 0);
			return new ChartColumnData(name, data, array.Hole, checker);
		}

		internal static void LoadArrayData(object value, Chart2dDataEditor editor)
		{
			ChartDataArray cda = (ChartDataArray)value;
			string dataIdxName = cda.IndexName;
			editor.Text = dataIdxName +
				C1.Util.Localization.LocalizationManager.GetString(" data for series: ") +
				cda.series.Label;
			// Point-kind arrays are edited as two float columns taken from the owning series' X
			// and Y, not from the array alone; SaveArrayData writes back to X and Y in that order.
			if (cda.dataKind.Equals(ChartSeriesData.ValueSlot.Point))
			{
				ChartColumnData[] data = new ChartColumnData[]
					{
						_ArrayConvertEdit("X", typeof(float), cda.series.X),
						_ArrayConvertEdit("Y", typeof(float), cda.series.Y)
					};
				editor.editorColumnData = data;
			}
			else
			{
				editor.editorColumnData =
					_ArrayConvertEdit(dataIdxName, cda);
			}
		}

		internal static void SaveArrayData(object value, Chart2dDataEditor editor)
		{
			ChartColumnData[] colData = (ChartColumnData[])editor.editorColumnData;
			ChartDataArray cda = (ChartDataArray)value;
			if (cda.dataKind.Equals(ChartSeriesData.ValueSlot.Point))
			{
				cda.series.X.CopyDataIn(colData[0].GetData());
				cda.series.Y.CopyDataIn(colData[1].GetData());
			}
			else
			{
				// Non-point arrays use the single column built from the array itself.
				cda.CopyDataIn(colData[0].GetData());
			}
		}

		internal static void LoadSeriesData(object value, Chart2dDataEditor editor)
		{
			ChartDataSeries s = (ChartDataSeries)value;
			// The chart type picks the column set; names in parentheses are localized role labels.
			Chart2DTypeEnum chartType = s._group.ChartType;
			ChartColumnData[] columns = null;
			editor.Text = chartType.ToString() +
				C1.Util.Localization.LocalizationManager.GetString(" data for series: ") +
				s.Label;
			switch (chartType)
			{
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Area:
					columns = new ChartColumnData[]
					{
						_ArrayConvertEdit("X", s.X),
						_ArrayConvertEdit("Y", s.Y)
					};
					break;
				case Chart2DTypeEnum.Radar:
					columns = new ChartColumnData[]
					{
						_ArrayConvertEdit("X(" + C1.Util.Localization.LocalizationManager.GetString("Item") + ")", s.X),
						_ArrayConvertEdit("Y(" + C1.Util.Localization.LocalizationManager.GetString("Radius") + ")", s.Y)
					};
					break;
				case Chart2DTypeEnum.Polar:
					columns = new ChartColumnData[]
					{
						_ArrayConvertEdit("X(" + C1.Util.Localization.LocalizationManager.GetString("Angle") + ")", s.X),
						_ArrayConvertEdit("Y(" + C1.Util.Localization.LocalizationManager.GetString("Radius") + ")", s.Y)
					};
					break;
				case Chart2DTypeEnum.Bubble:
					columns = new ChartColumnData[]
					{
						_ArrayConvertEdit("X", s.X),
						_ArrayConvertEdit("Y", s.Y),
						_ArrayConvertEdit("Y1", s.Y1)
					};
					break;
				case Chart2DTypeEnum.HiLo:
					columns = new ChartColumnData[]
					{
						_ArrayConvertEdit("X", s.X),
						_ArrayConvertEdit("Y(" + C1.Util.Localization.LocalizationManager.GetString("High") + ")", s.Y),
						_ArrayConvertEdit("Y1(" + C1.Util.Localization.LocalizationManager.GetString("Low") + ")", s.Y1)
					};
					break;
				// Gantt edits only Y and Y1, which is why SaveSeriesData handles it before
				// touching X.
				case Chart2DTypeEnum.Gantt:
					columns = new ChartColumnData[]
					{
						_ArrayConvertEdit("Y(" + C1.Util.Localization.LocalizationManager.GetString("Start") + ")", s.Y),
						_ArrayConvertEdit("Y1(" + C1.Util.Localization.LocalizationManager.GetString("Finish") + ")", s.Y1)
					};
					break;
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Candle:
					columns = new ChartColumnData[]
					{
						_ArrayConvertEdit("X", s.X),
						_ArrayConvertEdit("Y(" + C1.Util.Localization.LocalizationManager.GetString("High") + ")", s.Y),
						_ArrayConvertEdit("Y1(" + C1.Util.Localization.LocalizationManager.GetString("Low") + ")", s.Y1),
						_ArrayConvertEdit("Y2(" + C1.Util.Localization.LocalizationManager.GetString("Open") + ")", s.Y2),
						_ArrayConvertEdit("Y3(" + C1.Util.Localization.LocalizationManager.GetString("Close") + ")", s.Y3)
					};
					break;
				default:
					break;
			}
			editor.editorColumnData = columns;
		}

		internal static void SaveSeriesData(object value, Chart2dDataEditor editor)
		{
			ChartColumnData[] colData = (ChartColumnData[])editor.editorColumnData;
			ChartDataSeries s = (ChartDataSeries)value;
			// The column count decides how many of Y1, Y2 and Y3 are written: Bubble and HiLo have
			// 3, HiLoOpenClose and Candle 5, the other listed types 2.
			int size = colData.Length;
			if (s._group.ChartType == Chart2DTypeEnum.Gantt)
			{
				s.Y.CopyDataIn(colData[0].GetData());
				s.Y1.CopyDataIn(colData[1].GetData());
				return;
			}
			s.X.CopyDataIn(colData[0].GetData());
			s.Y.CopyDataIn(colData[1].GetData());
			if (size >= 3)
				s.Y1.CopyDataIn(colData[2].GetData());
			if (size >= 4)
				s.Y2.CopyDataIn(colData[3].GetData());
			if (size >= 5)
				s.Y3.CopyDataIn(colData[4].GetData());
		}
		#endregion // converter functions

		public override object EditValue(
			ITypeDescriptorContext context,
			IServiceProvider provider, object value)
		{
			// Without a context instance, a provider or an editor service, the value is returned
			// unchanged.
			if (context != null && context.Instance != null && provider != null)
			{
				editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if (editorService != null && value != null)
				{
					if (value is ChartDataArray || value is ChartDataSeries)
					{
						Chart2dDataEditor editor = new Chart2dDataEditor();

						if (value is ChartDataArray)
						{
							LoadArrayData(value, editor);
						}
						else if (value is ChartDataSeries)
						{
							LoadSeriesData(value, editor);
						}

						// ShowDialog blocks until the dialog closes; only OK leads to saving.
						DialogResult result = editorService.ShowDialog(editor);
						if (result == DialogResult.OK)
						{
							if (value is ChartDataArray)
							{
								SaveArrayData(value, editor);
								ChartDataArray cda =
									(ChartDataArray)value;
								DorviRo c1 = cda.series._group._chart;
								if (c1 != null)
								{
									// Flags the chart's designer so the edit is recorded, and
									// OnComponentChanged below tells the design host that the
									// component changed.
									if (c1.m_Designer != null)
										c1.m_Designer.changed = true;
								}
							}
							else if (value is ChartDataSeries)
							{
								SaveSeriesData(value, editor);
								ChartDataSeries cds =
									(ChartDataSeries)value;
								DorviRo c1 = cds._group._chart;
								if (c1 != null)
								{
									if (c1.m_Designer != null)
										c1.m_Designer.changed = true;
								}
							}
							context.OnComponentChanged();
						}
					}
					else
					{
						// If we don't know what the
						// TypeConverter is, try to
						// see if the TypeConverter has an editor form method
						MethodInfo m = value.GetType().GetMethod(
							"CreateEditorForm",
							BindingFlags.Instance | BindingFlags.NonPublic);
						if (m != null)
						{
							Form editor = (Form)m.Invoke(value, null);
							if (editor != null)
							{
								DialogResult result = editorService.ShowDialog(editor);
								if (result == DialogResult.OK)
								{
									m = value.GetType().GetMethod(
										"EditorModify",
										BindingFlags.Instance | BindingFlags.NonPublic);
									if (m != null)
										m.Invoke(value, new object[] { editor });
									// OnComponentChanged is called after OK even when EditorModify
									// was not found.
									context.OnComponentChanged();
								}
							}
						}
					}
				}
			}

			// The same object is returned, since edits are made in place on it.
			return value;
		}
	}
}
